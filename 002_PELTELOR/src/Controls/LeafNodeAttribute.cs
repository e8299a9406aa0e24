using System;
using System.Windows;
using System.ComponentModel;
using SolidCore;

namespace Controls
{
	/// <summary>
	/// An attribute that associates a property with a binding  that relies
	/// on data from the property, more specifically a leaf node.  
	/// </summary>
	/// ---------------------------------------------------------------------
	public abstract class LeafNodeAttribute : DataAttribute
	{
		/// <summary>
		/// Constructor of LeafNodeAttribute object.
		/// </summary>
		/// <param name="dataPacketType"> type of data packet where property is located</param>
		/// <param name="propertyPath">path to indidicate the data property.</param>
		public LeafNodeAttribute(Type dataPacketType, string propertyPath) : 
			base(dataPacketType, propertyPath, typeof(LeafNodeAttribute))
		{
		}

		/// <summary>
		/// Finds the parent for this attribute among those in the RootGroup used to generate the GUI.
		/// </summary>
		/// <param name="root"> RootGroup attribute containing all attributes used to generate the GUI.</param>
		/// <returns> the attribute of this object's parent node in the RootGroup node dictionary.</returns>
		public override DataGroupAttribute FindParentNode(RootGroupAttribute root)
		{
			// The parent is looked up by the same packet type and parent path but keyed as a
			// PacketGroupAttribute, so a leaf always resolves to its packet group node.
			return (root.ParentNode(new DataNodeKey_c(NodeKey.DataPacketType,
				NodeKey.ParentPath, typeof(PacketGroupAttribute))));
		}


		/// <summary>
		/// hooks up the property changed event of a control to the FocusChanged event
		/// so that the focus events in the control can be used to generate 
		/// appropriate visibilities for the controls that have focus.
		/// </summary>
		/// <param name="node">binding node to hook up.</param>
		public void FocusVisibilityBinding(BindingNode_c node)
		{
			// Each call adds another handler, so hooking the same node twice makes FocusChanged
			// run twice per change.
			node.PropertyChanged += new PropertyChangedEventHandler(FocusChanged);
		}

		/// <summary>
		/// Manages focus changes in the GUI and sets the visibility for this node's GraphicsPane.
		/// </summary>
		/// <param name="sender">object that reports the focus changed event.</param>
		/// <param name="e">arguments of the focus changed event.</param>
		public virtual void FocusChanged(object sender, PropertyChangedEventArgs e)
		{
			// Every other property change on the node is ignored; only a change to HasFocus alters
			// visibility.
			if (e.PropertyName == "HasFocus" )
			{
				BindingNode_c sendNode = sender as BindingNode_c;

				// A sender that is not a BindingNode_c is ignored, leaving visibility as it was.
				if (sendNode !=  null)
					Visible = sendNode.HasFocus ? Visibility.Visible : Visibility.Hidden ;
			}
		}


		/// <summary>
		/// Property to set the Visibility of this node's GraphicsPane.
		/// </summary>
		public Visibility Visible
		{
			set
			{
				// Before a binding exists the value is dropped, not stored, so it must be set
				// again once the binding is created.
				if (Binding != null)
				{
					Binding.Visible = value;	
				}
			}
		}
	}

}
