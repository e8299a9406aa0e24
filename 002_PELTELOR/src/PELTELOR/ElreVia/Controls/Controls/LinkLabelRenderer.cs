/*
 * Draws a tree table cell whose value supplies text tokens, placing each token where
 * LinkLabelUtility puts it, so the drawing matches the hit areas used for clicks and cursor
 * changes. Link tokens are drawn in blue with an underline drawn by hand, and plain tokens in the
 * cell's fore color. Both sit over a background that the cell value may recolor. The text form of
 * such a cell is its tokens joined together; other values fall back to the base renderer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class LinkLabelRenderer : LabelTreeTableViewRenderer
	{
		/// <summary>
		/// One shared instance, exposed through Renderer, which hides the base class's property of
		/// the same name.
		/// </summary>
		private static readonly ITreeTableViewRenderer _renderer = new LinkLabelRenderer();
		private static readonly Color _defaultLinkColor = Color.Blue;
		
		public new static ITreeTableViewRenderer Renderer
		{
			get
			{
				return _renderer;
			}
		}
		
		public override void DrawCell(TreeTableViewNode node, int nModelColumnIndex, Graphics g)
		{
			TreeTableView ttv = CheckPreconditions(node, g);
			bool bReadOnly = IsReadOnly(node, nModelColumnIndex);
         
			DrawBackground(node, nModelColumnIndex, g);

			StringFormat stringFormat = GetStringFormat(ttv, nModelColumnIndex);
			TextFormatFlags tff = GetTextFormatFlags(stringFormat);
			Rectangle rcNodeBoundaries = node.GetBounds(nModelColumnIndex, CellBoundsPortion.Cell);
			         
			List<LinkLabelUtility.AttributedNode> attributedNodes = LinkLabelUtility.GetAttributedNodes(node, nModelColumnIndex, ttv);
			foreach (LinkLabelUtility.AttributedNode an in attributedNodes)
			{
				string stText = an.AttributedString.Text;

				// the returned string might be multiline, text in DrawText doesn't work with "\n" so substitute it
				stText = stText.Replace("\r\n", "  ");
				stText = stText.Replace("\r", "  ");
				stText = stText.Replace("\n", "  ");
				
				// A new brush and a new font are made for each token and disposed after that token
				// is drawn.
				using (Brush brush = bReadOnly ? GetReadOnlyForeColorBrush(node, nModelColumnIndex) : GetForeColorBrush(node, nModelColumnIndex))
				{
					using (Font font = new Font(ttv.Font, GetFontStyle(node, nModelColumnIndex)))
					{
						// DrawText can't handle strings which are more than 4096 characters long
						if (stText.Length > 4096)
						{
							stText = stText.Substring(0, 4096);
						}

						// use TextRenderer only if brush has type SolidBrush
						SolidBrush solidBrush = brush as SolidBrush;
						// Only a solid brush gives a single color for TextRenderer; other brushes
						// draw through Graphics.DrawString with the column's StringFormat and get
						// no link color or underline.
						if (solidBrush != null)
						{
							Color clrTextColor;
							if (an.AttributedString.DrawAsLinkLabel && stText != string.Empty)
							{
								clrTextColor = _defaultLinkColor;
								// Example: a token with left 12, right 72 and bottom 20 gets an
								// underline from x 14 to x 68 at y 16.
								int x1 = an.Position.Left + 2;
								int x2 = an.Position.Right - 4;
								int y1 = an.Position.Bottom - 4;
								int y2 = an.Position.Bottom - 4;
								DrawUnderline(g, rcNodeBoundaries, x1, x2, y1, y2);
							}
							else
							{
								clrTextColor = solidBrush.Color;
							}
							TextRenderer.DrawText(g, stText, font, an.Position, clrTextColor, Color.Transparent, tff);
						}
						else
						{
							g.DrawString(stText, font, brush, an.Position, stringFormat);
						}
					}
				}
			}
		}

		private static void DrawUnderline(Graphics g, Rectangle nodeBoundaries, int x1, int x2, int y1, int y2)
		{
			// The underline is skipped when either end lies at or past the cell's right edge.
			if ((x1 < nodeBoundaries.Right) && (x2 < nodeBoundaries.Right))
			{
				using (Pen pen = new Pen(_defaultLinkColor))
				{
					g.DrawLine(pen, x1, y1, x2, y2);
				}
			}
		}

		private static TreeTableView CheckPreconditions(TreeTableViewNode node, Graphics g)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}
			if (g == null)
			{
				throw new ArgumentNullException("g");
			}

			TreeTableView ttv = node.View;
			if (ttv == null)
			{
				throw new ArgumentException("The node is not associated with a view.");
			}

			return ttv;
		}
		
		public override string GetStringRepresentation(TreeTableViewNode node, int nModelColumnIndex)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}
			TreeTableView ttv = node.View;
			if (ttv == null)
			{
				throw new ArgumentException("The node is not associated with a view.");
			}

			// Reads the value through the model node, whereas drawing and hit testing read
			// node.CellValues.
			ILinkLabelControlContentProvider contentProvider = ttv.GetModelNode(node).GetValue(nModelColumnIndex) as ILinkLabelControlContentProvider;
			if (contentProvider == null)
			{
				return base.GetStringRepresentation(node, nModelColumnIndex);
			}
			
			StringBuilder sb = new StringBuilder();
			
			foreach (AttributedString attributedString in contentProvider.GetStringTokens())
			{
				sb.Append(attributedString.Text);
			}
			
			return sb.ToString();
		}

		public LinkLabelRenderer() : base(false)
		{
		}

		private void DrawBackground(TreeTableViewNode node, int nModelColumnIndex, Graphics g)
		{
			Rectangle nodeBoundaries = node.GetBounds(nModelColumnIndex, CellBoundsPortion.Cell);

			using (Brush brush = GetBackColorBrush(node, nModelColumnIndex))
			{
				ILinkLabelControlBackgroundProvider backgroundProvider = node.CellValues[nModelColumnIndex] as ILinkLabelControlBackgroundProvider;
				if (backgroundProvider != null)
				{
					Color backColor = backgroundProvider.BackgroundColor;
					(brush as SolidBrush).Color = backColor;
					g.FillRectangle(brush, nodeBoundaries);
				}
				else
				{
					g.FillRectangle(brush, nodeBoundaries);
				}
			}
		}
	
		private bool IsReadOnly(TreeTableViewNode node, int nModelColumnIndex)
		{
			bool bReadOnly = false;

			// _bConsiderReadOnly comes from the base class; when it is off, cells always draw with
			// the normal fore color.
			if (_bConsiderReadOnly)
			{
				bReadOnly = node.View.ReadOnly;
				if (bReadOnly == false && node.View != null)
				{
					ITreeTableNode ttn = node.View.GetModelNode(node);
					if (ttn != null)
					{
						// A cell counts as read only when the whole view is read only or the model
						// node says this column is not editable.
						bReadOnly |= (ttn.IsEditable(nModelColumnIndex) == false);
					}
				}
			}
			return bReadOnly;
		}
		
		private TextFormatFlags GetTextFormatFlags(StringFormat stringFormat)
		{
			TextFormatFlags tffResult =
				TextFormatFlags.EndEllipsis |
				TextFormatFlags.NoPrefix |
				TextFormatFlags.SingleLine |
				TextFormatFlags.VerticalCenter;

			switch (stringFormat.Alignment)
			{
				case StringAlignment.Near:
					// Near adds nothing, since Default is zero and left alignment is already the
					// default.
					tffResult |= TextFormatFlags.Default;
					break;
				case StringAlignment.Center:
					tffResult |= TextFormatFlags.HorizontalCenter;
					break;
				case StringAlignment.Far:
					tffResult |= TextFormatFlags.Right;
					break;
				default:
					break;
			}

			return tffResult;
		}
	}
}
