/*
 * Writes a breadcrumb trail in place of the literal's text. It starts with a home link, then the
 * names of the categories along the dot-separated parentid query value after its first segment,
 * and ends with the name of the categoryid category. For example, "0.5.8" drops "0" and writes " >
 * " followed by the name of 5, then " > " followed by the name of 8, then " > " followed by the
 * current name.
 */
using System;
using Velsarel.Bill;
using System.Web.UI;

namespace Velsarel.Controls.Navigation
{
  /// <summary>
  /// 用于显示用户路径的控件
  /// </summary>
  public class PageNavigation : System.Web.UI.WebControls.Literal
  {
    protected override void Render(HtmlTextWriter writer)
    {

      CategoryBill CategoryBill=new CategoryBill();
      string SmallCategoryPath = Job007.Common.WebContext.GetQueryString("parentid",true);
      string CurrentCateogryID = Job007.Common.WebContext.GetQueryString("categoryid",true);
      if(CurrentCateogryID.Trim()!="")
      {
        // Replaces the id with its category name. A blank id stays blank, so the trail still ends
        // in " > ".
        CurrentCateogryID=CategoryBill.GetCategoryName(CurrentCateogryID);
      }
      writer.Write("<a href='../index.shtml'>首页</a>");
      // True only on the first pass, so only the leading segment is dropped without being written.
      bool falgetst=true;
      string strtemp="";
      while(SmallCategoryPath.IndexOf(".")>-1)
      {
        if(falgetst)
        {
          SmallCategoryPath=SmallCategoryPath.Remove(0,SmallCategoryPath.IndexOf(".")+1);
        }
        if(SmallCategoryPath.IndexOf(".")>-1)
        {
          // Takes the next segment, writes its name and cuts it off. When no dot is left, the last
          // segment's name is written right away.
          strtemp=SmallCategoryPath.Substring(0,SmallCategoryPath.IndexOf("."));
          writer.Write(" > "+CategoryBill.GetCategoryName(strtemp));
          SmallCategoryPath=SmallCategoryPath.Remove(0,SmallCategoryPath.IndexOf(".")+1);
          if(SmallCategoryPath.IndexOf(".")<0)
          {
            writer.Write(" > "+CategoryBill.GetCategoryName(SmallCategoryPath));
          }
          falgetst=false;
        }
        else
        {
          // Reached when a later pass starts on text with no dot left.
          writer.Write(" > "+CategoryBill.GetCategoryName(SmallCategoryPath));
        }
      }
      writer.Write(" > " + CurrentCateogryID);
    }
  }
}
