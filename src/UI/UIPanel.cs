/*
 * Shows or hides a panel by toggling its canvas object; Open activates it and assigns Camera.main
 * as the canvas camera, and Close clears the camera before deactivating.
 */
using UnityEngine;

namespace Dalvitix.Runtime.UI
{
    public class UIPanel : MonoBehaviour
    {
        [SerializeField]
        private GameObject _canvasObject;

        public void Open()
        {
            _canvasObject.SetActive(true);
            _canvasObject.GetComponent<Canvas>().worldCamera = Camera.main;
        }

        public void Close()
        {
            _canvasObject.GetComponent<Canvas>().worldCamera = null;
            _canvasObject.SetActive(false);
        }
    }
}
