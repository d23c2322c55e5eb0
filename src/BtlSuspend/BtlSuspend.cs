
/*
 * Declares plain data classes that hold a battle's state for suspend and resume: unit and status
 * records, ally and enemy deck data, quiz entries, and sub-quest and training progress.
 * S_BATTLE_SUSPEND_DATA is the root, derives from JSONPack and reaches each nested record through
 * its fields. Beyond constructors the classes have no behavior, and their arrays and nested
 * objects start null, so whoever fills them must allocate them.
 */
namespace BtlSuspend
{
	/// バトルステータス
	public class S_BTL_STATUS
	{
		public int					statusID;			///< デバッグでも使用している
		public int					statusTurn;
		public int					attribute;
		public double				parameter1;
		public double				parameter2;
		public int					usePlayerID;
		public int					skillID;
	}

	/// バトルキャラクターデータ
	public class S_BTL_UNIT_DATA
	{
		public int						unitId;			///< ユニットID
		public int						level;			///< レベル（敵情報の場合、バトル中獲得魂の算出に使用される）
		public int						hitPoint;		///< 残りHP
		public int						maxHitPoint;	///< 最大HP
		public int						attack;			///< 攻撃力
		public int						speed;			///< 素早さ
		public int						unitType;		///< ユニット種別
		public int						unitIndex;		///< プレイヤーIndex:3
		public S_BTL_STATUS[]			status;			///< ステータス状態

		/// <summary>
		/// Leaves status null, so a status array must be allocated before statuses are stored.
		/// </summary>
		public S_BTL_UNIT_DATA()
		{
			unitId = 0;
			level = 0;
			hitPoint = 0;
			maxHitPoint = 0;
			attack = 0;
			speed = 0;
			unitType = 0;
			unitIndex = 0;
			status = null;
		}

		/// <summary>
		/// Copies every field, but status is an array reference, so the copy shares the same
		/// S_BTL_STATUS array and elements with src instead of duplicating them; src must not be
		/// null.
		/// </summary>
		public S_BTL_UNIT_DATA( S_BTL_UNIT_DATA src )
		{
			unitId = src.unitId;
			level = src.level;
			hitPoint = src.hitPoint;
			maxHitPoint = src.maxHitPoint;
			attack = src.attack;
			speed = src.speed;
			unitType = src.unitType;
			unitIndex = src.unitIndex;
			status = src.status;
		}
	}

	/// ボスボディデータ
	public class S_BTL_BOSS_BODY_DATA : S_BTL_ENEMY_DATA
	{
		// 親クラスをコピー
	}

	/// エネミーデッキデータ
	public class S_BTL_ENEMY_DECK_DATA
	{
		/// <summary>
		/// Both arrays default to null because the class has no constructor.
		/// </summary>
		public S_BTL_ENEMY_DATA[]			enemy;					// 雑魚敵軍団データ配列
		public S_BTL_BOSS_PARTS_DATA[]		parts;					// ボス敵専用部位データ配列
		public int 							enemySkillPoint;		// 軍団スキルポイント
		public bool 						isUseFirstSkill;		// 軍団スキル使用可否
		public bool							isBossBattle;			// ボス戦フラグ
	}

	/// バトルデッキ
	public class S_BTL_DECK_DATA
	{
		public int						hitPoint;
		public int						feverPoint;
		public int						tamafuriPoint;		// 魂ポイント
		public bool						isFriend;			// 魂波（false：FEVER　true：魂波)
		public S_BTL_STATUS[]			status;				// デッキステータス状態
		public S_BTL_STATUS[]			badStatus;			// 敵状態異常
		public S_BTL_UNIT_DATA[]			deckMember;
	}

	/// クイズデータ
	public class S_BTL_QUIZ_DATA
	{
		public int 						quizCategory;		// クイズカテゴリ
		public uint 					quizID;				// クイズId
	}

	/// サブクエスト用データ
	public class S_BTL_SUB_QUEST_DATA
	{
		public int 						correctNum;			// 正解数
		public int 						answerNum;			// 回答数
		public int 						supendTime;			// 残り時間
		public int 						biggestDamage;		// 与えたダメージが最大の時の値
		public int 						maxContinuousCorrect;// 最大連続正解数
		public bool						allBreakPartsFlag;	// 全パーツ撃破判定
	}

	/// 修行データ
	public class S_BTL_TRAINING_DATA
	{
		public bool						isCorrect;			// 正解・不正解
		public int						supendTime;			// 残り時間
		public int 						defeatNum;			// 撃破数
	}

	/// バトルデータのサスペンド用クラス
	public class S_BATTLE_SUSPEND_DATA : JSONPack
	{
		public bool						isValid;							// データがあるか
		public bool						isAnswering;						// クイズ解答中か
		public int						battleNo;							// 今が何戦目のバトルなのか
		public int						questID;							// クエストID
		public int						areaID;								// エリアID
		public int						territoryID;						// テリトリーID
		public int                      jobType;                            // 戦い方種別(クエスト・修行・サブクエスト)
		public int						contCorrectNum;						// 帰るまでの間に何問連続正解したのか
		public int						acquiredHaku;
		public int[]					acquiredMitama;
		public bool						isLastBattle;						// ラストバトルか
		public bool						isBattleClear;						// バトル終了後のクリア状態を保存
		public S_BTL_UNIT_DATA[]			unitTurn;							// 素早（行動）順番ワーク
		public S_BTL_QUIZ_DATA[]			quizData;							// クイズデータ配列
		public S_BTL_DECK_DATA			deckData;							// 味方デッキデータ

		public S_BTL_ENEMY_DECK_DATA	eneDeckData;						// 敵デッキデータ
		public int[]					enemyListIndex;						// 選択時、どのListの何番目の魂データを使ったか保存

		/// <summary>
		/// Defaults to -1, unlike the other ints; the constructor sets the same value again.
		/// </summary>
		public int						selectKindIndex = -1;				// 選択した際に何番目の項目を使用したか

		// 決着時のボス部位データ格納用(キーアイテム獲得用)
		public bool[]					bossPartsBreakFlags1;				// クリア判定用1
		public bool[]					bossPartsBreakFlags2;				// クリア判定用2

		// サブクエスト用データ
		public S_BTL_SUB_QUEST_DATA		subQuestData;						// サブクエスト時データのみ入る

		public S_BTL_TRAINING_DATA[]			trainingData;						// 修行時データ
		public int						trainingDefeatNum;					// 修行時、撃破時に増えていく撃破数（サスペンド用に保存しておく）

		/// <summary>
		/// Resets every field to false, zero or null, except selectKindIndex at -1; contCorrectNum
		/// is not listed, but C# already zero-initializes it, so a new instance reports isValid as
		/// false.
		/// </summary>
		public S_BATTLE_SUSPEND_DATA()
		{
			isValid = false;
			isAnswering = false;
			battleNo = 0;
			questID = 0;
			areaID = 0;
			territoryID = 0;
			jobType = 0;
			unitTurn = null;
			quizData = null;
			isLastBattle = false;
			isBattleClear = false;
			selectKindIndex = -1;
			deckData = null;
			eneDeckData = null;
			enemyListIndex = null;
			acquiredHaku = 0;
			acquiredMitama = null;
			bossPartsBreakFlags1 = null;
			bossPartsBreakFlags2 = null;
			subQuestData = null;
			trainingData = null;
			trainingDefeatNum = 0;
		}
	}
}
