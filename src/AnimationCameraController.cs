/*
 * Each frame, moves "Main Camera" to the "Camera" object's position and aims it at "Camera
 * Interest", taking roll and field of view from the local z of "ROLL_camera" and "FOV_camera".
 */
using UnityEngine;

public class AnimationCameraController : MonoBehaviour {
	GameObject			objCam;
	GameObject 			objCamInt;
	GameObject			mainCam;
	GameObject			objFov;
	GameObject			objRoll;

	// Use this for initialization
	void Start () {
		objCam		= GameObject.Find("Camera");
		objCamInt	= GameObject.Find("Camera Interest");
		mainCam		= GameObject.Find("Main Camera");
		objFov		= GameObject.Find("FOV_camera");
		objRoll		= GameObject.Find("ROLL_camera");
	}
	
	// Update is called once per frame
	void Update () {
		// Local z values are scaled by 100, so z = 0.6 gives a 60 degree field of view or a 60
		// degree roll.
		mainCam.camera.fieldOfView = objFov.transform.localPosition.z*100.0f;
		mainCam.transform.rotation = Quaternion.LookRotation(objCamInt.transform.localPosition-objCam.transform.localPosition,Quaternion.Euler(0,0,objRoll.transform.localPosition.z*100.0f) * Vector3.up);
		mainCam.transform.position = objCam.transform.position;
	}
}
