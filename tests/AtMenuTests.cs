using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Com.Pelvitia.PC.AtMenu.Controls;
using Xunit;

namespace Tests
{
    public class AtMenuTests
    {
        static object Call(object target, string method, params object[] args)
        {
            Type[] types = Array.ConvertAll(args, a => a.GetType());
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, types, null).Invoke(target, args);
        }

        static Bitmap Plate(Color color)
        {
            var bitmap = new Bitmap(20, 10);
            using (var g = Graphics.FromImage(bitmap)) g.Clear(color);
            return bitmap;
        }

        static Bitmap Shot(Control control)
        {
            var bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            return bitmap;
        }

        static void Pump(int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            }
        }

        static StateImageRadioButton Radio(Control parent, int x)
        {
            var radio = new StateImageRadioButton
            {
                Location = new Point(x, 0), Size = new Size(200, 100),
                NormalImage = Plate(Color.White), SelectedImage = Plate(Color.Blue), PushImage = Plate(Color.Lime),
            };
            parent.Controls.Add(radio);
            return radio;
        }

        [Fact]
        public void AtMenu_RadioButton_ClickChecksOneOfTheGroupAndPaintsItsState()
        {
            var form = new Form { Size = new Size(700, 200) };
            var a = Radio(form, 0);
            var b = Radio(form, 210);
            var c = Radio(form, 420);
            int changes = 0;
            foreach (var radio in new[] { a, b, c }) radio.CheckedChanged += (s, e) => changes++;
            form.Show();
            b.PerformClick();
            Assert.True(b.Checked);
            a.PerformClick();
            Assert.True(a.Checked);
            Assert.False(b.Checked);
            Assert.False(c.Checked);
            Assert.Equal(3, changes);               // b on, b off, a on
            a.PerformClick();                       // a click on the checked one keeps it
            Assert.True(a.Checked);
            Assert.Equal(3, changes);

            Assert.Equal(Color.Blue.ToArgb(), Shot(a).GetPixel(5, 50).ToArgb());
            Assert.Equal(Color.White.ToArgb(), Shot(c).GetPixel(5, 50).ToArgb());
            Call(c, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.Equal(Color.Lime.ToArgb(), Shot(c).GetPixel(5, 50).ToArgb());
            Call(c, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));   // released inside: a click
            Assert.True(c.Checked);
            Assert.False(a.Checked);
            Assert.Equal(Color.Blue.ToArgb(), Shot(c).GetPixel(5, 50).ToArgb());
            form.Close();
        }

        [Fact]
        public void AtMenu_RadioButton_LaysOutIconAndTextByPercent()
        {
            var form = new Form { Size = new Size(300, 200) };
            var radio = Radio(form, 0);
            radio.Text = "WWWWWWWWWW";
            radio.ForeColor = Color.Black;
            radio.Image = Plate(Color.Red);         // 20x10 icon, fitted to the box 20,10 70x80 keeping its ratio
            form.Show();
            var shot = Shot(radio);
            Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(50, 50).ToArgb());
            Assert.Equal(Color.White.ToArgb(), shot.GetPixel(50, 20).ToArgb());     // above the 70x35 icon
            Assert.Equal(Color.White.ToArgb(), shot.GetPixel(100, 50).ToArgb());    // the gap column
            int dark = 0, left = 200, right = 0;
            for (int x = 0; x < 200; x++)
                for (int y = 0; y < 100; y++)
                    if (shot.GetPixel(x, y).GetBrightness() < 0.3f) { dark++; left = Math.Min(left, x); right = Math.Max(right, x); }
            Assert.True(dark > 200);                // a 64-pixel font, clipped to the text box
            Assert.True(left >= 110 && right < 180, left + ".." + right);
            form.Close();
        }

        [Fact]
        public void AtMenu_MiscHelper_TextIsAntiAliased()
        {
            var label = new VariableFontLabel { Size = new Size(200, 60), Text = "Menu", BackColor = Color.White, ForeColor = Color.Black };
            var form = new Form();
            form.Controls.Add(label);
            form.Show();
            var shot = Shot(label);
            int black = 0, grey = 0;
            for (int x = 0; x < 200; x++)
                for (int y = 0; y < 60; y++)
                {
                    float v = shot.GetPixel(x, y).GetBrightness();
                    if (v < 0.1f) black++;
                    else if (v > 0.2f && v < 0.8f) grey++;
                }
            Assert.True(black > 20);
            Assert.True(grey > 20, "edge pixels: " + grey);
            form.Close();
        }

        [Fact]
        public void AtMenu_AnimationRadioButton_HoverRepaintsUntilLeft()
        {
            var form = new Form();
            var moving = new StateImageAnimationRadioButton(true) { Size = new Size(100, 40), NormalImage = Plate(Color.White), Image = Plate(Color.Red) };
            var still = new StateImageAnimationRadioButton(false) { Location = new Point(0, 50), Size = new Size(100, 40), NormalImage = Plate(Color.White) };
            form.Controls.Add(moving);
            form.Controls.Add(still);
            form.Show();
            int movingPaints = 0, stillPaints = 0;
            moving.Invalidated += (s, e) => movingPaints++;
            still.Invalidated += (s, e) => stillPaints++;
            Call(moving, "OnMouseEnter", EventArgs.Empty);
            Call(still, "OnMouseEnter", EventArgs.Empty);
            Pump(600);
            Assert.True(movingPaints >= stillPaints + 4, movingPaints + " vs " + stillPaints);

            // Left in the middle of a run: the thread stops and nothing repaints afterwards.
            Call(moving, "OnMouseEnter", EventArgs.Empty);
            Call(moving, "OnMouseLeave", EventArgs.Empty);
            Call(moving, "OnMouseEnter", EventArgs.Empty);
            Pump(30);
            Call(moving, "OnMouseLeave", EventArgs.Empty);
            Pump(200);
            int after = movingPaints;
            Pump(400);
            Assert.InRange(movingPaints - after, 0, 1);   // at most a repaint queued before the stop
            form.Close();
        }

        [Fact]
        public void AtMenu_PictureRadioButton_ScalesItsPartsAndLaunches()
        {
            var picture = new StateImagePictureRadioButton();
            var form = new Form { ClientSize = new Size(700, 400) };
            form.Controls.Add(picture);
            form.Show();
            picture.ClientSize = new Size(315, 286);
            Assert.Equal(new Rectangle(15, 126, 31, 124), picture.PictureBox.Bounds);
            Assert.Equal(new Rectangle(7, 0, 300, 92), picture.RadioButton.Bounds);
            Assert.Equal(new Rectangle(243, 134, 57, 108), picture.PushButton.Bounds);
            Assert.NotNull(picture.PushButton.BackgroundImage);
            int launched = 0;
            picture.PushButton.Click += (s, e) => launched++;
            picture.PushButton.PerformClick();
            Assert.Equal(1, launched);
            picture.RadioButton.PerformClick();
            Assert.True(picture.RadioButton.Checked);
            form.Close();
        }

        [Fact]
        public void AtMenu_TextButton_LaysOutAndNudgesOnHover()
        {
            var text = new StateImageTextButton(true);
            Assert.False(text.Button.Size.IsEmpty);      // laid out at its own size already
            var form = new Form();
            form.Controls.Add(text);
            form.Show();
            text.Size = new Size(300, 60);
            Assert.Equal(new Rectangle(0, 0, 60, 60), text.Button.Bounds);
            Assert.Equal(new Rectangle(75, 6, 210, 48), text.Label.Bounds);
            int maxX = 0;
            text.Button.LocationChanged += (s, e) => maxX = Math.Max(maxX, text.Button.Left);
            Call(text.Button, "OnMouseEnter", EventArgs.Empty);
            var watch = Stopwatch.StartNew();
            while (maxX == 0 && watch.ElapsedMilliseconds < 10000)
                Pump(20);
            Assert.InRange(maxX, 1, 4);
            Call(text.Button, "OnMouseLeave", EventArgs.Empty);
            Assert.Equal(0, text.Button.Left);
            form.Close();
        }

        [Fact]
        public void AtMenu_DoubleBufferTableLayoutPanel_AnswersTabletQueryAndKeepsTouchFromBase()
        {
            var panel = new DoubleBufferTableLayoutPanel();
            var form = new Form();
            form.Controls.Add(panel);
            form.Show();                             // touch registration is harmless here
            int touches = 0;
            panel.RecvMultiTouchMessage += (s, e) => touches++;
            var query = Message.Create(panel.Handle, 0x02CC, IntPtr.Zero, IntPtr.Zero);
            var args = new object[] { query };
            panel.GetType().GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, args);
            Assert.Equal(new IntPtr(0x01010000), ((Message)args[0]).Result);
            var touch = new object[] { Message.Create(panel.Handle, 0x0240, new IntPtr(1), IntPtr.Zero) };
            panel.GetType().GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, touch);
            Assert.Equal(0, touches);                // no touch data to decode
            form.Close();                            // WM_DESTROY: nothing to unregister
            Assert.True(panel.IsDisposed);
        }

        [Fact]
        public void AtMenu_FocuseManager_HandsFocusOnAndHidesTheLastOne()
        {
            var form = new Form { Size = new Size(700, 200) };
            var a = Radio(form, 0);
            var b = Radio(form, 210);
            var button = new StateImageButton { Location = new Point(420, 0), NormalImage = Plate(Color.White), FocusedImage = Plate(Color.Yellow) };
            form.Controls.Add(button);
            form.Show();
            int aHidden = 0, bHidden = 0;
            a.FocuseHidden += (s, e) => aHidden++;
            b.FocuseHidden += (s, e) => bHidden++;
            Call(a, "OnGotFocus", EventArgs.Empty);
            Assert.Same(a, FocuseManager.Instance.FocusedControl);
            Call(b, "OnGotFocus", EventArgs.Empty);
            Assert.Same(b, FocuseManager.Instance.FocusedControl);
            Assert.Equal(1, aHidden);
            Call(b, "OnMouseLeave", EventArgs.Empty);   // leaving hides the focus through the manager
            Assert.Equal(1, bHidden);
            button.Focus();
            Call(button, "OnGotFocus", EventArgs.Empty);
            Assert.Same(button, FocuseManager.Instance.FocusedControl);
            Assert.Equal(2, bHidden);
            Assert.Equal(Color.Yellow.ToArgb(), Shot(button).GetPixel(3, 3).ToArgb());
            button.HideFocuse();
            Assert.Equal(Color.White.ToArgb(), Shot(button).GetPixel(3, 3).ToArgb());
            form.Close();
        }
    }
}
