/*
 * Drives the admin page for site-wide settings. InitSkin checks the login session, finds the text
 * boxes and the checkbox, wires the save button and calls InitPage. InitPage loads the settings
 * through the static Table_SiteSettingBill.GetSiteSetting into table_SiteSettings and copies them
 * into the form. SaveButton_Click copies the trimmed form values back into that same model and
 * saves it through the bill instance. Because the saved object is the one InitPage loaded, any
 * settings field the form does not touch keeps its loaded value.
 */
using System;
using Velsarel.Bill;
using Velsarel.Model;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace Velsarel.Controls.Admin
{
  public class AdminSiteSetting:SkinnedJobWebControl
  {
    protected System.Web.UI.WebControls.TextBox SkinPath;
    protected System.Web.UI.WebControls.TextBox ListRecordAmount;
    protected System.Web.UI.WebControls.CheckBox IsUploadAddWatermark;
    protected System.Web.UI.WebControls.TextBox WatermarkPath;
    protected System.Web.UI.WebControls.TextBox ImageFileMaxSize;
    protected System.Web.UI.WebControls.TextBox Index_Title;
    protected System.Web.UI.WebControls.TextBox Index_Keywords;
    protected System.Web.UI.WebControls.TextBox Index_Description;
    private System.Web.UI.WebControls.TextBox SkinImageHost;
    private System.Web.UI.WebControls.TextBox UploadImageHost;
    private System.Web.UI.WebControls.TextBox UploadImageHostNew;
    protected System.Web.UI.WebControls.Button SaveButton;
    private string skinFileName = "manage/AdminSiteSetting.ascx";
    private Table_SiteSettingBill table_SiteSettingBill=new Table_SiteSettingBill();
    /// <summary>
    /// Filled by InitPage and then changed and saved by SaveButton_Click. It carries state from
    /// loading to saving.
    /// </summary>
    private Table_SiteSettingModel table_SiteSettings=new Table_SiteSettingModel();
    public AdminSiteSetting()
    {
      if( SkinFileName == null )
      {
        SkinFileName = skinFileName;
      }
    }
    protected override void InitSkin(Control skin)
    {

      // A missing CookieUserId session value raises a login alert that points to Login.aspx.
      if (System.Web.HttpContext.Current.Session["CookieUserId"] == null)
      { Velsarel.Bill.Globals.AlertMessage("请先登陆!", true, "Login.aspx"); }

      SkinPath=(System.Web.UI.WebControls.TextBox)skin.FindControl("SkinPath");
      ListRecordAmount=(System.Web.UI.WebControls.TextBox)skin.FindControl("ListRecordAmount");
      IsUploadAddWatermark=(System.Web.UI.WebControls.CheckBox)skin.FindControl("IsUploadAddWatermark");
      WatermarkPath=(System.Web.UI.WebControls.TextBox)skin.FindControl("WatermarkPath");
      ImageFileMaxSize=(System.Web.UI.WebControls.TextBox)skin.FindControl("ImageFileMaxSize");
      Index_Title=(System.Web.UI.WebControls.TextBox)skin.FindControl("Index_Title");
      Index_Keywords=(System.Web.UI.WebControls.TextBox)skin.FindControl("Index_Keywords");
      Index_Description=(System.Web.UI.WebControls.TextBox)skin.FindControl("Index_Description");
      SkinImageHost=(System.Web.UI.WebControls.TextBox)skin.FindControl("SkinImageHost");
      UploadImageHost=(System.Web.UI.WebControls.TextBox)skin.FindControl("UploadImageHost");
      UploadImageHostNew=(System.Web.UI.WebControls.TextBox)skin.FindControl("UploadImageHostNew");

      SaveButton=(System.Web.UI.WebControls.Button)skin.FindControl("SaveButton");
      SaveButton.Click+=new EventHandler(SaveButton_Click);

      InitPage();

    }



    private void InitPage()
    {
      // Called on the class itself rather than through the table_SiteSettingBill instance. It
      // replaces the model created when the field was declared.
      table_SiteSettings=Table_SiteSettingBill.GetSiteSetting();
      SkinPath.Text=table_SiteSettings.SkinPath;
      ListRecordAmount.Text=table_SiteSettings.ListRecordAmount.ToString();
      IsUploadAddWatermark.Checked=table_SiteSettings.IsUploadAddWatermark;
      WatermarkPath.Text=table_SiteSettings.WatermarkPath;
      ImageFileMaxSize.Text=table_SiteSettings.ImageFileMaxSize.ToString();
      Index_Title.Text=table_SiteSettings.Index_Title;
      Index_Keywords.Text=table_SiteSettings.Index_Keywords;
      Index_Description.Text=table_SiteSettings.Index_Description;
      SkinImageHost.Text=table_SiteSettings.SkinImageHost;
      UploadImageHost.Text=table_SiteSettings.UploadImageHost;
    }

    private void SaveButton_Click(object sender, EventArgs e)
    {
      table_SiteSettings.SkinPath=SkinPath.Text.Trim();
      int listRecordAmount;
      // Text that does not parse leaves the loaded value in place. For example, "abc" keeps the
      // number that was already stored.
      if (int.TryParse(ListRecordAmount.Text, out listRecordAmount)) table_SiteSettings.ListRecordAmount=listRecordAmount;
      table_SiteSettings.IsUploadAddWatermark=IsUploadAddWatermark.Checked;
      table_SiteSettings.WatermarkPath=WatermarkPath.Text.Trim();
      int imageFileMaxSize;
      // Uses the same rule as above: the maximum image size changes only when the text parses as
      // an int.
      if (int.TryParse(ImageFileMaxSize.Text, out imageFileMaxSize)) table_SiteSettings.ImageFileMaxSize=imageFileMaxSize;
      table_SiteSettings.Index_Title=Index_Title.Text.Trim();
      table_SiteSettings.Index_Keywords=Index_Keywords.Text.Trim();
      table_SiteSettings.Index_Description=Index_Description.Text.Trim();
      table_SiteSettings.UploadImageHost=UploadImageHost.Text.Trim();
      table_SiteSettings.SkinImageHost=SkinImageHost.Text.Trim();
      // Writes the whole model back, not only the fields that changed.
      table_SiteSettingBill.SaveSiteSetting(table_SiteSettings);
    }  
  }
}
