/*
 * Component with no fields or methods; attaching it adds no behavior.
 */
using UnityEngine;

namespace Dalvitix.Runtime.UI
{
    public class OpenChoicePanelCurtainView : MonoBehaviour
    {
    }
}
