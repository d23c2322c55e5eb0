/*
 * Drives a battle camera: it records its starting local transform, animates its position toward a
 * target or back through UIAnimeManager requests, blends the field of view between a default and
 * an attack angle, and runs a timed vortex effect through CameraManager. InitParam must run before
 * the other methods, since it captures the default transform and the Camera component they read.
 * Update advances the field-of-view blend from Time.time each frame, then steps the vortex angle,
 * which is timed with DateTime.Now instead.
 */
using UnityEngine;
using System;

public class CameraBattle : CameraBase
{
	const float MaxMoveValX = 50f;
	const float MaxMoveValY = 100f;
	const float animeTime = 0.35f;

	const float MaxTouchMoveValY = 40f;
	const float MoveAnimeTime = 0.25f;
	const float DefaultFieldOfView = 60f;

	Vector3 defaultPosition = Vector3.zero;
	Quaternion defaultRotate = Quaternion.Euler(0f, 0f, 0f);
	Vector3 defaultScale = Vector3.one;

	Camera camera3d;

	Vector3 prePosition = Vector3.zero;
	float toFieldOfView = 60f;
	float fromFieldOfView = 60f;
	/// <summary>
	/// Field initializers run when the component is constructed, so DataManager.Instance and its
	/// adjust_param must already exist by then.
	/// </summary>
	float AttackFieldOfViewSingle = DataManager.Instance.adjust_param.GetValue(E_PARAM.BTL_CAMERA_ANGLE1);
	float AttackFieldOfViewMultiple = DataManager.Instance.adjust_param.GetValue(E_PARAM.BTL_CAMERA_ANGLE2);
	DateTime dStartAnimeTime;
	float fStartAnimeAngle = 0f;
	bool bNowVortexAnimation = false;
	int nEndAnimeTime = 0;
	float fEndAnimeAngle = 0f;
	bool bEndEffectWithAnime = false;

	//	初期化
	protected override void InitParam()
	{
		base.InitParam();

		Transform transform = gameObject.transform;
		Vector3 pos = transform.localPosition;
		defaultPosition = new Vector3(pos.x, pos.y, pos.z);
		Quaternion rotate = transform.localRotation;
		defaultRotate = new Quaternion(rotate.x, rotate.y, rotate.z, rotate.w);
		Vector3 scale = transform.localScale;
		defaultScale = new Vector3(scale.x, scale.y, scale.z);
		camera3d = gameObject.GetComponent<Camera>();
	}
	//	下イベント状態でカメラを一番上までスライドさせる
	public void MoveUpCamera()
	{
		Transform transform = gameObject.transform;
		// The saved position is what MoveDownCamera returns to; if MoveDownCamera runs without a
		// prior MoveUpCamera, prePosition is still the zero vector and the camera animates to the
		// origin.
		prePosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		// The target is MaxMoveValY (100) units below the default y, with x and z left at their
		// defaults.
		Vector3 targetPos = new Vector3(defaultPosition.x, defaultPosition.y - MaxMoveValY, defaultPosition.z);
		UIAnimeRequestParamVector animeParam = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, animeTime, targetPos);
		UIAnimeManager.Instance.RequestAnime(this.gameObject, animeParam);
	}

	public void MoveDownCamera()
	{
		Vector3 targetPosition = new Vector3(prePosition.x, prePosition.y, prePosition.z);
		UIAnimeRequestParamVector animeParam = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, animeTime, targetPosition);
		UIAnimeManager.Instance.RequestAnime(this.gameObject, animeParam);
	}

	public void LookTargetEnemy(int targetID, Vector2 targetPos)
	{
		// A negative ID means there is no target, so the camera eases back to its default
		// position.
		if (targetID < 0)
		{
			//戻る
			MoveDefaultPos();

			return;
		}

		// camera3d stays null until InitParam has found a Camera component, and in that case no
		// move is requested.
		if (camera3d != null)
		{
			Vector3 pos = UIManager.LayoutToViewportPoint((int)targetPos.x, (int)targetPos.y);
			Vector2 a = new Vector2(0.5f, 0.75f);
			// The offset is measured from viewport (0.5, 0.75), so a target there leaves the
			// camera at its default spot.
			Vector2 targetPosition = new Vector2(pos.x, pos.y) - a;

			float x = Mathf.Clamp(defaultPosition.x + targetPosition.x * 2 * MaxMoveValX, defaultPosition.x-MaxMoveValX, defaultPosition.x+MaxMoveValX);
			// Each axis scales the offset by twice its max and then clamps it. For example,
			// viewport (0.75, 0.85) gives an offset of (0.25, 0.1), so x = default + 25 (within
			// ±50) and y = default + 20 (within ±40).
			float y = Mathf.Clamp(defaultPosition.y + targetPosition.y * 2 * MaxMoveValY, defaultPosition.y-MaxTouchMoveValY, defaultPosition.y+MaxTouchMoveValY);

			Vector3 targetPos2 = new Vector3(x, y, defaultPosition.z);
			Debug.Log (targetPos2);
			UIAnimeRequestParamVector animeParam = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, animeTime, targetPos2);
			UIAnimeManager.Instance.RequestAnime(this.gameObject, animeParam);
		}
	}

	//	位置を変更
	public void SetTransform()
	{
		Transform transform = gameObject.transform;
		transform.localPosition = new Vector3(defaultPosition.x, defaultPosition.y, defaultPosition.z);
		transform.localRotation = new Quaternion(defaultRotate.x, defaultRotate.y, defaultRotate.z, defaultRotate.w);
		transform.localScale = new Vector3(defaultScale.x, defaultScale.y, defaultScale.z);
	}

	//	カメラを中点に戻す
	protected void  MoveDefaultPos()
	{
		Vector3 targetPos = new Vector3(defaultPosition.x, defaultPosition.y, defaultPosition.z);
		UIAnimeRequestParamVector animeParam = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, animeTime, targetPos);
		UIAnimeManager.Instance.RequestAnime(this.gameObject, animeParam);
	}

	//	カメラを攻撃態勢にする
	public void SetAttackCamera(bool isSingleAttack)
	{
		// Update blends from fromFieldOfView to toFieldOfView over MoveAnimeTime; the blend starts
		// from DefaultFieldOfView, not from the camera's current value.
		isMoveCamera = true;
		toFieldOfView = isSingleAttack ? AttackFieldOfViewSingle : AttackFieldOfViewMultiple;
		fromFieldOfView = DefaultFieldOfView;
		animeStartTime = Time.time;
	}

	//	カメラを元に戻す
	public void ResetAttackCamera(bool isSingleAttack)
	{
		isMoveCamera = true;
		toFieldOfView = DefaultFieldOfView;
		fromFieldOfView = isSingleAttack ? AttackFieldOfViewSingle : AttackFieldOfViewMultiple;
		animeStartTime = Time.time;
	}

	public void StartVortexAnimation(float fStartAngle, float fEndAngle, int nAnimationTime, bool bEndEffect = true, bool bResetParams = true)
	{
		if(bResetParams)
			CameraManager.Instance.SetVortexParamDefault();

		bEndEffectWithAnime = bEndEffect;

		fStartAnimeAngle = fStartAngle;
		fEndAnimeAngle = fEndAngle;

		nEndAnimeTime = nAnimationTime;
		dStartAnimeTime = DateTime.Now;

		bNowVortexAnimation = true;

		CameraManager.Instance.SetVortexEnable(true);

		CameraManager.Instance.SetVortexAngle(fStartAngle);
	}

	public void UpdateVortexAnimation()
	{
		if (bNowVortexAnimation == true)
		{
			TimeSpan timespan = DateTime.Now - dStartAnimeTime;

			// The animation ends once the elapsed time reaches nEndAnimeTime; a zero or negative
			// time ends it on the first update.
			if(nEndAnimeTime - timespan.TotalMilliseconds <= 0)
			{
				bNowVortexAnimation = false;

				if(bEndEffectWithAnime)
					CameraManager.Instance.SetVortexEnable(false);

				CameraManager.Instance.SetVortexParamZero();
			}
			else
			{
				// The angle moves linearly from start to end by the fraction of time left. For
				// example, start 90, end 0, duration 1000 ms and 250 ms elapsed give 0.75 of the
				// time left, so the angle is 67.5.
				float fangle = ((fStartAnimeAngle-fEndAnimeAngle)*((float)(nEndAnimeTime-timespan.TotalMilliseconds)/(float)nEndAnimeTime))+fEndAnimeAngle;

				CameraManager.Instance.SetVortexAngle(fangle);
			}
		}
	}

	public void ActivateVortexAnime()
	{
		AdjustParam param = DataManager.Instance.adjust_param;
		// A turn value of zero keeps the configured angle's sign, and any other value flips it.
		float ft = param.GetValue(E_PARAM.BTL_CAMERA_EFF_VORTEX_TURN)==0?1.0f:-1.0f;
		float fa = param.GetValue(E_PARAM.BTL_CAMERA_EFF_VORTEX_ANGLE)*ft;
		// The position and area settings are divided by 100 before they are handed to
		// CameraManager.
		float fx = param.GetValue(E_PARAM.BTL_CAMERA_EFF_VORTEX_POS_X)/MaxMoveValY;
		float fy = param.GetValue(E_PARAM.BTL_CAMERA_EFF_VORTEX_POS_Y)/MaxMoveValY;
		float frx = param.GetValue(E_PARAM.BTL_CAMERA_EFF_VORTEX_AREA_X)/MaxMoveValY;
		float fry = param.GetValue(E_PARAM.BTL_CAMERA_EFF_VORTEX_AREA_Y)/MaxMoveValY;
		int nt = param.GetValue(E_PARAM.BTL_CAMERA_EFF_VORTEX_OUT_TIME);
		
		// bResetParams is false here, so the defaults are not reapplied, and the center and radius
		// set below are kept.
		StartVortexAnimation(fa,0,nt,true,false);
		
		CameraManager.Instance.SetVortexCenterX(fx);
		CameraManager.Instance.SetVortexCenterY(fy);
		CameraManager.Instance.SetVortexRadiusX(frx);
		CameraManager.Instance.SetVortexRadiusY(fry);
	}

	bool isMoveCamera = false;
	float animeStartTime;

	void Update ()
	{
		if (isMoveCamera)
		{
			float progress = Time.time - animeStartTime;

			if (progress >= MoveAnimeTime)
			{
				isMoveCamera = false;
				// On the final frame the value is set to the target exactly, so no partial blend
				// is left over.
				camera3d.fieldOfView = this.toFieldOfView;
			}
			else
			{
				float t = progress / MoveAnimeTime;
				// Linear blend: at 0.1 s into the 0.25 s move, t is 0.4.
				camera3d.fieldOfView = (1f - t) * fromFieldOfView + t * toFieldOfView;
			}
		}

		UpdateVortexAnimation();
	}
}
