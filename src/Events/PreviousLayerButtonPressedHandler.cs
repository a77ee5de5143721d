/*
 * Parameterless callback signature for a press of the previous-layer button.
 */
namespace Dalvitix.Runtime.Events
{
    public delegate void PreviousLayerButtonPressedHandler();
}
