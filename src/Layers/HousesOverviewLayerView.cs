/*
 * Layer view whose open and reset hooks are both empty, so layer events change nothing here.
 */
using UnityEngine;

namespace Dalvitix.Runtime.Layers
{
    public class HousesOverviewLayerView : LayerView
    {
        protected override void OnLayerOpened(int layerIndex)
        {
        }

        protected override void ResetLayer()
        {
        }
    }
}
