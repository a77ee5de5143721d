/*
 * Pairs a Button with a separate graphics object; SetActive and IsActiveInHierarchy act on the
 * graphics object only, and IsActiveInHierarchy is also false while a parent is inactive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvitix.Runtime.UI
{
    public class CustomButton : MonoBehaviour
    {
        [SerializeField] private Button _button;
        [SerializeField] private GameObject _graphics;

        public bool IsActiveInHierarchy => _graphics.activeInHierarchy;
        public Button Button => _button;

        public void SetActive(bool isActive)
        {
            _graphics.SetActive(isActive);
        }
    }
}
