/*
 * Main on-screen panel that builds and navigates the choice gallery for the current layer.
 * SetChoicePanel fills the scroll content with one ChoiceButton per sprite and sets the screen
 * counters. NextScreens and PreviosScreens move CurrentScreens with wrap-around, and
 * ChoiceImage360 passes an index to LayersController.SetEnvironment. On each opened layer it shows
 * the logo and hides navigation for the houses overview layer, and does the reverse for any other
 * layer.
 */
using System;
using UnityEngine;
using Zenject;
using Dalvitix.Runtime.Layers;
using Dalvitix.Runtime.Events;
using UnityEngine.UI;

namespace Dalvitix.Runtime.UI
{
    public class MainUIPanelView : UIPanel
    {
        [SerializeField] private RectTransform _contentRect;
        [SerializeField] private GameObject _choiceButton;
        [SerializeField] private GameObject _bidOnLogo;
        [SerializeField] private GameObject _buttonBidOnLogoHome;
        [SerializeField] private GameObject _previousScreenButton;
        [SerializeField] private GameObject _nextScreenButton;

        [SerializeField] private GameObject _choiceContent;
        [SerializeField] private GameObject _choicePanelСurtain;

        private LayersController _layersController;
        private ChoicePanelView _choicePanelView;

        /// <summary>
        /// Plain delegate properties, not events, so assigning one replaces every earlier handler.
        /// </summary>
        public NextLayerButtonPressedHandler OnNextLayerButtonPressedEvent { get; set; }
        public PreviousLayerButtonPressedHandler OnPreviousLayerButtonPressedEvent { get; set; }

        private Vector2 _contentStartPos;

        /// <summary>
        /// Index of the selected screen, from 0 to _countScreensTotal.
        /// </summary>
        public int CurrentScreens { get; set; }
        /// <summary>
        /// Highest valid screen index, one less than the sprite count.
        /// </summary>
        private int _countScreensTotal;

        [SerializeField] private GameObject _loadingCircle;
        [SerializeField] private GameObject _triggerPanel;

        [Inject]
        private void Construct(LayersController layersController, ChoicePanelView choicePanelView)
        {
            _layersController = layersController;
            _choicePanelView = choicePanelView;
        }

        private void Awake()
        {
            // Saved once so each rebuilt gallery starts scrolled back to this position.
            _contentStartPos = _contentRect.anchoredPosition;
        }

        private void OnEnable()
        {
            _layersController.OnLayerOpenedEvent += OnLayerOpened;
        }
        
        private void OnDisable()
        {
            _layersController.OnLayerOpenedEvent -= OnLayerOpened;
        }

        /// <summary>
        /// Moves the index only; the parameterless ChoiceImage360 applies it. With three sprites, 2
        /// wraps to 0.
        /// </summary>
        public void NextScreens()
        {
            CloseGallery();
            CurrentScreens++;
            if (CurrentScreens > _countScreensTotal)
            {
                CurrentScreens = 0;
            }
        }

        /// <summary>
        /// With three sprites, 0 wraps to 2; like NextScreens it does not change the environment
        /// itself.
        /// </summary>
        public void PreviosScreens()
        {
            CloseGallery();
            CurrentScreens--;
            if (CurrentScreens < 0)
            {
                CurrentScreens = _countScreensTotal;
            }
        }

        public void OnNextButtonPressed()
        {
            OnNextLayerButtonPressedEvent?.Invoke();
        }

        public void OnPreviousButtonPressed()
        {
            OnPreviousLayerButtonPressedEvent?.Invoke();
        }

        /// <summary>
        /// Compares the exact type, so a subclass of HousesOverviewLayerView would get the
        /// non-overview controls; layerIndex must be a valid LayerViews index.
        /// </summary>
        private void OnLayerOpened(int layerIndex)
        {
            if (_layersController.LayerViews[layerIndex].GetType() == typeof(HousesOverviewLayerView))
            {
                _bidOnLogo.SetActive(true);
                _choicePanelСurtain.SetActive(false);
                _buttonBidOnLogoHome.SetActive(false);
                _previousScreenButton.SetActive(false);
                _nextScreenButton.SetActive(false);
                _triggerPanel.SetActive(false);
            }
            else
            {
                _bidOnLogo.SetActive(false);
                _choicePanelСurtain.SetActive(true);
                _buttonBidOnLogoHome.SetActive(true);
                _previousScreenButton.SetActive(true);
                _nextScreenButton.SetActive(true);
                _triggerPanel.SetActive(true);
            }
        }
        /// <summary>
        /// Same lookup as HousesOverviewPanelView: exact class name, first match, an error log and
        /// no change when none is found, and a cursor reset before opening.
        /// </summary>
        public void OpenLayerOpenByName(string layerTypeName)
        {
            var layerView = Array.Find(_layersController.LayerViews, x => x.GetType().Name == layerTypeName);

            if (layerView == null)
            {
                Debug.LogError(this + "Can't find layer view with name " + layerTypeName + " in LayerViews Array");
                return;
            }

            Cursor.SetCursor(null, Vector2.zero, default);

            _layersController.OpenLayer(layerView.LayerIndex);
        }

        public void SetChoicePanel(Sprite[] sprites)
        {
            foreach (Transform child in _choiceContent.transform)
            {
                // Destroy takes effect at the end of the frame, so old buttons still exist while
                // the new ones are added.
                Destroy(child.gameObject);
            }
            _contentRect.anchoredPosition = _contentStartPos;

            // Selection starts on the last screen. Example: 4 sprites give CurrentScreens 3,
            // _countScreensTotal 3 and LastScreenIndex 3; an empty array sets all three to -1 and
            // adds no buttons.
            CurrentScreens = sprites.Length - 1;

            for (int i = 0; i < sprites.Length; i++)
            {
                GameObject newIcon = Instantiate(_choiceButton, _choiceContent.transform);
                // The method group binds to the int overload of ChoiceImage360, so a click selects
                // screen i and then closes the gallery.
                newIcon.GetComponent<ChoiceButton>().Initialize(sprites[i], i, ChoiceImage360, CloseGallery);
            }
            _countScreensTotal = sprites.Length - 1;
            _layersController.LastScreenIndex = sprites.Length - 1;
        }

        public void ChoiceImage360(int screenIndex)
        {
            _layersController.SetEnvironment(screenIndex);
            // Keeps the counter in step so next and previous move on from the clicked screen.
            CurrentScreens = screenIndex;
        }

        public void ChoiceImage360()
        {
            _layersController.SetEnvironment(CurrentScreens);
        }

        public void EnableLoadingCircle()
        {
            _loadingCircle.SetActive(true);
        }

        public void DisableLoadingCircle()
        {
            _loadingCircle.SetActive(false);
        }

        public void EnableTriggerPanel()
        {
            _triggerPanel.SetActive(true);
        }

        public void DisableTriggerPanel()
        {
            _triggerPanel.SetActive(false);
        }

        /// <summary>
        /// Acts only while the shared flag says open, so repeated calls are harmless.
        /// </summary>
        public void CloseGallery()
        {
            if (_choicePanelView.IsOpen)
            {
                // Unlike BurgerMenuView.OpenMenu, this also swipes the curtain closed.
                _choicePanelView.SwipeCloseCurtain();
                _choicePanelView.CloseChoicePanel();
                _choicePanelView.IsOpen = false;
            }
        }
    }
}
