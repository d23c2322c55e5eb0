/*
 * Holds static lookups between sort-type enums and the player's stored sort-order setting, plus an
 * instance method that returns a sorted copy of a mitama list. ExecuteSort records the requested
 * direction in isOrderAscending and then passes one of the SortBy comparators to List.Sort. Every
 * comparator reads that field. Most comparators break ties by falling through a chain:
 * SortByMitamaType, then SortByMitamaID, then SortByObtain, which returns 0 on a full tie. The
 * four lookup methods each build their table on every call. Unmapped input logs an error and
 * returns a fixed fallback rather than failing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MitamaListSort : MonoBehaviour
{
	/// <summary>
	/// Shared by all comparators and set only by ExecuteSort, so it must be assigned before Sort is
	/// called.
	/// </summary>
	private bool isOrderAscending = true;
	
	/// <summary>
	/// Maps a UI sort type to the stored sort id. NAME, UNIQ_ID and any other type missing from the
	/// table log an error and fall back to MS_OBTAIN.
	/// </summary>
	public static MitamaSort GetMitamaSort(MitamaSortType type)
	{
		MitamaSort result = MitamaSort.INVALID_MITAMA_SORT;
		
		// The table is rebuilt on every call. Any mapping added here also needs its reverse added
		// in GetMitamaSortType, or a round trip will hit the fallback.
		Dictionary<MitamaSortType, MitamaSort> dic
		= new Dictionary<MitamaSortType, MitamaSort>
		{
			{ MitamaSortType.START,		MitamaSort.MS_START },
			{ MitamaSortType.OBTAIN, MitamaSort.MS_OBTAIN },
			{ MitamaSortType.COMPOSITE, MitamaSort.MS_COMPOSITION },
			{ MitamaSortType.HITPOINT, MitamaSort.MS_STAMINA },
			{ MitamaSortType.ATTACK, MitamaSort.MS_ATTACK },
			{ MitamaSortType.SPEED, MitamaSort.MS_SPEED },
			{ MitamaSortType.LEVEL, MitamaSort.MS_LEVEL },
			{ MitamaSortType.COST, MitamaSort.MS_COST },
			{ MitamaSortType.RARITY, MitamaSort.MS_RARITY },
			{ MitamaSortType.ATTRIBUTE,	MitamaSort.MS_ATTRIBUTE },
			{ MitamaSortType.MATERIAL, MitamaSort.MS_COLLABO },
			{ MitamaSortType.EVOLUTION, MitamaSort.MS_EVOLUTION },
			{ MitamaSortType.ERA, MitamaSort.MS_DIVISION }
		};
		
		// The ContainsKey check keeps an unmapped key from throwing KeyNotFoundException and
		// routes it to the logged fallback instead.
		if (dic.ContainsKey(type))
		{
			result = dic[type];
		}
		else
		{
			//テーブル未定義
			Debug.LogError(string.Format("Could not find type::{0} in MitamaSort !", type));
			result = MitamaSort.MS_OBTAIN;
		}
		
		return result;
	}
	
	/// <summary>
	/// Inverse of GetMitamaSort. Unknown ids log an error and fall back to OBTAIN, so callers never
	/// receive INVALID.
	/// </summary>
	public static MitamaSortType GetMitamaSortType(MitamaSort type)
	{
		MitamaSortType result = MitamaSortType.INVALID;
		
		Dictionary<MitamaSort, MitamaSortType> dic
		= new Dictionary<MitamaSort, MitamaSortType>
		{
			{ MitamaSort.MS_START, MitamaSortType.START },
			{ MitamaSort.MS_OBTAIN, MitamaSortType.OBTAIN },
			{ MitamaSort.MS_COMPOSITION, MitamaSortType.COMPOSITE },
			{ MitamaSort.MS_STAMINA, MitamaSortType.HITPOINT },
			{ MitamaSort.MS_ATTACK, MitamaSortType.ATTACK },
			{ MitamaSort.MS_SPEED, MitamaSortType.SPEED },
			{ MitamaSort.MS_LEVEL, MitamaSortType.LEVEL },
			{ MitamaSort.MS_COST, MitamaSortType.COST },
			{ MitamaSort.MS_RARITY, MitamaSortType.RARITY },
			{ MitamaSort.MS_ATTRIBUTE, MitamaSortType.ATTRIBUTE },
			{ MitamaSort.MS_COLLABO, MitamaSortType.MATERIAL },
			{ MitamaSort.MS_EVOLUTION, MitamaSortType.EVOLUTION },
			{ MitamaSort.MS_DIVISION, MitamaSortType.ERA }
		};
		
		if (dic.ContainsKey(type))
		{
			result = dic[type];
		}
		else
		{
			//テーブル未定義
			Debug.LogError(string.Format("Could not find type::{0} in MitamaSortType !",type));
			result =  MitamaSortType.OBTAIN;
		}
		
		return result;
	}
	
	/// <summary>
	/// Dictionary screens support only four sort types: NAME, RARITY, ATTRIBUTE and ERA. Any other
	/// type logs an error and yields DS_START.
	/// </summary>
	public static DictionarySort GetDictionarySort(MitamaSortType type)
	{
		DictionarySort result = DictionarySort.INVALID_DICTIONARY_SORT;
		
		Dictionary<MitamaSortType, DictionarySort> dic
		= new Dictionary<MitamaSortType, DictionarySort>
		{
			{ MitamaSortType.NAME,		DictionarySort.DS_START },
			{ MitamaSortType.RARITY, DictionarySort.DS_RARITY },
			{ MitamaSortType.ATTRIBUTE,	DictionarySort.DS_ATTRIBUTE },
			{ MitamaSortType.ERA, DictionarySort.DS_DIVISION }
		};
		
		if (dic.ContainsKey(type))
		{
			result = dic[type];
		}
		else
		{
			//テーブル未定義
			Debug.LogError(string.Format("Could not find type::{0} in DictionarySort !", type));
			result = DictionarySort.DS_START;
		}
		
		return result;
	}
	
	/// <summary>
	/// Inverse of GetDictionarySort. Unknown ids log an error and fall back to NAME, which the
	/// table also maps from DS_START.
	/// </summary>
	public static MitamaSortType GetDictionarySortType(DictionarySort type)
	{
		MitamaSortType result = MitamaSortType.INVALID;
		
		Dictionary<DictionarySort, MitamaSortType> dic
		= new Dictionary<DictionarySort, MitamaSortType>
		{
			{ DictionarySort.DS_START, MitamaSortType.NAME },
			{ DictionarySort.DS_RARITY, MitamaSortType.RARITY },
			{ DictionarySort.DS_ATTRIBUTE, MitamaSortType.ATTRIBUTE },
			{ DictionarySort.DS_DIVISION, MitamaSortType.ERA }
		};
		
		if (dic.ContainsKey(type))
		{
			result = dic[type];
		}
		else
		{
			//テーブル未定義
			Debug.LogError(string.Format("Could not find type::{0} in DictionarySort !", type));
			result = MitamaSortType.NAME;
		}
		
		return result;
	}
	
	/// <summary>
	/// Turns the stored list-order flag into the enum by casting: true becomes the member with
	/// value 1, false the member with value 0.
	/// </summary>
	public static MitamaSortOrder GetMitamaListSortOrder()
	{
		MitamaSortOrder result = (MitamaSortOrder)(VConfigData.IsMitamaOrder() ? 1 : 0);

		return result;
	}
	
	/// <summary>
	/// Same cast as GetMitamaListSortOrder, but it reads the dictionary screen's own flag.
	/// </summary>
	public static MitamaSortOrder GetDictionaryMitamaListSortOrder()
	{
		MitamaSortOrder result = (MitamaSortOrder)(VConfigData.IsDictionaryOrder() ? 1 : 0);

		return result;
	}
	
	/// <summary>
	/// Returns true only for DESCENDING; every other order value yields false.
	/// </summary>
	public static bool IsSortOrder(MitamaSortOrder order)
	{
		return (order == MitamaSortOrder.DESCENDING);
	}
	
	/// <summary>
	/// Returns a new list and leaves the order of src untouched. The elements are the same
	/// references. A sortType with no case, INVALID for example, returns an unsorted copy.
	/// </summary>
	public List<PlayerMitama> ExecuteSort(List<PlayerMitama> src, MitamaSortType sortType, MitamaSortOrder order = MitamaSortOrder.DESCENDING)
	{
		// Only START counts as ascending, so DESCENDING and any other order value sort descending.
		// That includes the default argument.
		isOrderAscending = (order == MitamaSortOrder.START) ? true : false;
		// Sorting a copy lets callers keep their original ordering. List.Sort is not stable, so
		// pairs the comparator calls equal may swap places.
		List<PlayerMitama> dst = new List<PlayerMitama>(src);
		
		switch(sortType)
		{
			case MitamaSortType.START:			dst.Sort(SortByFavorite);		break;
			case MitamaSortType.OBTAIN:			dst.Sort(SortByObtain);			break;
			case MitamaSortType.COMPOSITE:		dst.Sort(SortByCompsite);		break;
			case MitamaSortType.HITPOINT:		dst.Sort(SortByHitpoint);		break;
			case MitamaSortType.ATTACK:			dst.Sort(SortByAttack);			break;
			case MitamaSortType.SPEED:			dst.Sort(SortBySpeed);			break;
			case MitamaSortType.LEVEL:			dst.Sort(SortByLevel);			break;
			case MitamaSortType.COST:			dst.Sort(SortByCost);			break;
			case MitamaSortType.MATERIAL:		dst.Sort(SortByMaterial);		break;
			case MitamaSortType.NAME:			dst.Sort(SortByName);			break;
			case MitamaSortType.RARITY:			dst.Sort(SortByRarity);			break;
			case MitamaSortType.ATTRIBUTE:		dst.Sort(SortByAttribute);		break;
			case MitamaSortType.EVOLUTION:		dst.Sort(SortByEvolution);		break;
			case MitamaSortType.ERA:			dst.Sort(SortByEra);			break;
			case MitamaSortType.UNIQ_ID:		dst.Sort(SortByUniqID);			break;
			default: break;
		}
		
		return dst;
	}
	
	/// <summary>
	/// Tie-breaker with a partly fixed direction that ignores isOrderAscending. It orders by mitama
	/// type with lower values first, then by rarity with higher first, then by attribute with
	/// higher first. Only the final SortByMitamaID step honours the requested direction.
	/// </summary>
	private int SortByMitamaType(PlayerMitama lhs, PlayerMitama rhs)
	{
		int result = 0;
		int lhsType = (int)lhs.GetMitamaType();
		int rhsType = (int)rhs.GetMitamaType();
		
		if(lhsType < rhsType)
		{
			result = -1;
		}
		else if(lhsType > rhsType)
		{
			result = 1;
		}
		else if( (int)lhs.GetRarity() > (int)rhs.GetRarity() )
		{
			result = -1;
		}
		else if( (int)lhs.GetRarity() < (int)rhs.GetRarity() )
		{
			result = 1;
		}
		else if( (int)lhs.GetAttribute() > (int)rhs.GetAttribute() )
		{
			result = -1;
		}
		else if( (int)lhs.GetAttribute() < (int)rhs.GetAttribute() )
		{
			result = 1;
		}
		else 
		{
			// Type, rarity and attribute all match, so the comparison passes to the ID, then to
			// the obtain-time chain.
			result = SortByMitamaID(lhs, rhs);
		}
		
		return result;
	}

	/// <summary>
	/// Compares favourite flags as 1 or 0. When descending, favourites come first. When ascending
	/// they go last, because 1 &gt; 0 returns 1.
	/// </summary>
	private int SortByFavorite(PlayerMitama lhs, PlayerMitama rhs)
	{
		int result = 0;
		int lhsFavorite = lhs.GetFavoriteF() ? 1 : 0;
		int rhsFavorite = rhs.GetFavoriteF() ? 1 : 0;
		
		if(lhsFavorite > rhsFavorite)
		{
			// In every comparator, lhs > rhs returns 1 when ascending, which places lhs after rhs.
			// Example: levels 5 and 3 ascending give 1, so 3 is listed first. Descending gives -1,
			// so 5 is listed first.
			result = isOrderAscending ? 1 : -1;
		}
		else if(lhsFavorite < rhsFavorite)
		{
			result = isOrderAscending ? -1 : 1;
		}
		else 
		{
			result = SortByMitamaType(lhs,rhs);
		}
		
		return result;
	}
	
	/// <summary>
	/// End of every tie-break chain. It compares GetTime values, and a full tie returns 0 in either
	/// direction.
	/// </summary>
	private int SortByObtain(PlayerMitama lhs, PlayerMitama rhs)
	{
		int result = 0;

		if(lhs.GetTime() > rhs.GetTime())
		{
			result = 1;
		}
		else if(lhs.GetTime() < rhs.GetTime())
		{
			result = -1;
		}
		// Computes the ascending result first, then negates it for descending. Negating 0 keeps it
		// 0.
		return (isOrderAscending) ? result : result * -1;
	}
	
	/// <summary>
	/// Sorts by GetCollaboCount, then falls back to the mitama-type chain.
	/// </summary>
	private int SortByCompsite(PlayerMitama lhs, PlayerMitama rhs)
	{
		int result = 0;
		
		if(lhs.GetCollaboCount() > rhs.GetCollaboCount())
		{
			result = isOrderAscending ? 1 : -1;
		}
		else if(lhs.GetCollaboCount() < rhs.GetCollaboCount())
		{
			result = isOrderAscending ? -1 : 1;
		}
		else 
		{
			result = SortByMitamaType(lhs,rhs);
		}
		
		return result;
	}

	/// <summary>
	/// Sorts by GetStamina, then falls back to the mitama-type chain.
	/// </summary>
	private int SortByHitpoint(PlayerMitama lhs, PlayerMitama rhs)
	{
		int result = 0;
		
		if(lhs.GetStamina() > rhs.GetStamina())
		{
			result = isOrderAscending ? 1 : -1;
		}
		else if(lhs.GetStamina() < rhs.GetStamina())
		{
			result = isOrderAscending ? -1 : 1;
		}
		else 
		{
			result = SortByMitamaType(lhs,rhs);
		}
		
		return result;
	}
	
	/// <summary>
	/// Sorts by GetAttack, then falls back to the mitama-type chain.
	/// </summary>
	private int SortByAttack(PlayerMitama lhs, PlayerMitama rhs)
	{
		int result = 0; 
		
		if(lhs.GetAttack() > rhs.GetAttack())
		{
			result = isOrderAscending ? 1 : -1;
		}
		else if(lhs.GetAttack() < rhs.GetAttack())
		{
			result = isOrderAscending ? -1 : 1;
		}
		else 
		{
			result = SortByMitamaType(lhs,rhs);
		}
		
		return result;
	}
	
	/// <summary>
	/// Unlike the other stat sorts, ties go through attack and then stamina, all in the requested
	/// direction. The comparison then goes straight to SortByMitamaID and skips the type, rarity
	/// and attribute ordering.
	/// </summary>
	private int SortBySpeed(PlayerMitama lhs, PlayerMitama rhs)
	{
		int result = 0;
		
		if(lhs.GetSpeed() > rhs.GetSpeed())
		{
			result = isOrderAscending ? 1 : -1;
		}
		else if(lhs.GetSpeed() < rhs.GetSpeed())
		{
			result = isOrderAscending ? -1 : 1;
		}
		else if(lhs.GetAttack() > rhs.GetAttack())
		{
			result = isOrderAscending ? 1 : -1;
		}
		else if(lhs.GetAttack() < rhs.GetAttack())
		{
			result = isOrderAscending ? -1 : 1;
		}
		else if(lhs.GetStamina() > rhs.GetStamina())
		{
			result = isOrderAscending ? 1 : -1;
		}
		else if(lhs.GetStamina() < rhs.GetStamina())
		{
			result = isOrderAscending ? -1 : 1;
		}
		else 
		{
			result = SortByMitamaID(lhs,rhs);
		}
		
		return result;
	}

	/// <summary>
	/// Compares the MitamaLevel property directly, then falls back to the mitama-type chain.
	/// </summary>
	private int SortByLevel(PlayerMitama lhs, PlayerMitama rhs)
	{
		int result = 0;
		
		if(lhs.MitamaLevel > rhs.MitamaLevel)
		{
			result = isOrderAscending ? 1 : -1;
		}
		else if(lhs.MitamaLevel < rhs.MitamaLevel)
		{
			result = isOrderAscending ? -1 : 1;
		}
		else 
		{
			result = SortByMitamaType(lhs,rhs);
		}
		
		return result;
	}

	/// <summary>
	/// Sorts by GetCost, then falls back to the mitama-type chain.
	/// </summary>
	private int SortByCost(PlayerMitama lhs, PlayerMitama rhs)
	{
		int result = 0;
		
		if(lhs.GetCost() > rhs.GetCost())
		{
			result = isOrderAscending ? 1 : -1;
		}
		else if(lhs.GetCost() < rhs.GetCost())
		{
			result = isOrderAscending ? -1 : 1;
		}
		else
		{
			result = SortByMitamaType(lhs,rhs);
		}
		
		return result;
	}
	
	/// <summary>
	/// SortByName also uses this as its tie-breaker, so a name tie is ordered by rarity in the same
	/// direction.
	/// </summary>
	private int SortByRarity(PlayerMitama lhs, PlayerMitama rhs)
	{
		int result = 0;
		
		if( (int)lhs.GetRarity() > (int)rhs.GetRarity() )
		{
			result = isOrderAscending ? 1 : -1;
		}
		else if( (int)lhs.GetRarity() < (int)rhs.GetRarity() )
		{
			result = isOrderAscending ? -1 : 1;
		}
		else 
		{
			result = SortByMitamaType(lhs,rhs);
		}

		return result;
	}

	/// <summary>
	/// Attribute ties fall through to SortByMitamaType, which checks attribute again with no effect
	/// and then moves on to ID and obtain time.
	/// </summary>
	private int SortByAttribute(PlayerMitama lhs, PlayerMitama rhs)
	{
		int result = 0;
		
		if( (int)lhs.GetAttribute() > (int)rhs.GetAttribute() )
		{
			result = isOrderAscending ? 1 : -1;
		}
		else if( (int)lhs.GetAttribute() < (int)rhs.GetAttribute() )
		{
			result = isOrderAscending ? -1 : 1;
		}
		else 
		{
			result = SortByMitamaType(lhs,rhs);
		}

		return result;
	}

	/// <summary>
	/// Groups MT_COLLABO mitama apart from all others. Within each group it orders by attribute,
	/// then rarity, then obtain time, all in the requested direction. No type or ID step is used.
	/// </summary>
	private int SortByMaterial(PlayerMitama lhs, PlayerMitama rhs)
	{
		int result = 0;
		// Turns the type test into 1 or 0 so the group compares like any numeric key. Example,
		// descending: a collabo (1) against a non-collabo (0) gives -1, so the collabo is listed
		// first.
		int lhsCollabo = (lhs.GetMitamaType() == MitamaType.MT_COLLABO) ? 1 : 0;
		int rhsCollabo = (rhs.GetMitamaType() == MitamaType.MT_COLLABO) ? 1 : 0;

		if(lhsCollabo > rhsCollabo)
		{
			result = isOrderAscending ? 1 : -1;
		}
		else if(lhsCollabo < rhsCollabo)
		{
			result = isOrderAscending ? -1 : 1;
		}
		else if( (int)lhs.GetAttribute() > (int)rhs.GetAttribute() )
		{
			result = isOrderAscending ? 1 : -1;
		}
		else if( (int)lhs.GetAttribute() < (int)rhs.GetAttribute() )
		{
			result = isOrderAscending ? -1 : 1;
		}
		else if( (int)lhs.GetRarity() > (int)rhs.GetRarity() )
		{
			result = isOrderAscending ? 1 : -1;
		}
		else if( (int)lhs.GetRarity() < (int)rhs.GetRarity() )
		{
			result = isOrderAscending ? -1 : 1;
		}
		else 
		{
			result = SortByObtain(lhs,rhs);
		}
		
		return result;
	}

	/// <summary>
	/// Compares GetRubi strings. string.Compare(string, string) is culture-sensitive and puts null
	/// before any non-null string.
	/// </summary>
	private int SortByName(PlayerMitama lhs, PlayerMitama rhs)
	{
      // Descending order is made by swapping the arguments instead of negating the result.
      int result = isOrderAscending ? string.Compare(lhs.GetRubi(),
                                                     rhs.GetRubi())
                                    : string.Compare(rhs.GetRubi(),
                                                     lhs.GetRubi());
      if (result == 0) {
        // Equal readings fall back to rarity, which in turn falls back to the mitama-type chain.
        result = SortByRarity(lhs, rhs);
      }
      return result;
	}

	/// <summary>
	/// Sorts by GetDivision, then falls back to the mitama-type chain.
	/// </summary>
	private int SortByEra(PlayerMitama lhs, PlayerMitama rhs)
	{
		int result = 0;
		
		if( (int)lhs.GetDivision() > (int)rhs.GetDivision() )
		{
			result = isOrderAscending ? 1 : -1;
		}
		else if( (int)lhs.GetDivision() < (int)rhs.GetDivision() )
		{
			result = isOrderAscending ? -1 : 1;
		}
		else 
		{
			result = SortByMitamaType(lhs, rhs);
		}

		return result;
	}

	/// <summary>
	/// Same scheme as SortByMaterial, but the group flag is MT_EVOLUTION: evolution mitama against
	/// all others.
	/// </summary>
	private int SortByEvolution(PlayerMitama lhs, PlayerMitama rhs)
	{
		int result = 0;
		int lhsEvolution = (lhs.GetMitamaType() == MitamaType.MT_EVOLUTION) ? 1 : 0;
		int rhsEvolution = (rhs.GetMitamaType() == MitamaType.MT_EVOLUTION) ? 1 : 0;

		if(lhsEvolution > rhsEvolution)
		{
			result = isOrderAscending ? 1 : -1;
		}
		else if(lhsEvolution < rhsEvolution)
		{
			result = isOrderAscending ? -1 : 1;
		}
		else if( (int)lhs.GetAttribute() > (int)rhs.GetAttribute() )
		{
			result = isOrderAscending ? 1 : -1;
		}
		else if( (int)lhs.GetAttribute() < (int)rhs.GetAttribute() )
		{
			result = isOrderAscending ? -1 : 1;
		}
		else if( (int)lhs.GetRarity() > (int)rhs.GetRarity() )
		{
			result = isOrderAscending ? 1 : -1;
		}
		else if( (int)lhs.GetRarity() < (int)rhs.GetRarity() )
		{
			result = isOrderAscending ? -1 : 1;
		}
		else 
		{
			result = SortByObtain(lhs, rhs);
		}
		
		return result;
	}
	
	/// <summary>
	/// Ties on MitamaUniqID go straight to SortByMitamaID. They skip the type, rarity and attribute
	/// ordering.
	/// </summary>
	private int SortByUniqID(PlayerMitama lhs, PlayerMitama rhs)
	{
		int result = 0;
		
		if(lhs.MitamaUniqID > rhs.MitamaUniqID)
		{
			result = isOrderAscending ? 1 : -1;
		}
		else if(lhs.MitamaUniqID < rhs.MitamaUniqID)
		{
			result = isOrderAscending ? -1 : 1;
		}
		else 
		{
			result = SortByMitamaID(lhs,rhs);
		}
		
		return result;
	}

	/// <summary>
	/// Orders by master MitamaID in the requested direction. Equal IDs, such as two copies of the
	/// same mitama, are ordered by obtain time.
	/// </summary>
	private int SortByMitamaID(PlayerMitama lhs, PlayerMitama rhs)
	{
		int result = 0;
		
		if(lhs.MitamaID > rhs.MitamaID)
		{
			result = isOrderAscending ? 1 : -1;
		}
		else if(lhs.MitamaID < rhs.MitamaID)
		{
			result = isOrderAscending ? -1 : 1;
		}
		else 
		{
			result = SortByObtain(lhs,rhs);
		}
		
		return result;
	}

}
