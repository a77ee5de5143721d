/*
 * Opens layer 0 through the injected LayersController on Start; nothing is closed, because
 * CurrentLayerIndex starts at -1.
 */
using UnityEngine;
using Dalvitix.Runtime.Layers;
using Zenject;

namespace Dalvitix.Runtime.EntryPoints
{
    public class EntryPoint : MonoBehaviour
    {
        private LayersController _layersController;

        [Inject]
        private void Construct(LayersController layersController)
        {
            _layersController = layersController;
        }

        private void Start()
        {
            _layersController.OpenLayer(0); // Opens the first layer
        }
    }
}
