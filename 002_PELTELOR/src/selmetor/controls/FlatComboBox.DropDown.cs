/*
 * The part of FlatComboBox that opens the list and takes the chosen item.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelmetorAPI = selmetor.common.API;

namespace selmetor.controls
{
    public partial class FlatComboBox
    {
        /// <summary>
        /// Shows the list just under the box, as wide as the box and up to eight rows high, on the
        /// form so that it is not clipped by the box, and gives it the mouse capture so that a
        /// press outside closes it.
        /// </summary>
        public void DropDown()
        {
            Control host = (Control)FindForm() ?? Parent;
            if (host == null)
                return;
            if (ListBox1.Parent != host)
                host.Controls.Add(ListBox1);
            Point p = host.PointToClient(PointToScreen(new Point(0, Height)));
            int rows = Math.Max(1, Math.Min(ListBox1.Items.Count, 8));
            ListBox1.IntegralHeight = false;
            ListBox1.SetBounds(p.X, p.Y, Width, rows * mintItemHeight + 2);
            if (_SelectIndex >= 0 && _SelectIndex < ListBox1.Items.Count)
                ListBox1.SelectedIndex = _SelectIndex;
            ListBox1.BringToFront();
            ListBox1.Visible = true;
            SelmetorAPI.SetCapture(ListBox1.Handle.ToInt32());
        }

        /// <summary>
        /// A release over an item of the open list chooses it: the list closes, the box shows the
        /// item's text, Click is raised, and SelectIndexChanged when the index changed.
        /// </summary>
        private void ListBox1_MouseUp(object sender, MouseEventArgs e)
        {
            if ((e.X < 0) || (e.Y < 0) || (e.X > ListBox1.Width) || (e.Y > ListBox1.Height) || ListBox1.SelectedIndex < 0)
                return;
            SelmetorAPI.ReleaseCapture();
            ListBox1.Visible = false;
            mintStatus = 0;
            int old = _SelectIndex;
            _SelectIndex = ListBox1.SelectedIndex;
            Text = ListBox1.GetItemText(ListBox1.SelectedItem);
            ClickEvent?.Invoke(this, EventArgs.Empty);
            if (old != _SelectIndex)
                OnSelectIndexChanged(this, EventArgs.Empty);
        }
    }
}
