/*
 * Parameterless callback signature for a press of the next-layer button.
 */
namespace Dalvitix.Runtime.Events
{
    public delegate void NextLayerButtonPressedHandler();
}
