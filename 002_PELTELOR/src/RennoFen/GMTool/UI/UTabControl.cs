using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RennoFen.UI.Controls
{
    /// <summary>
    /// Tab control that draws its tabs: the selected tab in SelectedBackColor with a
    /// SelectedBorderStype border, the others in UnSelectedBackColor, all outlined in BorderColor.
    /// </summary>
    public class UTabControl : TabControl
    {
        private Color backColor = SystemColors.Control;
        private Color borderColor = SystemColors.ControlDark;
        private Color selectedBackColor = SystemColors.Window;
        private Color unSelectedBackColor = SystemColors.Control;
        private ButtonBorderStyle selectedBorderStype = ButtonBorderStyle.Solid;

        public UTabControl()
        {
            DrawMode = TabDrawMode.OwnerDrawFixed;
        }

        [Browsable(true)]
        public override Color BackColor { get { return backColor; } set { backColor = value; Invalidate(); } }
        public Color BorderColor { get { return borderColor; } set { borderColor = value; Invalidate(); } }
        public Color SelectedBackColor { get { return selectedBackColor; } set { selectedBackColor = value; Invalidate(); } }
        public Color UnSelectedBackColor { get { return unSelectedBackColor; } set { unSelectedBackColor = value; Invalidate(); } }
        public ButtonBorderStyle SelectedBorderStype { get { return selectedBorderStype; } set { selectedBorderStype = value; Invalidate(); } }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            bool selected = e.Index == SelectedIndex;
            Rectangle r = GetTabRect(e.Index);
            using (Brush b = new SolidBrush(selected ? selectedBackColor : unSelectedBackColor))
                e.Graphics.FillRectangle(b, r);
            ControlPaint.DrawBorder(e.Graphics, r, borderColor, selected ? selectedBorderStype : ButtonBorderStyle.Solid);
            TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, Font, r, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            base.OnDrawItem(e);
        }
    }
}
