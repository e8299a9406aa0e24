/*
 * Gives the designer a collection editor and a code-serialization converter for GListViewFolder.
 * New entries are always created with the parameterless constructor. The converter reports that an
 * InstanceDescriptor built on that constructor can recreate a folder, and it passes other
 * destination types to the base.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace selmetor.controls
{
	public class GListViewFolderCollectionEditor : System.ComponentModel.Design.CollectionEditor
	{
		public GListViewFolderCollectionEditor(Type type) : base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(GListViewFolder);
		}

		protected override object CreateInstance(Type itemType)
		{
			return new GListViewFolder();
		}
	}

	internal class GListViewFolderConverter : ExpandableObjectConverter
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
			// With isComplete false, the serializer emits the folder's property assignments after
			// the constructor call, so the folder's state survives the round trip.
			if(destinationType == typeof(InstanceDescriptor))			
				//create a instancedescriptor
				return new InstanceDescriptor(typeof(GListViewFolder).GetConstructor(Type.EmptyTypes), null, false);
			else
				return base.ConvertTo(context, culture,value, destinationType);
		}
	}
}
