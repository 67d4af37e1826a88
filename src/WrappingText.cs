/*
 * Extension methods for TextMeshProUGUI. Each setter also sets enabled, true by default, which
 * turns back on a text that an AllDisable call switched off. Numbers are written through
 * GlobalParam.I.GetIntString or through an int format string. Language texts are not written
 * directly but registered with GlobalParam.I.laungageChange, and ResetLanguageText removes that
 * registration. Colors come either from a SetColorLabel looked up in GlobalParam or from a Color
 * given directly.
 */
using lorriMex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Textコンポーネントのラッパークラス
/// </summary>
public static class WrappingText
{
    //----------------------------
    // 数値変換
    //----------------------------

    public static void SetNum(this TextMeshProUGUI _self, int _num, bool _setEnable = true)
    {
        _self.enabled = _setEnable;
        // Unlike the overloads that take a format string, this one uses GlobalParam's integer
        // conversion; with a format string, 7 and "00" give "07".
        _self.text = GlobalParam.I.GetIntString(_num);
    }

    public static void SetNum(this TextMeshProUGUI _self, int _num, SetColorLabel _color, bool _setEnable = true)
    {
        _self.enabled = _setEnable;
        SetColor(_self, _color);
        _self.text = GlobalParam.I.GetIntString(_num);
    }

    public static void SetNum(this TextMeshProUGUI _self, int _num,string toStringType, bool _setEnable = true)
    {
        _self.enabled = _setEnable;
        _self.text = _num.ToString(toStringType);
    }

    public static void SetNum(this TextMeshProUGUI _self, int _num,string toStringType, SetColorLabel _color, bool _setEnable = true)
    {
        _self.enabled = _setEnable;
        SetColor(_self, _color);
        _self.text = _num.ToString(toStringType);
    }

    //----------------------------
    // 言語変換
    //----------------------------

    public static void SetLanguageText(this TextMeshProUGUI _self, SystemTextLabel _label, bool _setEnable = true)
    {
        _self.enabled = _setEnable;
        // The text is not assigned here; it is registered with laungageChange along with its
        // label.
        GlobalParam.I.laungageChange.AddInfo(_self, _label);
    }

    public static void SetLanguageText(this TextMeshProUGUI _self, rLanguageText _languageText, bool _setEnable = true)
    {
        _self.enabled = _setEnable;
        GlobalParam.I.laungageChange.AddInfo(_self, _languageText);
    }

    public static void SetLanguageText(this TextMeshProUGUI _self, SystemTextLabel _label, SetColorLabel _color, bool _setEnable = true)
    {
        _self.enabled = _setEnable;
        // The color is applied before the text is registered.
        SetColor(_self, _color);
        GlobalParam.I.laungageChange.AddInfo(_self, _label);
    }

    public static void SetLanguageText(this TextMeshProUGUI _self, rLanguageText _languageText, SetColorLabel _color, bool _setEnable = true)
    {
        _self.enabled = _setEnable;
        SetColor(_self, _color);
        GlobalParam.I.laungageChange.AddInfo(_self, _languageText);
    }

    public static void SetLanguageText(this TextMeshProUGUI _self, SystemTextLabel _label, Color _color, bool _setEnable = true)
    {
        _self.enabled = _setEnable;
        _self.color = _color;
        GlobalParam.I.laungageChange.AddInfo(_self, _label);
    }

    public static void SetLanguageText(this TextMeshProUGUI _self, rLanguageText _languageText, Color _color, bool _setEnable = true)
    {
        _self.enabled = _setEnable;
        _self.color = _color;
        GlobalParam.I.laungageChange.AddInfo(_self, _languageText);
    }


    //----------------------------
    // 文章を直接表記する
    //----------------------------

    public static void SetTextEx(this TextMeshProUGUI _self, string set_string, bool _setEnable = true)
    {
        // Writes the string directly and registers nothing with laungageChange.
        _self.enabled = _setEnable;
        _self.text = set_string;
    }



    public static void SetTextEx(this TextMeshProUGUI _self, string set_string, SetColorLabel set_color, bool _setEnable = true)
    {
        _self.enabled = _setEnable;
        _self.color = GlobalParam.I.GetColor(set_color);
        _self.text = set_string;
    }

    //----------------------------
    // リセット
    //----------------------------

    /// <summary>
    /// 翻訳情報をリセットして、指定の文字列に戻す
    /// </summary>
    public static void ResetLanguageText(this TextMeshProUGUI _self,string set_string="")
    {
        // The string is always written, but the registration is removed only while GlobalParam is
        // active; otherwise only the text is reset.
        _self.text = set_string;

        if (GlobalParam.IsActive())
        {
            GlobalParam.I.laungageChange.SubInfo(_self);

        }
    }


    //----------------------------
    // 色変更
    //----------------------------

    public static void SetColor(this TextMeshProUGUI _self, SetColorLabel set_color)
    {
        // Shared color lookup used by every overload that takes a SetColorLabel.
        _self.color = GlobalParam.I.GetColor(set_color);
    }

}
