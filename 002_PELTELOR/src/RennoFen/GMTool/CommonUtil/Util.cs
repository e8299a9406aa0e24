using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using RennoFen.GMTool.GmClientCommon;

namespace RennoFen.GMTool.CommonUtil
{
    /// <summary>
    /// Tool-wide state and helpers.
    /// </summary>
    public class Util
    {
        private static Util instance;

        public static Util Instance
        {
            get
            {
                if (instance == null)
                    instance = new Util();
                return instance;
            }
        }

        private bool isRun = false;
        private Dictionary<string, Image> cashItemImages;

        /// <summary>
        /// True while the tool runs (the interface settings are loaded); false in the designer.
        /// </summary>
        public bool IsRun
        {
            get { return isRun; }
            set { isRun = value; }
        }

        /// <summary>
        /// Cash-item icon sheets by name, read from the server once.
        /// </summary>
        public Dictionary<string, Image> CashItemImages
        {
            get
            {
                if (cashItemImages == null)
                    cashItemImages = GameData.Instance.GetCashItemIconSheets();
                return cashItemImages;
            }
        }

        /// <summary>
        /// Shows a number in a control: a number field takes it as its value, any other control as
        /// its text.
        /// </summary>
        public void ControlBindData(Control ctl, int value)
        {
            if (ctl is RennoFen.UI.Controls.UNumberField)
                (ctl as RennoFen.UI.Controls.UNumberField).Value = value;
            else
                ctl.Text = value.ToString();
        }

        /// <summary>
        /// Name of a cash-item time type code, or an empty string for an unknown code.
        /// </summary>
        public string getTimeTypeString(int timeType)
        {
            foreach (DataRow dr in DataUtil.Instance.CommonDatas["CASHITEM_TIMETYPE"].Rows)
            {
                if (Convert.ToInt32(dr["Code"]) == timeType)
                    return dr["Name"].ToString();
            }
            return string.Empty;
        }
    }
}
