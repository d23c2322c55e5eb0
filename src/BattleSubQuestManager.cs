/*
 * Decides which of a job's three bonus sub-quests were cleared in a battle. Init must run first:
 * it keeps the battle controller and the job bonus table and builds a table of check methods
 * indexed by bonus type. GetSubQuestClearFlags looks up each sub-quest's type and four parameters
 * and dispatches to the matching check. Each check reads either the battle counters on the
 * controller or the four deck slots in DeckManager.
 */
using UnityEngine;

public class BattleSubQuestManager : MonoBehaviour {
    private BattleController btlCtrl;
    /// <summary>
    /// Shared signature so every check can sit in one table; the table lookup needs no switch on
    /// the type.
    /// </summary>
    private delegate bool CheckClearSubQuest(int id, int param1, int param2, int param3, int param4);
    private class SubQuestClearCheckFunc {
        public CheckClearSubQuest checkFunc = null;
        public SubQuestClearCheckFunc(CheckClearSubQuest _cFunc) {
            checkFunc = _cFunc;
        }
    }
    SubQuestClearCheckFunc[] subQuestClearCheckFunc = null;
    private FArrayJobBonusData jobBonusData = null;

    private bool IsValidSubQuestType(int _type) {
        // Accepts types 0 through 10, the indexes of the check table built in Init, so Init must
        // have run first.
        return (0 <= _type && _type < subQuestClearCheckFunc.Length);
    }

    public void Init(BattleController _ctrl) {
        btlCtrl = _ctrl;
        jobBonusData = DataManager.GetArrayJobBonus();
        // Each entry's position is the bonus type value it handles, so reordering or inserting
        // changes which check a type runs; entry 0 never clears.
        subQuestClearCheckFunc = new SubQuestClearCheckFunc[] {
            new SubQuestClearCheckFunc(CheckDummy)
            , new SubQuestClearCheckFunc(CheckCorrectRatio)
            , new SubQuestClearCheckFunc(CheckAvarageTime)
            , new SubQuestClearCheckFunc(CheckCoincidenceAttribute)
            , new SubQuestClearCheckFunc(CheckCoincidenceDivision)
            , new SubQuestClearCheckFunc(CheckCoincidenceSpeed)
            , new SubQuestClearCheckFunc(CheckAllBreakParts)
            , new SubQuestClearCheckFunc(CheckExceptionAttributeParty)
            , new SubQuestClearCheckFunc(CheckFractionParty)
            , new SubQuestClearCheckFunc(CheckContinuousCorrect)
            , new SubQuestClearCheckFunc(CheckAnswerNum)
        };
    }

    public bool[] GetSubQuestClearFlags() {
        VBattleData vBtlData = DataManager.GetVBattle();
        JobType job = vBtlData.JobType;
        int jobID = vBtlData.JobID;
        // Three slots, one per sub-quest index passed to GetJobBonusID; a slot whose type has no
        // check stays false.
        bool[] flags = new bool[3];
        for(int i = 0; i < flags.Length; i++) {
            flags[i] = false;
            int subID = JobSelectUtil.GetJobBonusID(job, jobID, i);
            int type = (int)jobBonusData.GetJobBonusType(subID);
            if(IsValidSubQuestType(type)) {
                int param1 = jobBonusData.GetJobBonusParam(subID, 0);
                int param2 = jobBonusData.GetJobBonusParam(subID, 1);
                int param3 = jobBonusData.GetJobBonusParam(subID, 2);
                int param4 = jobBonusData.GetJobBonusParam(subID, 3);
                // Every check gets the same five arguments, but none reads the id or param2 to
                // param4; the conditions below use param1 at most.
                flags[i] = subQuestClearCheckFunc[type].checkFunc(subID, param1, param2, param3, param4);
            }
        }
        return flags;
    }

    private bool CheckDummy(int id, int param1, int param2, int param3, int param4) {
        return false;
    }

    private bool CheckCorrectRatio(int id, int param1, int param2, int param3, int param4) {
        int correctNum = btlCtrl.Quiz4SelCorrectNum;
        int answerNum = btlCtrl.Quiz4SelAnswerNum;
        // Truncated percentage, e.g. 7 correct out of 9 answers gives 77.7 and then 77, which
        // clears a param1 of 75; no answers count as 0 percent.
        float correctRatio = (0 < answerNum) ? ((float)correctNum / (float)answerNum) : 0.0f;
        int ratio = (int)(correctRatio * 100.0f);
        bool ret = (ratio >= param1);
        return ret;
    }

    private bool CheckAvarageTime(int id, int param1, int param2, int param3, int param4) {
        int supendTime = btlCtrl.Quiz4SelSupendTime; // ms
        int correctNum = btlCtrl.Quiz4SelCorrectNum;
        // Average time per correct answer in seconds, e.g. 12000 ms over 4 correct gives 3, which
        // clears when param1 is 3 or more; with no correct answers the average is 0 and any
        // non-negative param1 clears.
        float avarageTime = (0 < correctNum) ? ((float)supendTime / (float)correctNum) : 0.0f;
        float avarageTimeSec = avarageTime / 1000.0f;
        float paramSec = (float)param1;
        bool ret = (avarageTimeSec <= paramSec);
        return ret;
    }

    /// <summary>
    /// Clears only if every valid unit in the four deck slots has attribute param1; slots failing
    /// IsValidID are skipped, so a deck with no valid unit also clears.
    /// </summary>
    private bool CheckCoincidenceAttribute(int id, int param1, int param2, int param3, int param4) {
        bool flag = true;
        Attribute attr = (Attribute)param1;
        for(int i=0;i<4;i++) {
            UnitPlayer up = DeckManager.Instance.GetUnitPlayer(i);
            if(up.IsValidID() && up.attribute != attr) {
                flag = false;
                break;
            }
        }
        return flag;
    }

    /// <summary>
    /// Same rule as the attribute check, applied to each valid unit's division.
    /// </summary>
    private bool CheckCoincidenceDivision(int id, int param1, int param2, int param3, int param4) {
        bool flag = true;
        Division div = (Division)param1;
        for(int i=0;i<4;i++) {
            UnitPlayer up = DeckManager.Instance.GetUnitPlayer(i);
            if(up.IsValidID() && up.division != div) {
                flag = false;
                break;
            }
        }
        return flag;
    }

    /// <summary>
    /// Needs an exact match between each valid unit's default speed and param1.
    /// </summary>
    private bool CheckCoincidenceSpeed(int id, int param1, int param2, int param3, int param4) {
        bool flag = true;
        int speed = param1;
        for(int i=0;i<4;i++) {
            UnitPlayer up = DeckManager.Instance.GetUnitPlayer(i);
            if(up.IsValidID() && up.speedDefault != speed) {
                flag = false;
                break;
            }
        }
        return flag;
    }

    /// <summary>
    /// Passes the controller's flag through unchanged; nothing in this class sets it.
    /// </summary>
    private bool CheckAllBreakParts(int id, int param1, int param2, int param3, int param4) {
        bool flag = btlCtrl.AllBreakPartsFlag;
        return flag;
    }

    /// <summary>
    /// Inverse of the attribute check: fails as soon as any valid unit has attribute param1.
    /// </summary>
    private bool CheckExceptionAttributeParty(int id, int param1, int param2, int param3, int param4) {
        bool flag = true;
        Attribute attr = (Attribute)param1;
        for(int i=0;i<4;i++) {
            UnitPlayer up = DeckManager.Instance.GetUnitPlayer(i);
            if(up.IsValidID() && up.attribute == attr) {
                flag = false;
                break;
            }
        }
        return flag;
    }

    /// <summary>
    /// Counts filled slots; e.g. two valid units clear a param1 of 2 or 3 but not 1.
    /// </summary>
    private bool CheckFractionParty(int id, int param1, int param2, int param3, int param4) {
        int unitNum = 0;
        for(int i=0;i<4;i++) {
            UnitPlayer up = DeckManager.Instance.GetUnitPlayer(i);
            if(up.IsValidID()) {
                unitNum++;
            }
        }
        bool flag = (unitNum <= param1);
        return flag;
    }

    private bool CheckContinuousCorrect(int id, int param1, int param2, int param3, int param4) {
        // Clears when the longest streak of correct answers reached at least param1.
        bool flag = (param1 <= btlCtrl.MaxContinuousCorrectNum);
        return flag;
    }

    private bool CheckAnswerNum(int id, int param1, int param2, int param3, int param4) {
        // Clears when the total four-choice answers stayed at or below param1.
        bool flag = (btlCtrl.Quiz4SelAnswerNum <= param1);
        return flag;
    }
}
