/*
 * Panel that opens a layer chosen by its view's class name, for example a UI event passing
 * "OneFloorHouseOverviewLayerView".
 */
using System;
using Dalvitix.Runtime.Layers;
using UnityEngine;
using Zenject;

namespace Dalvitix.Runtime.UI
{
    public class HousesOverviewPanelView : UIPanel
    {
        private LayersController _layersController;
        private MainUIPanelView _mainUIPanelView;

        [Inject]
        private void Construct(LayersController layersController, MainUIPanelView mainUIPanelView)
        {
            _layersController = layersController;
            _mainUIPanelView = mainUIPanelView;
        }

        public void OpenLayerOpenByName(string layerTypeName)
        {
            // Matches Type.Name, the class name without namespace, exactly and case-sensitively;
            // the first match in LayerViews wins.
            var layerView = Array.Find(_layersController.LayerViews, x => x.GetType().Name == layerTypeName);

            if (layerView == null)
            {
                Debug.LogError(this + "Can't find layer view with name " + layerTypeName + " in LayerViews Array");
                return;
            }

            // A null texture restores the default cursor before the layer changes.
            Cursor.SetCursor(null, Vector2.zero, default);

            _layersController.OpenLayer(layerView.LayerIndex);
        }
    }
}
