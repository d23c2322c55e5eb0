/*
 * Empty base MonoBehaviour whose virtual Init and Update subclasses can override.
 */
using UnityEngine;

public class SceneBGEffectBase : MonoBehaviour {

	public virtual void Init () {
	}
	
	void Start () {
	}
	
	public virtual void Update () {
	}
}
