/*
 * A component with a private Container that it disposes along with itself; the constructor that
 * takes a container registers the instance there, so disposing that container disposes it too.
 */
namespace selmetor.controls
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public class GNotifyIcon : Component
    {
        private System.ComponentModel.Container components = null;

        public GNotifyIcon(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        public GNotifyIcon()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // The owned container is disposed only on an explicit Dispose, not during
            // finalization.
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
