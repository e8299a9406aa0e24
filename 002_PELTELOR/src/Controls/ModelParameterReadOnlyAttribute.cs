/*
 * Read-only parameter node: it ignores data-change notices and never writes into a packet, but
 * still reads values from a packet through the base class.
 */
using System;
using System.Windows.Controls;
using SolidCore;

namespace Controls
{
	public class ModelParameterReadOnlyAttribute : ModelParameterAttribute
	{
		private string m_propName;

		public ModelParameterReadOnlyAttribute(Type dataPacketType, string propertyPath, string propName)
			: base(dataPacketType, propertyPath)
		{
			m_propName = propName;
		}

		/** @override	*/
		public override void NotifyDataChanged(DataAttribute sentBy, Type dataPacketType)
		{
		}

		/** @overload */
		public override void TransferDataToPacket(DataPacket_c dataPacket)
		{
		}

		/** @overload */
		public override void TransferDataFromPacket(DataPacket_c dataPacket)
		{
			base.TransferDataFromPacket(dataPacket);
		}
	}
}
