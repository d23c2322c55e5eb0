using UnityEngine;

public class MathUtil
{
	/// <summary>
	/// 最大値制限付き足し算
	/// </summary>
	/// <param name="iNow"></param>
	/// <param name="iAdd"></param>
	/// <param name="iMax"></param>
	/// <returns></returns>
	public static int iLimAdd(int iNow, int iAdd, int iMax)
	{
		// Clamps to iMax. An int overflow in iNow + iAdd wraps negative and gets through the
		// clamp.
		return (iNow + iAdd < iMax) ? iNow + iAdd : iMax;
	}
	/// <summary>
	/// 最大値制限付き足し算(float)
	/// </summary>
	/// <param name="iNow"></param>
	/// <param name="iAdd"></param>
	/// <param name="iMax"></param>
	/// <returns></returns>
	public static float fLimAdd(float fNow, float fAdd, float fMax)
	{
		return (fNow + fAdd < fMax) ? fNow + fAdd : fMax;
	}

	/// <summary>
	/// 最小値制限付き引き算
	/// </summary>
	/// <param name="iNow"></param>
	/// <param name="iSub"></param>
	/// <param name="iMin"></param>
	/// <returns></returns>
	public static int iLimSub(int iNow, int iSub, int iMin)
	{
		// Clamps to iMin. Written as iNow < iSub + iMin, so iSub + iMin can overflow for large
		// values.
		return (iNow < iSub + iMin) ? iMin : iNow - iSub;
	}
	/// <summary>
	/// 最小値制限付き引き算(float)
	/// </summary>
	/// <param name="iNow"></param>
	/// <param name="iSub"></param>
	/// <param name="iMin"></param>
	/// <returns></returns>
	public static float fLimSub(float fNow, float fSub, float fMin)
	{
		// Clamps to fMin, e.g. now 3, sub 5, min 0 gives 0.
		return (fNow < fSub + fMin) ? fMin : fNow - fSub;
	}

	/// <summary>
	/// ループ加算
	/// </summary>
	/// <param name="iNow"></param>
	/// <param name="iAdd"></param>
	/// <param name="iMax"></param>
	/// <returns></returns>
	public static int iLoopAdd(int iNow, int iAdd, int iMax)
	{
		// iMax of 0 would make the modulo below throw, so 0 is returned instead.
		if(iMax == 0)
			return 0;

		// Reduces iAdd first so the sum stays small, e.g. now 3, add 7, max 5 gives 3 + 2, which
		// wraps to 0. A negative iNow or iAdd can still give a negative result.
		iAdd %= iMax;

		return (iNow + iAdd) % iMax;
	}

	/// <summary>
	/// ループ減算
	/// </summary>
	/// <param name="iNow"></param>
	/// <param name="iSub"></param>
	/// <param name="iMax"></param>
	/// <returns></returns>
	public static int iLoopSub(int iNow, int iSub, int iMax)
	{
		if(iMax == 0)
			return 0;

		// Reducing iSub keeps iMax - iSub within 1..iMax, so the sum stays non-negative, e.g. now
		// 1, sub 3, max 5 gives 1 + 2, which is 3.
		iSub %= iMax;

		return (iNow + (iMax - iSub)) % iMax;
	}

	/// <summary>
	/// ％判定が通るか
	/// </summary>
	/// <param name="uPercentage"> 判定する確率(0~100) 引数が100以上なら絶対に通る</param>
	/// <returns>判定が通ったかどうか，通ったらTrueを返す．100(%)で絶対通るように設定してあるので，Falseが返ることはありえない．</returns>
	public static bool Prob(uint uPercentage)
	{
		if(uPercentage >= 100) return true;
		// Random.Range with int arguments excludes the upper bound, so the roll is 0..99 and a
		// percentage of 0 never passes.
		return (uint)Random.Range(0, 100) < uPercentage;
	}
	
	/// <summary>
	/// 数値取得
	/// </summary>
	/// <param name="nNum">数値</param>
	/// <param name="nFig">取得する桁数(10の位なら1、100の位なら2)</param>
	/// <returns></returns>
	public static int GetFigureNum(int nNum, int nFig)
	{
		// nFig must be below the digit count of int.MaxValue (10), or 10^nFig would overflow.
		if (int.MaxValue.ToString().Length <= nFig)
		{
			Debug.LogError("Int32 is over.");
			return 0;
		}
		
		int nFigNum = 1;
		for(int index = 0; index < nFig; ++index)
		{
			nFigNum *= 10;
		}
		
		// A number smaller than 10^nFig has no such digit, so 0 is returned; negative input always
		// gives 0 here. For example, 4567 with nFig 2 gives 45 % 10, which is 5.
		if(nFigNum > nNum) return 0;
		return (nNum / nFigNum) % 10;
	}
}
