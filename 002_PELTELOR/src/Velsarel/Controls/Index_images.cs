/*
 * Right-side home page strip that binds five random product pictures to repeater_image.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Job007.Common;
using Velsarel.Bill;
using Model = Velsarel.Model;
using Bill = Velsarel.Bill;

namespace Velsarel.Controls 
{
	/// <summary>
    /// 右侧首页小图片
	/// </summary>
    public class Index_images : SkinnedJobWebControl
    {
        private string skinFileName = "Index-images.ascx";
        private Repeater repeater_image;

        public Index_images()
        {
            if (SkinFileName == null)
                SkinFileName = skinFileName;
        }
        protected override void InitSkin(Control skin)
        {
            this.repeater_image = (Repeater)skin.FindControl("repeater_image");
            // Rows must have PicInfo=1 and Auditing=1. Ordering by newid() picks a fresh random
            // five on each load.
            this.repeater_image.DataSource = new Bill.DetailBill().GetDataTableByIDHaveNumber("VIEW_InfoProductPicture", "*", "PicInfo=1 and Auditing=1", "newid()", "5");
            this.repeater_image.DataBind();
        }
    }

}
