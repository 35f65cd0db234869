using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroHelper : MonoBehaviour
{
    public Camera camera;
    public Camera camera_1;

    [Header("CrossHair")]
    public GameObject crossHair;

    //Zoom speed of the perspective zoom
    public float perspectiveZoomSpeed = 0.5f;

    public float speed = 5f;

    void Update()
    {
        // Pinch zoom runs only while fire is not clicked and not firing.
        if(!GameplayEventTrigerer.Instance.isFireClicked)
        {
            // If there are two touches on the device...
            if (Input.touchCount == 2 && !GameManager.instance.isFiring)
            {
     
     
                // Store both touches.
                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);
     
                // Find the position in the previous frame of each touch.
                Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
                
                // Find the magnitude of the vector (the distance) between the touches in each frame.
                float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
                
                // Find the difference in the distances between each frame.
                float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
                

                 
                camera.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;
                
                 
                // Keep the field of view between 20 and 45.
                camera.fieldOfView = Mathf.Clamp(camera.fieldOfView, 20f, 45f);
                // The second camera copies the clamped FOV so both views stay in step.
                camera_1.fieldOfView = Mathf.Clamp(camera.fieldOfView, 20f, 45f);
              
            }
        }
    }
}
