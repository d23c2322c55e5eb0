/*
 * Resets the given camera to a fixed default: placed at the origin, tilted down 10 degrees, skybox
 * clear, all layers, 60 degree field of view. Init stores the camera and then calls InitParam,
 * which subclasses may override. It also dims any "Directional light" to grey and sets ambient
 * light to white.
 */
using UnityEngine;

public class CameraBase : MonoBehaviour {

	protected Camera	sceneCamera;


	// Use this for initialization
	public void Init (Camera cam) {
		sceneCamera = cam;
		InitParam ();
	}

	protected virtual void InitParam () {
		GameObject camObject = sceneCamera.gameObject;
		camObject.transform.localPosition	= new Vector3(0,0,0);
		camObject.transform.localRotation	= Quaternion.Euler (10, 0, 0);
		camObject.transform.localScale		= Vector3.one;
		sceneCamera.clearFlags				= CameraClearFlags.Skybox;
		// -1 sets every bit, so all layers are rendered.
		sceneCamera.cullingMask				= (-1);
		sceneCamera.backgroundColor         = UIManager.GetColorFromRGB(0, 0, 0);
		sceneCamera.depth					= -1;
		sceneCamera.nearClipPlane			= 0.3f;
		sceneCamera.farClipPlane			= 1000;
		sceneCamera.orthographic			= false;
		sceneCamera.rect					= new Rect (0,0,1,1);
		sceneCamera.renderingPath			= RenderingPath.UsePlayerSettings;
		sceneCamera.fieldOfView				= 60;

		//Directional_lightがあれば、色をつける
		GameObject dire_light = GameObject.Find("Directional light");
		float cmax = 255.0f;
		if(null != dire_light) {
			dire_light.transform.localRotation	= Quaternion.Euler(0, 0, 0);
			Light light = dire_light.GetComponent<Light>();
			if(null != light) {
				// 36/255 is about 0.14, the same grey that Set3DCamera uses.
				light.color = new Color(36/cmax, 36/cmax, 36/cmax, 255/cmax);	
			}
		}
		RenderSettings.ambientLight = Color.white;
	}
}
