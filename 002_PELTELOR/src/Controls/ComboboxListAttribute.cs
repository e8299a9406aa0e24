using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using SolidCore;

namespace Controls
{
	/// <summary>
	/// Attribute that generates the drop-down list on combo boxes.
	/// </summary>
	public class ComboboxListAttribute : LeafNodeAttribute
	{
		private string m_firstListPath;
		private string m_secondListPath;
		// specifications for property holding the first list of entries.
		protected DataNodeKey_c m_key1;
		protected PropertyInfo m_propertyInfo1;
		// specifications for property holding the second list of entries.
		protected DataNodeKey_c m_key2;
		protected PropertyInfo m_propertyInfo2;


		/// <summary>
		/// Both entry paths are resolved to properties here, at attribute construction, so a wrong
		/// path shows up when the attribute is built, not when data is transferred.
		/// </summary>
		public ComboboxListAttribute(Type dataPacketType, string propertyPath, string fstentry, string secentry)
        : base(dataPacketType, propertyPath)
		{
			m_firstListPath = fstentry;
			m_secondListPath = secentry;
			m_key1 = new DataNodeKey_c(dataPacketType, fstentry, typeof(LeafNodeAttribute));
			m_propertyInfo1 = new PacketPropertyFinder_c(m_key1.DataPacketType, m_key1.Leaf).LeafProperty;
			m_key2 = new DataNodeKey_c(dataPacketType, secentry, typeof(LeafNodeAttribute));
			m_propertyInfo2 = new PacketPropertyFinder_c(m_key2.DataPacketType, m_key2.Leaf).LeafProperty;
		}

		/// <summary>
		/// transfers data from the combo box binding node to the TypeId data in the data packet..
		/// </summary>
		/// <param name="dataPacket">data packet with data to be modified.</param>
		public override void TransferDataToPacket(DataPacket_c dataPacket)
		{
			// The base transfer runs first and the TypeId value is written after it.
			base.TransferDataToPacket(dataPacket);

			// first transfer the invariant data in the leaf node (pulls property "TypeId" data into the binding node
			Binding.TransferParameterToPacket(NodeKey.DataProperty.GetSetMethod(),
				dataPacket);
			
		}

        /// <summary>
        /// transfers data from the TypeId in the data packet to the  combo box binding node
        /// </summary>
        /// <param name="dataPacket"> data packet from which data is to be transferred.</param>
		public override void TransferDataFromPacket(DataPacket_c dataPacket)
		{
			// List entries are loaded only for combo box value bindings; any other binding just
			// gets the plain value transfer below.
			if (Binding is ComboBoxValueBinding_c)
			{
				ComboBoxValueBinding_c node = Binding as ComboBoxValueBinding_c;
				// pull the two lists off of the packet.
				MethodInfo dependentPropertyInfo1 = m_propertyInfo1.GetGetMethod();
				object depObject1 = dependentPropertyInfo1.Invoke(dataPacket, null);
				// Both properties must return List<string>; any other type makes the cast throw.
				List<string> stringList1 = (List<string>)depObject1;

				MethodInfo dependentPropertyInfo2 = m_propertyInfo2.GetGetMethod();
				object depObject2 = dependentPropertyInfo2.Invoke(dataPacket, null);
				List<string> stringList2 = (List<string>)depObject2;

				int nAddItems = stringList1.Count;
				int nValueItems = stringList2.Count;
				// The second list's strings serve as the item values when it has entries; it must
				// then hold at least as many entries as the first, or indexing throws. With an
				// empty second list each item's value is its index, so entries "A","B" get values
				// 0 and 1.
				if (nValueItems > 0)
				{
					// store the lists in the binding node type entries.
					for (int index = 0; index < nAddItems; index ++)
					{
						node.AddItemEntry(index, stringList1[index], stringList2[index]);
					}
				}
				else
				{
					// store the lists in the binding node type entries.
					for (int index = 0; index < nAddItems; index ++)
					{
						node.AddItemEntry(index, stringList1[index], index);
					}
				}
			}
            // This runs after the item list is filled, so the value pulled from the packet can
            // match an item already present.
            Binding.TransferParameterFromPacket(NodeKey.DataProperty.GetGetMethod(),
				dataPacket);

		}
	}
}
