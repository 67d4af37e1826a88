/*
 * Holds one static object for each platform class and hands out a single one through Get, which
 * returns the Steam object. All five objects are created together when the class is first used.
 */
using UnityEngine;

/// <summary>
///   PlatformDataの内容をテキストファイルに出力/保存するクラス
///   入稿内容を報告するために使用する
/// </summary>
public class Platform_DataCopy
{
	//================================================
	// 変数宣言
	//================================================
	// プラットフォーム毎にクラスを定義
	static Platform_DataCopy_PS4 m_PS4 = new Platform_DataCopy_PS4 ();
	static Platform_DataCopy_PS5 m_PS5 = new Platform_DataCopy_PS5 ();
	static Platform_DataCopy_Switch m_Switch = new Platform_DataCopy_Switch ();
	static Platform_DataCopy_Xbox m_Xbox = new Platform_DataCopy_Xbox ();
	static Platform_DataCopy_Steam m_Steam = new Platform_DataCopy_Steam ();


	//================================================
	// public関数
	//================================================
	/// インスタンス取得
	public static Platform_DataCopyBase Get()
	{
		return m_Steam;
	}
}
