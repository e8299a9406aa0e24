/*
 * Shows one page of categories whose Parent matches webcontext.Parent, 12 rows per page, ordered
 * by CategoryID from highest to lowest. The query also returns the total row count, which sets up
 * the pager, and the pager is hidden when that total is 0.
 */
using System;
using TongZhuang.Bill;
using Velsarel.Bill;
using System.Web.UI;
using System.Web.UI.WebControls;
using Controls;   

namespace Velsarel.Controls.Dialogs
{
  /// <summary>
  /// 用于选择产品目录选择是控件
  /// </summary>
  public class SelectInfoCategory : SkinnedJobWebControl
  {
    protected WebControls.CustomRepeater DataList1;
    protected WebControls.Pager Page1;
    private string skinFileName="Dialogs/SelectInfoCategory.ascx";
    WebContexts webcontext=new WebContexts();
    CategoryBill CategoryBill = new CategoryBill();
        
    /// <summary>
    /// 初始化使
    /// </summary>
    public SelectInfoCategory()
    {
      // skinFileName is always non-empty here, so unlike the other controls this one always sets
      // SkinFileName.
      if( skinFileName != "" ) SkinFileName = skinFileName;
    }
    /// <summary>
    /// 初始化执行
    /// </summary>
    /// <param name="skin"></param>
    protected override void InitSkin(Control skin)
    {
      DataList1 = (WebControls.CustomRepeater)skin.FindControl("DataList1");
      Page1 = (WebControls.Pager)skin.FindControl("Page1");
      DataBinder();
    }
    /// <summary>
    /// 数据绑定
    /// </summary>
    private void DataBinder()
    {
      
      //页面参数定义
      int intPageSize = 12;//页记录数
      int _total = 0;//总记录数
      // Doubles single quotes so the parent value stays inside the quoted literal of the filter.
      // The total count comes back through out.
      DataList1.DataSource=CategoryBill.CategoryReturnTable(string.Format("Parent='{0}'",Convert.ToString(webcontext.Parent).Replace("'","''")),webcontext.Page,intPageSize,"CategoryID DESC",out _total);
      DataList1.DataBind();
      // Shows the pager only when there is at least one row. Its page size matches the 12 rows
      // used in the query.
      if(_total > 0)
      {
        Page1.Visible = true;
        Page1.RecordCount= _total;//获取记录数
        Page1.PageSize =intPageSize;//页记录数
      }
      else Page1.Visible = false;
    }
  }
}
