/*
 * Leaf node for a parameter list that only passes packet writes to the base class and reads
 * nothing back from a packet.
 */
using System;
using System.Windows.Controls;
using SolidCore;

namespace Controls
{
	public class ModelParameterListAttribute : LeafNodeAttribute
	{
		public ModelParameterListAttribute(Type dataPacketType, string propertyPath)
			: base(dataPacketType, propertyPath) {}

		/** @overload */
		public override void TransferDataToPacket(DataPacket_c dataPacket)
		{
			base.TransferDataToPacket(dataPacket);
		}

		/** @overload */
		public override void TransferDataFromPacket(DataPacket_c dataPacket)
		{
		}
	}
}
