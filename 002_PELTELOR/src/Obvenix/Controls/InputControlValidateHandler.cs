/*
 * Validation callback of an input control: null when the value passes, else the error text.
 */
namespace Obvenix.Controls
{
    public delegate string InputControlValidateHandler();
}
