using Dalvitix.Runtime.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace Dalvitix.Runtime.Events
{
    /// <summary>
    /// Opens or closes the choice panel on a mostly horizontal swipe or on a click.
    /// </summary>
    public class ChoicePanelСurtainTrigger : EventTrigger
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
            // Vertical-dominant drags are ignored. The comparison uses only the last frame's
            // delta, not the total drag.
            if (Mathf.Abs(eventData.delta.x) > Mathf.Abs(eventData.delta.y))
            {
                // A leftward swipe opens the panel and a rightward one closes it; a swipe toward
                // the state already shown does nothing.
                if (eventData.delta.x < 0 && !_choicePanelView.IsOpen)
                {
                    _choicePanelView.SwipeOpenСurtain();
                    _choicePanelView.OpenChoicePanel();
                    _choicePanelView.IsOpen = true;
                    // The trigger panel is only enabled on open; MainPanelEventsTrigger disables
                    // it.
                    _mainUIPanelView.EnableTriggerPanel();
                }
                if (eventData.delta.x > 0 && _choicePanelView.IsOpen)
                {
                    _choicePanelView.SwipeCloseCurtain();
                    _choicePanelView.CloseChoicePanel();
                    _choicePanelView.IsOpen = false;
                }
            }
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (!_choicePanelView.IsOpen)
            {
                _choicePanelView.SwipeOpenСurtain();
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
