/*
 * Shows one line of text built from tokens supplied by a content provider, with plain tokens in
 * owner-drawn labels and link tokens in LinkLabel controls placed side by side. SetContent
 * rebuilds the child controls to match the token counts and records them in token order. The first
 * paint then measures each text and lines the controls up from left to right, because measuring
 * needs the paint's Graphics. Clicking a link hands its token back to the provider, and the Font,
 * alignment and offset setters apply to whatever children exist at that moment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Diagnostics.CodeAnalysis;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class LinkLabelControl : UserControl
	{
		private IContainer components;
		private Label _label1;
		private LinkLabel _linkLabel1;
		private delegate void GenericControlModifyingAction(Control ctrl);
		private ILinkLabelControlContentProvider _contentProvider;
		private List<Control> _lstControls;
		/// <summary>
		/// Cleared by SetContent and set by the first OnPaint that finds controls, so layout runs
		/// once for each new content.
		/// </summary>
		private bool _bControlsCorrectlyLayouted = false;
		private OwnerDrawnLabel[] _allLabels = null;
		private LinkLabel[] _allLinkLabels = null;
		/// <summary>
		/// Blue only until controls are built; after that it takes a new LinkLabel's own LinkColor,
		/// so enabled links keep the standard color.
		/// </summary>
		private Color _defaultLinkColor = Color.Blue;

		public LinkLabelControl()
		{
			InitializeComponent();
		}

		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
				// Child fonts follow the control's font, and SetContent also copies this.Font to
				// every new child, so a font set earlier carries over.
				DoGenericControlModifyingAction(
					delegate(Control ctrl)
					{
						ctrl.Font = value;
					}
				);
			}
		}

		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		public ContentAlignment TextAlign
		{
			get
			{
				if (_allLabels != null && _allLabels.Length > 0)
				{
					return _allLabels[0].TextAlign;
				}
				else
				{
					return ContentAlignment.TopLeft;
				}
			}
			set
			{
				// Only children that already exist are changed; SetContent creates fresh labels,
				// so an alignment set before it is not kept.
				DoGenericControlModifyingAction(
					delegate(Control ctrl)
					{
						Label label = ctrl as Label;
						if (label != null)
						{
							label.TextAlign = value;
						}
					}
				);
			}
		}

		public int VerticalOffset
		{
			set
			{
				DoGenericControlModifyingAction(
					delegate(Control ctrl)
					{
						OwnerDrawnLabel label = ctrl as OwnerDrawnLabel;
						if (label != null)
						{
							label.VerticalOffset = value;
							// Each set grows every owner-drawn label by the offset, so setting it
							// twice adds the offset twice.
							label.Height += value;
						}
					}
				);
			}
		}

		/// <summary>
		/// Rebuilds all children for the given counts. It clears the old ones, creates the labels
		/// first and the link labels after, gives tab indexes in that order, and adds everything at
		/// the origin with zero margins for OnPaint to place.
		/// </summary>
		private void InitializeComponent(int iCountLabels, int iCountLinkLabels)
		{
			Control[] oldControls = this.Controls.Cast<Control>().ToArray();
			this.Controls.Clear();
			foreach (Control oldControl in oldControls)
			{
				oldControl.Dispose();
			}

			_allLabels = new OwnerDrawnLabel[iCountLabels];
			for (int i = 0; i < iCountLabels; i++)
			{
				_allLabels[i] = new OwnerDrawnLabel();
			}

			_allLinkLabels = new LinkLabel[iCountLinkLabels];
			for (int i = 0; i < iCountLinkLabels; i++)
			{
				_allLinkLabels[i] = new LinkLabel();
			}

			if (0 < iCountLinkLabels)
			{
				// save the default link color for later reuse in method SetContent()
				_defaultLinkColor = _allLinkLabels[0].LinkColor;
			}

		
			this.SuspendLayout();

			int iTabIndex = 0;
			for (int i = 0; i < iCountLabels; i++)
			{
				InitializeLabel(_allLabels[i], "_label" + i.ToString(), iTabIndex);
				iTabIndex++;
			}

			for (int i = 0; i < iCountLinkLabels; i++)
			{
				InitializeLinkLabel(_allLinkLabels[i], "_linkLabel" + i.ToString(), iTabIndex);
				iTabIndex++;
			}
			
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

			for (int i = 0; i < iCountLabels; i++)
			{
				this.Controls.Add(_allLabels[i]);
			}
			for (int i = 0; i < iCountLinkLabels; i++)
			{
				this.Controls.Add(_allLinkLabels[i]);
			}

			this.Name = "LinkLabelControl";
			this.Size = new System.Drawing.Size(651, 19);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void InitializeLabel(OwnerDrawnLabel label, string stName, int iTabIndex)
		{
			label.AutoSize = true;
			label.Location = new System.Drawing.Point(0, 0);
			label.Name = stName;
			label.Size = new System.Drawing.Size(35, 13);
			label.TabIndex = iTabIndex;
			label.Text = string.Empty;
			label.Margin = Padding.Empty;
		}

		private void InitializeLinkLabel(LinkLabel linkLabel, string stName, int iTabIndex)
		{
			linkLabel.AutoSize = true;
			linkLabel.Location = new System.Drawing.Point(0, 0);
			linkLabel.Name = stName;
			linkLabel.Size = new System.Drawing.Size(55, 13);
			linkLabel.TabIndex = iTabIndex;
			linkLabel.TabStop = true;
			linkLabel.Text = string.Empty;
			linkLabel.Margin = Padding.Empty;
		}

		private void GetCountRequiredControls(ILinkLabelControlContentProvider contentProvider, out int iCountLabels, out int iCountLinkLabels)
		{
			iCountLabels = 0;
			iCountLinkLabels = 0;
			foreach (AttributedString attrStr in contentProvider.GetStringTokens())
			{
				if (attrStr.DrawAsLinkLabel)
				{
					iCountLinkLabels++;
				}
				else
				{
					iCountLabels++;
				}
			}
		}

		public void SetContent(ILinkLabelControlContentProvider contentProvider)
		{
			_contentProvider = contentProvider;

			int iCountLabels = 0;
			int iCountLinkLabels = 0;
			GetCountRequiredControls(contentProvider, out iCountLabels, out iCountLinkLabels);

			InitializeComponent(iCountLabels, iCountLinkLabels);

			// The stacks hand out controls starting from the last one created; which control gets
			// which token does not matter, because layout follows the order of _lstControls.
			Stack<LinkLabel> linkLabels = new Stack<LinkLabel>();
			Stack<OwnerDrawnLabel> labels = new Stack<OwnerDrawnLabel>();
			for (int i = 0; i < iCountLabels; i++)
			{
				labels.Push(_allLabels[i]);
			}
			for (int i = 0; i < iCountLinkLabels; i++)
			{
				linkLabels.Push(_allLinkLabels[i]);
			}

			Font fntControlFont = this.Font;
			_lstControls = new List<Control>();
			_bControlsCorrectlyLayouted = false;
			
			foreach (AttributedString attrStr in contentProvider.GetStringTokens())
			{
				Control ctrl = null;
				if (attrStr.DrawAsLinkLabel)
				{
					LinkLabel linkLabel = linkLabels.Pop();
					ctrl = linkLabel;
					linkLabel.Tag = attrStr;
					// Tag carries the token so EventHandler can give it back to the provider.
					linkLabel.LinkClicked += EventHandler;
					if (attrStr.Enabled)
					{
						linkLabel.LinkColor = _defaultLinkColor;
					}
					else
					{
						linkLabel.LinkColor = Color.Red;
					}
				}
				else
				{
					ctrl = labels.Pop();
				}
				if (ctrl != null)
				{
					ctrl.Text = attrStr.Text;
					ctrl.Font = fntControlFont;
					_lstControls.Add(ctrl);
				}
			}
		}

		/// <summary>
		/// Returns the pixel width of stText for laying out adjacent controls. This is either the
		/// MeasureString width plus one, or the spread of pixels the text actually colors in a
		/// scratch bitmap, plus two.
		/// </summary>
		private static int MeasureStringWidth(Graphics graphics, string stText, Font font, bool bUseMeasureStringResult)
		{
			// Don't delete the following lines!
			// The method Graphics.MeasureString() is known to return bad results in case of leading or trailing
			// blanks.
			while (stText.EndsWith(" "))
			{
				// TrimEnd drops all trailing blanks and a single digit is appended, so a run of
				// trailing blanks is measured as one digit: "ab   " becomes "ab1".
				stText = stText.TrimEnd() + "1";
			}

			while (stText.StartsWith(" "))
			{
				stText = "1" + stText.TrimStart();
			}

			if (bUseMeasureStringResult)
			{
				SizeF sizef = graphics.MeasureString(stText, font);
				return (int)sizef.Width + 1;
			}

			// The Graphics.MeasureString method gives some times too high values which results in no
			// adjacency of the label and the next element.
			// So the string is drawn into a bitmap and the horizontal range of all pixels
			// which differ from the bitmap's background color gives the approximate width of the string.
			SizeF sizef2 = graphics.MeasureString(stText, font);
			int iWidth = (int)sizef2.Width + 1;
			using (Bitmap bmp = new Bitmap(iWidth, (int)sizef2.Height + 1, graphics))
			{
				// The untouched corner pixel gives the background color; any pixel that differs
				// after drawing counts as text.
				Color clrBackground = bmp.GetPixel(0, 0);
				using (Graphics bmpGraphics = Graphics.FromImage(bmp))
				{
					bmpGraphics.DrawString(stText, font, Brushes.Red, 0, 0);
				}
				int minX = bmp.Width;
				int maxX = 0;

				for (int y = 0; y < bmp.Height; y++)
				{
					for (int x = 0; x < bmp.Width; x++)
					{
						Color clrActual = bmp.GetPixel(x, y);
						if (clrBackground != clrActual)
						{
							minX = Math.Min(minX, x);
							maxX = Math.Max(maxX, x);
						}
					}
				}

				// Example: text that colors columns 3 through 40 gives 2 + 37 = 39.
				return 2 + (maxX - minX);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// immediately after initialization Graphics is not filled, yet;
			// so you only can do this layout here:
			if (_bControlsCorrectlyLayouted == false)
			{
				if (_lstControls != null)
				{
					_bControlsCorrectlyLayouted = true;
					int yLabel = 2;	// unexplicable vertical offset
					int xLabel = 0;
					int iCountControls = _lstControls.Count;
					int iIndex = 0;
					foreach (Control ctrl in _lstControls)
					{
						iIndex++;
						// Only the last control uses the wider MeasureString result; the others
						// use the tighter pixel width so each one abuts the next.
						bool bUseMeasureStringResult = iIndex == iCountControls;
						ctrl.BringToFront();
						int iCorrectWidth = MeasureStringWidth(e.Graphics, ctrl.Text, ctrl.Font, bUseMeasureStringResult);
						ctrl.Location = new Point(xLabel, yLabel);
						ctrl.Width = iCorrectWidth;
						// Example: widths 40 and 25 place the controls at x = 0 and x = 40, all at
						// y = 2.
						xLabel += iCorrectWidth;
					}
				}
			}
			base.OnPaint(e);
		}

		private void EventHandler(object sender, LinkLabelLinkClickedEventArgs e)
		{
			LinkLabel linkLabel = sender as LinkLabel;
			if (linkLabel == null)
				return;

			AttributedString attrStr = linkLabel.Tag as AttributedString;
			if(attrStr != null)
				_contentProvider.LinkLabelClicked(attrStr);
		}

		private void DoGenericControlModifyingAction(GenericControlModifyingAction action)
		{
			if (_allLabels != null)
			{
				foreach (Control ctrl in _allLabels)
				{
					action(ctrl);
				}
			}
			
			if (_allLinkLabels != null)
			{
				foreach (Control ctrl in _allLinkLabels)
				{
					action(ctrl);
				}
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Designer layout with a sample label and link; SetContent removes it through
		/// Controls.Clear and builds the real children.
		/// </summary>
		private void InitializeComponent()
		{
			this._label1 = new System.Windows.Forms.Label();
			this._linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// _label1
			// 
			this._label1.AutoSize = true;
			this._label1.Location = new System.Drawing.Point(3, 0);
			this._label1.Name = "_label1";
			this._label1.Size = new System.Drawing.Size(35, 13);
			this._label1.TabIndex = 0;
			this._label1.Text = "label1";
			// 
			// _linkLabel1
			// 
			this._linkLabel1.AutoSize = true;
			this._linkLabel1.Location = new System.Drawing.Point(44, 0);
			this._linkLabel1.Name = "_linkLabel1";
			this._linkLabel1.Size = new System.Drawing.Size(55, 13);
			this._linkLabel1.TabIndex = 2;
			this._linkLabel1.TabStop = true;
			this._linkLabel1.Text = "linkLabel1";
			// 
			// LinkLabelControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._linkLabel1);
			this.Controls.Add(this._label1);
			this.Name = "LinkLabelControl";
			this.Size = new System.Drawing.Size(651, 19);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
