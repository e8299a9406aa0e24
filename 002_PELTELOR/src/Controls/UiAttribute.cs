using System;
using System.Collections.Generic;
using CmdInterface;

namespace Controls
{
	/// <summary>
	/// Base class for attributes which control user interface behavior
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public abstract class UiAttribute : Attribute
	{
		/// <summary>
		/// Set by the owner after construction; attributes are created by reflection with only
		/// constructor arguments, so binding and user interface arrive later.
		/// </summary>
		private BindingNode_c m_binding;
		private IUserInterface m_userInterface;

		/// <summary>
		/// Constructor
		/// </summary>
		public UiAttribute()
		{
		}

		/// <summary>
		/// Get/Set BindingNode_c (binding node) object
		/// </summary>
		public virtual BindingNode_c Binding
		{
			get { return m_binding; }
			set { m_binding = value; }
		}

		/// <summary>
		/// Get/Set IUserInterface object
		/// </summary>
		public IUserInterface UserInterface
		{
			get { return m_userInterface; }
			set { m_userInterface = value; }
		}

		/// <summary>
		/// Get Type Name of the attribute
		/// </summary>
		public String TypeName
		{
			// Returns the full runtime type name including namespace, so two attributes of the
			// same class share one TypeName.
			get { return this.GetType().ToString(); }
		}

		/// <summary>
		/// Adds attribute derived from inputted objects to collection of attributes
		/// </summary>
		/// <param name="list">List of attributes to add to</param>
		/// <param name="node">Binding node</param>
		/// <param name="ui">User interface on to which node is bound</param>
		public virtual void AddDerivedAttrs(List<UiAttribute> list, BindingNode_c node, IUserInterface ui)
		{
		}

		/// <summary>
		/// Does nothing by default; subclasses that create manipulators override it so their owner
		/// can release them.
		/// </summary>
		public virtual void destroyManipulators()
		{ }
	}
}
