/*
 * Moves one packet property between this leaf node and its binding by reflection: the property's
 * setter is handed to the binding when writing into a packet, and its getter when reading values
 * or states back.
 */
using System;
using System.Windows.Controls;
using System.Reflection;
using SolidCore;

namespace Controls
{
	[AttributeUsage(AttributeTargets.Property,AllowMultiple=true)]
	public class ModelParameterAttribute : LeafNodeAttribute
	{
		public ModelParameterAttribute(Type dataPacketType, string propertyPath)
			: base(dataPacketType, propertyPath) {}

		/** @overload */
		public override void TransferDataToPacket(DataPacket_c dataPacket)
		{
			base.TransferDataToPacket(dataPacket);
			Binding.TransferParameterToPacket(NodeKey.DataProperty.GetSetMethod(),dataPacket);
		}

		/** @overload */
		public override void TransferDataFromPacket(DataPacket_c dataPacket)
		{
			Binding.TransferParameterFromPacket(NodeKey.DataProperty.GetGetMethod(),dataPacket);
		}

		/** @overload */
		public override void TransferStatesFromPacket(DataPacket_c dataPacket)
		{
			Binding.TransferParameterFromPacket(NodeKey.DataProperty.GetGetMethod(),dataPacket);
		}

		/** @overload */
		public override bool HasValidValue()
		{
			// With no binding there is nothing to check, so the value counts as valid.
			if (Binding == null) return(true);
			return(Binding.HasValidValue());
		}
	}
}
