/*
 * Scrolls the texture's V offset up from -0.5 after a random delay of up to 0.5 seconds of
 * particle time. The object is destroyed once V passes 0.5, which takes 1/SPEED seconds (0.5 at
 * the default 2).
 */
using UnityEngine;

public class QT_UVscroll_C : MonoBehaviour {

	
	private float scrollSpeed_V;
	private float scrollSpeed_U;
	private float offset_U;
	private float offset_V=-0.5f;

	private float delay;

	public float SPEED=2.0f;

	// Use this for initialization
	void Start () {
		scrollSpeed_V = SPEED;
		particleSystem.startLifetime = 10;
		delay = Random.Range(0,0.5f);
	}
	
	// Update is called once per frame
	void Update () {
		//特定の時間になったらUVを
		if (particleSystem.time > delay)
		{
			offset_V = -0.5F + ((particleSystem.time - delay) * scrollSpeed_V);
			if (offset_V>0.5f)
		{
			Destroy(gameObject,0);
		}
		}
			renderer.material.mainTextureOffset = 
				new Vector2(offset_U, offset_V);
	}

}
