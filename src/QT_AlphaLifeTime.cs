/*
 * Fades out and destroys an effect object after a set lifetime. Nothing happens until SetLifeTime
 * stores the lifetime and start time. After that, the _TintColor alpha of all child renderers
 * falls linearly over 0.3 seconds.
 */
using UnityEngine;

public class QT_AlphaLifeTime : MonoBehaviour {
	float effectStartTime;
	float effectLifeTime = -1.0f;
	float alphaAnimeTime = 0.3F;

	public void SetLifeTime(float lifeTime)
    {
		effectLifeTime = lifeTime;
		effectStartTime = Time.time;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        float time = Time.time - effectStartTime;
        if (0 < effectLifeTime && effectLifeTime < time)
        {
			float alphaTime = time - effectLifeTime;
			// E.g. with lifetime 2, at 2.15 seconds alpha is 1 - 0.15/0.3 = 0.5.
			float alpha = 1.0F - alphaTime / alphaAnimeTime;
			
			Color color = Color.white;
			color.a = Mathf.Max(alpha, 0.0F);
			foreach(Renderer sp in gameObject.GetComponentsInChildren<Renderer>()) {
				sp.material.SetColor("_TintColor", color);
			}

			if (alpha < 0.0F)
            {
				Destroy(gameObject);
            }
        }
	}
}
