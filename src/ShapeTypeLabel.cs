/// <summary>
///	シェイプの種類ラベル
/// </summary>
public enum ShapeTypeLabel
{
  /// <summary>
  /// Values are implicit, so inserting or reordering a shape renumbers every shape after it.
  /// </summary>
  NONE = 0,			  // なし
  Plane,			    // 平面
  PlaneSlope1Down,	// 平面(1度傾斜-下向)
  PlaneSlope1Right,	// 平面(1度傾斜-右向)
  PlaneSlope1Up,	  // 平面(1度傾斜-上向)
  PlaneSlope1Left,	// 平面(1度傾斜-左向)
  BrowSlope1Down,	  // 眉(1度傾斜-下向)
  BrowSlope1Right,	// 眉(1度傾斜-右向)
  BrowSlope1Up,		  // 眉(1度傾斜-上向)
  BrowSlope1Left,	  // 眉(1度傾斜-左向)
  BumpSlope1Down,	  // 乗り上がり(1度傾斜-下向)
  BumpSlope1Right,	// 乗り上がり(1度傾斜-右向)
  BumpSlope1Up,		  // 乗り上がり(1度傾斜-上向)
  BumpSlope1Left,	  // 乗り上がり(1度傾斜-左向)
  /// <summary>
  /// The 2-degree block mirrors the 1-degree block at an offset of 12, so PlaneSlope1Down (2) pairs
  /// with PlaneSlope2Down (14).
  /// </summary>
  PlaneSlope2Down,	// 平面(2度傾斜-下向)
  PlaneSlope2Right,	// 平面(2度傾斜-右向)
  PlaneSlope2Up,		// 平面(2度傾斜-上向)
  PlaneSlope2Left,	// 平面(2度傾斜-左向)
  BrowSlope2Down,	  // 眉(2度傾斜-下向)
  BrowSlope2Right,	// 眉(2度傾斜-右向)
  BrowSlope2Up,		  // 眉(2度傾斜-上向)
  BrowSlope2Left,	  // 眉(2度傾斜-左向)
  BumpSlope2Down,	  // 乗り上がり(2度傾斜-下向)
  BumpSlope2Right,	// 乗り上がり(2度傾斜-右向)
  BumpSlope2Up,		  // 乗り上がり(2度傾斜-上向)
  BumpSlope2Left,	  // 乗り上がり(2度傾斜-左向)
  /// <summary>
  /// Num is 25, counting NONE.
  /// </summary>
  Num,				      // 数
}
