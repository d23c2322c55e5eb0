//-----------------------------------------------------------------------------
// 御霊図鑑のソート（MitamaListSort で MitamaSortType と対応）
//-----------------------------------------------------------------------------
public enum DictionarySort
{
	DS_START = 0,			// 名前順
	DS_RARITY,				// 稀有度順
	DS_ATTRIBUTE,			// 属性順
	DS_DIVISION,			// 時代順

	DS_NUM,
	INVALID_DICTIONARY_SORT = -1,
}
