/*
 * Panel that shows or hides a loader object on request; its enable and disable hooks are empty, so
 * the loader keeps whatever state was last set.
 */
using UnityEngine;

namespace Dalvitix.Runtime.UI
{
    public class OneFloorHouseOverviewPanelView : UIPanel
    {
        [SerializeField] private GameObject _loader;

        private void OnEnable()
        {
            
        }

        private void OnDisable()
        {
            
        }

        public void EnableLoader()
        {
            _loader.SetActive(true);
        }

        public void DisableLoader()
        {
            _loader.SetActive(false);
        }
    }
}
