using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

#if INPUT_SYSTEM_EXIST && INPUT_SYSTEM_CONFIGURED
using UnityEngine.InputSystem;
#endif


public enum GamePadType
{
    Xbox,
    KeyBoard,
    PS4,
    PS5,
}


public class GamePadTypeManager
{
    public static GamePadType gamePadType = GamePadType.KeyBoard;

    public static bool IsController => gamePadType == GamePadType.PS4 || gamePadType == GamePadType.PS5 || gamePadType == GamePadType.Xbox;
}

public class KeyIconSwap : MonoBehaviour
{
    UIKeyAnnounce_Button script;

    Image target = null;
    Sprite sprite_xbox = null;
    Sprite sprite_keyboard = null;
    Sprite sprite_ps4 = null;
    Sprite sprite_ps5 = null;
    private GamePadType iconType;

    private bool isInitialized = false;

    private void Init()
    {
        if (!isInitialized)
        {
            if (target == null)
            {
                target = GetComponent<Image>();
            }
            if (script == null)
            {
                script = transform.parent.GetComponent<UIKeyAnnounce_Button>();
            }

            isInitialized = true;
        }
    }

    void Start()
    {
        Init();
    }

    void Update()
    {
        UpdateSprite(false);
    }

    private void UpdateSprite(bool force = false)
    {
        if (!isInitialized)
        {
            Init();
        }

        if(target != null)
        {
            if (force || iconType != GamePadTypeManager.gamePadType)
            {
                iconType = GamePadTypeManager.gamePadType;

                switch (iconType)
                {
                    case GamePadType.Xbox:
                        target.sprite = sprite_xbox;
                        break;
                    case GamePadType.KeyBoard:
                        target.sprite = sprite_keyboard;
                        break;
                    case GamePadType.PS4:
                        target.sprite = sprite_ps4;
                        break;
                    case GamePadType.PS5:
                        target.sprite = sprite_ps5;
                        break;
                    default:
                        break;
                }

                UpdateRectSize();
            }
        }
    }

    /// <summary>RectTransformのサイズ更新</summary>
    private void UpdateRectSize()
    {
        if(target != null && target.sprite != null && target.enabled)
        {
            var size = target.rectTransform.sizeDelta;
            size.x = target.sprite.bounds.size.x * (size.y / target.sprite.bounds.size.y);

            target.rectTransform.sizeDelta = size;
        }
    }

    public float GetWidth()
    {
        if (target == null)
        {
            target = GetComponent<Image>();
        }

        int margin;
        if (iconType == GamePadType.KeyBoard && GetMargin(target.sprite.name, out margin))
        {
            return target.rectTransform.sizeDelta.x - (float)margin * 28f * 2.0f / 144f + 2;
        }
        else
        {
            return target.rectTransform.sizeDelta.x - 4;
        }
    }

    public void SetSprite_Xbox(Sprite sprite)
    {
        sprite_xbox = sprite;

        UpdateSprite(true);
    }
    public void SetSprite_Keyboard(Sprite sprite)
    {
        sprite_keyboard = sprite;

        UpdateSprite(true);
    }
    public void SetSprite_PS4(Sprite sprite)
    {
        sprite_ps4 = sprite;

        UpdateSprite(true);
    }
    public void SetSprite_PS5(Sprite sprite)
    {
        sprite_ps5 = sprite;

        UpdateSprite(true);
    }

    /// <summary>ふち取りで引く幅</summary>
    public bool GetMargin(string SpriteName, out int margin)
    {
        if (SpriteName.EndsWith("(Clone)"))
        {
            SpriteName = SpriteName.Substring(0, SpriteName.LastIndexOf("(Clone)"));
        }


        switch (SpriteName)
        {
            case "PC_KeyIcon01":
                margin = 0;
                return true;

            case "PC_KeyIcon02":
            case "PC_KeyIcon03":
            case "PC_KeyIcon04":
            case "PC_KeyIcon05":
            case "PC_KeyIcon06":
            case "PC_KeyIcon07":
            case "PC_KeyIcon08":
                margin = 27;
                return true;

            case "PC_KeyIcon09":
            case "PC_KeyIcon10":
            case "PC_KeyIcon11":
            case "PC_KeyIcon12":
            case "PC_KeyIcon13":
            case "PC_KeyIcon14":
            case "PC_KeyIcon33":
            case "PC_KeyIcon34":
            case "PC_KeyIcon35":
            case "PC_KeyIcon36":
            case "PC_KeyIcon39":
                margin = 0;
                return false;

            case "PC_KeyIcon15":
            case "PC_KeyIcon22":
                margin = 25;
                return true;

            case "PC_KeyIcon16":
            case "PC_KeyIcon17":
            case "PC_KeyIcon20":
                margin = 42;
                return true;

            case "PC_KeyIcon18":
            case "PC_KeyIcon19":
            case "PC_KeyIcon21":
                margin = 14;
                return true;

            case "PC_KeyIcon38":
            case "PC_KeyIcon41":
                margin = 7;
                return true;

            case "PC_KeyIcon42":
                margin = 17;
                return true;

            case "PC_KeyIcon23":
            case "PC_KeyIcon24":
            case "PC_KeyIcon25":
            case "PC_KeyIcon26":
            case "PC_KeyIcon27":
            case "PC_KeyIcon28":
            case "PC_KeyIcon29":
                margin = 18;
                return true;

            case "PC_KeyIcon30":
            case "PC_KeyIcon32":
                margin = 15;
                return true;

            case "PC_KeyIcon31":
                margin = 3;
                return true;

            case "PC_KeyIcon37":
                margin = 18;
                return true;

            case "PC_KeyIcon40":
            case "PC_KeyIcon43":
                margin = 27;
                return true;

            case "PC_KeyIcon44":
            case "PC_KeyIcon45":
                margin = 18;
                return true;

            case "PC_KeyIcon46":
                margin = 3;
                return true;

            case "PC_KeyIcon47":
                margin = 15;
                return true;

            default:
                margin = 0;
                return false;
        }
    }
}

public class ObjectScaleSwap : MonoBehaviour
{
    Vector3 scale_xbox;
    Vector3 scale_keyboard;
    Vector3 scale_ps4;
    Vector3 scale_ps5;
    private GamePadType iconType;

    void Update()
    {
        UpdateScale(false);
    }

    private void UpdateScale(bool force = false)
    {
        if (force || iconType != GamePadTypeManager.gamePadType)
        {
            iconType = GamePadTypeManager.gamePadType;


            switch (iconType)
            {
                case GamePadType.Xbox:
                    transform.localScale = scale_xbox;
                    break;
                case GamePadType.KeyBoard:
                    transform.localScale = scale_keyboard;
                    break;
                case GamePadType.PS4:
                    transform.localScale = scale_ps4;
                    break;
                case GamePadType.PS5:
                    transform.localScale = scale_ps5;
                    break;
                default:
                    break;
            }

        }
    }

    public void SetScale(Vector3 scale_xbox, Vector3 scale_keyboard, Vector3 scale_ps4, Vector3 scale_ps5)
    {
        this.scale_xbox = scale_xbox;
        this.scale_keyboard = scale_keyboard;
        this.scale_ps4 = scale_ps4;
        this.scale_ps5 = scale_ps5;

        UpdateScale(true);
    }
}
