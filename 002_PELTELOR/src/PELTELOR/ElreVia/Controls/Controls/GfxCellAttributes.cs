/*
 * Holds per-cell display values keyed by arbitrary objects. Each lookup is resolved first in a
 * local dictionary, then up a chain of base instances, and finally falls back to a caller-supplied
 * default. Define and Reset change only the local dictionary, compare the effective value before
 * and after, and raise Changed when it differs. A base instance's Changed is relayed through this
 * instance, so subscribers of a derived set also hear about changes anywhere up its base chain.
 * Clone produces a new instance over the same base with copies of the local values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Represents the attributes of a cell. Contains for example the fore and 
    /// background color or the font of a cell of a grid control.
    /// </summary>
    public sealed class GfxCellAttributes : ICloneable
    {
        /// <summary>
        /// Locally defined values; a key present here shadows the base even when its stored value
        /// is null.
        /// </summary>
        private LDictionary<object, object> _attrs = new LDictionary<object, object>();
        /// <summary>
        /// Fallback for keys not defined locally; it may itself chain to further bases.
        /// </summary>
        private GfxCellAttributes _baseAttrs = null;
        private WeakMulticastDelegate _ehChanged;

        /// <summary>
        /// Creator.
        /// </summary>
        public GfxCellAttributes()
        {
        }

        /// <summary>
        /// Creator.
        /// </summary>
        /// <param name="baseAttrs">
        /// When <c>null</c>, all attributes are defined locally; otherwise
        /// all undefined user attributes in this GfxCellAttributes are asked in the
        /// <paramref name="baseAttrs"/>
        /// </param>
        public GfxCellAttributes(GfxCellAttributes baseAttrs)
        {
            _baseAttrs = baseAttrs;
            // No subscription is made when the base is GfxCell.DEFAULT_ATTRIBUTES, so changes to
            // that instance are not relayed.
            if (_baseAttrs != null && !object.ReferenceEquals(baseAttrs, GfxCell.DEFAULT_ATTRIBUTES))
            {
                _baseAttrs.Changed += new GfxCellAttributesEventHandler(OnBaseAttrsChanged);
            }
        }

        /// <summary>
        /// Returns the value of the cell attribute <paramref name="attribute"/>.
        /// </summary>
        public object this[object attribute]
        {
            get 
            { 
                // A missing key yields null here, which cannot be told apart from a locally
                // defined null.
                return this[attribute, null];
            }
        }

        /// <summary>
        /// Returns the value of the cell attribute <paramref name="attribute"/>.
        /// </summary>
        public object this[object attribute, object defaultValue]
        {
            get 
            {
                // Lookup order: with FONT set locally to f and in the base to g, this returns f;
                // with no local FONT, the base is asked with the same default, and so on until a
                // level has the key or the chain ends.
                if (_attrs.ContainsKey(attribute))
                {
                    return _attrs[attribute];
                }
                if (_baseAttrs != null)
                {
                    return _baseAttrs[attribute, defaultValue];
                }
                return defaultValue;
            }
        }

        /// <summary>
        /// Defines the value <paramref name="value"/> as the new value for the attribute <paramref name="attribute"/>.
        /// If the new value differs from the old value, then this is
        /// forwarded to the event <see cref="GfxCellAttributes.Changed"/>.
        /// </summary>
        public void Define(object attribute, object value)
        {
            // Effective values, including inherited ones, are read before and after, so defining a
            // key to the same object it already inherits raises nothing.
            object old = this[attribute];
            _attrs[attribute] = value;
            object _new = this[attribute];
            // Reference inequality: the event fires unless both are the same object or both are
            // null.
            if (old != _new)
            {
                RaiseChanged(new GfxCellAttributesEventArgs(this, attribute, old, _new));
            }
        }

        /// <summary>
        /// Resets the cell attribute <paramref name="attribute"/>, if it has been defined locally,
        /// that is, its value is taken again from the <see cref="_baseAttrs"/>.<br/>
        /// If the new value differs from the old value, then this is
        /// forwarded to the event <see cref="GfxCellAttributes.Changed"/>.
        /// </summary>
        public void Reset(object attribute)
        {
            object old = this[attribute];
            // Removing a key that is not defined locally changes nothing, and both reads then
            // return the same effective value.
            _attrs.Remove(attribute);
            object _new = this[attribute];
            if (old != _new)
            {
                RaiseChanged(new GfxCellAttributesEventArgs(this, attribute, old, _new));
            }
        }

        /// <summary>
        /// Cloning the attributes, i.e. all locally defined attributes
        /// are cloned. But all attributes stored in <see cref="_baseAttrs"/>
        /// are referenced in the original.
        /// </summary>
        /// <returns>
        /// A newly created object of type <see cref="GfxCellAttributes"/> is returned.
        /// </returns>
        public object Clone()
        {
            // The copy shares the same base and subscribes to it like any new instance.
            GfxCellAttributes copy = new GfxCellAttributes(_baseAttrs);
            foreach (KeyValuePair<object, object> kv in _attrs)
            {
                // ICloneable values get their own copy; all others are shared with the original.
                if (kv.Value is ICloneable)
                {
                    // Define raises Changed on the copy, which has no subscribers yet at this
                    // point.
                    copy.Define(kv.Key, ((ICloneable)kv.Value).Clone());
                }
                else
                {
                    copy.Define(kv.Key, kv.Value);
                }
            }
            return copy;
        }

        /// <summary>
        ///  Raise the event <see cref="GfxCellAttributes.Changed"/>.
        /// </summary>
        private void RaiseChanged(GfxCellAttributesEventArgs e)
        {
            if (_ehChanged != null)
            {
                // The sender passed to handlers is always this instance, while the event args keep
                // the instance where the change happened.
                _ehChanged.Invoke(new object[] { this, e });
            }
        }

        /// <summary>
        /// Whenever attributes are changed, this event is fired.
        /// This also applies if the changed attribute belongs to
        /// the basic attributes.
        /// </summary>
        public event GfxCellAttributesEventHandler Changed
        {
            add
            {
                _ehChanged = WeakMulticastDelegate.CombineUnique(_ehChanged, value);
            }
            remove 
            { 
                _ehChanged = WeakMulticastDelegate.Remove(_ehChanged, value);
            }
        }

        /// <summary>
        /// Whenever the base attributes are changed, the event is passed
        /// forward to this class.
        /// </summary>
        private void OnBaseAttrsChanged(object sender, GfxCellAttributesEventArgs e)
        {
            // Forwarded even when this instance defines the attribute locally, so its own
            // effective value may not have changed; the args carry the base's old and new values.
            RaiseChanged(e);
        }
    }
}
