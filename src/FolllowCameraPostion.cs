using UnityEngine;

public class FolllowCameraPostion : MonoBehaviour {
    private GameObject MainCamera;
	// Use this for initialization
	void Start () {
        MainCamera = GameObject.Find("Main Camera");
	}
	
	// Update is called once per frame
	void Update () {
        // Tracks the camera on the ground plane only, keeping this object pinned at height -6.
        gameObject.transform.position = new Vector3(MainCamera.transform.position.x, -6.0f, MainCamera.transform.position.z);
	}
}
