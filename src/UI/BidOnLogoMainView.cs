/*
 * Opens the inspector-set URL through Application.OpenURL when OpenURL is called.
 */
using UnityEngine;

namespace Dalvitix.Runtime.UI
{
    public class BidOnLogoMainView : MonoBehaviour
    {
        [SerializeField, TextArea]
        private string _url;

        public void OpenURL()
        {
            Application.OpenURL(_url);
        }
    }
}
