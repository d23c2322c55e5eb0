/// <summary>
/// One passive skill of a unit, copied from the passive skill table when the unit is set up
/// (UnitPlayer). skillType indexes PassiveSkillManager's table and target is a PassiveTarget.
/// </summary>
public class PassiveSkill
{
	public int			skillID;			// スキルID
	public int			skillType;			// 効果種類（PassiveSkillType）
	public int			target;				// 対象（PassiveTarget）
	public bool			isRepetationF;		// 同じ種類を重ねて発動できるか
	public int			param1;				// 効果値
	public int			param2;
	public int			param3;
	public int			param4;
	public int			param5;
	public int			param6;
	public int			param7;
	public int			param8;
	public UnitPlayer	player;				// 持ち主
}
