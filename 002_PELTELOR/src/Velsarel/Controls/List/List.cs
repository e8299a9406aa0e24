/*
 * A public list page driven by the parentid query string. GetParentId maps parentid to a fixed
 * category path (trueparentid), which gives the heading and a two-level category menu built from
 * nested repeaters. The records come from the table for parentid, filtered by a TopCategoryID path
 * and paged by Pagers, newest first. Rp_List_ItemDataBound wraps consecutive rows into div/ul
 * blocks, using counter fields that persist across its calls, so rows must bind in order once per
 * request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Velsarel.Bill;
using Velsarel.Model;

namespace Velsarel.Controls.List
{
	public class List : SkinnedJobWebControl
	{
		private Literal LT_Category;
		private Repeater Rp_List;
		private TongZhuang.Bill.Pager Pagers;
		private CategoryBill CategoryBill = new CategoryBill();
		private string skinFileName = "List/List.ascx";		//default html file
		private string html;
		private Repeater Rp_category;
		private string parentid = "";
		private string trueparentid = "";
		/// <summary>
		/// count receives the total record count for the pager. first, second and three track the
		/// open block, the position within it and the block length.
		/// </summary>
		private int count = 0;
		private int first = 0;
		private int second = 0;
		private int three = 7;
		private bool isEnd = true;
		private bool isStart = false; 
		private int pageindex = 0;
		private int pagecount = 0;
		public List()
		{
			if( SkinFileName == null )
				SkinFileName = skinFileName;
		}

		//初始化对象
		protected override void InitSkin( Control skin )
		{
			// An empty parentid triggers an alert pointing to index.aspx.
			parentid = Job007.Common.WebContext.GetQueryString("parentid",true);
			if( parentid == "" )
			{
				//跳转到首页
				Globals.AlertMessage("参数错误,将返回首页！",true,"index.aspx");				
			}

			LT_Category = (Literal)skin.FindControl("LT_Category");
			Rp_List = (Repeater)skin.FindControl("Rp_List");
			Pagers = (TongZhuang.Bill.Pager)skin.FindControl("Pagers");
			GetParentId(parentid);

			// The heading uses the last segment of trueparentid, e.g. "0.1.2" gives
			// GetCategoryName("2"); "0" has no dot and leaves the heading untouched.
			if (trueparentid.IndexOf(".") > -1)
			{
				LT_Category.Text = CategoryBill.GetCategoryName(trueparentid.Substring(trueparentid.LastIndexOf(".")+1));				
			}
			LT_Category.Text = LT_Category.Text;

			// "0" is the unmapped case from GetParentId, and no menu is bound for it.
			if (trueparentid != "0")
			{
				Rp_category = (Repeater)skin.FindControl("Rp_category");
				Rp_category.ItemDataBound += new RepeaterItemEventHandler(Rp_category_ItemDataBound); 
				Rp_category.DataSource = CategoryBill.GetSecondCategory(trueparentid);
				Rp_category.DataBind();
			}

			if (Job007.Common.WebContext.GetQueryString("Page",true) != "")
			{
				int page;
				// A non-numeric Page value is ignored, leaving Pagers at its current index.
				if (int.TryParse(Job007.Common.WebContext.GetQueryString("Page",true), out page))
					Pagers.PageIndex = page;
			} 
			string Topcategoryid = Job007.Common.WebContext.GetQueryString("parentid",true);
			// The filter path is built like this: parentid "3" becomes "0.3", and "0.3" with
			// categoryid "115" becomes "0.3.115".
			if (Topcategoryid.IndexOf(".") > -1)
			{
				Topcategoryid = Topcategoryid + "." + Job007.Common.WebContext.GetQueryString("categoryid",true);
			}
			else
			{
				Topcategoryid = "0." + Topcategoryid;
			}
			Rp_List.ItemDataBound += new RepeaterItemEventHandler(Rp_List_ItemDataBound); 
			//获取数据，第二个是栏目所在的属性表的名称
			DataTable information = new ListBill().ListReturnTable(CategoryBill.GetTableNameByParentId(parentid,1),"TopCategoryID like '%" + Topcategoryid.Replace("'","''") + "%'",Pagers.PageIndex,Pagers.PageSize,"PostDate DESC",ref count);
			pagecount = information.Rows.Count;
			// pageindex starts at the number of rows on this page and counts down once per bound
			// row, so it holds the rows still to come.
			pageindex = pagecount;
			Rp_List.DataSource = information;
			Rp_List.DataBind();
			Pagers.RecordCount = count;
		}

		private void Rp_List_ItemDataBound(Object sender, RepeaterItemEventArgs e) 
		{
			html = "";
			Literal TopCategoryID = (Literal)e.Item.FindControl("TopCategoryID");
			Literal InfoID = (Literal)e.Item.FindControl("InfoID");
			Literal Title = (Literal)e.Item.FindControl("Title");
			Literal Postdate = (Literal)e.Item.FindControl("Postdate");
			Literal Link = (Literal)e.Item.FindControl("Link");
			if (Link != null)
			{
				second++;
				// If the page has no more rows than the block length, the block shrinks to the row
				// count, e.g. 5 rows give one block of 5.
				if (three>=pagecount)
				{
					three = pagecount;
				}
				else
				{
					if (isEnd)
					{
						if (pagecount < Pagers.PageSize)
						{
							if (three>pageindex)
							{
								if (isStart)
								{
									// After the first block closes, if the remaining rows are
									// fewer than the block length on a short page, the next block
									// is cut to fit them.
									three = pageindex;	
									isEnd = false;
								}
							}
						}
					}
				}
				
				// A lone row that would open a block is emitted as a complete block, e.g. with 8
				// rows, rows 1–7 form one block and row 8 forms its own.
				if (pageindex == 1 & first == 0 & second == 1)
				{
					html = "<div class=texNew><ul><li>·<a target='_blank' href='" + SiteUrls.GetSiteUrls().InfoDetail(TopCategoryID.Text,InfoID.Text) + "'>{0}</a> [{1}]</li></ul></div>";
				}
				else if (first == 0)
				{
					html = "<div class=texNew><ul><li>·<a target='_blank' href='" + SiteUrls.GetSiteUrls().InfoDetail(TopCategoryID.Text,InfoID.Text) + "'>{0}</a> [{1}]</li>";
					first = 1;
				}
				else if (second == three)
				{					
					html = "<li>·<a target='_blank' href='" + SiteUrls.GetSiteUrls().InfoDetail(TopCategoryID.Text,InfoID.Text) + "'>{0}</a> [{1}]</li></ul></div>";
					// Closing a block resets the counters so the next row opens a new one.
					second = 0;
					first = 0;
					isStart = true;
				}
				else
				{
					html = "<li>·<a target='_blank' href='" + SiteUrls.GetSiteUrls().InfoDetail(TopCategoryID.Text,InfoID.Text) + "'>{0}</a> [{1}]</li>";
				}
				Link.Text = string.Format(html,Title.Text,Postdate.Text);
				pageindex--;
			}
		}

		private void Rp_category_ItemDataBound(Object sender, RepeaterItemEventArgs e) 
		{
			html = "";
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Literal CategoryID = (Literal)e.Item.FindControl("CategoryID");
				Literal CategoryName = (Literal)e.Item.FindControl("CategoryName");
				Literal Link = (Literal)e.Item.FindControl("Link");
				Repeater Rp_subcategory = (Repeater)e.Item.FindControl("Rp_subcategory"); 
				Rp_subcategory.ItemDataBound += new RepeaterItemEventHandler(Rp_subcategory_ItemDataBound); 
				// Each category row binds its own subcategory repeater for the path trueparentid
				// plus "." plus the category ID.
				Rp_subcategory.DataSource = CategoryBill.GetSecondCategory(trueparentid + "." + CategoryID.Text);
				Rp_subcategory.DataBind();
				if (Link != null)
				{
					html = "<dl><dt><a href='" + SiteUrls.GetSiteUrls().InfoList(trueparentid,CategoryID.Text) + "'>{0}</a></dt>";
					Link.Text = string.Format(html,CategoryName.Text);
				}
			}
		}

		private void Rp_subcategory_ItemDataBound(Object sender, RepeaterItemEventArgs e) 
		{
			html = "";
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Literal CategoryID = (Literal)e.Item.FindControl("CategoryID");
				Literal ParentID = (Literal)e.Item.FindControl("ParentID");
				Literal CategoryName = (Literal)e.Item.FindControl("CategoryName");
				Literal Link = (Literal)e.Item.FindControl("Link");
				if (Link != null)
				{
					// A "|" separator precedes every link except the first one.
					if (e.Item.ItemIndex > 0)
						html = "<span>|</span><a href='" + SiteUrls.GetSiteUrls().InfoList(ParentID.Text,CategoryID.Text) + "'>{0}</a>";
					else
					{
						html = "<a href='" + SiteUrls.GetSiteUrls().InfoList(ParentID.Text,CategoryID.Text) + "'>{0}</a>";
					}
					Link.Text = string.Format(html,CategoryName.Text);
				}
			}
		}

		//根据传入的菜单父类ID，获取菜单ID
		private void GetParentId(string parentid)
		{
			// The parameter shadows the parentid field, so the trimming below does not change the
			// field.
			string parentids = parentid;
			//判断是不是二级菜单
			if (parentid.IndexOf(".") > -1)
			{
				//如果parentid的.的个数大于1则是三级菜单
				if (Job007.Common.Utils.StringCount(parentid,".") > 1)
				{
					// A three-level value such as "0.3.115" loses its leading "0.", becomes
					// "3.115", and reduces to "0.3".
					parentid = parentid.Remove(0,2);
					parentids = "0." + parentid.Substring(0,parentid.IndexOf("."));
				}
			}
			else
			{
				// A bare value such as "1" becomes "0.1" and maps to "0.1.2".
				parentids = "0." + parentid;
			}
			switch (parentids) 
			{
				case "0.1":
					trueparentid = "0.1.2";
					break;
				case "0.3":
					trueparentid = "0.3.115";
					break;
				case "0.4":
					trueparentid = "0.4.284";
					break;
				case "0.5":
					trueparentid = "0.5";
					break;
				case "0.6":
					trueparentid = "0.6.398";
					break;
				case "0.9":
					trueparentid = "0.9";
					break;
				default:
					// Any unmatched path maps to "0", which suppresses the heading lookup and the
					// category menu.
					trueparentid = "0";
					break;
			}
		}
	}
}
