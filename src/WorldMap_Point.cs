/*
 * Controls one map point marker. Its world map row is looked up by the parent GameObject's name
 * and cached, SetAnimation shows or hides the marker from the row's flag check, and the name
 * window is sized to its text. The first time a point becomes visible it plays popup_start, joins
 * the global pop-up list, is marked seen and stays disabled until OnPopUpStart is called. On later
 * visits it idles and is enabled at once; WorldMap_Map.CheckPoint reads this through
 * CheckPointEnable.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lorriMex;

public class WorldMap_Point : MonoBehaviour
{
    [SerializeField]
    private Animator    m_Animator;
    [SerializeField]
    private CanvasGroup m_HideObject;
    [SerializeField]
    private Image       m_IconImage;
    [SerializeField]
    private CanvasGroup m_PointWindow;
    [SerializeField]
    private TextMeshProUGUI m_PointName;

    private WorldMap    m_WorldMap;
    private bool        m_PointEnable = false;

    private void Awake()
    {
        // Starts hidden until SetAnimation runs.
        m_HideObject.alpha = 0f;
        RLib.SetSelfActive(m_PointWindow.gameObject, false);
    }

    private void Initialize()
    {
        WorldMap db = GetWorldMapDB();
        if (db == null)
        {
            return;
        }

        string icon_name = db.IconName;
        string path      = SingletonMonoBehaviour<GlobalParam>.I.GetEditorPath_WorldMapIcon(db.WorldMapLabel);
        m_IconImage.sprite = SingletonMonoBehaviour<GameSystem>.I.GetSpriteAtlas(path, icon_name);

        // The name window shows only for points with a non-empty localized name.
        if (!string.IsNullOrEmpty(db.WorldMapName.Get()))
        {
            RLib.SetSelfActive(m_PointWindow.gameObject, true);
            NameWindowUpdate();            
        }
        else
        {
            RLib.SetSelfActive(m_PointWindow.gameObject, false);
        }
    }

    public void NameWindowUpdate()
    {
        if (!m_PointWindow.gameObject.activeSelf)
        {
            return;
        }

        WorldMap db = GetWorldMapDB();
        if (db == null)
        {
			return;
        }

        if (string.IsNullOrEmpty(db.WorldMapName.Get()))
        {
			return;
		}

        WrappingText.SetLanguageText(m_PointName, db.WorldMapName, true);
        m_PointName.ForceMeshUpdate();
        RectTransform rect_transform  = m_PointWindow.GetComponent<RectTransform>();
        Vector2       size            = rect_transform.sizeDelta;
        // ForceMeshUpdate above makes preferredWidth reflect the new text; the width is the text
        // plus 32 of padding, so 200 gives 232.
        size.x = m_PointName.preferredWidth + 32.0f;
        rect_transform.sizeDelta = size;
    }

    public WorldMap GetWorldMapDB()
    {
        // A null result is not cached, so a missing row is looked up again on every call.
        if (m_WorldMap == null)
        {
            m_WorldMap = ExcelDBController.GetDataWorldMap(transform.parent.name);
        }
        return m_WorldMap;
    }

    public void SetAnimation()
    {
        WorldMap point = GetWorldMapDB();
        if (point == null)
        {
            return;
        }

        // Reset first, so a point whose flag check fails ends up disabled.
        m_PointEnable = false;

        if (SingletonMonoBehaviour<GlobalParam>.I.CheckFlag(point.FlagLabel, point.Operation, point.OperationParam))
        {
            Initialize();
            m_HideObject.alpha = 1f;

            // worldMapPopup is indexed by the row's label and records points already popped up.
            if (!SingletonMonoBehaviour<GlobalParam>.I.s.worldMapPopup[(int)point.WorldMapLabel])
            {
                m_Animator.Play("popup_start", -1, 0.0f);

                // ポップアップポイントリストに登録
                RLib.AddEx(SingletonMonoBehaviour<GlobalParam>.I.popUpJumpPointList, this);
                
				// 既読フラグを立てておく
				SingletonMonoBehaviour<GlobalParam>.I.s.worldMapPopup[(int)point.WorldMapLabel] = true;
            }
            else
            {
                m_PointEnable = true;
                m_Animator.Play("idle", -1, 0.0f);
            }
        }
        else
        {
            m_HideObject.alpha = 0f;
        }
    }

    public void OnPopUpStart()
    {
        SingletonMonoBehaviour<SoundManager>.I.PlaySE(36);
        m_PointEnable = true;
        m_Animator.SetTrigger("PopupStart");
    }

    public bool CheckPointEnable()
    {
        return m_PointEnable;
    }
}
