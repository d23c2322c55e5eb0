/*
 * Holds a fixed table of battle tutorial events, each keyed by area, quest, battle number and
 * timing, and tied to an eTutorial progress step. IsExecuteTutorial scans the table in order and
 * returns the first entry whose keys match and whose step the global tutorial progress has not yet
 * passed, or null if none does. The event ID for an entry is looked up from TutorialManager using
 * its progress step.
 */
using UnityEngine;

public class BattleTutorial : MonoBehaviour
{

	public class BtlTutEvent
	{
		public int					areaID;
		public int					questID;
		public int					battleNo;
		public TutTiming			tutTiming;
		public TutTreat				tutTreat;	
		
		public eTutorial			tutProgress;

		public BtlTutEvent( int area, int quest, int btl, TutTiming timing, TutTreat treat, eTutorial progress )
		{
			areaID		= area;
			questID		= quest;
			battleNo	= btl;
			tutTiming	= timing;
			tutTreat	= treat;
			tutProgress	= progress;
		}

		public ushort EventID
		{
			get {
				return TutorialManager.Instance.GetTutorialEventID( tutProgress );
			}
		}

		/// <summary>
		/// All four keys must match and the step must still be pending. If so, the ID from
		/// TutorialManager is returned; otherwise INVALID is returned.
		/// </summary>
		public eEventID IsExistTutorial( int area, int quest, int btlNo, TutTiming timing )
		{
			eEventID result = eEventID.INVALID;

			if ( areaID == area &&
				questID == quest &&
				battleNo == btlNo && 
				tutTiming == timing && 
				IsExecuted() != true ) {

				result = ( eEventID )EventID;
			}
			
			return result;
		}

		private bool IsExecuted()
		{
			// A step counts as executed only once the global progress has moved past it. When the
			// progress equals the step it is still pending, so this depends on eTutorial values
			// being ordered the same way the tutorial advances.
			return tutProgress < TutorialManager.TutorialProgress;
		}
	}
	
	
	public enum TutTiming
	{
		START = 0,
		FIRST = START,						//バトル開始直後
		
		BATTLE_BEFOR,						//バトル開始前
		
		IN_BATTLE,							//バトル中(ID取得後)
		
		MAX_TUT_TIMING,
	}
	
	
	public enum TutTreat
	{
		NONE = 0,							//なし
		
		SELECT_KIND,						//種類選択
		TAMAFURI,							//玉振り表示
		FEVER,								//フィーバー(はやぶさ)表示
		BREAK_PARTS,						//澄み部位表示
		
		BATTLE_END,				//STARTボタン表示
		
		MAX_TUT_TREAT,
	}

	/// <summary>
	/// Rows that share an area, quest and battle differ only by timing. For example, area 1, quest
	/// 1, battle 3 shows its TAMAFURI step BATTLE_BEFOR, then its follow-up IN_BATTLE. The first
	/// row uses area -1, which the job check in IsExecuteTutorial lets through.
	/// </summary>
	private BtlTutEvent[] btlEvent = 
	{	//areaID,	questID,	btlNo,	btlTiming,		btlTreat,			progress
		new  BtlTutEvent(-1,		0,		1,	TutTiming.START,		TutTreat.NONE,			eTutorial.START),
		
		
		new  BtlTutEvent(1,		1,		1,	TutTiming.BATTLE_BEFOR,	TutTreat.NONE,			eTutorial.BTL_HAYAFURI),
		new  BtlTutEvent(1,		1,		2,	TutTiming.BATTLE_BEFOR,	TutTreat.NONE,			eTutorial.BTL_SPEED),
		
		new  BtlTutEvent(1,		1,		3,	TutTiming.BATTLE_BEFOR,	TutTreat.TAMAFURI,		eTutorial.BTL_TAMAFURI),
		new  BtlTutEvent(1,		1,		3,	TutTiming.IN_BATTLE,	TutTreat.NONE,			eTutorial.BTL_TAMAFURI_AFTER),
		
		new  BtlTutEvent(1,		2,		1,	TutTiming.BATTLE_BEFOR,	TutTreat.FEVER,			eTutorial.BTL_MUSUHI),
		new  BtlTutEvent(1,		2,		1,	TutTiming.IN_BATTLE,	TutTreat.NONE,			eTutorial.BTL_MUSUHI_AFTER),
		
		new  BtlTutEvent(1,		2,		2,	TutTiming.BATTLE_BEFOR,	TutTreat.NONE,			eTutorial.BTL_ATTRIBUTE),
	
		new  BtlTutEvent(1,		2,		4,	TutTiming.BATTLE_BEFOR,	TutTreat.BREAK_PARTS,	eTutorial.BTL_BOSS),
		new  BtlTutEvent(1,		2,		4,	TutTiming.IN_BATTLE,	TutTreat.BATTLE_END,	eTutorial.BTL_BOSS_BREAK ),	
	};
	

	/// <summary>
	/// Example: area 1, quest 2, battle 4 with IN_BATTLE matches the BTL_BOSS_BREAK row, as long as
	/// progress has not passed that step. Because the loop breaks on the first match, row order
	/// decides which entry wins.
	/// </summary>
	public BtlTutEvent	IsExecuteTutorial( int areaid, int questid, int btlNo, TutTiming timing )
	{
		BtlTutEvent tutEvent = null;

		eEventID evId = eEventID.INVALID;

		//ジョブが通常か
		if ( DeckManager.Instance.JobType == JobType.JT_NORMAL ||
			areaid == -1 ) {

			//リストからExeのチェック
			foreach ( BtlTutEvent tut in  btlEvent) {

				evId = tut.IsExistTutorial(areaid, questid, btlNo, timing);

				if ( evId != eEventID.INVALID ) {
					tutEvent = tut;
					break;
				}
			}
		}
		return tutEvent;
	}
}
