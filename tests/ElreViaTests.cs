using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Common;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Utilities;
using Xunit;

namespace Tests
{
    public class ElreViaTests
    {
        class Listener
        {
            public readonly List<object> Seen = new List<object>();
            public void OnEvent(object sender, EventArgs e) { Seen.Add(sender); }
        }

        [Fact]
        public void WeakMulticastDelegate_SkipsDuplicateAndRemovesToNull()
        {
            var listener = new Listener();
            EventHandler handler = listener.OnEvent;
            WeakMulticastDelegate wmd = WeakMulticastDelegate.CombineUnique(null, handler);
            wmd = WeakMulticastDelegate.CombineUnique(wmd, new EventHandler(listener.OnEvent));
            wmd.Invoke("a", EventArgs.Empty);
            wmd.Invoke(new object[] { "b", EventArgs.Empty });
            Assert.Equal(new object[] { "a", "b" }, listener.Seen.ToArray());
            Assert.Null(WeakMulticastDelegate.Remove(wmd, handler));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static WeakMulticastDelegate SubscribeTemporaryListener(Listener kept)
        {
            WeakMulticastDelegate wmd = WeakMulticastDelegate.CombineUnique(null, new EventHandler(new Listener().OnEvent));
            return WeakMulticastDelegate.CombineUnique(wmd, new EventHandler(kept.OnEvent));
        }

        [Fact]
        public void WeakMulticastDelegate_DropsCollectedTarget()
        {
            var kept = new Listener();
            WeakMulticastDelegate wmd = SubscribeTemporaryListener(kept);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            wmd.Invoke(this, EventArgs.Empty);
            Assert.Single(kept.Seen);
            // Only the kept listener is left, so removing it empties the list.
            Assert.Null(WeakMulticastDelegate.Remove(wmd, new EventHandler(kept.OnEvent)));
        }
            const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        static object Call(object target, string method, params object[] args)
        {
            var types = args.Select(a => a.GetType()).ToArray();
            var found = target.GetType().GetMethods(Any).Where(m => m.Name == method && m.GetParameters().Length == args.Length)
                .First(m => m.GetParameters().Select(p => p.ParameterType).Zip(types, (p, a) => p.IsAssignableFrom(a)).All(b => b));
            return found.Invoke(target, args);
        }

        static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Any).GetValue(target);
        }

        /// <summary>Shows a control on a form so that it has a handle and a layout.</summary>
        static Form Host(Control control, int width = 500, int height = 400)
        {
            var form = new Form { Width = width, Height = height, StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            return form;
        }

        class Tags : ITagListViewItemProvider
        {
            public TagListViewItem[] GetTagListViewItems()
            {
                return new[] { new TagListViewItem(1, "one"), new TagListViewItem(2, "two"), new TagListViewItem(3, "three") };
            }
        }

        class Pictures : IZoomableImageListViewItemProvider
        {
            public int LastZoom;
            public IEnumerable<ZoomableImageListViewItem> GetZoomableImageListViewItems(int nZoom)
            {
                LastZoom = nZoom;
                return new[] { "Banana", "Apple", "Pineapple", "Anchor" }.Select(t => new ZoomableImageListViewItem(t, t, new Bitmap(8, 8)));
            }
        }

        class Links : ILinkLabelControlContentProvider
        {
            public readonly List<string> Clicked = new List<string>();
            public IEnumerable<AttributedString> GetStringTokens()
            {
                yield return AttributedString.CreateNormalString("see ");
                yield return AttributedString.CreateLinkLabelString("docs");
            }
            public void LinkLabelClicked(AttributedString s) { Clicked.Add(s.Text); }
        }

        class PageState : IVerticalTabPageAppearance, IVerticalTabPageBehavior
        {
            public string ToolTipText { get { return "tip"; } }
            public Color BackgroundColor { get { return Color.Empty; } }
            public Color MarkerColor { get { return Color.Empty; } }
            public string ErrorText { get; set; } = string.Empty;
            public event PELTELOR.ElreVia.Controls.Controls.ErrorEventHandler ErrorDetected;
            public event PELTELOR.ElreVia.Controls.Controls.ErrorEventHandler ErrorResolved;
            public void Fail(string text)
            {
                ErrorText = text;
                ErrorDetected(this, new PELTELOR.ElreVia.Controls.Controls.ErrorEventArgs(text));
            }
        }

        class KeyTree : TreeViewEx
        {
            public void Key(Keys keys) { OnKeyDown(new KeyEventArgs(keys)); }
        }

        [Fact]
        public void InfoBarControl_HeaderClickReachesSubscriberAndContentFillsBelow()
        {
            var bar = new InfoBarControl { HeaderText = "back" };
            var content = new TextBox();
            bar.ContentControl = content;
            int clicks = 0;
            EventHandler onClick = (s, e) => clicks++;
            bar.HeaderClick += onClick;
            var label = bar.Controls.OfType<Panel>().Single().Controls.OfType<LinkLabel>().Single();
            Call(label, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(label.Links.Count > 0 ? label.Links[0] : null));
            Assert.Equal(1, clicks);
            Assert.Equal(DockStyle.Fill, content.Dock);
            GC.KeepAlive(onClick);
        }

        [Fact]
        public void LinkLabelControl_ClickOnLinkTokenReachesProvider()
        {
            var control = new LinkLabelControl();
            var links = new Links();
            control.SetContent(links);
            var link = control.Controls.OfType<LinkLabel>().Single(l => l.Text == "docs");
            Call(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]));
            Assert.Equal(new[] { "docs" }, links.Clicked);
        }

        [Fact]
        public void TagListView_SingleSelectionEnablesClickedTagOnly()
        {
            var view = new TagListView { Size = new Size(300, 100), SelectionMode = TagListViewSelectionMode.SingleTagSelection };
            using (Host(view))
            {
                view.SetTagListViewItemProvider(new Tags());
                using (var g = view.CreateGraphics())
                    Call(view, "MessureTagRectangles", g);
                var positions = Field<List<Rectangle>>(view, "_positions");
                var changed = new List<string>();
                EventHandler onChange = (s, e) => changed.Add(((TagStateChangeEventArgs)e).Item.Text);
                view.TagStateChanged += onChange;
                Rectangle second = positions[1];
                Call(view, "_panelTags_Click", view, new MouseEventArgs(MouseButtons.Left, 1, second.X + 2, second.Y + 2, 0));
                var tags = Field<TagListViewItem[]>(view, "_tags");
                Assert.Equal("Disabled Enabled Disabled", string.Join(" ", tags.Select(t => t.State)));
                Assert.Equal("two", changed[0]);
                GC.KeepAlive(onChange);
            }
        }

        [Fact]
        public void ZoomableImageListView_FilterPutsPrefixMatchesFirstAndZoomSizesImages()
        {
            var view = new ZoomableImageListView();
            var pictures = new Pictures();
            view.SetZoomableImageListViewItemProvider(pictures);
            view.FilterText = "an";
            var list = Field<ListView>(view, "_lvImages");
            Assert.Equal(new[] { "Anchor", "Banana" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
            view.ZoomValue = 48;
            Assert.Equal(new Size(48, 48), list.LargeImageList.ImageSize);
            Assert.Equal(48, pictures.LastZoom);

            // A wide picture whose scaled height rounds down to nothing still draws.
            var wide = (ZoomableImageListViewItem)list.Items[0];
            wide.Image = new Bitmap(400, 2);
            using (var bitmap = new Bitmap(60, 100))
            using (Graphics g = Graphics.FromImage(bitmap))
                Call(view, "OnDrawItem", list, new DrawListViewItemEventArgs(g, wide, new Rectangle(0, 0, 48, 80), 0, ListViewItemStates.Default));
        }

        [Fact]
        public void VerticalTabControl_ErrorOfAPageShowsAsItsToolTipAndBlinks()
        {
            var tabs = new VerticalTabControl { Size = new Size(400, 200) };
            var state = new PageState();
            var page = new VerticalTabPage(state) { Text = "Network", VerticalTabPageBehavior = state };
            tabs.TabPages.Add(page);
            using (Host(tabs))
            {
                Assert.Equal("tip", page.ToolTipText);
                state.Fail("Cable unplugged");
                Assert.True(page.BlinkErrorProvider);
                Assert.Equal("Cable unplugged", page.ToolTipText);
            }
        }

        [Fact]
        public void ExpandableGroupBox_CollapseShrinksToHeaderAndExpandRestores()
        {
            var group = new ExpandableGroupBox { Text = "Group", Size = new Size(200, 150), Collapsible = true };
            using (Host(group))
            {
                int collapsed = 0;
                group.AfterCollapse += (s, e) => collapsed++;
                group.Collapsed = true;
                Assert.True(group.Height < 150);
                Assert.Equal(1, collapsed);
                group.Collapsed = false;
                Assert.Equal(150, group.Height);
            }
        }

        static Bitmap DrawItem(Action<DrawItemEventArgs> draw, Font font)
        {
            var bitmap = new Bitmap(200, 20);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                draw(new DrawItemEventArgs(g, font, new Rectangle(0, 0, 200, 20), 0, DrawItemState.None, Color.Black, Color.White));
            }
            return bitmap;
        }

        static bool HasColour(Bitmap bitmap, Rectangle area)
        {
            for (int x = area.Left; x < area.Right; x++)
                for (int y = area.Top; y < area.Bottom; y++)
                {
                    Color c = bitmap.GetPixel(x, y);
                    if (Math.Abs(c.R - c.G) > 40 || Math.Abs(c.G - c.B) > 40)
                        return true;
                }
            return false;
        }

        [Fact]
        public void IconComboBox_DrawsItemIconBeforeItsText()
        {
            var combo = new IconComboBox();
            combo.Items.Add(new IconComboBoxItem("Error", SystemIcons.Error, null));
            Bitmap bitmap = DrawItem(e => Call(combo, "OnDrawItem", e), combo.Font);
            Assert.True(HasColour(bitmap, new Rectangle(0, 0, 16, 16)));
        }

        [Fact]
        public void IconListBox_DrawsItemIconAndTakesFixedHeight()
        {
            var list = new IconListBox { FixedItemHeight = 20 };
            list.Items.Add(new IconListboxItem("Error", SystemIcons.Error));
            Bitmap bitmap = DrawItem(e => Call(list, "OnDrawItem", list, e), list.Font);
            Assert.True(HasColour(bitmap, new Rectangle(0, 0, 20, 20)));
            var measure = new MeasureItemEventArgs(Graphics.FromImage(bitmap), 0, 5);
            Call(list, "OnMeasureItem", list, measure);
            Assert.Equal(20, measure.ItemHeight);
        }

        [Fact]
        public void TextBoxWithButton_ButtonKeepsItsWidthAtTheRight()
        {
            var box = new TextBoxWithButton();
            box.Width = 240;
            Assert.Equal(208, box.TextBox.Width);
            Assert.Equal(208, box.Button.Left);
        }

        [Fact]
        public void TextBoxCue_DrawsCueTextOnlyWhileEmpty()
        {
            var cue = new TextBoxCue { Location = new Point(10, 10), Width = 200, ShowEvenIfFocused = true };
            using (Form form = Host(cue))
            {
                cue.CueText = "Search";
                Func<bool> grey = () =>
                {
                    cue.Refresh();
                    Application.DoEvents();
                    using (var shot = new Bitmap(cue.Width, cue.Height))
                    {
                        using (var g = Graphics.FromImage(shot))
                            g.CopyFromScreen(cue.PointToScreen(Point.Empty), Point.Empty, shot.Size);
                        for (int x = 0; x < shot.Width; x++)
                            for (int y = 0; y < shot.Height; y++)
                                if (shot.GetPixel(x, y).ToArgb() == SystemColors.GrayText.ToArgb())
                                    return true;
                    }
                    return false;
                };
                Assert.True(grey());
                cue.Text = "x";
                Assert.False(grey());
                Assert.Throws<ArgumentNullException>(() => cue.CueText = null);
            }
        }

        [Fact]
        public void ToolBarEx_PushedButtonPaintsPressedUnpushedNone()
        {
            var bar = new ToolBarEx();
            var pushed = new ToolBarButton("A") { Style = ToolBarButtonStyle.ToggleButton, Pushed = true };
            var plain = new ToolBarButton("B");
            bar.Buttons.Add(pushed);
            bar.Buttons.Add(plain);
            Assert.Equal(ToolBarButtonState.Pressed, Call(bar, "GetButtonState", pushed));
            Assert.Equal(ToolBarButtonState.None, Call(bar, "GetButtonState", plain));
        }

        [Fact]
        public void TreeViewEx_ShiftArrowSelectsRangeAndCtrlArrowKeepsIt()
        {
            var tree = new KeyTree();
            foreach (var t in new[] { "a", "b", "c", "d" }) tree.Nodes.Add(t);
            int changes = 0;
            EventHandler onChange = (s, e) => changes++;
            tree.SelectionChanged += onChange;
            tree.SelectedNode = tree.Nodes[0];
            tree.CaretNode = tree.Nodes[0];
            tree.AnchorNode = tree.Nodes[0];
            tree.Key(Keys.Down | Keys.Shift);
            tree.Key(Keys.Down | Keys.Shift);
            Assert.Equal(new[] { "a", "b", "c" }, tree.SelectedNodes.Select(n => n.Text).OrderBy(t => t));
            tree.Key(Keys.Down | Keys.Control);
            Assert.Equal(3, tree.SelectedNodes.Length);
            Assert.Same(tree.Nodes[3], tree.CaretNode);
            tree.Key(Keys.Escape);
            Assert.Empty(tree.SelectedNodes);
            Assert.True(changes > 0);
            GC.KeepAlive(onChange);
        }

        [Fact]
        public void ZoomDialog_AcceptsTenToFourHundredPercent()
        {
            using (var dialog = new ZoomDialog { ZoomFactor = 1.25f })
            {
                var text = (TextBox)dialog.Controls["_textBox"];
                var ok = (Button)dialog.Controls["_okButton"];
                dialog.Show();
                Assert.Equal("125", text.Text);
                text.Text = "150";
                Assert.True(ok.Enabled);
                Assert.Equal(1.5f, dialog.ZoomFactor);
                text.Text = "500";
                Assert.False(ok.Enabled);
                text.Text = "9";
                Assert.False(ok.Enabled);
                text.Text = "10";
                Assert.True(ok.Enabled);
            }
        }

        [Fact]
        public void UnselectableButton_CannotTakeFocus()
        {
            var button = new UnselectableButton();
            var box = new TextBox { Top = 40 };
            var panel = new Panel { Size = new Size(200, 100) };
            panel.Controls.Add(button);
            panel.Controls.Add(box);
            using (Host(panel))
            {
                Assert.False(button.CanSelect);
                box.Focus();
                panel.SelectNextControl(box, true, true, true, true);
                Assert.False(button.Focused);
                Assert.True(box.Focused);
            }
        }

        [Fact]
        public void ColorPicker_AddsUnknownColourAndReportsChange()
        {
            var picker = new ColorPicker(true, true);
            using (Host(picker))
            {
                int changes = 0;
                EventHandler onChange = (s, e) => changes++;
                picker.SelectedColorChanged += onChange;
                picker.Color = Color.FromArgb(12, 34, 56);
                Assert.Equal(Color.FromArgb(12, 34, 56).ToArgb(), picker.Color.ToArgb());
                picker.Color = Color.Red;
                Assert.Equal(Color.Red.ToArgb(), picker.Color.ToArgb());
                Assert.Equal(2, changes);
                var combo = picker.Controls.OfType<ComboBox>().Single();
                Assert.Contains(combo.Items.Cast<IColorItem>(), i => i.Name == "Empty");
                // The empty colour selects the empty entry, not black.
                picker.Color = Color.Empty;
                Assert.True(picker.Color.IsEmpty);
                picker.Color = Color.FromArgb(128, Color.Red);
                Assert.Equal(128, picker.Color.A);
                GC.KeepAlive(onChange);
            }
            // An unlisted colour replaces the last one added, never one of the caller's colours.
            var own = new[] { Color.FromArgb(1, 2, 3), Color.FromArgb(4, 5, 6) };
            var explicitPicker = new ColorPicker(own, true);
            explicitPicker.Color = Color.FromArgb(7, 8, 9);
            explicitPicker.Color = Color.FromArgb(10, 11, 12);
            Assert.Equal(new[] { own[0], own[1], Color.FromArgb(10, 11, 12) },
                explicitPicker.Controls.OfType<ComboBox>().Single().Items.Cast<IColorItem>().Select(i => i.Color).ToArray());
        }

        [Fact]
        public void SplitContainerEx_MinimizeAndRestoreKeepsRatio()
        {
            var split = new SplitContainerEx { Orientation = Orientation.Horizontal, Size = new Size(300, 200), SplitterDistance = 80 };
            using (Host(split))
            {
                split.MinimizePanel1();
                Assert.True(split.Panel1Minimized);
                split.RestorePanels();
                Assert.Equal(80, split.SplitterDistance);
            }
        }

        [Fact]
        public void SplitContainerDpiAware_ScalesFixedPanel()
        {
            var split = new SplitContainerDpiAware { Size = new Size(400, 100), FixedPanel = FixedPanel.Panel1, SplitterDistance = 100 };
            using (Host(split, 800, 300))
            {
                split.Scale(new SizeF(1.5f, 1.5f));
                Assert.Equal(150, split.SplitterDistance);
            }
        }

        [Fact]
        public void ProgressControl_ReportsItemsAndFinishes()
        {
            var progress = new ProgressControl();
            using (Host(progress))
            {
                int finished = 0;
                progress.Finished += (s, e) => finished++;
                progress.StartLengthyOperation();
                progress.NextTask("Copying", 5, "files");
                progress.TaskProgress("a.txt");
                var labels = progress.Controls.OfType<Label>().Where(l => !(l is LinkLabel)).Select(l => l.Text).ToList();
                Assert.Contains("Copying", labels);
                Assert.Contains("a.txt (1/5 files)", labels);
                Assert.Equal(1, progress.Controls.OfType<ProgressBar>().Single().Value);
                progress.Finish();
                Assert.False(progress.Visible);
                Assert.Equal(1, finished);
            }
        }

        [Fact]
        public void OwnerDrawnLabel_AcceptsOnlyLeftAlignments()
        {
            var label = new OwnerDrawnLabel { TextAlign = ContentAlignment.BottomLeft };
            Assert.Throws<ArgumentException>(() => label.TextAlign = ContentAlignment.MiddleCenter);
            Assert.Equal(ContentAlignment.BottomLeft, label.TextAlign);
        }

        class SettingsForm : Form, IDialogStateExtension
        {
            public Dictionary<string, string> Settings = new Dictionary<string, string>();
            public Dictionary<string, string> GetAdditionalSettings() { return Settings; }
            public void SetAdditionalSettings(Dictionary<string, string> settings) { Settings = settings; }
        }

        [Fact]
        public void DialogHelper_StateSurvivesXmlRoundTrip()
        {
            var guid = Guid.NewGuid();
            using (var form = new SettingsForm { Size = new Size(333, 222), Location = new Point(5, 6) })
            {
                form.Settings["Sort"] = "Name & Size <10 MB";
                DialogHelper.StoreState(form, guid);
            }
            var xml = new MemoryStream();
            DialogHelper.SaveStatesToStream(xml);
            DialogHelper.LoadStatesFromStream(new MemoryStream(xml.ToArray()));
            using (var form = new SettingsForm())
            {
                DialogHelper.RestoreState(form, guid);
                Assert.Equal(new Size(333, 222), form.Size);
                Assert.Equal("Name & Size <10 MB", form.Settings["Sort"]);
            }
            DialogHelper.LoadStatesFromStream(new MemoryStream(new byte[] { 60, 33 }));
            using (var form = new Form { Size = new Size(100, 100) })
            {
                DialogHelper.RestoreState(form, guid);
                Assert.Equal(new Size(333, 222), form.Size);
            }
        }

        [Fact]
        public void FileDialogHelper_DirectoryAndFilterSurviveXmlRoundTrip()
        {
            var guid = Guid.NewGuid();
            using (var dialog = new OpenFileDialog { FileName = "/tmp/a&b/file.txt", Filter = "a|*.a|b|*.b", FilterIndex = 2 })
                FileDialogHelper.StoreState(dialog, guid);
            var xml = new MemoryStream();
            FileDialogHelper.SaveStatesToStream(xml);
            FileDialogHelper.LoadStatesFromStream(new MemoryStream(xml.ToArray()));
            using (var dialog = new OpenFileDialog { Filter = "a|*.a|b|*.b" })
            {
                FileDialogHelper.RestoreState(dialog, guid);
                Assert.Equal(Path.GetDirectoryName("/tmp/a&b/file.txt"), dialog.InitialDirectory);
                Assert.Equal(2, dialog.FilterIndex);
            }
        }

        [Fact]
        public void ComboBoxHelper_DropDownWidthFitsLongestItem()
        {
            var combo = new ComboBox { Width = 60 };
            combo.Items.Add("a rather long entry of the combo box");
            using (Host(combo))
            {
                ComboBoxHelper.AdjustComboBoxDropDownWidth(combo, EventArgs.Empty);
                Assert.True(combo.DropDownWidth > 60);
                combo.Items.Clear();
                ComboBoxHelper.AdjustComboBoxDropDownWidth(combo, EventArgs.Empty);
                Assert.Equal(60, combo.DropDownWidth);
            }
        }

        static Color StripPixel(ToolStripRenderer renderer)
        {
            var strip = new ToolStrip { Renderer = renderer, Dock = DockStyle.None, AutoSize = false, Size = new Size(120, 25) };
            strip.Items.Add(new ToolStripButton("B"));
            using (Host(strip))
            using (var bitmap = new Bitmap(strip.Width, strip.Height))
            {
                strip.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                return bitmap.GetPixel(60, 12);
            }
        }

        [Fact]
        public void ProfessionalToolStripRenderer_PaintsStripWithItsColourTable()
        {
            var renderer = new ProfessionalToolStripRenderer();
            Color pixel = StripPixel(renderer);
            Color begin = renderer.ColorTable.ToolStripGradientBegin, end = renderer.ColorTable.ToolStripGradientEnd;
            Assert.InRange(pixel.R, Math.Min(begin.R, end.R), Math.Max(begin.R, end.R));
            Assert.InRange(pixel.B, Math.Min(begin.B, end.B), Math.Max(begin.B, end.B));
            Assert.NotEqual(StripPixel(new ToolStripProfessionalRenderer()).ToArgb(), pixel.ToArgb());
        }
    }
}
