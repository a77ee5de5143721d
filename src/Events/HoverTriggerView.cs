/*
 * Shows a custom cursor texture while the pointer is over this object and plays a hover animation
 * state if an Animator is set. The default cursor comes back on exit and at Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace Dalvitix.Runtime.Events
{
    public class HoverTriggerView : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private Texture2D _textureCursor;
        [SerializeField] private Animator _animator;

        /// <summary>
        /// The state name is hashed once for each instance so Play doesn't hash the string on every
        /// hover.
        /// </summary>
        private int _animationHover = Animator.StringToHash("Animation_Hover");

        private void Start()
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }

        public void OnPointerEnter(PointerEventData data)
        {
            // Vector2.zero puts the cursor hotspot at the texture's top-left corner.
            Cursor.SetCursor(_textureCursor, Vector2.zero, CursorMode.Auto);
            if (_animator == null)
                return;
            _animator.Play(_animationHover);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
    }
}
