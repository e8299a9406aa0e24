/*
 * Fills an ad skin's labels from values the host sets through write-only properties, and picks an
 * ad slot from a config string held in the skin. InitSkin copies the client id and size into
 * labels, then calls GetSlot. GetSlot scans the text of the LblConfig label, which code never
 * sets, so the slot table lives in the skin markup.
 */
using System.Resources;
using TongZhuang.Bill;
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using Job007.Common;

namespace Velsarel.Controls.Ad
{
    public class GooleAd : SkinnedJobWebControl
    {

        private string skinFileName = "/Ad/GooleAd.ascx";
        private Label LblClientId, LblAdWidth, LblAdHeight, LblConfig, LblAdSlot;
        private string clientId = "";
        private int adWidth = 0;
        private int adHeight = 0;
        private int topCategoryId = 0;
        private int adType = 0;
        public GooleAd()
        {
            if (SkinFileName == null) SkinFileName = skinFileName;
        }

        protected override void InitSkin(Control skin)
        {
            LblClientId = (Label)skin.FindControl("LblClientId");
            LblAdWidth = (Label)skin.FindControl("LblAdWidth");
            LblAdHeight = (Label)skin.FindControl("LblAdHeight");
            LblConfig = (Label)skin.FindControl("LblConfig");
            LblAdSlot=(Label)skin.FindControl("LblAdSlot");
            LblClientId.Text = clientId;
            LblAdHeight.Text = adHeight.ToString();
            LblAdWidth.Text = adWidth.ToString();
            Random ran = new Random();
            // Next(170) yields a value from 0 to 169.
            int topCategoryId = ran.Next(170);
            LblAdSlot.Text = GetSlot(topCategoryId, adType);                   
        }
        /// <summary>
        /// The config text is a list of entries split by '|', each in the form
        /// slot,categoryId,adType. The first entry whose second and third fields equal the
        /// topCategoryId and adType fields returns its slot. For example, "111,5,2|222,7,1" with
        /// fields 7 and 1 gives "222". Entries with fewer than three parts are skipped, and an
        /// empty config or no match gives an empty string.
        /// </summary>
        private string GetSlot(int topCategoryId, int adType)
        {
            if (this.LblConfig.Text == "")
                return "";
            string[] entries = LblConfig.Text.Split('|');
            foreach (string entry in entries)
            {
                string[] fields = entry.Split(',');
                if (fields.Length < 3)
                {
                    continue;
                }
                if (fields[1] == this.topCategoryId.ToString() && fields[2] == this.adType.ToString())
                {
                    return fields[0];
                }
            }
            return "";
        }
        public string ClientId
        {
            set { clientId = value; }
        }
        public int AdWidth
        {
            set { adWidth = value; }
        }
        public int AdHeight
        {
            set { adHeight = value; }
        }
        public int TopCategoryId
        {
            set { topCategoryId = value; }
        }
        public int AdType
        {
            set { adType = value; }
        }

    }
}
