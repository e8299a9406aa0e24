/*
 * One radio-style choice among nodes that share a packet type and data path, each with its own
 * item index. BuildParentChild collects the other such nodes, and when this node's binding becomes
 * checked, every sibling binding is unchecked before the base handler runs, so one choice stays
 * checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using SolidCore;

namespace Controls
{
	[AttributeUsage(AttributeTargets.Property,AllowMultiple=true)]
	public class ModelParameterValueAttribute : ModelParameterAttribute
	{
		private class ParameterValueAttributeList : List<ModelParameterValueAttribute> {}
		private ParameterValueAttributeList m_siblingList = new ParameterValueAttributeList();

		/**
		 * 	@brief	Constructor called from custom attributes.
		 **/
		public ModelParameterValueAttribute(Type dataPacketType, string propertyPath,int index)
			: base(dataPacketType,propertyPath)
		{
			// This index tells the choices apart and becomes both radio item index and radio value
			// once a binding is set.
			NodeKey.ItemIndex = index;
		}

		public override void BuildParentChild(RootGroupAttribute rootGroup)
		{
			base.BuildParentChild(rootGroup);
			// Scans every registered node, so it must run after the dictionary is filled; matching
			// type and path gathers all other choices.
			foreach (KeyValuePair<DataNodeKey_c,DataAttribute> pair in rootGroup.NodeDictionary)
			{
				if (pair.Key.DataPacketType == this.NodeKey.DataPacketType
					&& pair.Key.DataPath == this.NodeKey.DataPath
					&& pair.Value is ModelParameterValueAttribute
					&& pair.Value != this)
				{
					m_siblingList.Add(pair.Value as ModelParameterValueAttribute);
				}
			}
		}

		/** @override */
		public override BindingNode_c Binding
		{
			get {return base.Binding;}
			set
			{
				base.Binding = value;
				RadioValueBinding_c bind = value as RadioValueBinding_c;
				if (bind != null) bind.RadioItemIndex = NodeKey.ItemIndex;
				if (bind != null) bind.RadioValue = NodeKey.ItemIndex;
			}
		}

		/** @override */
		public override void propertyChanged(object sender,PropertyChangedEventArgs e)
		{
			if (UserInterface.InClose) return;

			if (e.PropertyName == "IsChecked")
			{
				if (Binding != null && Binding is BoolBinding_c)
				{
					BoolBinding_c bind = Binding as BoolBinding_c;
					// Only a check is passed on; the unchecks that setActiveItem causes on
					// siblings stop here.
					if (bind.IsChecked)
					{
						setActiveItem();
						base.propertyChanged(sender,e);
					}
				}
			}
			else
			{
				base.propertyChanged(sender,e);
			}
		}

		private void setActiveItem()
		{
			foreach (ModelParameterValueAttribute mva in m_siblingList)
			{
				if (mva.Binding != null)
				{
					BoolBinding_c bind = mva.Binding as BoolBinding_c;
					bind.IsChecked = false;
				}
			}
		}

	}
}
