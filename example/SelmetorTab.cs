using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using selmetor.common;
using selmetor.controls;

namespace Example
{
    /// <summary>The selmetor family: skinned buttons, tabs, boxes, pickers, skin file and forms.</summary>
    static class SelmetorTab
    {
        public static TabPage Create()
        {
            var page = new TabPage("Selmetor");
            var status = new Label { Location = new Point(10, 690), AutoSize = true, Text = "" };

            // Buttons with state images.
            var ok = new GButton { Text = "OK", Location = new Point(10, 10), Size = new Size(80, 26), Name = "gbutton" };
            ok.GImage = StateImages(80, 26, Color.LightGray, Color.LightSkyBlue, Color.SteelBlue);
            ok.Click += (s, e) => status.Text = "GButton clicked";
            var animate = new GAnimateButton { Location = new Point(100, 10), Size = new Size(80, 26), BackgroundImage = Plain(80, 26, Color.Khaki, "Animate") };
            animate.Click += (s, e) => status.Text = "GAnimateButton clicked";

            var text = new GTextBox { Location = new Point(10, 46), Size = new Size(170, 24), Text = "GTextBox" };
            var combo = new GComboBox { Location = new Point(10, 78), Size = new Size(170, 24) };
            foreach (var n in new[] { "Red", "Green", "Blue" }) combo.Items.Add(new GComboxItem(n));
            combo.SelectedIndexChanged += (s, e) => status.Text = "GComboBox: " + combo.SelectedItem;

            var flat = new FlatComboBox { Location = new Point(10, 110), Size = new Size(170, 20), Text = "(choose)" };
            foreach (var n in new[] { "Monday", "Tuesday", "Wednesday", "Thursday" }) flat.Items.Add(n);
            flat.SelectIndexChanged += (s, e) => status.Text = "FlatComboBox: " + flat.SelectItemIndex + " " + flat.Text;

            var colorLabel = new Label { Location = new Point(55, 146), AutoSize = true, Text = "colour" };
            var color = new ColorButton { Location = new Point(10, 142), Size = new Size(35, 22) };
            color.Click += (s, e) => colorLabel.Text = "colour " + ColorTranslator.FromWin32(color.Value).Name;
            var borderLabel = new Label { Location = new Point(55, 178), AutoSize = true, Text = "border" };
            var border = new BorderButton { Location = new Point(10, 174), Size = new Size(35, 22) };
            border.Click += (s, e) => borderLabel.Text = "border " + e.Value;

            var toolLabel = new Label { Location = new Point(10, 238), AutoSize = true, Text = "tool" };
            var tool = new selmetor.controls.ToolBar { Location = new Point(10, 208), Size = new Size(170, 24) };
            tool.AddButton(SystemIcons.Information, "Information");
            tool.AddButton(SystemIcons.Warning, "Warning");
            tool.AddSplitter();
            tool.AddButton(SystemIcons.Error, "Error");
            tool.ButtonClick += (s, e) => status.Text = "ToolBar button " + e.Index;
            tool.SetToolTip += (s, e) => toolLabel.Text = "tip " + e.Text;

            // Tab controls.
            var tabs = new GTabControl { Location = new Point(220, 10), Size = new Size(360, 180), Alignment = GAlignment.Top, ItemSize = new Size(80, 26) };
            tabs.ItemBackGround = StateImages(80, 26, Color.Gainsboro, Color.LightSkyBlue, Color.White);
            foreach (var n in new[] { "First", "Second", "Third" })
            {
                var p = new GTabPage { Text = n, Dock = DockStyle.Fill, BackColor = Color.White };
                p.Controls.Add(new Label { Text = n + " page", Location = new Point(10, 10), AutoSize = true });
                tabs.GTabPages.Add(p);
            }
            tabs.GTabPages[2].GImage.NormalImage = Plain(16, 16, Color.OrangeRed, null);
            tabs.SelectedIndexChanged += (s, e) => status.Text = "GTabControl page " + tabs.SelectedIndex;

            var dtabs = new DTabControl { Location = new Point(220, 200), Size = new Size(360, 150) };
            dtabs.ItemBackGround = StateImages(70, 24, Color.Wheat, Color.Gold, Color.White);
            dtabs.Alignment = GAlignment.Top;
            dtabs.ItemSize = new Size(70, 24);
            foreach (var n in new[] { "One", "Two" })
            {
                var p = new GTabPage { Text = n, Dock = DockStyle.Fill, BackColor = Color.Ivory };
                p.Controls.Add(new Label { Text = "DTabControl page " + n, Location = new Point(10, 10), AutoSize = true });
                dtabs.GTabPages.Add(p);
            }
            dtabs.SelectedIndexChanged += (s, e) => status.Text = "DTabControl page " + dtabs.SelectedIndex;

            // GColor: a panel whose border takes its state colours.
            var gcolor = new GColor { Color = Color.Crimson };
            var colorPanel = new GPanel { Location = new Point(220, 366), Size = new Size(360, 60), BorderColor = gcolor, GBorderStyle = GBorderStyle.Dash, IsRound = true };
            colorPanel.Controls.Add(new Label { Location = new Point(8, 8), AutoSize = true,
                Text = "GColor normal A=" + gcolor.NormalColor.A + " active A=" + gcolor.ActiveColor.A + " pressed A=" + gcolor.PressedColor.A });

            // Context menu and balloon.
            var menuTarget = new Label { Text = "Right-click for GContextMenu", Location = new Point(220, 436), AutoSize = true, BorderStyle = BorderStyle.FixedSingle };
            var menu = new GContextMenu { Image = Plain(16, 16, Color.Teal, null) };
            menu.MenuItems.Add("Cut", (s, e) => status.Text = "menu Cut");
            menu.MenuItems.Add("Paste", (s, e) => status.Text = "menu Paste");
            menuTarget.ContextMenu = menu;
            var tip = new GTooltipEX();
            var balloon = new Button { Text = "GTooltipEX", Location = new Point(420, 432), AutoSize = true };
            balloon.Click += (s, e) =>
            {
                try { tip.Show("selmetor", "A balloon at the button", GToolTipIcon.Info, balloon.PointToScreen(new Point(10, balloon.Height))); status.Text = "balloon shown"; }
                catch (Exception ex) { status.Text = "GTooltipEX: " + ex.GetType().Name + " (its tooltip window is Windows only)"; }
            };

            // Skin file: save and reload, with the backup copy.
            var skinDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "skin");
            var skinFile = Path.Combine(skinDir, "setting.xml");
            var skin = new SkinConfig();
            var skinLabel = new Label { Location = new Point(620, 40), AutoSize = true };
            try { skin.SkinDirectory = skinDir; skinLabel.Text = "skin " + skin.GetText("/skin/name"); }
            catch (Exception ex) { skinLabel.Text = ex.Message; }
            var skinName = new TextBox { Location = new Point(620, 10), Width = 150, Text = "Evening" };
            var save = new Button { Text = "Save skin", Location = new Point(780, 8), AutoSize = true };
            save.Click += (s, e) =>
            {
                SkinConfig.SetXMLText(skinFile, "/skin/name", skinName.Text);
                skinLabel.Text = "skin " + SkinConfig.GetText(skinFile, "/skin/name")
                    + (File.Exists(Path.Combine(skinDir, "setting.xmlbck")) ? ", backup kept" : "");
            };

            // Hue helpers.
            var sample = Gradient(120, 40);
            var hueBox = new PictureBox { Location = new Point(700, 70), Size = new Size(120, 40), Image = sample };
            var hue = new NumericUpDown { Location = new Point(620, 80), Width = 70, Maximum = 360, Value = 0 };
            hue.ValueChanged += (s, e) => { hueBox.Image = Util.GetImage(sample, (int)hue.Value); status.Text = "hue " + hue.Value; };

            // Forms.
            var gform = new Button { Text = "GForm", Location = new Point(620, 130), Width = 90 };
            gform.Click += (s, e) => ShowGForm();
            var wizard = new Button { Text = "Wizard", Location = new Point(720, 130), Width = 90 };
            wizard.Click += (s, e) => new Wizard().Show();
            var formex = new Button { Text = "FormEX", Location = new Point(820, 130), Width = 90 };
            formex.Click += (s, e) => new FormEX
            {
                Text = "FormEX", Size = new Size(360, 240), BorderColor = Color.SteelBlue,
                TitleColor1 = Color.SteelBlue, TitleColor2 = Color.LightSkyBlue, TitleEXPels = 6
            }.Show();

            page.Controls.AddRange(new Control[] { ok, animate, text, combo, flat, color, colorLabel, border, borderLabel, tool, toolLabel,
                tabs, dtabs, colorPanel, menuTarget, balloon, skinName, save, skinLabel, hue, hueBox, gform, wizard, formex, status });
            return page;
        }

        static void ShowGForm()
        {
            var f = new GForm { Text = "GForm", BackColor = Color.AliceBlue, BorderColor = Color.Navy, GBorderStyle = GBorderStyle.Solid, StartPosition = FormStartPosition.Manual, Location = new Point(200, 150) };
            f.ImageTopLeft = Plain(8, 24, Color.Navy, null);
            f.ImageTopCenter = Plain(8, 24, Color.RoyalBlue, null);
            f.ImageTopRight = Plain(8, 24, Color.Navy, null);
            f.ImageMiddleLeft = Plain(6, 8, Color.RoyalBlue, null);
            f.ImageMiddleCenter = Plain(8, 8, Color.AliceBlue, null);
            f.ImageMiddleRight = Plain(6, 8, Color.RoyalBlue, null);
            f.ImageBottomLeft = Plain(8, 6, Color.Navy, null);
            f.ImageBottomCenter = Plain(8, 6, Color.RoyalBlue, null);
            f.ImageBottomRight = Plain(8, 6, Color.Navy, null);
            f.Size = new Size(360, 240);
            var close = new Button { Text = "Close", Location = new Point(270, 200), Width = 70, BackColor = SystemColors.Control };
            close.Click += (s, e) => f.Close();
            f.Controls.Add(close);
            f.Controls.Add(new Label { Text = "Drag inside to move, the edge to resize", Location = new Point(20, 40), AutoSize = true, BackColor = Color.Transparent });
            f.Show();
        }

        static GImage StateImages(int w, int h, Color normal, Color active, Color pressed)
        {
            return new GImage { NormalImage = Plain(w, h, normal, null), ActiveImage = Plain(w, h, active, null), PressedImage = Plain(w, h, pressed, null) };
        }

        static Bitmap Plain(int w, int h, Color c, string text)
        {
            var b = new Bitmap(w, h);
            using (var g = Graphics.FromImage(b))
            {
                g.Clear(c);
                if (text != null)
                    g.DrawString(text, Control.DefaultFont, Brushes.Black, new RectangleF(0, 0, w, h),
                        new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
            }
            return b;
        }

        static Bitmap Gradient(int w, int h)
        {
            var b = new Bitmap(w, h);
            using (var g = Graphics.FromImage(b))
            using (var br = new LinearGradientBrush(new Rectangle(0, 0, w, h), Color.Red, Color.Yellow, 0f))
                g.FillRectangle(br, 0, 0, w, h);
            return b;
        }
    }
}
