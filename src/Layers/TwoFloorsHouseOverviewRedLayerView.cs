/*
 * Passes its sprites to the main panel to rebuild the choice gallery only when the opened index is
 * its own. On every pre-open it calms the shared choice panel and clears its open flag.
 */
using Dalvitix.Runtime.UI;
using UnityEngine;
using Zenject;

namespace Dalvitix.Runtime.Layers
{
    public class TwoFloorsHouseOverviewRedLayerView : LayerView
    {
        private MainUIPanelView _mainUIPanelView;
        private ChoicePanelView _choicePanelView;

        [SerializeField]
        private Sprite[] _sprites;

        [Inject]
        private void Construct(MainUIPanelView mainUIPanelView, ChoicePanelView choicePanelView)
        {
            _mainUIPanelView = mainUIPanelView;
            _choicePanelView = choicePanelView;
        }

        protected override void OnLayerOpened(int layerIndex)
        {
            // Other layers' opened events arrive here too and are ignored.
            if (_layerIndex != layerIndex)
            {
                return;
            }

            _mainUIPanelView.SetChoicePanel(_sprites);
        }

        protected override void ResetLayer()
        {
            _choicePanelView.CalmChoicePanel();
            _choicePanelView.IsOpen = false;
        }
    }
}
