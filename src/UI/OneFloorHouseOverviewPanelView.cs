using UnityEngine;

namespace Dalvitix.Runtime.UI
{
    public class OneFloorHouseOverviewPanelView : UIPanel
    {
        private void OnEnable()
        {
            
        }

        private void OnDisable()
        {
            
        }

        public void EnableLoader()
        {
            
        }

        public void DisableLoader()
        {
            
        }
    }
}
