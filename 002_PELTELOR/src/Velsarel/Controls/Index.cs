/*
 * Home page control that fills eleven repeaters in InitSkin. Each one gets a single
 * GetDataTableByIDHaveNumber call on a picture view filtered by PicInfo=1, and every repeater but
 * the first is also filtered to one CategoryID. The last argument is the row count, passed as a
 * string. Every repeater must exist in Index.ascx, because each FindControl result is used without
 * a null check.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Velsarel.Bill;
using Job007.Common;
using Model = Velsarel.Model;
using Bill = Velsarel.Bill;

namespace Velsarel.Controls
{
	public class Index : SkinnedJobWebControl
	{
		/// <summary>
		/// One DetailBill instance serves every query made in InitSkin.
		/// </summary>
		Velsarel.Bill.DetailBill DetailBill = new Bill.DetailBill();
        private Repeater Repeater_NewsImage;
		private string skinFileName = "Index.ascx";
        private Repeater RepeaterTg;
        private Repeater RepeaterTj;
        private Repeater Repeater1;
        private Repeater Repeater2;
        private Repeater Repeater3;
        private Repeater Repeater_Business1;
        private Repeater Repeater_Business2;
        private Repeater Repeater_Business3;
        private Repeater Repeater_Business4;
        private Repeater RepeaterOne;

        public Index()
		{
			// Keeps a skin file name already set on the base and falls back to Index.ascx
			// otherwise.
			if ( this.SkinFileName == null )
				this.SkinFileName = this.skinFileName;
		}
		protected override void InitSkin( Control skin )
		{
			this.Repeater_NewsImage = ( Repeater ) skin.FindControl( "Repeater_NewsImage" );
			// Takes the 15 newest rows by PostDate from the product picture view, with no category
			// filter.
			this.Repeater_NewsImage.DataSource = this.DetailBill.GetDataTableByIDHaveNumber( "VIEW_InfoProductPicture", "*", "PicInfo=1", "PostDate desc", "15" );
			this.Repeater_NewsImage.DataBind();

            this.RepeaterTg = (Repeater)skin.FindControl("RepeaterTg");
            // Takes the six newest product pictures from category 399. RepeaterTj below does the
            // same for category 400.
            this.RepeaterTg.DataSource = this.DetailBill.GetDataTableByIDHaveNumber("VIEW_InfoProductPicture", "*", "PicInfo=1 and CategoryID=399", "PostDate desc", "6");
            this.RepeaterTg.DataBind();

            this.RepeaterTj = (Repeater)skin.FindControl("RepeaterTj");
            this.RepeaterTj.DataSource = this.DetailBill.GetDataTableByIDHaveNumber("VIEW_InfoProductPicture", "*", "PicInfo=1 and CategoryID=400", "PostDate desc", "6");
            this.RepeaterTj.DataBind();

            this.Repeater1 = (Repeater)skin.FindControl("Repeater1");
            // Technology pictures take the three newest rows per category, with one repeater each
            // for categories 427, 428 and 429.
            this.Repeater1.DataSource = this.DetailBill.GetDataTableByIDHaveNumber("VIEW_InfoTechnologyPicture", "*", "PicInfo=1 and CategoryID=427", "PostDate desc", "3");
            this.Repeater1.DataBind();

            this.Repeater2 = (Repeater)skin.FindControl("Repeater2");
            this.Repeater2.DataSource = this.DetailBill.GetDataTableByIDHaveNumber("VIEW_InfoTechnologyPicture", "*", "PicInfo=1 and CategoryID=428", "PostDate desc", "3");
            this.Repeater2.DataBind();

            this.Repeater3 = (Repeater)skin.FindControl("Repeater3");
            this.Repeater3.DataSource = this.DetailBill.GetDataTableByIDHaveNumber("VIEW_InfoTechnologyPicture", "*", "PicInfo=1 and CategoryID=429", "PostDate desc", "3");
            this.Repeater3.DataBind();

            this.Repeater_Business1 = (Repeater)skin.FindControl("Repeater_Business1");
            // Business pictures follow the same pattern: the three newest rows each for categories
            // 432 to 435, one repeater per category.
            this.Repeater_Business1.DataSource = this.DetailBill.GetDataTableByIDHaveNumber("VIEW_InfoBusinessPicture", "*", "PicInfo=1 and CategoryID=432", "PostDate desc", "3");
            this.Repeater_Business1.DataBind();

            this.Repeater_Business2 = (Repeater)skin.FindControl("Repeater_Business2");
            this.Repeater_Business2.DataSource = this.DetailBill.GetDataTableByIDHaveNumber("VIEW_InfoBusinessPicture", "*", "PicInfo=1 and CategoryID=433", "PostDate desc", "3");
            this.Repeater_Business2.DataBind();

            this.Repeater_Business3 = (Repeater)skin.FindControl("Repeater_Business3");
            this.Repeater_Business3.DataSource = this.DetailBill.GetDataTableByIDHaveNumber("VIEW_InfoBusinessPicture", "*", "PicInfo=1 and CategoryID=434", "PostDate desc", "3");
            this.Repeater_Business3.DataBind();

            this.Repeater_Business4 = (Repeater)skin.FindControl("Repeater_Business4");
            this.Repeater_Business4.DataSource = this.DetailBill.GetDataTableByIDHaveNumber("VIEW_InfoBusinessPicture", "*", "PicInfo=1 and CategoryID=435", "PostDate desc", "3");
            this.Repeater_Business4.DataBind();

            this.RepeaterOne = (Repeater)skin.FindControl("RepeaterOne");
            // Ordering by newid() gives a random row order on SQL Server, so this shows four
            // random subject pictures from category 426 on each load.
            this.RepeaterOne.DataSource = this.DetailBill.GetDataTableByIDHaveNumber("VIEW_InfoSubjectPicture", "*", "PicInfo=1 and CategoryID=426", "newid()", "4");
            this.RepeaterOne.DataBind();
		}
	}
}
