/*
 * Opens or closes the choice panel on a horizontal swipe or a click. ChoicePanelView.IsOpen keeps
 * track of whether it is open, and opening it also turns on the main panel's trigger panel.
 */
using Dalvitix.Runtime.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace Dalvitix.Runtime.Events
{
    public class ChoicePanelCurtainTrigger : EventTrigger
    {
        private ChoicePanelView _choicePanelView;
        private MainUIPanelView _mainUIPanelView;

        [Inject]
        private void Construct(ChoicePanelView choicePanelView, MainUIPanelView mainUIPanelView)
        {
            _choicePanelView = choicePanelView;
            _mainUIPanelView = mainUIPanelView;
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            // Vertical-dominant drags are ignored. The comparison uses the total drag, from the
            // press to the release.
            Vector2 swipe = eventData.position - eventData.pressPosition;
            // Example: a press at (100,100) and a release at (40,110) give a swipe of (-60,10),
            // which is horizontal and leftward, so the panel opens if it is closed.
            if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
            {
                // A leftward swipe only opens and a rightward swipe only closes, so repeating a
                // swipe in the same direction does nothing.
                if (swipe.x < 0 && !_choicePanelView.IsOpen)
                {
                    _choicePanelView.SwipeOpenCurtain();
                    _choicePanelView.OpenChoicePanel();
                    _choicePanelView.IsOpen = true;
                    _mainUIPanelView.EnableTriggerPanel();
                }
                if (swipe.x > 0 && _choicePanelView.IsOpen)
                {
                    _choicePanelView.SwipeCloseCurtain();
                    _choicePanelView.CloseChoicePanel();
                    _choicePanelView.IsOpen = false;
                }
            }
        }

        /// <summary>
        /// A click toggles the panel with the same steps as the swipes, so the curtain, the panel
        /// and IsOpen stay in step.
        /// </summary>
        public override void OnPointerClick(PointerEventData eventData)
        {
            if (!_choicePanelView.IsOpen)
            {
                _choicePanelView.SwipeOpenCurtain();
                _choicePanelView.OpenChoicePanel();
                _choicePanelView.IsOpen = true;
                _mainUIPanelView.EnableTriggerPanel();
            }
            else
            {
                _choicePanelView.SwipeCloseCurtain();
                _choicePanelView.CloseChoicePanel();            
                _choicePanelView.IsOpen = false;
            }
        }
    }
}
