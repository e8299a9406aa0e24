/*
 * Shows attachments in a ListView and replaces the built-in click selection with its own handling
 * on a template Canvas named "AttachmentGrid". Mouse and stylus down, move and up events are
 * routed into ProcessButtonDown, ProcessMove and ProcessButtonUp. Together these handle plain
 * clicks, Ctrl toggling, checkbox toggling, Shift ranges, a rubber-band rectangle, double-click
 * detection through DoubleClickHelper, and the start of a drag. Item lookup uses VisualTreeHelper
 * hit tests whose filters write into the shared selectItems list, so each hit test clears the
 * result of the one before it. Clicking a column header re-sorts Items with a number-aware string
 * comparison. Drag and drop on the canvas is passed on through events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using BelraRio.Utilities;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Shapes;


namespace BelraRio.Controls
{
    /// <summary>
    /// 附件列表
    /// </summary>
    public partial class AttachmentListView : ListView
    {
        /// <summary>
        /// Together with lastDirection, remembers the sorted header so that a second click on it
        /// reverses the order.
        /// </summary>
        private GridViewColumnHeader lastHeaderClicked = null;
        private ListSortDirection lastDirection = ListSortDirection.Ascending;


        /// <summary>
        /// Defaults to true; when false, the canvas that handles all selection input is collapsed.
        /// </summary>
        private bool rangeSelect = true;
        /// <summary>
        /// Shared buffer for every hit test. HitTestItem(Rect) returns this same list, so callers
        /// copy it before any later hit test clears it.
        /// </summary>
        private List<ListViewItem> selectItems = new List<ListViewItem>();
        /// <summary>
        /// Press position relative to this control; it is the anchor of the rubber band and is
        /// reset to (0,0) on release.
        /// </summary>
        private Point startPoint = new Point(0, 0);
        /// <summary>
        /// True while a press may become a rubber-band selection. It is cleared when the press
        /// landed on an item, so moves then start a drag instead.
        /// </summary>
        private bool isSelect = false;
        private ListViewItem lastClickItem = null;
        /// <summary>
        /// Anchor index for Shift range selection; -1 means none. It is refreshed from
        /// SelectedIndex whenever a Shift key goes down or up.
        /// </summary>
        private int lastClickIndex = -1;

        /// <summary>
        /// 是否范围选择
        /// </summary>
        public bool RangeSelect
        {
            get { return rangeSelect; }
            set
            {
                // The canvas is looked up only when the value changes. Before the template exists
                // FindName finds nothing, so only the field is stored and OnInitialized applies it
                // later.
                if (rangeSelect != value)
                {
                    rangeSelect = value;
                    UIElement grid = Template.FindName("AttachmentGrid", this) as UIElement;
                    if (grid != null)
                        grid.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 是否支持多选
        /// </summary>
        bool IsMultiSelect
        {
            get
            {
                // Reads live keyboard state when called, not state stored with the triggering
                // event.
                return Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
            }
        }

        /// <summary>
        /// 是否支持范围多选
        /// </summary>
        bool IsRangeMultiSelect
        {
            get
            {
                return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
            }
        }

        /// <summary>
        /// 附件容器
        /// </summary>
        Canvas AttachmentGrid { get; set; }

        /// <summary>
        /// These template parts are fetched in OnInitialized and used by the move and release
        /// logic.
        /// </summary>
        Rectangle SelectRect { get; set; }
        Grid ContentGrid { get; set; }
        ScrollViewer ListScrollViewer { get; set; }

        /// <summary>
        /// 拖拽开始
        /// </summary>
        public event EventHandler Draged;
        /// <summary>
        /// 进入拖拽区
        /// </summary>
        public event EventHandler<DragEventArgs> DragIn;
        /// <summary>
        /// Raised when something is dropped on the canvas, with the original DragEventArgs.
        /// </summary>
        public event EventHandler<DragEventArgs> DragDrop;

        /// <summary>
        /// 项目双击
        /// </summary>
        public event EventHandler ItemDoubleClick;
        /// <summary>
        /// 列表点击
        /// </summary>
        public event EventHandler ListClick;
        /// <summary>
        /// 项目选择
        /// </summary>
        public event EventHandler ItemSelected;

        public AttachmentListView()
        {
            InitializeComponent();
        }

        protected override void OnInitialized(EventArgs e)
        {
            // Template parts must be found before any handler is attached, because every handler
            // below works through AttachmentGrid.
            base.OnInitialized(e);
            
            // Forces the template to be built now, so FindName can return the parts; otherwise
            // they are null and the subscriptions below throw.
            this.ApplyTemplate();
            ///获取模版上的组件对象
            AttachmentGrid = Template.FindName("AttachmentGrid", this) as Canvas;
            SelectRect = Template.FindName("SelectRect", this) as Rectangle;
            ContentGrid = Template.FindName("ContentGrid", this) as Grid;
            ListScrollViewer = Template.FindName("ListScrollViewer", this) as ScrollViewer;
            if (!rangeSelect)
                AttachmentGrid.Visibility = Visibility.Collapsed;

            // Selection input is handled on the canvas, not on the ListView, so it only works
            // where the canvas covers the list.
            AttachmentGrid.MouseLeftButtonDown += new MouseButtonEventHandler(AttachmentGrid_MouseLeftButtonDown);
            AttachmentGrid.MouseMove += new MouseEventHandler(AttachmentGrid_MouseMove);
            AttachmentGrid.MouseLeftButtonUp += new MouseButtonEventHandler(AttachmentGrid_MouseLeftButtonUp);
            AttachmentGrid.StylusDown += new StylusDownEventHandler(AttachmentGrid_StylusDown);
            AttachmentGrid.StylusMove += new StylusEventHandler(AttachmentGrid_StylusMove);
            AttachmentGrid.StylusUp += new StylusEventHandler(AttachmentGrid_StylusUp);
            AttachmentGrid.MouseRightButtonDown += new MouseButtonEventHandler(AttachmentGrid_MouseRightButtonDown);
            AttachmentGrid.DragEnter += new DragEventHandler(AttachmentListView_DragEnter);
            AttachmentGrid.DragOver += new DragEventHandler(AttachmentListView_DragOver);
            AttachmentGrid.Drop += new DragEventHandler(AttachmentListView_Drop);

            // Shift key tracking is attached to the ListView itself, so it needs keyboard focus,
            // which the press handlers set by calling Focus.
            this.KeyDown += new KeyEventHandler(AttachmentListView_KeyDown);
            this.KeyUp += new KeyEventHandler(AttachmentListView_KeyUp);
            this.StylusSystemGesture += new StylusSystemGestureEventHandler(AttachmentListView_StylusSystemGesture);
            
        }

        /// <summary>
        /// Set by a stylus press-and-hold gesture. The next StylusUp then skips the release logic
        /// and resets this flag.
        /// </summary>
        private bool isGesture;
        private void AttachmentListView_StylusSystemGesture(object sender, StylusSystemGestureEventArgs e)
        {
            if (e.SystemGesture == SystemGesture.HoldEnter)
            {
                isGesture = true;
            }
        }

        #region Sort
        /// <summary>
        /// 排序
        /// </summary>
        /// <param name="sortBy"></param>
        /// <param name="direction"></param>
        private void Sort(string sortBy, ListSortDirection direction)
        {
            // A null or empty sort name leaves the order unchanged.
            if (!string.IsNullOrEmpty(sortBy))
            {
                // Each value is read once through reflection, so the comparer only looks up
                // strings. Every item needs a readable public property with this name.
                Dictionary<object, string> values = new Dictionary<object, string>();
                List<object> list = new List<object>();
                foreach (object item in this.Items)
                {
                    // Every item needs a public property named sortBy, or this throws; a null value
                    // sorts as an empty string. Two equal items would also make Dictionary.Add throw.
                    string v = Convert.ToString(item.GetType().GetProperty(sortBy).GetGetMethod().Invoke(item, null));
                    values.Add(item, v);
                    list.Add(item);
                }
                // Sorts a copy of the items by StringValueCompare, which orders embedded numbers
                // by value.
                list.Sort((o1, o2) => StringValueCompare(values[o1], values[o2]));
                // Rebuilds Items in place. WPF throws here if the ListView is filled through
                // ItemsSource, so this sort only works with items added directly.
                this.Items.Clear();
                if (direction == ListSortDirection.Ascending)
                {
                    for (int i = 0; i < list.Count; i++)
                        this.Items.Add(list[i]);
                }
                else
                {
                    // Descending order is the ascending list read backwards.
                    for (int i = (list.Count - 1); i >= 0; i--)
                        this.Items.Add(list[i]);
                }
            }
        }
        /// <summary>
        /// 比较
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        static int StringValueCompare(string s1, string s2)
        {
            // Equal strings are the only case that returns 0.
            if (s1.Equals(s2))
                return 0;

            // Walks s1 position by position. Where both strings have a digit, the numbers from
            // that point are compared as values, so "file2" against "file10" compares 2 with 10 at
            // index 4 and returns -1.
            for (int index = 0; index < s1.Length; index++)
            {
                //  Return 1 if s2 is shorter than s1
                if (index >= s2.Length)
                    return 1;

                char c1 = s1[index];
                char c2 = s2[index];

                bool isDigit1 = Char.IsDigit(c1);
                bool isDigit2 = Char.IsDigit(c2);

                if (isDigit1 && isDigit2)
                {
                    // Both numbers are read from the same index. If they are equal, the loop goes
                    // on to the next character and compares again from there.
                    double d1 = GetNumber(index, s1);
                    double d2 = GetNumber(index, s2);
                    if (d1 != d2)
                        return d1 > d2 ? 1 : -1;
                }
                else if (c1 != c2)
                {
                    // Non-digit characters are compared by their UTF-16 code, so this is
                    // case-sensitive: "B" sorts before "a".
                    return c1 > c2 ? 1 : -1;
                }
            }
            // Reached when s1 runs out first or no position decided, so s1 sorts first: "ab"
            // against "abc" gives -1.
            return -1;
        }
        /// <summary>
        /// 分离数字
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        private static double GetNumber(int startIndex, string str)
        {
            bool hasDecimal = false;
            // The current culture's currency decimal separator is used, and only its first
            // character; just one separator is kept in a number.
            char decimalChar = CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator[0];
            StringBuilder sb = new StringBuilder();
            // Scans to the end of the string and skips non-digits instead of stopping at them.
            // With '.' as separator, "v1.2 (3)" read from index 1 gives "1.23", so 1.23.
            for (int intCounter = startIndex; intCounter < str.Length; ++intCounter)
            {
                if (Char.IsDigit(str[intCounter]))
                    sb.Append(str[intCounter]);
                else
                    if (!hasDecimal && str[intCounter] == decimalChar)
                    {
                        hasDecimal = true;
                        sb.Append(str[intCounter]);
                    }
            }
            // Parsed with the current culture, which matches the separator chosen above. The
            // string cannot be empty, because callers start at a digit.
            return double.Parse(sb.ToString());
        }
        #endregion




        #region GridViewColumnHeader_Click
        /// <summary>
        /// 列头单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridViewColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;

            // The padding header fills space after the last column and is ignored.
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {
                ListSortDirection direction;

                // A newly clicked header always starts ascending; clicking the same header again
                // flips the direction.
                if (headerClicked != lastHeaderClicked)
                {
                    direction = ListSortDirection.Ascending;
                }
                else
                {
                    if (lastDirection == ListSortDirection.Ascending)
                    {
                        direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                    }
                }

                // Only a RangeGridViewColumn supplies a sort name. Other columns still get the
                // arrow and toggle direction, but their items are not reordered.
                RangeGridViewColumn column = headerClicked.Column as RangeGridViewColumn;

                if (column != null)
                {
                    string header = column.SortName;

                    Sort(header, direction);
                }

                if (direction == ListSortDirection.Ascending)
                {
                    // Arrow templates come from this control's resources; if a key is missing, the
                    // cast yields null and the header shows no arrow.
                    headerClicked.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                }
                else
                {
                    headerClicked.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowDown"] as DataTemplate;
                }

                // Remove arrow from previously sorted header
                if (lastHeaderClicked != null && lastHeaderClicked != headerClicked)
                {


                    // Only the most recently sorted header keeps an arrow.
                    lastHeaderClicked.Column.HeaderTemplate = null;
                }

                lastHeaderClicked = headerClicked;
                lastDirection = direction;
            }
        }
        #endregion

        #region 框选多选
        /// <summary>
        /// 鼠标左键按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AttachmentGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Mouse events promoted from a stylus carry a StylusDevice and are skipped, so pen
            // input is handled once, through the Stylus handlers.
            if (e.StylusDevice == null)
                ProcessButtonDown(e.GetPosition, AttachmentGrid.CaptureMouse);
        }
        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AttachmentGrid_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves count only while the canvas holds mouse capture, that is between a press that
            // captured and the release.
            if (AttachmentGrid.IsMouseCaptured && e.LeftButton == MouseButtonState.Pressed)
            {
                ProcessMove(e.GetPosition);
            }
        }
        /// <summary>
        /// 鼠标左键弹起
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AttachmentGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.StylusDevice == null)
                ProcessButtonUp(e.GetPosition);
        }
        /// <summary>
        /// 笔弹起
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AttachmentGrid_StylusUp(object sender, StylusEventArgs e)
        {
            // A release that ends a press-and-hold gesture does not change the selection.
            if (!isGesture)
                ProcessButtonUp(e.GetPosition);
            isGesture = false;
        }
        /// <summary>
        /// 笔移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AttachmentGrid_StylusMove(object sender, StylusEventArgs e)
        {
            // Stylus moves count only while the canvas holds stylus capture.
            if (AttachmentGrid.IsStylusCaptured)
            {
                ProcessMove(e.GetPosition);
            }
        }
        /// <summary>
        /// 笔按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AttachmentGrid_StylusDown(object sender, StylusDownEventArgs e)
        {
            // Stylus presses are always handled; there is no promotion filter like the one for
            // mouse presses.
            ProcessButtonDown(e.GetPosition, AttachmentGrid.CaptureStylus);
        }
        /// <summary>
        /// 按下
        /// </summary>
        /// <param name="getPosition"></param>
        /// <param name="captureDevice"></param>
        private void ProcessButtonDown(Func<IInputElement, Point> getPosition, Func<bool> captureDevice)
        {
            // Assumes a rubber-band press until the press turns out to land on an item.
            isSelect = true;
            startPoint = getPosition(this);
            ListViewItem item = HitTestItem(startPoint);
            // Ctrl, or a press on the item's CheckBox, toggles just that item and leaves the rest
            // of the selection alone.
            if (item != null && (IsMultiSelect || IsHitItemCheckRange(item, getPosition(item))))
            {
                item.IsSelected = !item.IsSelected; //多选切换选择状态 
                isSelect = false;
            }
            else//范围多选
            {
                // Shift ranges need both an item under the pointer and an anchor set by a Shift
                // key event.
                if (IsRangeMultiSelect && item != null && lastClickIndex != -1)
                {
                    int index = Items.IndexOf(item.Content);
                    if (SelectedItems.Count > 0)
                    {
                        int last = lastClickIndex;
                        SelectedItems.Clear();
                        // Adds items from the anchor toward the clicked index, without the clicked
                        // one. For anchor 2 and click 5 it adds Items[2], [3] and [4]; item 5 is
                        // selected below. With nothing selected, only the clicked item is
                        // selected.
                        while (index != last)
                        {
                            SelectedItems.Add(Items[last]);
                            last = index < last ? last - 1 : last + 1;
                        }
                    }
                    item.IsSelected = true;
                }
                else//单选
                {
                    //如果双击在空白处不用处理
                    Point p = getPosition(item);
                    // On empty space, isSelect stays true so dragging draws a band. Pressing on an
                    // item that is already selected keeps the whole selection, so it can be
                    // dragged as a group.
                    if (item != null)
                    {
                        if (!SelectedItems.Contains(item.Content))
                        {
                            SelectedItems.Clear();
                        }
                        isSelect = false;
                        item.IsSelected = true; //直接点单击选择
                    }
                }
            }
            Focus();//设置焦点

            // Only a plain press outside the checkbox can complete a double click.
            // DoubleClickHelper matches presses by the item's hash code and the position relative
            // to the item.
            if (item != null && !IsRangeMultiSelect && !IsMultiSelect && !IsHitItemCheckRange(item, getPosition(item)) && DoubleClickHelper.DoubleClickDown(getPosition(item), item.GetHashCode()))
            {
                // A completed double click raises ItemDoubleClick and releases both captures, so
                // the second press of the pair does not drive a move or release handling.
                OnItemDoubleClick(this, EventArgs.Empty);
                AttachmentGrid.ReleaseMouseCapture();
                AttachmentGrid.ReleaseStylusCapture();

            }
            else
            {
                lastClickItem = item;
                // Capture keeps move and release events coming to the canvas even when the pointer
                // leaves it.
                captureDevice(); //可能双击，这不要Capture
                OnListClick(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="getPosition"></param>
        private void ProcessMove(Func<IInputElement, Point> getPosition)
        {
            if (isSelect)
            {

                // Rect built from two points is normalized, so dragging up or left still gives a
                // positive width and height.
                Point endPoint = getPosition(this);
                Rect rect = new Rect(startPoint, endPoint);
                SelectRect.Width = rect.Width;
                SelectRect.Height = rect.Height;
                Point p = getPosition(ContentGrid);
                //鼠标按下的坐标和画框时是一致的，但鼠标按下到鼠标移动到一定区域滚动条会开始滚动产生偏差,因更新按下的坐标
                SelectRect.Margin = new Thickness(rect.Left, rect.Top - (endPoint.Y - p.Y), 0d, 0d);   //控制框选框的位置
                //多选
                SelectedItems.Clear();
                List<ListViewItem> items = new List<ListViewItem>();
                // Copies the shared hit-test buffer before iterating it.
                items.AddRange(HitTestItem(rect));
                foreach (ListViewItem item in items)
                {
                    item.IsSelected = true;
                }

                //设置焦点
                Focus();
            }
            else
            {
                // When the press landed on an item, moving over a selected item away from its
                // checkbox releases capture and raises Draged, so the host can start a drag.
                Point p = getPosition(this);
                ListViewItem item = HitTestItem(p);
                if (item != null && item.IsSelected && !IsHitItemCheckRange(item, getPosition(item)))
                {
                    Focus();//设置焦点
                    AttachmentGrid.ReleaseMouseCapture();
                    AttachmentGrid.ReleaseStylusCapture();
                    OnDraged(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// 弹起
        /// </summary>
        /// <param name="getPosition"></param>
        private void ProcessButtonUp(Func<IInputElement, Point> getPosition)
        {
            Point p = getPosition(this);
            // Capture is released before hit testing, so this runs even if the pointer ended
            // outside the canvas.
            AttachmentGrid.ReleaseMouseCapture();
            AttachmentGrid.ReleaseStylusCapture();
            ListViewItem item = HitTestItem(p);

            // IsHitItemCheckRange returns false for a null item, so a release over empty space
            // still takes this branch.
            if (!IsMultiSelect && !IsRangeMultiSelect && !IsHitItemCheckRange(item, getPosition(item)))
            {
                Rect rect = new Rect(p, startPoint);
                //快速点击，进行一次选择框选择处理
                if (rect.Width < 1.5 && rect.Height < 1.5)
                {
                    rect.Width = rect.Width == 0 ? 0.1 : rect.Width;
                    rect.Height = rect.Height == 0 ? 0.1 : rect.Height;
                    List<ListViewItem> items = new List<ListViewItem>();
                    items.AddRange(HitTestItem(rect));
                    SelectedItems.Clear();
                    foreach (ListViewItem rtem in items)
                    {
                        rtem.IsSelected = true;
                    }
                }
            }
            // Pairs with DoubleClickDown in ProcessButtonDown, using the same item hash code.
            if (item != null)
                DoubleClickHelper.DoubleClickUp(getPosition(item), item.GetHashCode());

            //设置焦点
            Focus();
            // ItemSelected is raised on every handled release, whether or not the selection
            // changed.
            OnItemSelected(this, EventArgs.Empty);

            // Collapses the band rectangle so it is hidden until the next drag.
            SelectRect.Width = 0d;
            SelectRect.Height = 0d;
            SelectRect.Margin = new Thickness(0d);
            startPoint = new Point(0, 0);
        }

        /// <summary>
        /// 右键单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AttachmentGrid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition(this);
            ListViewItem item = HitTestItem(p);
            // Right-clicking empty space clears the selection; an unselected item becomes the only
            // selection; an item already selected leaves the selection as it is.
            if (item == null)   //去掉所有选择
                SelectedItems.Clear();
            else if (item != null && item.IsSelected == false)  //当前单击的对象未被选中，那么只保留他selected状态
            {
                SelectedItems.Clear();
                SelectedItems.Add(item.Content);
            }

            // Releases any capture left from an earlier press, so the following moves are not
            // taken as a band or a drag.
            AttachmentGrid.ReleaseMouseCapture();
            AttachmentGrid.ReleaseStylusCapture();
        }
        #endregion

        #region Drop

        private void AttachmentListView_DragEnter(object sender, DragEventArgs e)
        {
            // DragEnter and DragOver both raise DragIn, so handlers can set the drop effect on
            // every move.
            OnDragIn(this, e);
        }

        private void AttachmentListView_DragOver(object sender, DragEventArgs e)
        {
            OnDragIn(this, e);
        }

        private void AttachmentListView_Drop(object sender, DragEventArgs e)
        {
            OnDragDrop(this, e);
        }

        #endregion

        #region  ShiftList
        /// <summary>
        /// 按键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AttachmentListView_KeyDown(object sender, KeyEventArgs e)
        {
            // Key repeat while Shift is held raises this again and re-reads the anchor.
            if (e.Key == Key.RightShift || e.Key == Key.LeftShift)
            {
                if (e.IsDown)
                {
                    // The anchor is the first selected index, or -1 when nothing is selected,
                    // which turns Shift range selection off.
                    lastClickIndex = SelectedIndex;
                }
            }
        }
        /// <summary>
        /// 按键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AttachmentListView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.RightShift || e.Key == Key.LeftShift)
            {
                if (e.IsUp)
                {
                    // Refreshed on release as well, so the next Shift press starts from the
                    // selection left by the last range.
                    lastClickIndex = SelectedIndex;
                }
            }
        }
        #endregion


        #region HitTestItem
        /// <summary>
        /// 获取命中的ListViewItem
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private ListViewItem HitTestItem(Point p)
        {
            // Clears the shared buffer; HitTestFilter fills it with each ListViewItem met during
            // traversal, and the first one collected is returned.
            selectItems.Clear();

            PointHitTestParameters par = new PointHitTestParameters(p);
            VisualTreeHelper.HitTest(this, HitTestFilter, new HitTestResultCallback(HitTestCallback), par);

            if (selectItems.Count > 0)
                return selectItems[0];
            else
                return null;
        }
        /// <summary>
        /// 获取命中的ListViewItemList
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        private List<ListViewItem> HitTestItem(Rect r)
        {
            selectItems.Clear();
            // Geometry hit testing collects every item the band touches, not only those under one
            // point.
            RectangleGeometry rm = new RectangleGeometry(r);
            GeometryHitTestParameters par = new GeometryHitTestParameters(rm);
            VisualTreeHelper.HitTest(this, HitTestFilter, new HitTestResultCallback(HitTestCallback), par);
            return selectItems;
        }

        /// <summary>
        /// 命中过滤
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private HitTestFilterBehavior HitTestFilter(DependencyObject o)
        {
            if (o is ListViewItem)
            {
                selectItems.Add(o as ListViewItem);
                // Children are skipped, so elements inside an item are not visited and each item
                // is collected once.
                return HitTestFilterBehavior.ContinueSkipChildren;
            }
            return HitTestFilterBehavior.Continue;
        }
        /// <summary>
        /// 命中结果处理
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        private HitTestResultBehavior HitTestCallback(HitTestResult result)
        {
            return HitTestResultBehavior.Continue;	// Set the behavior to return visuals at all z-order levels.
        }
        #endregion

        #region HitTestItemCheckRange
        /// <summary>
        /// 是否命中范围
        /// </summary>
        /// <param name="item"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        private bool IsHitItemDragRange(ListViewItem item, Point p)
        {
            // Probes a 3-unit square at p: up and to the left in the item's lower half, down and
            // to the right in the upper half.
            double height = 3;
            bool isBottom = p.Y > item.ActualHeight / 2;
            Point p1 = isBottom ? new Point(p.X - height, p.Y - height) : new Point(p.X, p.Y);
            Point p2 = isBottom ? new Point(p.X, p.Y) : new Point(p.X + height, p.Y + height);
            Rect r = new Rect(p1, p2);
            selectItems.Clear();
            RectangleGeometry rm = new RectangleGeometry(r);
            GeometryHitTestParameters par = new GeometryHitTestParameters(rm);
            VisualTreeHelper.HitTest(item, ItemHitTestFilter, new HitTestResultCallback(HitTestCallback), par);
            // Only the count matters; the filter adds the result of casting an Image or TextBlock
            // to ListViewItem.
            return selectItems.Count > 0;
        }
        /// <summary>
        /// 命中是否是选择图标
        /// </summary>
        /// <param name="item"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        private bool IsHitItemCheckRange(ListViewItem item, Point p)
        {
            // A null item gives false, so callers can pass the result of a hit test that found
            // nothing.
            selectItems.Clear();
            if (item != null)
            {
                // p must be relative to the item, which is why callers pass getPosition(item).
                PointHitTestParameters par = new PointHitTestParameters(p);
                VisualTreeHelper.HitTest(item, ItemCheckHitTestFilter, new HitTestResultCallback(HitTestCallback), par);
            }
            return selectItems.Count > 0;
        }

        /// <summary>
        /// 命中过滤
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private HitTestFilterBehavior ItemHitTestFilter(DependencyObject o)
        {
            if (o is Image || o is TextBlock)
            {
                selectItems.Add(o as ListViewItem);
                return HitTestFilterBehavior.ContinueSkipChildren;
            }
            return HitTestFilterBehavior.Continue;
        }

        /// <summary>
        /// 命中过滤
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private HitTestFilterBehavior ItemCheckHitTestFilter(DependencyObject o)
        {
            if (o is CheckBox)
            {
                // The entry is the result of a cast; callers only check whether the list is empty.
                selectItems.Add(o as ListViewItem);
                return HitTestFilterBehavior.ContinueSkipChildren;
            }
            return HitTestFilterBehavior.Continue;
        }
        #endregion

        #region EventRaise

        private void OnDragIn(object sender, DragEventArgs e)
        {
            // Every event below is raised with this control as the sender, because each On method
            // is called with this.
            if (DragIn != null)
                DragIn(sender, e);
        }

        private void OnDragDrop(object sender, DragEventArgs e)
        {
            if (DragDrop != null)
                DragDrop(sender, e);
        }

        private void OnDraged(object sender, EventArgs e)
        {
            if (Draged != null)
                Draged(sender, e);
        }

        private void OnItemDoubleClick(object sender, EventArgs e)
        {
            if (ItemDoubleClick != null)
                ItemDoubleClick(sender, e);
        }

        private void OnItemSelected(object sender, EventArgs e)
        {
            if (ItemSelected != null)
                ItemSelected(sender, e);
        }

        private void OnListClick(object sender, EventArgs e)
        {
            if (ListClick != null)
                ListClick(sender, e);
        }
        #endregion
    }
}
