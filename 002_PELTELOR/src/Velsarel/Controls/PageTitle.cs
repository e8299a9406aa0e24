/*
 * Emits the page's title, keywords and description tags as one literal, chosen from the query
 * string while the control is being constructed. A categoryid parameter takes precedence and
 * builds the text from that category's name. Otherwise, a positive integer InfoID loads the detail
 * record and uses its title and text, and with neither the fixed defaults stay. All three values
 * are HTML-encoded on output.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Velsarel.Dbclass;
using Velsarel.Dbclass.Da;
using Velsarel.Bill;
using Job007.Common;
namespace Velsarel.Controls
{
    public class PageTitle:LiteralControl
    {
        private CategoryBill CategoryBill = new CategoryBill();
        public PageTitle()
        {
            String CategoryID = Job007.Common.WebContext.GetQueryString("categoryid", true);
            String InfoId = Job007.Common.WebContext.GetQueryString("InfoID", true);
            string title = "河源农产品交易平台|三农产品贸易信息|三农产品供应|三农产品求购|新闻|禾田";
            string keywords = "河源农产品,河源三农产品贸易";
            string description = "禾田网-河源本地农产品交易平台,为您提供免费发布三农产品信息,河源三农产品供应信息,河源三农产品信息,新闻,商业服务以及农高会,信息免费发布查询";

            if (CategoryID != "")
            {
                string categoryname = CategoryBill.GetCategoryName(CategoryID);
                // Names that already contain "信息" don't get it appended again: a name Abc gets
                // "信息" added to the title and keywords, while a name Abc信息 is used unchanged.
                if (categoryname.IndexOf("信息") > -1)
                {
                    title = "河源" + categoryname + ",河源" + categoryname + "免费发布-禾田网";
                    keywords = "河源" + categoryname;
                }
                else
                {
                    title = "河源" + categoryname + "信息,河源" + categoryname + "免费发布-禾田网";
                    keywords = "河源" + categoryname + "信息";
                }
                description = "禾田网河源" + categoryname + "频道，为您提供最新最快的河源" + categoryname + "，是河源" + categoryname + "免费发布和查询的首选平台";
            }
            else if (InfoId != "" && Job007.Common.WebContext.GetQueryInt("InfoID", 0) > 0)
            {
                string parentid = Job007.Common.WebContext.GetQueryString("parentid", true);
                // Only the part after the last dot of parentid names the category, so "1.5.12"
                // gives "12". With no dot, LastIndexOf returns -1, Remove(0, 0) removes nothing,
                // and the whole value is used.
                string parentname = CategoryBill.GetCategoryName(parentid.Remove(0, parentid.LastIndexOf(".") + 1));
                //分类详细
                Velsarel.Model.DetailModel detail = new Velsarel.Bill.DetailBill().GetObjReturnDetailModel("Table_InfoDetail", "*", " InfoID='" + InfoId.Replace("'", "''") + "'");
                title = detail.Title+" 资料编号：No."+InfoId+"—河源其它"+parentname;
                if (parentname.IndexOf("信息") > -1)
                {
                    keywords = "河源其它" + parentname;
                }
                else
                {
                    keywords = "河源其它" + parentname+"信息";
                }
                // The description is the detail text cut with a limit of 50 and an empty trailing
                // text.
                description = Strings.InterceptString(detail.Detail,"",50);
            }
            this.Text = "<title>" + HttpUtility.HtmlEncode(title) + "</title>\n";
            Text += "<meta content=\"" + HttpUtility.HtmlEncode(keywords) + "\" name=\"keywords\">\n";
            Text += "<meta content=\"" + HttpUtility.HtmlEncode(description) + "\" name=\"description\">\n";
        }
    }
}
