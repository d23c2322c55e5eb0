/// <summary>
/// Request payload types for friend actions, each deriving from JSONPack; most carry one uint
/// m_player_id naming the target player, while the approval type declares no fields of its own.
/// </summary>
public class S_SEND_FRIEND_REMOVE_DATA : JSONPack
{
	public uint m_player_id;		// 友達ID
};

/// <summary>
/// Declares no fields, so it holds only what JSONPack itself defines.
/// </summary>
public class S_SEND_FRIEND_APPROVAL_DATA : JSONPack
{
};

public class S_SEND_FRIEND_SEARCH_DATA : JSONPack
{
	public uint m_player_id;		// 検索する友達ID
};

public class S_SEND_FRIEND_REQUEST_DATA : JSONPack
{
	public uint m_player_id;		// 友達要請するプレイヤーID
};

public class S_SEND_FRIEND_PERMIT_DATA : JSONPack
{
	public uint m_player_id;		// 承認するプレイヤーID
};

public class S_SEND_FRIEND_REFUSE_DATA : JSONPack
{
	public uint m_player_id;		// 禁止するプレイヤーID
};

public class S_SEND_FRIEND_READ_DATA : JSONPack
{
	public uint m_player_id;		// 既読にするプレイヤーID
};

public class S_SEND_FRIEND_FAVORITE_DATA : JSONPack
{
	public uint m_player_id;		// お気に入りに登録する友達ID
};
