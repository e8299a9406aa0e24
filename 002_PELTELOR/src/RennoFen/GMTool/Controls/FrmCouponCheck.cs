/*
 * Shows coupon redemption rows in a grid, or a no-data message when the table is empty. The grid
 * and the message label fill the same area, and SetData chooses which one is seen.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using RennoFen.GMTool.CommonUtil;

namespace RennoFen.GMTool.Controls
{
	public class FrmCouponCheck : FrmBase
	{
		private IContainer components = null;

		private UDataView uCouponView;

		private Label label1;
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Both controls dock to fill the padded area, and the SetChildIndex calls put the grid in
		/// front, so the label shows only once the grid is hidden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RennoFen.GMTool.Controls.FrmCouponCheck));
			this.uCouponView = new RennoFen.GMTool.Controls.UDataView();
			this.label1 = new System.Windows.Forms.Label();
			base.SuspendLayout();
			this.uCouponView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uCouponView.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.uCouponView.Location = new System.Drawing.Point(5, 25);
			this.uCouponView.Name = "uCouponView";
			this.uCouponView.Size = new System.Drawing.Size(334, 289);
			this.uCouponView.TabIndex = 3;
			this.label1.BackColor = System.Drawing.Color.White;
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Location = new System.Drawing.Point(5, 25);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(334, 289);
			this.label1.TabIndex = 4;
			this.label1.Text = "There is no data";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.ClientSize = new System.Drawing.Size(344, 319);
			base.Controls.Add(this.uCouponView);
			base.Controls.Add(this.label1);
			base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FrmCouponCheck";
			base.Padding = new System.Windows.Forms.Padding(5, 25, 5, 5);
			base.ShowInTaskbar = false;
			this.Text = "Coupon Check";
			base.Controls.SetChildIndex(this.label1, 0);
			base.Controls.SetChildIndex(this.uCouponView, 0);
			base.ResumeLayout(false);
		}
		public FrmCouponCheck()
		{
			this.InitializeComponent();
		}
		/// <summary>
		/// dt must not be null, since its Rows are read directly; with zero rows the grid is hidden
		/// and the label behind it shows.
		/// </summary>
		public void SetData(System.Data.DataTable dt)
		{
			if (dt.Rows.Count > 0)
			{
				this.uCouponView.AddColumn("EventKey", "f_EventKey", 0);
				this.uCouponView.AddColumn("RewardKey", "f_RewardKey", 1);
				this.uCouponView.AddColumn("OwnerMemberGUID", "f_OwnerMemberGUID", 2);
				this.uCouponView.AddColumn("OwnerCharacterGUID", "f_OwnerCharacterGUID", 3);
				this.uCouponView.AddColumn("TakerMemberGUID", "f_TakerMemberGUID", 4);
				this.uCouponView.AddColumn("TakerCharacterGUID", "f_TakerCharacterGUID", 5);
				this.uCouponView.AddColumn("CreateDate", "f_CreateDate", 6);
				this.uCouponView.AddColumn("TakeDate", "f_TakeDate", 7);
				this.uCouponView.AddColumn("RewardGUID1", "f_RewardGUID1", 8);
				this.uCouponView.AddColumn("RewardGUID2", "f_RewardGUID2", 9);
				this.uCouponView.AddColumn("RewardGUID3", "f_RewardGUID3", 10);
				this.uCouponView.AddColumn("RewardGUID4", "f_RewardGUID4", 11);
				this.uCouponView.Bind(dt);
				return;
			}
			this.uCouponView.Visible = false;
		}
	}
}
