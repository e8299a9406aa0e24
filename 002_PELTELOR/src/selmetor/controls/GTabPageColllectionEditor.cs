/*
 * Collection editor that creates items through the base editor and, for GTabPage items only,
 * appends the current local date and time to the page text; other item types come back as the base
 * created them.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;

namespace selmetor.controls
{
	public class GTabPageColllectionEditor:System.ComponentModel.Design.CollectionEditor
	{		
		public GTabPageColllectionEditor(Type type): base(type)
		{

		}

		protected override object CreateInstance(Type itemType)
		{
			if( itemType == typeof(GTabPage) )
			{
				GTabPage page = (GTabPage)base.CreateInstance(itemType);
				page.Text += System.DateTime.Now.ToString();
				return page;
			}
			else
			{
				return base.CreateInstance(itemType);
			}
		}

	}
}
