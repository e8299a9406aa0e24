using System;
using System.Data;
using System.Linq;
using System.Web.UI;
using Velsarel.Bill;
using Velsarel.Model;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Velsarel.Bill on the PostgreSQL that 002_PELTELOR/src/Velsarel/db/start-db.sh starts with schema and seed.
    /// </summary>
    [Collection("Velsarel database")]
    public class VelsarelBillTests
    {
        [Fact]
        public void TopRows_OfAViewInTheControlsOrder()
        {
            DataTable rows = new DetailBill().GetDataTableByIDHaveNumber("VIEW_InfoProductPicture", "*", "PicInfo=1 and CategoryID=399", "PostDate desc", "3");
            Assert.Equal(3, rows.Rows.Count);
            Assert.Equal(new[] { "推广产品 第1条", "推广产品 第2条", "推广产品 第3条" }, rows.Rows.Cast<DataRow>().Select(r => (string)r["Title"]));
            Assert.All(rows.Rows.Cast<DataRow>(), r => Assert.StartsWith("/UploadFiels/seed/", (string)r["PictureUrl"]));
            Assert.Equal(4, new DetailBill().GetDataTableByIDHaveNumber("VIEW_InfoSubjectPicture", "*", "CategoryID=426", "newid()", "4").Rows.Count);
        }

        [Fact]
        public void PagedList_GivesThePageAndTheCountOfAll()
        {
            int count = 0;
            DataTable page2 = new ListBill().ListReturnTable("Table_GqInfo", "TopCategoryID like '%0.1.2.13.15%'", 2, 10, "PostDate DESC", ref count);
            Assert.Equal(12, count);
            Assert.Equal(new[] { "白菜 第11条", "白菜 第12条" }, page2.Rows.Cast<DataRow>().Select(r => (string)r["Title"]));
            int categories;
            Assert.Equal(2, new CategoryBill().CategoryReturnTable("Parent='0.1.2.13'", 1, 12, "CategoryID DESC", out categories).Rows.Count);
            Assert.Equal(2, categories);
        }

        [Fact]
        public void Info_AddUpdateDelete()
        {
            var bill = new InfoBill();
            string table = new CategoryBill().GetTableNameByParentId("0.1.2.13", 2);
            Assert.Equal("Table_GqInfo", table);
            string id = "";
            new DetailBill().GetInfoID(ref id);
            Assert.True(int.Parse(id) >= 1000);
            var info = new Table_InfoModel { ID = id, InfoCategoryID = 16, TopInfoCategoryID = "0.1.2.13.16", Title = "新萝卜", Publish = 1, Description = "摘要", PostDate = new DateTime(2026, 1, 2) };
            bill.Table_InfoAdd(info, table, id);
            Table_InfoModel read = bill.GetRecord(table, "*", "ID=" + id);
            Assert.Equal(("新萝卜", 16, "0.1.2.13.16", new DateTime(2026, 1, 2)), (read.Title, read.InfoCategoryID, read.TopInfoCategoryID, read.PostDate));

            info.Title = "老萝卜";
            Assert.Equal(1, bill.Table_InfoUpdate(info, table, id));
            Assert.Equal("老萝卜", new DetailBill().GetObjByID(table, "*", "ID=" + id).Title);

            Assert.Equal(1, bill.Table_InfoDelete(new Table_InfoModel { ID = id }, table, "0"));
            Assert.Equal("", bill.GetRecord(table, "*", "ID=" + id).Title);
        }

        [Fact]
        public void Category_AddUpdateDelete()
        {
            var bill = new CategoryBill();
            int id = 0;
            bill.CategoryAdd(new CategoryModel { CategoryName = "莴笋", Parent = "0.1.2.13", OrderBy = 3, Publish = 1, EnableIf = 1 }, ref id);
            Assert.Contains(bill.GetSecondCategory("0.1.2.13").Rows.Cast<DataRow>(), r => (int)r["CategoryID"] == id);

            CategoryModel category = bill.GetObjByID(id);
            Assert.Equal(("莴笋", "0.1.2.13"), (category.CategoryName, category.Parent));
            category.CategoryName = "青笋";
            bill.CategoryUpdate(category);
            Assert.Equal("青笋", bill.GetCategoryName(id.ToString()));

            Assert.Equal(1, bill.CategoryDelete(category));
            Assert.Equal("", bill.GetCategoryName(id.ToString()));
        }

        [Fact]
        public void ChannelTable_FollowsTheTopOfTheCategoryPath()
        {
            var bill = new CategoryBill();
            Assert.Equal("Table_GqInfo", bill.GetTableNameByParentId("1", 1));
            Assert.Equal("Table_TechnologyInfo", bill.GetTableNameByParentId("0.3.115", 1));
            Assert.Equal("农业技术", bill.GetTableNameByParentId("0.3", 3));
            Assert.Equal("", bill.GetTableNameByParentId("x.y", 1));
            Assert.Equal("", bill.GetCategoryName("1 or 1=1"));
        }

        [Fact]
        public void IndexLists_TakeTheCategoryAnywhereOnThePath()
        {
            DataTable vegetables = new GqInfoBill().GetGqInfoForIndex("13");
            Assert.Equal(8, vegetables.Rows.Count);
            Assert.All(vegetables.Rows.Cast<DataRow>(), r => Assert.StartsWith("0.1.2.13.", (string)r["ParentID"]));
            Assert.Empty(new GqInfoBill().GetGqInfoForIndex("3").Rows);
            // the case block reads the most read news first
            DataTable cases = new NewsInfoBill().GetNewsInfoForIndex("1101", 1, "");
            Assert.Equal("种植案例 第5条", cases.Rows[0]["Title"]);
            Assert.Equal(DataBinder.Eval(cases.DefaultView[0], "ID"), DataBinder.Eval(cases.DefaultView[0], "NewsID"));
        }

        [Fact]
        public void SiteSetting_SavedAndReadBack()
        {
            Table_SiteSettingModel setting = Table_SiteSettingBill.GetSiteSetting();
            Assert.Equal("default", setting.SkinPath);
            string title = setting.Index_Title;
            setting.Index_Title = "新标题";
            setting.IsUploadAddWatermark = true;
            new Table_SiteSettingBill().SaveSiteSetting(setting);
            Table_SiteSettingModel read = Table_SiteSettingBill.GetSiteSetting();
            Assert.Equal(("新标题", true, 2048), (read.Index_Title, read.IsUploadAddWatermark, read.ImageFileMaxSize));
            setting.Index_Title = title;
            setting.IsUploadAddWatermark = false;
            new Table_SiteSettingBill().SaveSiteSetting(setting);
        }

        [Fact]
        public void Picture_AddedAndPlacedOnAnInfo()
        {
            var picture = new PictureModel { PictureName = "测试图", PictureUrl = "/UploadFiels/t.png", PictureType = 0, EnableIf = 1 };
            int id;
            Assert.Equal(0, new PictureBill().Table_PictureAdd(picture, out id));
            Assert.Equal("测试图", new PictureBill().PictureReturnTable(" PictureId=" + id).Rows[0]["PictureName"]);

            var bill = new InfoPictureBill();
            int placed = 0;
            bill.Table_InfoPictureAdd(new InfoPictureModel { InfoId = "121", InfoType = 1, PictureId = id, EnableIf = 1 }, ref placed);
            Assert.Equal("/UploadFiels/t.png", new PictureBill().GetOnePictureByCateogryid("121"));
            bill.Table_InfoPictureDelete(new InfoPictureModel { InfoId = "121", InfoType = 2 });
            Assert.Equal("/UploadFiels/t.png", new PictureBill().GetOnePictureByCateogryid("121"));
            bill.Table_InfoPictureDelete(new InfoPictureModel { InfoId = "121", InfoType = 1 });
            Assert.Equal("", new PictureBill().GetOnePictureByCateogryid("121"));
            new PictureBill().Table_PictureDelete(picture);
        }

        [Fact]
        public void InfoDetail_PagesAddUpdateDelete()
        {
            var bill = new DetailBill();
            int id = 0;
            var detail = new DetailModel { InfoID = "102", DeatilID = "990", Title = "第二页", Detail = "<p>正文</p>", PostDate = DateTime.Now };
            bill.Table_InfoDetailAdd(detail, ref id);
            int count;
            bill.ListReturnTable("Table_InfoDetail", " infoID=102", 2, 1, "PostDate asc", out count);
            Assert.Equal(2, count);
            detail.Title = "改后";
            bill.Table_InfoDetailUpdate(detail);
            DetailModel read = bill.GetObjReturnDetailModel("Table_InfoDetail", "*", "ID=" + id);
            Assert.Equal(("改后", "990", "102"), (read.Title, read.DeatilID, read.InfoID));
            Assert.Equal(1, bill.Table_InfoDetailDelete(read));
        }
    }
}
