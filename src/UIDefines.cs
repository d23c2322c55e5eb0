//=============================================================================
//	UIDefines.cs
//  UI関連の列挙定義
//=============================================================================

//-----------------------------------------------------------------------------
// UIアニメーション種類
//-----------------------------------------------------------------------------
public enum UIAnimeType {
	/// <summary>
	/// The seven animated properties take 0 to 6, so MAX_UI_ANIME_TYPE is 7.
	/// </summary>
	UAT_POSITION_3D = 0,
	UAT_POSITION_SCREEN,
	UAT_ROTATION,
	UAT_SCALE,
	UAT_COLOR,
	UAT_ALPHA,
	UAT_VOLUME,

	MAX_UI_ANIME_TYPE,
	INVALID_UI_ANIME_TYPE = -1,
}

//-----------------------------------------------------------------------------
// 方向
//-----------------------------------------------------------------------------
public enum UIDirection {
	/// <summary>
	/// HORIZONTAL is 0 and VERTICAL is 1, so MAX_DIRECTION is 2.
	/// </summary>
	HORIZONTAL = 0,	// 横
	VERTICAL,		// 縦

	MAX_DIRECTION,
	INVALID_DIRECTION = -1,
}

//-----------------------------------------------------------------------------
// ラベル効果
//-----------------------------------------------------------------------------
public enum UILabelEffect {
	/// <summary>
	/// NONE is 0, the two effects are 1 and 2, and MAX_UI_LABEL_EFFECT_TYPE is 3.
	/// </summary>
	NONE = 0,	// 無
	SHADOW,		// 影
	OUTLINE,	// 縁取り

	MAX_UI_LABEL_EFFECT_TYPE,
	INVALID_UI_LABEL_EFFECT = -1,
}

//-----------------------------------------------------------------------------
// レイヤー
//-----------------------------------------------------------------------------
public enum UILayer {
	/// <summary>
	/// Layers from LAYER_FOREFRONT to LAYER_LIST_PARTS take 0 to 6, so MAX_LAYER_TYPE is 7.
	/// </summary>
	LAYER_FOREFRONT = 0,
	LAYER_FRONT,
	LAYER_MIDDLE,
	LAYER_REAR,
	LAYER_REARMOST,
	LAYER_LIST,
	LAYER_LIST_PARTS,

	MAX_LAYER_TYPE,
	INVALID_LAYER = -1,

	/// <summary>
	/// These explicit values lie at or beyond MAX_LAYER_TYPE: LAYER_MASK equals it at 7, and the
	/// two effect layers are 8 and 9, so they fall outside the 0 to 6 range.
	/// </summary>
	LAYER_BG_EFFECT = 8,
	LAYER_FG_EFFECT = 9,
	LAYER_MASK = 7,
}

//-----------------------------------------------------------------------------
// UI種類
//-----------------------------------------------------------------------------
public enum UIType {
	/// <summary>
	/// The fourteen UI kinds take 0 to 13, from UI_SPRITE to UI_TEXTURE, so MAX_UI_TYPE is 14.
	/// </summary>
	UI_SPRITE = 0,
	UI_ACTIVE_SPRITE,
	UI_BUTTON,
	UI_LABEL,
	UI_GAUGE,
	UI_DRUM_LIST,
	UI_SCROLL_LIST,
	UI_SCROLL_BAR,
	UI_COLLISION_BOX,
	UI_LIST_ITEM,
	UI_INPUT,
	UI_TOOLTIP,
	UI_EXPERIENCE_BAR,
	UI_TEXTURE,

	MAX_UI_TYPE,
	INVALID_UI_TYPE = -1,
}

//-----------------------------------------------------------------------------
// WebViewのメッセージハンドラ
//-----------------------------------------------------------------------------
public delegate void WebViewHandler(WebMediator.WebMediatorMessage mes);
