/*
 * Flies a dropped item's particle effect from its drop point toward a fixed UI point, then hands
 * the drop data to the battle announcement. StartEffect picks an effect from the drop type, spawns
 * it through EffectManager and switches its particle systems to local simulation. FixedUpdate then
 * restarts the particles, runs a short pull phase, restores the simulation spaces and accelerates
 * the object toward the goal. EndAnime removes the effect and calls BattleAnnounce.AddDrop, so
 * Init must have supplied the announcer first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ドロップしたアイテム
/// </summary>
public class DropItem : MonoBehaviour
{
	private int effectHandle = -1;
	private GameObject	dropObject		=	null;
	private bool		isPlayAnime		=	false;
	/// <summary>
	/// False until FixedUpdate's first step after StartEffect, which restarts the particles and
	/// skips movement for that step.
	/// </summary>
	private bool		isStart			=	false;

	public bool IsPlayAnime
	{
		get{ return isPlayAnime; }
	}

	BattleAnnounce	battleAnnounce	=	null;			//ドロップされたドロップアイテムデータを取得
	DropDataList.DropData	dropData	=	null;
	bool			isLastEnemy		=	false;
	/// <summary>
	/// Gates FixedUpdate; it is set only after StartEffect succeeds, so an unmapped drop leaves
	/// this component idle.
	/// </summary>
	bool			isIsvalid		=	false;

	public void Init( BattleAnnounce btlAnnce )
	{
		battleAnnounce				=	btlAnnce;
	}

	/// <summary>
	/// Start times of the pull and move phases; -1 marks a phase as inactive.
	/// </summary>
	float	startTime1				=	-1f;
	float	startTime2				=	-1f;

	Vector3	goalPosition			=	Vector3.one;
	Vector2 fastVeclocity			=	Vector2.zero;

	List<ParticleSystemSimulationSpace>	psSimSPace			=	new List<ParticleSystemSimulationSpace>();
	public void StartEffect( DropDataList.DropData dp, int posX, int posY, bool isLast )
	{
		isIsvalid					=	false;

		EffectID	effID			=	GetEffectID( dp );
		// Drops without a mapped effect return here with isIsvalid false and IsPlayAnime left
		// unchanged.
		if( effID == EffectID.INVALID_EFFECT_ID )
		{
			return;
		}

		isPlayAnime					=	true;

		EffectManager effMgr		=	EffectManager.Instance;

		EffectRequestParam param	=	new EffectRequestParam( effID, posX, posY, 0f, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT );
		effectHandle				=	effMgr.RequestEffect( param );
		dropData					=	dp;

		dropObject					=	effMgr.GetEffectObject( effectHandle );

		foreach( ParticleSystem ps in dropObject.GetComponentsInChildren<ParticleSystem> () as ParticleSystem[] )
		{
			ps.Stop ( true );
			ps.Clear( true );
		}
		// Original simulation spaces are stored in GetComponentsInChildren order and restored by
		// index in FixedUpdate, which relies on the same systems in the same order.
		psSimSPace.Clear();
		foreach( ParticleSystem ps in dropObject.GetComponentsInChildren<ParticleSystem> () as ParticleSystem[] )
		{
			psSimSPace.Add( ps.simulationSpace );
			ps.simulationSpace			=	ParticleSystemSimulationSpace.Local;
		}
		Vector3 pos					=	UIManager.LayoutToViewportPoint( 50, 10 );
		// The goal is layout point (50, 10) in the effect camera's world space, made relative to
		// the camera so it can be compared with the object's localPosition.
		goalPosition = effMgr.EffectCamera.ViewportToWorldPoint( pos );
		goalPosition				-=	effMgr.EffectCamera.transform.position;
		fastVeclocity				=	new Vector2( 0.075f, -0.025f );
		startTime1					=	Time.time;
		isStart						=	false;
		isLastEnemy					=	isLast;
		isIsvalid					=	true;
	}

	void	FixedUpdate()
	{
		if( isIsvalid == false )
		{
			return;
		}

		if( isStart == false)
		{
		isStart						=	true;
		foreach( ParticleSystem ps in dropObject.GetComponentsInChildren<ParticleSystem> () as ParticleSystem[] )
		{
		
			ps.Stop ( true );
			ps.Clear( true );
		}
		ParticleSystem psRoot		=	dropObject.GetComponent<ParticleSystem>();
		psRoot.Play					( true );
			return;
		}

		//移動
		if( startTime2	>	0f )
		{
			float	nowTime			=	Time.time;
			Vector3	pPos			=	dropObject.transform.localPosition;
			Vector2 startPos		=	new Vector2( pPos.x, pPos.y );
			Vector2	endPos			=	new Vector2( goalPosition.x, goalPosition.y );
			Vector2 diffVector		=	endPos - startPos;
			// par grows with time in the move phase, six times faster for the last enemy. Each
			// step adds the fixed velocity plus diff*par, so at par 0.5 the object covers half the
			// remaining gap plus (0.075, -0.025). The move ends at par 1.5, after 1.5 s or 0.25 s.
			float	par				=			( nowTime - startTime2 ) * (isLastEnemy ? 6.0f : 1.0f);

			if( Mathf.Approximately( diffVector.magnitude, 0.0f )	||	par > 1.5f	)
			{
				EndAnime();
			}else
			{
				Vector2 changeV3	=	fastVeclocity  + diffVector * par;
				dropObject.transform.localPosition	+=	new Vector3( changeV3.x, changeV3.y, 0f );
			}
		}

		//引き寄せ
		if( startTime1	>	0f )
		{
			float	nowTime			=	Time.time;
			float	time			=	nowTime - startTime1;
			// The pull phase lasts 0.5 s, or 0.15 s for the last enemy, then starts the move
			// phase. This block runs after the move block, so movement begins on the following
			// step.
			float	timeTarget		=	isLastEnemy ? 0.15f : 0.5f;
			if( time	>	timeTarget )
			{
				ParticleSystem[] psin	=	dropObject.GetComponentsInChildren<ParticleSystem> () as ParticleSystem[];
				for( int i = 0; i < psin.Length; ++i )
				{
					psin[i].simulationSpace			=	psSimSPace[i];
				}
				startTime1					=	-1f;
				startTime2					=	Time.time;
			}
		}
	}

	void	EndAnime()
	{
		isPlayAnime				=	false;
		startTime1				=	-1f;
		startTime2				=	-1f;

		EffectManager.Instance.RemoveEffectObject( effectHandle );
		Destroy( dropObject );
		// Requires Init to have set battleAnnounce.
		battleAnnounce.AddDrop( dropData );
		dropData		=	null;
	}

	/// <summary>
	/// ドロップパラメータからエフェクトIDを取得する
	/// </summary>
	private EffectID	GetEffectID( DropDataList.DropData dp )
	{
		EffectID effId		=	EffectID.INVALID_EFFECT_ID;
		// Mitama drops choose their effect by the attribute looked up from dropParam; other
		// attributes and drop types keep INVALID_EFFECT_ID.
		switch( dp.dropType )
		{
		case DropType.DRT_HAKU	:		//	白魂獲得
			effId			=	EffectID.EFF_EMBODY_HAKU;
			break;
		case DropType.DRT_MITAMA	:		//	御霊ドロップ
			FArrayMitamaData	mitamaData	=	DataManager.GetArrayMitama();
			Attribute			attribute		=	mitamaData.GetAttribute(dp.dropParam);
			switch(attribute)
			{
			case Attribute.ATT_START:
				effId		=	EffectID.EFF_EMBODY_ZAN;
				break;
			case Attribute.ATT_TOTSU:
				effId		=	EffectID.EFF_EMBODY_TOTSU;
				break;
			case Attribute.ATT_SAI:
				effId		=	EffectID.EFF_EMBODY_SAI;
				break;
			default:
				break;
			}
			break;
		default:
			break;
		}

		return effId;
	}
}
