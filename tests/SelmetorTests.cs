using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using selmetor.common;
using selmetor.controls;
using Xunit;
using ControlPaint = selmetor.controls.util.ControlPaint;

namespace Tests
{
    public class SelmetorTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        static object Call(object target, Type type, string method, params object[] args)
        {
            return type.GetMethod(method, Any).Invoke(target, args);
        }

        static T Member<T>(object target, string property)
        {
            return (T)target.GetType().GetProperty(property, Any).GetValue(target);
        }

        static MouseEventArgs Left(int x, int y)
        {
            return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
        }

        /// <summary>
        /// A real press and release at (x, y) of c, given to the X server by xdotool as a user's
        /// would be, so that it reaches whichever window holds the pointer grab.
        /// </summary>
        static void Press(Control c, int x, int y)
        {
            Pointer(c, new Point(x, y), " click 1");
        }

        /// <summary>Moves the pointer to p of c through the X server with xdotool, as a user's hand would, does then (an xdotool command, or ""), and lets the controls take it.</summary>
        internal static void Pointer(Control c, Point p, string then)
        {
            p = c.PointToScreen(p);
            using (var xdotool = Process.Start("xdotool", "mousemove " + p.X + " " + p.Y + then))
                xdotool.WaitForExit();
            for (int i = 0; i < 15; i++)
            {
                Thread.Sleep(20);
                Application.DoEvents();
            }
        }

        static Form Host(params Control[] controls)
        {
            var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(50, 50), Size = new Size(500, 400) };
            form.Controls.AddRange(controls);
            form.Show();
            Application.DoEvents();
            return form;
        }

        static Bitmap Plain(Color c)
        {
            var b = new Bitmap(40, 20);
            using (var g = Graphics.FromImage(b)) g.Clear(c);
            return b;
        }

        static Color Shot(Control c, int x, int y)
        {
            using (var b = new Bitmap(c.Width, c.Height))
            {
                c.DrawToBitmap(b, new Rectangle(Point.Empty, c.Size));
                return b.GetPixel(x, y);
            }
        }

        [Fact]
        public void GButton_ShowsStateImageForNormalHoverAndPress()
        {
            var button = new GButton { Location = new Point(10, 10), Size = new Size(40, 20) };
            button.GImage = new GImage { NormalImage = Plain(Color.Red), ActiveImage = Plain(Color.Lime), PressedImage = Plain(Color.Blue) };
            using (var form = Host(button))
            {
                Cursor.Position = form.PointToScreen(new Point(300, 300));
                Assert.Equal(Color.Red.ToArgb(), Shot(button, 20, 10).ToArgb());
                Cursor.Position = button.PointToScreen(new Point(20, 10));
                Assert.Equal(Color.Lime.ToArgb(), Shot(button, 20, 10).ToArgb());
                button.Capture = true;
                Assert.Equal(Color.Blue.ToArgb(), Shot(button, 20, 10).ToArgb());
                button.Capture = false;
            }
        }

        [Fact]
        public void GTabControl_SelectingShowsOnePageAndIgnoresOutOfRange()
        {
            var tabs = new GTabControl { Size = new Size(200, 150), Alignment = GAlignment.Top };
            var pages = new[] { new GTabPage { Text = "a" }, new GTabPage { Text = "b" }, new GTabPage { Text = "c" } };
            tabs.GTabPages.AddRange(pages);
            int changes = 0;
            tabs.SelectedIndexChanged += (s, e) => changes++;
            using (Host(tabs))
            {
                tabs.SelectedIndex = 2;
                Assert.True(pages[2].Visible);
                Assert.False(pages[0].Visible);
                tabs.SelectedIndex = 5;
                tabs.SelectedIndex = 2;
                Assert.Equal(2, tabs.SelectedIndex);
                Assert.Equal(1, changes);
                Assert.Equal(new Rectangle(64, 0, 32, 32), tabs.GetTabRect(2));
                // The selected last page goes; choosing another page still works.
                tabs.GTabPages.Remove(pages[2]);
                tabs.SelectedIndex = 0;
                Assert.True(pages[0].Visible);
            }
        }

        [Fact]
        public void DTabControl_PagesSwitchInsideTheStripPaddingAndRemove()
        {
            var tabs = new DTabControl { Location = new Point(5, 5), Size = new Size(200, 120) };
            tabs.Alignment = GAlignment.Top;
            tabs.ItemSize = new Size(60, 24);
            var one = new GTabPage { Text = "one", Dock = DockStyle.Fill };
            var two = new GTabPage { Text = "two", Dock = DockStyle.Fill };
            tabs.GTabPages.Add(one);
            tabs.GTabPages.Add(two);
            using (Host(tabs))
            {
                Assert.False(tabs.IsDisposed); // its first paint, with no item background set, did not throw
                Assert.Equal(new Rectangle(5, 5, 200, 120), tabs.Bounds);
                Assert.Equal(24, one.Top);
                tabs.SelectedIndex = 1;
                Assert.True(two.Visible);
                Assert.False(one.Visible);
                ((System.Collections.IList)tabs.GTabPages).Remove(two);
                Assert.Equal(1, tabs.GTabPages.Count);
                // The selected last page went; choosing another page still works.
                tabs.SelectedIndex = 0;
                Assert.True(one.Visible);
            }
        }

        [Fact]
        public void GForm_NineImagesMakeTheSkinAtFormSize()
        {
            var form = new GForm();
            form.ImageTopLeft = form.ImageTopRight = Plain(Color.Navy);
            form.ImageTopCenter = Plain(Color.Blue);
            form.ImageMiddleLeft = form.ImageMiddleRight = Plain(Color.Blue);
            form.ImageMiddleCenter = Plain(Color.White);
            form.ImageBottomLeft = form.ImageBottomCenter = form.ImageBottomRight = Plain(Color.Navy);
            Assert.True(form.ShellCreateBackgroundImage);
            form.Size = new Size(300, 200);
            var skin = (Bitmap)form.BackgroundImage;
            Assert.Equal(new Size(300, 200), skin.Size);
            Assert.Equal(new Size(120, 60), form.MinimumSize);
            Assert.Equal(Color.Navy.ToArgb(), skin.GetPixel(5, 5).ToArgb());
            Assert.Equal(Color.White.ToArgb(), skin.GetPixel(150, 100).ToArgb());
            Assert.Equal(20, form.DockPadding.Top);
            form.Dispose();
        }

        [Fact]
        public void Wizard_BuildsPanelAndThreeRoundButtons()
        {
            using (var wizard = new Wizard())
            {
                foreach (var name in new[] { "gButton1", "gButton2", "gButton3" })
                    Assert.True(((GButton)wizard.Controls[name]).IsRound);
                Assert.Equal(GBorderStyle.Solid, ((GPanel)wizard.Controls["gPanel1"]).GBorderStyle);
            }
        }

        [Fact]
        public void FormEX_CaptionButtonSizeRangeAndCloseStopsHook()
        {
            var form = new FormEX { Text = "x", TitleColor1 = Color.SteelBlue, TitleColor2 = Color.White };
            Assert.Throws<Exception>(() => form.CaptionButtonSize = new Size(40, 20));
            Assert.Throws<Exception>(() => form.CaptionButtonSize = new Size(20, 10));
            form.CaptionButtonSize = new Size(20, 20);
            Assert.Equal(new Size(20, 20), form.CaptionButtonSize);
            form.Show();
            Application.DoEvents();
            form.Close();
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void FlatComboBox_DropDownAndReleaseChoosesItem()
        {
            var combo = new FlatComboBox { Location = new Point(10, 10), Size = new Size(120, 20), Text = "" };
            combo.Items.AddRange(new object[] { "one", "two", "three" });
            int changed = 0, clicked = 0;
            combo.SelectIndexChanged += (s, e) => changed++;
            combo.Click += (s, e) => clicked++;
            using (Host(combo))
            {
                var list = Member<ListBox>(combo, "ListBox1");
                Press(combo, 60, 10);
                Assert.True(list.Visible);
                Assert.Equal(combo.PointToScreen(new Point(0, combo.Height)), list.Parent.PointToScreen(list.Location));
                Press(list, 5, 30);
                Assert.False(list.Visible);
                Assert.Equal("three", combo.Text);
                Assert.Equal(2, combo.SelectItemIndex);
                Assert.Equal(1, changed);
                Assert.Equal(1, clicked);
                // A press outside the list closes it and chooses nothing.
                Press(combo, 60, 10);
                Press(combo, 300, 300);
                Assert.False(list.Visible);
                Assert.Equal(2, combo.SelectItemIndex);
            }
        }

        [Fact]
        public void ColorButton_PaletteSwatchSetsValueAndOutsideClickCloses()
        {
            var button = new ColorButton { Location = new Point(10, 10), Size = new Size(35, 22) };
            int clicks = 0;
            button.Click += (s, e) => clicks++;
            using (Host(button))
            {
                var palette = Member<PictureBox>(button, "PictureBox1");
                Press(button, 30, 10);
                Assert.True(palette.Visible);
                Assert.Equal(button.PointToScreen(new Point(-1, 22)), palette.FindForm().Location);
                // Row 1, column 1 of the palette.
                Press(palette, 8 + 18 + 5, 32 + 18 + 5);
                Assert.False(palette.Visible);
                Assert.Equal(26367, button.Value);
                Assert.Equal(1, clicks);
                // A press on the left part clicks; a press outside the open palette closes it.
                Press(button, 5, 5);
                Assert.Equal(2, clicks);
                Press(button, 30, 10);
                Press(button, 300, 300);
                Assert.False(palette.Visible);
                Assert.Equal(26367, button.Value);
            }
        }

        [Fact]
        public void BorderButton_CellChoiceRaisesClickWithIndex()
        {
            var button = new BorderButton { Location = new Point(10, 10), Size = new Size(35, 22) };
            int chosen = -1;
            button.Click += (s, e) => chosen = e.Value;
            using (Host(button))
            {
                var popup = Member<PictureBox>(button, "PictureBox1");
                Press(button, 30, 10);
                Assert.True(popup.Visible);
                // Column 2, row 1; a press outside closes; the gap between cells chooses nothing.
                Press(popup, 60, 35);
                Assert.Equal(6, chosen);
                Press(button, 30, 10);
                Press(button, 300, 300);
                Assert.False(popup.Visible);
                Press(button, 30, 10);
                Press(popup, 27, 10);
                Assert.True(popup.Visible);
                Assert.Equal(6, chosen);
                Press(button, 300, 300); // closed, so that its pointer grab outlives no test
            }
        }

        [Fact]
        public void ToolBar_ClickRaisesIndexButNotOnSplitter()
        {
            var bar = new selmetor.controls.ToolBar { Size = new Size(200, 24) };
            bar.AddButton(SystemIcons.Information, "info");
            bar.AddSplitter();
            bar.AddButton(SystemIcons.Warning, "warn");
            int clicked = -1;
            string tip = null;
            bar.ButtonClick += (s, e) => clicked = e.Index;
            bar.SetToolTip += (s, e) => tip = e.Text;
            using (Host(bar))
            {
                Call(bar, typeof(Control), "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 40, 10, 0));
                Assert.Equal("warn", tip);
                Call(bar, typeof(Control), "OnMouseDown", Left(40, 10));
                Call(bar, typeof(Control), "OnMouseUp", Left(40, 10));
                Assert.Equal(2, clicked);
                clicked = -1;
                Call(bar, typeof(Control), "OnMouseDown", Left(32, 10));
                Call(bar, typeof(Control), "OnMouseUp", Left(32, 10));
                Assert.Equal(-1, clicked);
                bar.Refresh();
            }
        }

        [Fact]
        public void GComboBox_ChoosingAnItemShowsItsText()
        {
            var combo = new GComboBox { Size = new Size(120, 24) };
            combo.Items.Add(new GComboxItem("red"));
            combo.Items.Add(new GComboxItem("green"));
            int changes = 0;
            combo.SelectedIndexChanged += (s, e) => changes++;
            combo.SelectedIndex = 1;
            combo.SelectedIndex = 1;
            combo.SelectedIndex = 7;
            Assert.Equal("green", combo.EditControl.Text);
            Assert.Equal(1, changes);
        }

        [Fact]
        public void GColor_StateColoursScaleAlphaAndStayCached()
        {
            var color = new GColor { Color = Color.FromArgb(255, 10, 20, 30) };
            Assert.Equal(204, color.NormalColor.A);
            Assert.Equal(153, color.GetColorByState(State.Over).A);
            Assert.Equal(255, color.GetColorByState(State.Down).A);
            Assert.Equal(204, color.GetColorByState(State.Selected).A);
            color.Color = Color.FromArgb(100, 10, 20, 30);
            Assert.Equal(204, color.NormalColor.A);
            color.NormalColor = Color.Empty;
            Assert.Equal(80, color.NormalColor.A);
            Assert.Equal(Color.Empty, new GColor().GetColorByState(State.Pressed));
        }

        [Fact]
        public void SkinConfig_SaveKeepsBackupAndReloadRestoresFromIt()
        {
            var dir = Path.Combine(Path.GetTempPath(), "selmetor-skin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var file = Path.Combine(dir, "setting.xml");
            try
            {
                SkinConfig.SetXMLText(file, "/skin/name", "Plain");
                Assert.False(File.Exists(Path.Combine(dir, "setting.xmlbck")));
                SkinConfig.SetXMLText(file, "/skin/form/color", "Gold");
                Assert.True(File.Exists(Path.Combine(dir, "setting.xmlbck")));
                Assert.Equal("Gold", SkinConfig.GetText(file, "/skin/form/color"));
                Assert.Equal("Plain", SkinConfig.GetText(file, "/skin/name"));
                File.WriteAllText(file, "<skin><broken>");
                Assert.Equal("Gold", SkinConfig.GetText(file, "/skin/form/color"));
                // A damaged file with no backup yet is kept.
                var lone = Path.Combine(dir, "lone.xml");
                File.WriteAllText(lone, "<skin><broken>");
                Assert.ThrowsAny<Exception>(() => SkinConfig.GetText(lone, "/skin/name"));
                Assert.True(File.Exists(lone));

                var skin = new SkinConfig();
                int changed = 0;
                skin.SkinChanged += (s, e) => changed++;
                skin.SkinDirectory = dir;
                skin.SkinDirectory = dir;
                Assert.Equal(1, changed);
                Assert.Equal("Plain", skin.GetText("/skin/name"));
                Assert.Null(skin.GetText("/skin/none"));
                Assert.Throws<FileNotFoundException>(() => skin.SkinDirectory = Path.Combine(dir, "missing"));
                Assert.Equal(dir, skin.SkinDirectory);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Util_HueHelpersRecolourAndClamp()
        {
            Assert.Equal(Color.FromArgb(255, 0, 255, 0), Util.GetNewColor(Color.Red, 120));
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), Util.GetNewColor(Color.Blue, 400));
            Assert.Equal(Color.FromArgb(255, 128, 128, 128), Util.GetNewColor(Color.FromArgb(128, 128, 128), 200));
            // ControlPaint truncates where Util rounds.
            Assert.Equal(127, ControlPaint.GetNewColor(Color.Red, 30).G);
            Assert.Equal(128, Util.GetNewColor(Color.Red, 30).G);
            var source = Plain(Color.Red);
            var blue = Util.GetImage(source, 240);
            Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), blue.GetPixel(3, 3).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), source.GetPixel(3, 3).ToArgb());
            Assert.Equal((IntPtr)0x00020003, Util.MAKELPARAM(3, 2));
        }
    }
}
