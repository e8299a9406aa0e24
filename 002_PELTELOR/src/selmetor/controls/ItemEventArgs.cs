/*
 * Event data that carries one GListViewItem, fixed at construction and exposed read-only.
 */
using System;

namespace selmetor.controls {	
	public class ItemEventArgs : EventArgs	{
		private GListViewItem item;
		public ItemEventArgs( GListViewItem item )		{ 			
			this.item = item;
		}
		public GListViewItem Item	{
			get { return item; }
		}
	}
}
