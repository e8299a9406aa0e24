/*
 * Declares a delegate type for void callbacks that take a DictionaryEditorView.
 */
using Vendor.DriveServiceTool.Interfaces;

namespace Vendor.DriveServiceTool.Controls
{
    public delegate void DelegateDictionaryEditior(DictionaryEditorView view);
}
