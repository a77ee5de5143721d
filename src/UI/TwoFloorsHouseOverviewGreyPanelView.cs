/*
 * Opens a layer chosen by its view's class name, matched exactly against Type.Name, with the first
 * match winning. It logs an error and does nothing when none matches. Unlike the other panels'
 * versions, it leaves the cursor unchanged.
 */
using System;
using Dalvitix.Runtime.Layers;
using UnityEngine;
using Zenject;

namespace Dalvitix.Runtime.UI
{
    public class TwoFloorsHouseOverviewGreyPanelView : UIPanel
    {
        private LayersController _layersController;

        [Inject]
        private void Construct(LayersController layersController)
        {
            _layersController = layersController;
        }
        public void OpenLayerOpenByName(string layerTypeName)
        {
            var layerView = Array.Find(_layersController.LayerViews, x => x.GetType().Name == layerTypeName);

            if (layerView == null)
            {
                Debug.LogError(this + "Can't find layer view with name " + layerTypeName + " in LayerViews Array");
                return;
            }

            _layersController.OpenLayer(layerView.LayerIndex);
        }
    }
}
