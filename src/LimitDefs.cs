/// <summary>
/// 上限定義
/// </summary>
public class LimitDefs
{
    //■一般
    public const int INVALID_ID = 0;                        //無効値
    /// <summary>
    /// As with INVALID_ID, zero is reserved to mean no UID, so a valid UID is non-zero.
    /// </summary>
    public const int INVALID_UID = 0;                       //無効UID
    /// <summary>
    /// Rates are integers in hundredths of a percent: 10000 is 100.00%, so 2500 stands for 25.00%
    /// and 1 for 0.01%.
    /// </summary>
    public const int RATE_MAX = 10000;                      //レート上限値(100.00%)
    /// <summary>
    /// 0xFFFF is 65535, the largest 16-bit unsigned value, so voice and character IDs mark none at
    /// the top of that range instead of with zero as INVALID_ID does.
    /// </summary>
    public const int INVALID_VOICE_ID = 0xFFFF;             //無効ボイスID
    public const int INVALID_CHARA_ID = 0xFFFF;             //無効キャラID

    //■プレイヤー(※テーブル上限も併せて修正すること)
    public const int PLAYER_NAME_MAX = 20;                  //プレイヤー名上限
    /// <summary>
    /// The player level bounds here are 0 and 998.
    /// </summary>
    public const int PLAYER_LEVEL_MIN = 0;                  //レベル下限
    public const int PLAYER_LEVEL_MAX = 998;                //レベル上限
    public const int PLAYER_COMMENT_MAX = 48;               //コメント上限
    public const int PLAYER_EXPERIENCE_MAX = 999999999;     //経験値上限
    public const int PLAYER_COST_MAX = 9999;                //最大コスト上限
    public const int PLAYER_HAKU_MAX = 99999999;            //所持コスト上限
    public const int PLAYER_PLAYPOINT_MAX = 999;            //プレイポイント上限
	public const int PLAYER_HOUGYOKU_MAX = 99999999;        //星玉上限
	public const int PLAYER_FRIENDSHIP_MAX = 99999;         //フレンドシップ上限
	public const int PLAYER_MITAMA_LIMIT_MAX = 500;			//ミタマ所持数上限
	public const int PLAYER_FRIEND_LIMIT_MAX = 100;			//フレンド所持数上限
	public const int PLAYER_LOGIN_BONUS_MAX = 99999;		//ログインボーナス上限
    public const int PLAYER_BIRTH_YEAR_MIN = 1900;          //生年下限
    /// <summary>
    /// The month bounds match calendar months, 1 through 12.
    /// </summary>
    public const int PLAYER_BIRTH_MONTH_MIN = 1;            //生月下限
    public const int PLAYER_BIRTH_MONTH_MAX = 12;           //生月上限

    //■ミタマ(※テーブル上限も併せて修正すること)
    public const ushort INVALID_MITAMA_ID = 0;              //無効ミタマID
	/// <summary>
	/// The Mitama invalid IDs are ushort, unlike the int player constants, so zero still means
	/// invalid but IDs fit within 0 to 65535.
	/// </summary>
	public const ushort INVALID_MITAMA_UID = 0;             //無効ミタマUID
	public const int MITAMA_LEVEL_MIN = 0;                  //ミタマレベル下限
	public const int MITAMA_LEVEL_MAX = 98;                 //ミタマレベル上限
	public const int MITAMA_EXPERIENCE_MAX = 9999999;       //ミタマ経験値上限
    public const int MITAMA_PLUS_MAX = 99;                  //ミタマ魂上限
	public const int MITAMA_SALE_MAX = 10;                  //ミタマ売却上限
	public const int MITAMA_COLLABO_MAX = 5;                //ミタマコラボ上限
	public const int MITAMA_EVOLUTION_MAX = 5;              //ミタマ進化上限

    //■ガチャ
    public const int LOT_FREE_MAX = 10;                     //フリー抽選回数上限
    /// <summary>
    /// This display cap of 99 is a byte, so it can hold at most 255, and it is separate from the
    /// draw count cap LOT_FREE_MAX of 10.
    /// </summary>
    public const byte LOT_FREE_DISP_MAX = 99;               //フリー抽選回数表示上限

    //■フレンド
    public const byte FRIEND_REQUEST_DISP_MAX = 99;         //フレンド申請による申請者数の表示上限

    //■ギフト
    public const byte PRESENT_DISP_MAX = 99;                //ギフトによる申請者数の表示上限

    //■シリアルコード
    public const byte SERIAL_CODE_LEN_MAX = 20;             //シリアルコード文字数上限

    //■招待コード
    public const byte INVITE_CODE_LEN_MAX = 10;             //招待コード文字数上限

    //■お知らせ
    public const int MESSAGE_LENGTH_MAX = 512;              //お知らせ文字数上限
    
    //■スケジュール
    public const int SCHEDULE_CAMPAIGN_MAX = 3;             //キャンペーン上限
    /// <summary>
    /// This cap is 100 while RATE_MAX is 10000, so the two rate limits are not interchangeable.
    /// </summary>
    public const int SCHEDULE_CAMPAIGN_RATE = 100;          //キャンペーン率指定上限
}
