/*
 * Zenject installer that binds the scene's views, controllers and configuration arrays.
 * MainUIPanelView and LayersController are created from prefabs as non-lazy singletons, so they
 * exist as soon as the container is built. CameraController is bound to a component that already
 * exists on a scene object, not to a new copy. The two configuration arrays are bound under string
 * ids, and only fields injected with those same ids receive them.
 */
using Dalvitix.Runtime.CameraView;
using Dalvitix.Runtime.EntryPoints;
using Dalvitix.Runtime.Environment;
using Dalvitix.Runtime.Events;
using Dalvitix.Runtime.Layers;
using Dalvitix.Runtime.UI;
using UnityEngine;
using Zenject;

namespace Dalvitix.Runtime.Installers
{
    public class SceneInstaller : MonoInstaller
    {
        [Header("Scene References")]
        [SerializeField] private CameraInfos[] _cameraInfos;

        [Header("UI Panels")]
        [SerializeField] private MainUIPanelView _mainUIPanelView;

        [Header("Controllers")]
        [SerializeField] private LayersController _layersController;
        [SerializeField] private CameraController _cameraController;

        [Header("Envinronment")]
        [SerializeField] private EnvironmentInfo[] _environmentInfo;

        /// <summary>
        /// BurgerMenuView, ChoicePanelView and ViewportEventTrigger are looked up under the
        /// MainUIPanelView instance that is bound, so they must be its children.
        /// </summary>
        public override void InstallBindings()
        {
            BindUIPanels();
            BindControllers();
            BindBurgerMenu();
            BindChoicePanel();
            BindCameraController();
            BindCameraInfos();
            BindEnvironmentInfo();
            BindViewportEventTrigger();
        }

        private void BindUIPanels()
        {
            // FromComponentInNewPrefab makes a new copy of the serialized prefab, so the bound
            // view is that copy and not the asset.
            Container
                .Bind<MainUIPanelView>()
                .FromComponentInNewPrefab(_mainUIPanelView)
                .AsSingle()
                .NonLazy();
        }

        private void BindControllers()
        {
            // LayersController's injected fields and Construct are filled on the new copy made
            // from this prefab.
            Container
                .Bind<LayersController>()
                .FromComponentInNewPrefab(_layersController)
                .AsSingle()
                .NonLazy();
        }

        private void BindBurgerMenu()
        {
            Container
                .Bind<BurgerMenuView>()
                .FromResolveGetter<MainUIPanelView>(mainUIPanelView => mainUIPanelView.GetComponentInChildren<BurgerMenuView>(true))
                .AsSingle()
                .NonLazy();
        }

        private void BindChoicePanel()
        {
            Container
                .Bind<ChoicePanelView>()
                .FromResolveGetter<MainUIPanelView>(mainUIPanelView => mainUIPanelView.GetComponentInChildren<ChoicePanelView>(true))
                .AsSingle()
                .NonLazy();
        }

        private void BindCameraController()
        {
            Container
                .Bind<CameraController>()
                .FromComponentOn(_cameraController.gameObject)
                .AsSingle()
                .NonLazy();
        }
        
        private void BindCameraInfos()
        {
            // The id must match the Id in LayersController's Inject attribute, or that field is
            // left unfilled.
            Container
                .Bind<CameraInfos[]>()
                .WithId("CameraInfos")
                .FromInstance(_cameraInfos);
        }

        private void BindEnvironmentInfo()
        {
            Container
                .Bind<EnvironmentInfo[]>()
                .WithId("EnvironmentInfo")
                .FromInstance(_environmentInfo);
        }

        private void BindViewportEventTrigger()
        {
            Container
                .Bind<ViewportEventTrigger>()
                .FromResolveGetter<MainUIPanelView>(mainUIPanelView => mainUIPanelView.GetComponentInChildren<ViewportEventTrigger>(true))
                .AsSingle()
                .NonLazy();
        }
    }
}
