using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Obvenix.Controls;
using Obvenix.Entities;
using ObvenixToolTip = Obvenix.Controls.ToolTip;
using ObvenixSplitContainer = Obvenix.Controls.SplitContainer;

namespace Example
{
    /// <summary>A site's settings as SmartForm shows them: shared admin fields and the site's own.</summary>
    public class SiteProfile : ProfileBase
    {
        [AdminName(Label = "Admin", TabIndex = 0, TipText = "Administrator login.")]
        public string Admin { get; set; }
        [AdminEmail(Label = "E-mail", TabIndex = 1, TipText = "Where notices go.")]
        public string Email { get; set; }
        [SiteName(Label = "Site name", TabIndex = 2, TipText = "Shown in the title.")]
        public string Site { get; set; }
        [AdminPassword(Label = "Password", TabIndex = 3, TipText = "At least 4 characters.")]
        public string Password { get; set; }
        [Text(Label = "Port", TabIndex = 3, TipText = "1 to 65535.")]
        public string Port { get; set; }
        [Password(Label = "DB password", TabIndex = 2, IsCreatePassword = true, TipText = "Type it twice.")]
        public string DbPassword { get; set; }
        [CheckBoxGroup(Label = "Notify by", TabIndex = 1, MinSelectedAmount = 1, Items = new[] { "Mail=mail", "SMS=sms", "Phone=phone" })]
        public string[] Notify { get; set; }
        [RadioButtonGroup(Label = "Theme", TabIndex = 0, Items = new[] { "Light=light", "Dark=dark" })]
        public string Theme { get; set; }
        [Bind]
        public string Id { get; set; }

        public string ValidateAdmin() { return string.IsNullOrEmpty(Admin) ? "Admin name is required." : null; }
        public string ValidateEmail() { return Email != null && Email.Contains("@") ? null : "E-mail needs an @."; }
        public string ValidateSite() { return null; }
        public string ValidatePassword() { return Password != null && Password.Length >= 4 ? null : "Password is shorter than 4."; }
        public string ValidateDbPassword() { return null; }
        public string ValidatePort() { int port; return int.TryParse(Port, out port) && port > 0 && port < 65536 ? null : "Port must be 1 to 65535."; }
    }

    /// <summary>The Obvenix family: the settings form and its controls.</summary>
    static class ObvenixTab
    {
        public static List<SiteProfile> Profiles = new List<SiteProfile>
        {
            new SiteProfile { Name = "Shop", Admin = "ann", Email = "ann@shop.example", Password = "secret", Port = "8080" },
            new SiteProfile { Name = "Blog", Admin = "ann", Email = "ann@blog.example", Password = "secret", Port = "8081" },
        };

        public static TabPage Create()
        {
            var page = new TabPage("Obvenix");
            var strip = new MainToolStrip { Dock = DockStyle.Top };
            var open = new ToolStripButton("Settings form...") { Name = "openSettings" };
            open.Click += (s, e) => OpenSettings(page.FindForm());
            var toggle = new ToolStripButton("Toggle") { Tag = "1" };
            toggle.Click += (s, e) => toggle.Tag = (string)toggle.Tag == "1" ? "0" : "1";
            var split = new ToolStripSplitButton("Split");
            split.DropDownItems.Add("One");
            split.DropDownItems.Add(new ToolStripSeparator());
            split.DropDownItems.Add("Two");
            strip.Items.AddRange(new ToolStripItem[] { open, toggle, new ToolStripSeparator(), split });

            var title = new TitlePanel { Dock = DockStyle.Top, Height = 30 };
            title.Controls.Add(new Label { Text = "Obvenix controls", AutoSize = true, Location = new Point(8, 8), BackColor = Color.Transparent });

            var splitter = new ObvenixSplitContainer { Dock = DockStyle.Fill, IsDrawGradientRectangle = true };
            var body = new GradientPanel { Dock = DockStyle.Fill, AutoScroll = true };
            splitter.Panel1.Controls.Add(body);
            var tip = new ObvenixToolTip();
            splitter.Panel2.Controls.Add(tip);
            splitter.Panel2.Resize += (s, e) => tip.Width = splitter.Panel2.Width;

            var name = new LabelTextBox { Label = "Name", TipText = "Your name; required.", Location = new Point(10, 10), Width = 360, Name = "name" };
            var check = new Button { Text = "Check", Location = new Point(380, 10), Width = 70 };
            check.Click += (s, e) => { if (name.Text.Length == 0) tip.AddErrorTip(name, "Name is required."); else tip.RemoveErrorTip(name); };
            var password = new LabelPasswordTextBox { Label = "Password", TipText = "Type it twice.", Location = new Point(10, 40), Width = 360 };
            var match = new Label { Location = new Point(380, 46), AutoSize = true };
            password.PasswordChanged += (s, e) => match.Text = password.ValidateConfirmPassword() ? "match" : "differ";
            password.ConfirmPasswordChanged += (s, e) => match.Text = password.ValidateConfirmPassword() ? "match" : "differ";

            var smartText = new SmartTextBox { Label = "Host", Location = new Point(10, 100), Width = 360 };
            smartText.Add("a", "Shop", "Shop host.").Value = "localhost";
            smartText.Add("b", "Blog", "Blog host.").Value = "localhost";
            smartText.Text = "localhost";
            var smartPassword = new SmartPasswordBox { Label = "Key", Location = new Point(10, 230), Width = 360 };
            smartPassword.Add("a", "Shop", "Shop key.");
            smartPassword.Add("b", "Blog", "Blog key.");
            tip.SetTipText(name, name.TipText);
            tip.SetTipText(password, password.TipText);
            tip.SetTipText(smartText, null);
            tip.SetTipText(smartPassword, null);

            var checks = new CheckBoxGroup { Title = "Notify by", Location = new Point(470, 10), Width = 200 };
            checks.DataSource = new Dictionary<string, string> { { "Mail", "mail" }, { "SMS", "sms" }, { "Phone", "phone" } };
            var checksText = new Label { Location = new Point(680, 14), AutoSize = true, Text = "checked: " };
            checks.CheckedChanged += (s, e) => checksText.Text = "checked: " + string.Join(",", checks.CheckedValues);
            var radios = new RadioButtonGroup { Title = "Theme", Location = new Point(470, 110), Width = 200 };
            radios.DataSource = new Dictionary<string, string> { { "Light", "light" }, { "Dark", "dark" } };
            var radiosText = new Label { Location = new Point(680, 114), AutoSize = true, Text = "theme: light" };
            radios.SelectedChanged += (s, e) => radiosText.Text = "theme: " + radios.SelectedItem.Value;

            var arrow = new ArrowButton { Location = new Point(470, 200), Size = new Size(12, 12) };
            var arrowText = new Label { Location = new Point(490, 198), AutoSize = true, Text = "arrow: closed" };
            arrow.ArrowDirectionChanged += (s, e) => arrowText.Text = "arrow: " + (arrow.IsSelected ? "open" : "closed");

            var titleBar = new CollapsiblePanelTitleBar { Text = "Details", Location = new Point(470, 230), Width = 250, IsExpanded = true };
            var details = new Label { Text = "Shown while expanded.", Location = new Point(470, 250), AutoSize = true };
            titleBar.ExpandedStateChanged += (s, e) => details.Visible = titleBar.IsExpanded;

            var items = new ItemCollection<string>();
            var log = new ListBox { Location = new Point(470, 280), Size = new Size(250, 80) };
            items.ItemAdded += (s, e) => log.Items.Add("added " + e.NewItem + " at " + e.NewIndex);
            items.ItemRemoved += (s, e) => log.Items.Add("removed " + e.RemoveItem);
            items.ItemClearAfter += (s, e) => log.Items.Add("cleared");
            var add = new Button { Text = "Add", Location = new Point(730, 280), Width = 60 };
            add.Click += (s, e) => items.Add("item" + (items.Count + 1));
            var remove = new Button { Text = "Remove", Location = new Point(730, 310), Width = 60 };
            remove.Click += (s, e) => { if (items.Count > 0) items.Remove(items[items.Count - 1]); };
            var clear = new Button { Text = "Clear", Location = new Point(730, 340), Width = 60 };
            clear.Click += (s, e) => items.Clear();

            body.Controls.AddRange(new Control[] { name, check, password, match, smartText, smartPassword, checks, checksText,
                radios, radiosText, arrow, arrowText, titleBar, details, log, add, remove, clear });
            page.Controls.Add(splitter);
            page.Controls.Add(title);
            page.Controls.Add(strip);
            page.Layout += (s, e) => { if (splitter.Width > 250) splitter.SplitterDistance = splitter.Width - 250; };
            return page;
        }

        /// <summary>Opens the settings form: SmartForm on the left, its tips on the right.</summary>
        public static Form OpenSettings(IWin32Window owner)
        {
            var form = new Form { Text = "Settings", Width = 760, Height = 640, StartPosition = FormStartPosition.CenterParent };
            var splitter = new ObvenixSplitContainer { Dock = DockStyle.Fill };
            var tip = new ObvenixToolTip();
            splitter.Panel2.Controls.Add(tip);
            splitter.Panel2.Resize += (s, e) => tip.Width = splitter.Panel2.Width;
            var smartForm = new SmartForm { Dock = DockStyle.Fill, Tip = tip };
            splitter.Panel1.Controls.Add(smartForm);
            var bottom = new Panel { Dock = DockStyle.Bottom, Height = 50 };
            var result = new Label { Location = new Point(180, 4), Size = new Size(560, 44), Name = "result" };
            var validate = new Button { Text = "Validate", Location = new Point(10, 6), Name = "validate" };
            validate.Click += (s, e) =>
            {
                smartForm.ClearErrorTip();
                bool ok = smartForm.ValidateAll();
                if (!ok) tip.FocusFistErrorControl();
                result.Text = (ok ? "valid. " : "invalid. ") + Describe();
            };
            var show = new Button { Text = "Profiles", Location = new Point(95, 6) };
            show.Click += (s, e) => result.Text = Describe();
            bottom.Controls.AddRange(new Control[] { validate, show, result });
            form.Controls.Add(splitter);
            form.Controls.Add(bottom);
            smartForm.BindSource = new List<ProfileBase>(Profiles);
            form.Shown += (s, e) => splitter.SplitterDistance = 460;
            form.Show(owner);
            return form;
        }

        static string Describe()
        {
            var parts = new List<string>();
            foreach (var p in Profiles)
                parts.Add(p.Name + ": " + p.Admin + ", " + p.Email + ", port " + p.Port + ", notify " + (p.Notify == null ? "-" : string.Join("/", p.Notify)) + ", theme " + p.Theme);
            return string.Join("; ", parts);
        }
    }
}
