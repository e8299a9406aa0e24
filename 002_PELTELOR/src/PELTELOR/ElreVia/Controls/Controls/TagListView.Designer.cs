using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public partial class TagListView : Panel
	{
        Panel _dummy;

        #region Vom Designer verwaltet

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TagListView));
			this._dummy = new System.Windows.Forms.Panel();
            this.SuspendLayout();

            //
			// _dummy
            //
			resources.ApplyResources(this._dummy, "_dummy");
            this._dummy.Name = "_dummy";

            //
            // _panelTags
            //
            this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Location = new System.Drawing.Point(3, 3);
            this.Name = "_panelTags";
			this.Size = new System.Drawing.Size(336, 307);
            this.TabIndex = 0;
            this.Click += new System.EventHandler(this._panelTags_Click);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this._panelTags_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this._panelTags_MouseMove);
            this.Resize += new System.EventHandler(this._panelTags_Resize);
            //
            // TagListView
            //
            this.Controls.Add(this._dummy);
            resources.ApplyResources(this, "$this");
            this.Name = "TagListView";
            this.ResumeLayout(false);

        }
		#endregion
	}
}
