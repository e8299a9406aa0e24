using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using RennoFen.GMTool.BaseData;
using RennoFen.GMTool.CommonUtil;
using RennoFen.GMTool.Controls;
using RennoFen.GMTool.GmClientCommon;

namespace Example
{
    /// <summary>The GM tool family: its styled controls, a pager and its forms on the stand-in game data.</summary>
    static class GMToolTab
    {
        public static TabPage Create()
        {
            Util.Instance.IsRun = true;

            var page = new TabPage("GMTool");
            var result = new ULabel { Location = new Point(10, 290), Size = new Size(330, 60), Name = "result" };
            var shop = GameData.Instance.GetCashShop();
            var cashItems = shop.Tables["CASHITEM"];
            var shopGrid = new DataGridView { Location = new Point(10, 360), Size = new Size(330, 130), DataSource = cashItems, ReadOnly = true, RowHeadersVisible = false, AllowUserToAddRows = false };
            var counts = new ULabel { Location = new Point(10, 495), Size = new Size(330, 20) };
            Action showCounts = () => counts.Text = string.Format("CASHITEM {0}, REF {1}, PRICE {2}", cashItems.Rows.Count,
                shop.Tables["CASHITEM_REF"].Select("", "", DataViewRowState.CurrentRows).Length,
                shop.Tables["CASHITEM_PRICE"].Select("", "", DataViewRowState.CurrentRows).Length);
            showCounts();

            var categories = GameData.Instance.GetCashItemCategories();
            var displayTypes = GameData.Instance.GetCashItemDisplayTypes();
            var gachaGroups = GameData.Instance.GetGachaGroups();
            var gachaItems = GameData.Instance.GetGachaGroupItems();
            FrmItemSearch itemSearch = null;
            Action<FrmGachaCashItem> showGacha = frm =>
            {
                if (frm.ShowDialog() == DialogResult.OK)
                    result.Text = string.Format("Gacha '{0}' icon {1}#{2}, {3} items", frm.gachaCashItemGroup.Title,
                        frm.gachaCashItemGroup.IconPath, frm.gachaCashItemGroup.UVIndex, frm.dtItem.Select().Length);
            };

            var buttons = new (string, Action)[]
            {
                ("Cash item: add", () =>
                {
                    var frm = new FrmCashItem(categories, ref cashItems, displayTypes);
                    frm.setInitData(1, 11);
                    frm.ShowDialog();
                    showCounts();
                }),
                ("Cash item: modify", () =>
                {
                    var frm = new FrmCashItem(categories, ref cashItems, displayTypes);
                    frm.SetItemInfo(new CashItem(cashItems.Rows[0]));
                    frm.ShowDialog();
                    showCounts();
                }),
                ("Gacha group: new", () =>
                {
                    var frm = new FrmGachaCashItem();
                    frm.ClearInfo();
                    showGacha(frm);
                }),
                ("Gacha group: modify", () =>
                {
                    var frm = new FrmGachaCashItem();
                    var g = gachaGroups.Rows[0];
                    frm.SetInfo(new GachaCashItemGroup((short)g["UVIndex"], (string)g["IconPath"], (string)g["Title"], (string)g["Description"]),
                        gachaItems.Select("GroupIdx = 1"));
                    showGacha(frm);
                }),
                ("Item search", () =>
                {
                    if (itemSearch == null || itemSearch.IsDisposed)
                    {
                        itemSearch = new FrmItemSearch(true, true, true);
                        itemSearch.Accept += (s, e) => result.Text = string.Format("Item {0} '{1}', time type {2}, time {3}, count {4}",
                            e.Item.itemNo, e.Item.itemName, e.Item.timeType, e.Item.time, e.Item.count);
                        itemSearch.Clear += (s, e) => result.Text = "(cleared)";
                    }
                    itemSearch.Show();
                }),
                ("Find guild", () =>
                {
                    var frm = new FrmFindGuild();
                    frm.Bind(GameData.Instance.GetGuilds());
                    result.Text = frm.ShowDialog() == DialogResult.OK
                        ? "Guild: " + frm.SelectedRow["GuildName"] + " (" + frm.SelectedRow["Name"] + ")" : "No guild";
                }),
                ("Coupons", () => { var frm = new FrmCouponCheck(); frm.SetData(GameData.Instance.GetCoupons(5)); frm.ShowDialog(); }),
                ("Coupons: none", () => { var frm = new FrmCouponCheck(); frm.SetData(GameData.Instance.GetCoupons(0)); frm.ShowDialog(); }),
            };
            for (int i = 0; i < buttons.Length; i++)
            {
                var action = buttons[i].Item2;
                var b = new UButton { Text = buttons[i].Item1, Location = new Point(10 + (i % 2) * 165, 10 + (i / 2) * 32), Size = new Size(160, 26) };
                b.Click += (s, e) => action();
                page.Controls.Add(b);
            }
            var msg = new ULabel { Location = new Point(10, 160), Size = new Size(330, 20) };
            UIUtil.Instance.MessageChanged += (s, e) => { msg.Text = UIUtil.Instance.Message; msg.ForeColor = UIUtil.Instance.MessageColor; };
            page.Controls.AddRange(new Control[] { result, shopGrid, counts, msg });

            // The styled controls.
            var box = new UGroupBox { Text = "Controls", Location = new Point(360, 10), Size = new Size(330, 250) };
            var combo = new UComboBox { Location = new Point(15, 60), Width = 140 };
            UIUtil.Instance.commonComboBoxDataSet(combo, DataUtil.Instance.CommonDatas["CASHITEM_SALETYPE"]);
            box.Controls.AddRange(new Control[]
            {
                new ULabel { Text = "Name", Location = new Point(15, 30), AutoSize = true },
                new UTextBox { Text = "GM", Location = new Point(70, 27), Width = 100 },
                new UNumberField { Value = 42, Location = new Point(180, 27), Width = 60 },
                combo,
                new UDateTimePicker { Location = new Point(165, 60), Width = 150, Format = DateTimePickerFormat.Short },
                new UCheckBox { Text = "Check", Location = new Point(15, 95), Checked = true },
                new URadioButton { Text = "One", Location = new Point(120, 95), Checked = true },
                new URadioButton { Text = "Two", Location = new Point(210, 95) },
                new UButton { Text = "Button", Location = new Point(15, 130), Width = 90 },
            });
            var tabs = new UTabControl { Location = new Point(15, 165), Size = new Size(300, 75) };
            tabs.TabPages.Add(new TabPage("First") { BackColor = Color.White });
            tabs.TabPages.Add(new TabPage("Second") { BackColor = Color.White });
            box.Controls.Add(tabs);

            // Items ten a page.
            var items = AcItemList.Instance.Dt;
            var view = new UDataView { Location = new Point(360, 270), Size = new Size(330, 250) };
            view.AddColumn("No", "itemno", 0);
            view.AddColumn("Name", "namestring", 1);
            view.AddColumn("Level", "levellimit", 2);
            var paging = new UPaging { Location = new Point(360, 525) };
            Action<int> showPage = p =>
            {
                var pageTable = items.Clone();
                for (int r = (p - 1) * 10; r < Math.Min(items.Rows.Count, p * 10); r++)
                    pageTable.ImportRow(items.Rows[r]);
                view.Bind(pageTable);
            };
            paging.PageChange += (s, e) => showPage(e.page);
            paging.TotalCount = items.Rows.Count;
            paging.CPage = 1;
            paging.SetPagingText();
            showPage(1);
            page.Controls.AddRange(new Control[] { box, view, paging });
            return page;
        }
    }
}
