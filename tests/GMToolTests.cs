using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using RennoFen.GMTool.BaseData;
using RennoFen.GMTool.CommonUtil;
using RennoFen.GMTool.Controls;
using RennoFen.GMTool.GmClientCommon;
using Xunit;

namespace Tests
{
    [Collection("GMTool")]
    public class GMToolTests
    {
        public GMToolTests()
        {
            Util.Instance.IsRun = true;
        }

        static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        static void Raise(Control control, string onEvent, EventArgs e)
        {
            typeof(Control).GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        static void Click(Control control)
        {
            Raise(control, "OnClick", EventArgs.Empty);
        }

        /// <summary>Picks the row of the shared item list's Weapon grid as a user's click does.</summary>
        static void PickItem(Form form, int row)
        {
            DataGridView dgv = AcItemList.Instance.ItemGroups["Weapon"];
            dgv.ClearSelection();
            dgv.Rows[row].Selected = true;
            Call(form, "dgv_RowEnter", dgv, new DataGridViewCellEventArgs(0, row));
        }

        /// <summary>Moves over a cell of the icon sheet and clicks it.</summary>
        static void PickIcon(Form form, int x, int y)
        {
            PictureBox sheet = Get<PictureBox>(form, "pbFullImage");
            Raise(sheet, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
            Raise(sheet, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        static FrmCashItem CashItemForm(DataSet shop)
        {
            DataTable cashItems = shop.Tables["CASHITEM"];
            var form = new FrmCashItem(GameData.Instance.GetCashItemCategories(), ref cashItems, GameData.Instance.GetCashItemDisplayTypes());
            form.Show();
            return form;
        }

        static void AddPrice(FrmCashItem form, int useTime, int cash, int extend)
        {
            Get<UNumberField>(form, "nUseTime").Value = useTime;
            Get<UNumberField>(form, "nSalePrice").Value = cash;
            Get<UNumberField>(form, "nExtendSalePrice").Value = extend;
            Get<UButton>(form, "btnAddPrice").PerformClick();
        }

        [Fact]
        public void FrmCashItem_AddWritesItemRefAndPricesToCallersTable()
        {
            DataSet shop = GameData.Instance.GetCashShop();
            FrmCashItem form = CashItemForm(shop);
            form.setInitData(2, 21);
            Get<UTextBox>(form, "txtItemName").Text = "Potion Pack";
            PickIcon(form, 2 * 70 + 5, 1 * 70 + 5);
            PickItem(form, 2);
            Get<UButton>(form, "btnAddItem").PerformClick();
            AddPrice(form, 7, 100, 90);
            Get<UTextBox>(form, "txtDescription").Text = "Three potions";
            Get<UButton>(form, "btnAdd").PerformClick();

            DataRow added = shop.Tables["CASHITEM"].Select("Idx = 2")[0];
            Assert.Equal("Potion Pack", added["ItemName"]);
            Assert.Equal(21, added["CashItemCategoryIdx"]);
            Assert.Equal("../Data/6_UI/icon/cash/cashicon01.tga", added["IconPath"]);
            Assert.Equal((short)10, added["UVIndex"]);
            Assert.Equal("127.0.0.1", added["RegIP"]);
            DataRow[] refs = added.GetChildRows("CASHITEM_REF");
            Assert.Single(refs);
            Assert.Equal(10003, refs[0]["ItemNo"]);
            DataRow[] prices = added.GetChildRows("CASHITEM_PRICE");
            Assert.Single(prices);
            Assert.Equal(100, prices[0]["Cash"]);
            Assert.Equal((short)7, prices[0]["ItemUseTime"]);
            Assert.False(form.Visible);

            // Confirming a modify of the unsaved item imports its rows no second time.
            FrmCashItem edit = CashItemForm(shop);
            edit.SetItemInfo(new CashItem(added));
            Get<UButton>(edit, "btnAdd").PerformClick();
            Assert.Single(added.GetChildRows("CASHITEM_REF"));
            Assert.Single(added.GetChildRows("CASHITEM_PRICE"));
        }

        [Fact]
        public void FrmCashItem_ModifyAddsAndRemovesPriceRowsOfCallersItem()
        {
            DataSet shop = GameData.Instance.GetCashShop();
            FrmCashItem form = CashItemForm(shop);
            DataRow item = shop.Tables["CASHITEM"].Rows[0];
            form.SetItemInfo(new CashItem(item));
            Assert.Equal("MODIFY", Get<UButton>(form, "btnAdd").Text);

            UCommonList priceList = Get<UCommonList>(form, "uPriceList");
            priceList.GridView.ClearSelection();
            priceList.GridView.Rows[0].Selected = true;
            Get<UButton>(form, "btnPriceDelete").PerformClick();
            AddPrice(form, 90, 700, 600);
            Get<UButton>(form, "btnAdd").PerformClick();

            DataRow[] prices = item.GetChildRows("CASHITEM_PRICE");
            Assert.Equal(2, prices.Length);
            Assert.Contains(prices, p => (int)p["Cash"] == 300 && p.RowState == DataRowState.Unchanged);
            Assert.Contains(prices, p => (int)p["Cash"] == 700 && p.RowState == DataRowState.Added);
            Assert.Single(shop.Tables["CASHITEM_PRICE"].Select("Idx = 1", "", DataViewRowState.Deleted));
        }

        [Fact]
        public void FrmCashItem_PriceRules()
        {
            FrmCashItem form = CashItemForm(GameData.Instance.GetCashShop());
            form.setInitData(1, 11);
            UCommonList priceList = Get<UCommonList>(form, "uPriceList");

            AddPrice(form, 0, 100, 90);
            Assert.Equal("Please enter the period or count.", UIUtil.Instance.Message);
            AddPrice(form, 7, 100, 0);
            Assert.Equal("Please enter the extend price.", UIUtil.Instance.Message);
            Assert.Equal(0, priceList.GridView.Rows.Count);

            AddPrice(form, 7, 100, 90);
            AddPrice(form, 30, 300, 250);
            AddPrice(form, 90, 700, 600);
            AddPrice(form, 180, 1200, 1000);
            Assert.Equal("You can register no more than three.", UIUtil.Instance.Message);
            Assert.Equal(3, priceList.GridView.Rows.Count);

            // A deleted price frees its place.
            priceList.GridView.ClearSelection();
            priceList.GridView.Rows[1].Selected = true;
            Get<UButton>(form, "btnPriceDelete").PerformClick();
            AddPrice(form, 180, 1200, 1000);
            Assert.Equal(3, priceList.GridView.Rows.Count);
            Assert.Equal(1200, priceList.GridView.Rows[2].Cells["Cash"].Value);
            form.Close();
        }

        [Fact]
        public void FrmCashItem_OnlyPackageTakesSecondItem()
        {
            FrmCashItem form = CashItemForm(GameData.Instance.GetCashShop());
            form.setInitData(1, 11);
            UCommonList itemList = Get<UCommonList>(form, "uItemList");
            PickItem(form, 0);
            Get<UButton>(form, "btnAddItem").PerformClick();
            PickItem(form, 1);
            Get<UButton>(form, "btnAddItem").PerformClick();
            Assert.Equal(1, itemList.GridView.Rows.Count);
            Assert.Equal("package only if multiple items can be registered.", UIUtil.Instance.Message);

            Get<UComboBox>(form, "cbSaleType").SelectedIndex = 2;
            Get<UButton>(form, "btnAddItem").PerformClick();
            Assert.Equal(2, itemList.GridView.Rows.Count);
            form.Close();
        }

        [Fact]
        public void FrmGachaCashItem_CreatesAndModifiesGroup()
        {
            var form = new FrmGachaCashItem();
            form.Show();
            form.ClearInfo();
            Get<UTextBox>(form, "txtItemName").Text = "Weapon Box";
            Get<UButton>(form, "btnAdd").PerformClick();
            Assert.Null(form.gachaCashItemGroup);
            Assert.Equal("Please select item icon.", UIUtil.Instance.Message);

            PickIcon(form, 6 * 70 + 5, 6 * 70 + 5);
            PickItem(form, 0);
            Get<UButton>(form, "btnSelectedItemAdd").PerformClick();
            PickItem(form, 4);
            Get<UButton>(form, "btnSelectedItemAdd").PerformClick();
            Get<UButton>(form, "btnAdd").PerformClick();
            GachaCashItemGroup group = form.gachaCashItemGroup;
            Assert.Equal("Weapon Box", group.Title);
            Assert.Equal((short)49, group.UVIndex);
            Assert.Equal("cashicon01", group.IconPath);
            Assert.Equal(new object[] { 10001, 10005 }, Array.ConvertAll(form.dtItem.Select(), r => r["itemno"]));
            form.Close();

            var edit = new FrmGachaCashItem();
            edit.Show();
            edit.SetInfo(group, GameData.Instance.GetGachaGroupItems().Select("GroupIdx = 1"));
            Assert.Equal("Weapon 2", edit.dtItem.Rows[1]["itemname"]);
            Get<UTextBox>(edit, "txtItemName").Text = "Weapon Box II";
            Get<UButton>(edit, "btnAdd").PerformClick();
            Assert.Same(group, edit.gachaCashItemGroup);
            Assert.Equal("Weapon Box II", group.Title);
            Assert.Equal((short)49, group.UVIndex);
            edit.Close();
        }

        [Theory]
        [InlineData(0, 0, 1)]
        [InlineData(6 * 70 + 69, 0, 7)]
        [InlineData(0, 70, 8)]
        [InlineData(3 * 70 + 10, 5 * 70 + 60, 39)]
        public void ImageInfo_SheetCellAndUVIndexRoundTrip(int x, int y, short uvIndex)
        {
            var form = new FrmGachaCashItem();
            form.Show();
            form.ClearInfo();
            Get<UTextBox>(form, "txtItemName").Text = "Box";
            PickIcon(form, x, y);
            PickItem(form, 0);
            Get<UButton>(form, "btnSelectedItemAdd").PerformClick();
            Get<UButton>(form, "btnAdd").PerformClick();
            Assert.Equal(uvIndex, form.gachaCashItemGroup.UVIndex);

            // The stored index gives back the same cell: the icon cropped from it is the clicked one.
            Bitmap sheet = (Bitmap)Util.Instance.CashItemImages["cashicon01"];
            form.SetInfo(form.gachaCashItemGroup, new DataRow[0]);
            Bitmap icon = new Bitmap(Get<PictureBox>(form, "pbItemIcon").Image);
            Assert.Equal(sheet.GetPixel(x / 70 * 70 + 2, y / 70 * 70 + 2).ToArgb(), icon.GetPixel(1, 1).ToArgb());
            form.Close();
        }

        [Fact]
        public void FrmItemSearch_AcceptCarriesItemAndClearRaisesClear()
        {
            var form = new FrmItemSearch(true, true, true);
            Item accepted = null;
            bool cleared = false;
            form.Accept += (s, e) => accepted = e.Item;
            form.Clear += (s, e) => cleared = true;
            form.Show();
            Application.DoEvents();

            Get<UButton>(form, "btnAdd").PerformClick();
            Assert.Null(accepted);
            Assert.Equal("Please select an item.", UIUtil.Instance.Message);

            PickItem(form, 2);
            Assert.Equal("Weapon 3", Get<UTextBox>(form, "txtItemName").Text);
            Assert.False(Get<UNumberField>(form, "nTime").Enabled);
            Get<UComboBox>(form, "cbTimeType").SelectedIndex = 0;
            Assert.True(Get<UNumberField>(form, "nTime").Enabled);
            Get<UNumberField>(form, "nTime").Value = 60;
            Get<UNumberField>(form, "nCount").Value = 2;
            Get<UButton>(form, "btnAdd").PerformClick();
            Assert.Equal(10003, accepted.itemNo);
            Assert.Equal("Weapon 3", accepted.itemName);
            Assert.Equal(1, accepted.timeType);
            Assert.Equal(60, accepted.time);
            Assert.Equal(2, accepted.count);

            Button clear = Get<UButton>(form, "btnClose");
            Assert.Equal("CLEAR", clear.Text);
            clear.PerformClick();
            Assert.True(cleared);
            form.Close();
        }

        [Fact]
        public void FrmFindGuild_FiltersAndDoubleClickReturnsRow()
        {
            var form = new FrmFindGuild();
            form.Bind(GameData.Instance.GetGuilds());
            form.Show();
            DataGridView grid = Get<UCommonList>(form, "uGuildList").GridView;
            Assert.Equal(ColorTranslator.FromHtml("#EEF3F8"), form.BackColor);

            Get<UTextBox>(form, "txtSearchText").Text = "dragon";
            Get<UButton>(form, "btnSearch").PerformClick();
            Assert.Equal(2, grid.Rows.Count);

            Get<UComboBox>(form, "cbSearchType").SelectedIndex = 1;
            Get<UTextBox>(form, "txtSearchText").Text = "arin";
            Get<UButton>(form, "btnSearch").PerformClick();
            Assert.Equal(2, grid.Rows.Count);

            // Wildcards typed by the user are literal.
            Get<UComboBox>(form, "cbSearchType").SelectedIndex = 0;
            Get<UTextBox>(form, "txtSearchText").Text = "100%";
            Get<UButton>(form, "btnSearch").PerformClick();
            Assert.Equal(1, grid.Rows.Count);
            Get<UTextBox>(form, "txtSearchText").Text = "%";
            Get<UButton>(form, "btnSearch").PerformClick();
            Assert.Equal(1, grid.Rows.Count);

            Call(form, "GridView_CellDoubleClick", grid, new DataGridViewCellEventArgs(1, 0));
            Assert.Equal("100% Fun", form.SelectedRow["GuildName"]);
            Assert.Equal(DialogResult.OK, form.DialogResult);
        }

        [Fact]
        public void FrmCouponCheck_ShowsRowsOrNoDataLabel()
        {
            var form = new FrmCouponCheck();
            form.SetData(GameData.Instance.GetCoupons(3));
            form.Show();
            UDataView view = Get<UDataView>(form, "uCouponView");
            Assert.True(view.Visible);
            Assert.Equal(3, view.Rows.Count);
            Assert.Equal(12, view.Columns.Count);
            Assert.Equal("f_TakeDate", view.Columns[7].DataPropertyName);
            Assert.Equal(Color.FromArgb(70, 130, 180).ToArgb(), form.Icon.ToBitmap().GetPixel(1, 1).ToArgb());
            form.Close();

            var empty = new FrmCouponCheck();
            empty.SetData(GameData.Instance.GetCoupons(0));
            empty.Show();
            Assert.False(Get<UDataView>(empty, "uCouponView").Visible);
            Assert.True(Get<Label>(empty, "label1").Visible);
            empty.Close();
        }

        static string[] Shown(UPaging paging)
        {
            var shown = new System.Collections.Generic.List<string>();
            for (int i = 1; i <= 5; i++)
            {
                Control l = paging.Controls["lblPage" + i];
                if (l.Visible)
                    shown.Add(l.Font.Bold ? "[" + l.Text + "]" : l.Text);
            }
            return shown.ToArray();
        }

        [Fact]
        public void UPaging_BlocksOfFivePagesAtTheEdges()
        {
            var form = new Form();
            var paging = new UPaging();
            form.Controls.Add(paging);
            form.Show();
            var pages = new System.Collections.Generic.List<int>();
            paging.PageChange += (s, e) => pages.Add(e.page);
            paging.TotalCount = 123;
            paging.CPage = 1;
            paging.SetPagingText();
            Assert.Equal(new[] { "[1]", "2", "3", "4", "5" }, Shown(paging));

            Click(paging.Controls["lblPrev"]);
            Assert.Equal(new[] { "[1]", "2", "3", "4", "5" }, Shown(paging));
            Click(paging.Controls["lblNext"]);
            Assert.Equal(new[] { "[6]", "7", "8", "9", "10" }, Shown(paging));
            Click(paging.Controls["lblPage3"]);
            Assert.Equal(new[] { "6", "7", "[8]", "9", "10" }, Shown(paging));
            Click(paging.Controls["lblNext"]);
            Assert.Equal(new[] { "[11]", "12", "13" }, Shown(paging));
            Click(paging.Controls["lblNext"]);
            Assert.Equal(new[] { "11", "12", "[13]" }, Shown(paging));
            Click(paging.Controls["lblFirst"]);
            Click(paging.Controls["lblEnd"]);
            Assert.Equal(new[] { "11", "12", "[13]" }, Shown(paging));
            Click(paging.Controls["lblPrev"]);
            Assert.Equal(new[] { "[6]", "7", "8", "9", "10" }, Shown(paging));
            Assert.Equal(new[] { 1, 6, 8, 11, 13, 1, 13, 6 }, pages.ToArray());

            // Up to five pages: no arrows; one page: nothing.
            paging.TotalCount = 50;
            paging.CPage = 5;
            paging.SetPagingText();
            Assert.False(paging.Controls["lblNext"].Visible);
            Assert.Equal(new[] { "1", "2", "3", "4", "[5]" }, Shown(paging));
            paging.TotalCount = 10;
            paging.SetPagingText();
            foreach (Control c in paging.Controls)
                Assert.False(c.Visible);
            form.Close();
        }

        [Fact]
        public void UControls_StyledFromUIConfig()
        {
            var form = new Form();
            var button = new UButton();
            var check = new UCheckBox();
            var combo = new UComboBox();
            var text = new UTextBox();
            var number = new UNumberField();
            var tabs = new UTabControl();
            tabs.TabPages.Add(new TabPage("One"));
            var box = new UGroupBox();
            form.Controls.AddRange(new Control[] { button, check, combo, text, number, tabs, box });
            form.Show();

            Assert.Equal(ColorTranslator.FromHtml("#DCE6F0"), button.BackColor);
            Assert.Equal(FlatStyle.Flat, button.FlatStyle);
            Assert.Equal(Color.SteelBlue, button.FlatAppearance.BorderColor);
            Assert.Equal(FlatStyle.Flat, check.FlatStyle);
            Assert.Equal(ComboBoxStyle.DropDownList, combo.DropDownStyle);
            Assert.Equal(BorderStyle.FixedSingle, text.BorderStyle);
            Assert.Equal(ColorTranslator.FromHtml("#FFFFF0"), number.BackColor);
            Assert.Equal(Color.LightSteelBlue, tabs.SelectedBackColor);
            Assert.Equal(RennoFen.UI.Controls.BoxStyle.RectangleRounded, box.Style);
            form.Close();

            // Outside a run the controls keep the standard look.
            Util.Instance.IsRun = false;
            try
            {
                Assert.Equal(FlatStyle.Standard, new UCheckBox().FlatStyle);
                Assert.Equal(BorderStyle.Fixed3D, new UTextBox().BorderStyle);
            }
            finally
            {
                Util.Instance.IsRun = true;
            }
        }
    }
}
