// Stand-in for the game server's data: small in-memory tables with the columns the GM forms read
// (item master and groups, common codes, default item info, cash shop, guilds, coupons, gacha
// groups) and one drawn cash-item icon sheet.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace RennoFen.GMTool.GmClientCommon
{
    public class GameData
    {
        private static GameData instance;

        public static GameData Instance
        {
            get
            {
                if (instance == null)
                    instance = new GameData();
                return instance;
            }
        }

        private static readonly string[] groupNames = { "Weapon", "Armor", "Consumable" };

        /// <summary>Item groups: groupno, groupname.</summary>
        public DataTable GetItemGroups()
        {
            DataTable dt = new DataTable("ITEMGROUP");
            dt.Columns.Add("groupno", typeof(int));
            dt.Columns.Add("groupname", typeof(string));
            for (int i = 0; i < groupNames.Length; i++)
                dt.Rows.Add(i + 1, groupNames[i]);
            return dt;
        }

        /// <summary>Item master, 21 items a group.</summary>
        public DataTable GetItemMaster()
        {
            DataTable dt = new DataTable("ITEMMASTER");
            dt.Columns.Add("itemno", typeof(int));
            dt.Columns.Add("namestring", typeof(string));
            dt.Columns.Add("groupno", typeof(int));
            dt.Columns.Add("type", typeof(int));
            dt.Columns.Add("gender", typeof(int));
            dt.Columns.Add("levellimit", typeof(int));
            dt.Columns.Add("classlimit", typeof(long));
            for (int a = 1; a <= 10; a++)
                dt.Columns.Add("Abil" + a.ToString("00"), typeof(int));
            for (int g = 0; g < groupNames.Length; g++)
            {
                for (int i = 1; i <= 21; i++)
                {
                    DataRow dr = dt.NewRow();
                    dr["itemno"] = (g + 1) * 10000 + i;
                    dr["namestring"] = groupNames[g] + " " + i;
                    dr["groupno"] = g + 1;
                    dr["type"] = g + 1;
                    dr["gender"] = i % 3;
                    dr["levellimit"] = i * 5;
                    dr["classlimit"] = (1L << (i % 8)) - 1;
                    for (int a = 1; a <= 10; a++)
                        dr["Abil" + a.ToString("00")] = a <= 3 ? i * a : 0;
                    dt.Rows.Add(dr);
                }
            }
            return dt;
        }

        /// <summary>Default item info (itemno, namestring) in the main data set.</summary>
        public DataTable GetDefaultItemInfo()
        {
            DataSet ds = new DataSet("DSMain");
            DataTable dt = GetItemMaster().DefaultView.ToTable("DEFAULT_ITEM_INFO", false, "itemno", "namestring");
            ds.Tables.Add(dt);
            return dt;
        }

        /// <summary>Common code tables by group name: Code, Name.</summary>
        public Dictionary<string, DataTable> GetCommonCodes()
        {
            Dictionary<string, DataTable> codes = new Dictionary<string, DataTable>();
            codes["COMMON_TIMETYPE"] = Codes("COMMON_TIMETYPE", "Period (min)", "Count", "Unlimited");
            codes["CASHITEM_TIMETYPE"] = Codes("CASHITEM_TIMETYPE", "Period (day)", "Count", "Unlimited");
            codes["CASHITEM_STATUS"] = Codes("CASHITEM_STATUS", "On sale", "Hidden", "Sold out");
            codes["CASHITEM_SALETYPE"] = Codes("CASHITEM_SALETYPE", "Normal", "Gift only", "Package");
            return codes;
        }

        private static DataTable Codes(string name, params string[] names)
        {
            DataTable dt = new DataTable(name);
            dt.Columns.Add("Code", typeof(int));
            dt.Columns.Add("Name", typeof(string));
            for (int i = 0; i < names.Length; i++)
                dt.Rows.Add(i + 1, names[i]);
            return dt;
        }

        /// <summary>Cash-item icon sheets by name: one sheet of 7 x 7 cells of 70 pixels.</summary>
        public Dictionary<string, Image> GetCashItemIconSheets()
        {
            Dictionary<string, Image> sheets = new Dictionary<string, Image>();
            sheets["cashicon01"] = DrawSheet();
            return sheets;
        }

        private static Bitmap DrawSheet()
        {
            Bitmap bmp = new Bitmap(490, 490);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font font = new Font(FontFamily.GenericSansSerif, 16f, FontStyle.Bold))
            using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                for (int y = 0; y < 7; y++)
                {
                    for (int x = 0; x < 7; x++)
                    {
                        Rectangle cell = new Rectangle(x * 70, y * 70, 70, 70);
                        using (Brush b = new SolidBrush(Color.FromArgb(80 + x * 25, 90 + y * 20, 200 - x * 15)))
                            g.FillRectangle(b, cell);
                        g.DrawRectangle(Pens.White, cell.X + 4, cell.Y + 4, 61, 61);
                        g.DrawString((y * 7 + x + 1).ToString(), font, Brushes.White, cell, sf);
                    }
                }
            }
            return bmp;
        }

        /// <summary>Cash shop categories: Idx, Name, Step (0 main, 1 sub), ParentIdx, Rank.</summary>
        public DataTable GetCashItemCategories()
        {
            DataTable dt = new DataTable("CASHITEM_CATEGORY");
            dt.Columns.Add("Idx", typeof(int));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Step", typeof(int));
            dt.Columns.Add("ParentIdx", typeof(int));
            dt.Columns.Add("Rank", typeof(int));
            dt.Rows.Add(1, "Equipment", 0, 0, 1);
            dt.Rows.Add(2, "Supplies", 0, 0, 2);
            dt.Rows.Add(11, "Weapons", 1, 1, 1);
            dt.Rows.Add(12, "Armors", 1, 1, 2);
            dt.Rows.Add(21, "Potions", 1, 2, 1);
            dt.Rows.Add(22, "Boxes", 1, 2, 2);
            return dt;
        }

        /// <summary>Cash item display types: Idx, Memo.</summary>
        public DataTable GetCashItemDisplayTypes()
        {
            DataTable dt = new DataTable("CASHITEM_DISPLAYTYPE");
            dt.Columns.Add("Idx", typeof(int));
            dt.Columns.Add("Memo", typeof(string));
            dt.Rows.Add(1, "Normal");
            dt.Rows.Add(2, "New");
            dt.Rows.Add(3, "Hot");
            return dt;
        }

        /// <summary>
        /// Cash shop: CASHITEM with its CASHITEM_REF and CASHITEM_PRICE child tables, related by
        /// CASHITEM.Idx = CashItemIdx. Holds one saved cash item.
        /// </summary>
        public DataSet GetCashShop()
        {
            DataSet ds = new DataSet("CASHSHOP");
            DataTable ci = ds.Tables.Add("CASHITEM");
            ci.Columns.Add("Idx", typeof(int));
            ci.Columns.Add("CashItemCategoryIdx", typeof(int));
            ci.Columns.Add("CashItemDisplayTypeIdx", typeof(int));
            ci.Columns.Add("DisplayRank", typeof(int));
            ci.Columns.Add("ItemName", typeof(string));
            ci.Columns.Add("Status", typeof(byte));
            ci.Columns.Add("Description", typeof(string));
            ci.Columns.Add("SaleType", typeof(byte));
            ci.Columns.Add("SaleStartDate", typeof(DateTime));
            ci.Columns.Add("SaleEndDate", typeof(DateTime));
            ci.Columns.Add("Mileage", typeof(int));
            ci.Columns.Add("IconPath", typeof(string));
            ci.Columns.Add("U", typeof(byte));
            ci.Columns.Add("V", typeof(byte));
            ci.Columns.Add("UVIndex", typeof(short));
            ci.Columns.Add("RegDate", typeof(DateTime));
            ci.Columns.Add("RegIP", typeof(string));

            DataTable rf = ds.Tables.Add("CASHITEM_REF");
            rf.Columns.Add("Idx", typeof(int));
            rf.Columns.Add("CashItemIdx", typeof(int));
            rf.Columns.Add("ItemNo", typeof(int));
            rf.Columns.Add("ItemName", typeof(string));
            rf.Columns.Add("ItemCount", typeof(int));

            DataTable pr = ds.Tables.Add("CASHITEM_PRICE");
            pr.Columns.Add("Idx", typeof(int));
            pr.Columns.Add("CashItemIdx", typeof(int));
            pr.Columns.Add("TimeType", typeof(byte));
            pr.Columns.Add("ItemUseTime", typeof(short));
            pr.Columns.Add("Cash", typeof(int));
            pr.Columns.Add("IsDiscount", typeof(bool));
            pr.Columns.Add("DiscountCash", typeof(int));
            pr.Columns.Add("ExtendCash", typeof(int));
            pr.Columns.Add("DiscountExtendCash", typeof(int));
            pr.Columns.Add("IsExtendDiscount", typeof(bool));
            pr.Columns.Add("IsOnlyMileage", typeof(bool));

            ds.Relations.Add("CASHITEM_REF", ci.Columns["Idx"], rf.Columns["CashItemIdx"], false);
            ds.Relations.Add("CASHITEM_PRICE", ci.Columns["Idx"], pr.Columns["CashItemIdx"], false);

            ci.Rows.Add(1, 11, 1, 1, "Sword Pack", (byte)1, "Starter weapon", (byte)1, DBNull.Value, DBNull.Value, 10,
                "../Data/6_UI/icon/cash/cashicon01.tga", (byte)7, (byte)7, (short)9, new DateTime(2020, 1, 1), "127.0.0.1");
            rf.Rows.Add(1, 1, 10001, "Weapon 1", 1);
            pr.Rows.Add(1, 1, (byte)1, (short)7, 100, false, 0, 90, 0, false, false);
            pr.Rows.Add(2, 1, (byte)1, (short)30, 300, true, 10, 250, 0, false, false);
            ds.AcceptChanges();
            return ds;
        }

        /// <summary>Guilds: GuildGUID, GuildName, Name (master), Level, MemberCount.</summary>
        public DataTable GetGuilds()
        {
            DataTable dt = new DataTable("GUILD");
            dt.Columns.Add("GuildGUID", typeof(Guid));
            dt.Columns.Add("GuildName", typeof(string));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Level", typeof(int));
            dt.Columns.Add("MemberCount", typeof(int));
            string[][] guilds = {
                new[] { "Red Dragons", "Arin" }, new[] { "Blue Moon", "Bora" }, new[] { "Dragon Riders", "Cheol" },
                new[] { "Night Owls", "Dami" }, new[] { "Moonlight", "Arin2" }, new[] { "100% Fun", "Eun" } };
            for (int i = 0; i < guilds.Length; i++)
                dt.Rows.Add(new Guid(i + 1, 0, 0, new byte[8]), guilds[i][0], guilds[i][1], 10 - i, 5 + i * 3);
            return dt;
        }

        /// <summary>Coupon redemptions with the f_ columns; count rows.</summary>
        public DataTable GetCoupons(int count)
        {
            DataTable dt = new DataTable("COUPON");
            foreach (string c in new[] { "f_EventKey", "f_RewardKey" })
                dt.Columns.Add(c, typeof(int));
            foreach (string c in new[] { "f_OwnerMemberGUID", "f_OwnerCharacterGUID", "f_TakerMemberGUID", "f_TakerCharacterGUID" })
                dt.Columns.Add(c, typeof(Guid));
            dt.Columns.Add("f_CreateDate", typeof(DateTime));
            dt.Columns.Add("f_TakeDate", typeof(DateTime));
            for (int r = 1; r <= 4; r++)
                dt.Columns.Add("f_RewardGUID" + r, typeof(Guid));
            for (int i = 1; i <= count; i++)
            {
                dt.Rows.Add(100 + i, 7, new Guid(i, 1, 0, new byte[8]), new Guid(i, 2, 0, new byte[8]),
                    new Guid(i, 3, 0, new byte[8]), new Guid(i, 4, 0, new byte[8]),
                    new DateTime(2020, 1, i), new DateTime(2020, 2, i),
                    new Guid(i, 5, 1, new byte[8]), new Guid(i, 5, 2, new byte[8]), Guid.Empty, Guid.Empty);
            }
            return dt;
        }

        /// <summary>Gacha groups: Idx, Title, UVIndex, IconPath, Description.</summary>
        public DataTable GetGachaGroups()
        {
            DataTable dt = new DataTable("GACHA_GROUP");
            dt.Columns.Add("Idx", typeof(int));
            dt.Columns.Add("Title", typeof(string));
            dt.Columns.Add("UVIndex", typeof(short));
            dt.Columns.Add("IconPath", typeof(string));
            dt.Columns.Add("Description", typeof(string));
            dt.Rows.Add(1, "Lucky Box", (short)15, "../Data/6_UI/icon/cash/cashicon01.tga", "One of three weapons");
            return dt;
        }

        /// <summary>Gacha group members: Idx, GroupIdx, ItemNo.</summary>
        public DataTable GetGachaGroupItems()
        {
            DataTable dt = new DataTable("GACHA_GROUP_ITEM");
            dt.Columns.Add("Idx", typeof(int));
            dt.Columns.Add("GroupIdx", typeof(int));
            dt.Columns.Add("ItemNo", typeof(int));
            dt.Rows.Add(1, 1, 10001);
            dt.Rows.Add(2, 1, 10002);
            dt.Rows.Add(3, 1, 10003);
            return dt;
        }
    }
}
