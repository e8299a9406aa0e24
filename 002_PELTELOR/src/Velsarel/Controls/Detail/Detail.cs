/*
 * Public detail page for one info record. DataBindTop fills the title, origin and post date from
 * the record. DataBindDeatail shows one detail section per page, with that section's pictures
 * placed above its text. Both read InfoID through GetInfoId, and InitSkin must find the skin
 * literals and the pager before either runs.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Velsarel.Bill;
using Job007.Common;
using Model = Velsarel.Model;

namespace Velsarel.Controls.Detail
{
    public class Detail : SkinnedJobWebControl
    {
        private string skinFileName = "Detail/Detail.ascx";

        Bill.DetailBill DetailBill = new Bill.DetailBill();
        Bill.CategoryBill CategoryBill = new Bill.CategoryBill();

        private Literal Literal_Title;
        private Literal Literal_Origin;
        private Literal literal_time;
        private Literal literal_Detail;

        TongZhuang.Bill.Pager Pagers;

        public Detail()
        {
            if (SkinFileName == null)
                SkinFileName = skinFileName;
        }
        protected override void InitSkin(Control skin)
        {
            Literal_Title = (Literal)skin.FindControl("Literal_Title");
            Literal_Origin = (Literal)skin.FindControl("Literal_Origin");
            literal_time = (Literal)skin.FindControl("literal_time");
            literal_Detail = (Literal)skin.FindControl("literal_Detail");
            Pagers = (TongZhuang.Bill.Pager)skin.FindControl("Pagers");

            this.DataBindTop();
            this.DataBindDeatail();
        }
        private void DataBindTop()
        {
           // The table name is resolved from the parentid query value and the row is fetched by
           // ID. A bad InfoID becomes ID=0.
           Model.Table_InfoModel Table_InfoModel = DetailBill.GetObjByID(CategoryBill.GetTableNameByParentId(WebContext.GetQueryString("parentid", true), 1), "*", "ID=" + GetInfoId());
           Literal_Title.Text = Table_InfoModel.Title;
           Literal_Origin.Text = Table_InfoModel.Origin;
           // Only the date part is shown, in the server culture's short date format.
           literal_time.Text = Table_InfoModel.PostDate.ToShortDateString();
        }
        private void DataBindDeatail()
        {
            // A page size of 1 makes each pager page a single detail row, so page 3 shows the
            // third row by PostDate.
            Pagers.PageSize = 1;

            int RecordCount = 0;
            // Page is applied only when it is present and parses as an integer. Otherwise the
            // pager keeps its own PageIndex.
            if (WebContext.GetQueryString("Page", true) != "")
            {
                int page;
                if (int.TryParse(WebContext.GetQueryString("Page", true), out page))
                    Pagers.PageIndex = page;
            }

            // RecordCount is passed by ref and then handed to the pager, so it can offer a link
            // for every row.
            DataTable dt = new Bill.ListBill().ListReturnTable("Table_InfoDetail", "InfoID=" + GetInfoId(), Pagers.PageIndex, Pagers.PageSize, "PostDate asc", ref RecordCount); //显示所有,无论属性如何
            Pagers.RecordCount = RecordCount;
            if (dt.Rows.Count > 0)
            {
                // The first row's DetailId selects its pictures, and their HTML goes before the
                // row's detail text. With no row, the literal is left unchanged.
                literal_Detail.Text = GetImageListHtml(dt.Rows[0]["DetailId"].ToString())+dt.Rows[0]["detail"].ToString();
            }
        }


        private static string GetInfoId()
        {
            int id;
            return int.TryParse(WebContext.GetQueryString("InfoID", true), out id) ? id.ToString() : "0";
        }

        private string GetImageListHtml(string detailId)
        {

            // An empty id returns an empty string without running a query.
            if (detailId == "")
                return "";

            string html = "";

            // Selects the pictures whose Infoid equals the detail id. The table is disposed on
            // both return paths.
            DataTable dt = DetailBill.GetDataTableByID("View_TableInfoPicture", "*", "Infoid=" + detailId);
            if (dt.Rows.Count <= 0)
            {
                dt.Dispose();
                return "";
            }
            html += "<div align='center'>";
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                html += string.Format("<table border=0><tr><td><img src=\"http://{3}{0}\" width='400px' style=\"border: #ccc 1px solid;padding:8px; background:#ffffff\" /></td></tr><tr><td align=center>{1}</td></tr></table><br>",
                       (dt.Rows[i]["PictureType"].ToString() == "1" ? dt.Rows[i]["SmallPictureUrl"].ToString() : dt.Rows[i]["PictureUrl"].ToString()),
                        dt.Rows[i]["PictureTitle"].ToString(), Globals.GetUploadImageNewPath(), WebContext.GetCurrentFullHost());
            }
            html += "</div>";
            dt.Dispose();
            return html;
        }
    }
}
