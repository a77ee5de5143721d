/*
 * Adds nothing to UIPanel; Open and Close come from the base class.
 */
using UnityEngine;

namespace Dalvitix.Runtime.UI
{
    public class TwoFloorsHouseOverviewRedPanelView : UIPanel
    {
    }
}
