/*
 * Drives the admin form that creates or edits an info record and its linked picture. InitSkin
 * finds each skin control, wires the three buttons and then calls InitPage, with no postback
 * check. When the ID query value is non-blank, InitPage fills the form from the stored record and
 * its first picture link; otherwise it fills defaults. Every button ends in SaveInfo, which copies
 * the form into the shared Table_Info model, updates or adds the record and then updates or adds
 * the picture link. Both InitPage and SaveInfo use the ID query value to choose between edit and
 * add, so they must keep agreeing.
 */
using System;
using Velsarel.Bill;
using Velsarel.Model;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using Controls;

namespace Velsarel.Controls.Admin
{
  public class AdminInfoEdit : SkinnedJobWebControl
  {
    protected System.Web.UI.WebControls.TextBox InfoCategory;
    protected System.Web.UI.WebControls.TextBox ProductCategory;
    protected System.Web.UI.WebControls.TextBox PictureUrl;
    protected System.Web.UI.WebControls.HiddenField CategoryValue;
    protected System.Web.UI.WebControls.HiddenField TopCategoryValue;
    protected System.Web.UI.WebControls.HiddenField PictureUrlValue;
    protected System.Web.UI.WebControls.HiddenField PictureIdValue;
    protected System.Web.UI.WebControls.TextBox Title;
    protected System.Web.UI.WebControls.DropDownList DetailPicShowMode;
    protected System.Web.UI.WebControls.TextBox Origin;
    protected System.Web.UI.WebControls.TextBox OriginURL;
    protected System.Web.UI.WebControls.TextBox Label;
    protected System.Web.UI.WebControls.TextBox UserID;
    protected System.Web.UI.WebControls.TextBox UserName;
    protected System.Web.UI.WebControls.TextBox ClickAmount;
    protected System.Web.UI.WebControls.TextBox CommentAmount;
    protected System.Web.UI.WebControls.TextBox Length;
    protected System.Web.UI.WebControls.TextBox Description;
    protected System.Web.UI.WebControls.CheckBox PicInfo;
    protected System.Web.UI.WebControls.CheckBox Auditing;
    protected System.Web.UI.WebControls.CheckBox Recommend;
    protected System.Web.UI.WebControls.CheckBox Publish;
    protected System.Web.UI.WebControls.TextBox Ip;
    protected System.Web.UI.WebControls.TextBox PostDate;
    protected System.Web.UI.WebControls.Button Save0;
    protected System.Web.UI.WebControls.Button Save1;
    private System.Web.UI.WebControls.Button SaveRecommend;
    protected System.Web.UI.WebControls.Image Picture;
    protected System.Web.UI.WebControls.TextBox PictureTitle;
    private string skinFileName="manage/AdminInfoEdit.ascx";
    private CategoryBill CategoryBill=new CategoryBill();
    InfoBill InfoBill=new InfoBill();
    /// <summary>
    /// Shared by InitPage and SaveInfo. In edit mode it is loaded from the store, and SaveInfo then
    /// overwrites its fields one by one before it is written back.
    /// </summary>
    private Table_InfoModel Table_Info=new Table_InfoModel();
    private PictureBill PictureBill=new PictureBill();
    private PictureModel PictureModel=new PictureModel();
    InfoPictureBill InfoPictureBill=new InfoPictureBill();
    /// <summary>
    /// The link row between the info record and its picture. Only SaveInfo fills it.
    /// </summary>
    private InfoPictureModel InfoPictureMode=new InfoPictureModel();
    
    public AdminInfoEdit()
    {
      // Uses the default skin only when the base class has not already been given one.
      if( SkinFileName == null ) SkinFileName =skinFileName;
    }
    
    protected override void InitSkin(Control skin)//加载页面内容
    {
      InfoCategory=(System.Web.UI.WebControls.TextBox)skin.FindControl("InfoCategory");
      ProductCategory=(System.Web.UI.WebControls.TextBox)skin.FindControl("ProductCategory");
      PictureUrl=(System.Web.UI.WebControls.TextBox)skin.FindControl("PictureUrl");
      CategoryValue=(System.Web.UI.WebControls.HiddenField)skin.FindControl("CategoryValue");
      // "0" means no category has been chosen. SaveInfo alerts on it, and edit mode replaces it
      // with the stored category.
      CategoryValue.Value="0";
      TopCategoryValue=(System.Web.UI.WebControls.HiddenField)skin.FindControl("TopCategoryValue");
      PictureUrlValue=(System.Web.UI.WebControls.HiddenField)skin.FindControl("PictureUrlValue");
      PictureIdValue=(System.Web.UI.WebControls.HiddenField)skin.FindControl("PictureIdValue");
      Title=(System.Web.UI.WebControls.TextBox)skin.FindControl("Title");
      DetailPicShowMode=(System.Web.UI.WebControls.DropDownList)skin.FindControl("DetailPicShowMode");
      Origin=(System.Web.UI.WebControls.TextBox)skin.FindControl("Origin");
      OriginURL=(System.Web.UI.WebControls.TextBox)skin.FindControl("OriginURL");
      Label=(System.Web.UI.WebControls.TextBox)skin.FindControl("Label");
      UserID=(System.Web.UI.WebControls.TextBox)skin.FindControl("UserID");
      UserName=(System.Web.UI.WebControls.TextBox)skin.FindControl("UserName");
      ClickAmount=(System.Web.UI.WebControls.TextBox)skin.FindControl("ClickAmount");
      CommentAmount=(System.Web.UI.WebControls.TextBox)skin.FindControl("CommentAmount");
      Length=(System.Web.UI.WebControls.TextBox)skin.FindControl("Length");
      PicInfo=(System.Web.UI.WebControls.CheckBox)skin.FindControl("PicInfo");
      Auditing=(System.Web.UI.WebControls.CheckBox)skin.FindControl("Auditing");
      Recommend=(System.Web.UI.WebControls.CheckBox)skin.FindControl("Recommend");
      Publish=(System.Web.UI.WebControls.CheckBox)skin.FindControl("Publish");
      Ip=(System.Web.UI.WebControls.TextBox)skin.FindControl("Ip");
      PostDate=(System.Web.UI.WebControls.TextBox)skin.FindControl("PostDate");
      Description=(System.Web.UI.WebControls.TextBox)skin.FindControl("Description");
      Save0=(System.Web.UI.WebControls.Button)skin.FindControl("Save0");
      Save1=(System.Web.UI.WebControls.Button)skin.FindControl("Save1");
      // Both save buttons share one handler. SaveRecommend below has its own handler, which passes
      // a different type flag.
      Save0.Click+=new EventHandler(Save_Click);
      Save1.Click+=new EventHandler(Save_Click);
      SaveRecommend=(System.Web.UI.WebControls.Button)skin.FindControl("SaveRecommend");
      SaveRecommend.Click+=new EventHandler(SaveRecommend_Click);
      Picture=(System.Web.UI.WebControls.Image)skin.FindControl("Picture");
      PictureTitle=(System.Web.UI.WebControls.TextBox)skin.FindControl("PictureTitle");
      // Called last because it writes into the controls found above.
      InitPage();
    }

    private void InitPage()//初始化页面
    {
      
      // A non-blank ID query value means edit mode. A blank one means a new record.
      if(Job007.Common.WebContext.GetQueryString("ID",true).Trim() != "")//修改
      {
        long infoIdNumber;
        // Text that is not a number becomes "0", so an ID of "12a" filters on ID=0 instead of
        // putting the raw text into the filter.
        string infoIdFilter=long.TryParse(Job007.Common.WebContext.GetQueryString("ID"),out infoIdNumber)?infoIdNumber.ToString():"0";
        // Picks the table from ParentId with a second argument of 1. SaveInfo passes 2 for the
        // same lookup.
        Table_Info=InfoBill.GetRecord(CategoryBill.GetTableNameByParentId(Job007.Common.WebContext.GetQueryString("ParentId",true),1),"*","ID="+infoIdFilter);
        CategoryValue.Value=Table_Info.InfoCategoryID.ToString();
        TopCategoryValue.Value=Table_Info.TopInfoCategoryID;
        Title.Text=Table_Info.Title;
        Origin.Text=Table_Info.Origin;
        OriginURL.Text=Table_Info.OriginURL;
        Label.Text=Table_Info.Label;
        UserID.Text=Table_Info.UserID.ToString();
        UserName.Text=Table_Info.UserName;
        ClickAmount.Text=Table_Info.ClickAmount.ToString();
        CommentAmount.Text=Table_Info.CommentAmount.ToString();
        Length.Text=Table_Info.Length.ToString();
        // The flags are stored as integers, and only a value of 1 shows as checked.
        PicInfo.Checked=(Table_Info.PicInfo==1)?true:false;
        Auditing.Checked=(Table_Info.Auditing==1)?true:false;
        Recommend.Checked=(Table_Info.Recommend==1)?true:false;
        Publish.Checked=(Table_Info.Publish==1)?true:false;
        Ip.Text=Table_Info.Ip;
        // Only the date is shown, so when SaveInfo parses it back with Convert.ToDateTime the time
        // of day becomes midnight.
        PostDate.Text=Table_Info.PostDate.ToShortDateString();
        Publish.Checked=(Table_Info.Publish==1)?true:false;
        Description.Text=Table_Info.Description;

        InfoPictureBill vInfoPictureBill=InfoPictureBill;
        string TableName="View_TableInfoPicture";
        string Fields="*";
        // Fetches the picture link rows of type InfoPicture for this record. Only the first row is
        // used.
        System.Data.DataTable dt=vInfoPictureBill.GetDataTable(TableName,Fields," InfoId="+Table_Info.ID.ToString()+" AND InfoType='"+(int)InfoPictureModel.InfoTypeList.InfoPicture+"'");//从表中查询数据到DataTable
        if(dt.Rows.Count>0)
        {
          PictureTitle.Text=dt.Rows[0]["PictureTitle"].ToString();
          // Holds the link row's Id. SaveInfo updates that row when this value is above 0 and adds
          // a new row when it is not.
          PictureIdValue.Value=dt.Rows[0]["Id"].ToString();
          System.Data.DataTable dtPicture=PictureBill.GetDataTable("View_Picture","*"," PictureId="+dt.Rows[0]["PictureId"].ToString());//从表中查询数据到DataTable
          if(dtPicture.Rows.Count>0)
          {
            // When PictureType is "0" the full picture URL is shown. Any other type shows the
            // small picture URL.
            Picture.ImageUrl=dtPicture.Rows[0]["PictureType"].ToString()=="0"?dtPicture.Rows[0]["PictureUrl"].ToString():dtPicture.Rows[0]["SmallPictureUrl"].ToString();
            // Despite its name, this field carries the PictureId. SaveInfo copies it into
            // InfoPictureMode.PictureId.
            PictureUrlValue.Value=dtPicture.Rows[0]["PictureId"].ToString();
          }
          dtPicture.Dispose();
        }
        dt.Dispose();
        
      }
      else//添加
      {
        // Add mode prefills user 1, zero counters, Publish checked, the client IP and the current
        // date and time.
        UserID.Text="1";
        ClickAmount.Text="0";
        CommentAmount.Text="0";
        Length.Text="0";
        Publish.Checked=true;
        Ip.Text=Job007.Common.WebContext.GetIP();
        PostDate.Text=System.DateTime.Now.ToString();
      }
    }

    private void Save_Click(object sender, EventArgs e)//保存修改
    {
      // Type 0 is a normal save, which returns to the list page.
      SaveInfo(0);
    }

    private void SaveRecommend_Click(object sender, EventArgs e)//保存推荐咨信
    {
      // Type 1 is the recommend save, which returns to this edit page.
      SaveInfo(1);
    }

    #region SaveInfo
    private void SaveInfo(int type)//保存资信
    {
      // Raises an alert for each of these cases: no category ("0"), an empty title or an empty
      // description.
      if(CategoryValue.Value=="0")
      {
        Velsarel.Bill.Globals.AlertMessage("资信类别不能为空",true,true);
      }
      if(Title.Text==string.Empty&&Title.Text=="")
      {
        Velsarel.Bill.Globals.AlertMessage("标题不能为空！",true,true);
      }
      if(Description.Text==string.Empty&&Description.Text=="")
      {
        Velsarel.Bill.Globals.AlertMessage("内容摘要不能为空！",true,true);
      }
      string ID=Job007.Common.WebContext.GetQueryString("ID",true);
      string InfoId="";
      DetailBill DetailBill = new DetailBill();
      // A new record gets its ID from DetailBill.GetInfoID through ref. An existing record keeps
      // the ID from the query string.
      if(ID=="") DetailBill.GetInfoID(ref InfoId); else InfoId=ID;
      Table_Info.ID=InfoId;
      Table_Info.InfoCategoryID=Convert.ToInt32(CategoryValue.Value);
      Table_Info.TopInfoCategoryID=TopCategoryValue.Value;
      Table_Info.Title=Title.Text.Trim();
      Table_Info.DetailPicShowMode=Convert.ToInt32(DetailPicShowMode.SelectedValue);
      Table_Info.Origin=Origin.Text.Trim();
      // An empty origin is replaced by a fixed default name.
      if( Table_Info.Origin.Length < 1 )
      {
        Table_Info.Origin="telranor";
      }
      Table_Info.OriginURL=OriginURL.Text.Trim();
      Table_Info.Label=Label.Text.Trim();
      // Convert.ToInt32 throws a FormatException when UserID or ClickAmount holds text that is not
      // a number.
      Table_Info.UserID=Convert.ToInt32(UserID.Text.Trim());
      Table_Info.UserName=UserName.Text.Trim();
      Table_Info.ClickAmount=Convert.ToInt32(ClickAmount.Text.Trim());
      Table_Info.PicInfo=PicInfo.Checked?1:0;
      Table_Info.Auditing=Auditing.Checked?1:0;
      Table_Info.Recommend=Recommend.Checked?1:0;
      Table_Info.Publish=Publish.Checked?1:0;
      Table_Info.Ip=Ip.Text.Trim();
      Table_Info.PostDate=Convert.ToDateTime(PostDate.Text.Trim());
      Table_Info.Description=Description.Text;

      int intType;
      // Uses the same edit-or-add test as InitPage. Update and add both receive the table chosen
      // from ParentId with argument 2.
      if(Job007.Common.WebContext.GetQueryString("ID",true).Trim()!="")
      {
        InfoBill.Table_InfoUpdate(Table_Info,CategoryBill.GetTableNameByParentId(Job007.Common.WebContext.GetQueryString("ParentId",true),2),ID);
        intType=(int)PictureModel.PictureTypeList.SmallPicture;
      }
      else
      {
        InfoBill.Table_InfoAdd(Table_Info,CategoryBill.GetTableNameByParentId(Job007.Common.WebContext.GetQueryString("ParentId",true),2),InfoId);
        intType=(int)PictureModel.PictureTypeList.MiddlePicture;
      }
      // An empty hidden value becomes 0, which means there is no existing link row.
      int intPictureIdValue=PictureIdValue.Value==string.Empty?0:Convert.ToInt32(PictureIdValue.Value);
      InfoPictureMode.Id=intPictureIdValue;
      InfoPictureMode.InfoId=InfoId;
      InfoPictureMode.InfoType=(int)InfoPictureModel.InfoTypeList.InfoPicture;
      // When no picture was chosen, PictureId is 0, but the link row is still written.
      InfoPictureMode.PictureId=PictureUrlValue.Value==string.Empty?0:Convert.ToInt32(PictureUrlValue.Value);
      InfoPictureMode.PictureTitle=PictureTitle.Text;
      InfoPictureMode.InsertTime=System.DateTime.Now;
      InfoPictureMode.EditTime=System.DateTime.Now;
      InfoPictureMode.EnableIf=(int)InfoPictureModel.EnableIfList.Enable;
      // Updates the existing link row when there is one. Otherwise it adds a row, and
      // Table_InfoPictureAdd can return the new Id through ref.
      if(intPictureIdValue>0)
      {
        InfoPictureBill.Table_InfoPictureUpdate(InfoPictureMode);
      }
      else
      {
        InfoPictureBill.Table_InfoPictureAdd(InfoPictureMode,ref intPictureIdValue);
      }
      // An InfoId of "0" is reported as a failed add. Otherwise the alert and redirect depend on
      // the type flag and on whether this was an add or an edit.
      if(InfoId!="0")
      {
        if(type==0)//保存修改
        {
           
            if (ID == "")
            {
                // Goes back to the list page and keeps the ParentId filter.
                Velsarel.Bill.Globals.AlertMessage("添加成功!", true, "AdminGqInfoList.aspx?ParentId=" + Job007.Common.WebContext.GetQueryString("ParentId", true));
            }
            else
            {
                Velsarel.Bill.Globals.AlertMessage("修改成功!", true, "AdminGqInfoList.aspx?ParentId=" + Job007.Common.WebContext.GetQueryString("ParentId", true));
            }
        }
        else//保存推荐咨信
        {
          // Goes back to this edit page with Type=adddefaultinfo.
          Velsarel.Bill.Globals.AlertMessage("添加推荐资信成功!",true,"AdminInfoEdit.aspx?Type=adddefaultinfo");
        }
      }
      else
      {
        Velsarel.Bill.Globals.AlertMessage("添加失败",true,true);
      }
    }
    #endregion
  }
}
