using System;
using System.Drawing;
using System.Windows.Forms;
using Com.Pelvitia.PC.AtMenu.Controls;

namespace Example
{
    /// <summary>The AtMenu family: state-image touch buttons in a double-buffered table.</summary>
    static class AtMenuTab
    {
        static Bitmap Plate(Color color, int width = 160, int height = 60)
        {
            var bitmap = new Bitmap(width, height);
            using (var g = Graphics.FromImage(bitmap))
            using (var brush = new SolidBrush(color))
            using (var pen = new Pen(ControlPaint.Dark(color), 3))
            {
                g.FillRectangle(brush, 0, 0, width, height);
                g.DrawRectangle(pen, 1, 1, width - 3, height - 3);
            }
            return bitmap;
        }

        static Bitmap Icon(Color color)
        {
            var bitmap = new Bitmap(40, 40);
            using (var g = Graphics.FromImage(bitmap))
            using (var brush = new SolidBrush(color))
                g.FillEllipse(brush, 2, 2, 36, 36);
            return bitmap;
        }

        static void Dress(StateImageRadioButton button, string text, Color icon)
        {
            button.Text = text;
            button.Font = new Font(FontFamily.GenericSansSerif, 9F, FontStyle.Bold);
            button.NormalImage = Plate(Color.LightSteelBlue);
            button.PushImage = Plate(Color.SteelBlue);
            button.FocusedImage = Plate(Color.LightSkyBlue);
            button.SelectedImage = Plate(Color.Orange);
            button.SelectedPushImage = Plate(Color.DarkOrange);
            button.SelectedFocusedImage = Plate(Color.Gold);
            button.CheckedForeColor = Color.White;
            button.Image = Icon(icon);
            button.Column1 = 5; button.Column2 = 25; button.Column3 = 5; button.Column4 = 60;
            button.TextRow1 = 25; button.TextRow2 = 50;
            button.Dock = DockStyle.Fill;
            button.Margin = new Padding(6);
        }

        public static TabPage Create()
        {
            var page = new TabPage("AtMenu");
            var status = new Label { Location = new Point(10, 690), Size = new Size(1000, 20), Name = "atMenuStatus" };
            var focus = new Label { Location = new Point(10, 668), Size = new Size(1000, 20), Name = "atMenuFocus" };

            var table = new DoubleBufferTableLayoutPanel { Location = new Point(10, 10), Size = new Size(520, 150), ColumnCount = 3, RowCount = 2 };
            for (int i = 0; i < 3; i++) table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3F));
            for (int i = 0; i < 2; i++) table.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            string[] names = { "Mail", "Web", "Music", "Photo", "Video", "Games" };
            Color[] colors = { Color.Red, Color.Green, Color.Blue, Color.Purple, Color.Teal, Color.Brown };
            for (int i = 0; i < names.Length; i++)
            {
                // The bottom row nudges its icon on hover.
                var button = i < 3 ? new StateImageRadioButton() : new StateImageAnimationRadioButton(true);
                button.Name = "atMenu" + names[i];
                Dress(button, names[i], colors[i]);
                button.CheckedChanged += (s, e) => { var b = (StateImageRadioButton)s; if (b.Checked) status.Text = "Checked: " + b.Text; };
                button.FocuseShown += (s, e) => focus.Text = "Focus: " + ((Control)s).Text;
                table.Controls.Add(button);
            }

            var pictures = new Control[2];
            string[] titles = { "Address book: names, numbers and mail addresses", "Calendar" };
            for (int i = 0; i < 2; i++)
            {
                var picture = new StateImagePictureRadioButton { Location = new Point(10, 170 + i * 150), Size = new Size(630, 143), Name = "atMenuPicture" + i };
                Dress(picture.RadioButton, titles[i].Split(':')[0], colors[i + 3]);
                picture.RadioButton.Dock = DockStyle.None;
                picture.RadioButton.Image = null;
                picture.PictureBox.Image = Icon(colors[i + 3]);
                picture.Label.Text = titles[i];
                string title = titles[i];
                picture.PushButton.Click += (s, e) => status.Text = "Launched: " + title;
                picture.RadioButton.CheckedChanged += (s, e) => { if (((StateImageRadioButton)s).Checked) status.Text = "Checked: " + title; };
                pictures[i] = picture;
            }

            var textButton = new StateImageTextButton(true) { Location = new Point(10, 480), Size = new Size(300, 60), Name = "atMenuTextButton" };
            textButton.Label.Text = "Switch with nudge";
            textButton.Button.Click += (s, e) => status.Text = "Switch pressed";
            var plainTextButton = new StateImageTextButton { Location = new Point(330, 480), Size = new Size(300, 60) };
            plainTextButton.Label.Text = "Switch, still";
            plainTextButton.Button.Click += (s, e) => status.Text = "Still switch pressed";

            page.Controls.Add(table);
            page.Controls.AddRange(pictures);
            page.Controls.AddRange(new Control[] { textButton, plainTextButton, focus, status });
            return page;
        }
    }
}
