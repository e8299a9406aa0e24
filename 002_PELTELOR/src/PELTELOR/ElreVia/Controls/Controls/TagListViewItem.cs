/*
 * Holds one tag's display text and an associated object, both fixed at construction, plus a State
 * that TagListView toggles on click and reads to draw its active overlay.
 */
using System;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class TagListViewItem
	{
		#region fields
		private Object _tag;
		private String _text;
		private TagListViewItemState _eState;

		#endregion

		#region C'tor
		public TagListViewItem(Object tag, String text)
		{
			this._tag = tag;
			this._text = text;
		}
		#endregion

		#region properties
		public Object Tag
		{
			get
			{
				return this._tag;
			}
		}

		public String Text
		{
			get
			{
				return this._text;
			}
		}

		public TagListViewItemState State
		{
			get
			{
				return this._eState;
			}
			set
			{
				this._eState = value;
			}
		}
		#endregion
	}
}
