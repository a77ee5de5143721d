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

        public void SwipeOpenСurtain()
        {
            _animatorСurtain.Play(_animationSwipeOpenСurtain);
        }
        public void SwipeCloseCurtain()
        {
            _animatorСurtain.Play(_animation_SwipeCloseСurtain);
        }

        private int _animationOpenChoicePanel = Animator.StringToHash("Animation_OpenChoicePanel");
        private int _animationCloseChoicePanel = Animator.StringToHash("Animation_CloseChoicePanel");
        private int _animationCalmChoicePanel = Animator.StringToHash("Animation_CalmChoicePanel");
        private int _animationSwipeOpenСurtain = Animator.StringToHash("Animation_SwipeOpenСurtain");
        private int _animation_SwipeCloseСurtain = Animator.StringToHash("Animation_SwipeCloseСurtain");
    }
}
