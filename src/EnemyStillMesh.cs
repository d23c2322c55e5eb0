using UnityEngine;

public class EnemyStillMesh : MonoBehaviour {

	private Vector3 defScale = Vector3.one;
	private float amplitudeBoss = 0.005f;		// 振幅
	private float amplitudeZako = 0.02f;
	private float initValue;
	private bool isBoss;
	
	// Use this for initialization
	public void Init (bool boss) {
		isBoss = boss;
		// Update scales relative to this captured scale, so Init must run first, or the pulse
		// centres on Vector3.one.
		defScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
		if(!boss){
			foreach(UISprite sprite in gameObject.GetComponentsInChildren<UISprite>()){
				BoxCollider collider = sprite.gameObject.GetComponent<BoxCollider>();
				if(collider != null){
					collider.center = new Vector3(0f, collider.size.y/2f, 0f);
				}
				// For non-boss enemies, a bottom pivot with the collider raised half its height
				// keeps them anchored at their base while they scale.
				sprite.pivot = UIWidget.Pivot.Bottom;
			}
		}
		// A random phase offset keeps enemies from pulsing in step.
		initValue = Random.value * 10000.0f;
	}
	
	// Update is called once per frame
	void Update () {
		float freq = 0.01f;								// 周波数（変える事で周期がかわる）
		float amplitude = isBoss ? amplitudeBoss : amplitudeZako;
		float period = 75.0f * (freq / amplitude);		// 周期
		// For non-boss enemies, amplitude 0.02 gives a period of 37.5, and scale swings between
		// +0.01 and -0.01.
		float scale = amplitude/2 - Mathf.PingPong((initValue + Time.time) / period, amplitude);
		Vector3 s = new Vector3(defScale.x * (1 + scale), defScale.y * (1 + scale), defScale.z);
		transform.localScale = s;
	}
}
