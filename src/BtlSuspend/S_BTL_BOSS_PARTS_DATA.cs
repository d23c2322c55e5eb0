/*
 * Extends enemy data with boss-part fields; each constructor runs the base copy first, then resets
 * these part fields to defaults.
 */
namespace BtlSuspend
{
	public class S_BTL_BOSS_PARTS_DATA : S_BTL_ENEMY_DATA
	{
		public bool isWeakPoint;

		public int breakTurn;

		public int partsIndex;

		public bool brokenFlag;

		public S_BTL_BOSS_PARTS_DATA()
		{
			Init();
		}

		public S_BTL_BOSS_PARTS_DATA(S_BTL_UNIT_DATA src)
			: base(src)
		{
			Init();
		}

		public S_BTL_BOSS_PARTS_DATA(S_BTL_ENEMY_DATA src)
			: base(src)
		{
			Init();
		}

		private void Init()
		{
			isWeakPoint = false;
			// -1 means no break turn or part index has been assigned.
			breakTurn = -1;
			partsIndex = -1;
			brokenFlag = false;
		}
	}
}
