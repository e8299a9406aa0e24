/*
 * Keeps text-area extensions sorted by layer and forwards paint and tooltip requests to them in
 * that order, lowest layer first. Both paint methods catch and log exceptions from each extension
 * so the others still paint. Tooltip lookup lets exceptions through and stops at the first
 * extension that returns text.
 */
using System;
using System.Drawing;

using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Controls.Controls
{
    internal class ExtensionManager
    {
        private LList<ExtensionManagerEntry> _extensionList = 
            new LList<ExtensionManagerEntry>();
        
        /// <summary>
        /// Inserts before the first entry with a higher layer, so equal layers keep insertion
        /// order. Example: with layers 1,3,3, a new 3 is appended at the end and a new 2 goes to
        /// index 1.
        /// </summary>
        public void AddExtension(int nLayer, TextAreaExtension extension)
        {
            ExtensionManagerEntry entry = 
                new ExtensionManagerEntry(nLayer, extension);

            for (int i = 0; i < _extensionList.Count; i++)
            {
                int nCurrentLayer = _extensionList[i].Layer;
                if (nLayer < nCurrentLayer)
                {
                    _extensionList.Insert(i, entry);
                    return;
                }
            }
            
            _extensionList.Add(entry);
        }
        
        /// <summary>
        /// Removes only the first entry whose extension compares equal; an extension that is not
        /// registered is ignored.
        /// </summary>
        public void RemoveExtension(TextAreaExtension extension)
        {
            for (int i = 0; i < _extensionList.Count; i++)
            {
                if (_extensionList[i].Extension == extension)
                {
                    _extensionList.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Builds a new array on each read, in layer order, so changing it does not affect the
        /// registered list.
        /// </summary>
        public TextAreaExtension[] Extensions
        {
            get
            {
                TextAreaExtension[] retPtr = 
                    new TextAreaExtension[_extensionList.Count];
                
                for (int i = 0; i < _extensionList.Count; i++)
                {
                    retPtr[i] = _extensionList[i].Extension;
                }
                
                return retPtr;
            }
        }

        /// <summary>
        /// Each extension's failure is written to debug output and skipped, so one faulty painter
        /// cannot stop the rest of the repaint.
        /// </summary>
        public void PaintValidLine(Graphics g, int nScreenLine, int nPhysicalLine,
            int nStart, int nEnd, int y)
        {
            foreach (ExtensionManagerEntry entry in _extensionList)
            {
                try
                {
                    entry.Extension.PaintValidLine(g, nScreenLine, 
                        nPhysicalLine, nStart, nEnd, y);
                }
                catch (Exception e)
                {
                    System.Diagnostics.Debug.WriteLine("SYNED: " +
                        "Exception in extension painter:");
                    System.Diagnostics.Debug.WriteLine(e.ToString());
                }
            }
        }

        public void PaintInvalidLine(Graphics g, int nScreenLine, int y)
        {
            foreach (ExtensionManagerEntry entry in _extensionList)
            {
                try
                {
                    entry.Extension.PaintInvalidLine(g, nScreenLine, y);
                }
                catch (Exception e)
                {
                    System.Diagnostics.Debug.WriteLine("SYNED: " +
                        "Exception in extension painter:");
                    System.Diagnostics.Debug.WriteLine(e.ToString());
                }
            }
        }
        
        /// <summary>
        /// Gets the first non-null tooltip for a mouse-position.
        /// </summary>
        /// <param name="x">x-coordinate relative to text area</param>
        /// <param name="y">y-coordinate relative to text area</param>
        /// <returns></returns>
        public string GetToolTipText(int x, int y)
        {
            foreach (ExtensionManagerEntry entry in _extensionList)
            {
                string strRetPtr = entry.Extension.GetToolTipText(x, y);
                if (strRetPtr != null)
                    return strRetPtr;
            }

            return null;
        }
    }
}
