/*
 * Holds two Animators, one for the choice panel and one for its curtain, and plays named states on
 * them by precomputed hash. IsOpen is shared state that none of these methods change. Callers such
 * as the layer views, the burger menu and the main panel set it themselves after playing an
 * animation.
 */
using UnityEngine;

namespace Dalvitix.Runtime.UI
{
    public class ChoicePanelView : MonoBehaviour
    {
        [SerializeField] private Animator _animatorChoicePanel;
        [SerializeField] private Animator _animatorСurtain;

        public bool IsOpen { get; set; } = false;

        public void OpenChoicePanel()
        {
            _animatorChoicePanel.Play(_animationOpenChoicePanel);
        }
        public void CloseChoicePanel()
        {
            _animatorChoicePanel.Play(_animationCloseChoicePanel);
        }
        public void CalmChoicePanel()
        {
            _animatorChoicePanel.Play(_animationCalmChoicePanel);
        }

        public void SwipeOpenCurtain()
        {
            _animatorСurtain.Play(_animationSwipeOpenCurtain);
        }
        public void SwipeCloseCurtain()
        {
            _animatorСurtain.Play(_animationSwipeCloseCurtain);
        }

        /// <summary>
        /// Hashes are computed once per instance at field initialization; each string must match an
        /// Animator state name exactly or Play finds no state.
        /// </summary>
        private int _animationOpenChoicePanel = Animator.StringToHash("Animation_OpenChoicePanel");
        private int _animationCloseChoicePanel = Animator.StringToHash("Animation_CloseChoicePanel");
        private int _animationCalmChoicePanel = Animator.StringToHash("Animation_CalmChoicePanel");
        private int _animationSwipeOpenCurtain = Animator.StringToHash("Animation_SwipeOpenСurtain");
        private int _animationSwipeCloseCurtain = Animator.StringToHash("Animation_SwipeCloseСurtain");
    }
}
