using UnityEngine;

public class QT_UVscroll : MonoBehaviour {

	
	private float scrollSpeed_V;
	private float scrollSpeed_U;
	private float offset_U;
	private float offset_V=-0.5f;

	private float delay;

	public float SPEED=2.0f;

	// Use this for initialization
	void Start () {
		scrollSpeed_V = SPEED;
	}

	// Update is called once per frame
	void Update () {
			// Repeat wraps the offset into 0..1; at SPEED 2 the texture scrolls a full cycle every
			// 0.5 s.
			float offset = Mathf.Repeat(Time.time * SPEED,1);
			renderer.material.mainTextureOffset = 
				new Vector2(0, offset);
	}
}
