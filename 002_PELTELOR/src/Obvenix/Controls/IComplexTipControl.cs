/*
 * A control made of a main box and item boxes of type T, each with its own tip.
 */
namespace Obvenix.Controls
{
    public interface IComplexTipControl<T>
    {
        string Name { get; set; }
    }
}
