/*
 * Builds and drives the battle-map cursor from pooled prefabs: a top marker, four ground markers
 * for each of seven tile shapes, and a direction indicator. CreatePrefab must run before
 * SetActive, SetPosition, SetCursorObject or DirectAngleStart, because these use the created
 * objects without null checks. The matching material on each marker is replaced by one of two
 * private material copies, so SetSelectFlag and SetAlpha recolor every piece at once. Lit ground
 * markers are tracked in m_ActiveCursorList so they can be turned off again. Destroy releases
 * everything and also runs from OnDestroy.
 */
using System;
using lorriMex;
using UnityEngine;

public class MapCursorController : MonoBehaviour
{
    public int PosX;
    public int PosY;

    private bool m_Enable;
    private bool m_SelectFlag;

    private CharaInfo m_PointChara;
    private float m_PointPosY;

    /// <summary>
    /// Four markers per tile shape, indexed by the no argument of SetCursorObject (0–3). The shape
    /// name of the tile picks which array is used.
    /// </summary>
    private CursorPointController[] m_CursorPlane = new CursorPointController[4];
    private CursorPointController[] m_CursorSaka1 = new CursorPointController[4];
    private CursorPointController[] m_CursorSaka2 = new CursorPointController[4];
    private CursorPointController[] m_CursorDeko1 = new CursorPointController[4];
    private CursorPointController[] m_CursorDeko2 = new CursorPointController[4];
    private CursorPointController[] m_CursorBoko1 = new CursorPointController[4];
    private CursorPointController[] m_CursorBoko2 = new CursorPointController[4];

    /// <summary>
    /// Colors written by SetSelectFlag. The top material gets the first pair (selected and
    /// unselected), the bottom material the second pair.
    /// </summary>
    private Color m_CursorColorTopActive = RLib.NewColor(255, 255, 255);     //255÷255÷255
    private Color m_CursorColorTopNonActiv = RLib.NewColor(128, 128, 128);   //128÷128÷128
    private Color m_CursorColorActive = RLib.NewColor(128, 128, 128);     //128÷128÷128
    private Color m_CursorColorNonActiv = RLib.NewColor(77, 77, 77);   //77÷77÷77

    // 照射角度（上下左右の線の片方）
    private Transform m_DirectAngle_RotationObject = null;
    private CursorRendererController m_DirectAngleRenderer = null;

    private Material m_CreateTopCursorMaterial = null;
    private Material m_CreateBottomCursorMaterial = null;

    private CursorRendererController m_MapCursorTopRenderer = null;
    /// <summary>
    /// Local Y of the top marker just after SetCursorObject placed it. SetPosition adds the
    /// character offset on top of this value.
    /// </summary>
    private float m_MapCursorTopPosY;

    private string m_MapCursorTopMaterialName = "NewMapCursorTop";
    private string m_MapCursorBottomMaterialName = "NewMapCursorB";

    //アクティブになっているカーソルオブジェクト（1～4個）
    private System.Collections.Generic.List<CursorPointController> m_ActiveCursorList = new System.Collections.Generic.List<CursorPointController>(8);

    public void CreatePrefab()
    {
        //最後に確実に LoadAssets で Destroy されているはず
        if (m_MapCursorTopRenderer != null || m_CreateTopCursorMaterial != null)
        {
            // A second call only logs the error and then builds a new set, replacing the
            // references to the old one.
            Debug.LogError("多重初期化してますよ");
        }

        //上
        string asset_name = "MapCursorTop";
        string path = "Assets/AssetBundle/3Dmap/MapCursor/MapCursor/MapCursorTop.prefab";
        m_MapCursorTopRenderer = GlobalParam.I.poolRes.Load2Create<CursorRendererController>(path, "map_cursor", asset_name, transform);

        // The layer must be known before the ground markers are created below, since
        // _CreateCursorPrefab assigns it to each one.
        m_LayerNo = LayerMask.NameToLayer("Map");

        path = Sbt.i + "Assets/AssetBundle/3Dmap/MapCursor/MapCursor/Materials/" + m_MapCursorTopMaterialName + ".mat";
        // new Material copies the loaded asset, so color and alpha changes touch only these
        // copies. Both copies must exist before the ground markers are built, because building
        // them assigns the bottom copy.
        m_CreateTopCursorMaterial = new Material(GlobalParam.I.poolRes.Load2Data<Material>(path, "map_cursor", m_MapCursorTopMaterialName));
        path = Sbt.i + "Assets/AssetBundle/3Dmap/MapCursor/MapCursor/Materials/" + m_MapCursorBottomMaterialName + ".mat";
        m_CreateBottomCursorMaterial = new Material(GlobalParam.I.poolRes.Load2Data<Material>(path, "map_cursor", m_MapCursorBottomMaterialName));

        //マテリアルセットし直す
        if (m_MapCursorTopRenderer != null)
        {
            for (int i = 0; i < m_MapCursorTopRenderer.rendererList.Count; i++)
            {
                // Unity gives an instanced material a " (Instance)" name suffix. Stripping it lets
                // the name be compared with the asset name, so only matching materials are
                // replaced.
                if (m_MapCursorTopRenderer.rendererList[i].material.name.Replace(" (Instance)", "") == m_MapCursorTopMaterialName)
                {
                    m_MapCursorTopRenderer.rendererList[i].material = m_CreateTopCursorMaterial;
                }
            }
        }

        //足元
        for (int i = 0; i < 4; i++)
        {
            m_CursorPlane[i] = _CreateCursorPrefab("MapCursorL_Plane");
            m_CursorSaka1[i] = _CreateCursorPrefab("MapCursorL_Saka1");
            m_CursorSaka2[i] = _CreateCursorPrefab("MapCursorL_Saka2");
            m_CursorDeko1[i] = _CreateCursorPrefab("MapCursorL_Deko1");
            m_CursorDeko2[i] = _CreateCursorPrefab("MapCursorL_Deko2");
            m_CursorBoko1[i] = _CreateCursorPrefab("MapCursorL_Boko1");
            m_CursorBoko2[i] = _CreateCursorPrefab("MapCursorL_Boko2");
        }

        //向き直し
        {
            asset_name = "MapCursorAngle";
            path = "Assets/AssetBundle/3Dmap/MapCursor/MapCursorAngle/MapCursorAngle.prefab";
            m_DirectAngleRenderer = GlobalParam.I.poolRes.Load2Create<CursorRendererController>(path, "map_cursor", asset_name, transform);
            // Rotation goes on the first child, which leaves the parent free to be positioned on
            // the map.
            m_DirectAngle_RotationObject = m_DirectAngleRenderer.transform.GetChild(0);
        }

        // Everything stays hidden until SetActive is called.
        SetDisable();
    }

    void OnDestroy()
    {
        this.Destroy();
    }

    public void Destroy()
    {
        if (m_MapCursorTopRenderer != null)
        {
            for (int i = 0; i < m_MapCursorTopRenderer.rendererList.Count; i++)
            {
                // Detaches the shared copy from each renderer before the object is destroyed,
                // because the copy itself is destroyed separately below.
                m_MapCursorTopRenderer.rendererList[i].material = null;
            }
            RLib.Destroy(m_MapCursorTopRenderer.gameObject);
        }
        // Fields are nulled whether or not anything was found, so an OnDestroy after an explicit
        // Destroy skips the objects already released.
        m_MapCursorTopRenderer = null;

        if (m_DirectAngleRenderer != null)
        {
            RLib.Destroy(m_DirectAngleRenderer.gameObject);
        }
        m_DirectAngleRenderer = null;

        for (int i = 0; i < 4; i++)
        {
            if (m_CursorPlane[i] != null)
            {
                RLib.Destroy(m_CursorPlane[i]);
                m_CursorPlane[i] = null;
            }
            if (m_CursorSaka1[i] != null)
            {
                RLib.Destroy(m_CursorSaka1[i]);
                m_CursorSaka1[i] = null;
            }
            if (m_CursorSaka2[i] != null)
            {
                RLib.Destroy(m_CursorSaka2[i]);
                m_CursorSaka2[i] = null;
            }
            if (m_CursorDeko1[i] != null)
            {
                RLib.Destroy(m_CursorDeko1[i]);
                m_CursorDeko1[i] = null;
            }
            if (m_CursorDeko2[i] != null)
            {
                RLib.Destroy(m_CursorDeko2[i]);
                m_CursorDeko2[i] = null;
            }
            if (m_CursorBoko1[i] != null)
            {
                RLib.Destroy(m_CursorBoko1[i]);
                m_CursorBoko1[i] = null;
            }
            if (m_CursorBoko2[i] != null)
            {
                RLib.Destroy(m_CursorBoko2[i]);
                m_CursorBoko2[i] = null;
            }
        }

        m_ActiveCursorList.Clear();

        RLib.DestroyImmediate(m_CreateTopCursorMaterial);
        m_CreateTopCursorMaterial = null;

        RLib.DestroyImmediate(m_CreateBottomCursorMaterial);
        m_CreateBottomCursorMaterial = null;
    }

    // GameObject を非表示にするだけ
    public void SetDisable()
    {
        // Hides this GameObject, turns off the top marker and the lit ground markers, then hides
        // the direction indicator. This works even before CreatePrefab, because each of those
        // pieces is null-checked.
        RLib.SetSelfActive(gameObject, false);

        SetEnable(false);

        //向き直し
        DirectAngleEnd();
    }

    public void SetActive()
    {
        RLib.SetSelfActive(gameObject, true);

        // Moves the top marker back to this object's origin and leaves it hidden.
        m_MapCursorTopRenderer.gameObject.transform.localPosition = Vector3.zero;

        SetEnable(false);
    }

    private CursorPointController _CreateCursorPrefab(string file_name)
    {
        //ファイル名を対象にPrefab生成
        string path = Sbt.i + "Assets/AssetBundle/3Dmap/MapCursor/MapCursor/" + file_name + ".prefab";
        var go = GlobalParam.I.poolRes.Load2Create(path, "map_cursor", file_name, transform);

        // The instantiated prefab must carry a CursorPointController; the lines below use it
        // without a null check.
        var obj = go.GetComponent<CursorPointController>();

        //強制的にMapLayerに合わせる
        go.layer = m_LayerNo;

        // 最初は非表示
        obj.SetEnable(false);

        //マテリアルセットし直す
        for (int i = 0; i < obj.rendererList.Count; i++)
        {
            if (obj.rendererList[i].material.name.Replace(" (Instance)", "") == m_MapCursorBottomMaterialName)
            {
                obj.rendererList[i].material = m_CreateBottomCursorMaterial;
            }
        }

        return obj;
    }

    #region Enable

    public void SetEnable(bool flag)
    {
        // Enabling only records the flag. Disabling also hides the top marker and every lit ground
        // marker.
        m_Enable = flag;

        if (!m_Enable)
        {
            if (m_MapCursorTopRenderer != null)
            {
                m_MapCursorTopRenderer.SetEnable(false);
            }

            ResetCursorObject();
        }
    }

    #endregion

    public void SetPosition(MapInfo pMap)
    {
        if (pMap == null) { return; }

        SetPosition(pMap.x, pMap.y);
    }
    public void SetPosition(CharaInfo pChara)
    {
        if (pChara == null) { return; }

        SetPosition(pChara.s.PosX, pChara.s.PosY);
    }

    public void SetPosition(int x, int y)
    {
        // Negative coordinates return before anything changes, so PosX and PosY keep their
        // previous values.
        if (x < 0) { return; }
        if (y < 0) { return; }

        this.PosX = x;
        this.PosY = y;

        //指定場所の確認
        m_PointChara = null;
        // Height offset for the top marker: 1 on an empty tile and 1.5 when a character stands
        // there, so the marker sits 0.5 higher over a character.
        m_PointPosY = 1f;
        MapInfo pMap = Scene_Battle_Behaviour.R.battle.GetMapData(x, y);
        if (pMap != null)
        {
            m_PointChara = pMap.GetCharaInfo(true);
            if (m_PointChara != null)
            {
                m_PointPosY = 1.5f;
            }
        }

        //カーソルオブジェクト
        ResetCursorObject();
        // Order matters here: SetCursorObject refreshes m_MapCursorTopPosY from the newly placed
        // top marker before the offset is added below. If it returns early (tile outside the map,
        // no data, unknown shape), the old stored height is reused; for example, a stored 2.0 plus
        // 1.5 puts the marker at local Y 3.5.
        SetCursorObject(x, y, 0);

        RLib.SetLocalPositionY(m_MapCursorTopRenderer.gameObject, m_MapCursorTopPosY + m_PointPosY);
    }

    public void ResetCursorObject()
    {
        for (int i = 0; i < m_ActiveCursorList.Count; i++)
        {
            m_ActiveCursorList[i].SetEnable(false);
        }
        m_ActiveCursorList.Clear();
    }

    private int m_LayerNo = 0;

    public void SetCursorObject(int x, int y, int no)
    {
        // The coordinates must lie inside the map size, and no must be 0–3, or the array access
        // below throws.
        if (x < 0 || y < 0) { return; }

        Vector2Int map_size = Scene_Battle_Behaviour.R.battle.GetMapSize();
        if (x >= map_size.x) { return; }
        if (y >= map_size.y) { return; }

        MapInfo pMap = Scene_Battle_Behaviour.R.battle.GetMapData(x, y);
        if (pMap == null) { return; }

        CursorPointController obj = null;
        // The tile's shape row supplies a prefab name. Each of the seven recognized names picks
        // its marker array; any other name leaves obj null, and nothing is shown.
        string s = ExcelDBController.GetData(pMap.pMapChip.ShapeType).ChipPrefabName;
        if (s == "MapChip_Plane")
        {
            obj = m_CursorPlane[no];
        }
        if (s == "MapChip_Saka1")
        {
            obj = m_CursorSaka1[no];
        }
        if (s == "MapChip_Saka2")
        {
            obj = m_CursorSaka2[no];
        }
        if (s == "MapChip_Deko1")
        {
            obj = m_CursorDeko1[no];
        }
        if (s == "MapChip_Deko2")
        {
            obj = m_CursorDeko2[no];
        }
        if (s == "MapChip_Boko1")
        {
            obj = m_CursorBoko1[no];
        }
        if (s == "MapChip_Boko2")
        {
            obj = m_CursorBoko2[no];
        }

        if (obj == null) { return; }

        MapChipInfo pInfo = Scene_Battle_Behaviour.R.mapChip.GetInfo(x, y);
        if (pInfo == null) { return; }

        //親オブジェクト座標を移す
        m_MapCursorTopRenderer.SetEnable(true);
        // The top marker follows every placed tile, so with several markers it ends on the last
        // one placed. Its resulting local Y is stored for SetPosition.
        m_MapCursorTopRenderer.gameObject.transform.position = pInfo.cursolPosition;
        m_MapCursorTopPosY = m_MapCursorTopRenderer.gameObject.transform.localPosition.y;

        obj.SetEnable(true);

        obj.transform.position = pInfo.cursolPosition;
        obj.transform.localRotation = pInfo.rotation;

        //ポイントタイプごとのセット
        obj.SetPointType();
        // Recorded so that ResetCursorObject can hide this marker later.
        RLib.AddEx(m_ActiveCursorList, obj);
    }

    #region 状態

    public bool GetSelectFlag()
    {
        return m_SelectFlag;
    }

    public void SetSelectFlag(bool flag)
    {
        // Does nothing until CreatePrefab has made at least one material copy; only past this
        // point is the flag stored.
        if (m_CreateTopCursorMaterial == null && m_CreateBottomCursorMaterial == null) { return; }

        m_SelectFlag = flag;

        if (flag)
        {
            // A color is written only when it differs from the current one.
            if (RLib.GetColor(m_CreateTopCursorMaterial) != m_CursorColorTopActive)
            {
                RLib.SetColor(m_CreateTopCursorMaterial, m_CursorColorTopActive);
            }
            if (RLib.GetColor(m_CreateBottomCursorMaterial) != m_CursorColorActive)
            {
                RLib.SetColor(m_CreateBottomCursorMaterial, m_CursorColorActive);
            }
        }
        else
        {
            if (RLib.GetColor(m_CreateTopCursorMaterial) != m_CursorColorTopNonActiv)
            {
                RLib.SetColor(m_CreateTopCursorMaterial, m_CursorColorTopNonActiv);
            }
            if (RLib.GetColor(m_CreateBottomCursorMaterial) != m_CursorColorNonActiv)
            {
                RLib.SetColor(m_CreateBottomCursorMaterial, m_CursorColorNonActiv);
            }
        }
    }

    public void SetAlpha(float alpha)
    {
        if (m_CreateTopCursorMaterial == null && m_CreateBottomCursorMaterial == null) { return; }

        // The previous top alpha decides whether the scale changes: 0.5 to 0 shrinks this
        // transform to zero, 0 to 0.3 restores scale one, and 0.3 to 0.6 changes nothing.
        float old_alpha = RLib.GetAlpha(m_CreateTopCursorMaterial);
        RLib.SetAlpha(m_CreateTopCursorMaterial, alpha);
        RLib.SetAlpha(m_CreateBottomCursorMaterial, alpha);

        //アルファ値 0 になったとき、スケール0設定
        if (old_alpha > 0f && alpha == 0)
        {
            transform.localScale = Vector3.zero;
        }

        //アルファ値 0.f より上になったとき、スケール1設定
        if (old_alpha == 0f && alpha > 0)
        {
            transform.localScale = Vector3.one;
        }
    }
    #endregion

    public void DirectAngleStart(CharaInfo pChara)
    {
        // Reads the position and facing from the character's s data, so pChara must not be null.
        DirectAngleStart(pChara.s.PosX, pChara.s.PosY, pChara.s.Direct);
    }

    // 照射角度
    public void DirectAngleStart(int cx, int cy, eDirect direct)
    {
        RLib.SetSelfActive(m_DirectAngleRenderer.gameObject, true);
        // Places the indicator at the map position of (cx, cy). The child is turned about Y by the
        // value computed from direct.
        m_DirectAngleRenderer.transform.position = Scene_Battle_Behaviour.R.battle.GetMapPosition(cx, cy);
        if (m_DirectAngle_RotationObject != null)
        {
            m_DirectAngle_RotationObject.localEulerAngles = new Vector3(0, DF.GetDirectRot(direct), 0);
        }
    }

    public void DirectAngleEnd()
    {
        if (m_DirectAngleRenderer != null)
        {
            RLib.SetSelfActive(m_DirectAngleRenderer.gameObject, false);
        }
    }
}
