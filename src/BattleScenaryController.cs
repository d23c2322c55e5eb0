/*
 * Rocks the object about its Z axis between -2.5 and 2.5 degrees, shifted by a random phase picked
 * in Init.
 */
using UnityEngine;

public class BattleScenaryController : MonoBehaviour {
	private const float MaxRotation = 2.5f;
	private float initRotation = 0;
	public void Init() {
		float rot = Random.value * MaxRotation * 2.0f;
		initRotation = rot - MaxRotation;
		gameObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, initRotation);
	}
	
	void Update () {
		// Doubled time makes each swing from one end to the other take 2.5 seconds.
		float rot = Mathf.PingPong((initRotation + Time.time) * 2, MaxRotation * 2.0f) - MaxRotation;
		gameObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, rot);
	}
}
