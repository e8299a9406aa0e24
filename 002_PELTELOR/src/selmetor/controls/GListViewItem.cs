/*
 * Lets the designer edit collections of GListViewItem and write each item into generated code. The
 * editor always creates GListViewItem through its parameterless constructor, whatever item type is
 * asked for. The converter tells serialization to rebuild items with that same constructor and
 * leaves every other conversion to the expandable-object base.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace selmetor.controls
{
	public class GListViewItemCollectionEditor : System.ComponentModel.Design.CollectionEditor
	{
		public GListViewItemCollectionEditor(Type type) : base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(GListViewItem);
		}

		protected override object CreateInstance(Type itemType)
		{
			return new GListViewItem();
		}
	}

	internal class GListViewItemConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			//see whether the value is should be serialized as 
			//an "InstanceDescriptor" or not
			if(destinationType == typeof(InstanceDescriptor))
				return true;
			else
				return base.CanConvertTo(context, destinationType); 
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,object value, Type destinationType)
		{
			// The false completeness flag tells the code serializer that the constructor call
			// alone does not restore the item. The serializer then also writes out the item's
			// properties.
			if(destinationType == typeof(InstanceDescriptor))			
				//create a instancedescriptor
				return new InstanceDescriptor(typeof(GListViewItem).GetConstructor(Type.EmptyTypes), null, false);
			else
				return base.ConvertTo(context, culture,value, destinationType);
		}
	}
}
