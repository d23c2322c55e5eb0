/*
 * Records a GameObject's local position, rotation and scale when Init is called and can later
 * write those values back with ResetTransform. Init must run before ResetTransform, which reads
 * the stored object's transform. TutorialArrow reads the captured DefaultScale to restart its
 * effect animation from the original size.
 */
using UnityEngine;

public class AnimationObject
{
	private GameObject animeObject = null ;

	private Vector3 defaultPosition   = Vector3.zero ;	// デフォルト座標情報
	private Vector3 defaultScale      = Vector3.zero ;	// デフォルトスケール情報
	private Quaternion defaultRotation = Quaternion.identity ;	// デフォルト回転情報

	public GameObject AnimeObject { get{return animeObject;} }
	public Vector3 DefaultPosition { get{return defaultPosition;} }
	public Quaternion DefaultRotation { get{ return defaultRotation;} }
	public Vector3 DefaultScale { get{return defaultScale;} }

	/// <summary>
	/// The captured values are local to the parent, so ResetTransform restores the pose relative to
	/// whatever parent the object has at that time.
	/// </summary>
	public void Init( GameObject obj )
	{
		animeObject = obj ;

		Transform transform = obj.transform;
		defaultPosition = new Vector3( transform.localPosition.x, transform.localPosition.y, transform.localPosition.z );
		defaultRotation = new Quaternion( transform.localRotation.x, transform.localRotation.y, transform.localRotation.z, transform.localRotation.w );
		defaultScale    = new Vector3( transform.localScale.x   , transform.localScale.y   , transform.localScale.z    );
	}

	public void ResetTransform()
	{
		Transform trans = animeObject.transform;
		
		trans.localPosition = new Vector3( defaultPosition.x, defaultPosition.y, defaultPosition.z );
		trans.localRotation = new Quaternion( defaultRotation.x, defaultRotation.y, defaultRotation.z, defaultRotation.w );
		trans.localScale    = new Vector3( defaultScale.x, defaultScale.y, defaultScale.z );
	}
}
