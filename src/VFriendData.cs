/*
 * Turns friend-related server packets into friend records and keeps them in a list for screens to
 * read by position or by player ID. Each VFriend constructor copies one column `_id` out of a
 * packet's parallel arrays into its own S_PLAYER_EX_DATA, and turns elapsed-second counts into
 * absolute DateTime values. VFriendData owns the list. Each SetData overload that takes a full
 * packet clears the list and rebuilds it. The read and favorite overloads instead change flags on
 * entries already in the list. Every index-based getter checks the index first and returns 0,
 * false, an empty string or the current time when it is out of range.
 */
using System.Collections.Generic;

/// <summary>
/// One friend entry, built from a single column of a packet. The packet type chosen decides which
/// of the relationship and help flags get filled; the rest keep their defaults.
/// </summary>
public class VFriend
{
	/// <summary>
	/// Reads element `_id` from every array in the packet, so `_id` must be below the length of
	/// each of them. When `_param` is null nothing is copied and m_friend_ex stays null.
	/// </summary>
	public													VFriend( S_RECV_FRIEND_GAIN_DATA _param, int _id )
	{
		if( _param != null )
		{
			m_friend_ex											= new S_PLAYER_EX_DATA();
			m_friend_ex.m_player_id								= _param.m_player_id[ _id ];
			m_friend_ex.m_player_name							= _param.m_player_name[ _id ];
			m_friend_ex.m_player_level							= _param.m_player_level[ _id ];
			// The packet carries how many seconds ago the player logged in, and this turns it into
			// a timestamp counted back from now. For example, 3600 gives one hour before this
			// object was built. The value is a snapshot and does not move forward afterwards.
			m_friend_ex.m_login_time							= System.DateTime.Now.AddSeconds( -( long )_param.m_login_time[ _id ] );
			m_friend_ex.m_mitama.m_mitama_id					= _param.m_mitama_id[ _id ];
			m_friend_ex.m_mitama.m_level						= _param.m_level[ _id ];
			m_friend_ex.m_mitama.m_awake_count					= _param.m_awake_count[ _id ];
			m_friend_ex.m_mitama.m_stamina						= _param.m_stamina[ _id ];
			m_friend_ex.m_mitama.m_attack						= _param.m_attack[ _id ];
			m_friend_ex.m_mitama.m_stamina_plus					= _param.m_stamina_plus[ _id ];
			m_friend_ex.m_mitama.m_attack_plus					= _param.m_attack_plus[ _id ];
			m_friend_ex.m_mitama.m_cost_minus					= _param.m_cost_minus[ _id ];
			// Any value above zero counts as set; only zero means false.
			m_friend_ex.m_favorite_f							= ( _param.m_favorite_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_ex.m_new_f									= ( _param.m_new_f[ _id ] > 0 ) ? ( true ) : ( false );
			// Same seconds-ago conversion as the login time, using the separate `m_time` array.
			m_friend_ex.m_time									= System.DateTime.Now.AddSeconds( -( long )_param.m_time[ _id ] );
			// The gain and remove packets carry no friend flag, so the flag is set to true here
			// without reading the packet.
			m_friend_f											= true;
		}
	}
	/// <summary>
	/// Same copy as the gain constructor, also marking the entry as a friend.
	/// </summary>
	public													VFriend( S_RECV_FRIEND_REMOVE_DATA _param, int _id )
	{
		if( _param != null )
		{
			m_friend_ex											= new S_PLAYER_EX_DATA();
			m_friend_ex.m_player_id								= _param.m_player_id[ _id ];
			m_friend_ex.m_player_name							= _param.m_player_name[ _id ];
			m_friend_ex.m_player_level							= _param.m_player_level[ _id ];
			m_friend_ex.m_login_time							= System.DateTime.Now.AddSeconds( -( long )_param.m_login_time[ _id ] );
			m_friend_ex.m_mitama.m_mitama_id					= _param.m_mitama_id[ _id ];
			m_friend_ex.m_mitama.m_level						= _param.m_level[ _id ];
			m_friend_ex.m_mitama.m_awake_count					= _param.m_awake_count[ _id ];
			m_friend_ex.m_mitama.m_stamina						= _param.m_stamina[ _id ];
			m_friend_ex.m_mitama.m_attack						= _param.m_attack[ _id ];
			m_friend_ex.m_mitama.m_stamina_plus					= _param.m_stamina_plus[ _id ];
			m_friend_ex.m_mitama.m_attack_plus					= _param.m_attack_plus[ _id ];
			m_friend_ex.m_mitama.m_cost_minus					= _param.m_cost_minus[ _id ];
			m_friend_ex.m_favorite_f							= ( _param.m_favorite_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_ex.m_new_f									= ( _param.m_new_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_ex.m_time									= System.DateTime.Now.AddSeconds( -( long )_param.m_time[ _id ] );
			m_friend_f											= true;
		}
	}
	/// <summary>
	/// Copies the shared fields only. The friend, request, approval and help flags stay false, and
	/// m_limit_time keeps the time this object was created.
	/// </summary>
	public													VFriend( S_RECV_FRIEND_APPROVAL_DATA _param, int _id )
	{
		if( _param != null )
		{
			m_friend_ex											= new S_PLAYER_EX_DATA();
			m_friend_ex.m_player_id								= _param.m_player_id[ _id ];
			m_friend_ex.m_player_name							= _param.m_player_name[ _id ];
			m_friend_ex.m_player_level							= _param.m_player_level[ _id ];
			m_friend_ex.m_login_time							= System.DateTime.Now.AddSeconds( -( long )_param.m_login_time[ _id ] );
			m_friend_ex.m_mitama.m_mitama_id					= _param.m_mitama_id[ _id ];
			m_friend_ex.m_mitama.m_level						= _param.m_level[ _id ];
			m_friend_ex.m_mitama.m_awake_count					= _param.m_awake_count[ _id ];
			m_friend_ex.m_mitama.m_stamina						= _param.m_stamina[ _id ];
			m_friend_ex.m_mitama.m_attack						= _param.m_attack[ _id ];
			m_friend_ex.m_mitama.m_stamina_plus					= _param.m_stamina_plus[ _id ];
			m_friend_ex.m_mitama.m_attack_plus					= _param.m_attack_plus[ _id ];
			m_friend_ex.m_mitama.m_cost_minus					= _param.m_cost_minus[ _id ];
			m_friend_ex.m_favorite_f							= ( _param.m_favorite_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_ex.m_new_f									= ( _param.m_new_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_ex.m_time									= System.DateTime.Now.AddSeconds( -( long )_param.m_time[ _id ] );
		}
	}
	/// <summary>
	/// Besides the shared fields, takes the request, approval and friend flags from the packet,
	/// with each value above zero meaning true.
	/// </summary>
	public													VFriend( S_RECV_FRIEND_SEARCH_DATA _param, int _id )
	{
		if( _param != null )
		{
			m_friend_ex											= new S_PLAYER_EX_DATA();
			m_friend_ex.m_player_id								= _param.m_player_id[ _id ];
			m_friend_ex.m_player_name							= _param.m_player_name[ _id ];
			m_friend_ex.m_player_level							= _param.m_player_level[ _id ];
			m_friend_ex.m_login_time							= System.DateTime.Now.AddSeconds( -( long )_param.m_login_time[ _id ] );
			m_friend_ex.m_mitama.m_mitama_id					= _param.m_mitama_id[ _id ];
			m_friend_ex.m_mitama.m_level						= _param.m_level[ _id ];
			m_friend_ex.m_mitama.m_awake_count					= _param.m_awake_count[ _id ];
			m_friend_ex.m_mitama.m_stamina						= _param.m_stamina[ _id ];
			m_friend_ex.m_mitama.m_attack						= _param.m_attack[ _id ];
			m_friend_ex.m_mitama.m_stamina_plus					= _param.m_stamina_plus[ _id ];
			m_friend_ex.m_mitama.m_attack_plus					= _param.m_attack_plus[ _id ];
			m_friend_ex.m_mitama.m_cost_minus					= _param.m_cost_minus[ _id ];
			m_friend_ex.m_favorite_f							= ( _param.m_favorite_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_ex.m_new_f									= ( _param.m_new_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_ex.m_time									= System.DateTime.Now.AddSeconds( -( long )_param.m_time[ _id ] );
			m_request_f											= ( _param.m_request_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_approval_f										= ( _param.m_approval_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_f											= ( _param.m_friend_f[ _id ] > 0 ) ? ( true ) : ( false );
		}
	}
	/// <summary>
	/// Copies the shared fields only, like the approval constructor; the relationship and help
	/// flags stay false.
	/// </summary>
	public													VFriend( S_RECV_FRIEND_PERMIT_DATA _param, int _id )
	{
		if( _param != null )
		{
			m_friend_ex											= new S_PLAYER_EX_DATA();
			m_friend_ex.m_player_id								= _param.m_player_id[ _id ];
			m_friend_ex.m_player_name							= _param.m_player_name[ _id ];
			m_friend_ex.m_player_level							= _param.m_player_level[ _id ];
			m_friend_ex.m_login_time							= System.DateTime.Now.AddSeconds( -( long )_param.m_login_time[ _id ] );
			m_friend_ex.m_mitama.m_mitama_id					= _param.m_mitama_id[ _id ];
			m_friend_ex.m_mitama.m_level						= _param.m_level[ _id ];
			m_friend_ex.m_mitama.m_awake_count					= _param.m_awake_count[ _id ];
			m_friend_ex.m_mitama.m_stamina						= _param.m_stamina[ _id ];
			m_friend_ex.m_mitama.m_attack						= _param.m_attack[ _id ];
			m_friend_ex.m_mitama.m_stamina_plus					= _param.m_stamina_plus[ _id ];
			m_friend_ex.m_mitama.m_attack_plus					= _param.m_attack_plus[ _id ];
			m_friend_ex.m_mitama.m_cost_minus					= _param.m_cost_minus[ _id ];
			m_friend_ex.m_favorite_f							= ( _param.m_favorite_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_ex.m_new_f									= ( _param.m_new_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_ex.m_time									= System.DateTime.Now.AddSeconds( -( long )_param.m_time[ _id ] );
		}
	}
	/// <summary>
	/// Copies the shared fields only, like the approval constructor; the relationship and help
	/// flags stay false.
	/// </summary>
	public													VFriend( S_RECV_FRIEND_REFUSE_DATA _param, int _id )
	{
		if( _param != null )
		{
			m_friend_ex											= new S_PLAYER_EX_DATA();
			m_friend_ex.m_player_id								= _param.m_player_id[ _id ];
			m_friend_ex.m_player_name							= _param.m_player_name[ _id ];
			m_friend_ex.m_player_level							= _param.m_player_level[ _id ];
			m_friend_ex.m_login_time							= System.DateTime.Now.AddSeconds( -( long )_param.m_login_time[ _id ] );
			m_friend_ex.m_mitama.m_mitama_id					= _param.m_mitama_id[ _id ];
			m_friend_ex.m_mitama.m_level						= _param.m_level[ _id ];
			m_friend_ex.m_mitama.m_awake_count					= _param.m_awake_count[ _id ];
			m_friend_ex.m_mitama.m_stamina						= _param.m_stamina[ _id ];
			m_friend_ex.m_mitama.m_attack						= _param.m_attack[ _id ];
			m_friend_ex.m_mitama.m_stamina_plus					= _param.m_stamina_plus[ _id ];
			m_friend_ex.m_mitama.m_attack_plus					= _param.m_attack_plus[ _id ];
			m_friend_ex.m_mitama.m_cost_minus					= _param.m_cost_minus[ _id ];
			m_friend_ex.m_favorite_f							= ( _param.m_favorite_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_ex.m_new_f									= ( _param.m_new_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_ex.m_time									= System.DateTime.Now.AddSeconds( -( long )_param.m_time[ _id ] );
		}
	}
	/// <summary>
	/// Job packets add a help deadline, an already-helped flag and a friend flag on top of the
	/// shared fields.
	/// </summary>
	public													VFriend( S_RECV_JOB_DATA _param, int _id )
	{
		if( _param != null )
		{
			m_friend_ex											= new S_PLAYER_EX_DATA();
			m_friend_ex.m_player_id								= _param.m_player_id[ _id ];
			m_friend_ex.m_player_name							= _param.m_player_name[ _id ];
			m_friend_ex.m_player_level							= _param.m_player_level[ _id ];
			m_friend_ex.m_login_time							= System.DateTime.Now.AddSeconds( -( long )_param.m_login_time[ _id ] );
			m_friend_ex.m_mitama.m_mitama_id					= _param.m_mitama_id[ _id ];
			m_friend_ex.m_mitama.m_level						= _param.m_level[ _id ];
			m_friend_ex.m_mitama.m_awake_count					= _param.m_awake_count[ _id ];
			m_friend_ex.m_mitama.m_stamina						= _param.m_stamina[ _id ];
			m_friend_ex.m_mitama.m_attack						= _param.m_attack[ _id ];
			m_friend_ex.m_mitama.m_stamina_plus					= _param.m_stamina_plus[ _id ];
			m_friend_ex.m_mitama.m_attack_plus					= _param.m_attack_plus[ _id ];
			m_friend_ex.m_mitama.m_cost_minus					= _param.m_cost_minus[ _id ];
			m_friend_ex.m_favorite_f							= ( _param.m_favorite_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_ex.m_new_f									= ( _param.m_new_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_ex.m_time									= System.DateTime.Now.AddSeconds( -( long )_param.m_time[ _id ] );
			// Unlike the elapsed times, this count is added to now, so it points into the future.
			// For example, 1800 puts the deadline 30 minutes after construction.
			m_limit_time										= System.DateTime.Now.AddSeconds( ( double )_param.m_limit_time[ _id ] );
			m_help_already_f									= ( _param.m_already_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_f											= ( _param.m_friend_f[ _id ] > 0 ) ? ( true ) : ( false );
		}
	}
	/// <summary>
	/// Fills the same fields as the job constructor, taking them from the special job packet.
	/// </summary>
	public													VFriend( S_RECV_SPECIAL_JOB_DATA _param, int _id )
	{
		if( _param != null )
		{
			m_friend_ex											= new S_PLAYER_EX_DATA();
			m_friend_ex.m_player_id								= _param.m_player_id[ _id ];
			m_friend_ex.m_player_name							= _param.m_player_name[ _id ];
			m_friend_ex.m_player_level							= _param.m_player_level[ _id ];
			m_friend_ex.m_login_time							= System.DateTime.Now.AddSeconds( -( long )_param.m_login_time[ _id ] );
			m_friend_ex.m_mitama.m_mitama_id					= _param.m_mitama_id[ _id ];
			m_friend_ex.m_mitama.m_level						= _param.m_level[ _id ];
			m_friend_ex.m_mitama.m_awake_count					= _param.m_awake_count[ _id ];
			m_friend_ex.m_mitama.m_stamina						= _param.m_stamina[ _id ];
			m_friend_ex.m_mitama.m_attack						= _param.m_attack[ _id ];
			m_friend_ex.m_mitama.m_stamina_plus					= _param.m_stamina_plus[ _id ];
			m_friend_ex.m_mitama.m_attack_plus					= _param.m_attack_plus[ _id ];
			m_friend_ex.m_mitama.m_cost_minus					= _param.m_cost_minus[ _id ];
			m_friend_ex.m_favorite_f							= ( _param.m_favorite_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_ex.m_new_f									= ( _param.m_new_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_ex.m_time									= System.DateTime.Now.AddSeconds( -( long )_param.m_time[ _id ] );
			m_limit_time										= System.DateTime.Now.AddSeconds( ( double )_param.m_limit_time[ _id ] );
			m_help_already_f									= ( _param.m_already_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_f											= ( _param.m_friend_f[ _id ] > 0 ) ? ( true ) : ( false );
		}
	}
	/// <summary>
	/// Fills the same fields as the job constructor, taking them from the event job packet.
	/// </summary>
	public													VFriend( S_RECV_EVENT_JOB_DATA _param, int _id )
	{
		if( _param != null )
		{
			m_friend_ex											= new S_PLAYER_EX_DATA();
			m_friend_ex.m_player_id								= _param.m_player_id[ _id ];
			m_friend_ex.m_player_name							= _param.m_player_name[ _id ];
			m_friend_ex.m_player_level							= _param.m_player_level[ _id ];
			m_friend_ex.m_login_time							= System.DateTime.Now.AddSeconds( -( long )_param.m_login_time[ _id ] );
			m_friend_ex.m_mitama.m_mitama_id					= _param.m_mitama_id[ _id ];
			m_friend_ex.m_mitama.m_level						= _param.m_level[ _id ];
			m_friend_ex.m_mitama.m_awake_count					= _param.m_awake_count[ _id ];
			m_friend_ex.m_mitama.m_stamina						= _param.m_stamina[ _id ];
			m_friend_ex.m_mitama.m_attack						= _param.m_attack[ _id ];
			m_friend_ex.m_mitama.m_stamina_plus					= _param.m_stamina_plus[ _id ];
			m_friend_ex.m_mitama.m_attack_plus					= _param.m_attack_plus[ _id ];
			m_friend_ex.m_mitama.m_cost_minus					= _param.m_cost_minus[ _id ];
			m_friend_ex.m_favorite_f							= ( _param.m_favorite_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_ex.m_new_f									= ( _param.m_new_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_ex.m_time									= System.DateTime.Now.AddSeconds( -( long )_param.m_time[ _id ] );
			m_limit_time										= System.DateTime.Now.AddSeconds( ( double )_param.m_limit_time[ _id ] );
			m_help_already_f									= ( _param.m_already_f[ _id ] > 0 ) ? ( true ) : ( false );
			m_friend_f											= ( _param.m_friend_f[ _id ] > 0 ) ? ( true ) : ( false );
		}
	}

	/// <summary>
	/// These getters read m_friend_ex, so they need an instance built from a non-null packet.
	/// </summary>
	public  uint											GetFriendPlayerID()						{ return m_friend_ex.m_player_id; }
	public  string											GetFriendName()							{ return m_friend_ex.m_player_name; }
	public  ushort											GetFriendLevel()						{ return m_friend_ex.m_player_level; }
	/// <summary>
	/// Returns the login timestamp worked out in the constructor, not a fresh calculation.
	/// </summary>
	public  System.DateTime									GetFriendPlayTime()						{ return m_friend_ex.m_login_time; }
	public  ushort											GetFriendMitamaID()						{ return m_friend_ex.m_mitama.m_mitama_id; }
	public  byte											GetFriendMitamaLevel()					{ return m_friend_ex.m_mitama.m_level; }
	public  byte											GetFriendAwakeCount()					{ return m_friend_ex.m_mitama.m_awake_count; }
	public  uint											GetFriendStaminaBase()					{ return m_friend_ex.m_mitama.m_stamina; }
	public  uint											GetFriendAttackBase()					{ return m_friend_ex.m_mitama.m_attack; }
	public  byte											GetFriendStaminaPlus()					{ return m_friend_ex.m_mitama.m_stamina_plus; }
	public  byte											GetFriendAttackPlus()					{ return m_friend_ex.m_mitama.m_attack_plus; }
	public  byte											GetFriendCostMinus()					{ return m_friend_ex.m_mitama.m_cost_minus; }
	public  bool											GetFavoriteF()							{ return m_friend_ex.m_favorite_f; }
	/// <summary>
	/// The only other way, besides construction, to change the favorite flag; VFriendData uses it
	/// when a favorite packet arrives.
	/// </summary>
	public	void											SetFavoriteF( bool _flag )				{ m_friend_ex.m_favorite_f = ( _flag ) ? ( true ) : ( false ); }
	public  bool											GetNewF()								{ return m_friend_ex.m_new_f; }
	/// <summary>
	/// VFriendData calls this with false when a read packet names this player.
	/// </summary>
	public  void											SetNewF( bool _flag )					{ m_friend_ex.m_new_f = ( _flag ) ? ( true ) : ( false ); }
	public  System.DateTime									GetTime()								{ return m_friend_ex.m_time; }
	/// <summary>
	/// For packets that carry no deadline this is the time the entry was created.
	/// </summary>
	public  System.DateTime									GetLimitTime()							{ return m_limit_time; }
	public  bool											GetAlreadyF()							{ return m_help_already_f; }
	public  bool											GetFriendF()							{ return m_friend_f; }
	public  bool											GetRequestF()							{ return m_request_f; }
	public  bool											GetApprovalF()							{ return m_approval_f; }

	/// <summary>
	/// Effective stamina is the base plus the plus count times a per-plus value from the adjust
	/// parameters. For example, base 500, plus 3 and a per-plus value of 10 give 530.
	/// </summary>
	public  uint											GetFriendStamina()						{ AdjustParam param = DataManager.Instance.adjust_param; uint stam_plus = ( uint )param.GetValue( E_PARAM.MITAMA_TAIRYOKU_PLUS_KISO ); return m_friend_ex.m_mitama.m_stamina + m_friend_ex.m_mitama.m_stamina_plus * stam_plus; }
	/// <summary>
	/// Same rule as stamina, using the attack base, the attack plus count and the attack per-plus
	/// value. For example, base 200, plus 2 and a per-plus value of 5 give 210.
	/// </summary>
	public  uint											GetFriendAttack()						{ AdjustParam param = DataManager.Instance.adjust_param; uint attk_plus = ( uint )param.GetValue( E_PARAM.MITAMA__KOUGEKI_PLUS_KISO ); return m_friend_ex.m_mitama.m_attack + m_friend_ex.m_mitama.m_attack_plus * attk_plus; }
	/// <summary>
	/// Speed is not in the packet; it is looked up in the mitama master table by mitama ID, and 0
	/// is returned when that table is not available.
	/// </summary>
	public  ushort											GetFriendSpeed()						{ FArrayMitamaData mitama_array = DataManager.GetArrayMitama(); if( mitama_array != null ) { return mitama_array.GetSpeed( m_friend_ex.m_mitama.m_mitama_id ); } return 0; }
	/// <summary>
	/// Master-table cost minus the friend's cost reduction, cast back to byte. For example, a cost
	/// of 12 with a reduction of 2 gives 10. Returns 0 when the table is not available.
	/// </summary>
	public  byte											GetFriendCost()							{ FArrayMitamaData mitama_array = DataManager.GetArrayMitama(); if( mitama_array != null ) { return ( byte )( mitama_array.GetCost( m_friend_ex.m_mitama.m_mitama_id ) - m_friend_ex.m_mitama.m_cost_minus ); } return 0; }

	/// <summary>
	/// Holds all per-player data copied from the packet. It is created only by the constructors.
	/// </summary>
	private S_PLAYER_EX_DATA								m_friend_ex;
	//ヘルプ
	private														bool m_help_already_f;
	//フレンド
	private														bool m_friend_f;
	//リクエスト
	private														bool m_request_f;
	//承認
	private														bool m_approval_f;
	//ヘルプ制限時間
	private														System.DateTime m_limit_time = System.DateTime.Now;
}

/// <summary>
/// The current set of friends from the most recent full packet. Positions in the list follow the
/// packet's column order.
/// </summary>
public class VFriendData : VarBase
{
	/// 独自定義 start ...
	private												List< VFriend > m_arData;

	/// <summary>
	/// Starts with an empty list, so NUM is 0 and every index getter returns its fallback value
	/// until a SetData call fills the list.
	/// </summary>
	public												VFriendData()
	{
		m_arData										= new List< VFriend >();
	}
	/// <summary>
	/// Number of entries, which is also the exclusive upper bound that IsValidData checks.
	/// </summary>
	public												int NUM
														{ get { return m_arData.Count; } }
	/// <summary>
	/// Returns null for an out-of-range index instead of throwing.
	/// </summary>
	public												VFriend GetData( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ];
		}
		return null;
	}
	/// <summary>
	/// Linear scan that returns the first entry with a matching player ID, or null when there is
	/// none.
	/// </summary>
	public												VFriend FindByPlayerID( uint _pid )
	{
		for( int ii = 0; ii < NUM; ii++ )
		{
			if( m_arData[ ii ].GetFriendPlayerID() == _pid )
			{
				return GetData( ii );
			}
		}
		return null;
	}
	/// <summary>
	/// The index-based getters below all follow this pattern: check the index, pass the call to the
	/// entry, or return a neutral value when the index is out of range.
	/// </summary>
	public												string GetFriendName( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetFriendName();
		}
		return string.Empty;
	}
	public												ushort GetFriendLevel( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetFriendLevel();
		}
		return 0;
	}
	/// <summary>
	/// Out of range returns the current time rather than a default DateTime, so callers that
	/// compute elapsed time get roughly zero.
	/// </summary>
	public												System.DateTime GetFriendPlayTime( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetFriendPlayTime();
		}
		return System.DateTime.Now;
	}
	public												ushort GetFriendMitamaID( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetFriendMitamaID();
		}
		return 0;
	}
	public												byte GetFriendMitamaLevel( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetFriendMitamaLevel();
		}
		return 0;
	}
	public												uint GetFriendStaminaBase( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetFriendStaminaBase();
		}
		return 0;
	}
	public												uint GetFriendAttackBase( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetFriendAttackBase();
		}
		return 0;
	}
	public												byte GetFriendStaminaPlus( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetFriendStaminaPlus();
		}
		return 0;
	}
	public												byte GetFriendAttackPlus( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetFriendAttackPlus();
		}
		return 0;
	}
	public												byte GetFriendCostMinus( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetFriendCostMinus();
		}
		return 0;
	}
	public												bool GetFavoriteF( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetFavoriteF();
		}
		return false;
	}
	public												bool GetNewF( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetNewF();
		}
		return false;
	}
	public												System.DateTime GetTime( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetTime();
		}
		return System.DateTime.Now;
	}
	public												System.DateTime GetLimitTime( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetLimitTime();
		}
		return System.DateTime.Now;
	}
	public												bool GetAlreadyF( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetAlreadyF();
		}
		return false;
	}
	public												bool GetFriendF( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetFriendF();
		}
		return false;
	}
	public												bool GetRequestF( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetRequestF();
		}
		return false;
	}
	public												bool GetApprovalF( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetApprovalF();
		}
		return false;
	}
	/// <summary>
	/// Replaces the whole list. A null packet leaves the current entries in place, while a packet
	/// with a count of zero empties the list.
	/// </summary>
	public												void SetData( S_RECV_FRIEND_GAIN_DATA _param )
	{
		if( _param != null )
		{
			m_arData.Clear();
			// The packet's `m_friend_num` sets how many columns are read, and each column index
			// becomes both the constructor's `_id` and the entry's position in the list.
			for( int ii = 0; ii < _param.m_friend_num; ii++ )
			{
				m_arData.Add( new VFriend( _param, ii ) );
			}
		}
	}
	public												void SetData( S_RECV_FRIEND_REMOVE_DATA _param )
	{
		if( _param != null )
		{
			m_arData.Clear();
			for( int ii = 0; ii < _param.m_friend_num; ii++ )
			{
				m_arData.Add( new VFriend( _param, ii ) );
			}
		}
	}
	public												void SetData( S_RECV_FRIEND_APPROVAL_DATA _param )
	{
		if( _param != null )
		{
			m_arData.Clear();
			for( int ii = 0; ii < _param.m_friend_num; ii++ )
			{
				m_arData.Add( new VFriend( _param, ii ) );
			}
		}
	}
	public												void SetData( S_RECV_FRIEND_SEARCH_DATA _param )
	{
		if( _param != null )
		{
			m_arData.Clear();
			for( int ii = 0; ii < _param.m_friend_num; ii++ )
			{
				m_arData.Add( new VFriend( _param, ii ) );
			}
		}
	}
	public												void SetData( S_RECV_FRIEND_PERMIT_DATA _param )
	{
		if( _param != null )
		{
			m_arData.Clear();
			for( int ii = 0; ii < _param.m_friend_num; ii++ )
			{
				m_arData.Add( new VFriend( _param, ii ) );
			}
		}
	}
	public												void SetData( S_RECV_FRIEND_REFUSE_DATA _param )
	{
		if( _param != null )
		{
			m_arData.Clear();
			for( int ii = 0; ii < _param.m_friend_num; ii++ )
			{
				m_arData.Add( new VFriend( _param, ii ) );
			}
		}
	}
	/// <summary>
	/// Does not rebuild the list. It clears the new flag on every entry whose player ID matches,
	/// and does nothing when no entry matches.
	/// </summary>
	public												void SetData( S_RECV_FRIEND_READ_DATA _param )
	{
		if( _param != null )
		{
			for( int ii = 0; ii < NUM; ii++ )
			{
				if( m_arData[ ii ].GetFriendPlayerID() == _param.m_player_id )
				{
					m_arData[ ii ].SetNewF( false );
				}
			}
		}
	}
	/// <summary>
	/// Sets the favorite flag on every matching entry from the packet's single value, where
	/// anything above zero means true.
	/// </summary>
	public												void SetData( S_RECV_FRIEND_FAVORITE_DATA _param )
	{
		if( _param != null )
		{
			for( int ii = 0; ii < NUM; ii++ )
			{
				if( m_arData[ ii ].GetFriendPlayerID() == _param.m_player_id )
				{
					m_arData[ ii ].SetFavoriteF( ( _param.m_favorite_f > 0 ) ? ( true ) : ( false ) );
				}
			}
		}
	}
	/// <summary>
	/// Rebuilds the list from a job packet, which also fills each entry's help deadline and flags.
	/// </summary>
	public												void SetData( S_RECV_JOB_DATA _param )
	{
		if( _param != null )
		{
			m_arData.Clear();
			for( int ii = 0; ii < _param.m_friend_num; ii++ )
			{
				m_arData.Add( new VFriend( _param, ii ) );
			}
		}
	}
	/// <summary>
	/// Rebuilds the list from a special job packet, one entry per column.
	/// </summary>
	public												void SetData( S_RECV_SPECIAL_JOB_DATA _param )
	{
		if( _param != null )
		{
			m_arData.Clear();
			for( int ii = 0; ii < _param.m_friend_num; ii++ )
			{
				m_arData.Add( new VFriend( _param, ii ) );
			}
		}
	}
	/// <summary>
	/// Rebuilds the list from an event job packet, one entry per column.
	/// </summary>
	public												void SetData( S_RECV_EVENT_JOB_DATA _param )
	{
		if( _param != null )
		{
			m_arData.Clear();
			for( int ii = 0; ii < _param.m_friend_num; ii++ )
			{
				m_arData.Add( new VFriend( _param, ii ) );
			}
		}
	}
	

	/// <summary>
	/// Rebuilds the list from a branch job packet in the same clear-then-add way, one entry per
	/// index up to `m_friend_num`.
	/// </summary>
	public												void SetData( S_RECV_BRANCH_JOB_DATA _param )
	{
		if( _param != null )
		{
			m_arData.Clear();
			for( int ii = 0; ii < _param.m_friend_num; ii++ )
			{
				m_arData.Add( new VFriend( _param, ii ) );
			}
		}
	}

	/// <summary>
	/// These wrappers pass through to the entry's calculated values, so they also depend on the
	/// adjust parameters or the mitama master table.
	/// </summary>
	public uint											GetFriendStamina( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetFriendStamina();
		}
		return 0;
	}
	public uint											GetFriendAttack( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetFriendAttack();
		}
		return 0;
	}
	public ushort										GetFriendSpeed( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetFriendSpeed();
		}
		return 0;
	}
	public byte											GetFriendCost( int _id )
	{
		if( IsValidData( _id ) )
		{
			return m_arData[ _id ].GetFriendCost();
		}
		return 0;
	}

	/// <summary>
	/// An index is valid only when it is in the range 0 to NUM − 1; negative values and NUM itself
	/// fail.
	/// </summary>
	private bool										IsValidData( int _id )
	{
		if( _id < 0 || NUM <= _id )
		{
			return false;
		}
		return true;
	}
	/// ... 独自定義 end
}
