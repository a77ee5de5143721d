/*
 * Base for components that each stand for one layer, tied to an inspector index and a UI panel.
 * While enabled, a view is subscribed to the injected controller's pre-open and opened events.
 * Before a layer opens, every enabled view resets itself whatever the index. Subclasses then
 * decide in OnLayerOpened whether the opened index is their own.
 */
using Dalvitix.Runtime.Events;
using Dalvitix.Runtime.UI;
using UnityEngine;
using Zenject;

namespace Dalvitix.Runtime.Layers
{
    public abstract class LayerView : MonoBehaviour
    {
        [SerializeField]
        protected int _layerIndex = -1;

        [SerializeField]
        protected UIPanel _panel;

        [Inject]
        protected LayersController _layersController;
        
        public int LayerIndex => _layerIndex;
        
        public void Open()
        {
            _panel.Open();
        }

        public void Close()
        {
            _panel.Close();
        }
        
        protected virtual void OnEnable()
        {
            _layersController.OnLayerPreOpenedEvent += OnLayerPreOpened;
            _layersController.OnLayerOpenedEvent += OnLayerOpened;
        }

        protected virtual void OnDisable()
        {
            _layersController.OnLayerPreOpenedEvent -= OnLayerPreOpened;
            _layersController.OnLayerOpenedEvent -= OnLayerOpened;
        }

        protected virtual void OnLayerPreOpened(int layerIndex)
        {
            ResetLayer();
        }

        protected abstract void OnLayerOpened(int layerIndex);

        protected abstract void ResetLayer();
    }
}
