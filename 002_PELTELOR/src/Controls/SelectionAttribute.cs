using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Core;
using CmdInterface;
using SolidCore;

/** @file SelectionAttribute.cs	Base class for selection attributes to the UI. */
namespace Controls
{
	/// <summary>
	/// Base class for fields that accept picked model entities; derived classes decide which types
	/// and handles they consume.
	/// </summary>
	public abstract class SelectionAttribute : LeafNodeAttribute
	{

		private PropertyInfo m_nearPointProperty = null;
		private PropertyInfo m_screenPointProperty = null;
		private PropertyInfo m_screenNearPointProperty = null;
		private ISelectionsCoupler m_selCoupler = null;
		private IsSubmittableHintAttr m_submittableHint = null; 
		private int m_selectionListOrder;
		
		public SelectionAttribute(Type dataPacketType,string propertyPath,int selectionListOrder)
			: base(dataPacketType,propertyPath)
		{
			// Orders outside 1 to 4 fall back to 1, e.g. 0 or 7 becomes 1.
			if(selectionListOrder < 1 || selectionListOrder > 4)
			{
				selectionListOrder = 1;
			}
			m_selectionListOrder = selectionListOrder;
		}
		
		/** @brief 
		 *  The UI application must implement ProcessSelections to
		 *  read the current selections from the model and transfer
		 *  them into the node(s) in the UI tree.
		 **/
		public abstract void ProcessSelections();

		/** @brief The binding as a selection binding. */
		protected SelectionBinding_c SelBinding { get {return Binding as SelectionBinding_c;}}

		/** @override */
		public override BindingNode_c Binding
		{
			get {return base.Binding;}
			set
			{
				base.Binding = value;
				// Setting a binding that is not a SelectionBinding_c makes SelBinding null and
				// throws here.
				SelBinding.SelectionListOrder = SelectionListOrder;
			}
		}

		/** @brief True, if we have an active selection, false otherwise. */
		protected bool ActiveSelection { get {return SelBinding.ActiveSelection;}}

		/** @brief Boolean used to differentiate single from multi-selections. */
		/** @brief Override to return true for multi-selections. */
		public virtual bool AllowsMoreSelections(Type packetType) {return false;}

		/** @brief Return whether the node will consume the selection or not. */
		/** @override */
		public override bool ActivateSelection()
		{
			// A multi-selection field takes focus and becomes the active selection target only
			// while its control is visible; otherwise it defers to the base.
			if (AllowsMoreSelections(NodeKey.DataPacketType))
			{
				if (SelBinding.Visible == Visibility.Visible)
				{
					SelBinding.ActiveSelection = true;
					SelBinding.HasFocus = true;
					return true;
				}
				else SelBinding.HasFocus = false;
			}
			else SelBinding.HasFocus = false;
			return(base.ActivateSelection());
		}

		/** @brief Return whether the node will filter the selection out. */
		/** @override */
		public override bool OnFilterSelection(EntityHitHandle_c hEntity)
		{
			// Returning false keeps the entity; derived bindings and inactive nodes filter
			// everything out.
			if (ActiveSelection && !Binding.IsDerived)
			{
				Type ourType = hEntity.SelType;
				if (WillTakeSelType(ourType)) return false;
			}
			return true;
		}

		/** @brief Return whether the data in the DataPacket passed in is
		 *  consistent with the data that would be selected through the
		 *  SelectionHandle passed in.  This function is overridden in
		 *  feature derived classes so that the two instances of the same
		 *  feature can be compared for true equality, where we care about
		 *  more than just the handle.
		 **/
		public abstract bool HasSameSelection(Request_c request,DataPacket_c packet,SelectionHandle_c selHandle,bool forceDeselect,SelectionHandleList_c deselectList);
		
		/** @brief Return whether the node requires deselection or not. 
		 *	@param hSelection Selection to compare with one of our selections.
		 *	@param deselectList Selection handles that this node knows must get deselected (the handles, not the data).
		 **/
		/** @overload */
		public override bool RequiresDeselection(Request_c request,DataPacket_c packet,SelectionHandle_c hSelection,SelectionHandleList_c deselectList)
		{
			// Derived bindings never require deselection.
			if (!Binding.IsDerived && HasSameSelection(request,packet,hSelection,false,deselectList))
			{
				return true;
			}
			return false;
		}

		/**
		 * @brief Return whether the node consumed the selection.
		 * @param hSelection The handle to the selected entity.
		 */
		/** @override */
		public override bool OnNewSelection(Request_c request,DataPacket_c packet,SelectionHandle_c hSelection,SelectionHandleList_c deselectList)
		{
			if (ActiveSelection && !Binding.IsDerived)
			{
				SelectionInferenceAttribute selInference = SelBinding.SelectionInferenceEngine;
				if (selInference != null)
				{
					// With an inference engine, the engine decides; a successful inference also
					// connects the handle here.
					if (selInference.InferSelections(this,request,packet,hSelection,deselectList))
					{
						ConnectSelection(hSelection);
						return true;
					}
					else return false;
				}
				else
				{
					if (WillTakeSelection(request,packet,hSelection,deselectList)) return(true);
				}
			}
			return(false);
		}

		/** @brief Return whether a selection of the type passed in can be consumed by this node. */
		public abstract bool WillTakeSelType(Type t);

		/**
		 * 	@brief	Check if type passed in can be consumed by this node.
		 **/
		public abstract bool WillTakeSelection(Request_c request,DataPacket_c packet,SelectionHandle_c selHandle,SelectionHandleList_c deselectList);

		/**
		 * 	@brief	Set the property in the packet to the handle passed in.
		 **/
		public abstract void ConnectSelection(SelectionHandle_c selHandle);

		/** @brief Remove the handle passed in from the property in the packet. */
		public abstract void DisconnectSelection(SelectionHandle_c selHandle);

		/** @brief Return whether all the selections needed for submit have been processed. */
		public abstract bool IsSatisfied(Type packetType);

		/**	@brief List of valid selections for this node. */
		public abstract System.Collections.IEnumerable SelectionTypes {get;}
		
		/** @brief We consume the selections, provided we can. */
		public ISelectionsCoupler SelectionsCoupler
		{
			get {return m_selCoupler;}
			set {m_selCoupler = value;}
		}

		/** @brief Property handle for finding the near point */
		public PropertyInfo NearPointProperty
		{
			get {return m_nearPointProperty;}
			set {m_nearPointProperty = value;}
		}

		/** @brief Property handle for finding the screen point near a part. */
		public PropertyInfo ScreenPointProperty
		{
			get {return m_screenPointProperty;}
			set {m_screenPointProperty = value;}
		}

		/** @brief Property handle for finding the screen point near. */
		public PropertyInfo ScreenNearPointProperty
		{
			get {return m_screenNearPointProperty;}
			set {m_screenNearPointProperty = value;}
		}

		/** @override
		 *  @brief Examine the properties in the NodeKey we represent for valid types hints
		 *  and remember those found.
		 **/
		public override void setupHintAttribute()
		{
			PropertyInfo prop = NodeKey.Leaf;
			DataAttribute dAttr = this as DataAttribute;
			// Walks from this node up through its parents; the first hint on each property wins,
			// but a hint found higher up replaces one found lower.
			while (dAttr != null)
			{
				PropertyInfo prop2 = dAttr.NodeKey.DataProperty;
				if (prop2 != null)
				{
					object[] attrs = prop2.GetCustomAttributes(typeof(IsSubmittableHintAttr),false);
					foreach (IsSubmittableHintAttr ish in attrs)
					{
						SubmittableHint = ish;
						break;
					}
				}
				dAttr = dAttr.Parent;
			}
		}

		public IsSubmittableHintAttr SubmittableHint
		{
			get { return m_submittableHint; }
			set { m_submittableHint = value; }
		}

		/** @brief Stored in our backing value binding, the order in which this selection node should appear in its selection list. */
		public int SelectionListOrder {get {return(m_selectionListOrder);}}
	}
}
