using System;

using SolidCore;

namespace Controls
{
	/// <summary>
	/// Attribute that generates the numerical values in a combo box item list.
	/// </summary>
	[AttributeUsage (AttributeTargets.Property, AllowMultiple = true)]
	public class ComboBoxItemValueAttribute : ControlAttribute
	{
		private int m_index;
		private int m_modelValue;
		private string m_entry = "";

		public ComboBoxItemValueAttribute(int index, string entry, int modelValue)
		{
			m_index = index;
			m_entry = entry;
			m_modelValue = modelValue;
		}

		public override void ApplyAttribute(RootGroupAttribute root, BindingNode_c node)
		{
			if (node is ComboBoxValueBinding_c)
			{
				// store numbers from the attribute in the combo box node
				ComboBoxValueBinding_c cmboNode = node as ComboBoxValueBinding_c;
				// Several of these attributes can sit on one property, each adding a single entry
				// at its own index with its model value.
				cmboNode.AddItemEntry(m_index, m_entry, m_modelValue);
			}
		}

	}
}
