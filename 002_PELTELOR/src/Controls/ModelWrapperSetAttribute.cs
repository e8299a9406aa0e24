using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Reflection;
using System.ComponentModel;

using SolidCore;
using CmdInterface;
using CoreInterface;

namespace Controls
{
	/// <summary>
	/// Holds code that allows editing of Model Wrappers. Also, can hold CoreWrapper entities. 
	/// </summary>

	public class ModelWrapperSetAttribute : SelectionAttribute
    {
		/// <summary>
		/// Null until a manipulator attribute is assigned; every use below checks for null first.
		/// </summary>
		private ManipulatorAttribute m_manipulatorAttribute = null;

		/// <summary>
		/// One SelectionList_c per data packet type, filled by the constructor; the packet type is
		/// the key for every lookup in this class.
		/// </summary>
		private SelectionSet_c m_selSet = new SelectionSet_c();

		#region Construction and Hierarchy
		/// <summary>
		/// dataPacketTypes must hold at least one type, because the base class is built from the
		/// first entry. A duplicate type just replaces its earlier selection list.
		/// </summary>
		public ModelWrapperSetAttribute(Type[] dataPacketTypes,
										string path, int selectionListOrder)
			: base(dataPacketTypes[0], path, selectionListOrder)
        {
			// for all the types needed save a selection list.
			foreach (Type t in dataPacketTypes)
				m_selSet[t] = new SelectionList_c(SelectionListOrder);
		}

		/// <summary>
		/// Picks the first packet group, by key order in m_selSet, that does not already hold this
		/// attribute. It tries the data path before the parent path for each type. Falls back to
		/// the root's parent node for the node key's own packet type.
		/// </summary>
		public override DataGroupAttribute FindParentNode(RootGroupAttribute root)
		{

			DataGroupAttribute parentNode = null;
			foreach (Type tp in m_selSet.Keys)
			{

				DataNodeKey_c dataNodeKey = new DataNodeKey_c(tp, NodeKey.DataPath, typeof(PacketGroupAttribute));

				if (root.NodeDictionary.ContainsKey(dataNodeKey))
				{

					PacketGroupAttribute packetGroup = root.NodeDictionary[dataNodeKey] as PacketGroupAttribute;

					// if it has a reference then return it.
					if (packetGroup.ChildAttributes.Contains(this) == false)
					{
						parentNode = packetGroup;
						break;
					}
				}


				DataNodeKey_c dataNodeKey2 = new DataNodeKey_c(tp, NodeKey.ParentPath, typeof(PacketGroupAttribute));


				// is it in the active tree.
				if (root.NodeDictionary.ContainsKey(dataNodeKey2))
				{
					PacketGroupAttribute packetGroup2 = root.NodeDictionary[dataNodeKey2] as PacketGroupAttribute;

					// if it has a reference then return it.
					if (packetGroup2.ChildAttributes.Contains(this) == false)
					{
						parentNode = packetGroup2;
						break;
					}
				}
			}

			if (parentNode == null)
			{
				// to get here the type PacketGroupAttribute is not already defined.
				DataNodeKey_c dataNodeKey3 = new DataNodeKey_c(NodeKey.DataPacketType, NodeKey.ParentPath, typeof(PacketGroupAttribute));

				return (root.ParentNode(dataNodeKey3));
			}

			return parentNode;
		}
		#endregion

		#region Query

		/// <summary>
		/// Yields one header line per packet type, then one line per property selection listing the
		/// types it matches. For example: " Selection X : A B ".
		/// </summary>
		public override IEnumerable SelectionTypes
		{
			get
			{

				foreach (Type tp in m_selSet.Keys)
				{
					
					yield return string.Format("DataPacket: {0}->{1} ", tp.ToString() , NodeKey.DataPath);


					foreach (PropertySelection_c set in m_selSet[tp])
					{
						string selMatches = string.Format(" Selection {0} : ", set.GetType().ToString());
						foreach (Type t in set.Matches())
							selMatches += string.Format("{0} ", t.ToString());

						yield return selMatches;
					}
				}
			}
		}

		#endregion

		#region Data Entry To Packets

		/// <summary>
		/// When wrappers are added or removed from a selection set, those changes are 
		/// transferred to the internally-held DataPacket's Path Reference property.
		/// </summary>
		public override void TransferDataToPacket(DataPacket_c dataPacket)
		{
			// The base transfer runs first, so the selection-derived values below are written on
			// top of it.
			base.TransferDataToPacket(dataPacket);
	
			
			PropertySelection_c.OrderedSels orderedSels = new PropertySelection_c.OrderedSels();

			// Only the screen and near points of the first handle are written to the packet when
			// NearPointProperty is set. The flag is cleared inside that branch, so later handles
			// skip all three setters. Without a NearPointProperty, every handle writes the screen
			// points and the last handle's values remain.
			bool updateScreenPts = true;

		
			foreach (SelectionHandle_c selHandle in SelHandles)
			{

				// Set the additional 2D information on the end-user side.
				if (updateScreenPts &&  ScreenPointProperty != null)
				{
					PropertyInfo pi = ScreenPointProperty;
					CorePoint_s cp = selHandle.ScreenPoint;

					MethodInfo mi = pi.GetSetMethod();

					// The setter is invoked by reflection. This throws if the property has no
					// public setter.
					mi.Invoke(dataPacket, new object[] { cp });
				}
				if (updateScreenPts && ScreenNearPointProperty != null)
				{
					PropertyInfo pi = ScreenNearPointProperty;
					CorePoint_s cp = selHandle.ScreenPoint;

					MethodInfo mi = pi.GetSetMethod();

					mi.Invoke(dataPacket, new object[] { cp });

				}
				if (updateScreenPts && NearPointProperty != null)
				{
					updateScreenPts = false;

					PropertyInfo pi = NearPointProperty;
					CorePoint_s cp = selHandle.NearPoint;

					MethodInfo mi = pi.GetSetMethod();

					mi.Invoke(dataPacket, new object[] { cp });

				}


				// Groups the handles by selection type and keeps their list order, so each
				// property selection gets its own handles in sequence.
				if (orderedSels.ContainsKey(selHandle.SelType) == false)
				{
					orderedSels[selHandle.SelType] = new LinkedList<SelectionHandle_c>();
				}
				orderedSels[selHandle.SelType].AddLast(selHandle);
			}

			
			
			// Throws KeyNotFoundException if the packet's type was not passed to the constructor.
			foreach (PropertySelection_c propSel
				in m_selSet[dataPacket.GetType()])
			{
				propSel.TransferToPacket(dataPacket, SelectionsCoupler, orderedSels);
			}
		}

		/// <summary>
		/// For a transfer from the completed DataPacket_c to this UI Attribute.
		/// </summary>
		public override void TransferDataFromPacket(DataPacket_c dataPacket)
        {
			// The required selection types are set before the transfer, so the coupler knows what
			// it is filling in.
			SelectionsCoupler.setSelectionTypesRequired(m_selSet, SelectionListOrder);

			foreach (PropertySelection_c propSel
				in m_selSet[dataPacket.GetType()])
			{
				// Transfer data from the paths to the wrappers.
				propSel.TransferFromPacket(dataPacket, SelectionsCoupler,
												SelHandles);
														
				if (ManipulatorSet != null)
				{
					// The inner loop runs once for each property selection. With several
					// selections, a handle can be connected more than once.
					foreach (SelectionHandle_c selHandle in SelHandles)
					{
						ManipulatorSet.ConnectToSelection(selHandle, true);
					}
				}
			}
			Binding.InvalidateColors();

		}

		#endregion

		#region Event Handling from packets
		/// <summary>
		/// Only the first property selection is tried. The loop always ends after one pass, whether
		/// or not a handle was produced.
		/// </summary>
		private void AddWrapper(DataPacket_c dataPacket,
								WrapperAddedEventArgs_c wrapperArgs)
		{
			// the selection label has to be incorporated too.

			// adding a wrapper just though an event.
			foreach (PropertySelection_c propSel
					in m_selSet[dataPacket.GetType()])
			{
				SelectionHandle_c selHandle = propSel.TransferFromEventArgs(
												wrapperArgs,
												SelectionsCoupler,
												SelHandles);

				if (ManipulatorSet == null || selHandle == null)
				{
					break;
				}
				// Updates the internal representation of the manipulator.
				ManipulatorSet.ConnectToSelection(selHandle, true);

				break; // only one property type at a time.
			}

		}


		/// <summary>
		/// Clears without notifying the coupler. A missing parent packet passes null, and
		/// ClearAllWrappers does not read the packet.
		/// </summary>
		public override bool preClearSelect()
		{
			DataPacket_c packet = null;

			if (Parent != null && Parent is PacketGroupAttribute)
			{
				PacketGroupAttribute packetGroup = Parent as PacketGroupAttribute;

				packet = packetGroup.DataPacket;
			}
			ClearAllWrappers(packet, false);
			return (true);
		}

		public override void clearManipulator()
		{
			DataPacket_c packet = null;

			if (Parent != null && Parent is PacketGroupAttribute)
			{
				PacketGroupAttribute packetGroup = Parent as PacketGroupAttribute;

				packet = packetGroup.DataPacket;
			}
			ClearManipulatorBinding(packet, false);
		}
			/// <summary>
		///Clears bindings using for manipulator widgets
		/// </summary>
		private void ClearManipulatorBinding(DataPacket_c dataPacket, bool notify)
		{
			// The handles are copied first because removal may change SelHandles while it is being
			// enumerated.
			SelectionHandleList_c selHndlList =
				new SelectionHandleList_c();

			foreach (SelectionHandle_c selHandle in SelHandles)
				selHndlList.Add(selHandle);

			foreach (SelectionHandle_c selHandle in selHndlList)
				RemoveManipulatorBinding(selHandle, notify);
		}

		/// <summary>
		/// Removes bindings using for manipulator widgets
		/// </summary>
		private void RemoveManipulatorBinding(SelectionHandle_c selHandle, bool notify)
		{
			if (selHandle != null && ManipulatorSet != null)
			{
				// Update the internal representation of manipulators.
				ManipulatorSet.DisconnectFromSelection(selHandle);
			}
		}

		/// <summary>
		/// Clears all of the selections of a wrapper.
		/// </summary>
		private void ClearAllWrappers(DataPacket_c dataPacket, bool notify)
		{
			// Iterates over a snapshot, because RemoveSelection removes from SelHandles.
			SelectionHandleList_c selHndlList =
				new SelectionHandleList_c();

			foreach (SelectionHandle_c selHandle in SelHandles)
				selHndlList.Add(selHandle);

			foreach (SelectionHandle_c selHandle in selHndlList)
				RemoveSelection(selHandle, notify);

			// So whenever we clear lets disable all widgets.
			SelectionBinding.invalidateSelHandles();
		}

		/// <summary>
		/// Finds the handle by wrapper equality. If no handle matches, null is passed on and
		/// RemoveSelection does nothing.
		/// </summary>
		private void RemoveWrapper(DataPacket_c dataPacket,
										WrapperRemovedEventArgs_c wrapperArgs,
										bool notify)
		{
			CoreWrapper_w wrapper = wrapperArgs.CoreWrapper;

			if (wrapper != null)
			{
				SelectionHandle_c removeHandle = null;
				foreach (SelectionHandle_c selHandle in SelHandles)
				{
					// Every handle must have a non-null CoreWrapper here, or Equals throws.
					if(selHandle.CoreWrapper.Equals(wrapper))
					{
						removeHandle = selHandle;
						break;
					}
				}
				RemoveSelection(removeHandle, notify);
			}
		}

		/// <summary>
		/// Removes a selection from the ModelWrapperSet
		/// </summary>
		private void RemoveSelection(SelectionHandle_c selHandle, bool notify)
		{
			if(selHandle != null)
			{
				if (ManipulatorSet != null)
				{
					// Update the internal representation of manipulators.
					ManipulatorSet.DisconnectFromSelection(selHandle);
				}
				SelHandles.Remove(selHandle);
				if (notify)
					SelectionsCoupler.removeSelectedObject(selHandle);
				Binding.InvalidateColors();

			}
		}

		/// <summary>
		/// Finds the selection that holds the changed loop wrapper and updates it.
		/// </summary>
		private void ChangeLoopWrapper(DataPacket_c dataPacket,
										LoopWrapperChangeEventArgs_c wrapperArgs,
										bool notify)
		{
			CoreWrapper_w wrapper = wrapperArgs.CoreWrapper;

			if (wrapper != null)
			{
				SelectionHandle_c changedHandle = null;
				foreach (SelectionHandle_c selHandle in SelHandles)
				{
					if (selHandle.CoreWrapper.Equals(wrapper))
					{
						changedHandle = selHandle;
						break;
					}
				}
				// A null handle, when no wrapper matched, is ignored by the overload.
				ChangeLoopWrapper(changedHandle, wrapperArgs, notify);
			}
		}

		/// <summary>
		/// Tells the manipulator and the selection list that the loop wrapper has changed.
		/// </summary>
		private void ChangeLoopWrapper(SelectionHandle_c selHandle,
										LoopWrapperChangeEventArgs_c wrapperArgs,
										bool notify)
		{
			if (selHandle != null)
			{
				IManipulatorCoupler coupler = selHandle.ManipulatorCoupler;
				// The handle's manipulator coupler must be non-null here.
				coupler.OnManipulatorWrapperChanged(1, selHandle.CoreWrapper);
				SelectionsCoupler.updateSelectionName(selHandle);

				// Put the handle back in its place so the list shows the new name.
				int index = SelHandles.IndexOf(selHandle);
				// The remove and re-insert at the same index makes the bound list refresh this row
				// without changing the order.
				SelHandles.RemoveAt(index);
				SelHandles.Insert(index, selHandle);
			}
		}

		public override void keyEvent(BindingNode_c binding,
													Control ctrl,
													Key k)
		{
			// Key events are ignored during a UI update and for any binding or control other than
			// this attribute's own.
			if (UserInterface.InUpdate)
				return;

			if (binding != Binding)
				return;

			if (Binding.Element != ctrl)
				return;

			if ((binding is SelectionBinding_c) == false)
				return;

			base.keyEvent(binding, ctrl, k);

			// Delete only acts on a list box whose binding is not derived.
			if (k == Key.Delete &&
				ctrl is ListBox &&
				Binding.IsDerived == false)
			{
				ListBox box = ctrl as ListBox;

				IList selItems = box.SelectedItems;

				if (selItems.Count > 0)
				{
					// The selected items are copied first, since removing handles changes the list
					// box's SelectedItems.
					SelectionHandleList_c selItemList = new SelectionHandleList_c();

					// removing selections.
					foreach (object obj in selItems)
					{
						if(obj is SelectionHandle_c)
							selItemList.Add(obj as SelectionHandle_c);
					}

					foreach (SelectionHandle_c selHandle in selItemList)
						RemoveSelection(selHandle, true);

					// So whenever we clear lets disable all widgets.
					SelectionBinding.invalidateSelHandles();

					// Now that we deleted some stuff, we have to refocus
					BindingNode_c node = binding;
					// node is the non-null binding checked above, so the else branch is not
					// reached.
					if ( node != null)
					{
						node.ForceFocus();
						node.InvalidateColors();
					}
					else
					{
						UserInterface.InitializeFocus();
					}
				}
			}

		}
		#endregion

		#region Attribute Events
		/// <summary>
		/// Respond to real changes in the DataPaket
		/// </summary>
		protected override void PacketParameterChanged(object sender,
										PropertyChangedEventArgs args)
		{
			// If configuration of Data Packet has checked out for this tab
			// and relates to this attribute, then respond to wrapper changes.
			if (OurPropertyChangedEvent(sender, args) && args is WrapperEventArgs_c)
			{
				// some of the model's selections has changed.
				if (args is WrapperAddedEventArgs_c)
				{
					AddWrapper(sender as DataPacket_c,
								args as WrapperAddedEventArgs_c);
				}
				else if (args is WrapperRemovedEventArgs_c)
				{
					RemoveWrapper(sender as DataPacket_c,
									args as WrapperRemovedEventArgs_c, true);
				}
				else if (args is ClearWrapperRemovedEventArgs_c)
				{
					ClearAllWrappers(sender as DataPacket_c, true);
				}
			}
			else if (args is UpdateManipulatorsEventArgs_c)
			{
				// Nothing to update if no ManipulatorSet has been assigned.
				if (ManipulatorSet != null)
					ManipulatorSet.MultipleManipulatorBinding.UpdateManipulators();
			}
			// Used by PointOnCurve Selection.
			else if (args is LoopWrapperChangeEventArgs_c)
			{
				ChangeLoopWrapper(sender as DataPacket_c,
									args as LoopWrapperChangeEventArgs_c, true);
			}
			else
				base.PacketParameterChanged(sender, args);
		}
		#endregion

		#region Activation etc.

		/// <summary>
		/// Defines an efficient way to intercalate edges into node of DataPath
		/// </summary>
		public override void BuildParentChild(RootGroupAttribute rootGroup)
		{
			// Every key gets the same parent, since FindParentNode does not depend on tp. With
			// several keys, this attribute is added to that parent more than once.
			foreach (Type tp in m_selSet.Keys)
			{
				DataNodeKey_c dataChildNodeKey = new DataNodeKey_c(tp, NodeKey.DataPath, typeof(LeafNodeAttribute));

				Parent = FindParentNode(rootGroup);

				Parent.AddChild(this);
			}
		}


		/// <summary>
		/// Tells whether we can add a selection.
		/// </summary>
		public override bool AllowsMoreSelections(Type packetType)
		{
			// How may object do we require for this selection.
			SelectionList_c selList = m_selSet[packetType];

			// Throws if packetType has no entry in m_selSet.
			return (selList.AllowsMoreSelections(SelHandles));
		}

		/// <summary>
		/// Check whether the tab in question has the required number 
		/// of selections for it to be valid.
		/// </summary>
		public override bool IsSatisfied(Type packetType)
		{
			// How may object do we require for this selection.
			SelectionList_c selList = m_selSet[packetType];


			return (selList.canMatchSelections(SelHandles));
		}

		public override void ProcessSelections()
		{
			foreach (Type t in m_selSet.Keys)
			{
				SelectionList_c selList = m_selSet[t];

				// This now throws exceptions.
				selList.ProcessSelections(t);
			}
		}

		/// <summary>
		/// Tells whether this selection set will take this type of selection.
		/// </summary>
		public override bool WillTakeSelType(Type t)
		{
			foreach (Type type in m_selSet.Keys)
			{
				SelectionList_c selList = m_selSet[type];

				if (selList.willTakeSelType(t))
					return (true);
			}
			return (false);
		}

		protected SelectionHandleList_c SelHandles
		{
			get
			{
				// This throws ApplicationException if the binding is not a
				// MultipleSelectionBinding_c.
				return SelectionBinding.SelHandles;
			}
		}

		/// <summary>
		/// Now there are missing references and we want to check how it affects the WrapperSetAttribute.
		/// This is really only important when we have a selection that already has a missing entity.
		/// </summary>
		public override bool HasAnyMissingRefNow()
		{
			foreach (SelectionHandle_c handle in SelHandles)
			{
				if (handle.HasMissingReference == true)
					return (true);
			}

			return (false);
		}

		/// <summary>
		/// At Startup, the data in the selection has been updated. This checks if any missing
		/// references were found in that update.
		/// </summary>
		public override bool HadAnyMissingRefAtStartup(DataPacket_c packet)
		{
			// This shows a tooltip for each property selection that found a missing reference and
			// the packet agrees to display. It always returns false.
			foreach (Type t in m_selSet.Keys)
			{
				foreach (PropertySelection_c set in m_selSet[t])
				{
					if (set.FoundMissingRef == true)
					{
						// Ask the user if they want to see the error message. 
						// If so then deselect all missing references
						bool shouldDisplay = packet.DisplayWarningForMissingRef(
										NodeKey.DataProperty); // give us the element name for the data packet

						if (shouldDisplay == true)
						{
							CoreStatus_c status = new CoreStatus_c("MissingRefError_ReferencesRemoved",
																	null,
																	CoreSeverity_e.WARN,
																	CoreDisplayType_e.BUTTON_ONLY);
							status.UseFeatureName = true;
							status.FeatureName = UserInterface.PageTitle;
							FrameworkElement element = null;

							if (SelectionBinding != null)
								element = SelectionBinding.Element;

							UserInterface.DisplayToolTip(status, element);
						}
					}
				}
			}
			return (false);
		}

		/// <summary>
		/// Called when the user wishes to deselect all of the objects with missing references.
		/// </summary>
		public override void RemoveMissingReferences()
		{

			// Collects the handles first, then removes them, so the enumerated list is not changed
			// during the loop.
			SelectionHandleList_c selHndlList = new SelectionHandleList_c();

			foreach (SelectionHandle_c selHandle in SelHandles)
			{
				if (selHandle.HasMissingReference == true)
				{
					selHndlList.Add(selHandle);
				}
			}

			foreach (SelectionHandle_c selHandle in selHndlList)
				RemoveSelection(selHandle, true);

			// So whenever we clear lets disable all widgets.
			SelectionBinding.invalidateSelHandles();
		}
		#endregion

		#region Attribute selection management
		/// <summary>
		/// Checks whether the submittable hint accepts this selection.
		/// </summary>
		private bool CheckSubmittable(Request_c request, DataPacket_c packet, SelectionHandle_c selHandle)
		{
			// The context is built but not passed on. The hint is asked with the request, the
			// packet and the wrapper only.
			if (SubmittableHint != null)
			{
				SubmittableContext_c context =
					new SubmittableContext_c(request, packet, NearPointProperty, selHandle.NearPoint);

				return (SubmittableHint.IsSubmittable(request, packet, selHandle.CoreWrapper));
			}
			return (true);
		}

		public override bool HasSameSelection(Request_c request,
											DataPacket_c packet,
											SelectionHandle_c selHandle,
											bool forceDeselect,
											SelectionHandleList_c deselectList)
		{

			// Picking an already-selected wrapper toggles it off, unless deselection is prevented
			// and not forced. Returning right after Remove keeps the loop from running on the
			// changed list.
			if (Binding.PreventDeselect == false || forceDeselect == true)
			{

				// If an ObjectInstance already contains item skip it.
				foreach (SelectionHandle_c handle in SelHandles)
				{
					if (handle.CoreWrapper.Equals(selHandle.CoreWrapper))
					{
						// Forget about any errors.
						deselectList.Add(handle);

						if (ManipulatorSet != null)
						{
							// Update the internal representation of the manipulator.
							ManipulatorSet.DisconnectFromSelection(handle);
						}
						SelHandles.Remove(handle);

						// Update widgets to match selected items.
						SelectionBinding.invalidateSelHandles();


						// Clears the packet's status after a deselect.
						packet.CoreStatus = null;
						return (true);
					}
				}
			}
			return (false);
		}

		public override void ConnectSelection(SelectionHandle_c selHandle)
		{
			if (ManipulatorSet != null)
			{
				// Updates the internal representation of the manipulator.
				ManipulatorSet.DisconnectFromSelection(selHandle);
				ManipulatorSet.ConnectToSelection(selHandle, true);
			}
		}

		public override void DisconnectSelection(SelectionHandle_c selHandle)
		{
			if (ManipulatorSet != null)
			{
				// Updates the internal representation of the manipulator.
				ManipulatorSet.DisconnectFromSelection(selHandle);
			}
		}
        

		/// <summary>
		/// Adds this selection to this set if we have a position available in the name.
		/// </summary>
		public override bool WillTakeSelection(Request_c request,
												DataPacket_c packet,
												SelectionHandle_c selHandle,
												SelectionHandleList_c deselectListOut)
		{

			// If an ObjectInstance has no type clear it from the list.
			SelectionHandleList_c selHandles_copy = new SelectionHandleList_c(SelHandles);
			// Handles without a wrapper are removed first. This also keeps the Equals calls below
			// from running on a null wrapper. The loop runs over a copy because it removes from
			// SelHandles.
			foreach (SelectionHandle_c handle in selHandles_copy)
			{
				if (handle.CoreWrapper == null)
				{
					deselectListOut.Add(handle);

					if (ManipulatorSet != null)
					{
						// Updates the internal representation of the manipulator.
						ManipulatorSet.DisconnectFromSelection(handle);
					}

					SelHandles.Remove(handle);

				}
			}


			// If an ObjectInstance already contains item skip it.
			if (Binding.PreventDeselect == false)
			{
				// Reselecting a wrapper deselects it and rejects the new selection. The method
				// returns at once after the removal, so the loop does not go on over the changed
				// list.
				foreach (SelectionHandle_c handle in SelHandles)
				{
					if (handle.CoreWrapper.Equals(selHandle.CoreWrapper))
					{
						deselectListOut.Add(handle);

						if (ManipulatorSet != null)
						{
							// Updates the internal representation of the manipulator.
							ManipulatorSet.DisconnectFromSelection(handle);
						}

						SelHandles.Remove(handle);

						// Update widgets to match selected items.
						SelectionBinding.invalidateSelHandles();


						return (false);
					}
				}
			}
			
			// Cleared when a list that rejected the type is unlimited. That case skips the
			// replacement pass below.
			bool notADerivedSelection = true;

			// go through the wrapper array
			// pass a copy of the selection type list. So the element will not
			// be clear if no place in the array can hold the value.
			foreach (Type t in m_selSet.Keys)
			{
				// First pass: the selection is added only if the list with the new handle still
				// matches its list exactly. For example, a list of two edges already holding two
				// edges rejects a third.
				SelectionList_c selList = m_selSet[t];

				// Check if the selection can take the selection type.
				if (selList.willTakeSelType(selHandle.SelType) &&
					CheckSubmittable(request, packet, selHandle))
				{
					// Clone the selected items.
					SelectionHandleList_c selHndlLstCopy =
						new SelectionHandleList_c(SelHandles);

					// Try out adding the object to our copy. No limit on array size.
					selHndlLstCopy.Add(selHandle);

					// Test if we are able to take the number of types in our copy.
					if (selList.matchesPrecisely(selHndlLstCopy))
					{
						// Do it for real here.
						SelHandles.Add(selHandle);

						if (ManipulatorSet != null)
						{
							// Updates the internal representation of the manipulator.
							ManipulatorSet.ConnectToSelection(selHandle, true);
						}
						NotifyDataChanged(this, t);

						return (true);
					}
				}
				else
				{
					if (selList.IsLimited() == false)
					{
						notADerivedSelection = false;
					}
					// A rejecting list destroys the handle's manipulator coupler, even if a later
					// type accepts the handle.
					selHandle.DestroyManipulatorCoupler();
				}
			}
			// Try again with some delete abilities.

			if (notADerivedSelection == false)
				return (false);

			// Second pass: the handle is accepted by freeing a slot. Either there is an opening,
			// or the first handle of the same type is moved to deselectListOut.
			foreach (Type t in m_selSet.Keys)
			{
				// Check if the selection can take the selection type.
				SelectionList_c selList = m_selSet[t];
				if (selList.willTakeSelType(selHandle.SelType) &&
					CheckSubmittable(request, packet, selHandle))
				{
					// See if there is free space for it without deleting collisions.
					if (SelHandles.hasOpeningForType(selList, selHandle.SelType) ||
						SelHandles.removeFirstOfType(selHandle.SelType, deselectListOut))
					{
						// Okay at this point we remove an element if we have collisions.
						SelHandles.Add(selHandle);

						if (ManipulatorSet != null)
						{
							// Updates the internal representation of the manipulator.
							ManipulatorSet.ConnectToSelection(selHandle, true);
						}

						// After the addition, handles beyond the list's limits are trimmed into
						// deselectListOut.
						SelHandles.removeExcess(selList, deselectListOut);

						NotifyDataChanged(this, t);
						return (true);
					}
				}
				else
				{
					selHandle.DestroyManipulatorCoupler();
				}
			}

			// Then this type was not accepted by this set.
			return (false);
		}
		#endregion

		#region Selection Control
		/// <summary>
		/// Overrides the following method to look after the data in selHandles.
		/// </summary>
		public override void ActivateAttributeNode(bool state)
		{
			base.ActivateAttributeNode(state);

			// On activation, handles whose type no set will take anymore are dropped and
			// unhighlighted. Each pass rescans the list from the start.
			if (state == true && ActiveSelection == true)
			{
				// Sets the required selection 
				SelectionsCoupler.setSelectionTypesRequired(m_selSet, SelectionListOrder);

				// Okay here if there is something still in SelHandles that we can no longer select it;
				// therefore, get rid of it. This works for ellipses (Dec 4, 2012).
				SelectionHandle_c hdl = findFirstSelHandleNotInSet(); // Not very efficient because
				// it will iterate over the complete SelHandle list each time one of its entriees
				// is missing from a selection list.
				while (hdl != null)
				{
					// Remove unselectable handle from the list.
					SelHandles.Remove(hdl);
					SelectionsCoupler.highlightSelectedObject(hdl, clrHighlight_e.NoHighlight);
					hdl = findFirstSelHandleNotInSet();
				}
			}
		}

		/// <summary>
		/// Finds the first selection handle not in the selection set.
		/// </summary>
		private SelectionHandle_c findFirstSelHandleNotInSet()
		{
			foreach (SelectionHandle_c hdl in SelHandles)
			{
				if (WillTakeSelType(hdl.SelType) == false)
				{
					return (hdl);
				}
			}
			return (null);
		}
		#endregion
		public override bool Enabled
		{
			set
			{
				base.Enabled = value;
			}
		}

		protected MultipleSelectionBinding_c SelectionBinding
		{
			get
			{
				MultipleSelectionBinding_c selBinding =
							Binding as MultipleSelectionBinding_c;
				if (selBinding == null)
					throw new ApplicationException(
						String.Format("Missing MultipleSelectionBinding_c for this type {0} and this property {1}",
										NodeKey.DataPacketType,
										NodeKey.DataPath));

				return (selBinding);
			}
		}

		public SelectionSet_c SelSet
		{
			get
			{
				return m_selSet;
			}
		}

		public override void DefineFocus()
		{
			base.DefineFocus();

			SelectionsCoupler.setSelectionTypesRequired(m_selSet, SelectionListOrder);
		}

		public override void ClearAll()
		{
			// Wrappers are cleared without notification before the base class clears its own
			// state.
			ClearAllWrappers(null, false);
			base.ClearAll();
		}

		public ManipulatorAttribute ManipulatorSet
		{
			get
			{
				return (m_manipulatorAttribute);
			}
			set
			{
				 m_manipulatorAttribute = value;
			}
		}

		public override void destroyManipulators()
		{
			if (ManipulatorSet != null)
			{
				if (ManipulatorSet.MultipleManipulatorBinding != null)
				{
					ManipulatorSet.MultipleManipulatorBinding.destroyManipulators();
				}
			}
		}

		public override void ResetSelectedManipulators()
		{

			if (m_manipulatorAttribute != null)
			{
				// This throws ApplicationException if the binding is not a
				// MultipleSelectionBinding_c.
				MultipleSelectionBinding_c binding = SelectionBinding;

				if (binding.Element is ListBox)
				{
					ListBox optionsBox = binding.Element as ListBox;

					SelectionHandleList_c selHndlLst = new SelectionHandleList_c();

					// Accumulate all selected colors.
					foreach (SelectionHandle_c selHandle in optionsBox.SelectedItems)
					{
						selHndlLst.Add(selHandle);
					}
					m_manipulatorAttribute.SetSelectedToDefault(selHndlLst);
					// Passes a null type, since the reset is not tied to one packet type.
					NotifyDataChanged(this, null);
				}
			}
		}

		public override SelectionHandleList_c getCurrentSelections()
		{
			MultipleSelectionBinding_c binding = SelectionBinding;

			return (binding.getCurrentSelectedHandles());
		}
	}
}
