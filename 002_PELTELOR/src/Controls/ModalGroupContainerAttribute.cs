using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using SolidCore;

namespace Controls
{
	/// <summary>
	/// Container node that switches between alternative modal groups, one per concrete child packet
	/// type; keys in m_modalGroups are the indices shown in the combo box.
	/// </summary>
	public class ModalGroupContainerAttribute : ItemGroupContainerAttribute
	{
		private SolidCore.ValidTypesHintAttr m_validTypes = null;

		public class ModalGroupCollection : Dictionary<int,ModalGroupAttribute> {}

		private ModalGroupCollection m_modalGroups = new ModalGroupCollection();

		public ModalGroupContainerAttribute(Type dataPacketType, string packetPropertyPath)
			: base(dataPacketType,packetPropertyPath,typeof(ModalGroupContainerAttribute)) {}

		public override void BuildAttributeMap(RootGroupAttribute rootGroup)
		{
			// The key uses a null packet type and this attribute type, so only one modal container
			// may exist per data path regardless of packet type.
			DataNodeKey_c nodeKey = new DataNodeKey_c(null,NodeKey.DataPath,typeof(ModalGroupContainerAttribute));
			if (rootGroup.NodeDictionary.ContainsKey(nodeKey))
			{
				throw new ApplicationException(String.Format("Already have group for {0}",NodeKey));
			}
			else rootGroup.NodeDictionary[nodeKey] = this;
			base.BuildAttributeMap(rootGroup);
		}

		/**
		 * Find a parent group, first looking for packet group.  If none is found (e.g. this is a top level
		 * feature), then just use the dialog node for the parent.
		 **/
		public override DataGroupAttribute FindParentNode(RootGroupAttribute root)
		{
			// Lookup order: packet group at our own path, then at the parent path, then at the
			// "ActivePacket" path; the dialog root is the fallback.
			DataNodeKey_c nodeKey = new DataNodeKey_c(NodeKey.DataPacketType,NodeKey.DataPath,typeof(PacketGroupAttribute));
			if (root.NodeDictionary.ContainsKey(nodeKey)) return root.NodeDictionary[nodeKey] as DataGroupAttribute;
			nodeKey = new DataNodeKey_c(NodeKey.DataPacketType,NodeKey.ParentPath,typeof(PacketGroupAttribute));
			if (root.NodeDictionary.ContainsKey(nodeKey)) return root.NodeDictionary[nodeKey] as DataGroupAttribute;
			nodeKey = new DataNodeKey_c(NodeKey.DataPacketType,"ActivePacket",typeof(PacketGroupAttribute));
			if (root.NodeDictionary.ContainsKey(nodeKey)) return root.NodeDictionary[nodeKey] as DataGroupAttribute;
			return root;
		}

		public override void AddChild(DataAttribute child)
		{	
			base.AddChild(child);
			ModalGroupAttribute modalGroup = null;
			if (child is ModalGroupAttribute)
			{
				modalGroup = child as ModalGroupAttribute;
				// Modal groups that are packet array members are not alternatives of this
				// container and get no index.
				if (modalGroup.PacketArrayMember) modalGroup = null;
			}			
			if (modalGroup != null)
			{
				// Indices are assigned in insertion order: the first modal group is 0, the second
				// 1, and so on.
				int itemIndex = m_modalGroups.Count;
				m_modalGroups[itemIndex] = modalGroup;
				modalGroup.StaticIndex = itemIndex;
				ComboBoxBinding_c cbb = Binding as ComboBoxBinding_c;
				if (cbb != null)
				{
					// When a combo box is bound, the combo item index replaces the insertion index
					// so the two stay aligned.
					modalGroup.StaticIndex = cbb.AddItem(modalGroup.ResourceName);
				}
			}
		}

		/**
		 * Our purpose here is to load the resource strings into the combo box of child groups.
		 **/
		public override void LoadResources()
		{
			ComboBoxBinding_c cbb = Binding as ComboBoxBinding_c;
			if (cbb != null)
			{
				foreach (KeyValuePair<int,ModalGroupAttribute> pair in m_modalGroups)
				{
					// The previous item string is read but not used; only the resource string is
					// written.
					string str = cbb.GetItemString(pair.Key);
					cbb.SetItemString(pair.Key,pair.Value.StringResource);
				}
			}
			base.LoadResources();
		}

		/** @override
		 *	@brief Activate the DataViewer nodes associated with this request object.
		 *  @param packet The data packet to use for activating nodes in the tree.
		 **/
		public override void activateAttributeNodesFromRequest(DataPacket_c packet, bool transferValues)
		{
			// Only a packet of the exact type this node was built for activates it; any other
			// packet type disables the container and all its groups.
			if (NodeKey.DataPacketType == packet.GetType())
			{
				PropertyInfo leafProp = new PacketPropertyFinder_c(packet.GetType(),NodeKey.Leaf).LeafProperty;
				DataPacket_c childPacket = leafProp.GetGetMethod().Invoke(packet,null) as DataPacket_c;
				if (childPacket == null) return;
				Enabled = true;
				Binding.Enabled = true;

				//	Iterate through all modal packets and deactivate any that don't apply, and provide the active one(s) for activation.
				ModalGroupAttribute activeModalGroup = null;
				foreach (KeyValuePair<int,ModalGroupAttribute> pair in m_modalGroups)
				{
					// Every group whose packet type does not match is deactivated and its radio
					// unchecked, so at most the matching alternative stays visible.
					if (childPacket != null && pair.Value.modalGroupForPacketType(childPacket.GetType()))
					{
						// If several groups match, the last one wins as CurrentIndex.
						CurrentIndex = pair.Key;
					}
					else
					{
						pair.Value.ActivateAttributeNode(false);		//	Deactivate inactive alternative containers...
						if (pair.Value.Binding != null && pair.Value.Binding is RadioValueBinding_c)
						{
							RadioValueBinding_c rvb = pair.Value.Binding as RadioValueBinding_c;
							rvb.IsChecked = false;
						}
					}
				}

				// A combo binding takes precedence; the radio of the active group is checked only
				// when the container itself has no combo binding.
				if (childPacket != null && ActiveModalGroup != null)
				{
					ActiveModalGroup.activateAttributeNodesFromRequest(childPacket,transferValues);
					if (Binding != null && Binding is ComboBoxBinding_c)
					{
						ComboBoxBinding_c cbb = Binding as ComboBoxBinding_c;
						cbb.Enabled = true;
						cbb.ComboBoxIndex = CurrentIndex;
					}
					else if (ActiveModalGroup.Binding != null && ActiveModalGroup.Binding is RadioValueBinding_c)
					{
						RadioValueBinding_c rvb = ActiveModalGroup.Binding as RadioValueBinding_c;
						rvb.IsChecked = true;
					}
				}
			}
			else
			{
				Enabled = false;
				Binding.Enabled = false;
				foreach (ModalGroupAttribute modalGroup in m_modalGroups.Values)
					modalGroup.ActivateAttributeNode(false);		//	Deactivate inactive alternative containers...
			}
		}

		/** @override
		 *	@brief Take the packet passed in as a request packet, find the child packets and have the children
		 *	take care of the dependency processing.
		 **/
		public override void processDependencyAttributes(DataPacket_c packet)
		{
			if (NodeKey.DataPacketType != packet.GetType()) return;
			PropertyInfo leafProp = new PacketPropertyFinder_c(packet.GetType(),NodeKey.Leaf).LeafProperty;
			DataPacket_c childPacket = leafProp.GetGetMethod().Invoke(packet,null) as DataPacket_c;
			if (childPacket == null) return;
			// ActiveModalGroup is used without a null check, so an index must already be active
			// before dependency processing.
			ActiveModalGroup.processDependencyAttributes(childPacket);
		}

		/** @override
		 *  @brief Examine the properties in the NodeKey we represent for valid types hints
		 *  and remember those found.
		 **/
		public override void setupHintAttribute()
		{
			PropertyInfo prop = NodeKey.DataProperty;
			if (prop != null)
			{
				object[] attrs = prop.GetCustomAttributes(typeof(SolidCore.ValidTypesHintAttr),false);
				// Only the first ValidTypesHintAttr on the property is kept; later ones are
				// ignored.
				foreach (SolidCore.ValidTypesHintAttr vth in attrs)
				{
					ValidTypesHint = vth;
					break;
				}
			}
		}

		/** @override
		 *  @brief Find hint properties, first our own, then have contained nodes find hints on their own,
		 *  use the hints and process nodes based on them, then transfer them into the
		 *  DataPacket_c instance passed in.
		 *  @return True if this node was hit by a hint, false otherwise.
		 **/
		public override bool processChangeHintAttributes(Request_c request,DataPacket_c packet)
		{
			bool hitByHint = false;
			if (NodeKey.DataPacketType != packet.GetType()) return(hitByHint);

			//	Find our own packet, we'll need it to pass as the sentBy DataPacket_c for ProcessHintAttribute.
			PropertyInfo leafProp = new PacketPropertyFinder_c(packet.GetType(),NodeKey.Leaf).LeafProperty;
			// The child packet is what nested hints see as their own packet; a null child skips
			// the base processing but still applies our own hint.
			DataPacket_c castPacket = leafProp.GetGetMethod().Invoke(packet,null) as DataPacket_c;

			if (castPacket != null && base.processChangeHintAttributes(request,castPacket))
				hitByHint = true;

			ValidTypesHintAttr vth = ValidTypesHint;
			if (vth != null)
			{
				PropertyInfo prop = NodeKey.DataProperty;
				// Current control values are pushed into the packet first so the hint computes
				// valid types from up-to-date data.
				TransferDataToPacket(packet);
				ValidTypesData_c vt = vth.ValidTypes(request,packet);
				Type defaultType = vt.DefaultType;
				List<Type> typeList = vt.TypeList;
				ModalGroupCollection newMGCollection = new ModalGroupCollection();
				// If no group matches the default type, index 0 becomes the default.
				int defaultIndex = 0;
				foreach (KeyValuePair<int,ModalGroupAttribute> pair in m_modalGroups)
				{
					if (pair.Value.DataPacket.GetType() == defaultType)
					{
						defaultIndex = pair.Key;
					}
					bool groupFound = false;
					Type keyType = pair.Value.DataPacket.GetType();
					foreach (Type type in typeList)
					{
						// Types are compared by Name only, so same-named types from different
						// namespaces count as matches.
						if (keyType.Name == type.Name)
						{
							groupFound = true;
							break;
						}
					}
					if (groupFound) newMGCollection[pair.Key] = pair.Value;
					// Groups not in the valid type list are collapsed; every group is deactivated
					// before the default is reactivated below.
					pair.Value.ProcessCollapseOverride(!groupFound);
					pair.Value.ActivateAttributeNode(false);		//	Deactivate inactive alternative containers...
				}
				// Indexing newMGCollection throws if the default group was not also in the valid
				// type list.
				newMGCollection[defaultIndex].ProcessCollapseOverride(false);
				newMGCollection[defaultIndex].ActivateAttributeNode(true);
				if (defaultIndex != CurrentIndex)
				{
					// Switching the active child raises PacketTypeChanged, so the hint counts as a
					// hit only when the index actually changed.
					changeActiveChild(defaultIndex,true);
					hitByHint = true;
				}
			}
			return(hitByHint);
		}

		/** @brief Overridden so we can take care of transferring data to the packet when the hints
		 *  causes an active index change.
		 **/
		public override void changeActiveChild(int index,bool hintAttrChange)
		{
			base.changeActiveChild(index,hintAttrChange);			//	Setup new active index.
			// The base call must run first so ActiveModalGroup reflects the new index before the
			// packet swap is requested.
			PacketGroupAttribute parentPacketGroup = ParentPacketGroup;
			if (parentPacketGroup == null) throw new ApplicationException(String.Format("No PacketGroupAttribute in path to root"));
			DataPacket_c parentPacket = parentPacketGroup.DataPacket;
			if (ActiveModalGroup == null) return;
			DataPacket_c childPacket = ActiveModalGroup.DataPacket;
			PropertyInfo leafProp = new PacketPropertyFinder_c(parentPacket.GetType(),NodeKey.Leaf).LeafProperty;
			// A hint-driven change passes a null path; a user change passes the active group's
			// path.
			string path = hintAttrChange ? null : ActiveModalGroup.NodeKey.DataPath;
			PacketTypeChanged(parentPacketGroup,leafProp,childPacket,path);
			ActiveModalGroup.InitializeFocus();
		}

		/** @brief Override. */
		public override void TransferDataToPacket(DataPacket_c dataPacket)
		{
			if (ActiveModalGroup != null)
			{
				PropertyInfo leafProp = new PacketPropertyFinder_c(dataPacket.GetType(),NodeKey.Leaf).LeafProperty;
				DataPacket_c currentPacket = leafProp.GetGetMethod().Invoke(dataPacket,null) as DataPacket_c;
				// If the packet holds no child or a child of another type, the active group's
				// packet is installed into the leaf property before values are transferred into
				// it.
				if (currentPacket == null || currentPacket.GetType() != ActiveModalGroup.DataPacket.GetType())
				{
					leafProp.GetSetMethod().Invoke(dataPacket,new object[]{ActiveModalGroup.DataPacket});
					currentPacket = ActiveModalGroup.DataPacket;
				}
				ActiveModalGroup.TransferDataToPacket(currentPacket);
			}
		}

		/** @brief Override. */
		public override void TransferDataFromPacket(DataPacket_c dataPacket)
		{
		}

		/// <summary>
		/// Null when CurrentIndex does not name a registered group, e.g. before any activation.
		/// </summary>
		public ModalGroupAttribute ActiveModalGroup
		{
			get
			{ 
				if (m_modalGroups.ContainsKey(CurrentIndex))
					return m_modalGroups[CurrentIndex];
				return null;
			}
		}

		public ValidTypesHintAttr ValidTypesHint
		{
			get { return m_validTypes; }
			set { m_validTypes = value; }
		}

		/** @brief Event that is fired when the DataViewer must request a new modal group.	This
		 *  is necessary with polymorphic data objects like selections and features.
		 **/
		public event PacketChangedEventHandler PacketTypeChanged;
	}
}
