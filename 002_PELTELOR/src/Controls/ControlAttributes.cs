using System;

namespace Controls
{
	/// <summary>
	/// This attribute indicates that the debug viewer controls should be displayed
	/// when controls are generated.
	/// </summary>
	[AttributeUsage (AttributeTargets.Property, AllowMultiple = false)]
	public class DebugControlsAttribute : ControlAttribute
	{

		public DebugControlsAttribute()
		{
		}

		public override void ApplyAttribute(RootGroupAttribute root, BindingNode_c node)
		{
			// Switches on debug controls for the whole root, not just the node it is attached to.
			root.DebugControls = true;
		}
	}

	/// <summary>
	/// An attribute that is to be attached to a property indicating 
	/// that the state of the control will be modified if the value of that property
	/// changes.
	/// </summary>
	/// -------------------------------------------------------------------
	public class InactiveStateAttribute : ControlAttribute
	{
		private InactiveState_e m_state = InactiveState_e.eDisabled;

		/// <summary>
		/// Constructor of InactiveStateAttribute object.
		/// </summary>
		/// <param name="state">the state the control is to be in when the 
		/// data value is false.</param>
		public InactiveStateAttribute(InactiveState_e state)
		{
			m_state = state;
		}

		public override void ApplyAttribute(RootGroupAttribute root, BindingNode_c node)
		{
			// The stored state is what the control takes when the data value is false; it defaults
			// to disabled.
			node.ControlAction = m_state;
		}
	}


	/// <summary>
	/// An attribute that is to be attached to a property indicating 
	/// that the tab key handling in the node has to be turned off so that
	/// tab keys get sent to the user input side of the ui.  This for 
	/// instance occurs with window printmanager. 
	/// </summary>
	/// -------------------------------------------------------------------
	public class HandleTabKeyAttribute : ControlAttribute
	{
		private bool m_state;

		/// <summary>
		/// Constructor of HandleTabKeyAttribute object.
		/// </summary>
		public HandleTabKeyAttribute()
		{
			// There is no constructor argument, so the attribute always sets HandleTabKey to true.
			m_state = true;
		}

		public override void ApplyAttribute(RootGroupAttribute root, BindingNode_c node)
		{
			node.HandleTabKey = m_state;
		}
	}


	/// <summary>
	/// An attribute that is to be attached to a property indicating 
	/// that the control is dependent upon the value of another bool property.
	/// </summary>
	/// -------------------------------------------------------------------
	[AttributeUsage (AttributeTargets.Property, AllowMultiple = false)]
	public class BoolDependentAttribute : ControlAttribute
	{
		/// <summary>
		/// path to the depender property of this attribute.
		/// </summary>
		private string m_otherBoolProperty;
		/// <summary>
		/// parent attribute of this obecjt.
		/// </summary>
		private ExpanderBinding_c m_parentExpander;

		/// <summary>
		/// constructor for this attribute.
		/// </summary>
		/// <param name="otherBoolProperty">the depender property.</param>
		public BoolDependentAttribute(string otherBoolProperty)
		{
			m_otherBoolProperty = otherBoolProperty;
		}

		/// <summary>
		/// Nothing happens in the single-node form; the dependency is wired only by the
		/// three-argument overload.
		/// </summary>
		public override void ApplyAttribute(RootGroupAttribute root, BindingNode_c node)
		{
			// empty so we just do the standard GenerateControls thing
		}

		/// <summary>
		/// custom override of Apply Attrbute that is used for dependency checking
		/// </summary>
		/// <param name="root">root attribute of node tree.</param>
		/// <param name="node">node of this attribute.</param>
		/// <param name="otherNode">the node with the other depender attribute.</param>
		public override void ApplyAttribute(RootGroupAttribute root, 
			BindingNode_c node,
			BindingNode_c otherNode)
		{
			BoolBinding_c boolNode = node as BoolBinding_c;
			ExpanderBinding_c expanderNode = otherNode as ExpanderBinding_c;
			// The link is made only when this node is a bool binding and the other node is an
			// expander; any other pairing is silently ignored.
			if (boolNode != null && expanderNode != null)
			{
				boolNode.ParentExpander = expanderNode; 
			}
		}

		public string ParentName
		{
			get{ return(m_otherBoolProperty);}
			set{ m_otherBoolProperty = value;}
		}

		public ExpanderBinding_c ParentExpander
		{
			get{ return(m_parentExpander);}
			set{ m_parentExpander = value;}
		}
	}

	/// <summary>
	/// An attribute that is to be attached to a property indicating 
	/// that the control is to get the focus in eahc group when a non-tabbed event happens.
	/// </summary>
	/// -------------------------------------------------------------------
	[AttributeUsage (AttributeTargets.Property, AllowMultiple = false)]
	public class FocusFirstAttribute : ControlAttribute
	{

		public FocusFirstAttribute()
		{
		}

		public override void ApplyAttribute(RootGroupAttribute root, BindingNode_c node)
		{
			// Marks this node as the one in its group to take focus when focus does not come from
			// tabbing.
			node.FirstInGroupToGetFocus = true;
		}
	}

	/// <summary>
	/// An attribute that is to be attached to a property indicating 
	/// that the control does not have de-select ability. Typical example is a  
	/// selection that is used to trigger defeaturing. Deselect would return choice
	/// to face, which is not the right UI response.
	/// </summary>
	[AttributeUsage (AttributeTargets.Property, AllowMultiple = false)]
	public class PreventDeselectAttribute : ControlAttribute
	{

		public PreventDeselectAttribute()
		{
		}

		public override void ApplyAttribute(RootGroupAttribute root, BindingNode_c node)
		{
			node.PreventDeselect = true;
		}
	}

	/// <summary>
	/// An attribute that is to be attached to a property indicating 
	/// that the control is to get the first selection event.
	/// </summary>
	/// -------------------------------------------------------------------
	[AttributeUsage (AttributeTargets.Property, AllowMultiple = false)]
	public class FirstSelectionAttribute : ControlAttribute
	{
		public FirstSelectionAttribute()
		{
		}

		public override void ApplyAttribute(RootGroupAttribute root, BindingNode_c node)
		{
			SelectionBinding_c swNode = node as SelectionBinding_c;
			if (swNode != null)
			{
				// Ignored on nodes that are not selection bindings, as are the other
				// selection-only attributes below.
				swNode.FirstSelection = true;
			}
		}
	}


	/// <summary>
	/// An attribute that is to be attached to a property indicating 
	/// that the control must has a selection manager that may need exrta 
	/// filter properties loaded before adding anya selections.
	/// </summary>
	/// -------------------------------------------------------------------
	[AttributeUsage (AttributeTargets.Property, AllowMultiple = false)]
	public class SelectionManagerAttribute : ControlAttribute
	{
		public SelectionManagerAttribute()
		{
		}

		public override void ApplyAttribute(RootGroupAttribute root, BindingNode_c node)
		{
			SelectionBinding_c swNode = node as SelectionBinding_c;
			if (swNode != null)
			{
				swNode.UseSelectionManager = true;
			}
		}
	}

	/// <summary>
	/// Another supplementary attribute for selection controls, this one is for
	/// setting "near point" filters in selection controls,
	/// </summary>
	[AttributeUsage (AttributeTargets.Property, AllowMultiple = false)]
	public class NearPointAttribute : ControlAttribute
	{
		private Type m_dataPacketType;
		private string m_propertyPath = "";
		private string m_nearPointPath = "";


		public NearPointAttribute(Type dataPacketType, string propertyPath, string nearPointPath)
		{
			m_dataPacketType = dataPacketType;
			m_propertyPath = propertyPath;
			m_nearPointPath = nearPointPath;
		}

		public override void ApplyAttribute(RootGroupAttribute root, BindingNode_c node)
		{
			// The key built from the type and path must equal the one under which the selection
			// attribute was registered, or nothing is applied.
			DataNodeKey_c key = new DataNodeKey_c(m_dataPacketType, m_propertyPath, typeof(LeafNodeAttribute));

			if (root.NodeDictionary.ContainsKey(key))
			{
				SelectionAttribute swNode = root.NodeDictionary[key] as SelectionAttribute;

				if (swNode != null)
				{
					// The near-point property is found from the packet type and the last part of
					// the path, so any prefix before the first dot is dropped.
					swNode.NearPointProperty = new PacketPropertyFinder_c(m_dataPacketType, LeafProperty).LeafProperty;
				}
			}
		}

		private string LeafProperty
		{
			get
			{
				// With no dot the whole path is the property name. With a dot only the part after
				// the first dot is kept, so "Group.Point" gives "Point" and "A.B.C" gives "B.C".
				if (!m_nearPointPath.Contains("."))
				{
					return m_nearPointPath;
				}
				return m_nearPointPath.Substring(m_nearPointPath.IndexOf(".") + 1);

			}
		}

	}

}
