using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Obvenix.Controls;
using Obvenix.Entities;
using Xunit;
using ArrowDirection = Obvenix.Controls.ArrowDirection;
using ObvenixSplitContainer = Obvenix.Controls.SplitContainer;
using ObvenixToolTip = Obvenix.Controls.ToolTip;

namespace Tests
{
    public class ObvenixProfile : ProfileBase
    {
        [AdminName(Label = "Admin", TabIndex = 0, TipText = "login")]
        public string Admin { get; set; }
        [SiteName(Label = "Site", TabIndex = 1, TipText = "title")]
        public string Site { get; set; }
        [AdminPassword(Label = "Password", TabIndex = 2, TipText = "4+")]
        public string Password { get; set; }
        [RadioButtonGroup(Label = "Theme", TabIndex = 0, Items = new[] { "Light=light", "Dark=dark" })]
        public string Theme { get; set; }
        [CheckBoxGroup(Label = "Notify", TabIndex = 1, MinSelectedAmount = 1, Items = new[] { "Mail=mail", "SMS=sms" })]
        public string[] Notify { get; set; }
        [Text(Label = "Port", TabIndex = 2, TipText = "1-65535")]
        public string Port { get; set; }
        [Bind]
        public string Id { get; set; }

        public string ValidateAdmin() { return string.IsNullOrEmpty(Admin) ? "Admin is required." : null; }
        public string ValidateSite() { return null; }
        public string ValidatePassword() { return null; }
        public string ValidatePort() { return Port == "0" ? "Port must be 1 to 65535." : null; }
    }

    /// <summary>Declares its fields with the later TabIndex first.</summary>
    public class ObvenixReversedProfile : ProfileBase
    {
        [Text(Label = "B", TabIndex = 2)]
        public string B { get; set; }
        [Text(Label = "A", TabIndex = 0)]
        public string A { get; set; }
        [Text(Label = "M", TabIndex = 1)]
        public string M { get; set; }
    }

    public class ObvenixListProfile : ProfileBase
    {
        [List]
        public string Items { get; set; }
    }

    public class ObvenixUnknownProfile : ProfileBase
    {
        [Obsolete]
        public string Old { get; set; }
    }

    public class ObvenixNoValidateProfile : ProfileBase
    {
        [AdminName(Label = "Admin", TabIndex = 0)]
        public string Admin { get; set; }
    }

    public class ObvenixTests
    {
        static List<T> All<T>(Control root) where T : Control
        {
            var found = new List<T>();
            foreach (Control c in root.Controls)
            {
                if (c is T) found.Add((T)c);
                found.AddRange(All<T>(c));
            }
            return found;
        }

        static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>Items of a type; LINQ's OfType would walk ItemCollection's unused CollectionBase list.</summary>
        static List<T> Of<T>(SmartFormPage page)
        {
            var found = new List<T>();
            foreach (Control c in page.Items)
                if (c is T) found.Add((T)(object)c);
            return found;
        }

        static LabelTextBox MainOf(SmartTextBox box)
        {
            return (LabelTextBox)Field(box, "mainTextBox");
        }

        static Dictionary<Control, string> Errors(ObvenixToolTip tip)
        {
            return (Dictionary<Control, string>)Field(tip, "tipErrorCache");
        }

        sealed class Host : IDisposable
        {
            public readonly Form Form = new Form { Width = 800, Height = 700 };
            public readonly ObvenixToolTip Tip = new ObvenixToolTip();
            public readonly SmartForm Smart;
            public readonly List<ObvenixProfile> Profiles = new List<ObvenixProfile>
            {
                new ObvenixProfile { Name = "Shop", Admin = "ann", Port = "8080" },
                new ObvenixProfile { Name = "Blog", Admin = "ann", Port = "8081" },
            };

            public Host()
            {
                var right = new Panel { Dock = DockStyle.Right, Width = 250 };
                right.Controls.Add(Tip);
                Smart = new SmartForm { Dock = DockStyle.Fill, Tip = Tip };
                Form.Controls.Add(Smart);
                Form.Controls.Add(right);
                Form.Show();
                Smart.BindSource = Profiles.Cast<ProfileBase>().ToList();
            }

            public List<SmartFormPage> Pages { get { return Smart.Controls.OfType<SmartFormPage>().Distinct().OrderBy(p => p.Top).ToList(); } }

            public void Dispose() { Form.Close(); Form.Dispose(); }
        }

        [Fact]
        public void SmartForm_BuildsSharedPageAndOnePagePerProfile()
        {
            using (var host = new Host())
            {
                var pages = host.Pages;
                Assert.Equal(3, pages.Count);
                var shared = pages.Single(p => Of<SmartTextBox>(p).Any());
                Assert.Equal(new[] { "Admin", "Site" }, Of<SmartTextBox>(shared).Select(b => b.Label).ToArray());
                Assert.Single(Of<SmartPasswordBox>(shared));
                var admin = Of<SmartTextBox>(shared).First();
                Assert.Equal(new[] { "Shop", "Blog" }, admin.Items.Select(i => i.Label).ToArray());
                // The site name items show the profile names.
                var site = Of<SmartTextBox>(shared).Last();
                Assert.Equal(new[] { "Shop", "Blog" }, site.Items.Select(i => i.Value).ToArray());
                foreach (var page in pages.Where(p => p != shared))
                {
                    Assert.Equal(3, page.Items.Count);
                    Assert.Single(Of<LabelTextBox>(page));
                    Assert.Single(Of<CheckBoxGroup>(page));
                    Assert.Single(Of<RadioButtonGroup>(page));
                    // The page fits its fields: 26 (text) + 65 (two check boxes) + 65 (two radios) + 20.
                    Assert.Equal(26 + 65 + 65 + 20, page.Height);
                }
            }
        }

        [Fact]
        public void SmartForm_EditsReachTheProfiles()
        {
            using (var host = new Host())
            {
                var admin = host.Pages.SelectMany(p => Of<SmartTextBox>(p)).First();
                admin.Text = "root";
                Assert.Equal(new[] { "root", "root" }, host.Profiles.Select(p => p.Admin).ToArray());
                admin.Items[1].Value = "bob";
                Assert.Equal("root", host.Profiles[0].Admin);
                Assert.Equal("bob", host.Profiles[1].Admin);

                var password = host.Pages.SelectMany(p => Of<SmartPasswordBox>(p)).Single();
                password.MainTextBox.Password = "abcd";
                Assert.Equal(new[] { "abcd", "abcd" }, host.Profiles.Select(p => p.Password).ToArray());

                var blog = host.Pages.Last();
                Of<LabelTextBox>(blog).Single().TextBox.Text = "9000";
                All<CheckBox>(Of<CheckBoxGroup>(blog).Single()).First(c => c.Text == "SMS").Checked = true;
                All<RadioButton>(Of<RadioButtonGroup>(blog).Single()).First(r => r.Text == "Dark").Checked = true;
                Assert.Equal("9000", host.Profiles[1].Port);
                Assert.Equal(new[] { "sms" }, host.Profiles[1].Notify);
                Assert.Equal("Dark", host.Profiles[1].Theme);
                Assert.Equal("8080", host.Profiles[0].Port);
            }
        }

        [Fact]
        public void SmartForm_FailingValidateShowsItsMessage()
        {
            using (var host = new Host())
            {
                var admin = host.Pages.SelectMany(p => Of<SmartTextBox>(p)).First();
                var password = host.Pages.SelectMany(p => Of<SmartPasswordBox>(p)).Single();
                password.MainTextBox.Password = password.MainTextBox.ConfirmPassword = "abcd";
                Assert.True(host.Smart.ValidateAll());

                // Only the shared fields are validated: a wrong port on a profile's page passes.
                admin.Items[0].Value = "";
                var port = Of<LabelTextBox>(host.Pages.Last()).Single();
                port.Text = "0";
                Assert.False(host.Smart.ValidateAll());
                var errors = Errors(host.Tip);
                Assert.Equal("Admin is required.", errors[MainOf(admin)]);
                Assert.False(errors.ContainsKey(port));

                // Focusing the first faulty field shows its message in the tip panel, level with it.
                host.Tip.FocusFistErrorControl();
                Application.DoEvents();
                Assert.True(host.Tip.Visible);
                Assert.NotEqual(RectangleF.Empty, (RectangleF)Field(host.Tip, "rectCurrentErrorTip"));
                Assert.Equal(MainOf(admin).PointToScreen(Point.Empty).Y, host.Tip.PointToScreen(Point.Empty).Y);

                host.Smart.ClearErrorTip();
                Assert.Empty(errors);
            }
        }

        [Fact]
        public void SmartForm_MismatchedSharedPasswordFailsOnConfirmBox()
        {
            using (var host = new Host())
            {
                var password = host.Pages.SelectMany(p => Of<SmartPasswordBox>(p)).Single();
                password.MainTextBox.Password = "abcd";
                password.MainTextBox.ConfirmPassword = "abce";
                Assert.False(host.Smart.ValidateAll());
                Assert.Equal("两次输入的密码不一致", Errors(host.Tip)[password.MainTextBox.ConfirmPasswordTextBox]);
            }
        }

        [Fact]
        public void SmartForm_BindsFieldsDeclaredOutOfTabOrder()
        {
            using (var host = new Host())
            {
                host.Smart.BindSource = new List<ProfileBase> { new ObvenixReversedProfile { A = "a", B = "b", M = "m" } };
                var page = host.Pages.Single();
                Assert.Equal(new[] { "b", "m", "a" }, page.Items.Select(i => (LabelTextBox)i).Select(t => t.Text).ToArray());
            }
        }

        [Fact]
        public void SmartForm_RebindReplacesPagesAndNullShowsTheEmptyTip()
        {
            using (var host = new Host())
            {
                host.Smart.BindSource = new List<ProfileBase> { host.Profiles[0] };
                Assert.Equal(2, host.Pages.Count);
                host.Smart.BindSource = null;
                Assert.Empty(host.Pages);
                Assert.Single(host.Smart.Controls.OfType<Label>());
            }
        }

        [Fact]
        public void SmartForm_ErrorPaths()
        {
            using (var host = new Host())
            {
                Assert.Throws<NotImplementedException>(() => host.Smart.BindSource = new List<ProfileBase> { new ObvenixListProfile() });
                Assert.Throws<NotSupportedException>(() => host.Smart.BindSource = new List<ProfileBase> { new ObvenixUnknownProfile() });
                host.Smart.BindSource = new List<ProfileBase> { new ObvenixNoValidateProfile { Name = "x" } };
                Assert.Throws<NotImplementedException>(() => host.Smart.ValidateAll());
            }
        }

        [Fact]
        public void SmartTextBox_PanelSplitsAndJoinsValues()
        {
            var box = new SmartTextBox { Label = "Host" };
            var form = new Form();
            form.Controls.Add(box);
            form.Show();
            box.Add("a", "Shop", "shop host");
            box.Add("b", "Blog", "blog host");
            int reported = 0;
            box.HeightChanged += (s, e) => reported = e.ActualHeight;
            box.Text = "localhost";
            Assert.Equal(new[] { "localhost", "localhost" }, box.Items.Select(i => i.Value).ToArray());
            var arrow = All<ArrowButton>(box).Single();

            arrow.PerformClick();
            Assert.True(arrow.IsSelected);
            Assert.Equal(3 * 26, reported);
            Assert.Equal("", box.Text);
            box.Items[1].Value = "blog.local";
            arrow.PerformClick();
            Assert.Equal(26, reported);
            Assert.Equal("双击编辑 ... ", box.Text);
            Assert.True(MainOf(box).ReadOnly);

            arrow.PerformClick();
            box.Items[1].Value = "localhost";
            arrow.PerformClick();
            Assert.Equal("localhost", box.Text);
            Assert.False(MainOf(box).ReadOnly);

            // With no items the panel still opens and closes.
            box.Items.Clear();
            arrow.PerformClick();
            arrow.PerformClick();
            Assert.Equal("", box.Text);
            form.Close();
        }

        [Fact]
        public void SmartPasswordBox_MainBoxFeedsItemsAndExpands()
        {
            var box = new SmartPasswordBox { Label = "Key" };
            var form = new Form();
            form.Controls.Add(box);
            form.Show();
            box.Add("a", "Shop", "");
            box.Add("b", "Blog", "");
            box.MainTextBox.Password = "abcd";
            box.MainTextBox.ConfirmPassword = "abcd";
            Assert.All(box.Items, i => Assert.True(i.TextBox.ValidateConfirmPassword()));
            Assert.Equal("abcd", box.Items[1].Value);

            var arrow = All<ArrowButton>(box).Single();
            arrow.PerformClick();
            Assert.True(box.IsExpanded);
            Assert.Equal(52 + 52 * 2, box.ActualHeight);
            box.Items[0].Value = "wxyz";
            arrow.PerformClick();
            Assert.Equal(52, box.ActualHeight);
            Assert.Equal("双击编辑 ... ", box.MainTextBox.Text);
            Assert.True(box.MainTextBox.ReadOnly);
            form.Close();
        }

        [Fact]
        public void LabelPasswordTextBox_ConfirmAndModes()
        {
            var box = new LabelPasswordTextBox();
            int changes = 0;
            box.PasswordChanged += (s, e) => changes++;
            box.Password = "abcd";
            Assert.Equal(1, changes);
            Assert.False(box.ValidateConfirmPassword());
            box.ConfirmPassword = "abcd";
            Assert.True(box.Validate());

            var tip = new ObvenixToolTip();
            tip.SetTipText(box, "twice");
            tip.AddErrorTip(box.PasswordTextBox, "bad");
            box.Password = "abcde";
            Assert.Empty(Errors(tip));

            box.IsCreatePassword = false;
            Assert.Equal(26, box.Height);
            Assert.ThrowsAny<Exception>(() => box.ValidateConfirmPassword());
            Assert.True(box.Validate());
        }

        [Fact]
        public void CheckBoxGroup_ReportsCheckedValuesAndSizesToItems()
        {
            var group = new CheckBoxGroup();
            int height = 0;
            group.HeightChanged += (s, e) => height = e.ActualHeight;
            group.DataSource = new Dictionary<string, string> { { "Mail", "mail" }, { "SMS", "sms" }, { "Phone", "phone" } };
            Assert.Equal(3 * 20 + 25, height);
            var boxes = All<CheckBox>(group);
            boxes.First(b => b.Text == "Phone").Checked = true;
            boxes.First(b => b.Text == "Mail").Checked = true;
            boxes.First(b => b.Text == "Phone").Checked = false;
            Assert.Equal(new[] { "mail" }, group.CheckedValues);
            group.ValidateCallback = () => group.CheckedValues.Length < 2 ? "too few" : null;
            Assert.False(group.Validate());

            group.DataSource = null;
            Assert.Empty(All<CheckBox>(group));
            Assert.Single(All<Label>(group));
        }

        [Fact]
        public void RadioButtonGroup_FirstIsCheckedAndSelectionFollows()
        {
            var group = new RadioButtonGroup();
            var changes = new List<string>();
            group.SelectedChanged += (s, e) => changes.Add(group.SelectedItem.Key);
            group.DataSource = new Dictionary<string, string> { { "Light", "light" }, { "Dark", "dark" } };
            Assert.Equal(2 * 20 + 25, group.ActualHeight);
            var radios = All<RadioButton>(group);
            Assert.True(radios.Single(r => r.Checked).Text == "Light");
            radios.First(r => r.Text == "Dark").Checked = true;
            Assert.Equal("Dark", group.SelectedItem.Key);
            Assert.Equal("dark", group.SelectedItem.Value);
            Assert.Contains("Dark", changes);
        }

        [Fact]
        public void ToolTip_ShowsTipOfFocusedFieldBesideIt()
        {
            var form = new Form { Width = 700, Height = 400 };
            var right = new Panel { Dock = DockStyle.Right, Width = 250 };
            var tip = new ObvenixToolTip();
            right.Controls.Add(tip);
            var first = new LabelTextBox { Label = "First", Location = new Point(10, 10), Width = 300 };
            var second = new LabelTextBox { Label = "Second", Location = new Point(10, 120), Width = 300 };
            form.Controls.AddRange(new Control[] { first, second, right });
            form.Show();
            tip.SetTipText(first, "first tip");
            tip.SetTipText(second, "second tip");
            Assert.Same(tip, second.Tip);
            Assert.False(tip.Visible);

            second.TextFocus();
            Application.DoEvents();
            Assert.True(tip.Visible);
            Assert.Equal(second.PointToScreen(Point.Empty).Y, tip.PointToScreen(Point.Empty).Y);
            Assert.Equal("second tip", tip.GetTipText(second));
            Assert.Equal(RectangleF.Empty, (RectangleF)Field(tip, "rectCurrentErrorTip"));

            tip.AddErrorTip(second, "wrong");
            Assert.NotEqual(RectangleF.Empty, (RectangleF)Field(tip, "rectCurrentErrorTip"));
            second.Text = "fixed";
            Assert.Empty(Errors(tip));

            tip.SetTipText(second, "");
            Assert.Equal("", tip.GetTipText(second));
            Assert.Throws<ArgumentException>(() => tip.SetTipText(new CheckBoxGroup(), "x"));
            form.Close();
        }

        [Fact]
        public void ArrowButton_ClickTogglesOnlyWithAutoSelect()
        {
            var arrow = new ArrowButton();
            var form = new Form();
            form.Controls.Add(arrow);
            form.Show();
            int changes = 0;
            arrow.ArrowDirectionChanged += (s, e) => changes++;
            Assert.Equal(ArrowDirection.Left, arrow.DefaultDirection);
            arrow.PerformClick();
            Assert.True(arrow.IsSelected);
            arrow.AutoSelect = false;
            arrow.PerformClick();
            Assert.True(arrow.IsSelected);
            Assert.Equal(1, changes);

            // The selected arrow points left-bottom: its lower-left corner is drawn, its upper-right is not.
            arrow.Size = new Size(20, 20);
            var bmp = new Bitmap(20, 20);
            using (var g = Graphics.FromImage(bmp))
                Call(arrow, "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, 20, 20)));
            Assert.Equal(arrow.SelectedForeColor.ToArgb(), bmp.GetPixel(0, 19).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(18, 1).ToArgb());
            form.Close();
        }

        [Fact]
        public void CollapsiblePanelTitleBar_ClickAndKeysToggle()
        {
            var bar = new CollapsiblePanelTitleBar { IsExpanded = true };
            int changes = 0;
            bar.ExpandedStateChanged += (s, e) => changes++;
            Call(bar, "OnClick", EventArgs.Empty);
            Assert.False(bar.IsExpanded);
            Assert.True(bar.IsSelected);
            Call(bar, "OnKeyPress", new KeyPressEventArgs((char)13));
            Assert.True(bar.IsExpanded);
            bar.ShowPlusMinus = false;
            Call(bar, "OnClick", EventArgs.Empty);
            Assert.True(bar.IsExpanded);
            Assert.Equal(3, changes);
        }

        static Bitmap PaintBackground(Control control)
        {
            var bmp = new Bitmap(control.Width, control.Height);
            using (var g = Graphics.FromImage(bmp))
                Call(control, "OnPaintBackground", new PaintEventArgs(g, new Rectangle(Point.Empty, control.Size)));
            return bmp;
        }

        [Fact]
        public void GradientAndTitlePanels_PaintTheirGradients()
        {
            var gradient = new GradientPanel { Size = new Size(100, 100) };
            var bmp = PaintBackground(gradient);
            Assert.Equal(Color.FromArgb(211, 219, 229).ToArgb(), bmp.GetPixel(50, 0).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(50, 80).ToArgb());

            // Placed below its parent's top edge, the title still runs from red at its top to the bottom color.
            var title = new TitlePanel { Location = new Point(0, 60), Size = new Size(100, 30) };
            bmp = PaintBackground(title);
            var top = bmp.GetPixel(50, 0);
            var bottom = bmp.GetPixel(50, 27);
            Assert.True(top.R >= 245 && top.G <= 10 && top.B <= 10, top.ToString());
            Assert.True(bottom.R >= 236 && bottom.G >= 200 && bottom.G == bottom.B, bottom.ToString());
        }

        [Fact]
        public void SplitContainer_DrawsItsSplitterGrip()
        {
            var split = new ObvenixSplitContainer { Size = new Size(300, 200) };
            var r = split.SplitterRectangle;
            var bmp = new Bitmap(300, 200);
            using (var g = Graphics.FromImage(bmp))
                Call(split, "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, 300, 200)));
            Assert.Equal(Color.FromArgb(211, 219, 229).ToArgb(), bmp.GetPixel(r.Left, r.Top + 10).ToArgb());
            Assert.Equal(Color.FromArgb(130, 145, 170).ToArgb(), bmp.GetPixel(r.Left + (r.Width - 1) / 2, r.Top + (r.Height - 1) / 2).ToArgb());

            Call(split, "OnMouseEnter", EventArgs.Empty);
            using (var g = Graphics.FromImage(bmp))
                Call(split, "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, 300, 200)));
            Assert.Equal(Color.FromArgb(160, 175, 195).ToArgb(), bmp.GetPixel(r.Left, r.Top + 10).ToArgb());
        }

        [Fact]
        public void MainToolStrip_RendersToggleButtonsPressed()
        {
            var strip = new MainToolStrip();
            var form = new Form();
            form.Controls.Add(strip);
            var on = new ToolStripButton("On") { Tag = "1" };
            var off = new ToolStripButton("Off");
            strip.Items.Add(on);
            strip.Items.Add(off);
            form.Show();

            Color Fill(ToolStripItem item)
            {
                var bmp = new Bitmap(item.Width, item.Height);
                using (var g = Graphics.FromImage(bmp))
                    strip.Renderer.DrawButtonBackground(new ToolStripItemRenderEventArgs(g, item));
                return bmp.GetPixel(item.Width / 2, 4);
            }
            Assert.Equal(Color.FromArgb(221, 229, 244).ToArgb(), Fill(on).ToArgb());
            Assert.Equal(0, Fill(off).A);
            form.Close();
        }

        [Fact]
        public void ItemCollection_RaisesItsEvents()
        {
            var items = new ItemCollection<string>();
            var log = new List<string>();
            items.ItemAdding += (s, e) => log.Add("adding " + e.NewItem + "@" + e.NewIndex);
            items.ItemAdded += (s, e) => log.Add("added " + e.NewItem + "@" + e.NewIndex);
            items.ItemRemoving += (s, e) => log.Add("removing " + e.RemoveItem + "@" + e.RemoveIndex);
            items.ItemRemoved += (s, e) => log.Add("removed " + e.RemoveItem + "@" + e.RemoveIndex);
            items.ItemClearBefore += (s, e) => log.Add("clearing " + items.Count);
            items.ItemClearAfter += (s, e) => log.Add("cleared " + items.Count);
            items.Add("a");
            items.Insert(0, "b");
            Assert.False(items.Remove("x"));
            Assert.True(items.Remove("a"));
            items.Clear();
            Assert.Equal(new[] { "adding a@0", "added a@0", "adding b@0", "added b@0",
                "removing x@-1", "removed x@-1", "removing a@1", "removed a@-1", "clearing 1", "cleared 0" }, log);
            Assert.Throws<ArgumentNullException>(() => items.Add(null));

            items.Add("p"); items.Add("q");
            var seen = new List<string>();
            foreach (var item in items) { seen.Add(item); if (item == "p") items.Add("r"); }
            Assert.Equal(new[] { "p", "q", "r" }, seen);
        }
    }
}
