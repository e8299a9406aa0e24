/*
 * Lays out the tokens of a tree table cell as rectangles and uses them for hit testing, so a view
 * can show a hand cursor over links and forward clicks to the cell's content provider.
 * LinkLabelRendererView connects the table's mouse moves and presses to these helpers, and the
 * same layout drives LinkLabelRenderer's drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public static class LinkLabelUtility
	{
		public struct AttributedNode
		{
			public AttributedString AttributedString { get; set; }
			public System.Drawing.Rectangle Position { get; set; }
		}
		
		public static bool IsOverLink(TreeTableView treeTableView, int x, int y)
		{
			int nModelColumnIndex;
			TreeTableViewNode ttn = treeTableView.GetNodeAt(x, y, out nModelColumnIndex);
			if (ttn != null)
			{
				List<AttributedNode> attrNodes = GetAttributedNodes(ttn, nModelColumnIndex, treeTableView);
				AttributedNode? hitNode = GetHitNode(attrNodes, x, y);
				
				if (hitNode != null)
				{
					// A hit on a plain token counts as not over a link.
					return hitNode.Value.AttributedString.DrawAsLinkLabel;
				}
			}

			return false;
		}

		public static void ClickAt(TreeTableView treeTableView, int x, int y)
		{
			int nModelColumnIndex;
			TreeTableViewNode ttn = treeTableView.GetNodeAt(x, y, out nModelColumnIndex);
			if (ttn != null)
			{
				List<AttributedNode> attrNodes = GetAttributedNodes(ttn, nModelColumnIndex, treeTableView);
				AttributedNode? hitNode = GetHitNode(attrNodes, x, y);
				
				if (hitNode != null)
				{
					// Any hit token is passed on, plain ones included; cells whose value is not a
					// provider are ignored.
					ILinkLabelControlContentProvider content = ttn.CellValues[nModelColumnIndex] as ILinkLabelControlContentProvider;
					if (content != null)
					{
						content.LinkLabelClicked(hitNode.Value.AttributedString);
					}
				}
			}
		}

		public static List<AttributedNode> GetAttributedNodes(TreeTableViewNode node, int nColumnIndex, TreeTableView view)
		{
			List<AttributedNode> lstNodes = new List<AttributedNode>();
			ILinkLabelControlContentProvider content = node.CellValues[nColumnIndex] as ILinkLabelControlContentProvider;
			
			if (content != null)
			{
				int iCurrentOffset = 0;

				System.Drawing.Rectangle nodeBounds = node.GetBounds(nColumnIndex, CellBoundsPortion.Editable);

				foreach (AttributedString attrStr in content.GetStringTokens())
				{
					System.Drawing.Size size = System.Windows.Forms.TextRenderer.MeasureText(attrStr.Text, view.Font);
					int iCurrentWidth;
					// Tokens start two pixels inside the editable part of the cell. A token
					// reaching the right edge is narrowed to the room left minus two, while the
					// offset still advances by its full width. Example: bounds X 10, width 100,
					// tokens 60 and 50 wide: the first sits at 12 with width 60; the second would
					// end at 120, so it sits at 72 with width 38.
					if (nodeBounds.X + iCurrentOffset + size.Width >= nodeBounds.Right)
					{
						iCurrentWidth = nodeBounds.Width - iCurrentOffset - 2;
					}
					else
					{
						iCurrentWidth = size.Width;
					}

					AttributedNode attrNode = new AttributedNode
					{
						AttributedString = attrStr,
						Position = new System.Drawing.Rectangle(
							nodeBounds.X + iCurrentOffset + 2,
							nodeBounds.Y,
							iCurrentWidth,
							nodeBounds.Height)
					};

					lstNodes.Add(attrNode);
					iCurrentOffset += size.Width;
				}
			}

			return lstNodes;
		}

		private static AttributedNode? GetHitNode(List<AttributedNode> nodes, int x, int y)
		{
			// Returns the first rectangle containing the point, or null when none does.
			for(int i = 0; i < nodes.Count; i++)
			{
				AttributedNode an = nodes[i];
				if (an.Position.Contains(x, y))
				{
					return nodes[i];
				}
			}

			return null;
		}
	}

	public class LinkLabelRendererView : TreeTableView
	{
		public LinkLabelRendererView() : base()
		{
			// A mouse press, not a full click, triggers the link.
			this.MouseDown += OnTableClick;
			this.MouseMove += OnMouseMove;
		}

		private void OnTableClick(object sender, MouseEventArgs e)
		{
			LinkLabelUtility.ClickAt(this, e.X, e.Y);
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (LinkLabelUtility.IsOverLink(this, e.X, e.Y))
			{
				this.Cursor = Cursors.Hand;
			}
			else
			{
				this.Cursor = Cursors.Default;
			}
		}
	}
}
