/// <summary>
/// Payload types for present-box and message actions, all deriving from JSONPack. Present requests
/// select a box with m_top_id and a list with m_presents_list_num, then name items by ushort unique
/// IDs. Message requests name one item by unique ID or carry a recipient player ID and text, and
/// the gain and remove-all types declare no fields.
/// </summary>
public class S_SEND_PRESENTS_GAIN_DATA : JSONPack
{
	public ushort m_top_id;					// プレゼントBOXの値
	public ushort m_presents_list_num;		// 受け取るリスト[先頭リスト番号（何個目のリストから]
};

public class S_SEND_PRESENTS_RECEIVE_DATA : JSONPack
{
	public ushort m_top_id;					// プレゼントBOXの値
	public ushort m_presents_list_num;		// 受け取るリスト[リスト番号（何個目のリストか）]
	public ushort m_unique_id;				// 受け取るデータのユニークID
};

public class S_SEND_PRESENTS_RECEIVE_PARTS_DATA : JSONPack
{
	public ushort m_top_id;					// プレゼントBOXの値
	public ushort m_presents_list_num;		// 受け取るリスト[先頭リスト番号（何個目のリストから]
	/// <summary>
	/// Item count sent next to the m_unique_id array that lists those items.
	/// </summary>
	public ushort m_presents_num;			// 受け取る個数
	public ushort[] m_unique_id;			// 受け取るデータのユニークID
};

/// <summary>
/// Same field layout as the parts request, so only the type itself tells receiving everything apart
/// from receiving selected items.
/// </summary>
public class S_SEND_PRESENTS_RECEIVE_ALL_DATA : JSONPack
{
	public ushort m_top_id;					// プレゼントBOXの値
	public ushort m_presents_list_num;		// 受け取るリスト[先頭リスト番号（何個目のリストから]
	public ushort m_presents_num;			// 受け取る個数
	public ushort[] m_unique_id;			// 受け取るデータのユニークID
};

public class S_SEND_MESSAGE_GAIN_DATA : JSONPack
{
};

public class S_SEND_MESSAGE_REMOVE_DATA : JSONPack
{
	public ushort m_unique_id;		// 削除するデータのユニークID
};

public class S_SEND_MESSAGE_REMOVE_ALL_DATA : JSONPack
{
};

public class S_SEND_MESSAGE_PROTECT_DATA : JSONPack
{
	public ushort m_unique_id;		// 保護するデータのユニークID
};

public class S_SEND_MESSAGE_READ_DATA : JSONPack
{
	public ushort m_unique_id;		// 既読にするデータのユニークID
};

public class S_SEND_MESSAGE_SEND_DATA : JSONPack
{
	public uint m_player_id;		// メッセージを送信するプレイヤーID
	/// <summary>
	/// Left null unless assigned, since string fields default to null.
	/// </summary>
	public string m_message;		// メッセージ
};
