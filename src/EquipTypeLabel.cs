/// <summary>
/// The order matches the blocks in EquipLabel, from knife through shoes. No category exists for the
/// EQUIP_OTHER block.
/// </summary>
public enum EquipTypeLabel
{
    NONE = 0,
    /// <summary>
    /// Knife.
    /// </summary>
    NIFE,               // 短剣
    /// <summary>
    /// One-handed sword.
    /// </summary>
    SOWD,               // 片手剣
    /// <summary>
    /// Two-handed sword.
    /// </summary>
    WSWD,               // 両手剣
    /// <summary>
    /// Staff.
    /// </summary>
    ROD,                // 杖
    /// <summary>
    /// Mace.
    /// </summary>
    CLUB,               // メイス
    /// <summary>
    /// Glove.
    /// </summary>
    FIST,               // グローブ
    /// <summary>
    /// Spear.
    /// </summary>
    SPEA,               // 槍
    BOW,                // 弓
    /// <summary>
    /// Gun; it sits where EquipLabel puts the gun block.
    /// </summary>
    BOWGUN,             // 拳銃
    /// <summary>
    /// Shield.
    /// </summary>
    SILD,               // 盾
    /// <summary>
    /// Body armour comes in three tiers: cloth, light and heavy.
    /// </summary>
    BODY_CLOTH,         // 服
    BODY_LIGHT,         // 軽装
    BODY_HEAVY,         // 重装
    /// <summary>
    /// Accessories: helm, ring and shoes.
    /// </summary>
    ACCE_HELM,          // 頭防具
    ACCE_RING,          // 指輪
    ACCE_SHOES,         // 靴
    Num
}
