/*
 * A control whose height follows its content; SmartFormPage sums ActualHeight and re-flows when
 * HeightChanged is raised.
 */
using System;

namespace Obvenix.Controls
{
    public interface IDynamicHeightControl
    {
        int ActualHeight { get; }

        event EventHandler<DynamicHeightChangedEventArgs> HeightChanged;
    }
}
