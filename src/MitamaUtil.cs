/*
 * Provides static helpers for mitama records. They map rarity, attribute, division and type values
 * to sprite names, asset file names and localized strings, and they answer questions about owned
 * mitama such as cost, level, deck membership, passive skills and evolution materials. Owned
 * records are found by linear search of the list from DataManager.GetVMitama(), and per-ID master
 * values come from DataManager.GetArrayMitama(). The class keeps no state and fetches both on
 * every call. Deck checks build a four-slot array per deck index with GetDeckMitama, pass it to
 * the cost summers and compare the total with the player's CostLimit. ID and UID 0 mean "none":
 * lookups return 0 or null for unknown values, and the cost and validity checks skip them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// みたま用ユーティリティクラス
/// </summary>
public class MitamaUtil
{
	//--- Const variable -------------------------------------------------------
	/// <summary>
	/// 取得所持みたま表示最大数
	/// </summary>
	public const int MaxPossessDispNum = 99;

	/// <summary> レアリティアイコンの種類  </summary>
	public enum RarityIcon
	{
		/// <summary>
		/// START and NORMAL share value 0, so a switch can name only one of them. SILVER is 1 and
		/// the later members count up from it, giving GOLD 2, RAINBOW 3, RAINBOW_SP 4 and
		/// MAX_RARITY_ICON 5, which is the number of icon kinds.
		/// </summary>
		START = 0,
		NORMAL = START,
		SILVER = 1,
		GOLD,
		RAINBOW,
		RAINBOW_SP,
		MAX_RARITY_ICON
	}//RarityIcon

	/// <summary> みたま小アイコンのウイディス </summary>
	public const int MitamaS_Width = 94;
	/// <summary> みたま小アイコンの高さ </summary>
	public const int MitamaS_Height = 94;
	/// <summary>
	/// Width and height of the attribute frame, each 10 larger than the matching small-icon
	/// constant.
	/// </summary>
	public const int MitamaAttrFrame_Width = 104;
	public const int MitamaAttrFrame_Height = 104;

	/// <summary>
	/// レアリティアイコンの種類を取得
	/// </summary>
	/// <param name="rarity"></param>
	/// <returns></returns>
	public static RarityIcon GetRarityIcon (Rarity rarity)
	{
		RarityIcon ret = RarityIcon.START;

		// Seven rarities fold into five icons: the lowest two share START, and RARITY_5 and
		// RARITY_6 share RAINBOW. An unlisted rarity is logged and falls back to START instead of
		// throwing, so callers still get an icon.
		switch( rarity ){
		case Rarity.RARITY_START:
		case Rarity.RARITY_2:
			ret = RarityIcon.START;
			break;
		case Rarity.RARITY_3:
			ret = RarityIcon.SILVER;
			break;
		case Rarity.RARITY_4:
			ret = RarityIcon.GOLD;
			break;
		case Rarity.RARITY_5:
		case Rarity.RARITY_6:
			ret = RarityIcon.RAINBOW;
			break;
		case Rarity.RARITY_7:
			ret = RarityIcon.RAINBOW_SP;
			break;
		default:
			Debug.LogError( string.Format( "Unknow rarity type :: {0} !!", rarity ) );
			ret = RarityIcon.START;
			break;
		}//switch

		return	ret;
	}//GetRarityIcon()


	/// <summary>
	/// レアリティアイコンのスプライト名を取得
	/// </summary>
	/// <returns>The rarity icon sprite name.</returns>
	/// <param name="rarity">Rarity.</param>
	public static string GetRarityIconSpriteName (Rarity rarity)
	{
		// Goes through GetRarityIcon so rarities that share an icon also share a sprite. For
		// example RARITY_6 maps to RAINBOW and then to com_mrk_icon_mitama_03.
		RarityIcon rarityIcon = GetRarityIcon (rarity);
		string spriteName = string.Empty;

		switch (rarityIcon) {
		// This case also covers NORMAL, since both names have the value 0.
		case RarityIcon.START: 
			spriteName = "com_mrk_icon_mitama_00";
			break;
		case RarityIcon.SILVER:
			spriteName = "com_mrk_icon_mitama_01";
			break;
		case RarityIcon.GOLD:
			spriteName = "com_mrk_icon_mitama_02";
			break;
		case RarityIcon.RAINBOW:
			spriteName = "com_mrk_icon_mitama_03";
			break;
		case RarityIcon.RAINBOW_SP:
			spriteName = "com_mrk_icon_mitama_04";
			break;
		default:
			Debug.LogError (string.Format ("Unknow rarity icon type :: {0} !!", rarityIcon));
			spriteName = "com_mrk_icon_mitama_00";
			break;
		}//switch
		return spriteName;
	}//GetRarityIconSpriteName()


	/// <summary>
	/// レアリティ表示用のスプライト名を取得
	/// </summary>
	/// <param name="mitamaID">レアリティ取得に使うみたまID</param>
	/// <returns>レアリティのスプライト名を返す</returns>
	public static string GetRarityMarkSpriteName( int mitamaID )
	{
		// Reads the rarity from master data by mitama ID and gives each rarity its own mark, with
		// the sprite suffix rising by one per rarity step. GetRarityIconSpriteName instead groups
		// rarities into five icons.
		FArrayMitamaData data = DataManager.GetArrayMitama();
		Rarity eRarity = data.GetRarity( mitamaID );
		string spriteName = string.Empty;

		switch( eRarity )
		{
		case Rarity.RARITY_START:	spriteName = "com_mrk_rarelity_00";	break;
		case Rarity.RARITY_2:		spriteName = "com_mrk_rarelity_01";	break;
		case Rarity.RARITY_3:		spriteName = "com_mrk_rarelity_02";	break;
		case Rarity.RARITY_4:		spriteName = "com_mrk_rarelity_03";	break;
		case Rarity.RARITY_5:		spriteName = "com_mrk_rarelity_04";	break;
		case Rarity.RARITY_6:		spriteName = "com_mrk_rarelity_05";	break;
		case Rarity.RARITY_7:		spriteName = "com_mrk_rarelity_06";	break;
		// An unknown rarity is logged and shown with the lowest mark.
		default:
			Debug.LogError( string.Format( "Unknow rarity type :: {0} !!", eRarity ) );
			spriteName = "com_mrk_rarelity_00";
			break;
		}//switch

		return	spriteName;
	}//GetRarityMarkSpriteName()

	/// <summary>
	/// みたまIDは有効か
	/// </summary>
	/// <param name="nMitamaID">みたまのいど</param>
	/// <returns>有効ならtrue</returns>
	public static bool IsValidMitamaID( int nMitamaID )
	{
		// Zero and negative IDs are invalid. 0 is also what ConvMitamaUIDToMitamaID and
		// GetEvolutionMitamaID return when there is nothing to report.
		return ( 0 < nMitamaID );
	}//IsValidMitamaID()

	/// <summary>
	/// みたまUIDは有効か
	/// </summary>
	/// <param name="ulMitamaUID">みたまUID</param>
	/// <returns>有効ならtrue</returns>
	public static bool IsValidMitamaUID( ulong ulMitamaUID )
	{
		// For an unsigned UID, 0 is the only invalid value. GetMitamaUIDs writes 0 for empty
		// slots, and this check rejects them.
		return ( 0 < ulMitamaUID );
	}//IsValidMitamaUID()

	/// <summary>
	/// レベルアップするか
	/// </summary>
	/// <param name="mitamaUID">ベースのみたまUID</param>
	/// <param name="matMitamaUIDs">素材のみたまUIDの配列</param>
	/// <returns>true:レベルアップする、false:しない</returns>
	public static bool IsLevelUp( ulong mitamaUID, ushort[] matMitamaUIDs )
	{
		// Expects the UID to resolve to an owned mitama, because GetNextLevelExp calls through the
		// returned record. Returns true when the experience gained from the materials reaches or
		// passes what the next level needs; equality counts as a level-up.
		VMitama Mitama = GetDataFromUID( mitamaUID );
		uint next		= GetNextLevelExp( Mitama );
		uint strength	= GetMitamaStrengthExp( Mitama, matMitamaUIDs );
		
		bool ret = ( next <= strength );

		return ret;
	}//IsLevelUp()

	/// <summary>
	/// みたまの発動可能なパッシブ数を取得
	/// </summary>
	/// <param name="mitamaUID">特性を得たいみたまのUID</param>
	/// <param name="matMitamaUIDs">覚醒素材にするみたまのUID</param>
	/// <returns>現在発動可能なパッシブ数</returns>
	public static int GetPassivePropNum( ulong mitamaUID, ushort[] matMitamaUIDs )
	{
		// The result is a percentage. Each passive slot not yet awakened allows up to 100, so the
		// sum is capped at (slots − awake count) × 100, never below 0. Example: 3 slots and awake
		// count 1 give a cap of 200; one same-ID material with awake count 1 adds (1+1)×100 = 200
		// plus its CalcAwakeRate, and the total is clamped to 200. An unknown base UID gives 0.
		int nNum = 0;

		FArrayMitamaData data = DataManager.GetArrayMitama();
		VMitama Mitama = GetDataFromUID( mitamaUID );

		if (Mitama != null)
		{
			int passiveNum = data.GetPassiveSkillNum( Mitama.MitamaID );
			int emptyNum = Mathf.Max( 0, passiveNum - Mitama.GetAwakeCount() );
			int nMax = emptyNum*100;
			// matMitamaUIDs must be non-null on this path. Each ushort entry is widened to ulong
			// for the self comparison below, and UIDs with no owned record are skipped.
			for( int ii=0; ii<matMitamaUIDs.Length; ++ii )
			{
				// 自分自身は素材として数えない
				if (mitamaUID == matMitamaUIDs [ii]) {
					continue;
				}

				VMitama MatMitama = GetDataFromUID(matMitamaUIDs[ii]);

				if( MatMitama != null )
				{
					// 同じIDの素材を使うと特性+100パーセント 
					if( Mitama.MitamaID == MatMitama.MitamaID )
					{
						// A same-ID material adds 100 for itself plus 100 for each awakening it
						// already carries, before the general rate below is added.
						nNum += ( MatMitama.GetAwakeCount()+1 )*100;
					}
					// Every found material, same-ID or not, adds its own rate for the base
					// mitama's character ID.
					nNum += MatMitama.CalcAwakeRate(Mitama.GetCharaID());
				}//if
			}//for

			// Clamping after the sum means many materials can never show more than the unawakened
			// slots allow.
			nNum = Mathf.Min(nNum, nMax);
		}

		return nNum;
	}//GetPassivePropNum()

	/// <summary>
	/// みたまの発動可能なパッシブ数を取得（表示用文字列形式で）
	/// </summary>
	/// <param name="mitamaUID">特性を得たいみたまのUID</param>
	/// <param name="matMitamaUIDs">覚醒素材にするみたまのUID</param>
	/// <returns>現在発動可能なパッシブ数＋％</returns>
	public static string GetPassiveProp( ulong mitamaUID, ushort[] matMitamaUIDs )
	{
		int nNum = GetPassivePropNum( mitamaUID, matMitamaUIDs );

		// Formats with a space before the sign, so 150 becomes "150 %".
		string str = string.Format( "{0} %", nNum );

		return	str;
	}//GetPassiveProp()

	/// <summary>
	/// みたまUIDをみたまIDに変換
	/// </summary>
	/// <param name="ulMitamaUID"></param>
	public static int ConvMitamaUIDToMitamaID( ulong ulMitamaUID )
	{
		// A UID with no owned record gives 0, which IsValidMitamaID treats as invalid.
		VMitama Mitama = GetDataFromUID(ulMitamaUID);
		int nMitamaID;
		if (Mitama != null)
		{
			nMitamaID = Mitama.MitamaID;
		}//if
		else
		{
			nMitamaID = 0;
		}//else
		return nMitamaID;
	}//ConvMitamaUIDToMitamaID()

	/// <summary>
	/// みたまデータ取得——Mitama
	/// </summary>
	/// <param name="ulMitamaUID">みたまUID</param>
	/// <returns>みたまデータを返す</returns>
	public static VMitama GetDataFromUID( ulong ulMitamaUID )
	{
		// Linear search over the owned list on each call. List.Find returns the first match, or
		// null when nothing matches, so callers must handle null.
		List<VMitama> datalist = DataManager.GetVMitama().GetDataList();
		VMitama dataMitama = datalist.Find( delegate(VMitama MitamaData)
		                                   {
												return ( MitamaData.MitamaUniqID == ulMitamaUID );
											}
		);
		return dataMitama;
	}//GetDataFromUID()
	
	/// <summary>
	/// 同じIDのみたまの数を返す
	/// </summary>
	/// <param name="mitamaID">みたまID</param>
	/// <returns>同じIDのみたまの数</returns>
	public static int GetMitamaNumAtMitamID(int mitamaID)
	{
		// Counts every owned record with this ID, so each duplicate copy counts. Returns 0 when
		// none are owned.
		List<VMitama> datalist = DataManager.GetVMitama().GetDataList();
		List<VMitama> dataMitama = datalist.FindAll(delegate (VMitama MitamaData)
		                                             {
			return ( MitamaData.MitamaID == mitamaID );
		});
		return dataMitama.Count;
	}//GetMitamaNumAtMitamID()
	
	/// <summary>
	/// みたまのレベル文字列取得
	/// </summary>
	/// <param name="mtm">みたまデータ</param>
	/// <returns>みたまのレベル文字列</returns>
	public static string GetLevelString( VMitama mtm )
	{
		string strLevel = string.Empty;

		if( mtm != null )
		{
			// At max level the localized max message replaces the number. Below it, the stored
			// 0-based level is shown plus one through the MitamaLevel overload. A null mitama
			// gives an empty string.
			if( IsMitamaMaxLevel( mtm ) )
			{
				strLevel = SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_MAX );
			}else{
				strLevel = GetLevelString( (MitamaLevel)(int)mtm.MitamaLevel );
			}//if
		}//if

		return strLevel;
	}//GetLevelString()

	/// <summary>
	/// みたまの文字列Lvを取得する（表示共有４桁数字以下想定）
	/// </summary>
	/// <param name="mtm"></param>
	/// <returns></returns>
	public static string GetLevelNumString( VMitama mtm )
	{
		string strLevel = string.Empty;
		
		if( mtm != null )
		{
			// Always numeric, even at max level, unlike GetLevelString(VMitama). Null gives an
			// empty string.
			strLevel = GetLevelString( (MitamaLevel)(int)mtm.MitamaLevel );
		}//if
		
		return strLevel;
	}//GetLevelNumString()

	/// <summary>
	/// みたまの文字列Lv(表示共有４桁数字以下想定）
	/// </summary>
	/// <param name="eLevel"></param>
	/// <returns></returns>
	public static string GetLevelString( MitamaLevel eLevel )
	{
		// The level value is 0-based, so the display adds one: a stored 9 becomes "10".
		string strLevel = (((int)eLevel)+1).ToString();
		return strLevel;
	}//GetLevelString()

	/// <summary>
	/// みたま強化ハク取得
	/// </summary>
	/// <param name="nBaseMitamaLv">ベース魂のLv</param>
	/// <param name="nMaterialUIDs">素材魂のuserMitamaID配列</param>
	/// <returns>強化に必要となるハク</returns>
	public static int GetHakuForMitamaStrength( int nBaseMitamaLv, ushort[] nMaterialUIDs )
	{
		// Delegates entirely to CalcCollaboHaku on the owned-mitama container, passing the base
		// level and material UIDs unchanged.
		return DataManager.GetVMitama().CalcCollaboHaku( nBaseMitamaLv, nMaterialUIDs );
	}//GetHakuForMitamaStrength()

	/// <summary>
	/// 簡易版みたま強化の獲得経験値取得
	/// </summary>
	/// <param name="dataBaseMitama">ベースみたまデータ</param>
	/// <param name="unMaterialMitamaUIDs">素材魂UID配列</param>
	/// <returns>簡易強化で得られる経験値</returns>
	public static uint GetMitamaStrengthExp( VMitama dataBaseMitama, ushort[] unMaterialMitamaUIDs )
	{
		// Only the base mitama's attribute feeds the calculation. dataBaseMitama must not be null.
		return GetMitamaStrengthExp( dataBaseMitama.GetAttribute(), unMaterialMitamaUIDs );
	}//GetMitamaStrengthExp()
	
	/// <summary>
	/// みたま強化の獲得経験値取得
	/// </summary>
	/// <param name="eBaseMitamaAttribute">ベースみたま属性</param>
	/// <param name="unMaterialMitamaUIDs">素材魂UID配列</param>
	/// <returns>強化で得られる経験値</returns>
	public static uint GetMitamaStrengthExp( Attribute eBaseMitamaAttribute, ushort[] unMaterialMitamaUIDs )
	{
		return DataManager.GetVMitama().CalcCollaboExperience( eBaseMitamaAttribute, unMaterialMitamaUIDs );
	}//GetMitamaStrengthExp()

	// みたま進化に必要となるハクを取得する
	// @arg   nMitamaID : みたまID
	// @return
	public static int GetHakuForMitamaEvolution (int nMitamaID)
	{
		FArrayMitamaData dataMitama = DataManager.GetArrayMitama ();
		// The amount depends on the evolved form, not the current one: the evolved form's rarity
		// offsets the adjust-parameter IDs, and its cost multiplies the bonus.
		int nNextMitamaID = dataMitama.GetEvolutionMitamaID (nMitamaID);
		// 基礎消費欲求値
		int nConstDesire = 0;
		// 経験値タイプを取得する
		BaseExperienceType eBaseExperienceType = DataManager.GetArrayMitama ().GetBaseExperienceType (nMitamaID);

		// 進化後のみたまレアリティ参照
		Rarity eNextMitamaRarity = DataManager.GetArrayMitama ().GetRarity(nNextMitamaID);
		// Parameter IDs are offset by the rarity's integer value, so the E_PARAM entries must be
		// consecutive in Rarity order starting at the RAR01 entry. Experience types other than
		// BET_START and BET_SPECIAL match no case and leave the base value at 0.
		switch (eBaseExperienceType)
		{
		case BaseExperienceType.BET_START:	// 初期当選のみたま
			nConstDesire = DataManager.Instance.adjust_param.GetValue(E_PARAM.MITAMA_HAKU_RAR01_NORMAL + (int)eNextMitamaRarity);
			break;
		case BaseExperienceType.BET_SPECIAL:// 特殊なみたま
			nConstDesire = DataManager.Instance.adjust_param.GetValue(E_PARAM.MITAMA_HAKU_SP1_RAR01_NORMAL + (int)eNextMitamaRarity);
			break;
		}

		// 進化後のみたま1匹に対するボーナス欲求値
		int nBonusDesire = 0;
		// 進化後のコスト参照
		int nNextMitamaCost = dataMitama.GetCost (nNextMitamaID);
		// Same type split for the per-cost bonus. An unmatched type leaves both parts at 0, so
		// such a mitama returns 0.
		switch (eBaseExperienceType)
		{
		case BaseExperienceType.BET_START:	// 初期当選のみたま
			nBonusDesire = DataManager.Instance.adjust_param.GetValue(E_PARAM.MITAMA_HAKU_COST01_RAR01_NORMAL + (int)eNextMitamaRarity);
			break;
		case BaseExperienceType.BET_SPECIAL:// 特殊なみたま
			nBonusDesire = DataManager.Instance.adjust_param.GetValue(E_PARAM.MITAMA_HAKU_COST01_SP1_RAR01_NORMAL + (int)eNextMitamaRarity);
			break;
		}

		// Example: base 1000, evolved cost 5 and bonus 200 give 1000 + 5 × 200 = 2000. The debug
		// log prints the result and the three inputs.
		int nGettedDesire = nConstDesire + (nNextMitamaCost*nBonusDesire);
		Debug.Log( string.Format("haku[{0}] = nA[{1}] + nB[{2}] x nC[{3}]",
		                         nGettedDesire, nConstDesire, nNextMitamaCost, nBonusDesire ) );
		return nGettedDesire;
	}

	/// <summary>
	/// みたまファイル名取得
	/// </summary>
	/// <param name="nMitamaID">みたまID</param>
	/// <returns>みたまファイル名</returns>
	private static string GetMitamaFileName( int nMitamaID )
	{
		// Builds the shared stem for card names: still ID padded to five digits, then the rarity
		// and attribute values. Example: still 12, rarity 3 and attribute 1 give 00012_3_1. D1
		// sets a minimum width only, so values of 10 or more print with two digits.
		FArrayMitamaData dataMitama = DataManager.GetArrayMitama();
		int nStillID = dataMitama.GetStillID( nMitamaID );
		int nRarity = (int)dataMitama.GetRarity( nMitamaID );
		int nAttribute = (int)dataMitama.GetAttribute( nMitamaID );

		string strFileName = nStillID.ToString( "D5" ) + "_" + nRarity.ToString( "D1" ) + "_" + nAttribute.ToString( "D1" );
		return strFileName;
	}//GetMitamaFileName()

	/// <summary>
	/// みたま静止画(カード)ファイル名取得
	/// </summary>
	/// <param name="nMitamaID">みたまID</param>
	/// <returns>みたまカードファイル名</returns>
	public static string GetMitamaCardFileName( int nMitamaID )
	{
		// Adds the card_ prefix to the shared stem, for example card_00012_3_1.
		return	"card_" + GetMitamaFileName( nMitamaID );
	}//GetMitamaCardFileName()

	/// <summary>
	/// Fixed folder under the bundle texture tree. The trailing slash lets a file name be appended
	/// directly.
	/// </summary>
	public static string GetMitamaCard_Path()
	{
		return	"bundle/texture/card/card/";
	}//GetMitamaCard_Path()

	/// <summary>
	/// みたま静止画(カード小)ファイル名取得
	/// </summary>
	/// <param name="nMitamaID">みたまID</param>
	/// <returns>みたまカード小ファイル名</returns>
	public static string GetMitamaCard_S_FileName( int nMitamaID )
	{
		// Same stem with the card_s_ prefix.
		return "card_s_" + GetMitamaFileName( nMitamaID );
	}//GetMitamaCard_S_FileName()

	public static string GetMitamaCard_S_Path()
	{
		return "bundle/texture/card/card_s/";
	}//GetMitamaCard_S_Path()

	/// <summary>
	/// 必殺画像ファイル名取得
	/// </summary>
	/// <param name="nMitamaID">みたまID</param>
	/// <returns>みたま必殺画像ファイル名</returns>
	public static string GetMitamaHissatsuFileName( int nMitamaID )
	{
		FArrayMitamaData dataMitama = DataManager.GetArrayMitama();
		int nCharaID = dataMitama.GetCharaID( nMitamaID );
		// Unlike the card names, this is keyed by character ID only, so all mitama of one
		// character share the image name. Character 42 gives mtm_hissatu_00042.
		string strFileName = "mtm_hissatu_" + nCharaID.ToString( "D5" );

		return strFileName;
	}//GetMitamaHissatsuFileName()


	/// <summary>
	/// 小みたま（みたま好絵図小）ファイル名を取得
	/// </summary>
	/// <param name="nMitamaID">みたまID</param>
	/// <returns>小みたまファイル名</returns>
	public static string GetMitama_S_FileName( int nMitamaID )
	{
		string strFileName;

		// ID 0 means no mitama, so a fixed frame sprite is returned without querying master data.
		if( nMitamaID == 0 ){
			strFileName = "com_prt_circle_04";
		}else{
			FArrayMitamaData dataMitama = DataManager.GetArrayMitama();
			int nStillID = dataMitama.GetStillID( nMitamaID );
			int nRarity = (int)dataMitama.GetRarity( nMitamaID );
			int nAttribute = (int)dataMitama.GetAttribute( nMitamaID );
			
			// Builds the same stem as GetMitamaFileName inline, with the mtm_s_ prefix.
			strFileName = "mtm_s_" + nStillID.ToString( "D5" ) + "_" + nRarity.ToString( "D1" ) + "_" + nAttribute.ToString( "D1" );
		}//if

		return strFileName;
	}//GetMitama_S_FileName()

	/// <summary>
	/// Parent folder of the card, card_s and mtm_s folders returned by the other path helpers.
	/// </summary>
	public static string GetMitamaStillPathCommon()
	{
		return	"bundle/texture/card/";
	}//GetMitamaStillPathCommon()

	public static string GetMitama_S_FilePath()
	{
		return	"bundle/texture/card/mtm_s/";
	}//GetMitama_S_FilePath()

	/// <summary>
	/// みたまカットインファイル名を取得
	/// </summary>
	/// <param name="nMitamaID">みたまID</param>
	/// <returns>みたまカットインファイル名</returns>
	public static string GetMitama_Cutin_FileName( int nMitamaID )
	{
		FArrayMitamaData dataMitama = DataManager.GetArrayMitama();
		int nStillID = dataMitama.GetStillID( nMitamaID );
		int nRarity = (int)dataMitama.GetRarity( nMitamaID );
		int nAttribute = (int)dataMitama.GetAttribute( nMitamaID );
		
		// Same stem again, with the mtm_cutin_ prefix.
		string strFileName = "mtm_cutin_" + nStillID.ToString( "D5" ) + "_" + nRarity.ToString( "D1" ) + "_" + nAttribute.ToString( "D1" );
		
		return strFileName;
	}//GetMitama_Cutin_FileName()

	/// <summary>
	/// みたまの属性に対応したフレーム名を取得
	/// </summary>
	/// <param name="eAttribute">みたまの属性</param>
	/// <returns>みたまの属性に対応したフレーム名</returns>
	public static string GetMitamaAttributeFrame( Attribute eAttribute )
	{
		int nFrameTypeNum = (int)eAttribute;
		// The attribute value is padded to two digits, so attribute 2 gives com_prt_circle_02.
		// GetMitama_S_FileName uses the same prefix for ID 0.
		string strFrameName = "com_prt_circle_" + nFrameTypeNum.ToString( "D2" );
		return	strFrameName;
	}//GetMitamaAttributeFrame()
	public static string GetMitamaAttributeFrame( int nMitamaID )
	{
		// Looks up the attribute in master data and reuses the attribute overload.
		Attribute eAttribute = DataManager.GetArrayMitama().GetAttribute( nMitamaID );
		return GetMitamaAttributeFrame( eAttribute );
	}//GetMitamaAttributeFrame()


	/// <summary>
	/// みたまレアリティスプライト名
	/// </summary>
	/// <param name="mitamaID">みたまID</param>
	/// <returns>みたまのレアリティスプライト名を返す</returns>
	public static string GetMitamaRarelitySpriteName( int mitamaID )
	{
		FArrayMitamaData data = DataManager.GetArrayMitama();
		Rarity eRarity = data.GetRarity( mitamaID );
		
		// Returns the grouped icon sprite, not the per-rarity mark from GetRarityMarkSpriteName.
		return GetRarityIconSpriteName(eRarity);
	}//GetMitamaRarelitySpriteName()

	/// <summary>
	/// 時代文字列を返す
	/// </summary>
	/// <param name="mitamaID">みたまID</param>
	/// <returns>みたまの時代文字列を返す</returns>
	public static string GetMitamaEraString( int mitamaID )
	{
		FArrayMitamaData				data = DataManager.GetArrayMitama();
		Division						dvn = data.GetDivision( mitamaID );

		// Indexed by the Division integer value: index 0 gives an empty string and 1 to 6 give the
		// era messages in Division order. All six messages are fetched on every call.
		string[] eraMsg = new string[] {
			string.Empty,
			SysMsgManager.GetMsg( E_SYS_MSG.BTN_INISHIE ),
			SysMsgManager.GetMsg( E_SYS_MSG.BTN_MIYABI ),
			SysMsgManager.GetMsg( E_SYS_MSG.BTN_BU ),
			SysMsgManager.GetMsg( E_SYS_MSG.BTN_IKUSA ),
			SysMsgManager.GetMsg( E_SYS_MSG.BTN_AN ),
			SysMsgManager.GetMsg( E_SYS_MSG.BTN_RAN )
		};


		string strEra = string.Empty;
		// Values outside 0 to DIV_MAX−1 give an empty string. The array has seven entries, so
		// indexing stays in range only while DIV_MAX is 7 or less.
		if( ( 0 <= (int)dvn )&&( (int)dvn < (int)Division.DIV_MAX ) ){
			strEra = eraMsg[(int)dvn];
		}//if

		return	strEra;
	}//GetMitamaEraString()


	/// <summary>
	/// みたまのIDを返す
	/// </summary>
	/// <param name="dataMitama">みたまデータ</param>
	/// <returns>みたまのID</returns>
	public static int[] GetMitamaIDs( VMitama[] dataMitama ) {
		// Each element must be non-null, because the converter calls GetMitamaID on it. The result
		// keeps the input order and length.
		int[] ret = System.Array.ConvertAll( dataMitama, (data) => { return (int)data.GetMitamaID(); } );
		return ret;
	}//GetMitamaIDs()

	/// <summary>
	/// みたまのUIDを返す
	/// </summary>
	/// <param name="dataMitama"></param>
	/// <returns></returns>
	public static ushort[] GetMitamaUIDs( VMitama[] dataMitama )
	{
		ushort[] ret = new ushort[dataMitama.Length];
		for( int ii=0; ii<dataMitama.Length; ++ii )
		{
			// Null entries become UID 0, so the output keeps one slot per input, and
			// IsValidMitamaUID reads those slots as empty.
			ret[ii] = (dataMitama[ii]==null) ? (ushort)0 : dataMitama[ii].GetUID();
		}//for
		return ret;
	}//GetMitamaUIDs()

	/// <summary>
	/// 所持みたまのIDを返す
	/// </summary>
	/// <returns>所持みたまのIDを返す</returns>
	public static int[] GetStockMitamaIDs()
	{
		VMitama[] mitamas = DataManager.GetVMitama().GetDataList().ToArray();
		List<int> ids = new List<int>();

		for (int i = 0; i < mitamas.Length; i++) {
			// Skips entries with UID 0. IDs are not deduplicated, so three owned copies of a
			// mitama yield its ID three times.
			if (mitamas [i].MitamaUniqID == 0) {
				continue;
			}
			ids.Add (mitamas [i].MitamaID);
		}

		int[] ret = ids.ToArray ();
		return ret;
	}//GetStockMitamaIDs()


	/// <summary>
	/// 次のレベルまでに必要な経験値を取得
	/// </summary>
	/// <param name="dataMitama">みたまデータ</param>
	/// <returns>次のレベルまでに必要な経験値</returns>
	public static uint GetNextLevelExp( VMitama dataMitama )
	{
		return	dataMitama.GetNextExperience();
	}//GetNextLevelExp()

	/// <summary>
	/// 該当のデッキコストがオーバーしているかどうか
	/// </summary>
	/// <param name="deckIdex"></param>
	/// <returns></returns>
	public static bool IsDeckCostOver( int deckIdex )
	{
		// Sums the deck's four slots and compares the total with the player's limit. A total equal
		// to CostLimit is not over.
		int deckCost = GetMitamaCost (GetDeckMitama (deckIdex));
		return deckCost > DataManager.GetVPlayer().CostLimit;
	}//IsDeckCostOver()


	/// <summary>
	/// コストがオーバーしているかどうか
	/// </summary>
	/// <param name="mitama"></param>
	/// <returns></returns>
	public static bool IsDeckCostOver( VMitama[] mitama )
	{
		int deckCost = GetMitamaCost (mitama);
		return deckCost > DataManager.GetVPlayer().CostLimit;
	}//IsDeckCostOver()


	/// <summary>
	/// コストがオーバーしているかどうか（UIDで与えられた場合）
	/// </summary>
	/// <param name="UIDs"></param>
	/// <returns></returns>
	public static bool IsDeckCostOver( ushort[] UIDs )
	{
		// A UID that matches no owned mitama becomes null. GetMitamaCost skips nulls, so such a
		// UID adds no cost.
		VMitama[] mitamas = new VMitama[UIDs.Length];
		for( int i=0; i<UIDs.Length; ++i )
		{
			mitamas[i] = GetDataFromUID( UIDs[i] );
		}//for

		int deckCost = GetMitamaCost (mitamas);
		return deckCost > DataManager.GetVPlayer().CostLimit;
	}//IsDeckCostOver()

	/// <summary>
	/// コストオーバーしているデッキインデックスを取得
	/// </summary>
	/// <returns></returns>
	public static int GetCostOverDeckID()
	{
		int result = -1;
		// Checks deck indexes 0 to 5 in order and returns the first whose cost exceeds the limit,
		// or −1 when none does.
		for (int i = 0; i < 6; i++) {

			int deckCost = GetMitamaCost (GetDeckMitama (i));
			if ( deckCost > DataManager.GetVPlayer().CostLimit) {
				result = i;
				break;
			}
		}
		return result;
	}


	/// <summary>
	/// みたまのコスト振り分け値を返す
	/// </summary>
	/// <param name="dataMitama">みたまデータ</param>
	/// <returns>みたまのコスト振り分け値</returns>
	public static int GetMitamaCost( VMitama[] dataMitama )
	{
		int nCost = 0;
		for (int i = 0; i < dataMitama.Length; i++) {

			// Null slots and records with an ID of 0 or below add nothing, so a partly filled deck
			// sums only its occupied slots.
			if (dataMitama[i] == null || !IsValidMitamaID (dataMitama [i].MitamaID)) {
				continue;
			}

			nCost += dataMitama [i].GetCost ();
		}
		return nCost;
	}//byte GetMitamaCost


	/// <summary>
	/// みたまのコスト振り分け値を返す
	/// </summary>
	/// <param name="dataMitama">みたまデータ</param>
	/// <returns>みたまのコスト振り分け値</returns>
	public static int GetMitamaCost( PlayerMitama[] dataMitama )
	{
		int nCost = 0;
		for (int i = 0; i < dataMitama.Length; i++) {
			
			if (dataMitama[i] == null || !IsValidMitamaID (dataMitama [i].MitamaID)) {
				continue;
			}
			
			nCost += dataMitama [i].GetCost ();
		}
		return nCost;
	}//byte GetMitamaCost

	/// <summary>
	/// みたまのコスト振り分け値を返す
	/// </summary>
	/// <param name="dataMitama">みたまデータ</param>
	/// <returns>みたまのコスト振り分け値</returns>
	public static int GetMitamaCost(VMitama dataMitama)
	{
		int nCost = 0;

		// A null or invalid-ID mitama costs 0, matching the array overloads.
		if (dataMitama != null && IsValidMitamaID (dataMitama.MitamaID)) {

			nCost += dataMitama.GetCost ();
		}
		return nCost;
	}//byte GetMitamaCost

	/// <summary>
	/// みたまの進化後のコストを返す
	/// </summary>
	/// <param name="dataMitama"></param>
	/// <returns></returns>
	public static int GetMitamaCostNextEvolution( VMitama dataMitama )
	{
		int cost = 0;
		if (dataMitama != null) {

			// GetEvolutionMitamaID gives 0 at max grade, so a fully evolved mitama or a null input
			// yields cost 0. Otherwise the result is the evolved form's master cost minus this
			// mitama's GetCostMinus value.
			int n_mitama_id = GetEvolutionMitamaID( dataMitama.MitamaID );
			if (n_mitama_id != 0) {

				FArrayMitamaData mitama_array = DataManager.GetArrayMitama ();

				cost = mitama_array.GetCost(n_mitama_id) - dataMitama.GetCostMinus();
			}
		}
		return cost;
	}


	/// <summary>
	/// デッキのみたまデータ群を返す
	/// </summary>
	/// <param name="deckIndex">デッキインデックス</param>
	/// <returns>みたまデータ</returns>
	public static VMitama[] GetDeckMitama(int deckIndex)
	{
		// Always four slots. If the deck index has no deck, every slot stays null; a slot whose
		// UID matches no owned record is null too.
		VMitama[] mitamas = new VMitama[4];

		VDeck deck = DataManager.GetVDeck().GetData( deckIndex );
		for (int i = 0; i < 4; i++) {
			mitamas [i] = (deck == null) ? null : GetDataFromUID (deck.GetUserMitamaID (i));
		}
		return mitamas;
	}//GetDeckMitama()

	/// <summary>
	/// 特定のみたまの進化後の、デッキ振り分け値を返す
	/// </summary>
	public static int GetMitamaDeckCostNextEvolution( int deckIdx, ulong uid )
	{
		VMitama[] arMitamaData = GetDeckMitama( deckIdx );

		int totalCost = 0;
		for (int i = 0; i < arMitamaData.Length; i++) {

			if (arMitamaData[i] != null) {

				// Only the slot holding the given UID is priced at its evolved cost, while the
				// others keep their current cost. This gives the deck total as it would be after
				// that evolution.
				totalCost += (arMitamaData[i].MitamaUniqID == uid) ? GetMitamaCostNextEvolution(arMitamaData[i]) : GetMitamaCost(arMitamaData[i]);
			}
		}
		return totalCost;
	}
	/// <summary>
	/// 進化された場合にオーバーするデッキインデックスを返す（オーバーしないなら-1）
	/// </summary>
	/// <param name="uid"></param>
	/// <returns></returns>
	public static int GetCostOverDeckIndexAfterEvolution( ushort uid )
	{
		int result = -1;

		// デッキに含まれているなら
		if (IsMitamaInDeck(uid)) {

			// Checks decks 0 to 5 and returns the first that would exceed CostLimit. A mitama that
			// is in no deck skips the loop and yields −1.
			for (int i = 0; i < 6; i++) {
				
				int deckCost = GetMitamaDeckCostNextEvolution (i, uid);

				if (deckCost > DataManager.GetVPlayer().CostLimit) {

					result = i;
					break;
				}
			}
		}
		return result;
	}


	/// <summary>
	/// みたまデータがお気に入り登録されているかのフラグを得る
	/// </summary>
	/// <param name="mitama">みたまデータ</param>
	/// <returns>お気に入り登録されていたらtrue、されていなかったらfalse</returns>
	public static bool IsFavoriteMitama( VMitama mitama )
	{
		bool bFavorite = false;

		// Null gives false, so an unknown UID passed through the ulong overload reads as not
		// favorite.
		if (mitama != null) {
			bFavorite = mitama.GetFavoriteF();
		}

		return bFavorite;
	}//IsFavoriteMitama()

	public static string GetMitamaTypeString(MitamaType type)
	{
		string typeoStr = string.Empty;
		switch( type )
		{
		// Both awakening types share one message. Any other type gives an empty string.
		case MitamaType.MT_COLLABO:
			typeoStr = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_POWERUPMITAMA);
			break;
		case MitamaType.MT_EVOLUTION:
			typeoStr = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_EVOLUTIONMITAMA);
			break;
		case MitamaType.MT_AWAKE:
		case MitamaType.MT_LIMIT_AWAKE:
			typeoStr = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_AWAKEMITAMA);
			break;
		default:
			break;
		}
		return typeoStr;
	}//GetMitamaTypeString()

	public static string GetDivisionSpriteName(int mitamaID)
	{
		string ret = string.Empty;
		FArrayMitamaData mitama = DataManager.GetArrayMitama ();

		// IDs of 0 or below skip the master lookups and use the default frame.
		if (mitamaID > 0) {
			switch (mitama.GetDivision (mitamaID)) {
			// みたまインフォウィンドウのデフォルト時のスプライトの違い
			case Division.DIV_START:
				// A mitama without an era picks its frame by type. The default branch logs because
				// a normal-type mitama is expected to carry an era.
				switch (mitama.GetMitamaType (mitamaID))
				{
				case MitamaType.MT_EVOLUTION:				
					ret = "com_prt_cardarea_00";
					break;
				case MitamaType.MT_COLLABO:
					ret = "com_prt_cardarea_01";
					break;
				case MitamaType.MT_AWAKE:
				case MitamaType.MT_LIMIT_AWAKE:
					ret = "com_prt_cardarea_08";
					break;
				default:
					// 通常タイプに時代区分なしは不正なデータ
					Debug.LogError("通常タイプのみたまに時代区分なしが割り合てられてます!");
					ret = "com_prt_cardarea_00";
					break;
				}
				break;
			// 以下の時代区分は共通デザイン
			case Division.DIV_KO:
				// Each era has its own frame, numbered 02 to 07 in Division order.
				ret = "com_prt_cardarea_02";
				break;
			case Division.DIV_GA:
				ret = "com_prt_cardarea_03";
				break;
			case Division.DIV_BU:
				ret = "com_prt_cardarea_04";
				break;
			case Division.DIV_SEN:
				ret = "com_prt_cardarea_05";
				break;
			case Division.DIV_AN:
				ret = "com_prt_cardarea_06";
				break;
			case Division.DIV_RAN:
				ret = "com_prt_cardarea_07";
				break;
			default:
				Debug.LogError( "不正な時代区分です" );
				ret = "com_prt_cardarea_00";
				break;
			}
		} else {
			ret = "com_prt_cardarea_00";
		}

		return ret;
	}

	/// <summary>
	/// みたまUIDからみたまがお気に入りかどうかのフラグを得る
	/// </summary>
	/// <param name="mitamaUID">みたまUID</param>
	/// <returns></returns>
	public static bool IsFavoriteMitama( ulong mitamaUID )
	{
		// Resolves the UID first. A missing record becomes null and reads as not favorite.
		VMitama data = GetDataFromUID( mitamaUID );
		return IsFavoriteMitama( data );
	}//IsFavoriteMitama()

	/// <summary>
	/// みたまはデッキにセットされているか
	/// </summary>
	/// <param name="ulMitamaUID">みたまUID</param>
	/// <returns>セットされていたらtrue、されてなかったらfalse</returns>
	public static bool IsMitamaInDeck( ulong ulMitamaUID )
	{
		bool bInDeck = false;
		
		// Scans the four slots of deck indexes 0 to 5. A match sets the flag, so the result is
		// true if the UID sits in any slot of any of these decks.
		for( int nIndex = 0; nIndex < 6; ++nIndex ){
			VMitama[] arMitamaData = GetDeckMitama( nIndex );
			for( int nSlot = 0; nSlot < arMitamaData.Length; ++nSlot ){
				if( arMitamaData[nSlot] != null && ulMitamaUID == arMitamaData[nSlot].MitamaUniqID ){
					bInDeck = true;
					break;
				}//if
			}//for
		}//for
		
		return bInDeck;
	}//IsMitamaInDeck()

	/// <summary>
	/// 最大レベルかどうかを取得
	/// </summary>
	/// <param name="dataMitama">みたまデータ</param>
	/// <returns>最大レベルなら「true」、違うなら「false」</returns>
	public static bool IsMitamaMaxLevel( VMitama dataMitama )
	{
		// Null never counts as max level.
		if( dataMitama == null ){ return false; }

		bool bMax = false;
		FArrayMitamaData dataMaster = DataManager.GetArrayMitama();
		int nlevel = dataMaster.GetLevelMax (dataMitama.MitamaID);
		
		// Requires exact equality with the master's level cap. The cap is on the same scale that
		// GetParamString passes through GetLevelString for display.
		if( dataMitama.MitamaLevel == nlevel ){
			bMax = true;
		}//if

		return	bMax;
	}//IsMitamaMaxLevel()

	/// <summary>
	/// みたまの進化先IDを取得
	/// </summary>
	/// <param name="nMitamaID">みたまID</param>
	/// <returns>みたまの進化先ID</returns>
	public static int GetEvolutionMitamaID( int nMitamaID )
	{
		int nNextMitamaID = 0;
		// At max grade the master lookup is skipped and 0 is returned, which callers read as no
		// evolution.
		if( !IsMitamaMaxGrade( nMitamaID ) ){
			nNextMitamaID = DataManager.GetArrayMitama().GetEvolutionMitamaID (nMitamaID);
		}//if
		return nNextMitamaID;
	}//GetEvolutionMitamaID()

	/// <summary>
	/// 最大グレードかどうかを取得
	/// </summary>
	/// <param name="nMitamaID">みたまID</param>
	/// <returns>trueなら最大グレード、falseなら違う</returns>
	public static bool IsMitamaMaxGrade( int nMitamaID )
	{
		int nGrade = DataManager.GetArrayMitama().GetEvolutionRank (nMitamaID);
		int nLimit = DataManager.GetArrayMitama().GetEvolutionMax (nMitamaID);
		
		// Max grade means the current evolution rank has reached or passed the master limit.
		bool bMax = ( nLimit <= nGrade );

		return	bMax;
	}//IsMitamaMaxGrade()

	/// <summary>
	/// 進化に必要なみたまのＩＤを取得
	/// </summary>
	/// <param name="dataMitama">みたまデータ</param>
	/// <returns>進化に必要なみたまのIDを返す</returns>
	public static int[] GetMaterialMitamaID( VMitama dataMitama )
	{
		// Always five entries. All stay 0 for a null mitama or one already at max grade; otherwise
		// slot i holds the master's i-th material ID, which may itself be 0.
		int[] nNeedMaterialMitamaIDs = new int[5];
		nNeedMaterialMitamaIDs = Enumerable.Repeat (0, nNeedMaterialMitamaIDs.Length).ToArray ();

		if( dataMitama != null ){
			if( !IsMitamaMaxGrade( dataMitama.MitamaID ) ){
				int materialID = dataMitama.MitamaID;

				for (int i = 0; i < nNeedMaterialMitamaIDs.Length; i++) {

					nNeedMaterialMitamaIDs[i] = DataManager.GetArrayMitama().GetEvolutionMaterialID (materialID, i);
				}
			}//if
		}//if

		return nNeedMaterialMitamaIDs;
	}//GetMaterialMitamaID()

	/// <summary>
	/// 進化に必要なみたまデータを取得
	/// </summary>
	/// <param name="dataBaseMitama">ベースみたまデータ</param>
	/// <returns>進化に必要なみたまのUIDを返す</returns>
	public static ushort[] GetMaterialUID( VMitama dataBaseMitama )
	{
		int[] nNeedMaterialMitamaIDs = GetMaterialMitamaID( dataBaseMitama );
		ushort[] MitamaUids = new ushort[nNeedMaterialMitamaIDs.Length];
		List<VMitama> datalist = DataManager.GetVMitama().GetDataList();

		for (int i = 0; i < nNeedMaterialMitamaIDs.Length; i++) {

			// FindAll runs the predicate immediately, so the captured loop index i still refers to
			// the current slot's ID.
			List<VMitama> dataMitama = datalist.FindAll(delegate (VMitama data)
			{
				return (data.MitamaID == nNeedMaterialMitamaIDs[i]);
			});

			if( dataMitama != null )
			{
				// Up to three passes with looser filters. The first skips favorites, deck members,
				// the base mitama and UIDs already picked; the second allows favorites; the third
				// also allows deck members. The already-picked check keeps one owned mitama from
				// filling two slots, and a slot with no candidate stays 0.
				bool bFind = false;
				for( int ii=0; ii<dataMitama.Count; ++ii ){
					if( System.Array.IndexOf(MitamaUids,dataMitama[ii].MitamaUniqID)==-1
				    && !IsFavoriteMitama( dataMitama[ii] ) 
					&& !IsMitamaInDeck( dataMitama[ii].MitamaUniqID )
					&& dataBaseMitama.MitamaUniqID != dataMitama[ii].MitamaUniqID ){
						MitamaUids[i] = dataMitama[ii].MitamaUniqID;
						bFind = true;
						break;
					}//if
				}//for

				if( !bFind )
				{
					for( int ii=0; ii<dataMitama.Count; ++ii ){
						if( System.Array.IndexOf(MitamaUids,dataMitama[ii].MitamaUniqID)==-1
						   && dataBaseMitama.MitamaUniqID != dataMitama[ii].MitamaUniqID
						   && !IsMitamaInDeck( dataMitama[ii].MitamaUniqID ) )
						{
							MitamaUids[i] = dataMitama[ii].MitamaUniqID;
							bFind = true;
							break;
						}//if
					}//for

					if( !bFind )
					{
						for( int ii=0; ii<dataMitama.Count; ++ii ){
							if( System.Array.IndexOf(MitamaUids,dataMitama[ii].MitamaUniqID)==-1
							   && dataBaseMitama.MitamaUniqID != dataMitama[ii].MitamaUniqID )
							{
								MitamaUids[i] = dataMitama[ii].MitamaUniqID;
								break;
							}//if
						}//for
					}//if
				}//if
			}//if
		}//for

		return MitamaUids;
	}//GetMaterialUID()

	/// <summary>
	/// みたま細部パラメータラベルを取得
	/// ※みたまインスタンス用
	/// </summary>
	/// <param name="dataMitama">みたまデータ</param>
	/// <param name="arDispParam">取得したいパラメータ種類</param>
	/// <returns>パラメータラベルの文字列</returns>
	public static string[] GetParamLabelString( VMitama dataMitama, MitamaParam[] arDispParam )
	{
		// Builds a PlayerMitama from the owned record, so both overloads share the same label
		// code.
		PlayerMitama Private = new PlayerMitama(dataMitama);
		return GetParamLabelString(Private, arDispParam);
	}

	/// <summary>
	/// みたま細部パラメータラベルを取得
	/// ※みたまインフォマスター用
	/// </summary>
	/// <param name="dataMitama">みたまデータ</param>
	/// <param name="arDispParam">取得したいパラメータ種類</param>
	/// <returns>パラメータラベルの文字列</returns>
	public static string[] GetParamLabelString( PlayerMitama dataMitama, MitamaParam[] arDispParam ){
		string[] arParam = new string[arDispParam.Length];
		// Labels are fetched on every call and indexed 0 to 5 in the order of the switch below.
		// Kinds without a case, RARITY included, get an empty label.
		string[] MitamaParamTitles = { SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_SORT_LV ),
									   SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_MAX_LV ),
									   SysMsgManager.GetMsg( E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_COST ),
									   SysMsgManager.GetMsg( E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_TAIRYOKU ),
									   SysMsgManager.GetMsg( E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_KOUGEKI ),
									   SysMsgManager.GetMsg( E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_SUBAYASA ) };
		for( int i = 0; i < arDispParam.Length; i++ ){
			switch( arDispParam[i] ){
			case MitamaParam.LEVEL:
				arParam[i] = MitamaParamTitles[0];
				break;
			case MitamaParam.MAX_LEVEL:
				arParam[i] = MitamaParamTitles[1];
				break;
			case MitamaParam.COST:
				arParam[i] = MitamaParamTitles[2];
				break;
			case MitamaParam.HP:
				arParam[i] = MitamaParamTitles[3];
				break;
			case MitamaParam.ATTACK:
				arParam[i] = MitamaParamTitles[4];
				break;
			case MitamaParam.SPEED:
				arParam[i] = MitamaParamTitles[5];
				break;
			default:
				arParam[i] = string.Empty;
				break;
			}
		}//for
		
		return arParam;
	}//GetParamLabelString()
	
	public static string GetMitamaRarityLabel( int mitamaID )
	{
		FArrayMitamaData data = DataManager.GetArrayMitama();
		int eRarity = (int)data.GetRarity( mitamaID );
		// Shows the rarity's integer value plus one.
		return (eRarity + 1).ToString();
	}//GetMitamaRarityLabel()

	public static string GetMitamaSpeedLabel( int mitamaID )
	{
		FArrayMitamaData data = DataManager.GetArrayMitama();
		int nSpeed = data.GetSpeed( mitamaID );
		int nLabelNum = 0;
		// Higher speed values map to lower label indexes. Example: 450 falls into index 1. The
		// message IDs must be consecutive starting at MITAMA_SPEED_MAXIMUM.
		if( nSpeed >= 500 ){
			nLabelNum = 0;//【みたまインフォ】スピードが１
		}else if( nSpeed >= 400 ){
			nLabelNum = 1;//【みたまインフォ】スピードが２
		}else if( nSpeed >= 300 ){
			nLabelNum = 2;//【みたまインフォ】スピードが３
		}else{
			nLabelNum = 3;//【みたまインフォ】スピードが４
		}

		string strSpeedLabel = SysMsgManager.GetMsg((E_SYS_MSG)(E_SYS_MSG.MITAMA_SPEED_MAXIMUM+nLabelNum));
		return strSpeedLabel;
	}//GetMitamaSpeedLabel()

	/// <summary>
	/// みたま速度表記に変換する
	/// </summary>
	/// <param name="mitama"></param>
	/// <returns></returns>
	public static string GetMitamaSpeedLabel(VMitama mitama)
	{
		// Both overloads delegate by master ID, so the speed label depends only on master data,
		// not on the owned instance.
		return GetMitamaSpeedLabel(mitama.MitamaID);
	}
	public static string GetMitamaSpeedLabel(PlayerMitama mitama)
	{
		return GetMitamaSpeedLabel(mitama.MitamaID);
	}

	/// <summary>
	/// みたま細部パラメータを取得
	/// </summary>
	/// <param name="dataMitama">みたまデータ</param>
	/// <param name="arDispParam">取得したいパラメータ種類</param>
	/// <returns>パラメータの文字列</returns>
	public static string[] GetParamString( VMitama dataMitama, MitamaParam[] arDispParam )
	{
		// Uses the same PlayerMitama construction as GetParamLabelString, so the values line up
		// index by index with those labels.
		PlayerMitama Private = new PlayerMitama (dataMitama);
		return GetParamString (Private, arDispParam);
	}

	public static string[] GetParamString( PlayerMitama mtm, MitamaParam[] arDispParam )
	{
		string[] arParam = new string[arDispParam.Length];
		for( int i = 0; i < arDispParam.Length; i++ ){
			switch( arDispParam[i] ){
			case MitamaParam.LEVEL:
				// Numeric level only. Unlike GetLevelString(VMitama), this never shows the max
				// message.
				arParam[i] = GetLevelString( (MitamaLevel)mtm.MitamaLevel );
				break;
			case MitamaParam.MAX_LEVEL:
				// The master cap goes through the same plus-one display, so a cap of 49 shows as
				// 50.
				int nMaxLevel = DataManager.GetArrayMitama().GetLevelMax (mtm.MitamaID);
				arParam[i] = GetLevelString( (MitamaLevel)nMaxLevel );
				break;
			case MitamaParam.COST:
				if( mtm != null ){
					arParam[i] = mtm.GetCost().ToString();
				}//if
				break;
			case MitamaParam.HP:
				arParam[i] = mtm.GetStamina().ToString();
				break;
			case MitamaParam.ATTACK:
				arParam[i] = mtm.GetAttack().ToString();
				break;
			case MitamaParam.SPEED:
				arParam[i] = GetMitamaSpeedLabel( mtm );
				break;
			case MitamaParam.RARITY:
				arParam[i] = GetMitamaRarityLabel( mtm.MitamaID );
				break;
			default:
				arParam[i] = string.Empty;
				break;
			}//switch
		}//for
		
		return arParam;
	}//GetParamString()

	/// <summary>
	/// 指定したみたまIDのHP最小値取得
	/// </summary>
	/// <param name="mitamaID">みたまID</param>
	/// <returns>HP最小値なら値を返し、違うなら０を返す</returns>
	public static uint GetMitamaMinimumStamina(int mitamaID)
	{
		FArrayMitamaData data = DataManager.GetArrayMitama();
		// Reads the PK_START kind, which these stamina helpers use for HP.
		return data.GetMinimumParam( mitamaID, ParamKind.PK_START );
	}//GetMitamaMinimumStamina()

	/// <summary>
	/// 指定したみたまIDのHP最大値取得
	/// </summary>
	/// <param name="mitamaID">みたまID</param>
	/// <returns>HP最大値なら値を返し、違うなら０を返す</returns>
	public static uint GetMitamaMaximumStamina(int mitamaID)
	{
		FArrayMitamaData data = DataManager.GetArrayMitama();
		return data.GetMaximumParam( mitamaID, ParamKind.PK_START );
	}//GetMitamaMaximumStamina()

	/// <summary>
	/// 指定したみたまIDの攻撃力最小値取得
	/// </summary>
	/// <param name="mitamaID">みたまID</param>
	/// <returns>攻撃力最小値なら値を返し、違うなら０を返す</returns>
	public static uint GetMitamaMinimumAttack(int mitamaID)
	{
		FArrayMitamaData data = DataManager.GetArrayMitama();
		return data.GetMinimumParam( mitamaID, ParamKind.PK_ATTACK );
	}//GetMitamaMinimumAttack()

	/// <summary>
	/// 指定したみたまIDの攻撃力最大値取得
	/// </summary>
	/// <param name="mitamaID">みたまID</param>
	/// <returns>攻撃力最大値なら値を返し、違うなら０を返す</returns>
	public static uint GetMitamaMaximumAttack(int mitamaID)
	{
		FArrayMitamaData data = DataManager.GetArrayMitama();
		return data.GetMaximumParam( mitamaID, ParamKind.PK_ATTACK );
	}//GetMitamaMaximumAttack()

	public static uint GetMitamaSpeed(int mitamaID)
	{
		FArrayMitamaData data = DataManager.GetArrayMitama();
		return data.GetSpeed( mitamaID );
	}//GetMitamaSpeed()

	/// <summary>
	/// Master cost by ID, separate from the VMitama overloads that price owned instances.
	/// </summary>
	public static uint GetMitamaCost(int mitamaID)
	{
		FArrayMitamaData data = DataManager.GetArrayMitama();
		return data.GetCost( mitamaID );
	}//GetMitamaCost()

	public static string[] GetMitamaCampaignStillName(uint param)
	{
		// Builds three sprite names from a number: the hundreds part, a fixed name ending in _10,
		// and the tens digit. Example: 372 gives _03, _10 and _07 (37 − 3×10 = 7); the units digit
		// is dropped. {0:00} only pads, so a hundreds part of 100 or more prints all its digits.
		string[] ret = new string[3] {"","",""};
		uint parameterShareKeta3 = param/100;
		ret[0] = string.Format("mtm_prt_success_num_{0:00}",parameterShareKeta3);
		ret[1] = "mtm_prt_success_num_10";
		uint keta1 = param / 100;
		uint keta2 = param / 10;
		keta2 = keta2 - (keta1 * 10);
		ret[2] = string.Format("mtm_prt_success_num_{0:00}",keta2);
		return ret;
	}

	public static string GetAttributeName(Attribute attr)
	{
		string ret = string.Empty;
		if( ( 0 <= (int)attr )&&( (int)attr < (int)Attribute.MAX_ATTRIBUTE ) ){
			// The attribute messages must follow BATTLE_UI_CARD_ZAN in the same order as
			// Attribute. Out-of-range values give an empty string.
			ret = SysMsgManager.GetMsg( (E_SYS_MSG)(E_SYS_MSG.BATTLE_UI_CARD_ZAN + (int)attr) );
		}
		return ret;
	}

	public static UIAtlas GetMitamaAtlas(UIAtlas[] atlases, string stillName)
	{
		UIAtlas ret = null;
		if (atlases != null) {
			
			// アトラス検索
			foreach (UIAtlas atlas in atlases) {
				
				// Returns the first atlas that holds a sprite with this name. Returns null when
				// atlases is null or no atlas has the sprite; each entry must be non-null.
				if (atlas.GetSprite (stillName) != null) {
					
					ret = atlas;
					break;
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// 非リーダーデッキが存在するかどうか
	/// </summary>
	/// <returns><c>true</c>, if exist non-leader deck was ared, <c>false</c> otherwise.</returns>
	public static bool IsExistNonLeaderDeck()
	{
		bool isExist = false;
		
		// Checks slot 0 of each deck index 0 to 5, and one deck without a valid UID there makes
		// the result true. The loop does not stop early, but later decks cannot reset the flag.
		for (int i = 0; i < 6; i++) {
			
			VMitama[] mitama = MitamaUtil.GetDeckMitama(i);
			ushort[] uids = MitamaUtil.GetMitamaUIDs(mitama);
			
			// デッキのリーダーにみたまがセットされていない場合
			if (!MitamaUtil.IsValidMitamaUID(uids[0])) {
				
				isExist = true;
			}
		}
		
		return isExist;
	}//IsExistNonLeaderDeck

	/// <summary>
	/// みたまのパッシブスキルのパラメーターを取得
	/// </summary>
	/// <param name="mitamaID">みたまID</param>
	/// <param name="awakeCount">覚醒回数</param>
	/// <param name="type">パッシブスキルのタイプ</param>
	public static int GetPassiveParam( int mitamaID, int awakeCount, PassiveSkillType type )
	{
		int parameter = 0;

		FArrayMitamaData mtmData = DataManager.GetArrayMitama();
		FArrayPassiveSkillData psData = DataManager.GetArrayPassiveSkill ();

		// みたま所持パッシブスキル数
		int num = GetMitamaPassiveSkillNum (mitamaID);

		// num counts only non-zero skill IDs, and the loop visits slot indexes 0 to num−1. A slot
		// adds its parameters only when its type matches and awakeCount exceeds its index, so
		// awakeCount 2 admits slots 0 and 1.
		for (int i = 0; i < num; i++) {				
			
			// IDの取得
			int id = mtmData.GetPassiveSkillID (mitamaID, i);

			// パッシブを取得
			PassiveSkillType tmpType = psData.GetEffectType (id);

			// パッシブのタイプが指定のものであり　かつ　覚醒数がiを超えていれば 
			if (tmpType == type && awakeCount > i) {

				// All eight effect parameters of a matching skill are summed into one value.
				for (int j = 0; j < 8; j++) {
					
					// パラメータ加算
					parameter += psData.GetEffectParam (id, j);
				}
			}
		}
		
		return parameter;
	}//GetPassiveParam()

	/// <summary>
	/// みたまのパッシブスキルを取得する
	/// </summary>
	/// <returns>パッシブスキルの数</returns>
	/// <param name="mitamaID">みたまＩＤ</param>
	public static int GetMitamaPassiveSkillNum(int mitamaID)
	{
		int num = 0;
		
		FArrayMitamaData data = DataManager.GetArrayMitama();
		int iNum = data.GetPassiveSkillNum(mitamaID);
	
		// Counts non-zero skill IDs across the master's slots, so empty slots in between do not
		// count.
		for (int i = 0; i < iNum; i++) {
			
			// IDの取得
			int id = data.GetPassiveSkillID (mitamaID, i);			
			
			// IDが０以外なら所持している
			if( id != 0 ){
				num += 1;
			}//if
		}
		
		return num;
	}//GetMitamaPassiveSkillNum()

	/// <summary>
	/// みたまの特殊技のコスト減少数を取得する
	/// </summary>
	public static int GetMitamaSpecialSkillReduction(int mitamaID, int awakeCount)
	{
		int num = 0;
		
		FArrayMitamaData mtmData = DataManager.GetArrayMitama();
		FArrayPassiveSkillData psData = DataManager.GetArrayPassiveSkill ();

		// みたま所持パッシブスキル数
		int mtmNum = mtmData.GetPassiveSkillNum (mitamaID);

		// Unlike GetPassiveParam, this walks every master slot and skips zero IDs inside the loop.
		// Only PST_TYPE_05 skills below the awake count add their eight parameters.
		for (int i = 0; i < mtmNum; i++) {	
			
			if (awakeCount > i) {
				
				// IDの取得
				int id = mtmData.GetPassiveSkillID (mitamaID, i);		
				
				// IDが０なら所持していない
				if (id != 0) {
					
					// パッシブを取得
					PassiveSkillType type = psData.GetEffectType (id);
					
					// パッシブのタイプが技ポイント下げであり　かつ　覚醒数がiを超えていれば 
					if (type == PassiveSkillType.PST_TYPE_05) {
						
						for (int j = 0; j < 8; j++) {
							
							// パラメータ取得
							int val = psData.GetEffectParam (id, j);
							// 加算
							num += val;
						}
					}
				}
			}
		}
		
		return num;
	}//GetMitamaSpecialSkillReduction()

	/// <summary>
	/// パッシブによるコスト減少を適応したコストを返す
	/// </summary>
	public static int GetMitamaSpecialSkillPointCost(int mitamaID, int awakeCount)
	{
		//個数を減らす
		int reduction = GetMitamaSpecialSkillReduction (mitamaID, awakeCount);
		
		//通常技取得
		int specialId = DataManager.GetArrayMitama().GetSkillID(mitamaID);
		
		//コスト取得---通常
		int spCost = DataManager.GetArraySkill().GetPointCost (specialId);
		
		//計算結果を返す
		return	spCost - reduction;
	}//GetMitamaSpecialSkillPointCost()

	/// <summary>
	/// 指定したみたまのパッシブスキルがすべて覚醒しているか
	/// </summary>
	/// <returns></returns>
	public static bool IsAwakeAllPassiveSkill(int mitamaID, int awakeCount)
	{
		bool ret = false;

		// みたまのパッシブ数を取得
		int num = GetMitamaPassiveSkillNum (mitamaID);

		// みたまの指定した取得数が指定パッシブの数の時
		if (num <= awakeCount) {
			// True once awakeCount reaches the number of held skills, so a mitama with no passive
			// skills always counts as fully awake.
			ret = true;
		} 

		return ret;
	}

	/// <summary>
	/// Get Passive Skill icon list.
	/// </summary>
	/// <returns>The dispplay passive skill icon list.</returns>
	/// <param name="mitama">Mitama.</param>
	public static List<string> GetDispPassiveSkillIconList( PlayerMitama mitama )
	{
		List<string> iconList = new List<string> ();
		// Only awakened slots get icons. When passive skills are not active, the count drops to 0
		// and the list comes back empty.
		int awakeCount = mitama.AwakeCount ();

		if (!mitama.IsActuatePassiveSkill) {
			awakeCount = 0;
		}

		for (int i = 0; i < awakeCount; i++) {

			int passiveSkillId = DataManager.GetArrayMitama().GetPassiveSkillID (mitama.MitamaID, i);
			PassiveSkillType passiveType = DataManager.GetArrayPassiveSkill().GetEffectType (passiveSkillId);
			
			switch (passiveType) {
			case PassiveSkillType.PST_TYPE_03:

				// For PST_TYPE_03, skill IDs 21 to 30 inclusive use icon _00 and all other IDs use
				// _01. Types other than 03, 04 and 08 add no icon, so the list can be shorter than
				// the awake count.
				if (passiveSkillId >= 21 && passiveSkillId <= 30) {
					iconList.Add ("com_mrk_bltskill_00");
				} else {
					iconList.Add ("com_mrk_bltskill_01");
				}

				break;

			case PassiveSkillType.PST_TYPE_04:

				iconList.Add ("com_mrk_bltskill_03");
				break;

			case PassiveSkillType.PST_TYPE_08:

				iconList.Add ("com_mrk_bltskill_02");
				break;
			default:
				break;
			}
			
		}
		return iconList;
	}
}//MitamaUtil
