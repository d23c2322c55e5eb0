/*
 * Sorts a copy of a friend list by one of several keys and returns that copy. ExecFriendListSort
 * picks a comparison for the given FriendSort. Most keys use a single ascending comparison and
 * reverse the result when order is true, while the favorite and registration keys have separate
 * ascending and descending comparisons. Most comparisons fall back to the player ID when their key
 * ties. The stamina and attack comparisons add a passive value from MitamaUtil, and cost, rarity,
 * attribute and division come from the table returned by DataManager.GetArrayMitama.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendListSort : MonoBehaviour
{
    /// <summary>
    /// Holds the copy made by the latest call. Each call replaces it, so a list returned earlier is
    /// not reordered by later calls.
    /// </summary>
    private List<VFriend> friendLlist;

    /// <summary>
    /// order true means reversed (descending) for most keys. A sortType with no case, such as
    /// INVALID_FRIEND_SORT, returns an unsorted copy in the input order.
    /// </summary>
    public List<VFriend> ExecFriendListSort(List<VFriend> _friendLlist, FriendSort sortType, bool order)
    {
        // Copying leaves the caller's list in its original order.
        friendLlist = new List<VFriend>(_friendLlist);
        switch (sortType)
        {
            case FriendSort.FS_START:
                if (order)
                {
                    // Favorite has its own descending comparison instead of Reverse, because the
                    // friend and favorite groupings are mirrored too.
                    friendLlist.Sort(DescendSortByFavorite);
                }
                else
                {
                    friendLlist.Sort(AscendSortByFavorite);
                }
                break;
            case FriendSort.FS_PLAYTIME:
                // SortByLastPlayTime already puts larger play times first, so order false gives
                // largest first and true reverses to smallest first.
                friendLlist.Sort(SortByLastPlayTime);
                if (order)
                {
                    // Reverse also flips the player-ID tie-break, so with order true equal keys
                    // end up in descending player ID.
                    friendLlist.Reverse();
                }
                break;
            case FriendSort.FS_ENTRY:
                if (order)
                {
                    friendLlist.Sort(DescendSortByRegister);
                }
                else
                {
                    friendLlist.Sort(AscendSortByRegister);
                }
                break;
            case FriendSort.FS_STAMINA:
                friendLlist.Sort(SortByHitPoint);
                if (order)
                {
                    friendLlist.Reverse();
                }
                break;
            case FriendSort.FS_ATTACK:
                friendLlist.Sort(SortByAttack);
                if (order)
                {
                    friendLlist.Reverse();
                }
                break;
            case FriendSort.FS_SPEED:
                friendLlist.Sort(SortBySpeed);
                if (order)
                {
                    friendLlist.Reverse();
                }
                break;
            case FriendSort.FS_LEVEL:
                friendLlist.Sort(SortByMitamaLevel);
                if (order)
                {
                    friendLlist.Reverse();
                }
                break;
            case FriendSort.FS_COST:
                friendLlist.Sort(SortByCost);
                if (order)
                {
                    friendLlist.Reverse();
                }
                break;
            case FriendSort.FS_RARITY:
                friendLlist.Sort(SortByRarelity);
                if (order)
                {
                    friendLlist.Reverse();
                }
                break;
            case FriendSort.FS_ATTRIBUTE:
                friendLlist.Sort(SortByAttribute);
                if (order)
                {
                    friendLlist.Reverse();
                }
                break;
            case FriendSort.FS_RANK:
                friendLlist.Sort(SortByPlayerLevel);
                if (order)
                {
                    friendLlist.Reverse();
                }
                break;
            case FriendSort.FS_DIVISION:
                friendLlist.Sort(SortByDivision);
                if (order)
                {
                    friendLlist.Reverse();
                }
                break;
        }
        return friendLlist;
    }

    /// <summary>
    /// Compares stamina plus the PST_TYPE_02 passive value for the friend's mitama at its awake
    /// count. For example, stamina 100 plus passive 20 gives 120, which sorts after a friend with
    /// 115; equal totals go to player ID.
    /// </summary>
    private int SortByHitPoint(VFriend a, VFriend b)
    {
        int friendAwakeCount = a.GetFriendAwakeCount();
        int friendAwakeCount2 = b.GetFriendAwakeCount();
        int passiveParam = MitamaUtil.GetPassiveParam(a.GetFriendMitamaID(), friendAwakeCount, PassiveSkillType.PST_TYPE_02);
        int passiveParam2 = MitamaUtil.GetPassiveParam(b.GetFriendMitamaID(), friendAwakeCount2, PassiveSkillType.PST_TYPE_02);
        int num = (int)(passiveParam + a.GetFriendStamina());
        int num2 = (int)(passiveParam2 + b.GetFriendStamina());
        if (num > num2)
        {
            return 1;
        }
        if (num < num2)
        {
            return -1;
        }
        return SortByPlayerID(a, b);
    }

    /// <summary>
    /// Same as SortByHitPoint, but uses attack with the PST_TYPE_01 passive value.
    /// </summary>
    private int SortByAttack(VFriend a, VFriend b)
    {
        int friendAwakeCount = a.GetFriendAwakeCount();
        int friendAwakeCount2 = b.GetFriendAwakeCount();
        int passiveParam = MitamaUtil.GetPassiveParam(a.GetFriendMitamaID(), friendAwakeCount, PassiveSkillType.PST_TYPE_01);
        int passiveParam2 = MitamaUtil.GetPassiveParam(b.GetFriendMitamaID(), friendAwakeCount2, PassiveSkillType.PST_TYPE_01);
        int num = (int)(passiveParam + a.GetFriendAttack());
        int num2 = (int)(passiveParam2 + b.GetFriendAttack());
        if (num > num2)
        {
            return 1;
        }
        if (num < num2)
        {
            return -1;
        }
        return SortByPlayerID(a, b);
    }

    /// <summary>
    /// Speed ties fall back to SortByAttack, so the attack-plus-passive total decides next, then
    /// player ID.
    /// </summary>
    private int SortBySpeed(VFriend a, VFriend b)
    {
        if (a.GetFriendSpeed() > b.GetFriendSpeed())
        {
            return 1;
        }
        if (a.GetFriendSpeed() < b.GetFriendSpeed())
        {
            return -1;
        }
        return SortByAttack(a, b);
    }

    /// <summary>
    /// Cost is looked up from the mitama table by each friend's mitama ID rather than read from the
    /// friend itself.
    /// </summary>
    private int SortByCost(VFriend a, VFriend b)
    {
        FArrayMitamaData arrayMitama = DataManager.GetArrayMitama();
        int friendMitamaID = a.GetFriendMitamaID();
        int friendMitamaID2 = b.GetFriendMitamaID();
        int cost = arrayMitama.GetCost(friendMitamaID);
        int cost2 = arrayMitama.GetCost(friendMitamaID2);
        if (cost > cost2)
        {
            return 1;
        }
        if (cost < cost2)
        {
            return -1;
        }
        return SortByPlayerID(a, b);
    }

    private int SortByMitamaLevel(VFriend a, VFriend b)
    {
        if (a.GetFriendMitamaLevel() > b.GetFriendMitamaLevel())
        {
            return 1;
        }
        if (a.GetFriendMitamaLevel() < b.GetFriendMitamaLevel())
        {
            return -1;
        }
        return SortByPlayerID(a, b);
    }

    private int SortByPlayerLevel(VFriend a, VFriend b)
    {
        if (a.GetFriendLevel() > b.GetFriendLevel())
        {
            return 1;
        }
        if (a.GetFriendLevel() < b.GetFriendLevel())
        {
            return -1;
        }
        return SortByPlayerID(a, b);
    }

    /// <summary>
    /// Rarity values are compared as their int values.
    /// </summary>
    private int SortByRarelity(VFriend a, VFriend b)
    {
        FArrayMitamaData arrayMitama = DataManager.GetArrayMitama();
        int num = (int)arrayMitama.GetRarity(a.GetFriendMitamaID());
        int num2 = (int)arrayMitama.GetRarity(b.GetFriendMitamaID());
        if (num > num2)
        {
            return 1;
        }
        if (num < num2)
        {
            return -1;
        }
        return SortByPlayerID(a, b);
    }

    /// <summary>
    /// Attribute values are compared as their int values, so the order follows the enum's
    /// numbering.
    /// </summary>
    private int SortByAttribute(VFriend a, VFriend b)
    {
        FArrayMitamaData arrayMitama = DataManager.GetArrayMitama();
        int num = (int)arrayMitama.GetAttribute(a.GetFriendMitamaID());
        int num2 = (int)arrayMitama.GetAttribute(b.GetFriendMitamaID());
        if (num > num2)
        {
            return 1;
        }
        if (num < num2)
        {
            return -1;
        }
        return SortByPlayerID(a, b);
    }

    /// <summary>
    /// Friends (GetFriendF true) come before non-friends. Among friends, the earlier GetTime comes
    /// first, and equal times return 0 with no player-ID tie-break; two non-friends compare by
    /// player ID.
    /// </summary>
    private int AscendSortByRegister(VFriend a, VFriend b)
    {
        if (a.GetFriendF() && b.GetFriendF())
        {
            if (a.GetTime() > b.GetTime())
            {
                return 1;
            }
            if (a.GetTime() < b.GetTime())
            {
                return -1;
            }
            return 0;
        }
        if (a.GetFriendF() && !b.GetFriendF())
        {
            return -1;
        }
        if (!a.GetFriendF() && b.GetFriendF())
        {
            return 1;
        }
        return SortByPlayerID(a, b);
    }

    /// <summary>
    /// Same grouping as the ascending version, with friends still first; only the time comparison
    /// flips, so later times come first.
    /// </summary>
    private int DescendSortByRegister(VFriend a, VFriend b)
    {
        if (a.GetFriendF() && b.GetFriendF())
        {
            if (a.GetTime() < b.GetTime())
            {
                return 1;
            }
            if (a.GetTime() > b.GetTime())
            {
                return -1;
            }
            return 0;
        }
        if (a.GetFriendF() && !b.GetFriendF())
        {
            return -1;
        }
        if (!a.GetFriendF() && b.GetFriendF())
        {
            return 1;
        }
        return SortByPlayerID(a, b);
    }

    /// <summary>
    /// Inverted comparison: a larger play time returns -1 and sorts earlier.
    /// </summary>
    private int SortByLastPlayTime(VFriend a, VFriend b)
    {
        if (a.GetFriendPlayTime() < b.GetFriendPlayTime())
        {
            return 1;
        }
        if (a.GetFriendPlayTime() > b.GetFriendPlayTime())
        {
            return -1;
        }
        return SortByPlayerID(a, b);
    }

    /// <summary>
    /// Unlike the register comparisons, this puts non-friends first. Among friends, non-favorites
    /// come before favorites, then AscendSortByRegister orders by time.
    /// </summary>
    private int AscendSortByFavorite(VFriend a, VFriend b)
    {
        if (a.GetFriendF() && b.GetFriendF())
        {
            if (a.GetFavoriteF() && !b.GetFavoriteF())
            {
                return 1;
            }
            if (!a.GetFavoriteF() && b.GetFavoriteF())
            {
                return -1;
            }
            return AscendSortByRegister(a, b);
        }
        if (a.GetFriendF() && !b.GetFriendF())
        {
            return 1;
        }
        if (!a.GetFriendF() && b.GetFriendF())
        {
            return -1;
        }
        return SortByPlayerID(a, b);
    }

    /// <summary>
    /// Mirror of AscendSortByFavorite: friends first, favorites first among them, then
    /// DescendSortByRegister puts later times first.
    /// </summary>
    private int DescendSortByFavorite(VFriend a, VFriend b)
    {
        if (a.GetFriendF() && b.GetFriendF())
        {
            if (a.GetFavoriteF() && !b.GetFavoriteF())
            {
                return -1;
            }
            if (!a.GetFavoriteF() && b.GetFavoriteF())
            {
                return 1;
            }
            return DescendSortByRegister(a, b);
        }
        if (a.GetFriendF() && !b.GetFriendF())
        {
            return -1;
        }
        if (!a.GetFriendF() && b.GetFriendF())
        {
            return 1;
        }
        return SortByPlayerID(a, b);
    }

    /// <summary>
    /// Final tie-break used by most comparisons; returns 0 only when both IDs are equal.
    /// </summary>
    private int SortByPlayerID(VFriend a, VFriend b)
    {
        if (a.GetFriendPlayerID() > b.GetFriendPlayerID())
        {
            return 1;
        }
        if (a.GetFriendPlayerID() < b.GetFriendPlayerID())
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Compares Division enum values by their underlying number; equal divisions go to player ID.
    /// </summary>
    private int SortByDivision(VFriend a, VFriend b)
    {
        Division division = DataManager.GetArrayMitama().GetDivision(a.GetFriendMitamaID());
        Division division2 = DataManager.GetArrayMitama().GetDivision(b.GetFriendMitamaID());
        if (division > division2)
        {
            return 1;
        }
        if (division < division2)
        {
            return -1;
        }
        return SortByPlayerID(a, b);
    }
}
