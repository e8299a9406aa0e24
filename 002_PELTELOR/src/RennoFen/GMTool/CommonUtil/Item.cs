using System;
using System.Collections.Generic;
using System.Data;

namespace RennoFen.GMTool.CommonUtil
{
    /// <summary>
    /// An item chosen for a GM action: the item master values with time type, time and count.
    /// </summary>
    public class Item
    {
        public int itemNo;
        public string itemName;
        public int itemType;
        public int gender;
        public int levelLimit;
        public long classLimit;
        public int abil01;
        public int abil02;
        public int abil03;
        public int abil04;
        public int abil05;
        public int abil06;
        public int abil07;
        public int abil08;
        public int abil09;
        public int abil10;
        public byte timeType;
        public int time;
        public int count;
    }

    /// <summary>
    /// A cash shop item: a CASHITEM row with its CASHITEM_REF and CASHITEM_PRICE child rows.
    /// </summary>
    public class CashItem
    {
        private DataRow data;

        public CashItem()
        {
        }

        public CashItem(DataRow data)
        {
            this.data = data;
        }

        public DataRow Data { get { return data; } }

        public int Idx { get { return Convert.ToInt32(data["Idx"]); } }
        public int CashItemCategoryIdx { get { return Convert.ToInt32(data["CashItemCategoryIdx"]); } }
        public int CashitemDisplayTypeIdx { get { return Convert.ToInt32(data["CashItemDisplayTypeIdx"]); } }
        public string ItemName { get { return data["ItemName"].ToString(); } }
        public int Status { get { return Convert.ToInt32(data["Status"]); } }
        public string Description { get { return data["Description"].ToString(); } }
        public int SaleType { get { return Convert.ToInt32(data["SaleType"]); } }
        public int Mileage { get { return Convert.ToInt32(data["Mileage"]); } }
        public string IconPath { get { return data["IconPath"].ToString(); } }
        public short UVIndex { get { return Convert.ToInt16(data["UVIndex"]); } }

        public List<CashItemRef> Refs
        {
            get
            {
                List<CashItemRef> refs = new List<CashItemRef>();
                foreach (DataRow dr in data.GetChildRows("CASHITEM_REF"))
                    refs.Add(new CashItemRef(dr));
                return refs;
            }
        }

        public List<CashItemPrice> Prices
        {
            get
            {
                List<CashItemPrice> prices = new List<CashItemPrice>();
                foreach (DataRow dr in data.GetChildRows("CASHITEM_PRICE"))
                    prices.Add(new CashItemPrice(dr));
                return prices;
            }
        }
    }

    /// <summary>
    /// A game item in a cash item: a CASHITEM_REF row.
    /// </summary>
    public class CashItemRef
    {
        private DataRow data;

        public CashItemRef(DataRow data)
        {
            this.data = data;
        }

        public DataRow Data { get { return data; } }

        public int Idx { get { return Convert.ToInt32(data["Idx"]); } }
        public int CashItemIdx { get { return Convert.ToInt32(data["CashItemIdx"]); } }
        public int ItemNo { get { return Convert.ToInt32(data["ItemNo"]); } }
        public string ItemName { get { return data["ItemName"].ToString(); } }
        public int ItemCount { get { return Convert.ToInt32(data["ItemCount"]); } }
    }

    /// <summary>
    /// A price of a cash item: a CASHITEM_PRICE row.
    /// </summary>
    public class CashItemPrice
    {
        private DataRow data;

        public CashItemPrice(DataRow data)
        {
            this.data = data;
        }

        public DataRow Data { get { return data; } }

        public int Idx { get { return Convert.ToInt32(data["Idx"]); } }
        public int CashItemIdx { get { return Convert.ToInt32(data["CashItemIdx"]); } }
        public byte TimeType { get { return Convert.ToByte(data["TimeType"]); } }
        public short ItemUseTime { get { return Convert.ToInt16(data["ItemUseTime"]); } }
        public int Cash { get { return Convert.ToInt32(data["Cash"]); } }
        public bool IsDiscount { get { return Convert.ToBoolean(data["IsDiscount"]); } }
        public int DiscountCash { get { return Convert.ToInt32(data["DiscountCash"]); } }
        public int ExtendCash { get { return Convert.ToInt32(data["ExtendCash"]); } }
        public int DiscountExtendCash { get { return Convert.ToInt32(data["DiscountExtendCash"]); } }
        public bool IsExtendDiscount { get { return Convert.ToBoolean(data["IsExtendDiscount"]); } }
        public bool IsOnlyMileage { get { return Convert.ToBoolean(data["IsOnlyMileage"]); } }
    }
}
