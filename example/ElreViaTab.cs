using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Common;
using PELTELOR.ElreVia.Controls.Controls;
using ErrorEventArgs = PELTELOR.ElreVia.Controls.Controls.ErrorEventArgs;
using ErrorEventHandler = PELTELOR.ElreVia.Controls.Controls.ErrorEventHandler;

namespace Example
{
    /// <summary>The ElreVia family: a nested TabControl, one page per ElreVia part.</summary>
    static class ElreViaTab
    {
        public static TabPage Create()
        {
            var page = new TabPage("ElreVia");
            var tabs = new TabControl { Dock = DockStyle.Fill, Name = "ElreViaTabs" };
            tabs.TabPages.Add(ElreVia1ListsSection.Create());
            tabs.TabPages.Add(ElreVia2BoxesSection.Create());
            tabs.TabPages.Add(ElreViaTreeTablePage.Create());
            tabs.TabPages.Add(ElreViaTablePage.Create());
            tabs.TabPages.Add(ElreViaEditorPage.Create());
            tabs.TabPages.Add(ElreViaGfxPage.Create());
            page.Controls.Add(tabs);
            return page;
        }

        /// <summary>A picture of a coloured disc with a letter, made in code.</summary>
        internal static Bitmap MakePicture(Color color, string letter, int size)
        {
            var bitmap = new Bitmap(size, size);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (var brush = new SolidBrush(color))
            using (var font = new Font(FontFamily.GenericSansSerif, size / 3f, FontStyle.Bold, GraphicsUnit.Pixel))
            {
                g.Clear(Color.White);
                g.FillEllipse(brush, 2, 2, size - 4, size - 4);
                var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                g.DrawString(letter, font, Brushes.White, new RectangleF(0, 0, size, size), format);
            }
            return bitmap;
        }
    }

    /// <summary>Tags for the TagListView.</summary>
    class DemoTagProvider : ITagListViewItemProvider
    {
        public TagListViewItem[] GetTagListViewItems()
        {
            return new[] { "red", "green", "blue", "warm", "cold", "round", "square" }
                .Select(t => new TagListViewItem(t, t)).ToArray();
        }
    }

    /// <summary>Pictures for the ZoomableImageListView, drawn at the zoom size when shown.</summary>
    class DemoImageProvider : IZoomableImageListViewItemProvider, IZoomableImageOnDemandProvider
    {
        static readonly KeyValuePair<string, Color>[] s_items =
        {
            new KeyValuePair<string, Color>("Apple", Color.Red),
            new KeyValuePair<string, Color>("Banana", Color.Gold),
            new KeyValuePair<string, Color>("Cherry", Color.DarkRed),
            new KeyValuePair<string, Color>("Grape", Color.Purple),
            new KeyValuePair<string, Color>("Lime", Color.LimeGreen),
            new KeyValuePair<string, Color>("Pineapple", Color.Orange),
        };
        readonly List<ZoomableImageListViewItem> _items = s_items
            .Select(kv => new ZoomableImageListViewItem(kv.Value, kv.Key, null)).ToList();

        public IEnumerable<ZoomableImageListViewItem> GetZoomableImageListViewItems(int nZoom)
        {
            foreach (var item in _items)
                item.Image = null;
            return _items;
        }

        public void LoadImageFromItem(ZoomableImageListViewItem item, int nZoom)
        {
            item.Image = ElreViaTab.MakePicture((Color)item.Tag, item.Text.Substring(0, 1), nZoom * 2);
        }
    }

    /// <summary>Text with two links for the LinkLabelControl; a click is reported to the label.</summary>
    class DemoLinkContent : ILinkLabelControlContentProvider, ILinkLabelControlBackgroundProvider
    {
        readonly Label _report;
        public DemoLinkContent(Label report) { _report = report; }

        public Color BackgroundColor { get { return Color.Honeydew; } }

        public IEnumerable<AttributedString> GetStringTokens()
        {
            yield return AttributedString.CreateNormalString("See the ");
            yield return AttributedString.CreateLinkLabelString("manual");
            yield return AttributedString.CreateNormalString(" or ask ");
            yield return AttributedString.CreateLinkLabelString("support");
        }

        public void LinkLabelClicked(AttributedString attributedString)
        {
            _report.Text = "Link clicked: " + attributedString.Text;
        }
    }

    /// <summary>Appearance and error state of a VerticalTabPage.</summary>
    class DemoTabPageState : IVerticalTabPageAppearance, IVerticalTabPageBehavior
    {
        string _errorText = string.Empty;
        public string ToolTipText { get; set; }
        public Color BackgroundColor { get; set; }
        public Color MarkerColor { get; set; }
        public string ErrorText { get { return _errorText; } }
        public event ErrorEventHandler ErrorDetected;
        public event ErrorEventHandler ErrorResolved;

        public void SetError(string text)
        {
            _errorText = text ?? string.Empty;
            if (_errorText.Length > 0)
                ErrorDetected?.Invoke(this, new ErrorEventArgs(_errorText));
            else
                ErrorResolved?.Invoke(this, new ErrorEventArgs());
        }
    }

    /// <summary>A dialog whose note is kept by DialogHelper as an additional setting.</summary>
    class DemoSizedDialog : Form, IDialogStateExtension
    {
        public readonly TextBox Note = new TextBox { Name = "note", Location = new Point(10, 44), Width = 200 };
        public DemoSizedDialog() { Controls.Add(Note); }

        public Dictionary<string, string> GetAdditionalSettings() { return new Dictionary<string, string> { { "Note", Note.Text } }; }

        public void SetAdditionalSettings(Dictionary<string, string> settings) { Note.Text = settings["Note"]; }
    }

    /// <summary>Lists and views of the small controls.</summary>
    static class ElreVia1ListsSection
    {
        public static TabPage Create()
        {
            var page = new TabPage("Small controls: lists") { Name = "ElreViaLists" };
            var status = new Label { Name = "status", Location = new Point(8, 640), Size = new Size(1000, 20), Text = "Ready" };

            // TagListView
            var tags = new TagListView { Name = "tagList", Location = new Point(8, 24), Size = new Size(300, 110), SelectionMode = TagListViewSelectionMode.MultipleTagSelection };
            tags.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            tags.SetTagListViewItemProvider(new DemoTagProvider());
            tags.TagStateChanged += (s, e) =>
            {
                var item = ((TagStateChangeEventArgs)e).Item;
                status.Text = "Tag " + item.Text + ": " + item.State;
            };

            // ZoomableImageListView
            var images = new ZoomableImageListView { Name = "imageList", Location = new Point(320, 24), Size = new Size(420, 300) };
            images.SetZoomableImageListViewItemProvider(new DemoImageProvider());
            images.SelectedIndexChanged += (s, e) =>
            {
                var item = ((SelectedItemChangeEventArgs)e).Item;
                status.Text = "Image selected: " + (item == null ? "none" : item.Text);
            };
            var zoomIn = new Button { Text = "Zoom 160", Location = new Point(750, 24), Width = 90 };
            zoomIn.Click += (s, e) => { images.ZoomValue = 160; status.Text = "Zoom " + images.ZoomValue; };
            var zoomOut = new Button { Text = "Zoom 48", Location = new Point(750, 54), Width = 90 };
            zoomOut.Click += (s, e) => { images.ZoomValue = 48; status.Text = "Zoom " + images.ZoomValue; };

            // TreeViewEx
            var tree = new TreeViewEx { Name = "treeEx", Location = new Point(8, 160), Size = new Size(300, 200), CheckBoxes = true };
            var fruits = tree.Nodes.Add("Fruits");
            foreach (var f in new[] { "Apple", "Banana", "Cherry" }) fruits.Nodes.Add(f);
            var vegetables = tree.Nodes.Add("Vegetables");
            foreach (var v in new[] { "Carrot", "Leek" }) vegetables.Nodes.Add(v);
            tree.ExpandAll();
            tree.SelectionChanged += (s, e) =>
                status.Text = "Selected nodes: " + string.Join(", ", tree.SelectedNodes.Select(n => n.Text).OrderBy(t => t));

            // IconListBox
            var iconList = new IconListBox { Name = "iconList", Location = new Point(8, 386), Size = new Size(300, 120) };
            iconList.Items.Add(new IconListboxItem("Information", SystemIcons.Information));
            iconList.Items.Add(new IconListboxItem("Warning", SystemIcons.Warning));
            iconList.Items.Add(new IconListboxItem("Error", SystemIcons.Error));
            iconList.SelectedIndexChanged += (s, e) =>
                status.Text = "Icon list: " + ((IconListboxItem)iconList.SelectedItem)?.TextToDisplay;

            // LinkLabelControl
            var link = new LinkLabelControl { Name = "linkLabel", Location = new Point(320, 350), Size = new Size(420, 24) };
            link.SetContent(new DemoLinkContent(status));

            // InfoBarControl
            var infoBar = new InfoBarControl { Name = "infoBar", Location = new Point(320, 386), Size = new Size(420, 120), HeaderText = "Click here to hide the content" };
            infoBar.ContentControl = new TextBox { Multiline = true, Text = "Content of the info bar." };
            infoBar.HeaderClick += (s, e) =>
            {
                infoBar.ContentControl.Visible = !infoBar.ContentControl.Visible;
                infoBar.HeaderText = infoBar.ContentControl.Visible ? "Click here to hide the content" : "Click here to show the content";
                status.Text = "Info bar header clicked";
            };

            // VerticalTabControl with an error marker
            var vtabs = new VerticalTabControl { Name = "verticalTabs", AutoLocation = false, Anchor = AnchorStyles.Top | AnchorStyles.Left };
            var states = new List<DemoTabPageState>();
            foreach (var name in new[] { "General", "Network", "Storage" })
            {
                var state = new DemoTabPageState { ToolTipText = name + " settings", MarkerColor = Color.SteelBlue };
                states.Add(state);
                var vpage = new VerticalTabPage(state) { Text = name, VerticalTabPageBehavior = state };
                vpage.Controls.Add(new Label { Text = name + " page", Location = new Point(10, 10), AutoSize = true });
                vtabs.TabPages.Add(vpage);
            }
            vtabs.Location = new Point(750, 110);
            vtabs.Size = new Size(330, 200);
            var error = new Button { Text = "Network error", Location = new Point(750, 320), Width = 110 };
            error.Click += (s, e) => { states[1].SetError("Cable unplugged"); vtabs.Invalidate(); status.Text = "Network: " + states[1].ErrorText; };
            var fix = new Button { Text = "Fix", Location = new Point(870, 320), Width = 60 };
            fix.Click += (s, e) => { states[1].SetError(null); vtabs.Invalidate(); status.Text = "Network: ok"; };

            page.Controls.Add(new Label { Text = "TagListView (Shift switches single/multiple)", Location = new Point(8, 6), AutoSize = true });
            page.Controls.Add(new Label { Text = "TreeViewEx (Ctrl/Shift multi-select)", Location = new Point(8, 142), AutoSize = true });
            page.Controls.Add(new Label { Text = "IconListBox", Location = new Point(8, 368), AutoSize = true });
            page.Controls.Add(new Label { Text = "ZoomableImageListView", Location = new Point(320, 6), AutoSize = true });
            page.Controls.Add(new Label { Text = "VerticalTabControl", Location = new Point(750, 90), AutoSize = true });
            page.Controls.AddRange(new Control[] { tags, images, zoomIn, zoomOut, tree, iconList, link, infoBar, vtabs, error, fix, status });
            return page;
        }
    }

    /// <summary>Boxes, buttons, splitters and the helpers of the small controls.</summary>
    static class ElreVia2BoxesSection
    {
        static readonly Guid s_dialogGuid = new Guid("7b1f0d2e-4d51-4f63-9d3a-5a8e1c2b9f10");
        static readonly Guid s_fileDialogGuid = new Guid("0c9d5e61-2f7a-4b8e-8e21-3f6a7d4c5b02");

        public static TabPage Create()
        {
            var page = new TabPage("Small controls: boxes") { Name = "ElreViaBoxes" };
            var status = new Label { Name = "status", Location = new Point(8, 640), Size = new Size(1000, 20), Text = "Ready", UseMnemonic = false };

            // ExpandableGroupBox
            var group = new ExpandableGroupBox { Name = "groupBox", Text = "Expandable group", Location = new Point(8, 8), Size = new Size(300, 130), Collapsible = true };
            group.Controls.Add(new CheckBox { Text = "Option inside the group", Location = new Point(10, 30), AutoSize = true });
            group.AfterCollapse += (s, e) => status.Text = "Group collapsed";
            group.AfterExpand += (s, e) => status.Text = "Group expanded";

            // IconComboBox with ComboBoxHelper
            var iconCombo = new IconComboBox { Name = "iconCombo", Location = new Point(8, 150), Width = 140 };
            iconCombo.Items.Add(new IconComboBoxItem("Information", SystemIcons.Information, 1));
            iconCombo.Items.Add(new IconComboBoxItem("Warning about a rather long thing", SystemIcons.Warning, 2));
            iconCombo.Items.Add(new IconComboBoxItem("Error", SystemIcons.Error, 3));
            iconCombo.SetDropdownWithAutoAdjustment();
            iconCombo.SelectedIndexChanged += (s, e) =>
                status.Text = "Icon combo: " + iconCombo.SelectedItem + ", drop-down width " + iconCombo.DropDownWidth;

            // TextBoxWithButton
            var textWithButton = new TextBoxWithButton { Name = "textWithButton", Location = new Point(8, 186), Width = 240 };
            textWithButton.Button.Click += (s, e) => { textWithButton.TextBox.Text = "chosen.txt"; status.Text = "Button of the text box clicked"; };

            // TextBoxCue
            var cue = new TextBoxCue { Name = "cueText", Location = new Point(8, 220), Width = 240, CueText = "Type to search" };

            // UnselectableButton
            var unselectable = new UnselectableButton { Name = "unselectable", Text = "Unselectable", Location = new Point(8, 254), Width = 110 };
            unselectable.Click += (s, e) => status.Text = "Unselectable clicked; focus stays on " + (page.FindForm()?.ActiveControl?.Name ?? "none");

            // OwnerDrawnLabel
            var ownerLabel = new OwnerDrawnLabel { Name = "ownerLabel", Text = "Owner-drawn label, bottom left", Location = new Point(8, 290), Size = new Size(240, 40), TextAlign = ContentAlignment.BottomLeft, BackColor = Color.LightYellow };

            // ColorPicker
            var colorPicker = new ColorPicker(true, true) { Name = "colorPicker", Location = new Point(8, 340), Width = 200 };
            colorPicker.SelectedColorChanged += (s, e) => status.Text = "Colour: " + colorPicker.Color.Name;

            // ToolBarEx
            var toolImages = new ImageList { ImageSize = new Size(16, 16) };
            toolImages.Images.Add(ElreViaTab.MakePicture(Color.SteelBlue, "N", 16));
            toolImages.Images.Add(ElreViaTab.MakePicture(Color.SeaGreen, "O", 16));
            toolImages.Images.Add(ElreViaTab.MakePicture(Color.IndianRed, "S", 16));
            var toolBar = new ToolBarEx { Name = "toolBar", Dock = DockStyle.None, Location = new Point(330, 8), Size = new Size(300, 30), ImageList = toolImages, Appearance = ToolBarAppearance.Flat };
            toolBar.Buttons.Add(new ToolBarButton("New") { ImageIndex = 0 });
            toolBar.Buttons.Add(new ToolBarButton("Open") { ImageIndex = 1 });
            toolBar.Buttons.Add(new ToolBarButton("Save") { ImageIndex = 2 });
            toolBar.ButtonClick += (s, e) => status.Text = "Tool bar: " + e.Button.Text;

            // ToolStrip with the ProfessionalToolStripRenderer
            var strip = new ToolStrip { Name = "toolStrip", Dock = DockStyle.None, Location = new Point(330, 48), Renderer = new ProfessionalToolStripRenderer(), GripStyle = ToolStripGripStyle.Visible };
            strip.Items.Add(new ToolStripButton("Bold") { CheckOnClick = true });
            strip.Items.Add(new ToolStripSeparator());
            strip.Items.Add(new ToolStripButton("Italic") { CheckOnClick = true, Checked = true });
            strip.ItemClicked += (s, e) => status.Text = "Tool strip: " + e.ClickedItem.Text;

            // ContextMenuEx on a panel
            var menu = new ContextMenuEx();
            menu.Items.Add("Copy", null, (s, e) => status.Text = "Context menu: Copy");
            menu.Items.Add("Paste", null, (s, e) => status.Text = "Context menu: Paste");
            var menuTarget = new Label { Name = "menuTarget", Text = "Right-click here (ContextMenuEx)", Location = new Point(330, 84), Size = new Size(240, 30), BorderStyle = BorderStyle.FixedSingle, TextAlign = ContentAlignment.MiddleCenter, ContextMenuStrip = menu };

            // SplitContainerEx
            var splitEx = new SplitContainerEx { Name = "splitEx", Orientation = Orientation.Horizontal, Location = new Point(330, 130), Size = new Size(360, 110), BorderStyle = BorderStyle.FixedSingle };
            splitEx.Panel1.Controls.Add(new Label { Text = "Panel 1", Location = new Point(4, 4), AutoSize = true });
            splitEx.Panel2.Controls.Add(new Label { Text = "Panel 2", Location = new Point(4, 4), AutoSize = true });
            var min1 = new Button { Text = "Minimize 1", Location = new Point(700, 130), Width = 90 };
            min1.Click += (s, e) => { splitEx.MinimizePanel1(); status.Text = "Split: panel 1 minimized " + splitEx.Panel1Minimized; };
            var restore = new Button { Text = "Restore", Location = new Point(700, 160), Width = 90 };
            restore.Click += (s, e) => { splitEx.RestorePanels(); status.Text = "Split: restored, distance " + splitEx.SplitterDistance; };

            // SplitContainerDpiAware
            // Scaled once, in place: at 1.5 times its size it still ends above the ProgressControl and left of the buttons.
            var splitDpi = new SplitContainerDpiAware { Name = "splitDpi", Location = new Point(330, 250), Size = new Size(240, 56), BorderStyle = BorderStyle.FixedSingle, FixedPanel = FixedPanel.Panel1, SplitterDistance = 100 };
            splitDpi.Panel1.Controls.Add(new Label { Text = "Fixed 100", Location = new Point(4, 4), AutoSize = true });
            var scale = new Button { Text = "Scale x1.5", Location = new Point(700, 250), Width = 90 };
            scale.Click += (s, e) =>
            {
                splitDpi.Scale(new SizeF(1.5f, 1.5f));
                splitDpi.Location = new Point(330, 250);
                scale.Enabled = false;
                status.Text = "DPI split: distance " + splitDpi.SplitterDistance;
            };

            // ProgressControl
            var progress = new ProgressControl { Name = "progress", Location = new Point(330, 340), Visible = false, Abortable = true };
            var run = new Button { Text = "Run task", Location = new Point(700, 340), Width = 90 };
            run.Click += (s, e) =>
            {
                progress.Reset();
                progress.StartLengthyOperation();
                progress.NextTask("Copying files", 5, "files");
                for (int i = 1; i <= 5 && !progress.Aborting; i++)
                {
                    progress.TaskProgress("file" + i + ".txt");
                    System.Threading.Thread.Sleep(150);
                }
                status.Text = "Task " + (progress.Aborting ? "aborted" : "done");
                if (!progress.Aborting)
                    progress.Finish();
            };

            // Dialogs: ZoomDialog, DialogHelper, FileDialogHelper
            var zoom = new Button { Name = "zoomButton", Text = "Zoom dialog...", Location = new Point(8, 400), Width = 140 };
            float zoomFactor = 1f;
            zoom.Click += (s, e) =>
            {
                using (var dialog = new ZoomDialog { ZoomFactor = zoomFactor })
                {
                    if (dialog.ShowDialog(page.FindForm()) == DialogResult.OK)
                        zoomFactor = dialog.ZoomFactor;
                    status.Text = "Zoom factor " + zoomFactor;
                }
            };
            string statesFile = Path.Combine(Path.GetTempPath(), "elrevia-dialog-states.xml");
            var sizedDialog = new Button { Text = "Sized dialog...", Location = new Point(8, 432), Width = 140 };
            sizedDialog.Click += (s, e) =>
            {
                if (File.Exists(statesFile))
                    using (var stream = File.OpenRead(statesFile))
                        DialogHelper.LoadStatesFromStream(stream);
                using (var dialog = new DemoSizedDialog { Text = "Resize me, then close", Size = new Size(300, 200), StartPosition = FormStartPosition.CenterParent })
                {
                    var grow = new Button { Text = "Grow", Location = new Point(10, 10) };
                    grow.Click += (s2, e2) => dialog.Size = new Size(dialog.Width + 40, dialog.Height + 20);
                    var close = new Button { Text = "Close", Location = new Point(100, 10), DialogResult = DialogResult.OK };
                    dialog.Controls.AddRange(new Control[] { grow, close });
                    DialogHelper.RestoreState(dialog, s_dialogGuid);
                    dialog.ShowDialog(page.FindForm());
                    DialogHelper.StoreState(dialog, s_dialogGuid);
                    status.Text = "Dialog size stored: " + dialog.Size.Width + "x" + dialog.Size.Height + ", note: " + dialog.Note.Text;
                }
                using (var stream = File.Create(statesFile))
                    DialogHelper.SaveStatesToStream(stream);
            };
            var fileDialog = new Button { Text = "Open file...", Location = new Point(8, 464), Width = 140 };
            fileDialog.Click += (s, e) =>
            {
                using (var dialog = new OpenFileDialog { Filter = "Text (*.txt)|*.txt|All (*.*)|*.*" })
                {
                    FileDialogHelper.RestoreState(dialog, s_fileDialogGuid);
                    if (dialog.ShowDialog(page.FindForm()) == DialogResult.OK)
                    {
                        FileDialogHelper.StoreState(dialog, s_fileDialogGuid);
                        var xml = new MemoryStream();
                        FileDialogHelper.SaveStatesToStream(xml);
                        status.Text = "File dialog state: " + Encoding.Default.GetString(xml.ToArray()).Replace("\r", "").Replace("\n", " ");
                    }
                }
            };

            page.Controls.AddRange(new Control[] { group, iconCombo, textWithButton, cue, unselectable, ownerLabel, colorPicker, toolBar, strip, menuTarget,
                splitEx, min1, restore, splitDpi, scale, progress, run, zoom, sizedDialog, fileDialog, status });
            return page;
        }
    }
}
