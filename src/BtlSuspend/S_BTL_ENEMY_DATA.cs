/*
 * Extends unit data with four enemy flags; copying from another enemy keeps them, while copying
 * from a plain unit clears them.
 */
namespace BtlSuspend
{
	public class S_BTL_ENEMY_DATA : S_BTL_UNIT_DATA
	{
		public bool isBoss;

		public bool enableSkill;

		public bool isMitama;

		public bool isDead;

		public S_BTL_ENEMY_DATA()
		{
			Init();
		}

		public S_BTL_ENEMY_DATA(S_BTL_UNIT_DATA src)
			: base(src)
		{
			Init();
		}

		/// <summary>
		/// Copies the enemy flags after the base unit copy.
		/// </summary>
		public S_BTL_ENEMY_DATA(S_BTL_ENEMY_DATA src)
			: base(src)
		{
			isBoss = src.isBoss;
			enableSkill = src.enableSkill;
			isMitama = src.isMitama;
			isDead = src.isDead;
		}

		private void Init()
		{
			isBoss = false;
			enableSkill = false;
			isMitama = false;
			isDead = false;
		}
	}
}
