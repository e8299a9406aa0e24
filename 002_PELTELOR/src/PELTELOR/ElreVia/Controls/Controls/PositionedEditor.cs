/*
 * Provides text-box editors for tree table cells and a helper that packs a text selection into one
 * long. BeginEdit builds a TextBox over the cell's editable bounds. The box holds either the cell
 * value converted to text or the key that started the edit, and its Tag holds what AcceptEdit
 * needs to turn the text back into a value. The selection is saved and restored as one number
 * through ControlPositionHelper. Each class exposes one shared instance through a static TextBox
 * property.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// Helper class to encode and decode a position offset
	/// into a (long) offset (top 32 Bits) and length (bottom 32 Bits)
	/// </summary>
	public abstract class ControlPositionHelper
	{
		/// <summary>
		/// The high 32 bits hold the offset and the low 32 bits hold the length.
		/// </summary>
		private static ulong s_OFFSETMASK = 0xffffffff00000000;
		private static ulong s_POSITIONMASK = 0x00000000ffffffff;

		#region Public Methods

		/// <summary>
		/// Combine the an offset position and length into a single long value
		/// for passing between classes.
		/// </summary>
		/// <param name="nOffset">offset.</param>
		/// <param name="nLength">length.</param>
		public static long CombinePosition(int nOffset, int nLength)
		{
			// For example, offset 5 and length 3 give 0x0000000500000003. The length must not be
			// negative, or sign extension would carry into the offset half.
			return ( (long) nOffset << 32) + nLength;
		}

		/// <summary>
		/// Decompose a value returned from control.PositionOffset into
		/// an offset and a length.
		/// </summary>
		/// <param name="nPosition">combined position generated with CombinePosition.</param>
		/// <param name="nOffset">position offset.</param>
		/// <param name="nLength">position length.</param>
		public static void SplitPosition(long nPosition, out int nOffset, out int nLength)
		{
			// Shifts the offset back down: for 0x0000000500000003 this gives 5, and the next line
			// gives 3.
			nOffset = (int) ((nPosition & (long) s_OFFSETMASK) >> 32);
			nLength = (int) (nPosition & (long) s_POSITIONMASK);
		}

		#endregion
	}

	/// <summary>
	/// This is the default <see cref="ITreeTableViewEditor"/> implementation that is used for
	/// editing tree table cells using a text box.
	/// </summary>
	public class TextBoxTreeTableViewEditor : ITreeTableViewEditor2
	{
		#region ITreeTableViewEditor Members

		/// <summary>
		/// A zero cImmediate means no typed key started the edit; otherwise that character replaces
		/// the cell text. bEditComplete is not changed.
		/// </summary>
		public virtual Control BeginEdit(TreeTableViewNode node,
			int nColumnIndex, char cImmediate, ref bool bEditComplete)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}
			TreeTableView view = node.View;
			if (view == null)
			{
				throw new ArgumentException("The node is not associated with a view.");
			}
			object value = node.CellValues[nColumnIndex];
			HorizontalAlignment align = view.Columns2[nColumnIndex].TextAlign;

			TextBox textBox = new TextBox();
			textBox.BackColor = view.BackColor;
			textBox.BorderStyle = BorderStyle.FixedSingle;
			textBox.Bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.Editable);
			textBox.Font = view.Font;
			textBox.ForeColor = view.ForeColor;
            // For example, pressing 'x' on a cell holding 42 starts the edit with the text "x".
            textBox.Text = (cImmediate == (char)0) ? ConvertToString(value) : cImmediate.ToString();
			textBox.TextAlign = align;
			// The value's runtime type lets AcceptEdit convert the text back to the same type. An
			// empty cell leaves Tag null, and AcceptEdit then returns null.
			textBox.Tag = ( value != null) ? value.GetType() : null;
			// Selecting all lets the first keystroke replace the old value. After a typed key, the
			// caret goes after it so typing continues.
			if (cImmediate == (char)0)
			{
				textBox.SelectAll();
			}
			else
			{
				textBox.Select(1, 0);
			}
			return textBox;
		}

		public virtual object AcceptEdit(TreeTableViewNode node, Control control)
		{
			// Tag is a Type only when BeginEdit saw a non-null value.
			if (control.Tag as Type != null)
			{
				return ConvertFromString(control.Text, (Type) control.Tag);
			}
			return null;
		}

		public virtual bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
		{
			return false;
		}

		#endregion

		#region Statics

		/// <summary>
		/// Shared by all callers. It keeps no per-edit state, because that state lives in the
		/// control and its Tag.
		/// </summary>
		private static ITreeTableViewEditor s_textBox = new TextBoxTreeTableViewEditor();
		
		/// <summary>
		/// Gets the default property description editor.
		/// </summary>
		/// <value>The default editor that is used for descriptions (<see cref="TextBoxTreeTableViewEditor"/>).</value>
		public static ITreeTableViewEditor TextBox
		{
			get
			{
				return s_textBox;
			}
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Returns null for a null value or when the converter cannot produce a string, which
		/// leaves the box empty.
		/// </summary>
		protected virtual string ConvertToString(object value)
		{
			if (value != null)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(value);
				if (converter != null && converter.CanConvertTo(typeof(string)))
				{
					return converter.ConvertToString(value);
				}
			}
			return null;
		}

		/// <summary>
		/// Returns null for null text or for a type whose converter cannot read strings. If the
		/// converter rejects the text, the exception is not caught here.
		/// </summary>
		protected virtual object ConvertFromString(string stText, Type type)
		{
			if (stText != null)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(type);
				if (converter != null && converter.CanConvertFrom(typeof(string)))
				{				
					{
						return converter.ConvertFromString(stText);
					}
				}
			}
			return null;
		}
		#endregion

		#region ITreeTableViewEditor2 Members

		/// <summary>
		/// The control must be a TextBox, as BeginEdit creates, or the cast throws.
		/// </summary>
		public void SetPositionOffset(long lPositionOffset, Control control)
		{
			int nOffset = 0, nLength = 0;
			ControlPositionHelper.SplitPosition(lPositionOffset, out nOffset, out nLength);
			TextBox textBox = (TextBox)control;
			textBox.Select(nOffset, nLength);
		}

		/// <summary>
		/// For example, a caret at 4 with 2 characters selected gives (4 &lt;&lt; 32) + 2.
		/// </summary>
		public long GetPositionOffset(Control control)
		{
			TextBox textBox = (TextBox)control;
			int nOffset = textBox.SelectionStart;
			int nLength = textBox.SelectionLength;

			return ControlPositionHelper.CombinePosition(nOffset, nLength);
		}
		#endregion
	}

	/// <summary>
	/// This is the default <see cref="ITreeTableViewEditor"/> implementation that is used for
	/// editing tree table cells using a text box.
	/// </summary>
	public class MultiLineTextBoxTreeTableViewEditor : ITreeTableViewEditor2
	{
		#region ITreeTableViewEditor Members

		public virtual Control BeginEdit(TreeTableViewNode node,
			int nColumnIndex, char cImmediate, ref bool bEditComplete)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}
			TreeTableView view = node.View;
			if (view == null)
			{
				throw new ArgumentException("The node is not associated with a view.");
			}
			object value = node.CellValues[nColumnIndex];
			HorizontalAlignment align = view.Columns2[nColumnIndex].TextAlign;

			Rectangle textBoxRectagle = node.GetBounds(nColumnIndex, CellBoundsPortion.Editable);
			// Four cell heights, so an 18-pixel cell gives a 72-pixel box and several lines show
			// at once.
			textBoxRectagle.Height = textBoxRectagle.Height * 4;

			TextBox textBox = new TextBox();
			textBox.BackColor = view.BackColor;
			textBox.BorderStyle = BorderStyle.FixedSingle;
			textBox.Bounds = textBoxRectagle;
			textBox.Font = view.Font;
			textBox.ForeColor = view.ForeColor;
			textBox.Multiline = true;
			textBox.ScrollBars = ScrollBars.Both;
            textBox.Text = (cImmediate == (char)0) ? ConvertToString(value) : cImmediate.ToString();
			textBox.TextAlign = align;
			textBox.Tag = (value != null) ? value.GetType() : null;
			if (cImmediate == (char)0)
			{
				textBox.SelectAll();
			}
			else
			{
				textBox.Select(1, 0);
			}
			return textBox;
		}

		public virtual object AcceptEdit(TreeTableViewNode node, Control control)
		{
			if (control.Tag as Type != null)
			{
				return ConvertFromString(control.Text, (Type)control.Tag);
			}
			return null;
		}

		public virtual bool OneClickEdit(TreeTableViewNode node, int nColumnIndex)
		{
			return false;
		}

		#endregion

		#region Statics

		private static ITreeTableViewEditor s_textBox = new MultiLineTextBoxTreeTableViewEditor();

		/// <summary>
		/// Gets the default property description editor.
		/// </summary>
		/// <value>The default editor that is used for descriptions (<see cref="TextBoxTreeTableViewEditor"/>).</value>
		public static ITreeTableViewEditor TextBox
		{
			get
			{
				return s_textBox;
			}
		}

		#endregion

		#region Helpers

		protected virtual string ConvertToString(object value)
		{
			if (value != null)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(value);
				if (converter != null && converter.CanConvertTo(typeof(string)))
				{
					return converter.ConvertToString(value);
				}
			}
			return null;
		}

		protected virtual object ConvertFromString(string stText, Type type)
		{
			if (stText != null)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(type);
				if (converter != null && converter.CanConvertFrom(typeof(string)))
				{
					{
						return converter.ConvertFromString(stText);
					}
				}
			}
			return null;
		}
		#endregion

		#region ITreeTableViewEditor2 Members

		public void SetPositionOffset(long lPositionOffset, Control control)
		{
			int nOffset = 0, nLength = 0;
			ControlPositionHelper.SplitPosition(lPositionOffset, out nOffset, out nLength);
			TextBox textBox = (TextBox)control;
			textBox.Select(nOffset, nLength);
		}

		public long GetPositionOffset(Control control)
		{
			TextBox textBox = (TextBox)control;
			int nOffset = textBox.SelectionStart;
			int nLength = textBox.SelectionLength;

			return ControlPositionHelper.CombinePosition(nOffset, nLength);
		}
		#endregion
	}

	/// <summary>
	/// Returns the raw text with no conversion, so even a cell that was empty yields what was
	/// typed.
	/// </summary>
	public class ExpressionTextBoxTreeTableViewEditor : TextBoxTreeTableViewEditor
	{
		#region Helpers

		public override object AcceptEdit(TreeTableViewNode node, Control control)
		{
			return control.Text;
		}

		#endregion

		#region Statics
		private static ITreeTableViewEditor s_textBox = new ExpressionTextBoxTreeTableViewEditor();

		/// <summary>
		/// new hides the base property, so this class's TextBox returns its own instance rather
		/// than the plain editor.
		/// </summary>
		public static new ITreeTableViewEditor TextBox
		{
			get
			{
				return s_textBox;
			}
		}
		#endregion

	}

	public class IconTextBoxTreeTableViewEditor : TextBoxTreeTableViewEditor
	{
		#region TextBoxTreeTableViewEditor Overrides

		public override Control BeginEdit(TreeTableViewNode node,
			int nColumnIndex, char cImmediate, ref bool bEditComplete)
		{
			// Cells that do not hold icon-label data get no editor: null is returned.
			IconLabelTreeTableViewCellData cellData = node.CellValues[nColumnIndex] as IconLabelTreeTableViewCellData;
			if (cellData != null)
			{
				// The base call shows the label through the ConvertToString override below. Tag is
				// then replaced by the whole cell data, so AcceptEdit can keep the image and the
				// label's type.
				Control control = base.BeginEdit(node, nColumnIndex, cImmediate, ref bEditComplete);
				control.Tag = cellData;
				return control;
			}
			return null;
		}

		public override object AcceptEdit(TreeTableViewNode node, Control control)
		{
			if (control.Tag is IconLabelTreeTableViewCellData)
			{
				IconLabelTreeTableViewCellData cellData = (IconLabelTreeTableViewCellData)control.Tag;
				if (cellData.Label != null)
				{
					// Converts the text to the old label's runtime type and pairs it with the same
					// image. A null label yields null.
					object label = ConvertFromString(control.Text, cellData.Label.GetType());
					return new IconLabelTreeTableViewCellData(cellData.Image, label);
				}
			}
			return null;
		}

		/// <summary>
		/// Uses ToString instead of a TypeConverter, and an absent label shows as empty text.
		/// </summary>
		protected override string ConvertToString(object value)
		{
			IconLabelTreeTableViewCellData cellData = value as IconLabelTreeTableViewCellData;
			if (cellData == null || cellData.Label == null)
			{
				return string.Empty;
			}
			return cellData.Label.ToString();
		}
		#endregion

		#region Statics
		private static ITreeTableViewEditor s_textBox = new IconTextBoxTreeTableViewEditor();

		public static new ITreeTableViewEditor TextBox
		{
			get
			{
				return s_textBox;
			}
		}
		#endregion
	}
}
