using UnityEngine;

namespace Dalvitix.Runtime.UI
{
    public class OpenChoicePanelСurtainView : MonoBehaviour
    {
    }
}
