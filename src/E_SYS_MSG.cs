// C#コードジェネレータによってソースから自動生成されています。変更は行わないで下さい。
public enum E_SYS_MSG {
    /// <summary>
    /// No member in this enum has an initializer, so C# numbers them by position: this first key is
    /// 0 and each later key is one more than the key before it. Across the 980 members that gives 0
    /// through 979 with no value shared. default(E_SYS_MSG), and so any field of this type never
    /// assigned, reads as this key. Blank lines and comment-only lines take no number. Inserting or
    /// removing a key shifts the integer value of every key below it, while keys above it keep
    /// their numbers.
    /// </summary>
    NINMU_ERR_LEADER_MISETTEI, 
    NINMU_ERR_COST_OVER, 
    /// <summary>
    /// NINMU_KIIKI_BONUS_01 through _05 are 2 through 6, and the three NINMU_KIIKI_BONUS_TIME keys
    /// after them are 7, 8 and 9. Because the runs touch, NINMU_KIIKI_BONUS_01 + (n - 1) names
    /// bonus n for n from 1 to 5. One step past _05 lands on TIME_00, not on a sixth bonus.
    /// </summary>
    NINMU_KIIKI_BONUS_01, 
    NINMU_KIIKI_BONUS_02, 
    NINMU_KIIKI_BONUS_03, 
    NINMU_KIIKI_BONUS_04, 
    NINMU_KIIKI_BONUS_05, 
    NINMU_KIIKI_BONUS_TIME_00, 
    NINMU_KIIKI_BONUS_TIME_01, 
    NINMU_KIIKI_BONUS_TIME_02, 
    NINMU_NINMU_SYOUHIKOUDOURYOKU, 
    NINMU_NINMU_SENTOUKAISU, 
    NINMU_SUKETTO_TIME_00, 
    NINMU_SUKETTO_TIME_01, 
    NINMU_SUKKETO_NO_USE_LEADERSKILL, 
    NINMU_CONTINUE00_YN, 
    NINMU_CONTINUE01_YN, 
    NINMU_RETIRE00_YN, 
    NINMU_LVUP_KOUDOURYOKU_UP, 
    NINMU_LVUP_COST_UP, 
    NINMU_LVUP_FRIEND_UP, 
    NINMU_LVUP_KOUDOURYOKU_KAIFUKU, 
    /// <summary>
    /// The four NINMU_SUKETTO_LASTPLAY keys are 22 through 25, and the two
    /// NINMU_SUKETTO_KIZUNA_POINT keys follow as 26 and 27. The suffix of each LASTPLAY key is its
    /// distance from NINMU_SUKETTO_LASTPLAY_00.
    /// </summary>
    NINMU_SUKETTO_LASTPLAY_00, 
    NINMU_SUKETTO_LASTPLAY_01, 
    NINMU_SUKETTO_LASTPLAY_02, 
    NINMU_SUKETTO_LASTPLAY_03, 
    NINMU_SUKETTO_KIZUNA_POINT00, 
    NINMU_SUKETTO_KIZUNA_POINT01, 
    NINMU_FRIENDTOUROKU_YN, 
    NINMU_TAMAHURI, 
    NINMU_HAYAHURI, 
    MITAMA_ERR_JYOUGEN_OVER, 
    MITAMA_KEIKENTI_BONUS00, 
    MITAMA_KEIKENTI_BONUS01, 
    NINMU_RENZOKUSEIKAI_BONUS, 
    MITAMA_SINKA_ERR_COST_YN, 
    MITAMA_HAKU_KOUKAN_YN, 
    MITAMA_ZUKAN_HOUSYU_HAKU, 
    MITAMA_ZUKAN_HOUSYU_HOUGYOKU, 
    MITAMA_ZUKAN_HOUSYU_MITAMA, 
    MITAMA_ZUKAN_HOUSYU_KIZUNA, 
    MITAMA_ZUKAN_HOUSYU_ITEM, 
    MITAMA_ZUKAN_HOUSYU_MSG, 
    MITAMA_KYOUKA_ERR_RARE_YN, 
    MITAMA_HAKU_ERR_RARE_YN, 
    BTL_MENU_COMMAND_OPTION, 
    BTL_MENU_COMMAND_CONFIRM, 
    BTL_MENU_COMMAND_RETIRE, 
    BTL_MENU_COMMAND_TUTORIAL, 
    LOGIN_NUMBER_OF_DAYS, 
    LOGIN_NUMBER_OF_RAP, 
    LOGIN_GET_ITEM_CYCLE, 
    BTL_SPECIAL_OVERRIDE, 
    PRESENTBOX_CAUTION, 
    PRESENTBOX_DELITE, 
    PRESENTBOX_NOT_RECIVED_ALL, 
    PRESENTBOX_NOT_RECIVED_SOME, 
    PRESENTBOX_NOT_RECIVED_NOTHING, 
    BTL_SPECIAL_POINT, 
    BTL_FEVER_NAME, 
    BTL_FEVER_EXPLANATION, 
    BTL_STAGE_NUM, 
    /// <summary>
    /// BTL_TIPS_WIN_ST is 62 and BTL_TIPS_WIN_ED is 95. The 32 numbered keys between them run from
    /// BTL_TIPS_WIN_0 = 63 to BTL_TIPS_WIN_31 = 94, so BTL_TIPS_WIN_0 + n is BTL_TIPS_WIN_n for n
    /// from 0 to 31. ED minus ST minus 1 gives that count of 32. Adding a tip key inside this run
    /// moves ED and every key after it.
    /// </summary>
    BTL_TIPS_WIN_ST, 
    BTL_TIPS_WIN_0, 
    BTL_TIPS_WIN_1, 
    BTL_TIPS_WIN_2, 
    BTL_TIPS_WIN_3, 
    BTL_TIPS_WIN_4, 
    BTL_TIPS_WIN_5, 
    BTL_TIPS_WIN_6, 
    BTL_TIPS_WIN_7, 
    BTL_TIPS_WIN_8, 
    BTL_TIPS_WIN_9, 
    BTL_TIPS_WIN_10, 
    BTL_TIPS_WIN_11, 
    BTL_TIPS_WIN_12, 
    BTL_TIPS_WIN_13, 
    BTL_TIPS_WIN_14, 
    BTL_TIPS_WIN_15, 
    BTL_TIPS_WIN_16, 
    BTL_TIPS_WIN_17, 
    BTL_TIPS_WIN_18, 
    BTL_TIPS_WIN_19, 
    BTL_TIPS_WIN_20, 
    BTL_TIPS_WIN_21, 
    BTL_TIPS_WIN_22, 
    BTL_TIPS_WIN_23, 
    BTL_TIPS_WIN_24, 
    BTL_TIPS_WIN_25, 
    BTL_TIPS_WIN_26, 
    BTL_TIPS_WIN_27, 
    BTL_TIPS_WIN_28, 
    BTL_TIPS_WIN_29, 
    BTL_TIPS_WIN_30, 
    BTL_TIPS_WIN_31, 
    BTL_TIPS_WIN_ED, 
    /// <summary>
    /// BTL_TIPS_LOSE_ST is 96 and BTL_TIPS_LOSE_ED is 110. The 13 keys between them are
    /// BTL_TIPS_LOSE_0 = 97 through BTL_TIPS_LOSE_12 = 109. The WIN markers end at 95, so the LOSE
    /// run starts right after them with no gap.
    /// </summary>
    BTL_TIPS_LOSE_ST, 
    BTL_TIPS_LOSE_0, 
    BTL_TIPS_LOSE_1, 
    BTL_TIPS_LOSE_2, 
    BTL_TIPS_LOSE_3, 
    BTL_TIPS_LOSE_4, 
    BTL_TIPS_LOSE_5, 
    BTL_TIPS_LOSE_6, 
    BTL_TIPS_LOSE_7, 
    BTL_TIPS_LOSE_8, 
    BTL_TIPS_LOSE_9, 
    BTL_TIPS_LOSE_10, 
    BTL_TIPS_LOSE_11, 
    BTL_TIPS_LOSE_12, 
    BTL_TIPS_LOSE_ED, 
    NINMU_KIIKI_CLEAR_BONUS, 
    MITAMA_SYOJIJYOUGEN_KAKUNIN, 
    CMN_SYS_TRANSMITTING, 
    CMN_SYS_ACCEPTABLEUSEPOLICY, 
    CMN_SYS_PRIVACYPOLICY, 
    CMN_SYS_SCT, 
    SHP_OWN_HOGYOKU, 
    SHP_RECOVER_KOUDOURYOKU_YN, 
    SHP_FRIEND_EXTENSION_YN, 
    SHP_FRIEND_EXTENSION_ERROR, 
    SHP_AGE_CAUTION, 
    SHP_AGE_INPUT, 
    SHP_YEAR_INPUT, 
    SHP_MONTH_INPUT, 
    SHP_DAY_INPUT, 
    SHP_AGE_INPUT_NG, 
    GTY_OWN_KIZUNAPOINT_LABEL, 
    GTY_OWN_kIZUNAPOINT_NUM, 
    GTY_KIZUNAGATYA_ONCE, 
    GTY_KIZUNAGATYA_MATOME, 
    GTY_KIZUNAGATYA_NEED_PT, 
    GTY_HOUGYOKUGATYA_ONCE, 
    GTY_HOUGYOKUGATYA_10REN, 
    GTY_HOUGYOKUGATYA_NEED_NUM, 
    GTYA_CMD_HOUGYOKU_SUPPLYPART, 
    GTYA_CMD_HOUGYOKU_PURCHASE, 
    GTYA_MATOME_RESULT, 
    CMD_MITAMA, 
    CMD_MITAMA_HENSEI, 
    CMD_MITAMA_KYOUKAGOUSEI, 
    CMD_MITAMA_SHINKAGOUSEI, 
    CMD_MITAMA_HAKUNIKOUKAN, 
    CMD_MITAMA_MITAMAJITEN, 
    CMD_MITAMA_MITAMAUP, 
    CMD_SHP, 
    CMD_SHP_HOUGYOKU, 
    CMD_SHP_RECOVER_ACT, 
    CMD_SHP_FRIEND, 
    CMD_GATYA, 
    CMD_GATYA_FREE, 
    CMD_GATYA_HOUGYOKU, 
    CMD_KYOUTOU_NINMU, 
    CMD_KYOUTOU_RANKING, 
    CMD_SONOTA, 
    CMD_SONOTA_NEWS, 
    CMD_SONOTA_FRIEND, 
    CMD_SONOTA_PRESENT, 
    CMD_SONOTA_OPTION, 
    CMD_SONOTA_TUTORIAL, 
    CMD_SONOTA_STATUS, 
    CMD_SONOTA_SERIAL, 
    CMD_SONOTA_SERIAL_INPUT, 
    CMD_SONOTA_SERIAL_KIWAMI, 
    CMD_SONOTA_MACHINECHANGE, 
    CMD_SONTA_RULES, 
    CMD_SONTA_REFERENCE, 
    CMD_SONOTA_FRIEND_LIST, 
    CMD_SONOTA_FRIEND_FIND, 
    CMD_SONOTA_FRIEND_CONFIRM, 
    CMD_SONOTA_TUTORIAL_BASIC, 
    CMD_SONOTA_TUTORIAL_ADVANCE, 
    CMD_SONOTA_TUTORIAL_ONI, 
    CMD_SONOTA_TUTORIAL_WORD, 
    CMD_SONOTA_TUTORIAL_STORY, 
    CMD_SONOTA_MACHINECHANGE_CODE, 
    /// <summary>
    /// The eight SONTOA_STATUS_CATEGORY keys are 176 through 183, so SONTOA_STATUS_CATEGORY_1 + (n
    /// - 1) is category n for n from 1 to 8. For example, category 5 is 176 + 4 = 180.
    /// </summary>
    SONTOA_STATUS_CATEGORY_1, 
    SONTOA_STATUS_CATEGORY_2, 
    SONTOA_STATUS_CATEGORY_3, 
    SONTOA_STATUS_CATEGORY_4, 
    SONTOA_STATUS_CATEGORY_5, 
    SONTOA_STATUS_CATEGORY_6, 
    SONTOA_STATUS_CATEGORY_7, 
    SONTOA_STATUS_CATEGORY_8, 
    TUTORIAL_GOSANKE_1, 
    TUTORIAL_GOSANKE_2, 
    TUTORIAL_GOSANKE_3, 
    BTN_CONFIRM, 
    BTN_YES, 
    BTN_NO, 
    BTN_INFOMATION, 
    BTN_DECIDE, 
    BTN_RETURN, 
    BTN_ON, 
    BTN_OFF, 
    BTN_BUY1, 
    BTN_BUY2, 
    BTN_RECOVERY_YES, 
    BTN_RECOVERY_NO, 
    BTN_EXTENSION_YES, 
    BTN_EXTENSION_NO, 
    BTN_RECIEVE, 
    BTN_CONTINUE_YES, 
    BTN_CONTINUE_NO, 
    BTN_TAMAFURI_YES, 
    BTN_MITAMA_EXTENSION_YES, 
    BTN_MITAMA_EXTENSION_NO, 
    BTN_MITAMA_ALLOFF, 
    BTN_MITAMA_SOZAIALLOFF, 
    BTN_MITAMA_KYOUKAGOUSEI, 
    BTN_MITAMA_SINKAGOUSEI, 
    BTN_MITAMA_REGISTRATION, 
    BTN_SONOTA_PRESENT_ALL_RECIEVE, 
    BTN_SONOTA_PRESENT_NO_MITAMA_RECIEVE, 
    BTN_SPECIAL_NINMU, 
    /// <summary>
    /// BTN_INISHIE through BTN_RAN are 215 through 220. Their order (INISHIE, MIYABI, IKUSA, AN,
    /// BU, RAN) matches the six MENU_ELNEDOR groups further down. For a group index g from 0 to 5,
    /// the button is 215 + g and the first greeting of that group is 270 + 3g. For AN, with g = 3,
    /// that gives 218 and 279.
    /// </summary>
    BTN_INISHIE, 
    BTN_MIYABI, 
    BTN_IKUSA, 
    BTN_AN, 
    BTN_BU, 
    BTN_RAN, 
    BTN_CLOSE, 
    /// <summary>
    /// BTN_CHANGE_TERRITORY_0 and _1 are 222 and 223. The next key, GTY_FREE_CONFIRM_YN, is 224.
    /// </summary>
    BTN_CHANGE_TERRITORY_0, 
    BTN_CHANGE_TERRITORY_1, 
    GTY_FREE_CONFIRM_YN, 
    GTY_FREE_SHORTAGE, 
    GTY_HOUGYOKU_CONFIRM_YN, 
    GTY_HOUGYOKU_SHORTAGE, 
    GTY_ERR_JYOUGEN_OVER, 
    GTY_ERR_GAMEJYOUGEN_OVER, 
    SONOTA_SERIAL_INPUT, 
    SONOTA_SERIAL_CAUTION, 
    SONOTA_SERIAL_CAUTION_NOINPUT, 
    SONOTA_SERIAL_CAUTION_NOTCORRECT, 
    SONOTA_SERIAL_CORRECT, 
    SONOTA_SERIAL_KIWAMI_ATTENTION, 
    SONOTA_MACHINECHANGE_CAUTION, 
    SONOTA_MACHINECHANGE_FINISH, 
    SONOTA_MACHINECHANGE_USERID, 
    SONOTA_MACHINECHANGE_MACHINECODE, 
    GAMESTART_CAUTION, 
    BTN_AGREEMENT_YES, 
    BTN_AGREEMENT_NO, 
    GAMESTART_ABINITIO_YN, 
    TITLE_CONFIRM_AGREEMENT, 
    TITLE_REFUSE_AGREEMENT, 
    BTN_ABINITIO_YES, 
    BTN_ABINITIO_NO, 
    BTN_GAMESTART, 
    SYS_UPDATE_CAUTION_IOS, 
    SYS_UPDATE_CAUTION_ANDROID, 
    BTN_UPDATE, 
    BTN_BUY_NO, 
    MITAMA_SYOJIJYOUGEN_HOUGYOKUFUSOKU, 
    NINMU_HOUGYOKUFUSOKU_YN, 
    MITAMA_SPEED_MAXIMUM, 
    MITAMA_SPEED_HIGH, 
    MITAMA_SPPED_MIDDLE, 
    MITAMA_SPPED_LOW, 
    NINMU_CONTINUE00_SHORTAGE, 
    SHP_FRIEND_EXTENSION_SHORTAGE, 
    BTL_MENU_COMMAND_SORTIE, 
    MENU_TENKO_MITAMA, 
    MENU_TENKO_SHP, 
    MENU_TENKO_GTY, 
    MENU_TENKO_OTHER, 
    MITAMA_ERR_GAMEJYOUGEN_OVER, 
    MITAMA_ERR_JYOUGEN_GENKAIMAX, 
    NINMU_FRIENDSHIP_FRIEND_LABEL,   //友情ボーナス時の奉仕ドリフレッシュ
    NINMU_FRIENDSHIP_NON_FRIEND_LABEL, //友情ボーナス奉仕ドリオフ時のリフレッシュ

    /// <summary>
    /// The MENU_ELNEDOR greetings form six groups of three, from 270 to 287, in the order INISHIE,
    /// MIYABI, SEN, AN, BU, RAN. Member k of group g is 270 + 3g + k. Tracing BU_1 gives g = 4 and
    /// k = 1, so 270 + 12 + 1 = 283, which is its position.
    /// </summary>
    MENU_ELNEDOR_INISHIE_0,    //暁メニュー朝の挨拶１
    MENU_ELNEDOR_INISHIE_1,    //暁メニュー朝の挨拶２
    MENU_ELNEDOR_INISHIE_2,    //暁メニュー朝の挨拶３
    MENU_ELNEDOR_MIYABI_0,     //暁メニュー雅１
    MENU_ELNEDOR_MIYABI_1,     //暁メニュー雅２
    MENU_ELNEDOR_MIYABI_2,     //暁メニュー雅３
    MENU_ELNEDOR_SEN_0,     //暁メニュー戦う１
    MENU_ELNEDOR_SEN_1,     //暁メニュー戦う２
    MENU_ELNEDOR_SEN_2,     //暁メニュー戦う３
    MENU_ELNEDOR_AN_0,     //暁メニュー安泰１
    MENU_ELNEDOR_AN_1,     //暁メニュー安泰２
    MENU_ELNEDOR_AN_2,     //暁メニュー安泰３
    MENU_ELNEDOR_BU_0,     //暁メニュー武運１
    MENU_ELNEDOR_BU_1,     //暁メニュー武運２
    MENU_ELNEDOR_BU_2,     //暁メニュー武運３
    MENU_ELNEDOR_RAN_0,     //暁メニュー乱世１
    MENU_ELNEDOR_RAN_1,     //暁メニュー乱世２
    MENU_ELNEDOR_RAN_2,     //暁メニュー乱世３
    /// <summary>
    /// MENU_ELNEDOR_SPECIAL_0 is 288, directly after MENU_ELNEDOR_RAN_2 = 287. A check built only
    /// on the six-group formula stops at 287 and does not reach this key.
    /// </summary>
    MENU_ELNEDOR_SPECIAL_0,     //暁メニュー特別クエスト
    NINMU_FRIEND_CHOICE,    //友達選択画面ラベル（「出陣する」）
    NINMU_SALLY_CONFIRM,    //出陣確認ポップアップ「主クエストを出陣してよろしいですか？」
    BTN_SHOJIJOUGEN_UP,     //暁メニュー招来ボタン
    BTN_GO_MITAMA_CMD,      //暁メニュー招来、画面タイトルの遷移先ラベル（「御霊メニュー画面へ進もう！」）
    BTL_CORRECT_ANSER_RATE, //戦闘メニュー画面 正解率
    TUTORIAL_GOSANKE_MENU,      //御三家ダイレクト導入画面入る（暁メニュー）
    TUTORIAL_GOSANKE_CONFIRM,   //御三家ダイレクト導入画面確認（暁メニュー）
    /// <summary>
    /// The TUTORIAL_WINDOW keys alternate LABEL and WORD for windows 1 through 11.
    /// TUTORIAL_WINDOW_n_LABEL is 296 + 2(n - 1) and the matching WORD key is one more. For window
    /// 11 that gives 316 and 317, and the run ends at 317.
    /// </summary>
    TUTORIAL_WINDOW_1_LABEL,    //御霊基本ウィンドウ「現在投入している御霊」
    TUTORIAL_WINDOW_1_WORD,     //御霊基本ウィンドウ「編成を行うと御霊NPC達を出陣させ〜（中略）〜キャラクターを使って編成しよう」
    TUTORIAL_WINDOW_2_LABEL,    //御霊基本ウィンドウ「御霊編成」
    TUTORIAL_WINDOW_2_WORD,     //御霊基本ウィンドウ「編成できる御霊の数が増えてきます〜（中略）〜「御霊編成」でより御霊の力を引き出そう」
    TUTORIAL_WINDOW_3_LABEL,    //御霊基本ウィンドウ「御霊強化合成」
    TUTORIAL_WINDOW_3_WORD,     //御霊基本ウィンドウ「御霊強化合成では御霊を強く成長させることが出来ます〜（中略）〜「御霊強化合成」で御霊を成長させよう!」
    TUTORIAL_WINDOW_4_LABEL,    //御霊基本ウィンドウ「御霊進化合成」
    TUTORIAL_WINDOW_4_WORD,     //御霊基本ウィンドウ「御霊進化合成ではレア度の高い御霊に進化させることが出来ます〜（中略）〜「御霊進化合成」で御霊を進化させよう!」
    TUTORIAL_WINDOW_5_LABEL,    //御霊基本ウィンドウ「御霊交換」
    TUTORIAL_WINDOW_5_WORD,     //御霊基本ウィンドウ「御霊交換では魂と御霊汁を交換することが出来ます〜（中略）〜「御霊交換」で魂と御霊汁を交換し、御霊の成長を促進しよう!」
    TUTORIAL_WINDOW_6_LABEL,    //御霊基本ウィンドウ「御霊辞典」
    TUTORIAL_WINDOW_6_WORD,     //御霊基本ウィンドウ「御霊辞典では所持した御霊の記録を見ることが出来ます〜（中略）〜「御霊辞典」で御霊召喚の成果を確認しよう!」
    TUTORIAL_WINDOW_7_LABEL,    //御霊基本ウィンドウ「魂の御霊使い」
    TUTORIAL_WINDOW_7_WORD,     //御霊基本ウィンドウ「祖先の霊、魂の助けを借りて戦います〜（中略）〜覚醒した時に「魂の御霊使い」の魂技を使うことができる用になる」
    TUTORIAL_WINDOW_8_LABEL,    //御霊基本ウィンドウ「バックアタック」
    TUTORIAL_WINDOW_8_WORD,     //御霊基本ウィンドウ「編成した御霊はリーダーの敵を攻撃します〜（中略）〜補佐、妨害と組み合わせて上手く戦おう」
    TUTORIAL_WINDOW_9_LABEL,    //御霊基本ウィンドウ「御霊NPC仕様」
    TUTORIAL_WINDOW_9_WORD,     //御霊基本ウィンドウ「復活魂技の使用や戦闘への参加は御霊NPCのセッティングに依存します〜（中略）〜上手く戦わせてその力を存分に引き出してやろう」
    TUTORIAL_WINDOW_10_LABEL,    //御霊基本ウィンドウ「御霊NPC仕様２」
    TUTORIAL_WINDOW_10_WORD,     //御霊基本ウィンドウ「御霊NPCを「キャラを決めて起動する」がOffの場合御霊NPCが魂を消費して起動します〜（中略）〜格闘はファイターに、組手はレスラーに設定して一方的に攻撃されることを防ごう」
    TUTORIAL_WINDOW_11_LABEL,    //御霊基本ウィンドウ「御霊NPC仕様３」
    TUTORIAL_WINDOW_11_WORD,     //御霊基本ウィンドウ「御霊NPCは設定した確率で復活魂技を使用します〜（中略）〜設定した確率によっては魂よりも御霊NPCの起動が優先される場合もある」
    CMD_SONOTA_OPTION_BGM,      //設定バックグラウンドオーディオ
    CMD_SONOTA_OPTION_SE,       //設定効果音
    CMD_SONOTA_OPTION_SKILL,    //設定測定
    CMD_FRIEND_LIST_FAVORITE,   //お気に入り設定
    CMD_FRIEND_LIST_FAVORITE_RESET,//お気に入りリセット
    CMD_FRIEND_LIST_INFORMATION,//メッセージボタン
    CMD_FRIEND_LIST_DELITE,     //フレンド解除
    CMD_FRIEND_LIST_DELITE_CONFIRM,     //フレンド破棄確認
    OTHER_FRIEND_DELITE_CONFIRM, //フレンド破棄ダイアログ文章
    OTHER_FRIEND_SEARCH,        //フレンド検索
    OTHER_FRIEND_SEARCH_ATENTION,   //フレンド検索注意
    CMD_FRIEND_REQUEST_YES,     //フレンド申請の承認はい
    CMD_FRIEND_REQUEST_NO,   //フレンド申請の承認いいえ
    OTHER_FRIEND_REQUEST_DONE, //申請完了ダイアログ文章
    OTHER_FRIEND_REQUEST_DONE_ERROR, //申請完了ダイアログ文章
    OTHER_FRIEND_REQUEST_DONE_ERROR2, //申請完了ダイアログ文章
    OTHER_FRIEND_SEARCH_REQUEST, //友達申請確認
    OTHER_FRIEND_SEARCH_REQUEST_ERROR_00, //フレンド数最大ダイアログ文章
    OTHER_FRIEND_SEARCH_REQUEST_ERROR_01, //申請中数超過ダイアログ文章

    /// <summary>
    /// The blank line above takes no number. The four OTHER_FRIEND_SEARCH_REQUEST_ERROR keys _00
    /// through _03 are therefore contiguous at 335 through 338, and this one is 337. Keys _04 and
    /// _05 further down do not continue this run.
    /// </summary>
    OTHER_FRIEND_SEARCH_REQUEST_ERROR_02, //フレンド数最大（相手）ダイアログ文章
    OTHER_FRIEND_SEARCH_REQUEST_ERROR_03, //領域拡張ダイアログ文章

    /// <summary>
    /// The four CMD_FRIEND_RECOGNIZE keys are 339 through 342, with both YES variants before both
    /// NO variants. OTHER_FRIEND_RECOGNIZE_YES and _NO after the blank line are 343 and 344.
    /// </summary>
    CMD_FRIEND_RECOGNIZE_YES_00,     //フレンド申請の承認はい 協力者未設定
    CMD_FRIEND_RECOGNIZE_YES_01,     //フレンド申請の承認はい 一時フレンド解除
    CMD_FRIEND_RECOGNIZE_NO_00,     //フレンド申請の承認いいえ 協力者未設定
    CMD_FRIEND_RECOGNIZE_NO_01,     //フレンド申請の承認いいえ 一時フレンド解除

    OTHER_FRIEND_RECOGNIZE_YES, //承認はいダイアログ文章
    OTHER_FRIEND_RECOGNIZE_NO, //承認いいえダイアログ文章
    CMD_SONOTA_FRIEND_MESSAGE,      //フレンドメッセージ送受信
    CMD_SONOTA_FRIEND_MESSAGE_READ, //フレンドメッセージ受信表記
    CMD_SONOTA_FRIEND_MESSAGE_SENT, //フレンドメッセージ送信表記
    NINMU_NINMU_HATUCLEAR_HOUSYU00, // 初クリア報酬の内容表示
    NINMU_NINMU_HATUCLEAR_HOUSYU01, // 初クリア報酬の内容表示
    NINMU_HATUCLEAR_KOSUU_HAKU, // 初クリア報酬獲得数
    NINMU_HATUCLEAR_KOSUU_HOUGYOKU, // 初クリア報酬獲得数
    NINMU_HATUCLEAR_KOSUU_YUUKOU, // 初クリア報酬獲得数
    NINMU_KIIKI_HATUCLEAR_HOUSYU00, // 初クリア報酬の内容表示
    NINMU_KIIKI_HATUCLEAR_HOUSYU01, // 初クリア報酬の内容表示
    /// <summary>
    /// The fourteen MITAMA_SORT keys run from MITAMA_SORT_OKINI = 355 to MITAMA_SORT_SINKA = 368.
    /// Their order here is the only numbering they have; it does not follow the alphabet or any
    /// stat.
    /// </summary>
    MITAMA_SORT_OKINI,          //御霊一覧のソート「お気に入り」
    MITAMA_SORT_NYUSYU,         //御霊一覧のソート「入手順」
    MITAMA_SORT_GOUSEI,         //御霊一覧のソート「強化合成順」
    MITAMA_SORT_TAIRYOKU,       //御霊一覧のソート「耐久力順」
    MITAMA_SORT_KOUGEKI,        //御霊一覧のソート「攻撃力順」
    MITAMA_SORT_SUBAYASA,       //御霊一覧のソート「素早さ順」
    MITAMA_SORT_LV,             //御霊一覧のソート「レベル順」
    MITAMA_SORT_COST,           //御霊一覧のソート「編成コスト順」
    MITAMA_SORT_RARE,           //御霊一覧のソート「レア度順」
    MITAMA_SORT_ZOKUSEI,        //御霊一覧のソート「属性順」
    MITAMA_SORT_KYOUKA,         //御霊一覧のソート「強力な属性順」
    MITAMA_SORT_50ON,           //御霊一覧のソート「50音順」
    MITAMA_SORT_RYOUIKI,         //御霊一覧のソート「援護順」
    MITAMA_SORT_SINKA,          //御霊一覧のソート「進化までの経験値順」
    /// <summary>
    /// The eleven NINMU_KYOUTOUSYA_SORT keys are 369 through 379. Adding 14 to a MITAMA_SORT key
    /// gives the same-named ranking key only for OKINI and for TAIRYOKU through ZOKUSEI. For
    /// example, 358 + 14 = 372, both TAIRYOKU. The pairing fails at positions 1 and 2, where the
    /// names differ, and past ZOKUSEI, where this list has only DANI.
    /// </summary>
    NINMU_KYOUTOUSYA_SORT_OKINI,//ランキング一覧のソート「お気に入り」
    NINMU_KYOUTOUSYA_SORT_PLAY, //ランキング一覧のソート「プレイ期間」
    NINMU_KYOUTOUSYA_SORT_TOUROKU, //ランキング一覧のソート「登録期間」
    NINMU_KYOUTOUSYA_SORT_TAIRYOKU, //ランキング一覧のソート「体力順」
    NINMU_KYOUTOUSYA_SORT_KOUGEKI, //ランキング一覧のソート「攻撃力順」
    NINMU_KYOUTOUSYA_SORT_SUBAYASA, //ランキング一覧のソート「素早さ順」
    NINMU_KYOUTOUSYA_SORT_LV, //ランキング一覧のソート「レベル順」
    NINMU_KYOUTOUSYA_SORT_COST, //ランキング一覧のソート「編成コスト順」
    NINMU_KYOUTOUSYA_SORT_RARE, //ランキング一覧のソート「レア度順」
    NINMU_KYOUTOUSYA_SORT_ZOKUSEI, //ランキング一覧のソート「属性順」
    NINMU_KYOUTOUSYA_SORT_DANI, //ランキング一覧のソート「段位順」
    MITAMA_TAMAFURI_SKILL,      //御霊一覧玉振り報酬スキル
    MITAMA_HAYAFURI_SKILL,      //御霊一覧早振り報酬スキル
    /// <summary>
    /// MITAMA_TAMAFURI_SKILL is 380 and MITAMA_HAYAFURI_SKILL is 381. The numbered
    /// MITAMA_TAMAFURI_SKILL_1 through _3 are therefore 382 through 384, so _1 is two past the
    /// unnumbered key, not one.
    /// </summary>
    MITAMA_TAMAFURI_SKILL_1,     //御霊一覧玉振り報酬スキル1
    MITAMA_TAMAFURI_SKILL_2,      //御霊一覧玉振り報酬スキル2
    MITAMA_TAMAFURI_SKILL_3,      //御霊一覧玉振り報酬スキル3
    MITAMA_HENSEI_ERR_NO_SYUKON,    //御霊編成主魂指定なし
    MITAMA_HENSEI_ERR_COSTOVER,     //御霊編成コストオーバー
    BTN_MITAMA_HENSEIHENKOU,     //御霊編成画面へ移動
    MITAMA_KYOUKA_ERR_NO_BASE,  //御霊強化合成ベース御霊無し
    MITAMA_KYOUKA_ERR_NO_SOZAI, //御霊強化合成強化素材御霊無し
    MITAMA_KYOUKA_ERR_NO_HAKU,  //御霊強化合成霊白不足
    MITAMA_SINKA_ERR_NO_BASE,    //御霊進化合成ベース御霊無し
    MITAMA_SINKA_ERR_LV_FUSOKU,    //レベル不足
    MITAMA_SINKA_ERR_SINKAMITAMA_FUSOKU,    //進化体不足
    MITAMA_SINKA_ERR_NO_HAKU,    //霊白不足
    MITAMA_HAKUKOUKAN_ERR_NO_SOZAI,  //霊白交換御霊無し
    QUEST_RYOUIKI_CHANGE_MES,   //クエスト領域指定の友達選択変更警告文言
    NINMU_KYOUTOUSYA_SORT_MES,       //競闘者一覧ソートダイアログメッセージ
    BTN_KYOUTOUSYA_SORT_ASCENDING,   //競闘者一覧ソートダイアログ昇順ボタン
    BTN_KYOUTOUSYA_SORT_DESCENDING,  //競闘者一覧ソートダイアログ降順ボタン
    BTN_SORT,   //ソートボタン
    NINMU_KYOUTOUSYA_NOT_LEADERSKILL,   //競闘者のリーダースキルなしの場合
    NINMU_KYOUTOUSYA_LEADERSKILL,   //競闘者のリーダースキルありの場合
    BATTLE_REST_ATTACK_TURN, //戦闘が休息モード時の解除までの戦闘回数
    INDEX_BATTLE_TIPS,     //バトルTIPS
    BATTLE_CORRECT_REVISION,    //戦闘結果発表の正解数後にその他の場合に文字
    BATTLE_MENU_LEADER_RABEL,    //主魂ステータスエリアラベル
    BATTLE_MENU_FRIEND_RABEL,    //友達ステータスエリアラベル
    BATTLE_MENU_USE_SKILL_POINT, //披露できるスキルポイント

    /// <summary>
    /// CMD_BATTLE_MENU_TEAM_CONFIRM is 409. It follows BATTLE_MENU_USE_SKILL_POINT = 408 despite
    /// the blank lines around it.
    /// </summary>
    CMD_BATTLE_MENU_TEAM_CONFIRM,   //戦闘メニュー画面 チーム確認ボタン

    /// <summary>
    /// RESULT_BATTLE_NUM, RESULT_GET_HAKU and RESULT_GET_EXP are 410 through 412. Other RESULT keys
    /// are spread elsewhere in the enum: RESULT_GET_MITAMA is 420 and RESULT_GET_MITAMA_EXP is 466.
    /// </summary>
    RESULT_BATTLE_NUM, //戦闘結果画面 戦った
    RESULT_GET_HAKU, //戦闘結果画面 獲得霊白
    RESULT_GET_EXP,  //戦闘結果画面 獲得経験値

    BATTLE_UI_DEATH, //戦闘画面 イベント名
    BATTLE_UI_SUB_GENRE, //戦闘画面 サブジャンル

    NINMU_KYOUTOUSYA_LEVEL, //競闘者一覧　主魂レベル
    NINMU_KYOUTOUSYA_KIZUNA_POINT, //競闘者一覧　主魂な絆ポイント

    UNIT_KIZUNA_POINT,  //御霊・友達詳細 紹介者に獲得絆ポイント表記

    GTYA_ONCE,  //ガチャ画面 一回引く
    GTYA_RESULT, //ガチャ画面 獲得した結果御霊名
    RESULT_GET_MITAMA, //戦闘結果画面 獲得御霊名

        /// <summary>
        /// The extra indentation has no effect. USER_STATUS_TIME_REST is 421, one past
        /// RESULT_GET_MITAMA = 420.
        /// </summary>
        USER_STATUS_TIME_REST,//体力回復時間表示

    SHOP_MITAMA_ADD_HOUGYOKU,//行動力回復スケットダイヤログ本文です宝玉

    SHOP_MITAMA_ADD_PLUS,//回復アイテム追加
    SHOP_MITAMA_ADD_MINUS,//回復アイテム削減

    SHOP_MITAMA_ADD_MAXNUM,//回復アイテム上限所持数になりました。

    SHOP_HOUGYOKU_LIST,//宝玉購入
    SHOP_HOUGYOKU_BUY_MES,//1個購入、5こ購入

    SHOP_MITAMA_ADD_ATTENTION, //回復ポップアップマイ宝玉不足ポップアップ　宝玉数不足

    //御霊詳細_御霊データ
    MITAMA_NEXT_LEVEL,      	    //御霊詳細のデータ次レベルまで経験値
    /// <summary>
    /// MITAMA_NEXT_LEVEL, on the line below the heading, is 429. This key is 430, and the detail
    /// block runs through MITAMA_MAX_LV = 437. The heading comments have no effect on numbering.
    /// </summary>
    MITAMA_EVOLUTIONMITAMA,   	//御霊詳細のデータ進化御霊
    MITAMA_POWERUPMITAMA,  	    //御霊詳細のデータ強化御霊
    MITAMA_MAX,                 //御霊詳細のデータ最大リミット
    MITMA_EVOLUTION,            //御霊詳細のデータ進化
    MITMA_EXP,                  //御霊詳細のデータ経験値
    MITAMA_OWN_NUM,             //御霊詳細の所持数この御霊をお気に入り登録した主魂も含む
    BTN_MITAMA_EVOLUTION,       //進化合成
    MITAMA_MAX_LV,              //御霊詳細スキル御魂レベル
    //御霊強化・進化合成
    MITAMA_GOUSEI_NEED_HAKU,    //御霊強化合成消費霊白
    /// <summary>
    /// MITAMA_GOUSEI_NEED_HAKU, under the heading above, is 438. This key is 439, and the run
    /// continues without a break through MITAMA_KYOUKAGOUSEI_RESULT = 450.
    /// </summary>
    MITAMA_GOUSEI_NO_SOZAI,     //御霊強化合成強化素材なし
    MITAMA_GOUSEI_ORGANIZE,     //御霊合成編成登録数
    MITAMA_GOUSEI_BASE,         //御霊合成ベース
    MITAMA_GOUSEI_EVOLUTION_MITAMA,   //御霊進化のレベルが届いていない
    MITAMA_GOUSEI_NOT_EVOLUTION,      //進化先が無い
    MITAMA_GOUSEI_OWN_NUM,      //御霊合成素材の所持数この御霊をお気に入り登録した主魂も含む
    MITAMA_GOUSEI_RESULT,       //御霊合成結果画面
    MITAMA_GOUSEI_BASE_CHOICE,  //御霊合成ベース未選択チュートリアル画面上「育成画面に御霊を登録しよう」
    MITAMA_LV_MAX,              //御霊強化御霊合成のレベル表示（各項目参照）
    BTN_MITAMA_GOUSEI_MATERIAL_OFF,  //御霊合成データ→素材御霊一括機スロットに入っている御霊を素材に選択します
    MITAMA_CHOICE_NOW,          //御霊選択画面→リスト一覧の装備中みたまテキスト
    MITAMA_KYOUKAGOUSEI_RESULT, //御霊強化合成完了メッセージ
    //御霊編成・変更画面
    //御霊リスト
    MITAMA_LEVEL_UP,        //レベルアップ表示
    
    //御霊総覧
    MITAMA_TOUROKU_NUM,     //御霊総覧登録数
    //霊白交換
    MITAMA_HAKU_CHOICE_NUM, //選択数
    //御霊編成
    MITAMA_HENSEI_TOTAL_COST,   //御霊編成月魂が選んだ御霊の編成合計コスト
    /// <summary>
    /// The keys that sit one per heading above take 451 (MITAMA_LEVEL_UP), 452
    /// (MITAMA_TOUROKU_NUM), 453 (MITAMA_HAKU_CHOICE_NUM) and 454 (MITAMA_HENSEI_TOTAL_COST). This
    /// key is 455, and the block ends at MITAMA_HENSEI_COST_OVER = 458.
    /// </summary>
    MITAMA_HENSEI_TOTAL_HP,     //御霊編成月魂が編成に登録した御霊全体の使用魂数合計
    CMD_MITAMA_CHOICE,      //御霊選択画面→リスト一覧の装備中みたまテキスト
    MITAMA_HENSEI_LEADER,       //御霊編成（リーダー）のコストが範囲内だった場合
    MITAMA_HENSEI_COST_OVER,    //御霊編成コスト超過

    //御霊編成（主魂のデータ人目項目）
    SONOTA_STATUS_USERID,       //その他ステータス御霊ID
    /// <summary>
    /// SONOTA_STATUS_USERID, under the heading above, is 459. The run continues from this key at
    /// 460 through CMN_CONFIRM_BIRTHDAY = 468.
    /// </summary>
    SONOTA_STATUS_ACCURACY_RATE,     //その他ステータス御霊正答率
    SONOTA_STATUS_USERINFO,     //その他ステータス御霊主魂紹介コード
    FRIEND_GET_KIZUNA_POINT,    //獲得絆ポイント表記動作①獲得絆ポイント
    FRIEND_GET,                 //協力者２回目以降に表示獲得した
    FRIEND_NOW_KIZUNA_POINT,    //獲得絆ポイント表記動作削り前１→删り後２変化中に表示	現在絆ポイント
    NEXT_USER_LEVEL,            //経験値獲得動作①第所持経験値表記「今段位レベルNEXTLVLまで」
    RESULT_GET_MITAMA_EXP,      //戦闘結果画面 獲得御霊経験値
    CMN_CONFIRM,        //画面右下のソフトキー確認表記
    CMN_CONFIRM_BIRTHDAY,        //画面右下のソフトキー確認表記
    //その他ステータス
    SONOTA_STATUS_GENRE_SPORTS,     //種目別正答率表示ジャンル名スポーツ
    /// <summary>
    /// SONOTA_STATUS_GENRE_SPORTS, the first key under the heading above, is 469. The GENRE, GOOD
    /// and BAD runs each list seven genres in the same order, from SPORTS to SCIENCE, at 469, 476
    /// and 483. A GOOD key is therefore its GENRE key plus 7, and a BAD key is its GENRE key plus
    /// 14. For HISTORY that gives 472, 479 and 486.
    /// </summary>
    SONOTA_STATUS_GENRE_ENTAME,     //種目別正答率表示ジャンル名エンタメ
    SONOTA_STATUS_GENRE_LIFE,       //種目別正答率表示ジャンル名ライフ
    SONOTA_STATUS_GENRE_HISTORY,    //種目別正答率表示ジャンル名歴史
    SONOTA_STATUS_GENRE_SOCIAL,     //種目別正答率表示ジャンル名社会
    SONOTA_STATUS_GENRE_WORD,       //種目別正答率表示ジャンル名ワード
    SONOTA_STATUS_GENRE_SCIENCE,    //種目別正答率表示ジャンル名科学
    SONOTA_STATUS_GOOD_SPORTS,      //得意・苦手表示スポーツ
    SONOTA_STATUS_GOOD_ENTAME,      //得意・苦手表示エンタメ
    SONOTA_STATUS_GOOD_LIFE,        //得意・苦手表示ライフ
    SONOTA_STATUS_GOOD_HISTORY,     //得意・苦手表示歴史
    SONOTA_STATUS_GOOD_SOCIAL,      //得意・苦手表示社会
    SONOTA_STATUS_GOOD_WORD,        //得意・苦手表示ワード
    SONOTA_STATUS_GOOD_SCIENCE,     //得意・苦手表示科学
    SONOTA_STATUS_BAD_SPORTS,       //不得意・不苦手表示スポーツ
    SONOTA_STATUS_BAD_ENTAME,       //不得意・不苦手表示エンタメ
    SONOTA_STATUS_BAD_LIFE,         //不得意・不苦手表示ライフ
    SONOTA_STATUS_BAD_HISTORY,      //不得意・不苦手表示歴史
    SONOTA_STATUS_BAD_SOCIAL,       //不得意・不苦手表示社会
    SONOTA_STATUS_BAD_WORD,         //不得意・不苦手表示ワード
    SONOTA_STATUS_BAD_SCIENCE,      //不得意・不苦手表示科学
    SONOTA_STATUS_HOUGYOKU_BREAKDOWN,   //所持宝玉内訳所持宝玉の数と購入数、それを利用したガチャの回数を表示しています。
    SONOTA_STATUS_HOUGYOKU_BREAKDOWN_MES_0,//「宝玉の数」

    /// <summary>
    /// SONOTA_STATUS_HOUGYOKU_BREAKDOWN is 490 and _MES_0 is 491. After the blank line, BUY, FREE,
    /// MES_1 and UNIT are 492 through 495, so MES_0 and MES_1 are not adjacent.
    /// </summary>
    SONOTA_STATUS_HOUGYOKU_BREAKDOWN_BUY,   //「購入数」
    SONOTA_STATUS_HOUGYOKU_BREAKDOWN_FREE,  //「無料回」
    SONOTA_STATUS_HOUGYOKU_BREAKDOWN_MES_1,    //「回」
    SONOTA_STATUS_HOUGYOKU_BREAKDOWN_UNIT,      //数値の単位

    /// <summary>
    /// The five SONOTA_STATUS_WIDEUSE keys are 496 through 500. SONOTA_STATUS_WIDEUSE_0 + n gives
    /// key n for n from 0 to 4.
    /// </summary>
    SONOTA_STATUS_WIDEUSE_0,    //広範囲支配挑戦マスタ五十項目中正解マスタ五十項目中不正解
    SONOTA_STATUS_WIDEUSE_1,    //広範囲支配挑戦マスタ五十項目中正解マスタ五十項目中不正解
    SONOTA_STATUS_WIDEUSE_2,    //広範囲支配挑戦マスタ五十項目中正解マスタ五十項目中不正解
    SONOTA_STATUS_WIDEUSE_3,    //広範囲支配挑戦マスタ五十項目中正解マスタ五十項目中不正解
    SONOTA_STATUS_WIDEUSE_4,    //広範囲支配挑戦マスタ五十項目中正解マスタ五十項目中不正解

    //御霊辞典
    CMD_SONOTA_ONI_SMALL_GAKI_0,   //地の章餓鬼
    /// <summary>
    /// CMD_SONOTA_ONI_SMALL_GAKI_0, just above, is 501. The small entries form twelve groups of
    /// three, through MAFU_2 = 536, in the order GAKI, ONIBI, SASAGANI, ONMORAKI, DORYU, NOZUCHI,
    /// KINKI, NAKISAWA, MONOIWA, NUE, WAIRA, MAFU. Entry k of group c is 501 + 3c + k. For NUE_2
    /// that is 501 + 27 + 2 = 530.
    /// </summary>
    CMD_SONOTA_ONI_SMALL_GAKI_1,   //地の章餓鬼
    CMD_SONOTA_ONI_SMALL_GAKI_2,   //地の章餓鬼
    CMD_SONOTA_ONI_SMALL_ONIBI_0,
    CMD_SONOTA_ONI_SMALL_ONIBI_1,  //地の章の鬼火
    CMD_SONOTA_ONI_SMALL_ONIBI_2,  //シンボルの鬼火
    CMD_SONOTA_ONI_SMALL_SASAGANI_0,   //地の章柿の木
    CMD_SONOTA_ONI_SMALL_SASAGANI_1,   //地の章柿の木
    CMD_SONOTA_ONI_SMALL_SASAGANI_2,   //地の章柿の木
    CMD_SONOTA_ONI_SMALL_ONMORAKI_0,   //地の章オンモラキ
    CMD_SONOTA_ONI_SMALL_ONMORAKI_1,   //地の章オンモラキ
    CMD_SONOTA_ONI_SMALL_ONMORAKI_2,   //地の章オンモラキ
    CMD_SONOTA_ONI_SMALL_DORYU_0,  //地の章土竜
    CMD_SONOTA_ONI_SMALL_DORYU_1,  //地の章土竜
    CMD_SONOTA_ONI_SMALL_DORYU_2,  //地の章土竜
    CMD_SONOTA_ONI_SMALL_NOZUCHI_0,//地の章野槌
    CMD_SONOTA_ONI_SMALL_NOZUCHI_1,//地の章野槌
    CMD_SONOTA_ONI_SMALL_NOZUCHI_2,//シンボル野槌
    CMD_SONOTA_ONI_SMALL_KINKI_0,  //地の章キンキ
    CMD_SONOTA_ONI_SMALL_KINKI_1,  //地の章キンキ
    CMD_SONOTA_ONI_SMALL_KINKI_2,  //シンボルキンキ
    CMD_SONOTA_ONI_SMALL_NAKISAWA_0,   //地の章泣沢女
    CMD_SONOTA_ONI_SMALL_NAKISAWA_1,   //地の章泣沢女
    CMD_SONOTA_ONI_SMALL_NAKISAWA_2,   //シンボル泣沢女
    CMD_SONOTA_ONI_SMALL_MONOIWA_0,    //地の章物言う石
    CMD_SONOTA_ONI_SMALL_MONOIWA_1,    //地の章物言う石
    CMD_SONOTA_ONI_SMALL_MONOIWA_2,    //シンボル物言う石
    CMD_SONOTA_ONI_SMALL_NUE_0,    //地の章鵺
    CMD_SONOTA_ONI_SMALL_NUE_1,    //地の章鵺
    CMD_SONOTA_ONI_SMALL_NUE_2,    //シンボル鵺
    CMD_SONOTA_ONI_SMALL_WAIRA_0,  //地の章ワイラなしすやく乱世のみ
    CMD_SONOTA_ONI_SMALL_WAIRA_1,  //地の章ワイラなしすやく乱世のみ
    CMD_SONOTA_ONI_SMALL_WAIRA_2,  //地の章ワイラなしすやく乱世のみ
    CMD_SONOTA_ONI_SMALL_MAFU_0,   //地の章マフなしすやく乱世のみ
    CMD_SONOTA_ONI_SMALL_MAFU_1,   //地の章マフなしすやく乱世のみ
    CMD_SONOTA_ONI_SMALL_MAFU_2,   //地の章マフなしすやく乱世のみ

    /// <summary>
    /// The 24 CMD_SONOTA_ONI_LARGE keys are 537 through 560, one per name with no numbered suffix.
    /// They start right after the last small entry at 536.
    /// </summary>
    CMD_SONOTA_ONI_LARGE_MIFUCHI,  //人の章ミフチ
    CMD_SONOTA_ONI_LARGE_MAFUCHI,  //人の章マフチ
    CMD_SONOTA_ONI_LARGE_KAZEKIRI, //人の章風切童子
    CMD_SONOTA_ONI_LARGE_AMAKIRI,  //人の章雨切
    CMD_SONOTA_ONI_LARGE_KUEYAMA,  //人の章喰山
    CMD_SONOTA_ONI_LARGE_WADATSUMI,//人の章綿摘
    CMD_SONOTA_ONI_LARGE_HINOMAGATORI, //人の章日の曲鳥
    CMD_SONOTA_ONI_LARGE_AMENOKAGATORI,    //人の章雨の陰
    CMD_SONOTA_ONI_LARGE_TSUCHIKADUKI, //土蜘蛛
    CMD_SONOTA_ONI_LARGE_HOMURAKADUKI, //ホムラ蜘蛛
    CMD_SONOTA_ONI_LARGE_TAKEIKUSA,    //竹
    CMD_SONOTA_ONI_LARGE_MAGATSUIKUSA, //禍津生草
    CMD_SONOTA_ONI_LARGE_MIZUCHIME,    //人の章水魅
    CMD_SONOTA_ONI_LARGE_KAGACHIME,    //人の章陰
    CMD_SONOTA_ONI_LARGE_DAIMAEN,  //魔炎
    CMD_SONOTA_ONI_LARGE_INKARURA, //人の章インカルラ
    CMD_SONOTA_ONI_LARGE_GOUENMA,  //人の章業炎魔
    CMD_SONOTA_ONI_LARGE_DAITENMA, //人の章大天魔
    CMD_SONOTA_ONI_LARGE_KUNATOSAE,    //人の章奇魂八尺
    CMD_SONOTA_ONI_LARGE_YOMITOSAE,    //人の章玄道八尺
    CMD_SONOTA_ONI_LARGE_YATONONUSHI,  //人の章矢十主
    CMD_SONOTA_ONI_LARGE_OKAMINUSHI,   //人の章御津主
    CMD_SONOTA_ONI_LARGE_TOKOYONOOU,       //人の章常世王
    CMD_SONOTA_ONI_LARGE_TOKOYONOOOKIMI,   //人の章常世王君

    /// <summary>
    /// The 24 CMD_SONOTA_WORD keys are 561 through 584. The two MONONOFU variants, 581 and 582, are
    /// the only suffixed pair in the run.
    /// </summary>
    CMD_SONOTA_WORD_IKAI,       //威怪
    CMD_SONOTA_WORD_UTAKATA,    //泡沫
    CMD_SONOTA_WORD_OOMAGADOKI,//大禍時
    CMD_SONOTA_WORD_ONI,        //鬼
    CMD_SONOTA_WORD_ONINOME,    //鬼の目
    CMD_SONOTA_WORD_ONIBARAI,   //鬼払い
    CMD_SONOTA_WORD_ONIWOUTSUONI,       //鬼を打つ鬼
    CMD_SONOTA_WORD_KAMIGAKINOMIKO,     //審神者
    CMD_SONOTA_WORD_KINGANYOTSUME, //金眼四ツ目
    CMD_SONOTA_WORD_KEKKAI,     //結界
    CMD_SONOTA_WORD_KEKKAISHI,  //結界師
    CMD_SONOTA_WORD_SYOUKI,     //瘴鬼
    CMD_SONOTA_WORD_SINBOKU,    //神木
    CMD_SONOTA_WORD_TAMAFURI,   //玉振り
    CMD_SONOTA_WORD_TENKO,      //天高
    CMD_SONOTA_WORD_NAKATSUKUNI,//中つ国
    CMD_SONOTA_WORD_HAKU,       //霊白
    CMD_SONOTA_WORD_MAGATSUHI,  //禍津日
    CMD_SONOTA_WORD_MITAMA,     //御霊
    CMD_SONOTA_WORD_MUSUHI,     //生成
    CMD_SONOTA_WORD_MONONOFU_0, //もののふ
    CMD_SONOTA_WORD_MONONOFU_1, //もののふ
    CMD_SONOTA_WORD_REIZAN,    //れいざん
    CMD_SONOTA_WORD_RYOIKI,      //領域
    //1話目3話目頭部固定テキスト
    BTL_STAGE_NUMBER,       //戦闘画面ステージ表示固定ワード
    //夢バグ調整
    MITAMA_SPEED_LEADER,    //御霊リーダー専用
    /// <summary>
    /// BTL_STAGE_NUMBER and MITAMA_SPEED_LEADER, under the headings above, are 585 and 586, and
    /// this key is 587. BTL_STAGE_NUMBER is a separate key from BTL_STAGE_NUM, which is 61.
    /// </summary>
    CMN_SYS_SCT_BTN,        //特商法等の誘導パターン
    NINMU_SUKKETO_NO_USE_HAYAFURI,    //ﾊﾔﾌﾘが使われているので使えません
    NINMU_SUKKETO_NO_USE_TAMAFURI,    //玉ﾌﾘが使われているので使えません
    INPUT_USER_NAME,    //人物設定入力「主神様のお名前を入力して下さい」
    INPUT_USER_NAME_NG_WORD, //禁則文字NGワード名前に入力できない文字が含まれています
    INPUT_USER_NAME_EMPTY, //名前入力無しテキスト何も入力されていません
    INPUT_INVITE_CODE,      //紹介コード入力テキスト
    LOGIN_ANNIVERSARY_MESSAGE,      //記念日文言バレンタインデーやクリスマス
    /// <summary>
    /// PRESENTBOX_TYPE1 through TYPE14 are 595 through 608, so TYPE1 + (n - 1) is TYPEn only for n
    /// from 1 to 14. The next keys are TYPE19 and TYPE20. TYPE15 through TYPE18 and TYPE21 onward
    /// sit far below, so a key number cannot be worked out from a type suffix.
    /// </summary>
    PRESENTBOX_TYPE1 ,
    PRESENTBOX_TYPE2 ,
    PRESENTBOX_TYPE3 ,
    PRESENTBOX_TYPE4 ,
    PRESENTBOX_TYPE5 ,
    PRESENTBOX_TYPE6 ,
    PRESENTBOX_TYPE7 ,
    PRESENTBOX_TYPE8 ,
    PRESENTBOX_TYPE9 ,
    PRESENTBOX_TYPE10,
    PRESENTBOX_TYPE11,
    PRESENTBOX_TYPE12,
    PRESENTBOX_TYPE13,
    PRESENTBOX_TYPE14,
    /// <summary>
    /// PRESENTBOX_TYPE19 is 609 and TYPE20 is 610, in the slots that follow TYPE14.
    /// PRESENTBOX_TYPE1 + 14 therefore lands on TYPE19, not TYPE15.
    /// </summary>
    PRESENTBOX_TYPE19,
    PRESENTBOX_TYPE20,
    NINMU_KIIKI_ERR_TIME_END,   //(Now　or 最大回数)クリア日付がクリアできる日付で無い場合
    SONOTA_PRESENT_PAGE_INDEX,  //プレゼントボックスページ割合表記
    FRIEND_PLAYER_ID,  //相棒ID
    /// <summary>
    /// BTL_HAYAHURI_1 through _31 are 614 through 644, so BTL_HAYAHURI_1 + (n - 1) is entry n. This
    /// run starts at 1, unlike the BTL_TIPS_WIN run, which starts at 0, so the same arithmetic does
    /// not carry over between them.
    /// </summary>
    BTL_HAYAHURI_1,
    BTL_HAYAHURI_2,
    BTL_HAYAHURI_3,
    BTL_HAYAHURI_4,
    BTL_HAYAHURI_5,
    BTL_HAYAHURI_6,
    BTL_HAYAHURI_7,
    BTL_HAYAHURI_8,
    BTL_HAYAHURI_9,
    BTL_HAYAHURI_10,
    BTL_HAYAHURI_11,
    BTL_HAYAHURI_12,
    BTL_HAYAHURI_13,
    BTL_HAYAHURI_14,
    BTL_HAYAHURI_15,
    BTL_HAYAHURI_16,
    BTL_HAYAHURI_17,
    BTL_HAYAHURI_18,
    BTL_HAYAHURI_19,
    BTL_HAYAHURI_20,
    BTL_HAYAHURI_21,
    BTL_HAYAHURI_22,
    BTL_HAYAHURI_23,
    BTL_HAYAHURI_24,
    BTL_HAYAHURI_25,
    BTL_HAYAHURI_26,
    BTL_HAYAHURI_27,
    BTL_HAYAHURI_28,
    BTL_HAYAHURI_29,
    BTL_HAYAHURI_30,
    BTL_HAYAHURI_31,
    OTHER_FRIEND_REQUEST_TITLE, //友達申請ダイヤログタイトル
    LOGIN_FRIEND_REPORT, //ログインボーナス友達申請件数表示文章
    /// <summary>
    /// CMD_SONOTA_TUTORIAL_LESSON is 647, and its six topic keys follow at 648 through 653. The
    /// sub-entries of those topics follow in topic order, from SORTIEFLOW_TERRITORY = 654 to
    /// STATUS_FRIENDPOINT = 681. The BATTLE entries span 658 to 664.
    /// </summary>
    CMD_SONOTA_TUTORIAL_LESSON, //遊び方
    CMD_SONOTA_TUTORIAL_LESSON_SORTIEFLOW, //出陣の流れ
    CMD_SONOTA_TUTORIAL_LESSON_BATTLE, //戦闘システム
    CMD_SONOTA_TUTORIAL_LESSON_MITAMA, //御霊システム
    CMD_SONOTA_TUTORIAL_LESSON_GATYA, //御霊召喚
    CMD_SONOTA_TUTORIAL_LESSON_FRIEND, //友達
    CMD_SONOTA_TUTORIAL_LESSON_STATUS, //各種数値
    CMD_SONOTA_TUTORIAL_LESSON_SORTIEFLOW_TERRITORY, //出陣の流れ領域
    CMD_SONOTA_TUTORIAL_LESSON_SORTIEFLOW_JOB, //出陣の流れ御霊編成
    CMD_SONOTA_TUTORIAL_LESSON_SORTIEFLOW_FRIENDSELECT, //出陣の流れ友達
    CMD_SONOTA_TUTORIAL_LESSON_SORTIEFLOW_SORTIE, //出陣の流れ出陣
    CMD_SONOTA_TUTORIAL_LESSON_BATTLE_OUTLINE, //戦闘システム概要
    CMD_SONOTA_TUTORIAL_LESSON_BATTLE_ORDER, //戦闘システム戦闘の流れ
    CMD_SONOTA_TUTORIAL_LESSON_BATTLE_TAMAHURI, //戦闘システム玉振り
    CMD_SONOTA_TUTORIAL_LESSON_BATTLE_HAYAHURI, //戦闘システムハヤ振り
    CMD_SONOTA_TUTORIAL_LESSON_BATTLE_CONTINUALATTACK, //戦闘システム連続攻撃
    CMD_SONOTA_TUTORIAL_LESSON_BATTLE_ATTRIBUTE, //戦闘システム 解答タイプ
    CMD_SONOTA_TUTORIAL_LESSON_BATTLE_SELECTENEMY, //戦闘システム 敵キャラ選択
    CMD_SONOTA_TUTORIAL_LESSON_MITAMA_OUTLINE, //御霊システム概要
    CMD_SONOTA_TUTORIAL_LESSON_MITAMA_FORMATION, //御霊システム御霊編成
    CMD_SONOTA_TUTORIAL_LESSON_MITAMA_STRENGTHEN, //御霊システム強化合成
    CMD_SONOTA_TUTORIAL_LESSON_MITAMA_EVOLUTION, //御霊システム進化合成
    CMD_SONOTA_TUTORIAL_LESSON_MITAMA_EXCHANGE, //御霊システム育成
    CMD_SONOTA_TUTORIAL_LESSON_MITAMA_MITAMADICTIONARY, //御霊システム御霊辞典
    CMD_SONOTA_TUTORIAL_LESSON_GATYA_FRIENDGATYA, //御霊召喚友情ガチャ
    CMD_SONOTA_TUTORIAL_LESSON_GATYA_HOUGYOKUGATYA, //御霊召喚魂ガチャ
    CMD_SONOTA_TUTORIAL_LESSON_FRIEND_OUTLINE, //友達
    CMD_SONOTA_TUTORIAL_LESSON_FRIEND_LIST, //友達
    CMD_SONOTA_TUTORIAL_LESSON_FRIEND_CONSENT, //友達
    CMD_SONOTA_TUTORIAL_LESSON_STATUS_LEVEL, //各種数値
    CMD_SONOTA_TUTORIAL_LESSON_STATUS_HAKU, //各種数値
    CMD_SONOTA_TUTORIAL_LESSON_STATUS_HOUGYOKU, //各種数値
    CMD_SONOTA_TUTORIAL_LESSON_STATUS_ACTIONPOINT, //各種数値
    CMD_SONOTA_TUTORIAL_LESSON_STATUS_MITAMACOST, //各種数値
    CMD_SONOTA_TUTORIAL_LESSON_STATUS_FRIENDPOINT, //各種数値
    CMN_TAMAFURI ,  //玉振り
    CMN_HAYAFURI,   //早振り
    SHOP_HOUGYOKU_BUY_ERR_MAX,  //宝玉購入最大数
    SHOP_KOUDOURYOKU_KAIFUKU_ERR_MAX, //行動力回復アイテム所持数上限
    NINMU_BONUS_AND, //クリアボーナスボーナスの間の文言 AND
    MITAMA_KYOUKA_BONUS_DOUZOKUSEI, //御霊強化合成同属性御霊投入ボーナス
    MITAMA_KYOUKA_BONUS_DOUJIDAI,   //御霊強化合成同時代御霊投入ボーナス
    /// <summary>
    /// The six BATTLE_UI answer-mode keys, NORMAL through 1ANSWER, are 689 through 694, and
    /// BATTLE_UI_REANIMATE_STR follows at 695. The other BATTLE_UI keys sit elsewhere: DEATH and
    /// SUB_GENRE are 413 and 414, and the CARD keys start at 721.
    /// </summary>
    BATTLE_UI_NORMAL,         //通常解答
    BATTLE_UI_HARD,           //難問解答
    BATTLE_UI_ALLATTACK,      //全員攻撃
    BATTLE_UI_3ANSWER,        //3択解答
    BATTLE_UI_2ANSWER,        //2択解答
    BATTLE_UI_1ANSWER,        //1択解答
    BATTLE_UI_REANIMATE_STR,        //御霊の復活魂技で生き返った御霊名
    MITAMA_ZUKAN_HOUSYU00,  //御霊総覧報酬受領ボタン
    CMD_SONOTA_INVITE,      //紹介コードのコマンド
    CMD_SONOTA_INVITE_INPUT,      //紹介コードのコマンド
    BTN_SONOTA_INVITE_COPY,      //紹介コードのコピーボタン
    BTN_SONOTA_INVITE_MAIL,      //紹介コードのメール送信ボタン
    BTN_SONOTA_INVITE_INPUT,      //紹介コードの入力送信ボタン
    BTN_SONOTA_INVITE_REVIEW,      //紹介コードのレビュー記入ボタン
    /// <summary>
    /// SONOTA_INVITE_MES0 through MES5 are 703 through 708, so SONOTA_INVITE_MES0 + n is MESn. The
    /// invite command keys above them start at CMD_SONOTA_INVITE = 697.
    /// </summary>
    SONOTA_INVITE_MES0,      //紹介コード表示
    SONOTA_INVITE_MES1,      //紹介者報酬054を獲得した
    SONOTA_INVITE_MES2,      //紹介者報酬055を獲得した
    SONOTA_INVITE_MES3,      //被紹介者報酬056を獲得した
    SONOTA_INVITE_MES4,      //被紹介者報酬057を獲得した
    SONOTA_INVITE_MES5,      //招待コードがコピーされました。
    SONOTA_INVITE_INPUT_MSG1,      //招近コード入力完了メッセージ1
    SONOTA_INVITE_INPUT_MSG2,      //招近コード入力完了メッセージ2
    SONOTA_INVITE_INPUT_ERROR_0, //紹介コード入力の間違い時
    SONOTA_INVITE_INPUT_ERROR_1, //紹介コード入力の間違い（自分の場合）
    SONOTA_INVITE_INPUT_OK,      //紹介コードが正しい
    BTN_SONOTA_INVITE_INPUT_INPUT,      //入力場所
    MIATAMA_SINKA_BASE_ERR_LV,   //御霊選択進化ベースの表示レベルに未達
    TITLE_MACHINECHANGE_MES_0,  //機種変更前の注意文
    TITLE_MACHINECHANGE_USERID,      //機種変更者のアカウントID
    TITLE_MACHINECHANGE_CAUTION,      //機種変更の注意文
    TITLE_MACHINECHANGE_SUCCESS,      //機種変更成功
    TITLE_MACHINECHANGE_FAULT,      //機種変更失敗

    /// <summary>
    /// BATTLE_UI_CARD_ZAN, _TOTSU and _SAI are 721, 722 and 723.
    /// </summary>
    BATTLE_UI_CARD_ZAN,   //残りのカード枚数
    BATTLE_UI_CARD_TOTSU,   //残りのカード枚数凸
    BATTLE_UI_CARD_SAI,   //残りのカード枚数散

    /// <summary>
    /// DIC_TITLE_ONI_LARGE and _SMALL are 724 and 725. The six DIC_TITLE_SYNOPSIS keys are 726
    /// through 731, so SYNOPSIS_0 + n is SYNOPSISn.
    /// </summary>
    DIC_TITLE_ONI_LARGE,   //御霊辞典大見出し大物
    DIC_TITLE_ONI_SMALL,   //御霊辞典大見出し小物
    DIC_TITLE_SYNOPSIS_0,   //御霊辞典大見出しあらすじ1
    DIC_TITLE_SYNOPSIS_1,   //御霊辞典大見出しあらすじ2
    DIC_TITLE_SYNOPSIS_2,   //御霊辞典大見出しあらすじ3
    DIC_TITLE_SYNOPSIS_3,   //御霊辞典大見出しあらすじ4
    DIC_TITLE_SYNOPSIS_4,   //御霊辞典大見出しあらすじ5
    DIC_TITLE_SYNOPSIS_5,   //御霊辞典大見出しあらすじ6

    OTHER_FRIEND_SEARCH_REQUESTED,//フレンド申請済み
    OTHER_FRIEND_SEARCH_APPROVALED,//フレンド成立済み

    GTYA_OVER_MSG,//ガチャ30連以上の上限メッセージ

    /// <summary>
    /// SONOTA_SERIAL_CAUTION_EXPILE is 735 and _OVERLAP is 736. After the blank line, _RUNNINGOUT
    /// and _USED are 737 and 738. The earlier serial warnings, SONOTA_SERIAL_CAUTION, _NOINPUT and
    /// _NOTCORRECT, are 231 through 233, so the caution keys form two runs.
    /// </summary>
    SONOTA_SERIAL_CAUTION_EXPILE, //シリアルコードが有効期限切れ
    SONOTA_SERIAL_CAUTION_OVERLAP, //シリアルコードの重複受け取り

    SONOTA_SERIAL_CAUTION_RUNNINGOUT, //シリアルコードの受付期間終了
    SONOTA_SERIAL_CAUTION_USED, //シリアルコードが使い過ぎ

    BTL_TAMAFURI_NAME,      //戦闘画面 玉振りに置けるイベント名（可変）

    CMD_GTYA_FREE_POINT,    //ポイントを集めるボタン

    GTY_ERR_JYOUGEN_OVER_2,//霊白上限到達場合のメッセージ。

    MITAMA_SINKA_ERR_OKINI,//進化時のお気に入り御霊リスト
    MITAMA_SINKA_ERR_HENSEI,//進化時の編成リス表示専用
   
    MITAMA_INFO_REMAIN_EXP, //御霊詳細情報次のレベルまで
    TITLE_MACHINECHANGE_CAUTION_INDEX, //機種変更の注意文見出し
    SYSTEM_RESET_INDEX,      //インデックス：データが不正です
    SYSTEM_RESET_MES,      //トップ画面で表示する文言
    KAIKYUTOKUTEN_HAKU, //階級特典霊白表記
    KAIKYUTOKUTEN_DROP, //階級特典御霊表記

    KAIKYUTOKUTEN_EXP,//階級特典御魂経験値表記

    SYUREN_SYUTUGEKI_KAKUNIN, //修錬出陣確認

    CMD_MITAMA_UP_NOW_CAPACITY,//強化選択の現所持霊白表記部分

    SYUREN_SYOUKYU_HOUSYU00, //昇級報酬の内容表示
    SYUREN_SYOUKYU_HOUSYU01, //昇級報酬の内容表示

    SYUREN_TAIKAI_PT_HOUSYU00, //大会pt報酬の内容表示
    SYUREN_TAIKAI_PT_HOUSYU01, //大会pt報酬の内容表示

    SYUREN_KAIDEN_HOUSYU00, //皆伝報酬の内容表示
    SYUREN_KAIDEN_HOUSYU01, //皆伝報酬の内容表示

    SYUREN_SYOUKYU_HOUSYU_KAKUTOKUSU, //昇級報酬の獲得数
    SYUREN_KAIDEN_HOUSYU_JYOUKEN, //皆伝条件を満たしたか

    /// <summary>
    /// SYUREN_BATTLE_1 through _20 are 761 through 780, so SYUREN_BATTLE_1 + (n - 1) is course n.
    /// </summary>
    SYUREN_BATTLE_1,//道コースの名前
    SYUREN_BATTLE_2,//道コースの名前
    SYUREN_BATTLE_3,//道コースの名前
    SYUREN_BATTLE_4,//道コースの名前
    SYUREN_BATTLE_5,//道コースの名前
    SYUREN_BATTLE_6,//道コースの名前
    SYUREN_BATTLE_7,//道コースの名前
    SYUREN_BATTLE_8,//道コースの名前
    SYUREN_BATTLE_9,//道コースの名前
    SYUREN_BATTLE_10,//道コースの名前
    SYUREN_BATTLE_11,//道コースの名前
    SYUREN_BATTLE_12,//道コースの名前
    SYUREN_BATTLE_13,//道コースの名前
    SYUREN_BATTLE_14,//道コースの名前
    SYUREN_BATTLE_15,//道コースの名前
    SYUREN_BATTLE_16,//道コースの名前
    SYUREN_BATTLE_17,//道コースの名前
    SYUREN_BATTLE_18,//道コースの名前
    SYUREN_BATTLE_19,//道コースの名前
    SYUREN_BATTLE_20,//道コースの名前

    TRAINING_OPEN, //合同訓練実装時支給対象名
    TRAINING_INVITE, //合同訓練実装時支給対象名

    MITAMA_HENSEI_HENKOU_KAKUNIN,//御霊編成作戦指示変更時、「現在「A3作戦」中ですが、よろしいですか？」


    SONOTA_SERIAL_KIWAMI_DESCRIPTION,// キワミ作戦概要
    BTN_KIWAMI_ATTENTION,// キワミ作戦概要ボタン
    CMD_KIWAMI_CONDITIONS_1,// キワミ作戦ボタン
    SONOTA_SERIAL_KIWAMI_PRODUCTCODE,// キワミ作戦商品コード表記
    SONOTA_SERIAL_KIWAMI_LIMIT,// キワミ作戦は各作戦に1回ずつ入力可能
    SONOTA_SERIAL_KIWAMI_LIMITTIME,// 全URLの有効期限は2/21
    CMD_SONOTA_SERIAL_KIWAMI2, //キワミ作戦は「その他」→「作戦指示」
    SYUREN_COMD_SYUREN, //修錬表示部分コマンド
    SYUREN_COMD_KAIKYUTOKUTEN, //修錬表示部分コマンド

    SYUREN_COMD_SYOUKYUHOUSYU, //修錬表示部分コマンド
    SYUREN_COMD_KAIDENHOUSYU, //修錬表示部分コマンド
    SYUREN_COMD_TAIKAIRIREKI, //修錬表示部分コマンド
    SYUREN_COMD_SYURENKAISI, //修錬表示部分コマンド

    SYUREN_COMD_SOUGOUJYUNI, //修錬表示部分コマンド
    SYUREN_COMD_KYOUNOJYUNI, //修錬表示部分コマンド
    SYUREN_COMD_KAIKYUSENTAKU, //修錬表示部分コマンド
    SYUREN_COMD_SANKASYA, //修錬表示部分コマンド

    SYUREN_COMD_SOUGOUJYUNIHOUSYU, //修錬表示部分コマンド
    SYUREN_COMD_KYOUNOJYUNIHOUSYU, //修錬表示部分コマンド
    SYUREN_COMD_TAIKAIPTHOUSYU, //修錬表示部分コマンド
    SYUREN_COMD_KEKKA, //修錬表示部分コマンド
    SYUREN_COMD_NEXTKAIKYU, //修錬表示部分コマンド
    SYUREN_COMD_NEXTTAIKAIPTHOUSYU, //修錬表示部分コマンド
    SYUREN_COMD_KAKUTOKU_SYURENPT, //修錬表示部分コマンド
    SYUREN_COMD_KAKUTOKU_TAIKAIPT, //修錬表示部分コマンド
    SYUREN_COMD_TAIKAIHOUSYU, //修錬表示部分コマンド
    SYUREN_QUESTION_NUM,//修錬表示部分出題数
    SYUREN_CONSUME_PLAY_POINT,//修錬表示部分消費プレイポイント

    SYUREN_NEXT_BTN,//修錬表示部分次へボタン

    SYUREN_ANSWER_TIME,
    SYUREN_CORRECT_PARCENT,
    SYUREN_PARCENT,
    SYUREN_SECOND,

    TAIKAI_KYOUNOJYUNI_KOKUTI00,//大会の共乗順位表示条件未達
    TAIKAI_KYOUNOJYUNI_KOKUTI01,//大会の共乗順位表示条件未達
    /// <summary>
    /// PRESENTBOX_TYPE17 and TYPE18 are 819 and 820. They come before TYPE15 and TYPE16, which
    /// follow at 822 and 823 after SYUREN_KAIKYUTOKUTEN_NO = 821.
    /// </summary>
    PRESENTBOX_TYPE17,
    PRESENTBOX_TYPE18,//プレゼントボックス

    SYUREN_KAIKYUTOKUTEN_NO,//階級特典隊長なし

    /// <summary>
    /// PRESENTBOX_TYPE15 is 822 and TYPE16 is 823. Ordered by value, the TYPE keys seen so far run
    /// 1–14, 19, 20, 17, 18, 15, 16.
    /// </summary>
    PRESENTBOX_TYPE15 ,  //プレゼントボックス
    PRESENTBOX_TYPE16 ,  //プレゼントボックス

    OTHER_FRIEND_ERROR_NOT_FRIEND_NOW, //フレンド破棄ダイアログ文章

    COMPETITION_HISTORY_RANK_STR,   //コンペ　参加履歴　ランク

        MITAMA_KYOUKA_DOUITUMITAMA_COST,   //御魂選択画面_御霊強化合成御霊選択リストユニット1コスト表示

    /// <summary>
    /// CMD_SONOTA_SUPPORT and its three sub-keys are 827 through 830. CMD_SONOTA_SUPORT, spelled
    /// with one P, is a separate key further down at 869.
    /// </summary>
    CMD_SONOTA_SUPPORT, //サポート交渉
    CMD_SONOTA_SUPPORT_REGISTRATION,    //新規登録
    CMD_SONOTA_SUPPORT_PASSWORD,        //パスワード再設定
    CMD_SONOTA_SUPPORT_SECRET,          //秘密の質問回答

    SONOTA_SUPPORT_MES,         //サポート交渉　説明文
    SONOTA_SUPPORT_REGISTRATION_MAIL,   //新規登録　メールアドレス入力枠
    SONOTA_SUPPORT_REGISTRATION_PASSWORD,   //新規登録　パスワード入力枠
    SONOTA_SUPPORT_REGISTRATION_PASSWORD_RE,   //新規登録　もう一度パスワード入力枠
    SONOTA_SUPPORT_REGISTRATION_SECRET_Q,   //新規登録　秘密の設問入力枠
    SONOTA_SUPPORT_REGISTRATION_SECRET_A,   //新規登録　秘密の回答入力枠
    SONOTA_SUPPORT_PASSWORD_MES,        //パスワード再設定　説明文
    SONOTA_SUPPORT_PASSWORD_PASSWORD_NOW,   //パスワード再設定　現在のパスワード入力枠
    SONOTA_SUPPORT_PASSWORD_PASSWORD_NEW,   //パスワード再設定　新しいパスワード入力枠
    SONOTA_SUPPORT_PASSWORD_PASSWORD_NEW_RE,   //パスワード再設定　もう一度新しいパスワード入力枠
    SONOTA_SUPPORT_SECRET_MES,          //秘密の質問回答　説明文
    SONOTA_SUPPORT_NOACCOUNT,           //その他 サポート / ユーザー引き継ぎ ボタン無音
    SONOTA_SUPPORT_ACCOUNT_REGISTRATED,     //新規登録　登録しますエラー
    /// <summary>
    /// SONOTA_SUPPORT_REGISTRATION_ERROR_1 through _8 are 844 through 851. _9 is 871 and _10 is
    /// 889, so only _1 to _8 can be reached as _1 + (n - 1).
    /// </summary>
    SONOTA_SUPPORT_REGISTRATION_ERROR_1 ,   //新規登録　メールアドレスエラー
    SONOTA_SUPPORT_REGISTRATION_ERROR_2,   //新規登録　パスワード文字数不一致エラー文言
    SONOTA_SUPPORT_REGISTRATION_ERROR_3,   //新規登録　パスワード文字数エラー文言
    SONOTA_SUPPORT_REGISTRATION_ERROR_4,   //新規登録　秘密の質問文字数不一致エラー文言
    SONOTA_SUPPORT_REGISTRATION_ERROR_5,   //新規登録　秘密の質問文字数エラー文言
    SONOTA_SUPPORT_REGISTRATION_ERROR_6,   //新規登録　秘密の回答文字数不一致エラー文言
    SONOTA_SUPPORT_REGISTRATION_ERROR_7,   //新規登録　秘密の回答文字数エラー文言
    SONOTA_SUPPORT_REGISTRATION_ERROR_8,   //新規登録　メアド使用済み
    SONOTA_SUPPORT_REGISTRATION_SECRET_1,   //文字数エラー文言
    SONOTA_SUPPORT_REGISTRATION_SECRET_2,   //文字数エラー文言
    SONOTA_SUPPORT_REGISTRATION_SECRET_3,   //文字数エラー文言
    SONOTA_SUPPORT_REGISTRATION_SECRET_4,   //文字数エラー文言
    SONOTA_SUPPORT_PASSWORD_ERROR,          //名前パスワード一致エラー
    SONOTA_SUPPORT_PASSWORD_CORRECT,        //パスワード再設定完了
    SONOTA_SUPPORT_SECRET_CORRECT,          //パスワード再設定完了

    NINMU_RESULT_NOMITAMA,  //クエスト終了時の御霊なし登録時の報知

    SYUREN_SYUSUI_MES,//修錬　物理御霊10体固定系のシステム部分

    SONOTA_INVITE_MAIL_SUBJECT,//招待メール件名
    SONOTA_INVITE_MAIL_BODY,//招待メール本文

    MITAMA_KAKUTYOU_HOUGYOKU,//宝玉ボタンを長押しで宝玉フォルダを開きます
    /// <summary>
    /// These five later tutorial keys are 864 through 868. They do not join the earlier lesson run
    /// that ends at 681, so BATTLE_MUSUHI is 864 while the other BATTLE lesson keys are 658 to 664.
    /// </summary>
    CMD_SONOTA_TUTORIAL_LESSON_BATTLE_MUSUHI,
    CMD_SONOTA_TUTORIAL_LESSON_TRAINING,
    CMD_SONOTA_TUTORIAL_LESSON_TRAINING_OUTLINE,
    CMD_SONOTA_TUTORIAL_LESSON_TRAINING_BATTLE,
    CMD_SONOTA_TUTORIAL_LESSON_TRAINING_RESULT,
    CMD_SONOTA_SUPORT,//機種変サポートコード

    BASE_MITAMA,//御魂の下に御霊が登録されているとき表がモザイク表記もリーダー御霊選択同様

    SONOTA_SUPPORT_REGISTRATION_ERROR_9,   //新規登録　メールアドレスドット位置エラー
    SONOTA_SUPPORT_REGISTRATION_SUCCESS,    //新規登録完了

    SONOTA_KIWAMIL_CAUTION_RUNNINGOUT,      //キワミ作戦の受付期間終了置き換え時間

    SONOTA_SUPPORT_YOUR_ACCOUNT,            //自分のアカウントID続いてユーザー引継ぎ時に入力してくださいバナー「あなたのアカウントID」
    SONOTA_SUPPORT_YOUR_ACCOUNT_NO_REGISTRATION,            //自分のアカウントID続いてユーザー引継ぎ時に入力してくださいアカウント未登録状態

    MITAMA_SYOJIJYOUGEN_MITAMA_TAI,//御霊選択画面の招来上限リストの総コスト

    SHOP_OVER_PURCHASE_LIMIT,//宝玉購入時の「その商品は購入出来ません」

    BTN_TALK_SKIP,//台詞送りをスキップした際に使う「スキップ」ボタン

    
    NINMU_KIIKI_CLEAR_BONUS01,

    TUTORIAL_NAME_INPUT_CAUTION,//チュートリアルの名前入力時の注意書きの固定部分
    //下記の５文はチュートリアルのガチャシ〜お気に入りの説明のところでも使いますので、絶対に分離しないでください
SHOP_OMAKE_FIRSTTIME     ,//初回購入ボーナス
/// <summary>
/// SHOP_OMAKE_FIRSTTIME, just above, is 881, and the four LIMITEDTIME keys from this one are 882
/// through 885.
/// </summary>
SHOP_OMAKE_LIMITEDTIME_HOUGYOKU    ,
SHOP_OMAKE_LIMITEDTIME_HAKU        ,
SHOP_OMAKE_LIMITEDTIME_MITAMA      ,
SHOP_OMAKE_LIMITEDTIME_YUKO        ,

BTN_KIWAMI_PRESNT,//キワミ作戦入力

SONOTA_INVITE_ERROR_MAX,//紹介修正エラーの所持枠最大数

CMN_SYS_EXEPTION, //ブラックリストに入っている方へのアラート

SONOTA_SUPPORT_REGISTRATION_ERROR_10,   //新規登録　ブラックリスト

SHOP_HOUGYOKU_BUY_CANCEL , //購入確認画面キャンセルボタン

SHOP_HOUGYOKU_RESTORE, //宝玉購入画面リストア（復元）ボタン

SYUREN_SYUTUGEKI_KAKUNIN02,//修錬出陣確認

/// <summary>
/// OTHER_FRIEND_SEARCH_REQUEST_ERROR_04 is 893 and _05 is 894. The series _00 to _03 ends at 338,
/// so _03 + 1 is not _04.
/// </summary>
OTHER_FRIEND_SEARCH_REQUEST_ERROR_04,//申請失敗

OTHER_FRIEND_SEARCH_REQUEST_ERROR_05,//申請失敗

CMD_SONOTA_FRIEND_LIST_NUM,//フレンドリストの総数表示

CMD_SONOTA_FRIEND_CONFIRM_NUM,//フレンド決定書の総数表示
        
/// <summary>
/// Only a whitespace line sits above this key, so it is 897, one past CMD_SONOTA_FRIEND_CONFIRM_NUM
/// = 896. The COMPE keys from here run through COMPE_POINT_LABEL = 901.
/// </summary>
COMPE_NON_PARTICIPATE_ORDER,    //非参戦ウエポン召喚順位
COMPE_NEXT_ORDER_REWARD,      //次順位PT報酬数表記
COMPE_POINT_NUM,    //ポイント数値
COMPE_TARGET_POINT, //pt
COMPE_POINT_LABEL,  //ポイント外部ラベル

RANKING_TYPE_BTN_LABEL_TOP,//種族ランキングラベル
RANKING_TYPE_BTN_LABEL_USER,//主魂ランキングラベル

COMPE_DAILY_RESULT,//コンペ対象者リスト
/// <summary>
/// PRESENTBOX_TYPE21 through TYPE23 are 905 through 907, between COMPE_DAILY_RESULT = 904 and
/// COMPE_DAILY_ORDER_BTN_LABEL = 908.
/// </summary>
PRESENTBOX_TYPE21,
PRESENTBOX_TYPE22,
PRESENTBOX_TYPE23,
COMPE_DAILY_ORDER_BTN_LABEL,    //日替わりランキングラベル



TAIKAI_KOUSIN_CYUUI,        //大会PTのめいとうそうこうしんは、リアルタイムではありません

MITAMA_KYOUKA_SKILL_SYUTOKU,//御霊強化合成画面でかいおすキルをを御霊強化合成

SYUREN_SYOUKYUSINSA,//昇級審査

CMD_SHP_NOAH_OFFER,//相棒欄へ申請ボタン
/// <summary>
/// PRESENTBOX_TYPE24 is 913, between CMD_SHP_NOAH_OFFER = 912 and the passive-skill keys at 914
/// through 917.
/// </summary>
PRESENTBOX_TYPE24,
MITAMA_PASSIVE_SKILL_BTN_LBL,                   //御霊一覧の取得スキルボタンのラベル
MITAMA_PASSIVE_SKILL_LIST_TITLE,                //御霊スキル一覧のポップアップタイトル
MITAMA_PASSIVE_PROBABILITY,                     //御霊スキル一覧の発動する確率テキスト
MITAMA_AWAKEMITAMA,                             //御霊一季覚醒の成立時に表示させる名前

SYUREN_SYOKYUSINSA_TITLE,            //昇級審査ウインドウ「昇級審査」
/// <summary>
/// PRESENTBOX_TYPE25 and TYPE26 are 919 and 920, after SYUREN_SYOKYUSINSA_TITLE = 918.
/// </summary>
PRESENTBOX_TYPE25,
PRESENTBOX_TYPE26,

SKILL_FRIEND_ON,                                //感激スキルをONにする
SKILL_FRIEND_OFF,

/// <summary>
/// The five subquest reward and button keys are 923 through 927. The NINMU_KIIKI key sits among
/// them, at 926.
/// </summary>
NINMU_NINMU_SUBQUEST_HOUSYU00,										// 回収リソース報酬の内容表示
NINMU_NINMU_SUBQUEST_HOUSYU01,										// 回収リソース報酬の内容表示
NINMU_NINMU_SUBQUEST_ALL_HOUSYU00,									// 回収リソース報酬の内容表示
NINMU_KIIKI_SUBQUEST_ALL_HOUSYU00,									// 回収リソース報酬の内容表示
NINMU_SUBQUEST_CHANGE_BTN_LBL,										//回収の交戦ボタンラベル

BATTLE_MENU_SEIKAIRITSU,											//戦闘メニュー「正解率」ラベル
BATTLE_MENU_HEIKIN_KAITOU_JIKAN,									//戦闘メニュー「平均解答時間」ラベル
BATTLE_MENU_KAITOU_SUU,												//戦闘メニュー「解答数」ラベル

/// <summary>
/// PRESENTBOX_TYPE27 through TYPE29 are 931 through 933.
/// </summary>
PRESENTBOX_TYPE27,
PRESENTBOX_TYPE28,
PRESENTBOX_TYPE29,

/// <summary>
/// The three FORMAT keys are 934 through 936. The three label keys above are 928 through 930, so
/// each FORMAT key is its label key plus 6, in the same order: SEIKAIRITSU, HEIKIN_KAITOU_JIKAN,
/// KAITOU_SUU.
/// </summary>
BATTLE_MENU_SEIKAIRITSU_FORMAT,										//戦闘メニュー正解率表示フォーマット
BATTLE_MENU_HEIKIN_KAITOU_JIKAN_FORMAT,								//戦闘メニュー平均解答時間表示フォーマット
BATTLE_MENU_KAITOU_SUU_FORMAT,										//戦闘メニュー解答数表示フォーマット

NINMU_NINMU_SYOKAI0,                                          ///任務画面主魂レベル下の現在解放されている領域
NINMU_CLEAR_NUM_LABEL,                                        ///奉仕・共闘回数表示ラベル
NINMU_CLEAR_NUM_COUNT_STOP_LABEL,                             ///奉仕・共闘回数表示ラベル（カウント停止中）

/// <summary>
/// PRESENTBOX_TYPE30 is 940, after NINMU_CLEAR_NUM_COUNT_STOP_LABEL = 939.
/// </summary>
PRESENTBOX_TYPE30,

/// <summary>
/// The ticket keys from here through NINMU_HOUSYU_SUBTICHKET_YUKOKIGEN are 941 through 948. The
/// four after the blank line are 949 through 952.
/// </summary>
GTY_ERR_TICKET_SHORTAGE,				//御護にゃび不足
CMD_GATYA_TICKET,						//御護にゃびボタンラベル
GTY_TICHKET_NUM,						//御護にゃび所持数ラベル
GTY_SUBTICHKET_NUM,						//逆さ御護にゃび所持数ラベル
GTY_TICKETGATYA_NEED_NUM,				//御護にゃび必要数ラベル
GTY_TICKETGATYA_ATTENTION,				//御護にゃび注意文言
NINMU_HOUSYU_SUBTICHKET,				//逆さ御護にゃび入手時
NINMU_HOUSYU_SUBTICHKET_YUKOKIGEN,				//逆さ御護にゃび入手（有効期限）

GTY_ERR_TICKET_END_TOP,			        // 御護にゃび提供終了（トップ画面表記）
GTY_ERR_TICKET_END_MENU,				//御護にゃび提供終了（メニュー画面表記）
GTY_TICKET_CONFIRM_YN,					//「御護にゃび」を１つ消費して引くんだにゃ！ではじめるにゃ？
GTY_SUBTICKET_CONFIRM_YN,				//「御護にゃび」を１つ消費して引くにゃ！ではじめるにゃ？

PRESENTBOX_TICKETGATYA_LABEL,			// プレゼントボックスと入手報告表示
LOGIN_BONUS_TICKET,						// 御護にゃびログインボーナス
LOGIN_BONUS_ANIVERSARY_TICKET,			// 御護にゃびログインボーナス（記念日特別）

/// <summary>
/// PRESENTBOX_TYPE31 and TYPE32 are 956 and 957. They are the last TYPE keys, and MSG_ERROR_BANNER
/// follows at 958 regardless of its tab indentation.
/// </summary>
PRESENTBOX_TYPE31,
PRESENTBOX_TYPE32,
	MSG_ERROR_BANNER,   //バナーデータ取得失敗の際のメッセージ
        
CMD_SERIAL_RENDO,   //連動シリアルコードセット

SERIAL_RENDO_ERROR ,            //連動シリアルコードチェックエラー
NINMU_SERIAL_RENDO,             //連動シリアルコードパック入手
NINMU_SERIAL_ATTENTION,         //シリアル連動ガチャ注意文言

/// <summary>
/// NINMU_BRANCH_RATIO_UP through SERIAL_RENDO_ERROR_NOSERIAL are 963 through 969.
/// BATTLE_SURPRISE_ATTACK is 968 despite its different indentation.
/// </summary>
NINMU_BRANCH_RATIO_UP,      //御護にゃびガチャ転生率UPについて
MAX_RANK,    //コンペ最高順位
COMPETITION_LIMIT_TIME_00,
COMPETITION_LIMIT_TIME_01,
COMPE_INFO_UPDATE,  //更新時刻
    BATTLE_SURPRISE_ATTACK,//奇襲
    SERIAL_RENDO_ERROR_NOSERIAL,    //連動シリアルコードチェックなし

CLOSE_SERVICE_HEADER,//閉店のお知らせ（タイトル）
CLOSE_HOUGYOKU_PURCHASE,//閉店のお知らせ（購入阻止）
SHOP_PURCHASE_LIMITED,//宝玉ショップでアカウントの購入が制限されています

/// <summary>
/// CMD_LABEL_SONOTA_SERIAL is 973 and SERIAL_RENDO_LABEL is 974, the last values below the appended
/// block.
/// </summary>
CMD_LABEL_SONOTA_SERIAL,//配布旧御霊
SERIAL_RENDO_LABEL, //配布旧御霊
/// <summary>
/// The keys from here on were appended at the end, the only change that leaves every existing
/// number unchanged.
/// </summary>
CMD_NONE,   //てんこのひとこと未選択
/// <summary>
/// CMD_NONE, above this line, is 975, so these two bonus keys are 976 and 977. They are separate
/// keys from MITAMA_KYOUKA_BONUS_DOUZOKUSEI and _DOUJIDAI, which are 687 and 688.
/// </summary>
MITAMA_KYOUKA_BONUS_DIV_AND_ATTR_1, //御霊強化合成同時代同属性御霊投入ボーナス（表示1）
MITAMA_KYOUKA_BONUS_DIV_AND_ATTR_2, //御霊強化合成同時代同属性御霊投入ボーナス（表示2）
RANKING_DAILY_TITLE,    //日替わりランキングのタイトル
/// <summary>
/// This is the highest key, 979. Casting an int outside 0..979 to E_SYS_MSG still compiles and
/// runs, but gives a value with no name: Enum.IsDefined returns false and ToString returns the
/// digits. A key appended below needs a comma after this one and would become 980.
/// </summary>
RANKING_TOTAL_TITLE     //総合ランキングのタイトル
};
