/*
 * Switches between layer views and, for the open layer, sets the skybox and camera pose for a
 * screen index. A layer is opened either by index or by the main panel's next and previous button
 * events. Each open shows the new view, closes the old one, updates CurrentLayerIndex, raises the
 * pre-opened and then the opened event, and reapplies the environment for LastScreenIndex. Config
 * entries are found by comparing the open view's type name with their layer names. Every path ends
 * by tweening the camera and resetting its mouse base.
 */
using System.Collections;
using System.IO;
using Dalvitix.Runtime.CameraView;
using Dalvitix.Runtime.Environment;
using Dalvitix.Runtime.Events;
using Dalvitix.Runtime.Materials;
using Dalvitix.Runtime.UI;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

namespace Dalvitix.Runtime.Layers
{
    public class LayersController : MonoBehaviour
    {
        /// <summary>
        /// The order of this array sets the layer indices used everywhere else.
        /// </summary>
        [SerializeField] private LayerView[] _layerViews;
        [SerializeField] private MaterialsView[] _materialsViews;

        /// <summary>
        /// The asset bundle load that is running, if any; starting a new load or taking the direct
        /// path stops it first.
        /// </summary>
        private Coroutine _coroutine;

        private MainUIPanelView _mainUIPanelView;
        private CameraController _cameraController;
        [Inject(Id = "CameraInfos")] private CameraInfos[] _cameraInfos;
        [Inject(Id = "EnvironmentInfo")] private EnvironmentInfo[] _environmentInfos;

        /// <summary>
        /// -1 means no layer is open, so the first OpenLayer(0) passes the equality check and
        /// TryCloseLayer ignores -1.
        /// </summary>
        public int CurrentLayerIndex { get; private set; } = -1;
        /// <summary>
        /// These are delegate properties, not events, so assigning to them replaces every handler
        /// that += had added.
        /// </summary>
        public LayerOpenedHandler OnLayerPreOpenedEvent { get; set; }
        public LayerOpenedHandler OnLayerOpenedEvent { get; set; }
        public LayerView[] LayerViews => _layerViews;
        public int LayersCount => _layerViews.Length;
        /// <summary>
        /// Set from outside and compared with the requested screen to choose the load path;
        /// ScreenIndex keeps the last requested screen for zoom and unzoom.
        /// </summary>
        public int LastScreenIndex { get; set; }
        public int ScreenIndex { get; private set; }

        [Inject]
        private void Construct(MainUIPanelView mainUIPanelView, CameraController cameraController)
        {
            _mainUIPanelView = mainUIPanelView;
            _cameraController = cameraController;
        }

        private void OnEnable()
        {
            _mainUIPanelView.OnNextLayerButtonPressedEvent += OpenNextLayer;
            _mainUIPanelView.OnPreviousLayerButtonPressedEvent += OpenPreviousLayer;
        }

        private void OnDisable()
        {
            _mainUIPanelView.OnNextLayerButtonPressedEvent -= OpenNextLayer;
            _mainUIPanelView.OnPreviousLayerButtonPressedEvent -= OpenPreviousLayer;
        }

        /// <summary>
        /// Example: with layer 1 open, OpenLayer(1) fails TryOpenLayer and raises no events.
        /// </summary>
        public void OpenLayer(int layerIndex)
        {
            if (!TryOpenLayer(layerIndex))
                return;

            // The new view is opened before the old one is closed; CurrentLayerIndex still holds
            // the old index here.
            TryCloseLayer(CurrentLayerIndex);

            CurrentLayerIndex = layerIndex;
            OnLayerPreOpenedEvent?.Invoke(CurrentLayerIndex);
            OnLayerOpenedEvent?.Invoke(CurrentLayerIndex);

            // The argument equals LastScreenIndex, so SetEnvironment takes the branch that uses
            // MaterialsView textures and loads no bundle.
            SetEnvironment(LastScreenIndex);
        }

        private void OpenNextLayer()
        {
            // On the last layer this index equals the array length, so TryOpenLayer logs an error
            // and nothing changes; OpenPreviousLayer does the same at index 0.
            int nextLayerIndex = CurrentLayerIndex + 1;

            if (!TryOpenLayer(nextLayerIndex))
                return;

            TryCloseLayer(CurrentLayerIndex);

            CurrentLayerIndex = nextLayerIndex;
            OnLayerPreOpenedEvent?.Invoke(CurrentLayerIndex);
            OnLayerOpenedEvent?.Invoke(CurrentLayerIndex);

            SetEnvironment(LastScreenIndex);
        }

        private void OpenPreviousLayer()
        {
            int previousLayerIndex = CurrentLayerIndex - 1;

            if (!TryOpenLayer(previousLayerIndex))
                return;

            TryCloseLayer(CurrentLayerIndex);

            CurrentLayerIndex = previousLayerIndex;
            OnLayerPreOpenedEvent?.Invoke(CurrentLayerIndex);
            OnLayerOpenedEvent?.Invoke(CurrentLayerIndex);

            SetEnvironment(LastScreenIndex);
        }

        /// <summary>
        /// Has a side effect: on success it has already called Open on the view.
        /// </summary>
        private bool TryOpenLayer(int layerIndex)
        {
            if (layerIndex == CurrentLayerIndex)
                return false;

            if (layerIndex >= 0 && layerIndex < _layerViews.Length)
            {
                _layerViews[layerIndex].Open();

                return true;
            }

            Debug.LogError($"{this}: Cannot open layer with index {layerIndex}");

            return false;
        }

        /// <summary>
        /// Out-of-range indices, including -1, are ignored silently.
        /// </summary>
        private bool TryCloseLayer(int layerIndex)
        {
            if (layerIndex >= 0 && layerIndex < _layerViews.Length)
            {
                _layerViews[layerIndex].Close();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches only the exact runtime type, not subclasses. If no type matches it returns 0,
        /// the same as a match at index 0.
        /// </summary>
        public int IdentifyLayerIndex(System.Type layerViewType)
        {
            int indexLayerView = 0;
            
            for(int i = 0; i < LayerViews.Length; i++)
            {
                if (LayerViews[i].GetType() == layerViewType)
                {
                    indexLayerView = i;
                    break;
                }
            }

            return indexLayerView;
        }

        public string IdentifyLayerName(int layerIndex)
        {
            // Gives the short type name with no namespace; CurrentLayerIndex -1 would throw here,
            // so a layer must be open first.
            return _layerViews[layerIndex].GetType().Name;
        }

        public void SetEnvironment(int screenIndex)
        {
            ScreenIndex = screenIndex;
            string nameLayer = IdentifyLayerName(CurrentLayerIndex);
            int indexLayer = 0;

            // Example: with LastScreenIndex 0, SetEnvironment(2) loads a bundle, while
            // SetEnvironment(0) uses a MaterialsView texture. LastScreenIndex itself is not
            // changed here.
            if(screenIndex != LastScreenIndex)
            {
                for(int i = 0; i < _environmentInfos.Length; i++)
                {
                    if(nameLayer == _environmentInfos[i].GetNameLayer)
                    {
                        // This index comes from _environmentInfos but is also used to index
                        // _cameraInfos, so both arrays must list layers in the same order. If no
                        // name matches, nothing happens, not even the loading circle.
                        indexLayer = i;

                        KillCoroutine(ref _coroutine);
                        _coroutine = StartCoroutine(SetEnvironment(indexLayer, screenIndex));
                        break;
                    }
                }
            }
            else
            {
                // An earlier load still running is stopped too, so it can't apply its screen
                // over this one.
                KillCoroutine(ref _coroutine);
                _mainUIPanelView.DisableLoadingCircle();
                for (int i = 0; i < _materialsViews.Length; i++)
                {
                    if (nameLayer == _materialsViews[i].GetNameLayer)
                    {
                        // Here the index from _materialsViews is used to index _cameraInfos, so
                        // those two arrays must be aligned as well.
                        indexLayer = i;

                        RenderSettings.skybox.SetTexture("_Tex", _materialsViews[indexLayer].GetMaterialEnvironment(screenIndex));
                        SetCameraRotateAndFieldOfView(indexLayer, screenIndex);
                        SetStartRotateCameraForMouse(indexLayer, screenIndex);
                        break;
                    }
                }
            }
        }

        private IEnumerator SetEnvironment(int layerIndex, int screenIndex)
        {
            _mainUIPanelView.EnableLoadingCircle();

            string assetBundleName = _environmentInfos[layerIndex].GetNameEnvironment(screenIndex).GetNameEnviroment;
            // The bundle is read from the StreamingAssets folder under its name.
            string assetBundleUrl = Path.Combine(Application.streamingAssetsPath, assetBundleName);


            UnityWebRequest request = null;
            // Retries until the request succeeds and creates a new request on each attempt,
            // disposing the one before; a bundle that can never load keeps the loading circle on
            // until another screen is set.
            do
            {
                request?.Dispose();
                // A CRC of 0 skips the checksum check on the downloaded bundle.
                request = UnityWebRequestAssetBundle.GetAssetBundle(assetBundleUrl, 0);
                yield return request.SendWebRequest();
            }
            while (request.result != UnityWebRequest.Result.Success);

            AssetBundle bundle = DownloadHandlerAssetBundle.GetContent(request);
            request.Dispose();
            // The cubemap asset must have the same name as its bundle.
            Cubemap skyboxCubemap = bundle.LoadAsset<Cubemap>(assetBundleName);
            RenderSettings.skybox.SetTexture("_Tex", skyboxCubemap);
            // Passing false unloads the bundle but keeps the cubemap that was loaded from it.
            bundle.Unload(false);
            _mainUIPanelView.DisableLoadingCircle();
            SetCameraRotateAndFieldOfView(layerIndex, screenIndex);
            SetStartRotateCameraForMouse(layerIndex, screenIndex);
        }

        /// <summary>
        /// Tweens to the normal pose over 2 seconds, and rotation is turned back on when the tween
        /// ends.
        /// </summary>
        private void SetCameraRotateAndFieldOfView(int layerIndex, int screenIndex)
        {
            Transform endTransform = _cameraInfos[layerIndex].GetTransformsAndFieldOfView(screenIndex).GetTransform;
            float fieldOfView = _cameraInfos[layerIndex].GetTransformsAndFieldOfView(screenIndex).GetFieldOfView;

            _cameraController.StartMovingSequence(endTransform, fieldOfView ,2f);
        }

        /// <summary>
        /// Resets the mouse base right away, before the tween has finished.
        /// </summary>
        private void SetStartRotateCameraForMouse(int layerIndex, int screenIndex)
        {
            Transform endTransform = _cameraInfos[layerIndex].GetTransformsAndFieldOfView(screenIndex).GetTransform;
            _cameraController.SetStartRotateCameraForMouse(endTransform);
        }

        private void KillCoroutine(ref Coroutine coroutine)
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
                coroutine = null;
            }
        }

        /// <summary>
        /// Unlike SetEnvironment, this matches by _cameraInfos' own names and uses the stored
        /// ScreenIndex. If no name matches, it does nothing.
        /// </summary>
        public void SetZoomEnvironment()
        {
            string nameLayer = IdentifyLayerName(CurrentLayerIndex);
            int indexLayer = 0;

            for (int i = 0; i < _cameraInfos.Length; i++)
            {
                if (nameLayer == _cameraInfos[i].GetNameLayer)
                {
                    indexLayer = i;

                    SetZoomCameraRotateAndFieldOfView(indexLayer, ScreenIndex);
                    break;
                }
            }
        }

        /// <summary>
        /// Goes back to the normal pose with rotation turned on again and the mouse base reset.
        /// This undoes SetZoomEnvironment, which leaves rotation off.
        /// </summary>
        public void SetUnZoomEnvironment()
        {
            string nameLayer = IdentifyLayerName(CurrentLayerIndex);
            int indexLayer = 0;

            for (int i = 0; i < _cameraInfos.Length; i++)
            {
                if (nameLayer == _cameraInfos[i].GetNameLayer)
                {
                    indexLayer = i;

                    SetCameraRotateAndFieldOfView(indexLayer, ScreenIndex);
                    SetStartRotateCameraForMouse(indexLayer, ScreenIndex);
                    break;
                }
            }
        }

        private void SetZoomCameraRotateAndFieldOfView(int layerIndex, int screenIndex)
        {
            Transform endTransform = _cameraInfos[layerIndex].GetTransformsAndFieldOfView(screenIndex).GetZoomTransform;
            float fieldOfView = _cameraInfos[layerIndex].GetTransformsAndFieldOfView(screenIndex).GetZoomFieldOfView;

            // Passing false keeps mouse rotation off after the zoom tween, so the base doesn't
            // need resetting here.
            _cameraController.StartMovingSequence(endTransform, fieldOfView , 2f, false);
        }
    }
}
