/*
 * One thumbnail in the choice gallery. Initialize gives it a sprite, a screen index and two
 * callbacks. A click calls the screen callback with that index, then the close-gallery callback.
 * The click listener is attached only while the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvitix.Runtime.UI
{
    public class ChoiceButton : MonoBehaviour
    {
        [SerializeField] private Image _image;
        [SerializeField] private Button _button;

        public event ChoiceButtonHandler OnClickEvent;
        public event CloseGalleryHandler OnCloseGalleryEvent;

        public int ScreenIndex { get; set; }

        private void OnEnable()
        {
            _button.onClick.AddListener(OnClick);
        }

        private void OnDisable()
        {
            _button.onClick.RemoveListener(OnClick);
        }

        public void Initialize(Sprite sprite, int screenIndex, ChoiceButtonHandler onClickEvent, CloseGalleryHandler onCloseGalleryEvent)
        {
            _image.sprite = sprite;
            ScreenIndex = screenIndex;
            // Assigning the events replaces any handlers set earlier, so re-initializing leaves
            // only the ones passed here.
            OnClickEvent = onClickEvent;
            OnCloseGalleryEvent = onCloseGalleryEvent;
        }

        private void OnClick()
        {
            // Order matters: the screen is selected before the gallery is closed.
            OnClickEvent?.Invoke(ScreenIndex);
            OnCloseGalleryEvent?.Invoke();
        }

        public delegate void ChoiceButtonHandler(int screenIndex);
        public delegate void CloseGalleryHandler();
    }
}
