using UnityEngine;

/// <summary>
/// 文字列操作のためのユーティリティクラス
/// </summary>
public class StringUtil {

	/// <summary>
	/// フォントにないフォントを?に置き換える
	/// </summary>
	/// <param name="strInput">対象文字列</param>
	public static void ReplaceUnsupportedFont(ref string strInput)
	{
		int nTextCode = 0;
		
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		
		// With no bitmap font in use, the string is left unchanged.
		if (NGUIText.bitmapFont != null) 
		{	
			for (int iCnt = 0; iCnt < strInput.Length; iCnt++) 
			{
				nTextCode = (int)strInput[iCnt];
				
				Debug.Log("文字コード：" + nTextCode);
				BMGlyph bmGlyph = NGUIText.bitmapFont.bmFont.GetGlyph(nTextCode);
				
				// Characters with no glyph are replaced by code 12307. Each UTF-16 unit is checked
				// alone, so the halves of a surrogate pair are looked up separately.
				sb.Append((char)(null == bmGlyph ? 12307 : nTextCode));
			}
			// Only written back when a bitmap font exists.
			strInput = string.Copy(sb.ToString());
		}
	}

	/// <summary>
	/// フォントにないフォントを含んでるか
	/// </summary>
	public static bool IsContainUnsupportedFont(string strInput)
	{
		int nTextCode = 0;
		
		// Without a bitmap font this always reports false.
		if (NGUIText.bitmapFont != null) 
		{	
			for (int iCnt = 0; iCnt < strInput.Length; iCnt++) 
			{
				nTextCode = (int)strInput[iCnt];

				BMGlyph bmGlyph = NGUIText.bitmapFont.bmFont.GetGlyph(nTextCode);

				if(null == bmGlyph)
					return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 文字を指定文字数以降を削除
	/// </summary>
	/// <param name="str">削除対象文字列</param>
	/// <param name="nLength">削除対象文字数</param>
	public static void ReductionString(ref string str, int nLength)
	{
		// A length greater than or equal to the current length leaves str as it is. A negative
		// nLength makes Substring throw.
		if(nLength < str.Length)
			 str = str.Substring(0, nLength);
	}

	/// <summary>
	/// 改行があれば削除する
	/// 
	/// 本来半捨て文字は削除すべきであるが、NGUIは半捨て文字を過剰すぎるほど認識してしまう
	/// </summary>
	/// <param name="strInput">対象文字列</param>
	public static void RemoveNewLine(ref string input)
	{
		// Both \n and \r are removed, so CRLF and lone CR line breaks both disappear.
		input = input.Replace("\n", string.Empty).Replace("\r", string.Empty);
	}


	/// <summary>
	/// マルチバイト文字が含まれる文字列かどうかを返す
	/// </summary>
	/// <param name="str">マルチバイト文字列データ</param>
	/// <returns>True:マルチバイト文字含まれてない、 False:マルチバイト文字含まれてる</returns>
	public static bool CheckNoMultiByteStr(string str)
	{
		// In Shift_JIS every single-byte character encodes to one byte, so a byte count different
		// from the character count means some character took two bytes. GetEncoding throws if the
		// runtime lacks this code page.
		System.Text.Encoding enc = System.Text.Encoding.GetEncoding("Shift_JIS");

		if( enc.GetByteCount(str) != str.Length )
			return false;

		return true;
	}

	/// <summary>
	/// 半角カタカナが含まれる文字列かどうかを返す
	/// </summary>
	/// <param name="str">マルチバイト文字列データ</param>
	/// <returns>True:半角カタカナ含まれてない、 False:半角カタカナ含まれてる</returns>
	public static bool CheckNoHalfKanaStr(string str)
	{
		// The range is the half-width katakana block, which this check treats as unusable.
		System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[｡-ﾟ]");

		if(regex.IsMatch(str))
			return false;
		
		return true;
	}

	/// <summary>
	/// .NET Frameworkの正規表現を使い、
	/// 住所rの文字種類をチェックする
	/// </summary>
	/// <param name="strAddress">住所の文字列</param>
	/// <returns>正しい場合True</returns>
	public static bool CheckAdress(string strAddress)
	{
		// Textが空ではないかチェック
		if (string.IsNullOrEmpty(strAddress))
			return false;

		// .NET Frameworkの正規表現を使い、
		// マルチバイト文字が含まれてないか
		if(false == CheckNoMultiByteStr(strAddress))
			return false;

		// NGUIの使用不能文字が巣魔れてないかどうか
		// 半角カタカナが使用不能である
		if(false == CheckNoHalfKanaStr(strAddress))
			return false;

		// 全角スペースが入ってないかどうかをここで判定
		if( 0 <=  strAddress.IndexOf(" "))
			return false;

		// Reached only when the address is non-empty, has no double-byte or half-width kana
		// characters, and contains no character matching the quoted string.
		return true;
	}

	/// <summary>
	/// .NET Frameworkの正規表現を使い、
	/// パスワードの文字種類をチェックする
	/// </summary>
	/// <param name="strPassword">パスワードの文字列</param>
	/// <returns>正しい場合True</returns>
	public static bool CheckPassword(string strPassword)
	{
		// 6文字以上ないか
		if (strPassword.Length < 6)
			return false;

		// .NET Frameworkの正規表現を使い、
		// マルチバイト文字が含まれてないか
		if(false == CheckNoMultiByteStr(strPassword))
			return false;

		// NGUIの使用不能文字が巣魔れてないかどうか
		// 半角カタカナが使用不能である
		if(false == CheckNoHalfKanaStr(strPassword))
			return false;

		// 全角スペースが入ってないかどうかをここで判定
		if( 0 <= strPassword.IndexOf(" "))
			return false;

		// Passwords must be at least 6 characters and pass the same character checks as addresses.
		// A null password throws at the length check.
		return true;
	}
	
}
