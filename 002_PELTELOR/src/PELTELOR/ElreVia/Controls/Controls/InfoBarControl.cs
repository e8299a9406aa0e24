/*
 * User control that stacks a colored, clickable header strip above a replaceable content control.
 * Setting ContentControl rebuilds the child list so the content fills the space under the header.
 * A click on the header's link label is passed on to HeaderClick subscribers through a
 * WeakMulticastDelegate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// A control which can be used to (re)place an existing control with an added header, something like 
	/// "click to return to design view". Could be used where large unused areas would otherwhise accumulate.
	/// </summary>
	public class InfoBarControl : UserControl
	{
		Control _contentControl = null;

		#region // Members

		private System.Windows.Forms.LinkLabel _headerPanelLabel;
		private System.Windows.Forms.Panel _headerPanel;
		/// <summary>
		/// Subscribers to HeaderClick, combined and removed through WeakMulticastDelegate's static
		/// helpers. This is null until the first subscription.
		/// </summary>
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehHeaderClick = null;
		private System.ComponentModel.Container components = null;
		#endregion

		#region // Object life cycle

		public InfoBarControl()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if ( null != components )
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}
		#endregion


		#region // Properties

		/// <summary>
		/// The text shown in the header part of this control.
		/// </summary>
		public string HeaderText
		{
			get{ return _headerPanelLabel.Text; }
			set{ _headerPanelLabel.Text = value; }
		}

		/// <summary>
		/// Shows or hides the header part of the control displaying its background color.
		/// </summary>
		public bool HeaderVisible
		{
			get { return _headerPanel.Visible; }
			set { _headerPanel.Visible = value; }
		}
		
		/// <summary>
		/// The header part of this control is clickable if this flag is true and therefore it changes the mouse-over appearance.
		/// </summary>
		public bool HeaderClickable
		{
			// Toggles the link label's Enabled state. The disabled link color equals the normal
			// link color, so the text color stays the same and only clicks and the hover underline
			// stop.
			get { return _headerPanelLabel.Enabled; }
			set { _headerPanelLabel.Enabled = value; }
		}

		public Control ContentControl
		{
			get { return _contentControl; }
			set
			{
				// Passing null leaves only the header. The previous content is removed from
				// Controls but not disposed here, so its owner stays responsible for it.
				_contentControl = value;
				Controls.Clear();
				if (value != null)
				{
					value.Dock = DockStyle.Fill;
					Controls.Add(value);
				}
				// Adding the header after the content puts it last in the collection, which
				// Windows Forms docks first. The Top-docked header therefore takes its strip and
				// the Fill content takes what remains below.
				Controls.Add(_headerPanel);
			}
		}
		#endregion


		#region // Events
		/// <summary>
		/// Occurs when the parts of this control have been clicked.
		/// </summary>
		public event EventHandler HeaderClick
		{
			add { _ehHeaderClick = WeakMulticastDelegate.CombineUnique(_ehHeaderClick, value); }
			remove { _ehHeaderClick = WeakMulticastDelegate.Remove(_ehHeaderClick, value); }
		}

		protected virtual void OnHeaderClick(EventArgs e)
		{
			// The handlers receive sender and arguments packed in an object array, matching the
			// EventHandler signature.
			if (_ehHeaderClick != null)
				_ehHeaderClick.Invoke(new object[] { this, e });
		}
		#endregion


		#region // Event handlers

		private void OnLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Any link click is reported with empty arguments, without details of which link was
			// clicked.
			OnHeaderClick(EventArgs.Empty);
		}
		#endregion


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._headerPanel = new System.Windows.Forms.Panel();
			this._headerPanelLabel = new System.Windows.Forms.LinkLabel();
			this._headerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _headerPanel
			// 
			this._headerPanel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this._headerPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._headerPanel.Controls.Add(this._headerPanelLabel);
			this._headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._headerPanel.ForeColor = System.Drawing.SystemColors.ControlText;
			this._headerPanel.Location = new System.Drawing.Point(0, 0);
			this._headerPanel.Name = "_headerPanel";
			this._headerPanel.Size = new System.Drawing.Size(320, 24);
			this._headerPanel.TabIndex = 0;
			// 
			// _headerPanelLabel
			// 
			this._headerPanelLabel.ActiveLinkColor = System.Drawing.SystemColors.HighlightText;
			this._headerPanelLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._headerPanelLabel.DisabledLinkColor = System.Drawing.SystemColors.HighlightText;
			this._headerPanelLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._headerPanelLabel.ForeColor = System.Drawing.SystemColors.HighlightText;
			this._headerPanelLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this._headerPanelLabel.LinkColor = System.Drawing.SystemColors.HighlightText;
			this._headerPanelLabel.Location = new System.Drawing.Point(16, 0);
			this._headerPanelLabel.Name = "_headerPanelLabel";
			this._headerPanelLabel.Size = new System.Drawing.Size(288, 24);
			this._headerPanelLabel.TabIndex = 1;
			this._headerPanelLabel.TabStop = true;
			this._headerPanelLabel.Text = "<Label>";
			this._headerPanelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._headerPanelLabel.VisitedLinkColor = System.Drawing.SystemColors.HighlightText;
			this._headerPanelLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkClicked);
			// 
			// InfoBarControl
			// 
			this.Controls.Add(this._headerPanel);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "InfoBarControl";
			this.Size = new System.Drawing.Size(320, 240);
			this._headerPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
