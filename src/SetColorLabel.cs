/// <summary>
/// セットカラーラベル
/// </summary>
public enum SetColorLabel
{
  /// <summary>
  /// NONE is 0, so a field never assigned reads as no colour; the labels after it take 1, 2, 3 and
  /// so on in order.
  /// </summary>
  NONE = 0,
  COLOR_TXT_BASE,         // テキストカラー(基本)
  COLOR_TXT_LABEL,        // テキストカラー(ラベル)
  COLOR_TXT_GRAY,         // テキストカラー(灰)
  COLOR_TXT_WHITE,        // テキストカラー(白)
  COLOR_TXT_BLUE,         // テキストカラー(青)
  COLOR_TXT_RED,          // テキストカラー(赤)
  COLOR_TXT_YELLOW,       // テキストカラー(黄)

  COLOR_GAUGE_BLUE,     // ゲージ色(青)
  COLOR_GAUGE_RED,      // ゲージ色(赤)
  COLOR_GAUGE_YELLOW,   // ゲージ色(黄)
  COLOR_GAUGE_GREEN,    // ゲージ色(緑)
  COLOR_GAUGE_ORANGE,   // ゲージ色(橙)

  COLOR_DAMAGE_HP_DMG,      // ダメージ色(HP減)
  COLOR_DAMAGE_HP_HEAL,     // ダメージ色(HP回復)
  COLOR_DAMAGE_MP_DMG,      // ダメージ色(MP減)
  COLOR_DAMAGE_MP_HEAL,     // ダメージ色(MP回復)
  COLOR_DAMAGE_ABNORMAL,    // ダメージ色(異常発動)
  COLOR_DAMAGE_BUFF,        // ダメージ色(バフ)
  COLOR_DAMAGE_DEBUFF,      // ダメージ色(デバフ)
  COLOR_DAMAGE_MISS,        // ダメージ色(ミス)
  COLOR_DAMAGE_GUARD,       // ダメージ色(ガード)
  COLOR_DAMAGE_GUTS,        // ダメージ色(くいしばり)
  COLOR_DAMAGE_KNOCK_BACK,  // ダメージ色(ノックバック)
  COLOR_DAMAGE_OTHER,       // ダメージ色(その他)

  /// <summary>
  /// Num counts the entries before it, 25 here including NONE, so a new label must go above it and
  /// every later label shifts up by one.
  /// </summary>
  Num,
}
