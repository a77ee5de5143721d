/*
 * Drives a slide-out menu through an Animator on the same object and keeps its open and close
 * buttons and the choice-panel curtain in step. Opening the menu also closes the shared choice
 * panel and clears its flag when that flag says it is open. The close button is shown and hidden
 * by animation events, except in CalmMenu, which hides it directly.
 */
using Zenject;
using UnityEngine;
using UnityEngine.UI;

namespace Dalvitix.Runtime.UI
{
    public class BurgerMenuView : MonoBehaviour
    {
        [SerializeField] private GameObject _closeButton;
        [SerializeField] private GameObject _openButton;

        [SerializeField] private Scrollbar _scrollbar;

        private Animator _animator;

        [SerializeField] private GameObject _choicePanelCurtain;

        private ChoicePanelView _choicePanelView;

        [Inject]
        private void Construct(ChoicePanelView choicePanelView)
        {
            _choicePanelView = choicePanelView;
        }

        private void Awake()
        {
            // Fetched in Awake, so all menu methods rely on an Animator on this object.
            _animator = GetComponent<Animator>();
        }

        public void OpenMenu()
        {
            ResetScrollbar();
            _choicePanelCurtain.SetActive(false);
            _openButton.SetActive(false);
            _animator.Play("Animation_OpenMenu");

            if (_choicePanelView.IsOpen)
            {
                _choicePanelView.CloseChoicePanel();
                // Clearing the shared flag stops MainUIPanelView.CloseGallery from closing the
                // panel a second time.
                _choicePanelView.IsOpen = false;
            }
        }

        public void CloseMenu()
        {
            _animator.Play("Animation_CloseMenu");
            _choicePanelCurtain.SetActive(true);
            _openButton.SetActive(true);
        }

        public void CalmMenu()
        {
            _animator.Play("Animation_CalmMenu");
            _openButton.SetActive(true);
            _closeButton.SetActive(false);
        }
        private void ResetScrollbar()
        {
            // Puts the scrollbar back at its maximum value each time the menu opens.
            _scrollbar.value = 1;
        }

        #region AnimationEvents
        /// <summary>
        /// No code here calls these; they are run by name from animation events on the menu clips.
        /// </summary>
        private void ShowCloseButton()
        {
            _closeButton.SetActive(true);
        }
        private void HideCloseButton()
        {
            _closeButton.SetActive(false);
        }
        #endregion
    }
}
