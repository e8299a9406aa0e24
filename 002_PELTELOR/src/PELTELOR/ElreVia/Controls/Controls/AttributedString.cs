/*
 * Holds one immutable piece of display text with two flags: whether it is drawn as a clickable
 * link and whether it is enabled. The factories always produce enabled tokens. Content providers
 * hand out sequences of these tokens, and the same instance is passed back when its link is
 * clicked.
 */
using System.Diagnostics;

namespace PELTELOR.ElreVia.Controls.Controls
{
	[DebuggerDisplay("({Text})")]
	public class AttributedString
	{
		private string _stString = null;
		private bool _bDrawAsLinkLabel = false;
		private bool _bEnabled;
		
		protected AttributedString(string stString, bool bDrawAsLinkLabel) : this(stString, bDrawAsLinkLabel, true)
		{
		}
		
		protected AttributedString(string stString, bool bDrawAsLinkLabel, bool bEnabled)
		{
			_stString = stString;
			_bDrawAsLinkLabel = bDrawAsLinkLabel;
			_bEnabled = bEnabled;
		}
		
		public static AttributedString CreateNormalString(string stString)
		{
			return new AttributedString(stString, false, true);
		}
		
		public static AttributedString CreateLinkLabelString(string stString)
		{
			return new AttributedString(stString, true, true);
		}
		
		public string Text
      {
         get
			{
				return _stString;
			}
      }
      
		public bool DrawAsLinkLabel
		{
			get
			{
				return _bDrawAsLinkLabel;
			}
		}

		public bool Enabled
		{
			get
			{
				return _bEnabled;
			}
		}
	}
}
