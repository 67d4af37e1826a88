/*
 * Stores one map cell's chip placement: adjusted position, cursor position, shape, Y rotation and
 * rented renderer.
 */
using UnityEngine;

/// <summary>
/// マップチップ1マス分の情報
/// </summary>
public class MapChipInfo
{
    public Vector3                  position;
    public Vector3                  cursolPosition;
    public ShapeTypeLabel           chipLabel;
    public Quaternion               rotation;
    public ChipRendererController   chip_con;
}
