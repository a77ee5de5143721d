using UnityEngine;
using UnityEngine.UI;

namespace Dalvitix.Runtime.UI
{
    public class LoadingCircle : MonoBehaviour
    {
        RectTransform rectComponent;
        float rotateSpeed = 200f;
        
        // Start is called before the first frame update
        void Start()
        {
            rectComponent = GetComponent<RectTransform>();
        }

        // Update is called once per frame
        void Update()
        {
            // Turns 200 degrees per second whatever the frame rate; at 50 fps that is 4 degrees a
            // frame.
            rectComponent.Rotate(0f, 0f, rotateSpeed * Time.deltaTime);
        }
    }
}
