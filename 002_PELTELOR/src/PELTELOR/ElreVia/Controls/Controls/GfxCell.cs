/*
 * Implements the abstract base for cells on the graphical editor's canvas. Each cell keeps its
 * bounds, attribute set, child collection and local enabled and visible flags, while selection,
 * focus and the owning control are looked up through the cell tree instead of stored. A cell finds
 * its control by walking Parent links to its top-level cell and asking that cell's container for
 * its owning control, so every query that needs the control yields a default or does nothing until
 * the cell is placed. Setters change state, invalidate the affected area and then call a virtual
 * On method, which derived cells override and which invokes the stored delegate for that event.
 * The internal Raise methods are the entry points used from outside the class; they repaint where
 * needed and forward to the same On methods.
 */
using System;
using System.Drawing;
using System.ComponentModel;               
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>
	/// A delegate for the <see cref="GfxGraphView"/>
	/// event <see cref="GfxGraphView.AllowCellSelection"/>.
	/// </summary>
	public delegate bool CellSelectionHandler(
		GfxCell lastFocusedCell, GfxCell clickedCell,
		bool bShift, bool bCtrl, GfxSelectionEvent selectionEvent);

	/// <summary>
	/// Base class for all cells of the graphical editor control.
	/// </summary>
	public abstract class GfxCell
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of <b>GfxCell</b>.
		/// </summary>
		public GfxCell()
		{
			// The new attribute set is built from the shared static defaults, so
			// DEFAULT_ATTRIBUTES must already exist; the static constructor guarantees that before
			// any instance is created.
			_attributes = new GfxCellAttributes(DEFAULT_ATTRIBUTES);
			// Subscribing routes every change of a single attribute into OnAttributeChanged, which
			// repaints for visual attributes and raises AttributeChanged.
			_attributes.Changed += 
				new GfxCellAttributesEventHandler(OnAttributeChanged);

			// The child collection is given this cell as its owner; children placed in it derive
			// their Parent from that collection.
			_cells = new GfxCellCollection(this);
		}

		/// <summary>
		/// Initializes a new instance of <b>GfxCell</b> with a given set 
		/// of attributes. 
		/// </summary>
		/// <param name="attributes">A set of attributes.</param>
		/// <remarks>The attribute set <paramref name="attributes"/> must not
		/// be <c>null</c>.</remarks>
		public GfxCell(GfxCellAttributes attributes)
		{	
			_attributes = attributes;
			_attributes.Changed += 
				new GfxCellAttributesEventHandler(OnAttributeChanged);

			_cells = new GfxCellCollection(this);
		}

		#endregion

		#region Attributes

		/// <summary>
		/// Holds the appearance settings that ForeColor, Font and the other appearance properties
		/// read by StandardCellAttributes key; it is replaced only through the constructors and the
		/// Attributes setter.
		/// </summary>
		private GfxCellAttributes _attributes;

		/// <summary>
		/// Gets or sets a set of attributes that influence the appearance
		/// of the cell.
		/// </summary>
		public GfxCellAttributes Attributes
		{
			get { return _attributes; }
			set
			{
				// Null is rejected before anything is unhooked, so a failed assignment leaves the
				// old set and its subscription intact.
				if (value == null)
					throw new ArgumentNullException();

				// Reassigning the same instance is a no-op: there is no resubscription and no
				// AllAttributesChanged, which avoids a needless repaint.
				if (value != _attributes)
				{
					// The handler is removed from the old set first, so later edits made to that
					// set no longer repaint or notify this cell.
					_attributes.Changed -= 
						new GfxCellAttributesEventHandler(OnAttributeChanged);
					_attributes = value;
					_attributes.Changed += 
						new GfxCellAttributesEventHandler(OnAttributeChanged);

					// Replacing the whole set is reported through AllAttributesChanged instead of
					// per-attribute AttributeChanged events; OnAllAttributesChanged repaints
					// because any value may now differ.
					OnAllAttributesChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Stops listening to changes of the current attribute set.
		/// </summary>
		public void DetachAttributesChangedHandler()
		{
			// After this call, single-attribute changes no longer reach OnAttributeChanged, so
			// they neither invalidate the cell nor raise AttributeChanged; the set itself stays
			// assigned.
			_attributes.Changed -= 
				new GfxCellAttributesEventHandler(OnAttributeChanged);
		}

		/// <summary>
		/// Raises the <see cref="AllAttributesChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react to a
		/// change of the cell's attribute set.</remarks>
		protected virtual void OnAllAttributesChanged(EventArgs e)
		{
			// Invalidate runs before listeners are called, and it does nothing while the cell has
			// no control.
			Invalidate();

			if (_ehAllAttributesChanged != null)
			{
				// Listeners receive this cell as sender; sender and arguments are packed into an
				// object array because the stored delegate is invoked through that general form
				// rather than through a typed signature.
				_ehAllAttributesChanged.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs after the attribute set of the cell has been replaced.
		/// </summary>
		/// <remarks>This event cannot be cancelled.</remarks>
		public event EventHandler AllAttributesChanged
		{
			// Each event keeps its handlers in its own WeakMulticastDelegate field, which stays
			// null until a handler is added; the On methods test for null before invoking. Every
			// event in the class follows this same add and remove pattern.
			add { _ehAllAttributesChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehAllAttributesChanged, value); }
			remove { _ehAllAttributesChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehAllAttributesChanged, value); }
		}
		
		/// <summary>
		/// Returns the memberwise clone of the predefined default attribute set.
		/// </summary>
		public static GfxCellAttributes DefaultAttributes
		{
			// A fresh clone is returned on every read, so callers can modify the result without
			// touching DEFAULT_ATTRIBUTES, which the parameterless constructor uses for every new
			// cell.
			get { return (GfxCellAttributes) DEFAULT_ATTRIBUTES.Clone(); }
		}

		/// <summary>
		/// Gets the cell's current foreground color.
		/// </summary>
		/// <remarks>The current foreground color is assigned to
		/// StandardCellAttributes.FORE_COLOR.
		/// </remarks>
		protected Color ForeColor
		{
			// The indexer result is cast, so the value stored under FORE_COLOR must be a Color;
			// the same holds for the other color keys below, and for FONT, which must hold a Font.
			get { return (Color) _attributes[StandardCellAttributes.FORE_COLOR]; }
		}

		/// <summary>
		/// Gets the cell's current background color.
		/// </summary>
		/// <remarks>The current background color is assigned to
		/// StandardCellAttributes.BACK_COLOR.
		/// </remarks>
		protected Color BackColor
		{
			get { return (Color) _attributes[StandardCellAttributes.BACK_COLOR]; }
		}

		/// <summary>
		/// Gets a cell's standard background color when the cell is selected.
		/// </summary>
		/// <remarks>The default background color for selected cells is 
		/// assigned to StandardCellAttributes.STD_SELECTED_BACK_COLOR.
		/// </remarks>
		protected Color StdSelectedBackColor
		{
			get { return (Color) _attributes[StandardCellAttributes.STD_SELECTED_BACK_COLOR]; }
		}

		/// <summary>
		/// Gets a cell's standard foreground color when the cell is selected.
		/// </summary>
		/// <remarks>The default foreground color for selected cells is 
		/// assigned to StandardCellAttributes.STD_SELECTED_FORE_COLOR.
		/// </remarks>
		protected Color StdSelectedForeColor
		{
			get { return (Color) _attributes[StandardCellAttributes.STD_SELECTED_FORE_COLOR]; }
		}

		/// <summary>
		/// Gets a "modified" background color for a cell that can be either
		/// selected or not.
		/// </summary>
		/// <remarks>The default modified background color is 
		/// assigned to StandardCellAttributes.MODIFIED_BACK_COLOR.
		/// </remarks>
		protected Color ModifiedBackColor
		{
			get { return (Color) _attributes[StandardCellAttributes.MODIFIED_BACK_COLOR]; }
		}

		/// <summary>
		/// Gets the cell's current font.
		/// </summary>
		/// <remarks>The current font is assigned to 
		/// StandardCellAttributes.FONT.
		/// </remarks>
		protected Font Font
		{
			get { return (Font) _attributes[StandardCellAttributes.FONT]; }
		}

		#endregion
	
		#region Definition of the Bounds

		/// <summary>
		/// Initial bounds used before the cell is positioned; with these values Right is 20 + 150 =
		/// 170 and Bottom is 20 + 70 = 90.
		/// </summary>
		private Rectangle _bounds = new Rectangle(20, 20, 150, 70);

		/// <summary>
		/// Gets the rectangle that represents the display area of the cell.
		/// </summary>
		public abstract Rectangle DisplayRectangle {get;}

		/// <summary>
		/// Gets or sets a rectangle describing the cell's boundaries.
		/// </summary>
		public Rectangle Bounds
		{
			get { return _bounds; }
			set 
			{
				// Location and Size are applied as two separate steps, so when both differ
				// LocationChanged fires before SizeChanged, and a LocationChanged handler still
				// sees the old size.
				Location = value.Location;
				Size = value.Size;
			}
		}

		/// <summary>
		/// Gets or sets the coordinates of the cell.
		/// </summary>
		public Point Location
		{
			get { return _bounds.Location; }
			set
			{
				// Setting an equal location does nothing: there is no repaint and no
				// LocationChanged.
				if (value != _bounds.Location)
				{
					// The first Invalidate runs while the old location is still stored and the
					// second runs after the new one is stored, so the control is asked to repaint
					// the cell at both positions; without the first call, the old image could stay
					// on the canvas.
					Invalidate();
					_bounds.Location = value;
					Invalidate();
					
					// The event is raised only after the new location is stored and both areas are
					// invalidated.
					OnLocationChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="LocationChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react to 
		/// changes of the cell's <b>Location</b>.</remarks>
		protected virtual void OnLocationChanged(EventArgs e)
		{
			if (_ehLocationChanged != null)
			{
				_ehLocationChanged.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs after the <b>Location</b> of the cell has been changed.
		/// </summary>
		/// <remarks>This event cannot be cancelled.</remarks>
		public event EventHandler LocationChanged
		{
			add { _ehLocationChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehLocationChanged, value); }
			remove { _ehLocationChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehLocationChanged, value); }
		}

		/// <summary>
		/// Gets or sets the size of the cell.
		/// </summary>
		public Size Size
		{
			get { return _bounds.Size; }
			set
			{
				// As with Location, an equal size is ignored, and invalidating before and after
				// the change covers both the old and the new extent, so shrinking the cell also
				// repaints the area it gave up.
				if (value != _bounds.Size)
				{
					Invalidate();
					_bounds.Size = value;
					Invalidate();

					OnSizeChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="SizeChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react to 
		/// changes of the cell's <b>Size</b>.</remarks>
		protected virtual void OnSizeChanged(EventArgs e)
		{
			if (_ehSizeChanged != null)
			{
				_ehSizeChanged.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs after the <b>Size</b> of the cell has been changed.
		/// </summary>
		/// <remarks>This event cannot be cancelled.</remarks>
		public event EventHandler SizeChanged
		{
			add { _ehSizeChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehSizeChanged, value); }
			remove { _ehSizeChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehSizeChanged, value); }
		}

		/// <summary>
		/// Gets or sets the horizontal coordinate of the cell's top left corner.
		/// </summary>
		/// <remarks>The horizontal coordinate of the top left corner is assigned 
		/// to <b>Location.X</b>.</remarks>
		public int Left
		{
			get { return Location.X; }
			// Goes through the Location setter, keeping the Y coordinate, so the repaint and
			// LocationChanged still happen.
			set { Location = new Point(value, Location.Y); }
		}
		
		/// <summary>
		/// Gets or sets the vertical coordinate of the cell's top left corner.
		/// </summary>
		/// <remarks>The vertical coordinate of the top left corner is assigned to 
		/// <b>Location.Y</b>.</remarks>
		public int Top
		{
			get { return Location.Y; }
			set { Location = new Point(Location.X, value); }
		}
		
		/// <summary>
		/// Gets or sets the cell's width.
		/// </summary>
		/// <remarks>The cell's width is assigned to <b>Size.Width</b>.</remarks>
		public int Width
		{
			get { return Size.Width; }
			// Routed through the Size setter, keeping the height, so a change of width alone still
			// invalidates and raises SizeChanged.
			set { Size = new Size(value, Size.Height); }
		}

		/// <summary>
		/// Gets or sets the cell's height.
		/// </summary>
		/// <remarks>The cell's height is assigned to <b>Size.Height</b>.</remarks>
		public int Height
		{
			get { return Size.Height; }
			set { Size = new Size(Size.Width, value); }
		}

		/// <summary>
		/// Gets the right-most end of the cell.
		/// </summary>
		/// <remarks>In a coordinate system where the horizontal coordinate 
		/// extends from left to right, the right-most end of the cell has 
		/// the greatest numerical x-coordinate. Using <b>Location.X</b> and
		/// <b>Width</b>, this is equal to <b>Location.X</b> + <b>Width</b>.</remarks>
		public int Right
		{
			// Rectangle.Right is X + Width; with the default bounds that is 20 + 150 = 170.
			get { return _bounds.Right; }
		}

		/// <summary>
		/// Gets the bottom-most end of the cell.
		/// </summary>
		/// <remarks>In a coordinate system where the vertical coordinate 
		/// extends from top to bottom, the bottom-most end of the cell 
		/// has the greatest numerical y-coordinate. Using <b>Location.Y</b> and
		/// <b>Height</b>, this is equal to <b>Location.Y</b> + <b>Height</b>.</remarks>
		public int Bottom
		{
			get { return _bounds.Bottom; }
		}

		/// <summary>
		/// Gets the cell's absolute bounds rectangle.
		/// </summary>
		/// <remarks>This property describes the area occupied by the cell in
		/// the document's canvas coordinate system.</remarks>
		public Rectangle AbsoluteBounds
		{
			// Combines the canvas position from AbsoluteLocation with the unchanged size, because
			// only the position differs between the two coordinate systems.
			get { return new Rectangle(AbsoluteLocation, Size); }
		}

		/// <summary>
		/// Gets the cell's absolute location.
		/// </summary>
		public Point AbsoluteLocation
		{
			get
			{
				// Starts from the location relative to the parent, since each cell's Location is
				// stored in its parent's coordinates.
				Point a = Location;

				// Adds each ancestor's Location up to and including the top-level cell. For
				// example, a cell at (5, 5) inside a parent at (10, 20), whose own parent is top
				// level at (100, 0), ends at (115, 25).
				for (GfxCell c = Parent; c != null; c = c.Parent)
				{
					a.X += c.Location.X;
					a.Y += c.Location.Y;
				}
				return a;
			}
		}

		/// <summary>
		/// Gets the preferred <b>Size</b> of the cell.
		/// </summary>
		/// <param name="measurementGraphics">A <see cref="Graphics"/> used to 
		/// measure the string. </param>
		public virtual Size GetPreferredSize(Graphics measurementGraphics)
		{
			// This default ignores the measurement graphics; derived cells that measure text can
			// override the method to use it.
			return PreferredSize;
		}
	
		/// <summary>
		/// Converts the given point from document canvas to cell coordinates.
		/// </summary>
		/// <param name="point">The point to convert.</param>
		/// <returns>point converted to cell coordinates.</returns>
		public Point PointToCell(Point point)
		{
			// Conversion is delegated to the owning control, so a cell not yet placed in a control
			// throws InvalidOperationException instead of returning an unconverted point; the
			// three methods below follow the same rule.
			if (Control == null)
				throw new InvalidOperationException("This cell is not associated with a control.");	
			
			return Control.PointToCell(this, point);
		}
		
		/// <summary>
		/// Converts the given point from cell to document canvas coordinates.
		/// </summary>
		/// <param name="point">The point to convert.</param>
		/// <returns>point converted to document coordinates.</returns>
		public Point PointToCanvas(Point point)
		{
			if (Control == null)
				throw new InvalidOperationException("This cell is not associated with a control.");	
			
			return Control.PointToCanvas(this, point);
		}
		
		/// <summary>
		/// Converts the given rectangle from document canvas to cell coordinates.
		/// </summary>
		/// <param name="rectangle">The rectangle to convert.</param>
		/// <returns>rectangle converted to cell coordinates.</returns>
		public Rectangle RectangleToCell(Rectangle rectangle)
		{
			if (Control == null)
				throw new InvalidOperationException("This cell is not associated with a control.");	

			return Control.RectangleToCell(this, rectangle);
		}

		/// <summary>
		/// Converts the given rectangle from cell to document canvas coordinates.
		/// </summary>
		/// <param name="rectangle">The rectangle to convert.</param>
		/// <returns>rectangle converted to document coordinates.</returns>
		public Rectangle RectangleToCanvas(Rectangle rectangle)
		{
			if (Control == null)
				throw new InvalidOperationException("This cell is not associated with a control.");	
			
			return Control.RectangleToCanvas(this, rectangle);
		}

		#endregion	

		#region Measuring/Defining the Size

		/// <summary>
		/// Gets the cell's preferred size.
		/// </summary>
		/// <remarks>The cell's preferred size is the spatial size that 
		/// will accommodate all of the cell's contents.</remarks>
		public abstract Size PreferredSize {get;}
		
		#endregion

		#region Selection

		/// <summary>
		/// Gets whether the cell can be selected by a mouse action.
		/// </summary>
		public abstract bool UserCanSelect {get;}

		/// <summary>
		/// Gets whether the cell can be moved by the user.
		/// </summary>
		public abstract bool UserCanMove {get;}

		/// <summary>
		/// Gets whether the cell can be resized by the user.
		/// </summary>
		public abstract bool UserCanResize {get;}
		
		/// <summary>
		/// Gets whether the cell can be selected by a keyboard action.
		/// </summary>
		public virtual bool UserCanSelectByKeyboard {get {return UserCanSelect;}}

		/// <summary>
		/// Gets or sets whether the cell is selected.
		/// </summary>
		/// <remarks>The cell is highlighted if <b>true</b>.</remarks>
		public bool Selected
		{
			// The selection state is kept by the control, not by the cell, so a cell without a
			// control always reports false.
			get 
			{
				if (Control == null) 
					return false;
				else
					return Control.IsCellSelected(this);
			}
			set 
			{
				// Without a control the assignment is silently ignored, so setting Selected before
				// the cell is placed has no lasting effect.
				if (Control != null) 
					Control.SelectCell(this, value);
			}
		}

		/// <summary>
		/// Called from outside this class when the selection changes; the cell is invalidated
		/// before listeners run, so it is repainted with its new highlight.
		/// </summary>
		internal void RaiseSelectedChanged(EventArgs e)
		{
			Invalidate();

			OnSelectedChanged(e);
		}

		/// <summary>
		/// Raises the <see cref="SelectedChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react to a
		/// change of the cell's <b>Selected</b> property.</remarks>
		protected virtual void OnSelectedChanged(EventArgs e)
		{
			// Repainting already happened in RaiseSelectedChanged, so an override that calls this
			// base method need not invalidate again.
			if (_ehSelectedChanged != null)
			{
				_ehSelectedChanged.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs after the cell's <b>Selected</b> property was changed.
		/// </summary>
		/// <remarks>This event cannot be cancelled.</remarks>
		public event EventHandler SelectedChanged
		{
			add { _ehSelectedChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehSelectedChanged, value); }
			remove { _ehSelectedChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehSelectedChanged, value); }
		}

		#endregion

		#region Container Control

		/// <summary>
		/// Gets the graphical editor control in which the cell resides.
		/// </summary>
		/// <remarks>Gets <c>null</c> if the cell has not been placed into 
		/// a document.
		/// </remarks>
		public GfxEdControl Control 
		{
			get 
			{
				// The control is found only through the top-level cell's container; child cells
				// have no direct link to it. A cell whose top-level cell is not in a control-owned
				// collection therefore gets null.
				GfxCell owningCell = TopLevelParent;
				
				// TopLevelParent returns this when there is no parent, so the lookup always ends
				// at the Container of the outermost cell.
				if (owningCell == null || owningCell.Container == null)
					return null;
				else
					return owningCell.Container.OwningControl;
			}
		}

		#endregion

		#region Parent/TopLevelParent

		/// <summary>
		/// Gets the cell's parent.
		/// </summary>
		/// <remarks>Gets <b>null</b> if this cell does not have a parent.
		/// </remarks>
		public GfxCell Parent 
		{
			get 
			{
				// Parent is derived from the container rather than stored, so it changes whenever
				// Container is assigned.
				if (_container == null)
					return null;
				else
					return _container.OwningCell; 
			}
		}

		/// <summary>
		/// Gets the cell's top-level parent.
		/// </summary>
		/// <remarks>Gets <b>this</b> if this cell does not have a parent.
		/// </remarks>
		public GfxCell TopLevelParent
		{
			get
			{
				// Recurses up the Parent chain; a cell without a parent is its own top-level
				// parent, so this never returns null.
				if (Parent == null)
					return this; 
				else
					return Parent.TopLevelParent;
			}
		}
	
		/// <summary>
		/// The collection that currently holds the cell, or null while the cell is unplaced; Parent
		/// is derived from it and Control is derived from the top-level cell's value.
		/// </summary>
		private GfxCellCollection _container = null; 

		/// <summary>
		/// Gets or sets the collection where the cell resides or should be emplaced.
		/// </summary>
		/// <value>This property can be set to <c>null</c>.</value>
		internal GfxCellCollection Container 
		{ 
			get { return _container; } 
			set 
			{ 
				// The old parent is read before the assignment so that the change can be detected
				// afterwards.
				GfxCell parent = Parent;
				_container = value;

				// ParentChanged fires only when the owning cell differs, so assigning the same
				// container again, or moving to another collection with the same owning cell,
				// raises nothing.
				if (parent != Parent)
				{
					OnParentChanged(EventArgs.Empty);
				}
			} 
		}
	
		/// <summary>
		/// Raises the <see cref="GfxCell.ParentChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react to a
		/// change of the cell's parent.</remarks>
		protected virtual void OnParentChanged(EventArgs e)
		{
			if (_ehParentChanged != null)
			{
				_ehParentChanged.Invoke(new object[] { this, e });
			}
		}
	
		/// <summary>
		/// Occurs after the cell's <b>GfxCell.Parent</b> property was changed.
		/// </summary>
		/// <remarks>This event cannot be cancelled.</remarks>
		public event EventHandler ParentChanged
		{
			add { _ehParentChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehParentChanged, value); }
			remove { _ehParentChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehParentChanged, value); }
		}
	
		#endregion

		#region Children

		/// <summary>
		/// Gets the collection of cells placed immediately on the cell.
		/// </summary>
		public GfxCellCollection Cells 
		{ 
			get { return _cells; } 
		}

		/// <summary>
		/// Gets whether the cell has immediate children.
		/// </summary>
		public bool HasChildren 
		{ 
			get { return _cells.Count > 0; }
		}

		/// <summary>
		/// Gets whether the passed cell is a child cell of this cell.
		/// </summary>
		/// <param name="cell">The cell to check. Must not be <b>null</b>.</param>
		/// <param name="bRecursive">Whether to check each child recursively 
		/// or only this cell.</param>
		/// <returns><b>true</b> if <paramref name="cell"/> is a child cell of this cell or,
		/// if <paramref name="bRecursive"/> is <b>true</b>, one of its children.</returns>
		public bool Contains(GfxCell cell, bool bRecursive)
		{
			if (cell == null)
				throw new ArgumentNullException("cell");

			if (bRecursive)
			{    
				// Walks upward from the given cell and tests each step's parent against this cell.
				// For example, with A the parent of B and B the parent of C, A.Contains(C, true)
				// checks C.Parent (B), then B.Parent (A), and returns true; A.Contains(A, true) is
				// false.
				for (; 
					cell.Parent != null;
					cell = cell.Parent)
				{
					if (cell.Parent == this) return true;
				}
				return false;
			}
			else
				return cell.Parent == this;
		}

		/// <summary>
		/// Called from outside this class after a child joins the collection; the cell is repainted
		/// because the new child is drawn within its surface.
		/// </summary>
		internal void RaiseCellAdded(GfxCellEventArgs e)
		{
			Invalidate();

			OnCellAdded(e);
		}

		/// <summary>
		/// Raises the <see cref="CellAdded"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react to the addition 
		/// of a child cell.</remarks>
		protected virtual void OnCellAdded(GfxCellEventArgs e)
		{
			if (_ehCellAdded != null)
			{
				_ehCellAdded.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs after a child cell is added to the cell.
		/// </summary>
		/// <remarks>This event cannot be cancelled.</remarks>
		public event GfxCellEventHandler CellAdded
		{
			add { _ehCellAdded = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehCellAdded, value); }
			remove { _ehCellAdded = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehCellAdded, value); }
		}

		/// <summary>
		/// Same order as RaiseCellAdded: invalidate first, so the surface that included the removed
		/// child is redrawn, then notify listeners.
		/// </summary>
		internal void RaiseCellRemoved(GfxCellEventArgs e)
		{
			Invalidate();

			OnCellRemoved(e);
		}

		/// <summary>
		/// Raises the <see cref="CellRemoved"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react to the removal 
		/// of a child cell.</remarks>
		protected virtual void OnCellRemoved(GfxCellEventArgs e)
		{
			if (_ehCellRemoved != null)
			{
				_ehCellRemoved.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs after a child cell is removed from the cell.
		/// </summary>
		/// <remarks>This event cannot be cancelled.</remarks>
		public event GfxCellEventHandler CellRemoved
		{
			add { _ehCellRemoved = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehCellRemoved, value); }
			remove { _ehCellRemoved = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehCellRemoved, value); }
		}

		/// <summary>
		/// Gets the child of this cell that occupies the point given in the 
		/// cell's client coordinates that is closest to the front of the Z-order.
		/// </summary>
		/// <param name="point">In the cell's client coordinate system.</param>
		/// <returns>The child cell occupying the specified point.</returns>
		public GfxCell GetChildAt(Point point)
		{
			// Children are tested from the last in the collection, which the control paints on top,
			// and the first child whose bounds contain the point wins; Visible and Enabled are not
			// consulted.
			for (int i = _cells.Count - 1; i >= 0; i--)
			{
				GfxCell child = _cells[i];
				// child.Bounds is in this cell's coordinates, the same system as the point being
				// tested.
				Rectangle bounds = child.Bounds;
				if (bounds.Contains(point))
				{
					// Translates the point into the child's own coordinates before recursing; for
					// example, point (30, 40) over a child at (20, 20, 150, 70) becomes (10, 20)
					// for the child.
					Point cellLocalPoint = new Point(point.X - bounds.X, 
						point.Y - bounds.Y);

					// The deepest descendant under the point is returned; if no grandchild covers
					// it, the child itself is the hit.
					GfxCell grandchild = child.GetChildAt(cellLocalPoint); 
					return 
						grandchild == null ? child : grandchild;
				}
			}

			// Null means the point lies on this cell's own surface or outside every child, which
			// includes the case of a cell with no children.
			return null;
		}

		private GfxCellCollection _cells;
		
		#endregion

		#region Enabled, LocalEnabled

		/// <summary>
		/// Local enabled flag; the effective Enabled state also depends on every ancestor.
		/// </summary>
		private bool _bEnabled = true;

		/// <summary>
		/// Gets whether the cell in its current state is enabled for user interaction.
		/// </summary>
		/// <remarks>The cell is enabled only if all parent cells are locally enabled as
		/// well as the cell itself. It is enabled if <b>LocalEnabled</b> is <b>true</b>.</remarks>
		public bool Enabled 
		{ 
			get 
			{ 
				// Recurses up the parent chain, so one disabled ancestor disables the whole
				// subtree without touching the children's local flags.
				if (Parent != null && !Parent.Enabled) return false; 
				return _bEnabled; 
			} 
		}

		/// <summary>
		/// Gets or sets whether this cell is enabled for user interaction.
		/// </summary>
		/// <remarks>To get or set whether this cell is enabled and all its parent cells,
		/// too, use <b>Enabled</b>.</remarks>
		public bool LocalEnabled 
		{
			get { return _bEnabled; }
			set 
			{
				// The effective state is captured before the change and compared after it, so
				// EnabledChanged fires only when Enabled really flips; for example, setting
				// LocalEnabled to false under a disabled parent changes the flag but raises
				// nothing.
				bool bEnabled = Enabled;
				_bEnabled = value;
				if (bEnabled != Enabled)
				{
					Invalidate();
					OnEnabledChanged(EventArgs.Empty);
				}
			} 
		}

		/// <summary>
		/// Raises the <see cref="EnabledChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react to a change of the
		/// cell's <b>Enabled</b> property.</remarks>
		protected virtual void OnEnabledChanged(EventArgs e)
		{
			if (_ehEnabledChanged != null)
			{
				_ehEnabledChanged.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs after the <b>Enabled</b> property of the cell has been changed.
		/// </summary>
		public event EventHandler EnabledChanged
		{
			add { _ehEnabledChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehEnabledChanged, value); }
			remove { _ehEnabledChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehEnabledChanged, value); }
		}

		#endregion

		#region Focus, Enter, Leave, KeyDown, KeyPress, KeyUp

		/// <summary>
		/// Gets whether this cell or any of its child cells has focus.
		/// </summary>
		/// <remarks>This is <b>true</b> if either this cell or one of its child
		/// cells has focus.</remarks>
		public bool ContainsFocus
		{
			get
			{
				if (Control != null)
				{
					// Walks from the focused cell up through its ancestors, so the result is true
					// when this cell or any descendant holds focus, and false without a control or
					// with no focused cell.
					for (GfxCell aCell = Control.FocusedCell; aCell != null; aCell = aCell.Parent)
					{
						if (aCell == this) return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Gets whether the cell has focus.
		/// </summary>
		/// <remarks>This is <b>true</b> if the cell has focus.</remarks>
		public bool Focused 
		{
			get 
			{
				if (Control == null)
					return false;
				else
					return Control.FocusedCell == this;
			}
		}

		/// <summary>
		/// Tries to give focus to the cell.
		/// </summary>
		/// <remarks>This method has no effect if the cell is not
		/// part of a document.</remarks>
		public void Focus()
		{
			// Focus is assigned through the control, which holds the single focused cell; without
			// a control the call has no effect.
			if (Control != null)
				Control.FocusedCell = this;
		}

		/// <summary>
		/// Forwards without invalidating; unlike RaiseEnter and RaiseLeave, gaining focus does not
		/// by itself repaint the cell.
		/// </summary>
		internal void RaiseGotFocus(EventArgs e)
		{
			OnGotFocus(e);
		}
		
		/// <summary>
		/// Raises the <see cref="GotFocus"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react
		/// to a change of the focus.</remarks>
		protected virtual void OnGotFocus(EventArgs e)
		{
			if (_ehGotFocus != null)
			{
				_ehGotFocus.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs after the cell gains focus, or after one of its child cells
		/// gains focus.
		/// </summary>
		public event EventHandler GotFocus
		{
			add { _ehGotFocus = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehGotFocus, value); }
			remove { _ehGotFocus = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehGotFocus, value); }
		}

		internal void RaiseLostFocus(EventArgs e)
		{
			OnLostFocus(e);
		}

		/// <summary>
		/// Raises the <see cref="LostFocus"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react
		/// to a change of the focus.</remarks>
		protected virtual void OnLostFocus(EventArgs e)
		{
			if (_ehLostFocus != null)
			{
				_ehLostFocus.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs after the cell loses focus, or after one of its child cells
		/// loses focus.
		/// </summary>
		public event EventHandler LostFocus
		{
			add { _ehLostFocus = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehLostFocus, value); }
			remove { _ehLostFocus = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehLostFocus, value); }
		}

		/// <summary>
		/// Invalidates first so the cell is redrawn in its entered state, then raises Enter.
		/// </summary>
		internal void RaiseEnter(EventArgs e)
		{
			Invalidate();

			OnEnter(e);
		}

		/// <summary>
		/// Raises the <see cref="Enter"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react
		/// when the cell is entered (i.e., gets focus from 
		/// another cell inside or outside its family tree).
		/// </remarks>
		protected virtual void OnEnter(EventArgs e)
		{
			if (_ehEnter != null)
			{
				_ehEnter.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs when the cell is entered (i.e., gets focus from 
		/// another cell <EM>which need not be inside its family tree</EM>).
		/// </summary>
		/// <remarks>The <b>Focused</b> property is not necessarily
		/// <b>true</b> when <b>Enter</b> occurs. Set the focus to the 
		/// cell clicked by a mouse action by calling the cell's 
		/// <b>Focus</b> method.
		/// </remarks>
		public event EventHandler Enter
		{
			add { _ehEnter = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehEnter, value); }
			remove { _ehEnter = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehEnter, value); }
		}

		/// <summary>
		/// Mirrors RaiseEnter: repaint first, then notify, so the cell is drawn in its left state.
		/// </summary>
		internal void RaiseLeave(EventArgs e)
		{
			Invalidate();

			OnLeave(e);
		}

		/// <summary>
		/// Raises the <see cref="Leave"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react
		/// when the cell is left (i.e., loses focus to 
		/// another cell <EM>which need not be inside its family tree</EM>).
		/// </remarks>
		protected virtual void OnLeave(EventArgs e)
		{
			if (_ehLeave != null)
			{
				_ehLeave.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs when the cell is left (i.e., loses focus to 
		/// another cell <EM>which need not be inside its family tree</EM>).
		/// </summary>
		public event EventHandler Leave
		{
			add { _ehLeave = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehLeave, value); }
			remove { _ehLeave = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehLeave, value); }
		}

		/// <summary>
		/// Key events are forwarded without a repaint; listeners may set Handled on the same
		/// argument object, which the caller can inspect after this returns.
		/// </summary>
		internal void RaiseKeyDown(KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		/// <summary>
		/// Raises the <see cref="KeyDown"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react to the 
		/// <b>KeyDown</b> keyboard event. If you do not want a processed 
		/// <b>KeyDown</b> event to be passed to the original source of 
		/// the event, set the <b>Handled</b> property of the event argument
		/// to <b>true</b>.</remarks>
		protected virtual void OnKeyDown(KeyEventArgs e)
		{
			if (_ehKeyDown != null)
			{
				_ehKeyDown.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs when any key is pressed down while the cell <EM>or
		/// one of its children</EM> has focus.
		/// </summary>
		/// <remarks>If you do not want a processed <b>KeyDown</b> event to
		/// be passed to the original source of the event, set the <b>Handled</b> 
		/// property of the event argument to <b>true</b>.
		/// </remarks>
		public event KeyEventHandler KeyDown
		{
			add { _ehKeyDown = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehKeyDown, value); }
			remove { _ehKeyDown = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehKeyDown, value); }
		}

		internal void RaiseKeyUp(KeyEventArgs e)
		{
			OnKeyUp(e);
		}

		/// <summary>
		/// Raises the <see cref="KeyUp"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react to the 
		/// <b>KeyUp</b> keyboard event. If you do not want a processed <b>KeyUp</b> event to
		/// be passed to the original source of the event, set the <b>Handled</b> 
		/// property of the event argument to <b>true</b>.</remarks>
		protected virtual void OnKeyUp(KeyEventArgs e)
		{
			if (_ehKeyUp != null)
			{
				_ehKeyUp.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs when a key is released while the cell <EM>or one of its
		/// children has focus</EM>.
		/// </summary>
		/// <remarks>If you do not want a processed <b>KeyUp</b> event to
		/// be passed to the original source of the event, set the <b>Handled</b> 
		/// property of the event argument to <b>true</b>.
		/// </remarks>
		public event KeyEventHandler KeyUp
		{
			add { _ehKeyUp = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehKeyUp, value); }
			remove { _ehKeyUp = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehKeyUp, value); }
		}

		internal void RaiseKeyPress(KeyPressEventArgs e)
		{
			OnKeyPress(e);
		}

		/// <summary>
		/// Raises the <see cref="KeyPress"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react to the 
		/// <b>KeyPress</b> keyboard event. If you do not want a processed <b>KeyPress</b> event to
		/// be passed to the original source of the event, set the <b>Handled</b> 
		/// property of the event argument to <b>true</b>.
		/// </remarks>
		protected virtual void OnKeyPress(KeyPressEventArgs e)
		{
			if (_ehKeyPress != null)
			{
				_ehKeyPress.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs when the cell <EM>or one of its children</EM> has focus and the 
		/// user presses and releases a key. <b>KeyPress</b> is raised after the
		/// <b>KeyDown</b> event and before the <b>KeyUp</b> event.
		/// </summary>
		/// <remarks>If you do not want a processed <b>KeyPress</b> event to
		/// be passed to the original source of the event, set the <b>Handled</b> 
		/// property of the event argument to <b>true</b>.
		/// </remarks>
		public event KeyPressEventHandler KeyPress
		{
			add { _ehKeyPress = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehKeyPress, value); }
			remove { _ehKeyPress = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehKeyPress, value); }
		}

		#endregion

		#region Visible, LocalVisible

		private bool _bVisible = true;

		/// <summary>
		/// Gets whether the cell is currently visible.
		/// </summary>
		/// <remarks>The cell is currently visible only if it has not been locally
		/// hidden and all parent cells are visible. It is visible if <b>LocalVisible</b>
		/// is <b>true</b>.</remarks>
		public bool Visible 
		{ 
			get 
			{ 
				// Like Enabled, visibility is recursive: a hidden ancestor hides the whole subtree
				// regardless of each child's local flag.
				if (Parent != null && !Parent.Visible) return false; 
				return _bVisible; 
			} 
		}

		/// <summary>
		/// Gets or sets whether the cell is to be drawn on the canvas and
		/// potentially receives key and mouse events.
		/// </summary>
		/// <remarks>To get or set whether the cell itself as well as all its
		/// parent cells are visible, use <b>Visible</b>.
		/// </remarks>
		public bool LocalVisible 
		{
			get { return _bVisible; }
			set 
			{
				// Only a change of the effective visibility repaints and raises VisibleChanged;
				// hiding a cell whose parent is already hidden does neither.
				bool bVisible = Visible;
				_bVisible = value;
				if (bVisible != Visible)
				{
					Invalidate();
					OnVisibleChanged(EventArgs.Empty);
				}
			} 
		}

		/// <summary>
		/// Raises the <see cref="VisibleChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react to a change of 
		/// the cell's <b>Visible</b> property.</remarks>
		protected virtual void OnVisibleChanged(EventArgs e)
		{
			if (_ehVisibleChanged != null)
			{
				_ehVisibleChanged.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs when the <b>Visible</b> property has changed.
		/// </summary>
		public event EventHandler VisibleChanged
		{
			add { _ehVisibleChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehVisibleChanged, value); }
			remove { _ehVisibleChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehVisibleChanged, value); }
		}

		#endregion

		#region Properties: Name, Tag, Text, and events

		private string _stName;

		/// <summary>
		/// Gets or sets a string identifier of the cell.
		/// </summary>
		/// <remarks>Syntactically, the string should follow the rules of
		/// an identifier, although the graphical editor control does not
		/// enforce syntactical rules.</remarks>
		public string Name 
		{ 
			get { return _stName; } 
			set 
			{ 
				// String != compares contents, so assigning an equal string held in a different
				// instance raises nothing, while a change from null to the empty string does raise
				// NameChanged.
				if (value != _stName)
				{
					_stName = value; 
					OnNameChanged(EventArgs.Empty); 
				}
			} 
		}
	
		/// <summary>
		/// Raises the <see cref="NameChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method to react to a change of the cell's <b>Name</b>
		/// property.</remarks>
		protected virtual void OnNameChanged(EventArgs e)
		{
			if (_ehNameChanged != null)
			{
				_ehNameChanged.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs when the cell's <b>Name</b> property has changed.
		/// </summary>
		public event EventHandler NameChanged
		{
			add { _ehNameChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehNameChanged, value); }
			remove { _ehNameChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehNameChanged, value); }
		}

		private object _tag;

		/// <summary>
		/// Gets or sets an object to carry application-defined information
		/// associated with the cell.
		/// </summary>
		public object Tag 
		{ 
			get { return _tag; }
			set 
			{ 
				// The object != operator compares references here, so assigning a different but
				// equal boxed value, such as a second boxed 5 over an existing boxed 5, still
				// raises TagChanged.
				if (value != _tag)
				{
					_tag = value; 
					OnTagChanged(EventArgs.Empty); 
				}
			} 
		}

		/// <summary>
		/// Raises the <see cref="TagChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived class to react to a
		/// change of the cell's <b>Tag</b> property.</remarks>
		protected virtual void OnTagChanged(EventArgs e)
		{
			if (_ehTagChanged != null)
			{
				_ehTagChanged.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs when the cell's <b>Tag</b> property has changed.
		/// </summary>
		public event EventHandler TagChanged
		{
			add { _ehTagChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehTagChanged, value); }
			remove { _ehTagChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehTagChanged, value); }
		}

		private string _stText;

		/// <summary>
		/// Gets or sets the annotation displayed with the cell.
		/// </summary>
		public string Text 
		{ 
			get { return _stText; } 
			set 
			{ 
				if (value != _stText)
				{
					// The old text is kept before it is overwritten so the event arguments can
					// carry both the previous and the new value.
					String stOldText = _stText;
					_stText = value;
					Invalidate();
					
					// The event is raised after the field is updated, so handlers that read Text
					// see the new value.
					OnTextChanged(new GfxCellTextChangedEventArgs(this, stOldText, value));
				}
			} 
		}

		/// <summary>
		/// Raises the <see cref="TextChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react to
		/// a change of the cell's <b>Text</b> property.</remarks>
		protected virtual void OnTextChanged(GfxCellTextChangedEventArgs e)
		{
			if (_ehTextChanged != null)
			{
				_ehTextChanged.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs when the cell's <b>Text</b> property has changed.
		/// </summary>
		public event EventHandler<GfxCellTextChangedEventArgs> TextChanged
		{
			add { _ehTextChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehTextChanged, value); }
			remove { _ehTextChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehTextChanged, value); }
		}

		#endregion

		#region Public Methods: Invalidate, Update, Refresh

		/// <summary>
		/// Invalidates the entire surface of the cell, including child cells 
		/// and causes it to be repainted.
		/// </summary>
		public void Invalidate()
		{
			// Without a control there is nothing to repaint and the call is ignored, which is why
			// setters can call Invalidate on cells that are not placed.
			if (Control != null)
				Control.InvalidateCell(this);
		}

		/// <summary>
		/// Instructs the cell to repaint pending invalidated areas of the document
		/// canvas.
		/// </summary>
		/// <remarks>Windows adds the invalidated regions of all cells and collects
		/// them into an update region. Windows then sends one paint message for 
		/// the cell's containing document canvas and all its child cells. Calling 
		/// <b>Update</b> causes this method to be called immediately, bypassing
		/// the <b>OnPaint</b> message queue, and drawing only the pending 
		/// invalidated areas of the canvas.
		/// </remarks>
		public void Update()
		{
			// Asks the whole owning control to update, not only this cell's area.
			if (Control != null)
				Control.Update();
		}

		/// <summary>
		/// Forces the cell to invalidate its client area and immediately redraw itself 
		/// and any child cells.
		/// </summary>
		public void Refresh()
		{
			// Invalidating first adds this cell's area to the pending region, so the following
			// Update paints it at once; in the reverse order the repaint would wait for a later
			// paint cycle.
			Invalidate();
			Update();
		}

		#endregion

		#region Paint Event

		/// <summary>
		/// The three paint entry points are called separately from outside this class, one per
		/// layer; none of them invalidates, since they run while painting is already under way.
		/// </summary>
		internal void RaisePaintBelowCellLayer(PaintEventArgs e)
		{
			OnPaintBelowCellLayer(e);
		}

		/// <summary>
		/// Raises the <see cref="PaintBelowCellLayer"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to draw some things
		/// below any cell layer.</remarks>
		protected virtual void OnPaintBelowCellLayer(PaintEventArgs e)
		{
			if (_ehPaintBelowCellLayer != null)
			{
				_ehPaintBelowCellLayer.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs when part of the cell is redrawn, before any cell layer 
		/// has been drawn.
		/// </summary>
		public event PaintEventHandler PaintBelowCellLayer
		{
			add { _ehPaintBelowCellLayer = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehPaintBelowCellLayer, value); }
			remove { _ehPaintBelowCellLayer = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehPaintBelowCellLayer, value); }
		}

		internal void RaisePaintCellLayer(PaintEventArgs e)
		{
			OnPaintCellLayer(e);
		}

		/// <summary>
		/// Raises the <see cref="PaintCellLayer"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to draw on the default
		/// cell layer.</remarks>
		protected virtual void OnPaintCellLayer(PaintEventArgs e)
		{
			if (_ehPaintCellLayer != null)
			{
				_ehPaintCellLayer.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs when part of the cell is redrawn, in the default cell layer.
		/// </summary>
		public event PaintEventHandler PaintCellLayer
		{
			add { _ehPaintCellLayer = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehPaintCellLayer, value); }
			remove { _ehPaintCellLayer = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehPaintCellLayer, value); }
		}

		internal void RaisePaintAboveCellLayer(PaintEventArgs e)
		{
			OnPaintAboveCellLayer(e);
		}

		/// <summary>
		/// Raises the <see cref="PaintAboveCellLayer"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to draw above any 
		/// cell layer.</remarks>
		protected virtual void OnPaintAboveCellLayer(PaintEventArgs e)
		{
			if (_ehPaintAboveCellLayer != null)
			{
				_ehPaintAboveCellLayer.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs when part of the cell is redrawn, after all cell layers 
		/// have been drawn.
		/// </summary>
		public event PaintEventHandler PaintAboveCellLayer
		{
			add { _ehPaintAboveCellLayer = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehPaintAboveCellLayer, value); }
			remove { _ehPaintAboveCellLayer = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehPaintAboveCellLayer, value); }
		}

		#endregion

		#region Mouse Events

		/// <summary>
		/// Like the key entry points, the mouse entry points only forward to the virtual On method,
		/// without repainting or changing the arguments.
		/// </summary>
		internal void RaiseClick(EventArgs e)
		{
			OnClick(e);
		}
		
		/// <summary>
		/// Raises the <see cref="Click"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react to a
		/// mouse down-up sequence on this cell.</remarks>
		protected virtual void OnClick(EventArgs e)
		{
			if (_ehClick != null)
			{
				_ehClick.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs when the cell is clicked.
		/// </summary>
		public event EventHandler Click
		{
			add { _ehClick = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehClick, value); }
			remove { _ehClick = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehClick, value); }
		}

		internal void RaiseDoubleClick(EventArgs e)
		{
			OnDoubleClick(e);
		}
		
		/// <summary>
		/// Raises the <see cref="GfxCell.DoubleClick"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react to a
		/// mouse double click on this cell.</remarks>
		protected virtual void OnDoubleClick(EventArgs e)
		{
			if (_ehDoubleClick != null)
			{
				_ehDoubleClick.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs when the cell is double-clicked.
		/// </summary>
		public event EventHandler DoubleClick
		{
			add { _ehDoubleClick = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehDoubleClick, value); }
			remove { _ehDoubleClick = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehDoubleClick, value); }
		}

		/// <summary>Occurs when the mouse pointer is over the cell and a mouse 
		/// button is pressed.</summary>
		internal void RaiseMouseDown(MouseEventArgs e)
		{
			OnMouseDown(e);
		}

		/// <summary>
		/// Raises the <see cref="MouseDown"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react to mouse
		/// button down actions.</remarks>
		protected virtual void OnMouseDown(MouseEventArgs e)
		{
			if (_ehMouseDown != null)
			{
				_ehMouseDown.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs when the mouse pointer is over the cell and a mouse button 
		/// is pressed.
		/// </summary>
		public event MouseEventHandler MouseDown
		{
			add { _ehMouseDown = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehMouseDown, value); }
			remove { _ehMouseDown = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehMouseDown, value); }
		}

		/// <summary>Occurs when the mouse pointer is over the cell and a mouse 
		/// button is released.</summary>
		internal void RaiseMouseUp(MouseEventArgs e)
		{
			OnMouseUp(e);
		}

		/// <summary>
		/// Raises the <see cref="MouseUp"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react to mouse
		/// button up actions.</remarks>
		protected virtual void OnMouseUp(MouseEventArgs e)
		{
			if (_ehMouseUp != null)
			{
				_ehMouseUp.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs when the mouse pointer is over the cell and a mouse button 
		/// is released.
		/// </summary>
		public event MouseEventHandler MouseUp
		{
			add { _ehMouseUp = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehMouseUp, value); }
			remove { _ehMouseUp = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehMouseUp, value); }
		}

		/// <summary>Occurs when the mouse pointer is moved over the cell.</summary>
		internal void RaiseMouseMove(MouseEventArgs e)
		{
			OnMouseMove(e);
		}

		/// <summary>
		/// Raises the <see cref="MouseMove"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react to mouse
		/// moves that occur while the mouse pointer is on the cell.</remarks>
		protected virtual void OnMouseMove(MouseEventArgs e)
		{
			if (_ehMouseMove != null)
			{
				_ehMouseMove.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs when the mouse pointer is moved over the cell.
		/// </summary>
		public event MouseEventHandler MouseMove
		{
			add { _ehMouseMove = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehMouseMove, value); }
			remove { _ehMouseMove = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehMouseMove, value); }
		}

		internal void RaiseMouseEnter(EventArgs e)
		{
			OnMouseEnter(e);
		}

		/// <summary>
		/// Raises the <see cref="MouseEnter"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react when 
		/// the mouse pointer enters the cell.</remarks>
		protected virtual void OnMouseEnter(EventArgs e)
		{
			if (_ehMouseEnter != null)
			{
				_ehMouseEnter.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs when the mouse pointer enters the cell.
		/// </summary>
		public event EventHandler MouseEnter
		{
			add { _ehMouseEnter = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehMouseEnter, value); }
			remove { _ehMouseEnter = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehMouseEnter, value); }
		}

		internal void RaiseMouseLeave(EventArgs e)
		{
			OnMouseLeave(e);
		}

		/// <summary>
		/// Raises the <see cref="MouseLeave"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react 
		/// when the mouse pointer leaves the cell.</remarks>
		protected virtual void OnMouseLeave(EventArgs e)
		{
			if (_ehMouseLeave != null)
			{
				_ehMouseLeave.Invoke(new object[] { this, e });
			}
		}

		/// <summary>
		/// Occurs when the mouse pointer leaves the cell.
		/// </summary>
		public event EventHandler MouseLeave
		{
			add { _ehMouseLeave = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehMouseLeave, value); }
			remove { _ehMouseLeave = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehMouseLeave, value); }
		}

		#endregion

		#region AttributeChanged Event

		/// <summary>
		/// Private bridge with the GfxCellAttributesEventHandler signature, so it can be added to
		/// and removed from the attribute set's Changed event; it drops the sender and forwards to
		/// the overridable method.
		/// </summary>
		private void OnAttributeChanged(object sender,
			GfxCellAttributesEventArgs e)
		{
			// Overload resolution picks the protected virtual overload that takes only the event
			// arguments.
			OnAttributeChanged(e);
		}

		/// <summary>
		/// Raises the <see cref="AttributeChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>Override this method in a derived cell to react to
		/// a change to its cell attributes.</remarks>
		protected virtual void OnAttributeChanged(GfxCellAttributesEventArgs e)
		{
			if (e == null)
				throw new ArgumentNullException("e");

			// Only these four attributes repaint the cell; a change to the selected or modified
			// colors raises AttributeChanged but leaves any repainting to listeners or derived
			// cells.
			if (e.Attribute == StandardCellAttributes.FORE_COLOR || 
				e.Attribute == StandardCellAttributes.BACK_COLOR || 
				e.Attribute == StandardCellAttributes.FONT ||
				e.Attribute == StandardCellAttributes.CURSOR)
				Invalidate();
		
			if (_ehAttributeChanged != null)
			{
				_ehAttributeChanged.Invoke(new object[] { this, e });
			}
		}
	
		/// <summary>
		/// Occurs when a cell attribute has changed.
		/// </summary>
		public event GfxCellAttributesEventHandler AttributeChanged
		{
			add { _ehAttributeChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.CombineUnique(_ehAttributeChanged, value); }
			remove { _ehAttributeChanged = PELTELOR.ElreVia.Utilities.WeakMulticastDelegate.Remove(_ehAttributeChanged, value); }
		}
		#endregion

		#region Class Data Members

		/// <summary>
		/// Shared default set, built once by the static constructor; new cells start from it, and
		/// DefaultAttributes hands out clones of it.
		/// </summary>
		internal static readonly GfxCellAttributes DEFAULT_ATTRIBUTES;

		/// <summary>
		/// Runs once before GfxCell is first used, so the defaults exist before any constructor
		/// reads them.
		/// </summary>
		static GfxCell()
		{			
			DEFAULT_ATTRIBUTES = new GfxCellAttributes();

			DEFAULT_ATTRIBUTES.Define(StandardCellAttributes.FORE_COLOR, Color.Black);
			DEFAULT_ATTRIBUTES.Define(StandardCellAttributes.BACK_COLOR, Color.White);
			DEFAULT_ATTRIBUTES.Define(StandardCellAttributes.STD_SELECTED_BACK_COLOR, Color.FromArgb(0xF7, 0xE2, 0xEA));
			// The selected foreground is derived from the same color as the selected background
			// through ControlPaint.Dark, so the two colors stay related.
			DEFAULT_ATTRIBUTES.Define(StandardCellAttributes.STD_SELECTED_FORE_COLOR, ControlPaint.Dark(Color.FromArgb(0xF7, 0xE2, 0xEA)));
			// The modified background is the darkened form of the default white back color.
			DEFAULT_ATTRIBUTES.Define(StandardCellAttributes.MODIFIED_BACK_COLOR, 
				ControlPaint.Dark(Color.White));
			// A single Font is created here for the default set, at 8.25 points in the generic
			// sans-serif family.
			DEFAULT_ATTRIBUTES.Define(StandardCellAttributes.FONT, new Font(FontFamily.GenericSansSerif, 8.25f));
			// CURSOR is one of the attributes whose change triggers a repaint in
			// OnAttributeChanged.
			DEFAULT_ATTRIBUTES.Define(StandardCellAttributes.CURSOR, Cursors.Default);
		}

		#endregion

		#region Events for WeakMulticasting
		/// <summary>
		/// One weak multicast field per public event; each is set only by that event's add and
		/// remove accessors and read only by the matching On method.
		/// </summary>
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehAllAttributesChanged;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehLocationChanged;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehSizeChanged;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehSelectedChanged;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehParentChanged;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehCellAdded;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehCellRemoved;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehEnabledChanged;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehGotFocus;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehLostFocus;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehEnter;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehLeave;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehKeyDown;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehKeyUp;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehKeyPress;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehVisibleChanged;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehNameChanged;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehTagChanged;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehTextChanged;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehPaintBelowCellLayer;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehPaintCellLayer;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehPaintAboveCellLayer;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehClick;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehDoubleClick;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehMouseDown;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehMouseUp;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehMouseMove;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehMouseEnter;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehMouseLeave;
		private PELTELOR.ElreVia.Utilities.WeakMulticastDelegate _ehAttributeChanged;
		#endregion
	}
}
