/*
 * Callback signature for layer-open notifications, carrying the opened layer's index.
 */
namespace Dalvitix.Runtime.Events
{
    public delegate void LayerOpenedHandler(int layerIndex);
}
