/*
 * Builds client-side view objects from received server packets for presents, total and daily
 * rankings, ranking history, and special areas. Each packet holds parallel arrays, and one entry
 * is read at the same index across all of them. The container classes rebuild their lists from
 * scratch on each SetData call and expose getters that check the index and return a fixed fallback
 * when it is out of range. History and special-area entries also look up fixed data by ID through
 * DataManager, and every getter on them yields defaults when that lookup gave null. Relative times
 * from the server are turned into absolute times when an entry is built, so they depend on the
 * clock at that moment.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

//=============================================================================
//!	プレゼントテーブルクラス
//=============================================================================
public class VPresents
//=============================================================================
{
	//-------------------------------------------------------------------------
	//!	変数.
	//-------------------------------------------------------------------------
	// 通し番号.
	private		ushort		m_uid;
	// PresentType.
	private		byte		m_present_type;
	// プレゼントパラメータ.
	private		ushort		m_present_param;
	// ReasonType.
	private		byte		m_present_reason;
	// プレゼントパラメータ.
	private		ushort		m_present_reason_param;
	// プレゼント文字列.
	private		string		m_present_reason_string		= string.Empty;
	// プレゼント数.
	private		uint		m_present_count;
	// 時間.
	private		DateTime	m_time						= DateTime.Now;

	//-------------------------------------------------------------------------
	//!	関数.
	//-------------------------------------------------------------------------
	// コンストラクタ.
	public VPresents( S_RECV_PRESENTS_GAIN_DATA _param, int _id ) { if( _param != null ){
		// Reads entry _id from every parallel array of the packet, so _id must be in range for
		// each array or indexing throws. With a null packet nothing is read: the ushort, byte and
		// uint fields stay 0, the string stays empty and m_time is the construction time.
		m_uid						= _param.m_present_uid[_id];
		m_present_type				= _param.m_present_type[_id];
		m_present_param				= _param.m_present_param[_id];
		m_present_reason			= _param.m_present_reason[_id];
		m_present_reason_param		= _param.m_present_reason_param[_id];
		m_present_reason_string		= _param.m_present_reason_string[_id];
		// Turns each literal backslash-n pair sent by the server into a real line break, so a
		// reason such as A\nB shows on two lines. The array element must not be null, because
		// Replace is called on it.
		m_present_reason_string		= m_present_reason_string.Replace( "\\n", "\n" );
		m_present_count				= _param.m_present_count[_id];
		// The packet gives how many seconds ago the present was granted, so subtracting it from
		// the current local time gives an absolute time. For example, 3600 yields a time one hour
		// before this entry was built. The result drifts from the server's clock if the device
		// clock is wrong.
		m_time						= DateTime.Now.AddSeconds( -_param.m_present_time[_id] );}}
	/// <summary>
	/// Same field mapping as the gain-packet constructor, applied to the receive packet's arrays.
	/// </summary>
	public VPresents( S_RECV_PRESENTS_RECEIVE_DATA _param, int _id ) { if( _param != null ){
		m_uid						= _param.m_present_uid[_id];
		m_present_type				= _param.m_present_type[_id];
		m_present_param				= _param.m_present_param[_id];
		m_present_reason			= _param.m_present_reason[_id];
		m_present_reason_param		= _param.m_present_reason_param[_id];
		m_present_reason_string		= _param.m_present_reason_string[_id];
		m_present_reason_string		= m_present_reason_string.Replace( "\\n", "\n" );
		m_present_count				= _param.m_present_count[_id];
		m_time						= DateTime.Now.AddSeconds( -_param.m_present_time[_id] );}}
	/// <summary>
	/// Same field mapping, applied to the partial-receive packet's arrays.
	/// </summary>
	public VPresents( S_RECV_PRESENTS_RECEIVE_PARTS_DATA _param, int _id ) { if( _param != null ){
		m_uid						= _param.m_present_uid[_id];
		m_present_type				= _param.m_present_type[_id];
		m_present_param				= _param.m_present_param[_id];
		m_present_reason			= _param.m_present_reason[_id];
		m_present_reason_param		= _param.m_present_reason_param[_id];
		m_present_reason_string		= _param.m_present_reason_string[_id];
		m_present_reason_string		= m_present_reason_string.Replace( "\\n", "\n" );
		m_present_count				= _param.m_present_count[_id];
		m_time						= DateTime.Now.AddSeconds( -_param.m_present_time[_id] );}}
	/// <summary>
	/// Same field mapping, applied to the receive-all packet's arrays.
	/// </summary>
	public VPresents( S_RECV_PRESENTS_RECEIVE_ALL_DATA _param, int _id ) { if( _param != null ){
		m_uid						= _param.m_present_uid[_id];
		m_present_type				= _param.m_present_type[_id];
		m_present_param				= _param.m_present_param[_id];
		m_present_reason			= _param.m_present_reason[_id];
		m_present_reason_param		= _param.m_present_reason_param[_id];
		m_present_reason_string		= _param.m_present_reason_string[_id];
		m_present_reason_string		= m_present_reason_string.Replace( "\\n", "\n" );
		m_present_count				= _param.m_present_count[_id];
		m_time						= DateTime.Now.AddSeconds( -_param.m_present_time[_id] );}}

	public ushort	GetUID()				{ return m_uid; }
	/// <summary>
	/// Casts the stored byte straight to the enum with no range check, so a byte with no named
	/// member still comes back as that numeric enum value.
	/// </summary>
	public PresentType GetPresentType()		{ return (PresentType)m_present_type; }
	public ushort	GetPresentParam()		{ return m_present_param; }
	/// <summary>
	/// Same unchecked byte-to-enum cast as the present type.
	/// </summary>
	public ReasonType GetPresentReasonType(){ return (ReasonType)m_present_reason; }
	public ushort	GetPresentReasonParam()	{ return m_present_reason_param; }
	public string	GetPresentReasonString(){ return m_present_reason_string; }
	public uint		GetPresentCount()		{ return m_present_count; }
	public DateTime	GetTime()				{ return m_time; }
}

//=============================================================================
//!	プレゼントテーブルクラス
//=============================================================================
public class VPresentsData : VarBase
//=============================================================================
{
	//-------------------------------------------------------------------------
	//!	変数.
	//-------------------------------------------------------------------------
	// データ.
	private		List<VPresents>	m_arData;
	// 手前のプレゼントID.
	private		ushort			m_top_id;
	// 警告フラグ
	private		bool			m_warning_f;

	//-------------------------------------------------------------------------
	//!	関数.
	//-------------------------------------------------------------------------
	// コンストラクタ.
	public VPresentsData()
	{
		// The list is created once, and every SetData overload clears and refills this same
		// instance.
		m_arData		= new List<VPresents>();
	}
	// データ取得（指定ID）.
	public VPresents	GetData( int _id )		{ if( IsValidData( _id ) ){ return m_arData[_id]; }		return null; }
	/// <summary>
	/// Each getter below checks the index first and returns a fallback when it is out of range: 0,
	/// empty, a START enum member, or the current time. A caller cannot tell a real zero from a
	/// missing entry unless it compares the index with NUM first.
	/// </summary>
	public ushort		GetUID( int _id )		{ if( IsValidData( _id ) ){ return m_arData[_id].GetUID(); }		return 0; }
	/// <summary>
	/// PT_START is the fallback for an out-of-range index, so it also stands for "no entry".
	/// </summary>
	public PresentType	GetPresentType( int _id ) { if( IsValidData( _id ) ){ return m_arData[_id].GetPresentType(); }	return PresentType.PT_START; }
	public ushort		GetPresentParam( int _id ) { if( IsValidData( _id ) ){ return m_arData[_id].GetPresentParam(); }	return 0; }
	/// <summary>
	/// RT_START is returned for an out-of-range index, in the same way as PT_START above.
	/// </summary>
	public ReasonType	GetPresentReasonType( int _id ) { if( IsValidData( _id ) ){ return m_arData[_id].GetPresentReasonType(); } return ReasonType.RT_START; }
	public ushort		GetPresentReasonParam( int _id ) { if( IsValidData( _id ) ){ return m_arData[_id].GetPresentReasonParam(); } return 0; }
	public string		GetPresentReasonString( int _id ) { if( IsValidData( _id ) ){ return m_arData[_id].GetPresentReasonString(); } return string.Empty; }
	public uint			GetPresentCount( int _id ) { if( IsValidData( _id ) ){ return m_arData[_id].GetPresentCount(); }	return 0; }
	/// <summary>
	/// Falls back to DateTime.Now, so an invalid index yields a time that looks recent instead of
	/// an error value.
	/// </summary>
	public DateTime		GetTime( int _id )		{ if( IsValidData( _id ) ){ return m_arData[_id].GetTime(); }	return DateTime.Now; }
	// データ設定.
	public void SetData( S_RECV_PRESENTS_GAIN_DATA _param )
	{
		// A null packet leaves the previous list, top ID and warning flag untouched. A non-null
		// packet replaces the whole list, even when it has zero entries.
		if( _param != null ){
			// リストクリア.
			m_arData.Clear();
			// プレゼント数分読み進める.
			for( int i = 0; i < _param.m_presents_list_num; ++i ){
				// i runs from 0 to m_presents_list_num minus 1, so each parallel array must hold
				// at least that many elements.
				VPresents present = new VPresents( _param, i );
				// リストにデータ追加.
				m_arData.Add( present );}
			// データを記憶.
			m_top_id				= _param.m_top_id;
		}
	}
	/// <summary>
	/// Same rebuild as the gain overload, reading from the receive packet; the warning flag is not
	/// touched here.
	/// </summary>
	public void SetData( S_RECV_PRESENTS_RECEIVE_DATA _param )
	{
		if( _param != null ){
			// リストクリア.
			m_arData.Clear();
			// プレゼント数分読み進める.
			for( int i = 0; i < _param.m_presents_list_num; ++i ){
				// One VPresents per entry, built from index i of the receive packet's arrays.
				VPresents present = new VPresents( _param, i );
				// リストにデータ追加.
				m_arData.Add( present );}
			// データを記憶.
			m_top_id				= _param.m_top_id;
		}
	}
	/// <summary>
	/// Same rebuild for the partial-receive packet; the warning flag keeps whatever value it had
	/// before.
	/// </summary>
	public void SetData( S_RECV_PRESENTS_RECEIVE_PARTS_DATA _param )
	{
		if( _param != null ){
			// リストクリア.
			m_arData.Clear();
			// プレゼント数分読み進める.
			for( int i = 0; i < _param.m_presents_list_num; ++i ){
				// Entry i of the partial-receive packet becomes one VPresents.
				VPresents present = new VPresents( _param, i );
				// リストにデータ追加.
				m_arData.Add( present );}
			// データを記憶.
			m_top_id				= _param.m_top_id;
		}
	}
	/// <summary>
	/// Only this overload updates the warning flag, besides rebuilding the list and top ID.
	/// </summary>
	public void SetData( S_RECV_PRESENTS_RECEIVE_ALL_DATA _param )
	{
		if( _param != null ){
			// リストクリア.
			m_arData.Clear();
			// プレゼント数分読み進める.
			for( int i = 0; i < _param.m_presents_list_num; ++i ){
				// Entry i of the receive-all packet becomes one VPresents.
				VPresents present = new VPresents( _param, i );
				// リストにデータ追加.
				m_arData.Add( present );}
			// データを記憶.
			m_top_id				= _param.m_top_id;
			// Any value above zero counts as set. The other three overloads leave the flag as it
			// was, so it can carry over from an earlier receive-all packet.
			m_warning_f				= _param.m_warning_f > 0 ? true : false;
		}
	}
	// データ数.
	public int NUM			{ get{ return m_arData.Count; } }
	// 手前のプレゼントID.
	public ushort TopID		{ get{ return m_top_id; } }
	// 警告フラグ.
	public bool WarningF	{ get{ return m_warning_f; } }

	// データが存在するか.
	private bool IsValidData( int _id )
	{
		// データ配列出ない場合.
		if( _id < 0 || this.NUM <= _id ){
			// With NUM 3, indices 0, 1 and 2 pass, while -1 and 3 fail and make the getters return
			// their fallbacks.
			return false;}
		return true;
	}
}

//=============================================================================
//!	総夜ランキング/日替わりランキングテーブルクラス
//=============================================================================
public class VRanking
//=============================================================================
{
	//-------------------------------------------------------------------------
	//!	変数.
	//-------------------------------------------------------------------------
	// プレイヤーデータ.
	private		S_PLAYER_DATA	m_player;
	// 順位.
	private		uint			m_order;
	// 競争ポイント.
	private		uint			m_compe_point;
	// ユーザーフラグ.
	private		bool			m_user_f;

	//-------------------------------------------------------------------------
	//!	関数.
	//-------------------------------------------------------------------------
	// コンストラクタ.
	public VRanking( RankingType _type, S_RECV_RANKING_TOTAL_DATA _param, int _id ) { if( _param != null ){
		// The ranking type decides which set of arrays is read: RAT_START reads the m_top_ arrays
		// of the top list, and RAT_PLAYER reads the unprefixed arrays of the list around the
		// player. Any other type creates the player record but leaves order, points and flag at
		// zero.
		m_player						= new S_PLAYER_DATA();
		switch( _type ){
		case RankingType.RAT_START:
			// In this branch _id indexes the m_top_ arrays, so it must be below the packet's top
			// count.
			m_order						= _param.m_top_order[_id];
			m_compe_point				= _param.m_top_compe_point[_id];
			m_player.m_player_name		= _param.m_top_player_name[_id];
			m_player.m_player_level		= _param.m_top_player_level[_id];
			m_player.m_mitama.m_mitama_id	= _param.m_top_mitama_id[_id];
			m_player.m_mitama.m_level	= _param.m_top_level[_id];
			m_player.m_mitama.m_awake_count	= _param.m_top_awake_count[_id];
			m_player.m_mitama.m_stamina	= _param.m_top_stamina[_id];
			m_player.m_mitama.m_attack	= _param.m_top_attack[_id];
			m_player.m_mitama.m_stamina_plus	= _param.m_top_stamina_plus[_id];
			m_player.m_mitama.m_attack_plus	= _param.m_top_attack_plus[_id];
			m_player.m_mitama.m_cost_minus	= _param.m_top_cost_minus[_id];
			// Any value above zero marks the entry as flagged.
			m_user_f					= _param.m_top_user_f[_id] > 0 ? true :false;
			break;
		case RankingType.RAT_PLAYER:
			// In this branch _id indexes the unprefixed arrays, so it must be below the packet's
			// player count.
			m_order						= _param.m_order[_id];
			m_compe_point				= _param.m_compe_point[_id];
			m_player.m_player_name		= _param.m_player_name[_id];
			m_player.m_player_level		= _param.m_player_level[_id];
			m_player.m_mitama.m_mitama_id	= _param.m_mitama_id[_id];
			m_player.m_mitama.m_level	= _param.m_level[_id];
			m_player.m_mitama.m_awake_count	= _param.m_awake_count[_id];
			m_player.m_mitama.m_stamina	= _param.m_stamina[_id];
			m_player.m_mitama.m_attack	= _param.m_attack[_id];
			m_player.m_mitama.m_stamina_plus	= _param.m_stamina_plus[_id];
			m_player.m_mitama.m_attack_plus	= _param.m_attack_plus[_id];
			m_player.m_mitama.m_cost_minus	= _param.m_cost_minus[_id];
			// Same above-zero rule as the top-list flag.
			m_user_f					= _param.m_user_f[_id] > 0 ? true :false;
			break;}}}
	/// <summary>
	/// Same type-driven mapping as the total-ranking constructor, applied to the daily packet.
	/// </summary>
	public VRanking( RankingType _type, S_RECV_RANKING_DAILY_DATA _param, int _id ) { if( _param != null ){
		m_player						= new S_PLAYER_DATA();
		switch( _type ){
		// Top-list branch of the daily packet, reading the m_top_ arrays.
		case RankingType.RAT_START:
			m_order						= _param.m_top_order[_id];
			m_compe_point				= _param.m_top_compe_point[_id];
			m_player.m_player_name		= _param.m_top_player_name[_id];
			m_player.m_player_level		= _param.m_top_player_level[_id];
			m_player.m_mitama.m_mitama_id	= _param.m_top_mitama_id[_id];
			m_player.m_mitama.m_level	= _param.m_top_level[_id];
			m_player.m_mitama.m_awake_count	= _param.m_top_awake_count[_id];
			m_player.m_mitama.m_stamina	= _param.m_top_stamina[_id];
			m_player.m_mitama.m_attack	= _param.m_top_attack[_id];
			m_player.m_mitama.m_stamina_plus	= _param.m_top_stamina_plus[_id];
			m_player.m_mitama.m_attack_plus	= _param.m_top_attack_plus[_id];
			m_player.m_mitama.m_cost_minus	= _param.m_top_cost_minus[_id];
			m_user_f					= _param.m_top_user_f[_id] > 0 ? true :false;
			break;
		// Player-list branch of the daily packet, reading the unprefixed arrays.
		case RankingType.RAT_PLAYER:
			m_order						= _param.m_order[_id];
			m_compe_point				= _param.m_compe_point[_id];
			m_player.m_player_name		= _param.m_player_name[_id];
			m_player.m_player_level		= _param.m_player_level[_id];
			m_player.m_mitama.m_mitama_id	= _param.m_mitama_id[_id];
			m_player.m_mitama.m_level	= _param.m_level[_id];
			m_player.m_mitama.m_awake_count	= _param.m_awake_count[_id];
			m_player.m_mitama.m_stamina	= _param.m_stamina[_id];
			m_player.m_mitama.m_attack	= _param.m_attack[_id];
			m_player.m_mitama.m_stamina_plus	= _param.m_stamina_plus[_id];
			m_player.m_mitama.m_attack_plus	= _param.m_attack_plus[_id];
			m_player.m_mitama.m_cost_minus	= _param.m_cost_minus[_id];
			m_user_f					= _param.m_user_f[_id] > 0 ? true :false;
			break;}}}

	/// <summary>
	/// These getters read straight from the player record without a null check, so they rely on the
	/// constructor having received a non-null packet.
	/// </summary>
	public string	GetPlayerName()			{ return m_player.m_player_name; }
	public ushort	GetPlayerLevel()		{ return m_player.m_player_level; }
	public DateTime	GetPlayerPlayTime()		{ return m_player.m_login_time; }
	public ushort	GetPlayerMitamaID()		{ return m_player.m_mitama.m_mitama_id; }
	public byte		GetPlayerMitamaLevel()	{ return m_player.m_mitama.m_level; }
	public byte		GetPlayerMitamaAwakeCount(){ return m_player.m_mitama.m_awake_count; }
	public uint		GetPlayerStaminaBase()	{ return m_player.m_mitama.m_stamina; }
	public uint		GetPlayerAttackBase()	{ return m_player.m_mitama.m_attack; }
	public byte		GetPlayerStaminaPlus()	{ return m_player.m_mitama.m_stamina_plus; }
	public byte		GetPlayerAttackPlus()	{ return m_player.m_mitama.m_attack_plus; }
	public byte		GetPlayerCostMinus()	{ return m_player.m_mitama.m_cost_minus; }
	public uint		GetOrder()				{ return m_order; }
	public uint		GetCompePoint()			{ return m_compe_point; }
	public bool		GetUserF()				{ return m_user_f; }
}

//=============================================================================
//!	総夜ランキング/日替わりランキングテーブルクラス
//=============================================================================
public class VRankingData : VarBase
//=============================================================================
{
	//-------------------------------------------------------------------------
	//!	変数.
	//-------------------------------------------------------------------------
	// データ（手前）.
	private		List<VRanking>	m_arData_Top;
	// データ（プレイヤー）.
	private		List<VRanking>	m_arData_Player;
	// 取得対象者の順位.
	private		uint			m_target_order;
	// 取得対象者の総合点.
	private		uint			m_target_compe_point;

	//-------------------------------------------------------------------------
	//!	関数.
	//-------------------------------------------------------------------------
	// コンストラクタ.
	public VRankingData()
	{
		// There are two separate lists: the top list is indexed with RAT_START and the player list
		// with RAT_PLAYER.
		m_arData_Top	= new List<VRanking>();
		m_arData_Player	= new List<VRanking>();
	}
	// データ取得（指定ID）.
	public VRanking GetData( RankingType _type, int _id ) { if( IsValidData( _type, _id ) ){ switch( _type ){
		// IsValidData has already checked _id against the list chosen by _type, so indexing here
		// is in range.
		case RankingType.RAT_START:	return m_arData_Top[_id];
		case RankingType.RAT_PLAYER:return m_arData_Player[_id];
		}}		return null; }
	/// <summary>
	/// Every getter below follows the same pattern: check the type and the index, pick the list by
	/// type, forward to that VRanking, and otherwise return a fallback.
	/// </summary>
	public string	GetPlayerName( RankingType _type, int _id ) { if( IsValidData( _type, _id ) ){ switch( _type ){
		case RankingType.RAT_START:	return m_arData_Top[_id].GetPlayerName();
		case RankingType.RAT_PLAYER:return m_arData_Player[_id].GetPlayerName();
		}}		return string.Empty; }
	public ushort	GetPlayerLevel( RankingType _type, int _id ) { if( IsValidData( _type, _id ) ){ switch( _type ){
		case RankingType.RAT_START:	return m_arData_Top[_id].GetPlayerLevel();
		case RankingType.RAT_PLAYER:return m_arData_Player[_id].GetPlayerLevel();
		}}		return 0; }
	public DateTime	GetPlayerPlayTime( RankingType _type, int _id ) { if( IsValidData( _type, _id ) ){ switch( _type ){
		case RankingType.RAT_START:	return m_arData_Top[_id].GetPlayerPlayTime();
		case RankingType.RAT_PLAYER:return m_arData_Player[_id].GetPlayerPlayTime();
		}}		return DateTime.Now; }
	public ushort	GetPlayerMitamaID( RankingType _type, int _id ) { if( IsValidData( _type, _id ) ){ switch( _type ){
		case RankingType.RAT_START:	return m_arData_Top[_id].GetPlayerMitamaID();
		case RankingType.RAT_PLAYER:return m_arData_Player[_id].GetPlayerMitamaID();
		}}		return 0; }
	public byte		GetPlayerMitamaLevel( RankingType _type, int _id ) { if( IsValidData( _type, _id ) ){ switch( _type ){
		case RankingType.RAT_START:	return m_arData_Top[_id].GetPlayerMitamaLevel();
		case RankingType.RAT_PLAYER:return m_arData_Player[_id].GetPlayerMitamaLevel();
		}}		return 0; }
	public uint		GetPlayerStaminaBase( RankingType _type, int _id ) { if( IsValidData( _type, _id ) ){ switch( _type ){
		case RankingType.RAT_START:	return m_arData_Top[_id].GetPlayerStaminaBase();
		case RankingType.RAT_PLAYER:return m_arData_Player[_id].GetPlayerStaminaBase();
		}}		return 0; }
	public uint		GetPlayerAttackBase( RankingType _type, int _id ) { if( IsValidData( _type, _id ) ){ switch( _type ){
		case RankingType.RAT_START:	return m_arData_Top[_id].GetPlayerAttackBase();
		case RankingType.RAT_PLAYER:return m_arData_Player[_id].GetPlayerAttackBase();
		}}		return 0; }
	public byte		GetPlayerStaminaPlus( RankingType _type, int _id ) { if( IsValidData( _type, _id ) ){ switch( _type ){
		case RankingType.RAT_START:	return m_arData_Top[_id].GetPlayerStaminaPlus();
		case RankingType.RAT_PLAYER:return m_arData_Player[_id].GetPlayerStaminaPlus();
		}}		return 0; }
	public byte		GetPlayerAttackPlus( RankingType _type, int _id ) { if( IsValidData( _type, _id ) ){ switch( _type ){
		case RankingType.RAT_START:	return m_arData_Top[_id].GetPlayerAttackPlus();
		case RankingType.RAT_PLAYER:return m_arData_Player[_id].GetPlayerAttackPlus();
		}}		return 0; }
	public byte		GetPlayerCostMinus( RankingType _type, int _id ) { if( IsValidData( _type, _id ) ){ switch( _type ){
		case RankingType.RAT_START:	return m_arData_Top[_id].GetPlayerCostMinus();
		case RankingType.RAT_PLAYER:return m_arData_Player[_id].GetPlayerCostMinus();
		}}		return 0; }
	/// <summary>
	/// Returns the rank stored in the entry, which is separate from TargetOrder, the rank of the
	/// player being looked up.
	/// </summary>
	public uint		GetOrder( RankingType _type, int _id ) { if( IsValidData( _type, _id ) ){ switch( _type ){
		case RankingType.RAT_START:	return m_arData_Top[_id].GetOrder();
		case RankingType.RAT_PLAYER:return m_arData_Player[_id].GetOrder();
		}}		return 0; }
	public uint		GetCompePoint( RankingType _type, int _id ) { if( IsValidData( _type, _id ) ){ switch( _type ){
		case RankingType.RAT_START:	return m_arData_Top[_id].GetCompePoint();
		case RankingType.RAT_PLAYER:return m_arData_Player[_id].GetCompePoint();
		}}		return 0; }
	public bool		GetUserF( RankingType _type, int _id ) { if( IsValidData( _type, _id ) ){ switch( _type ){
		case RankingType.RAT_START:	return m_arData_Top[_id].GetUserF();
		case RankingType.RAT_PLAYER:return m_arData_Player[_id].GetUserF();
		}}		return false; }
	// データ設定.
	public void SetData( S_RECV_RANKING_TOTAL_DATA _param )
	{
		// A null packet keeps all earlier data. Otherwise the target rank and points are replaced
		// first, and then both lists are rebuilt.
		if( _param == null )return;
		m_target_order			= _param.m_target_order;
		m_target_compe_point	= _param.m_target_compe_point;
		// リストクリア.
		m_arData_Top.Clear();
		// Both lists are cleared together, so the top list and the player list always come from
		// the same packet.
		m_arData_Player.Clear();
		// 手前ランキング分読み進める.
		for( int i = 0; i < _param.m_top_num; ++i ){
			// m_top_num entries are read from the m_top_ arrays and go into the top list.
			VRanking ranking = new VRanking( RankingType.RAT_START, _param, i );
			// リストにデータ追加.
			m_arData_Top.Add( ranking );}
		// プレイヤーランキング分読み進める.
		for( int i = 0; i < _param.m_num; ++i ){
			// m_num entries are read from the unprefixed arrays and go into the player list;
			// either count may be zero, which leaves that list empty.
			VRanking ranking = new VRanking( RankingType.RAT_PLAYER, _param, i );
			// リストにデータ追加.
			m_arData_Player.Add( ranking );}
	}
	/// <summary>
	/// Same rebuild as the total overload, using the daily packet.
	/// </summary>
	public void SetData( S_RECV_RANKING_DAILY_DATA _param )
	{
		if( _param == null )return;
		m_target_order			= _param.m_target_order;
		m_target_compe_point	= _param.m_target_compe_point;
		// リストクリア.
		m_arData_Top.Clear();
		m_arData_Player.Clear();
		// 手前ランキング分読み進める.
		for( int i = 0; i < _param.m_top_num; ++i ){
			// Top-list entry i from the daily packet.
			VRanking ranking = new VRanking( RankingType.RAT_START, _param, i );
			// リストにデータ追加.
			m_arData_Top.Add( ranking );}
		// プレイヤーランキング分読み進める.
		for( int i = 0; i < _param.m_num; ++i ){
			// Player-list entry i from the daily packet.
			VRanking ranking = new VRanking( RankingType.RAT_PLAYER, _param, i );
			// リストにデータ追加.
			m_arData_Player.Add( ranking );}
	}
	// データ数.
	public int NUM_TOP		{ get{ return m_arData_Top.Count; } }
	/// <summary>
	/// Used with NUM_TOP by IsValidData to bound the index for each ranking type.
	/// </summary>
	public int NUM_PLAYER	{ get{ return m_arData_Player.Count; } }
	// 取得対象者の順位.
	public uint TargetOrder	{ get{ return m_target_order; } }
	// 取得対象者の総合点.
	public uint TargetCompePoint { get{ return m_target_compe_point; } }

	// データが存在するか.
	private bool IsValidData( RankingType _type, int _id )
	{
		// 種類が正しくない場合.
		if( (int)_type < 0 || 2 <= (int)_type ){
			// Only underlying enum values 0 and 1 pass this check, and every other value makes all
			// getters return their fallbacks.
			return false;}

		// num stays 0 if the type passes the range check but matches neither case, which makes
		// every index fail the check below.
		int num = 0;
		switch( _type ){
		case RankingType.RAT_START:		num = NUM_TOP;		break;
		case RankingType.RAT_PLAYER:	num = NUM_PLAYER;	break;}
		// データ配列出ない場合.
		if( _id < 0 || num <= _id ){
			// With NUM_TOP 10 and RAT_START, indices 0 to 9 pass and 10 fails; RAT_PLAYER is
			// checked against NUM_PLAYER in the same way.
			return false;}
		return true;
	}
}

//=============================================================================
//!	競争ランキング履歴テーブルクラス
//=============================================================================
public class VRankingHistory
//=============================================================================
{
	//-------------------------------------------------------------------------
	//!	変数.
	//-------------------------------------------------------------------------
	// 競争ID.
	private		ushort					m_competition_id;
	// 競争ポイント.
	private		uint					m_compe_point;
	// 順位.
	private		uint					m_order;
	// 日付.
	private		DateTime				m_date = DateTime.Now;
	// 総合結果フラグ
	private		bool					m_total_f;
	// 固定データ.
	private		FCompetitionData		m_fix;

	//-------------------------------------------------------------------------
	//!	関数.
	//-------------------------------------------------------------------------
	// コンストラクタ.
	public VRankingHistory( S_RECV_RANKING_HISTORY_DATA _param, int _id ) { if( _param != null ){
		// Reads entry _id from each history array, and then resolves the competition's fixed data
		// from the ID that was just read.
		m_competition_id			= _param.m_competition_id[_id];
		m_compe_point				= _param.m_compe_point[_id];
		m_order						= _param.m_order[_id];
		// The date string must match the exact pattern of a four-digit year, two-digit month and
		// day, and a 24-hour time with seconds, or ParseExact throws FormatException, which also
		// aborts the SetData loop. The result carries no time zone, because the format has no
		// offset.
		m_date						= DateTime.ParseExact( _param.m_date[_id], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture );
		m_total_f					= _param.m_total_f[_id] > 0 ? true : false;
		// If the lookup finds no competition, m_fix is null and every getter returns its default,
		// even for values read from the packet such as points and rank.
		m_fix						= DataManager.GetCompetition( m_competition_id );	}}

	/// <summary>
	/// Every getter checks that the fixed data exists, including those that return packet fields.
	/// </summary>
	public ushort	GetCompetitionID()				{ if( IsValidData() ){ return m_competition_id; }	return 0; }
	public uint		GetCompePoint()					{ if( IsValidData() ){ return m_compe_point; }		return 0; }
	public uint		GetOrder()						{ if( IsValidData() ){ return m_order; }			return 0; }
	public DateTime	GetDate()						{ if( IsValidData() ){ return m_date; }				return DateTime.Now; }
	public bool		GetTotalF()						{ if( IsValidData() ){ return m_total_f; }			return false; }
	public string	GetName()						{ if( IsValidData() ){ return m_fix.Name; }			return string.Empty; }
	/// <summary>
	/// The reward and point indices are passed on to the fixed data unchecked, so their range rules
	/// are those of FCompetitionData.
	/// </summary>
	public ushort	GetGetCompePointID( int _index ){ if( IsValidData() ){ return m_fix.GetCompePointID( _index ); } return 0; }
	public byte		GetEntryRewardPointNum()		{ if( IsValidData() ){ return m_fix.EntryRewardPointNum; } return 0; }
	public ushort	GetEntryRewardPointID( int _index ){ if( IsValidData() ){ return m_fix.EntryRewardPointID( _index ); } return 0; }
	public byte		GetEntryRewardDailyNum()		{ if( IsValidData() ){ return m_fix.EntryRewardDailyNum; } return 0; }
	public ushort	GetEntryRewardDailyID( int _index ){ if( IsValidData() ){ return m_fix.EntryRewardDailyID( _index ); } return 0; }
	public byte		GetEntryRewardTotalNum()		{ if( IsValidData() ){ return m_fix.EntryRewardTotalNum; } return 0; }
	public ushort	GetEntryRewardTotalID( int _index ){ if( IsValidData() ){ return m_fix.EntryRewardTotalID( _index ); } return 0; }

	// データが存在するか.
	private bool IsValidData()
	{
		// 固定データがNULLの場合.
		if( m_fix == null ){
			// Fixed data that is missing makes the whole entry count as empty.
			return false;}
		return true;
	}
}

//=============================================================================
//!	競争ランキング履歴テーブルクラス
//=============================================================================
public class VRankingHistoryData : VarBase
//=============================================================================
{
	//-------------------------------------------------------------------------
	//!	変数.
	//-------------------------------------------------------------------------
	// データ.
	private		List<VRankingHistory>	m_arData;

	//-------------------------------------------------------------------------
	//!	関数.
	//-------------------------------------------------------------------------
	// コンストラクタ.
	public VRankingHistoryData()
	{
		// The history list is created once, and SetData clears and refills it.
		m_arData		= new List<VRankingHistory>();
	}
	// データ数.
	public int NUM			{ get{ return m_arData.Count; } }
	// データ取得（指定ID）.
	public VRankingHistory	GetData( int _id )		{ if( IsValidData( _id ) ){ return m_arData[_id]; }		return null; }
	/// <summary>
	/// Each getter first checks _id against NUM; the entry's own fixed-data check then applies as a
	/// second layer, so both must pass for real data to come back.
	/// </summary>
	public ushort			GetCompetitionID( int _id )		{ if( IsValidData( _id ) ){ return m_arData[_id].GetCompetitionID(); }	return 0; }
	public uint				GetCompePoint( int _id ) { if( IsValidData( _id ) ){ return m_arData[_id].GetCompePoint(); } return 0; }
	public uint				GetOrder( int _id )		{ if( IsValidData( _id ) ){ return m_arData[_id].GetOrder(); }	return 0; }
	/// <summary>
	/// Falls back to the current time for an invalid index or missing fixed data.
	/// </summary>
	public DateTime			GetDate( int _id )		{ if( IsValidData( _id ) ){ return m_arData[_id].GetDate(); }	return DateTime.Now; }
	public bool				GetTotalF( int _id )	{ if( IsValidData( _id ) ){ return m_arData[_id].GetTotalF(); }	return false; }
	public string			GetName( int _id )		{ if( IsValidData( _id ) ){ return m_arData[_id].GetName(); }	return string.Empty; }
	/// <summary>
	/// Only _id is checked here; _index goes unchanged to the entry and then to its fixed data.
	/// </summary>
	public ushort			GetGetCompePointID( int _id, int _index ){ if( IsValidData( _id ) ){ return m_arData[_id].GetGetCompePointID( _index ); } return 0; }
	public byte				GetEntryRewardPointNum( int _id ) { if( IsValidData( _id ) ){ return m_arData[_id].GetEntryRewardPointNum(); } return 0; }
	public ushort			GetEntryRewardPointID( int _id, int _index ) { if( IsValidData( _id ) ){ return m_arData[_id].GetEntryRewardPointID( _index ); } return 0; }
	public byte				GetEntryRewardDailyNum( int _id ) { if( IsValidData( _id ) ){ return m_arData[_id].GetEntryRewardDailyNum(); } return 0; }
	public ushort			GetEntryRewardDailyID( int _id, int _index ) { if( IsValidData( _id ) ){ return m_arData[_id].GetEntryRewardDailyID( _index ); } return 0; }
	public byte				GetEntryRewardTotalNum( int _id ) { if( IsValidData( _id ) ){ return m_arData[_id].GetEntryRewardTotalNum(); } return 0; }
	public ushort			GetEntryRewardTotalID( int _id, int _index ) { if( IsValidData( _id ) ){ return m_arData[_id].GetEntryRewardTotalID( _index ); } return 0; }

	// データ設定.
	public void SetData( S_RECV_RANKING_HISTORY_DATA _param )
	{
		// A null packet leaves the old history in place; a non-null one replaces it, even with
		// zero entries.
		if( _param != null ){
			// リストクリア.
			m_arData.Clear();
			// 競争ランキング数分読み進める.
			for( int i = 0; i < _param.m_history_num; ++i ){
				// m_history_num entries are built in order, and a bad date string at any index
				// throws before the rest are added.
				VRankingHistory history = new VRankingHistory( _param, i );
				// リストにデータ追加.
				m_arData.Add( history );}
		}
	}

	// データが存在するか.
	private bool IsValidData( int _id )
	{
		// データ配列出ない場合.
		if( _id < 0 || this.NUM <= _id ){
			// With NUM 0, every index fails, so all getters return their fallbacks.
			return false;}
		return true;
	}
}

//=============================================================================
//!	遭遇エリアテーブルクラス
//=============================================================================
public class VSpecialArea
//=============================================================================
{
	//-------------------------------------------------------------------------
	//!	変数.
	//-------------------------------------------------------------------------
	// 遭遇エリアID.
	private		ushort					m_special_area_id;
	// ステータス.
	private		byte					m_status;
	// ボーナスステータス.
	private		bool					m_bonus_status;
	// 遭遇演出タイプ.
	private		byte[]					m_campaign_type;
	// 遭遇演出パラメータ.
	private		ushort[]				m_campaign_param;
	// 遭遇演出終了時間.
	private		uint[]					m_campaign_time;
	// 遭遇エリア攻略限界.
	private		uint					m_playable_time;
	// 固定データ.
	private		FSpecialAreaData		m_fix;

	//-------------------------------------------------------------------------
	//!	関数.
	//-------------------------------------------------------------------------
	// コンストラクタ.
	public VSpecialArea( S_RECV_SPECIAL_COMMAND_DATA _param, int _id ) { if( _param != null ){
		// Reads entry _id from each special-area array, and stores the three event slots in fixed
		// arrays of length 3, which the index checks below depend on.
		m_special_area_id			= _param.m_special_area_id[_id];
		m_status					= _param.m_special_area_status[_id];
		// Any value above zero turns the bonus on.
		m_bonus_status				= _param.m_special_area_bonus_status[_id] > 0 ? true : false;
		m_campaign_type				= new byte[3];
		m_campaign_type[0]			= _param.m_special_campaign_type_1[_id];
		m_campaign_type[1]			= _param.m_special_campaign_type_2[_id];
		m_campaign_type[2]			= _param.m_special_campaign_type_3[_id];
		m_campaign_param			= new ushort[3];
		m_campaign_param[0]			= _param.m_special_campaign_param_1[_id];
		m_campaign_param[1]			= _param.m_special_campaign_param_2[_id];
		m_campaign_param[2]			= _param.m_special_campaign_param_3[_id];
		m_campaign_time				= new uint[3];
		// The server gives the remaining seconds for each slot, and adding them to the truncated
		// seconds since app start gives an end time on that same clock. For example, 120.7 seconds
		// since start plus 300 gives 420. Any comparison must therefore use realtimeSinceStartup,
		// not the wall clock.
		m_campaign_time[0]			= (uint)UnityEngine.Time.realtimeSinceStartup + _param.m_special_campaign_time_1[_id];
		m_campaign_time[1]			= (uint)UnityEngine.Time.realtimeSinceStartup + _param.m_special_campaign_time_2[_id];
		m_campaign_time[2]			= (uint)UnityEngine.Time.realtimeSinceStartup + _param.m_special_campaign_time_3[_id];
		// The play limit is turned into an end time on the seconds-since-start clock in the same
		// way.
		m_playable_time				= (uint)UnityEngine.Time.realtimeSinceStartup + _param.m_special_playable_time[_id];
		// A null result here makes every getter return its default.
		m_fix						= DataManager.GetSpecialArea( m_special_area_id );	}}

	public ushort		GetSpecialAreaID()			{ if( IsValidData() ){ return m_special_area_id; }	return 0; }
	/// <summary>
	/// Unchecked cast of the stored byte to the enum; STT_START means missing fixed data.
	/// </summary>
	public StatusType	GetStatus()					{ if( IsValidData() ){ return (StatusType)m_status; }	return StatusType.STT_START; }
	public bool			GetBonusStatus()			{ if( IsValidData() ){ return m_bonus_status; }	return false; }
	/// <summary>
	/// The slot getters check both the fixed data and the slot index, so only indices 0 to 2 reach
	/// the arrays.
	/// </summary>
	public CampaignType	GetCampaignType( int _index ) { if( IsValidData( _index ) ){ return (CampaignType)m_campaign_type[_index]; } return CampaignType.CT_START; }
	public ushort		GetCampaignParam( int _index ) { if( IsValidData( _index ) ){ return m_campaign_param[_index]; }	return 0; }
	public uint			GetCampaignTime( int _index ) { if( IsValidData( _index ) ){ return m_campaign_time[_index]; }	return 0; }
	/// <summary>
	/// Absolute end time on the seconds-since-start clock, not the remaining seconds.
	/// </summary>
	public uint			GetPlayableTime()			{ if( IsValidData() ){ return m_playable_time; }	return 0; }
	public string		GetName()					{ if( IsValidData() ){ return m_fix.Name; }	return string.Empty; }
	public string		GetExplanation()			{ if( IsValidData() ){ return m_fix.Explanation; }	return string.Empty; }
	public ushort		GetClientStillID()			{ if( IsValidData() ){ return m_fix.ClientStillID; }	return 0; }
	public string		GetClientName()				{ if( IsValidData() ){ return m_fix.ClientName; } return string.Empty; }
	public byte			GetEntrySpecialJobCount()	{ if( IsValidData() ){ return m_fix.EntrySpecialJobCount; }	return 0; }
	/// <summary>
	/// _index is not checked here; only the fixed data's presence is checked before forwarding.
	/// </summary>
	public ushort		GetEntrySpecialJobID( int _index ){ if( IsValidData() ){ return m_fix.EntrySpecialJobID( _index ); }	return 0; }
	/// <summary>
	/// Scans the three slots in order and returns the parameter of the first slot whose type
	/// matches; if slots 0 and 2 both hold the type, slot 0 wins. No match gives 0.
	/// </summary>
	public ushort		GetCampaignParam( CampaignType _type ) { if( IsValidData() ){ for( int i = 0; i < 3; ++i ){
		if( m_campaign_type[i] == (byte)_type ){ return m_campaign_param[i]; }} } return 0; }
	/// <summary>
	/// Same first-match scan, returning that slot's end time on the seconds-since-start clock; 0
	/// means no matching slot.
	/// </summary>
	public uint			GetCampaignTime( CampaignType _type ) { if( IsValidData() ){ for( int i = 0; i < 3; ++i ){
		if( m_campaign_type[i] == (byte)_type ){ return m_campaign_time[i]; }} } return 0; }

	// データが存在するか.
	private bool IsValidData( int _index = 0 )
	{
		// 固定データがNULLの場合.
		if( m_fix == null ){
			// Missing fixed data makes the whole area count as empty, even though the packet
			// fields were read.
			return false;}
		// The default _index of 0 always passes this range check, so calls without an index only
		// test for fixed data.
		if( _index < 0 || 3 <= _index ){
			return false;}
		return true;
	}
}
