/*
 * Extension methods that set sprites on UI Image components. The plain icon overloads fetch the
 * sprite from GameSystem.I by name or by BaseIconLabel. The key icon overload makes sure a
 * KeyIconSwap component is present and gives it one sprite for each input device family.
 */
using lorriMex;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Imageコンポーネントのラッパークラス
/// </summary>
public static class WrappingImage
{
    /// <summary>
    /// アイコンをセットする
    /// </summary>
    public static void SetIcon(this Image _self, string icon_name, bool _setEnable = true)
    {
        // The enabled state is set before the sprite, so passing false hides the image but still
        // assigns its sprite.
        _self.enabled = _setEnable;
        _self.sprite = GameSystem.I.GetIconSprite(icon_name);
    }

    /// <summary>
    /// アイコンをセットする
    /// </summary>
    public static void SetIcon(this Image _self, BaseIconLabel icon_label, bool _setEnable = true)
    {
        _self.enabled = _setEnable;
        _self.sprite = GameSystem.I.GetIconSprite(icon_label);
    }

    /// <summary>
    /// キーアイコンをセットする
    /// </summary>
    public static void SetIcon(this Image _self, KeyIconLabel icon_label, bool _setEnable = true)
    {
        _self.enabled = _setEnable;
        KeyIconSwap swap = _self.gameObject.GetComponent<KeyIconSwap>();
        // An existing KeyIconSwap is reused, so repeated calls do not stack components.
        if (swap == null)
        {
            swap = _self.gameObject.AddComponent<KeyIconSwap>();
        }
        swap.SetSprite_Xbox(GameSystem.I.GetKeyIconSprite_Xbox(icon_label));
        swap.SetSprite_Keyboard(GameSystem.I.GetKeyIconSprite_Keyboard(icon_label));
        swap.SetSprite_PS4(GameSystem.I.GetKeyIconSprite_PS4(icon_label));
        swap.SetSprite_PS5(GameSystem.I.GetKeyIconSprite_PS5(icon_label));

    }

}
