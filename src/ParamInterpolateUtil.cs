/*
 * Turns a level into a stat value, either by interpolating between a minimum and a maximum or, for
 * oni, by a per-level formula built from tuning values. GetParamAtLevel picks its function by
 * using GrowthType as an index into a static delegate array, after a range check on that index.
 * The functions validate their inputs and return 1 when a value is out of range.
 * GetEnemyParamAtLevel switches at level 9 between a proportional formula and a quadratic curve
 * whose coefficients come from adjust_param.
 */
using System;
using UnityEngine;

// 最小値・最大値・現在レベル・最大レベルから、パラメータ補完を行いたいクラス
public class ParamInterpolateUtil
{
    // 関数を保持しておくためのデリゲート
    // IndexOutRange等をエラー処理などは絶対に入れてはならない（関数ポインタ参照をして,
    // 中の確認をしない ex.) func=getParamAtLevel[(int)gType] ）
    private delegate int GetParamAtLevelFunc(int minVal, int maxVal, int nowLvl, int maxLvl);

    // 各アルゴリズムの関数のアドレスを保持しておくためのデリゲート配列
    private static GetParamAtLevelFunc[] getParamAtLevel 
    = new GetParamAtLevelFunc[] { paramLiner, paramLog, paramExp };


    // 指定したレベルにおける「指定したパラメータ」を取得する
    public static int GetParamAtLevel(GrowthType gType, int minVal, int maxVal, int nowLvl, int maxLvl)
    {
        // たまたま、GrothTypeの数だけ配列を確保しておいたので、
        // indexOutOfRange チェックようのチェッカー
        if (!CheckGrothTypeChekc(gType)) return 1;

        // The index works only while GrowthType's values 0, 1 and 2 line up with the array order
        // paramLiner, paramLog, paramExp.
        int _index = (int)gType;

        return getParamAtLevel[_index](minVal, maxVal, nowLvl, maxLvl);
    }

    // indexOutOfRange チェック
    private static bool CheckGrothTypeChekc(GrowthType type)
    {
        // The bound 3 is the delegate array's length, so adding a growth type means extending
        // both.
        return 0 <= (int)type && (int)type < 3;
    }

    // 値の不正チェック
    private static bool CheckValue(int minVal, int maxVal, int nowLvl, int maxLvl)
    {
        bool isSuccessCheck = true;

        // Rejects negative values and inverted ranges. Equal min and max, and nowLvl equal to
        // maxLvl, are allowed.
        if (    maxVal < minVal 
             || maxLvl < nowLvl
             || minVal < 0
             || maxVal < 0
             || nowLvl < 0
             || maxLvl < 0 )
        {
            string _errorMessage = 
            string.Format("指定された値の範囲が不正です!!!\n最小値 :: {0}, 最大値 :: {1}, 現在レベル :: {2}, 最大レベル :: {3}",
                            minVal, maxVal, nowLvl, maxLvl);

            Debug.LogError(_errorMessage);

            isSuccessCheck = false;
        }


        return isSuccessCheck;
    }

    // 以下補完関数群
    // 補完を行った結果の値を返す実際の関数（実体は各補完アルゴリズムへのポインタが参照します）
    private static int paramLiner(int minVal, int maxVal, int nowLvl, int maxLvl)
    {
        int _paramResult = 1;

        if (CheckValue(minVal, maxVal, nowLvl, maxLvl))
        {
            if (0 < maxLvl)
            {
                // Worked example with min 10, max 110 and level 5 of 10: the ratio is 0.5, giving
                // 10 + (int)(100 * 0.5) = 60. The int cast truncates, so in-between steps round
                // down.
                float _interLat = ((float)nowLvl / (float)maxLvl);

                _paramResult = minVal + (int)((maxVal - minVal) * _interLat);
            }
            else
            {
                // maxLvl 0 passes validation only together with nowLvl 0, and returns minVal
                // without dividing.
                _paramResult = minVal;
            }
        }

        return _paramResult;

    }

    private static int paramLog(int minVal, int maxVal, int nowLvl, int maxLvl)
    {
        int _paramResult = 1;

        if (CheckValue(minVal, maxVal, nowLvl, maxLvl))
        {
            if (0 < maxLvl)
            {
                float _interLat = ((float)nowLvl / (float)maxLvl); ;

                _paramResult = minVal + (int)((maxVal - minVal) * _interLat);
            }
            else
            {
                _paramResult = minVal;
            }
        }

        return _paramResult;

    }

    private static int paramExp(int minVal, int maxVal, int nowLvl, int maxLvl)
    {
        int _paramResult = 1;

        if (CheckValue(minVal, maxVal, nowLvl, maxLvl))
        {
            if (0 < maxLvl)
            {
                float _interLat = ((float)nowLvl / (float)maxLvl);

                _paramResult = minVal + (int)((maxVal - minVal) * _interLat);
            }
            else
            {
                _paramResult = minVal;
            }
        }

        return _paramResult;

    }
    // 補完系　関数終了


    // 鬼を低レベルのステータスを求めるのに必要な定数
    private const int ENEMY_LOW_LEVEL_MAX = 9;

    // 現在レベルが低レベル用の計算を行う必要があるかどうかを判定する
    private static bool IsLowLevel(int nowLvl) { return nowLvl <= ENEMY_LOW_LEVEL_MAX; }
    // 低レベルの時のパフメーの算出
    private static int GetEnemyLowLevelParam(int factor, int nowLvl) { return (nowLvl * factor) / 10; }

    // README] 鬼のパラメータを計算する
    public static int GetEnemyParamAtLevel(TYPE type, int factor, int nowLvl)
    {
        int _param = 0;
        // Levels up to 9 use nowLvl * factor / 10 with integer division, so factor 250 at level 4
        // gives 100. Level 10 and above use the tuned curve.
        if (IsLowLevel(nowLvl))
        {
            _param = GetEnemyLowLevelParam(factor, nowLvl);
        }
        else
        {
            _param = GetEnemyLevelParam(type, factor, nowLvl);
        }

        return _param;
    }

    /// <summary>
    /// 鬼パラメータタイプ（体力・攻撃・素早さ）
    /// </summary>
    public enum TYPE : int
    {
        START = (0),
        /// <summary>
        /// HITPOINT shares the value 0 with START, so the case TYPE.START in GetEnemyLevelParam
        /// handles hit points.
        /// </summary>
        HITPOINT = (START),
        POWER,
        SPEED,
        MAX_TYPE,

        INVALID = -1,
    }

    // 鬼のレベル時のパフォーマンス計算
    private static int GetEnemyLevelParam(TYPE type, int factor, int nowLvl)
    {
        FArrayOniData arOni = DataManager.GetArrayOni();
        int iIndex = 1;
        int iOriginalParam = 100;
        E_PARAM a = E_PARAM.BTL_ENEMY_PHYSICAL_FIXED_NUM_A;
        E_PARAM b = E_PARAM.BTL_ENEMY_PHYSICAL_FIXED_NUM_B;
        E_PARAM c = E_PARAM.BTL_ENEMY_PHYSICAL_FIXED_NUM_C;
        switch (type)
        {
            case TYPE.START:
                iOriginalParam = (int)arOni.GetStamina(iIndex);
                a = E_PARAM.BTL_ENEMY_PHYSICAL_FIXED_NUM_A;
                b = E_PARAM.BTL_ENEMY_PHYSICAL_FIXED_NUM_B;
                c = E_PARAM.BTL_ENEMY_PHYSICAL_FIXED_NUM_C;
                break;

            case TYPE.POWER:
                iOriginalParam = (int)arOni.GetAttack(iIndex);
                a = E_PARAM.BTL_ENEMY_ATTACK_FIXED_NUM_A;
                b = E_PARAM.BTL_ENEMY_ATTACK_FIXED_NUM_B;
                c = E_PARAM.BTL_ENEMY_ATTACK_FIXED_NUM_C;
                break;

            case TYPE.SPEED:
                iOriginalParam = arOni.GetSpeed(iIndex);
                a = E_PARAM.BTL_ENEMY_SPEED_FIXED_NUM_A;
                b = E_PARAM.BTL_ENEMY_SPEED_FIXED_NUM_B;
                c = E_PARAM.BTL_ENEMY_SPEED_FIXED_NUM_C;
                break;

            // An unknown type logs an error but still computes with the physical coefficients and
            // the original value of 100 set above.
            default:
                Debug.LogError("Unknown Type !!!");
                break;
        }
        
        // 補正値取得
        AdjustParam AP = DataManager.Instance.adjust_param;
        // Tuning values are integers scaled by 10000; dividing by this float turns, for example,
        // 25000 into 2.5 and keeps the fraction.
        const float coef = 10000.0f; // 簡易化のための係数
        // The curve is quadratic in level: a + b * level + c * level squared, with each
        // coefficient descaled first.
        float fParam = 
              AP.GetValue(a) / coef
            + (AP.GetValue(b) / coef) * nowLvl
            + (AP.GetValue(c) / coef) * nowLvl * nowLvl;

        // The curve is scaled by factor, divided by the oni table value and truncated toward zero
        // by the int cast.
        int iResult = (int)((fParam * factor) / iOriginalParam);

        return iResult;
    }
}
