/*
 * Holds one status effect on a battle unit: its type, remaining turns, attribute, two numeric
 * parameters, player and skill id. A static table, filled by the static constructor before any
 * member runs, sorts each type into a classify group, and every comparison and classify lookup
 * reads that table.
 */
using System.Collections.Generic;
using System;

public class BattleStatus
{
  static Dictionary<Type, Classify> typeClassify;
  public enum Classify
  {
    /// <summary>
    /// START and ATK_UP share the value 0, so the first group answers to either name; INVALID is
    /// -1, below that range.
    /// </summary>
    START = 0,
    ATK_UP = 0,
    DEF_UP,
    SPECIAL,
    BAD,
    MAX_CLASSIFY,
    INVALID = -1,
  }

  public enum Type
  {
    /// <summary>
    /// START is another name for ATTR_ATK_UP at 0. MAX_STATUS_TYPE and INVALID are not keys in
    /// typeClassify.
    /// </summary>
    START = 0,
    ATTR_ATK_UP = 0,
    ALL_ATK_UP,
    ATTR_DEF_UP,
    ALL_DEF_UP,
    ATTR_INVALID,
    ALL_INVALID,
    PANIC,
    CONT_ACTION,
    WHOLY_ATK,
    WEAK_POINT,
    PARALYZE,
    REGENE,
    COUNTER,
    STAND,
    SUPPORT_ATK,
    UNCONSCIOUS,
    FREEZE,
    BURN,
    POISON,
    SLEEP,
    BROKEN_ARMOR,
    SEAL_SKILL,
    DEFENSIVE,
    DELAY,
    JAPANESE_SPIRIT,
    MAX_STATUS_TYPE,
    INVALID = -1,
  }

  public Type statusType;
  public int _validTurn;
  public Attribute attribute;

  public float parameter1;
  public float parameter2;

  public UnitPlayer unitPlayer;
  public int skillId;

  public int validTurn
  {
    get { return _validTurn; }
    set { _validTurn = value; }
  }

  public BattleStatus(Type type, int turn, Attribute attr, float param1, float param2, UnitPlayer player, int id = 0)
  {
    statusType = type;
    validTurn = turn;
    attribute = attr;
    parameter1 = param1;
    parameter2 = param2;
    unitPlayer = player;
    skillId = id;
  }

  /// <summary>
  /// Copies each field one by one, so later changing the copy's turn count leaves the source
  /// unchanged.
  /// </summary>
  public BattleStatus(BattleStatus bs)
  {
    statusType = bs.statusType;
    validTurn = bs.validTurn;
    attribute = bs.attribute;
    parameter1 = bs.parameter1;
    parameter2 = bs.parameter2;
    unitPlayer = bs.unitPlayer;
    skillId = bs.skillId;
  }

  static BattleStatus()
  {
    // Keys run from 0 through JAPANESE_SPIRIT. Because Type.START is ATTR_ATK_UP and
    // Classify.START is ATK_UP, both attack-up types land in the attack-up group.
    typeClassify = new Dictionary<BattleStatus.Type, Classify>()
    {
        {Type.START,Classify.START},
        {Type.ALL_ATK_UP,Classify.START},
        {Type.ATTR_DEF_UP,Classify.DEF_UP},
        {Type.ALL_DEF_UP,Classify.DEF_UP},
        {Type.ATTR_INVALID,Classify.DEF_UP},
        {Type.ALL_INVALID,Classify.DEF_UP},
        {Type.PANIC,Classify.SPECIAL},
        {Type.CONT_ACTION,Classify.SPECIAL},
        {Type.WHOLY_ATK,Classify.SPECIAL},
        {Type.WEAK_POINT,Classify.BAD},
        {Type.PARALYZE,Classify.BAD},
        {Type.REGENE,Classify.SPECIAL},
        {Type.COUNTER,Classify.SPECIAL},
        {Type.STAND,Classify.SPECIAL},
        {Type.SUPPORT_ATK,Classify.SPECIAL},
        {Type.UNCONSCIOUS,Classify.BAD},
        {Type.FREEZE,Classify.BAD},
        {Type.BURN,Classify.BAD},
        {Type.POISON,Classify.BAD},
        {Type.SLEEP,Classify.BAD},
        {Type.BROKEN_ARMOR,Classify.BAD},
        {Type.SEAL_SKILL,Classify.BAD},
        {Type.DEFENSIVE,Classify.SPECIAL},
        {Type.DELAY,Classify.BAD},
        {Type.JAPANESE_SPIRIT,Classify.SPECIAL},
    };
  }

  /// <summary>
  /// Throws KeyNotFoundException when either type is MAX_STATUS_TYPE or INVALID. Example: BURN and
  /// POISON both map to BAD, so the result is true.
  /// </summary>
  public static bool IsSameClassify(Type lhs, Type rhs)
  {
    Classify l = typeClassify[lhs];
    Classify r = typeClassify[rhs];

    return (l == r);
  }

  public static bool IsSameClassify(BattleStatus lhs, BattleStatus rhs)
  {
    Classify l = typeClassify[lhs.statusType];
    Classify r = typeClassify[rhs.statusType];

    return (l == r);
  }

  public static Classify GetStatusClassify(BattleStatus sts)
  {
    return typeClassify[sts.statusType];
  }

  public Classify GetStatusClassify()
  {
    return typeClassify[statusType];
  }

  /// <summary>
  /// Returns the first status whose type matches, or null when the list is null or holds none;
  /// later duplicates are never reached.
  /// </summary>
  public static BattleStatus GetSameStatus(List<BattleStatus> status, Type type)
  {
    BattleStatus sameStatus = null;
    if (status != null)
    {
      sameStatus = status.Find((st) => { return st.statusType == type; });
    }

    return sameStatus;
  }
}
