/*
 * Holds the drop entries of one battle. DecideDropData reads up to two drop slots from the VBattle
 * data for a battle number, and SetDefeatEnemyIdx later marks an entry as earned when its target
 * enemy is defeated. An entry starts invalid and becomes valid once, and SetDefeatEnemyIdx hands
 * it back to its caller only on that first change.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ドロップデータリスト
/// ドロップアイテムの情報を保有
/// </summary>
public class DropDataList
{
    /// <summary>
    /// ドロップ抽選の母数
    ///  
    /// 例)ドロップアイテムの当たり確率　`10 / 10,000`
    /// => MAX_DROP_BASE = 10000
    /// 	  value = 10
    /// </summary>
    const int MAX_DROP_BASE = 10000;

    /// <summary>
    /// ドロップデータ
    /// </summary>
    List<DropData> dropDataList = new List<DropData>();

    public DropDataList()
    {

    }

    /// <summary>
    /// Returns the list field itself rather than a new list, so callers such as QuestData's suspend
    /// restore change isValid on these same entries.
    /// </summary>
    public List<DropData> GetDropDataList() { return dropDataList; }

    /// <summary>
    /// 敵が敗北した時に、ドロップアイテムに敵のインデックスを入れる
    /// </summary>
    /// <param name="index"></param>
    /// <param name="isBossParts"></param>
    public DropData SetDefeatEnemyIdx(int index, bool isBossParts)
    {
        DropData _return = null;

        // 倒した敵がドロップの対象なら対象に登録する
        foreach (var drop in dropDataList)
        {
            // Every matching entry becomes valid, but an entry is returned only if it was still
            // invalid, so defeating the same target again yields null. When several entries match,
            // the last one in the list decides the result.
            if (drop.dropEnemyIdx == index && drop.isBossParts == isBossParts)
            {
                _return = drop;
                if (drop.isValid)
                {
                    _return = null;
                }
                drop.isValid = true;
            }
        }

        return _return;
    }

    /// <summary>
    /// ドロップデータリストを作る
    /// </summary>
    /// <param name="questID"></param>
    /// <param name="btlNo"></param>
    public void DecideDropData(int questID , int btlNo, EnemyList eneList)
    {
        // ドロップの種類と対象を決める
        VBattleData vb = DataManager.GetVBattle();

        // Slot 0 is the ordinary drop and slot 1 the boss-parts drop, so isBossParts below is true
        // only when num is 1.
        for (int num = 0; num < 2; ++num)
        {
            DropType DROP_TYPE = vb.GetDropType(btlNo, num);
            // An entry is made only for types strictly between INVALID and ITEM in enum order, so
            // the list ends up with zero to two entries.
            if (DropType.INVALID < DROP_TYPE && DROP_TYPE < DropType.ITEM)
            {
                DropData drop = new DropData();
                drop.dropType = DROP_TYPE;
                drop.dropParam = vb.DropParam(btlNo, num);
                drop.dropEnemyIdx = vb.DropTarget(btlNo, num);
                Debug.Log(string.Format("####################\n" +
                                        "BATTLE NUMBER :: {0}\n" +
                                        "DROP TYPE :: {1}\n" +
                                        "DROP PARAM :: {2}\n" +
                                        "DROP NUMBER :: {3}\n" +
										"ENEMY INDEX :: {4}\n" +
                                        "####################",
                                                btlNo,
                                                drop.dropType,
                                                drop.dropParam,
                                                num,            
                                                drop.dropEnemyIdx));

                bool isBossParts =  !(num == 0) ;
                drop.isBossParts = isBossParts;
                // Overrides the class default of true so that SetDefeatEnemyIdx can detect the
                // first defeat.
                drop.isValid = false;
				dropDataList.Add(drop);
            }
        }
    }

    /// <summary>
    /// ドロップデータ
    /// </summary>
    public class DropData
    {
        /// <summary>ドロップの種類</summary>
        public DropType dropType;
        /// <summary>ドロップのパラメータ</summary>
        public ushort dropParam;
        /// <summary>ボスパーツのドロップか</summary>
        public bool isBossParts;
        /// <summary>ドロップ対象の敵インデックス</summary>
        public int dropEnemyIdx = -1;
        /// <summary>有効か</summary>
        public bool isValid = true;

        public DropData()
        {

        }
    }
}
