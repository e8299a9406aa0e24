using System;

using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.Controls.MessageBoxes;
using PELTELOR.ElreVia.Controls.Common;
using System.ComponentModel;
using System.Resources;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class SetValueRangeTextBoxTreeTableViewEditor : PELTELOR.ElreVia.Controls.Controls.TextBoxTreeTableViewEditor
	{		
		#region construction
		
		///<summary>
		///Creates a text box editor that only accepts integer values inside a range.
		///The range is given as "min;max", both values must be integers.
		///</summary>
		/// <param name="Range">The range in the form "min;max".</param>

		public SetValueRangeTextBoxTreeTableViewEditor(string Range)
		{
			if (Range.Length != 0)
			{
				string[] stValue = Range.Split(';');
				if (stValue.Length == 2)
				{

					string firstElement = stValue[0];
					string secondElement = stValue[1];

					string[] firstParts = firstElement.Split(',', '.');
					bool bErr = false;
					if (firstParts.Length >= 2)	{ _iMin = 1; bErr = true; }
					else 											{ _iMin = int.Parse(firstElement); }

					string[] secondParts = secondElement.Split(',', '.');
					if (secondParts.Length >= 2) 	{ _iMax = 100; bErr = true; }
					else 										{ _iMax = int.Parse(secondElement); }
					
					try
					{
						if (bErr || _iMin == _iMax)
						{
							throw new WarningException(PropertyControlStrings.ElementAttributeError);
						}
					}
					catch (WarningException e)
					{
						DisplayMessage.Warning(e.Message);
					}
				}

			}
		}		
		#endregion
		#region override
		/// <summary>	
		/// Convert the text to a value.
		/// </summary>
		///<exception cref="ArgumentOutOfRangeException">Convert is not successful.</exception>
		/// <param name="stText">The text to convert.</param>
		/// <param name="type">The data type expected.</param>
		/// <returns>The converted value.</returns>
		protected override object ConvertFromString(string stText, System.Type type)
		{
			if (null != stText)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(type);
				if (null != converter && converter.CanConvertFrom(typeof(string)))
				{
					object value = converter.ConvertFromString(stText);
					long variant = (long)converter.ConvertTo(value, typeof(long));
					if (variant < _iMin || variant > _iMax)
						throw new ArgumentOutOfRangeException("stText", PropertyControlStrings.InvalidInput_OutOfRange_Err);

					return converter.ConvertFromString(stText);
				}
			}
			return null;
		}
		#endregion
		#region properties
		public new static ITreeTableViewEditor TextBox
		{
			get { return s_textBox; }
		}
		#endregion
		#region fields
		private int _iMin;	// min
		private int _iMax;	// max
		private static ITreeTableViewEditor s_textBox = new PELTELOR.ElreVia.Controls.Controls.TextBoxTreeTableViewEditor();		
		#endregion
	}
}
