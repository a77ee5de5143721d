/*
 * Logs pointer enter, exit and click on this object; these callbacks only arrive when the scene
 * has an EventSystem and a raycaster that can hit it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Dalvitix.Runtime.UI
{
    public class ZoomButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            Debug.Log("Click");
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Debug.Log("Enter");
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Debug.Log("Exit");
        }
    }
}
