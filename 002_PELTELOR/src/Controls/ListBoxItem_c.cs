/*
 * Defines menu or combo-box entries that each pair a WPF ListBoxItem with a command run against a
 * binding node. The base class builds the ListBoxItem once, at construction, taking its text from
 * the subclass's ItemString and tagging it with the wrapper so a selection handler can get back to
 * RunCommand. The three concrete items look up localized text through the binding's Ui and act on
 * the binding as a SelectionBinding_c. ItemList_c is an observable collection of these wrappers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using SolidCore;

namespace Controls
{
	/// <summary>
	/// object model for an individual item that can be either laced in the
	/// item list of a combox box object or a drop down menu.
	/// </summary>
	public abstract class ListBoxItem_c 
	{
		private BindingNode_c m_binding;

		public abstract string ItemString { get; }
		public abstract void RunCommand();
		
		private ListBoxItem m_listBoxItem = new ListBoxItem();
        

		public ListBoxItem_c(BindingNode_c binding)
		{
			// Must be assigned before ItemString is read on the next line, because the subclass
			// ItemString getters reach through Binding.
			m_binding = binding;
			m_listBoxItem.Content = ItemString;
			m_listBoxItem.Tag = this;
		}

		public ListBoxItem Item
		{
			get
			{
				return(m_listBoxItem);
			}
		}

		public BindingNode_c Binding
		{
			get
			{
				return(m_binding);
			}
		}
	}


	public class DeleteSelectionItem_c : ListBoxItem_c
	{
		public DeleteSelectionItem_c(BindingNode_c binding) : base(binding)
		{
		}


		public override string  ItemString
		{
			get
			{
				return(Binding.Ui.FindStringResource("UserInterface_c.Delete")); 
			}
		}


		public override void RunCommand()
		{
			SelectionBinding_c node = Binding as SelectionBinding_c;
			node.DeleteSelections(false);
		}
	}

	public class ClearSelectionsItem_c : ListBoxItem_c
	{
		public ClearSelectionsItem_c(BindingNode_c binding) : base(binding)
		{
		}


		public override string  ItemString
		{
			get
			{
					return(Binding.Ui.FindStringResource("UserInterface_c.ClearSelections")); 
			}
		}


		public override void RunCommand()
		{
			SelectionBinding_c node = Binding as SelectionBinding_c;
			node.DeleteSelections(true);
		}

	}


	public class ResetManipulatorsItem_c : ListBoxItem_c
	{
		public ResetManipulatorsItem_c(BindingNode_c binding) : base(binding)
		{
		}


		public override string  ItemString
		{
			get
			{
				return(Binding.Ui.FindStringResource("RestoreDefaultValue")); 
			}
		}


		public override void RunCommand()
		{
			SelectionBinding_c node = Binding as SelectionBinding_c;
			node.NotifyResetManipulators();
		}

	}


	public class ItemList_c : ObservableCollection<ListBoxItem_c>
	{
		public ItemList_c()
		{
		}

		public ItemList_c(ItemList_c otherList)
		{
			// Copies references only, so both lists share the same item wrappers and their
			// ListBoxItem controls.
			foreach (ListBoxItem_c item in otherList)
			{
				Add(item);
			}
		}
	}

}
