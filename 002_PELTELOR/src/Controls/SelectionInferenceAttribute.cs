/*
 * Abstract base for UI attributes that infer selections: subclasses implement InferSelections,
 * while MultipleSelBinding exposes the binding only when it is a MultipleSelectionBinding_c and
 * gives null otherwise.
 */
using IxreLor;
using CmdInterface;

namespace Controls {
public abstract class SelectionInferenceAttribute : UiAttribute {

    public SelectionInferenceAttribute()
    { }

    public abstract bool InferSelections(SelectionAttribute selAttr, Request_c request, DataPacket_c packet,
        SelectionHandle_c hSelection, SelectionHandleList_c deselectList);

    public MultipleSelectionBinding_c MultipleSelBinding {
        get {
            if (Binding is MultipleSelectionBinding_c) {
                return Binding as MultipleSelectionBinding_c;
            }
            else {
                return null;
            }
        }
    }

} // SelectionInferenceAttribute class

} // Controls
