/*
 * On a pointer press over this object, turns off the main panel's trigger panel and then closes
 * its gallery.
 */
using Dalvitix.Runtime.UI;
using Dalvitix.Runtime.CameraView;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace Dalvitix.Runtime.Events
{
    public class MainPanelEventsTrigger : MonoBehaviour, IPointerDownHandler
    {
        private MainUIPanelView _mainUIPanelView;

        [Inject]
        private void Construct(MainUIPanelView mainUIPanelView)
        {
            _mainUIPanelView = mainUIPanelView;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _mainUIPanelView.DisableTriggerPanel();

            _mainUIPanelView.CloseGallery();
        }
    }
}
