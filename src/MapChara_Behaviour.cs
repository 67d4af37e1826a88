/*
 * Drives one character on the battle map. It loads or receives a body model and up to four
 * attached equipment models, tints and fades their materials together, fires Animator triggers,
 * spawns effects tied to states, and turns a billboard carrying the HP bar and status icon toward
 * the camera. The coroutine overload of ModelPrefabCreate works in order: it tears down any
 * previous model, waits for the asset bundle, instantiates the body, runs Initialize to collect
 * material instances and hook animation events, builds equipment through CreateWeaponObject,
 * reapplies the state color and finally sets the load-end flag. The color, power, alpha and
 * outline setters walk the body's dispMaterialList and then forward to each non-null weapon
 * controller, so Initialize must rebuild that list after every model swap. Update only turns the
 * billboard; Update_Color is never called here, so its owner must drive it each frame for blink
 * and flash to advance.
 */
using lorriMex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マップ上のキャラクター管理
/// </summary>
public class MapChara_Behaviour : MonoBehaviour
{
    /// <summary>
    /// 本体
    /// </summary>
    [SerializeField]
    GameObject m_BillBoard = null;

    /// <summary>
    /// ビルボードのスケール
    /// </summary>
    [SerializeField]
    float m_BillBoardScale = 0.01f;

    /// <summary>
    /// キャンバス
    /// </summary>
    [SerializeField]
    Canvas m_BillBoardMainCanvas = null;

    /// <summary>
    /// ビルボードの前面
    /// </summary>
    [SerializeField]
    Canvas m_BillBoardFrontCanvas = null;

    /// <summary>
    /// ステータスアイコン
    /// </summary>
    public Battle_StatusIcon statusIconController;

    /// <summary>
    /// キャンバス上のフォント
    /// </summary>
    public Battle_CharaCanvasFontParent canvasFont;

    /// <summary>
    /// HPバー
    /// </summary>
    public Battle_HpBar hpBarController;

    /// <summary>
    /// 移動ポイント表示
    /// </summary>
    public Battle_MovePointView movePointView;

    /// <summary>
    /// アニメーション用
    /// </summary>
    eAnimatorTrigger m_AnimationType;

    /// <summary>
    /// セットしている色
    /// </summary>
    Color m_SetColor;

    /// <summary>
    /// ステートによる加算色
    /// </summary>
    Color m_StateColor = Color.clear;

    /// <summary>
    /// 帯の強弱操作
    /// </summary>
    bool m_BlinkEnable;

    /// <summary>
    /// Flash tween for the highlight power. _Awake_Color configures it to go from 1 to 10 over 0.2
    /// seconds and leaves it stopped until FlashStart runs.
    /// </summary>
    EasingLerpFloat m_EasingLerpFlash = new EasingLerpFloat();
    
    /// <summary>
    /// Last Z-write value pushed to the body materials, starting at 1. SetZWrite compares against
    /// it so that repeated SetAlpha calls do not touch every material again.
    /// </summary>
    int m_ZwriteParam = 1;
    /// <summary>
    /// Places the billboard and both of its canvases at a local identity transform and scales the
    /// billboard evenly by m_BillBoardScale; with the default of 0.01, a 100-unit canvas becomes 1
    /// world unit. Both canvases render in camera space through the map UI camera. If the battle
    /// scene or that camera is missing, nothing is changed and the canvases keep their previous
    /// setup.
    /// </summary>
    void _SetCameraParam()
    {
        if (Scene_Battle_Behaviour.R == null)
        {
            return;
        }

        Camera cam = Scene_Battle_Behaviour.R.mapCamera.GetMapUICamera();
        if (cam == null)
        {
            return;
        }

        //ローカル値をリセット
        m_BillBoard.transform.localPosition = Vector3.zero;
        m_BillBoard.transform.localEulerAngles = Vector3.zero;
        m_BillBoard.transform.localScale = new Vector3(m_BillBoardScale, m_BillBoardScale, m_BillBoardScale);
        m_BillBoardMainCanvas.renderMode = RenderMode.ScreenSpaceCamera;
        m_BillBoardMainCanvas.worldCamera = cam;
        m_BillBoardMainCanvas.transform.localPosition = Vector3.zero;     //z値殴り
        m_BillBoardMainCanvas.transform.localEulerAngles = Vector3.zero;
        m_BillBoardMainCanvas.transform.localScale = Vector3.one;
        // Main canvas gets sorting order 0 and the front canvas gets 1, so everything on the front
        // canvas draws over the main one.
        m_BillBoardMainCanvas.sortingOrder = 0;

        m_BillBoardFrontCanvas.renderMode = RenderMode.ScreenSpaceCamera;
        m_BillBoardFrontCanvas.worldCamera = cam;
        m_BillBoardFrontCanvas.transform.localPosition = Vector3.zero;     //z値殴り
        m_BillBoardFrontCanvas.transform.localEulerAngles = Vector3.zero;
        m_BillBoardFrontCanvas.transform.localScale = Vector3.one;
        m_BillBoardFrontCanvas.sortingOrder = 1;

    }
    /// <summary>
    /// Runs every frame from Update. It copies the UI camera's forward vector onto the billboard so
    /// the HP bar and icons always face the screen. It quietly does nothing outside the battle
    /// scene or when no camera is available.
    /// </summary>
    void _Update_BillBoad()
    {
        if( Scene_Battle_Behaviour.R == null )
        {
            return;
        }

        Camera cam = Scene_Battle_Behaviour.R.mapCamera.GetMapUICamera();
        if (cam == null)
        {
            return;
        }

        //UIカメラと角度が違った場合のみ変更
        if (m_BillBoard.transform.forward != cam.transform.forward)
        {
            // Assignment happens only when the vectors differ under Unity's approximate Vector3
            // comparison, which skips redundant transform writes once the billboard is aligned.
            m_BillBoard.transform.forward = cam.transform.forward;
        }
    }

    /// <summary>
    /// Returns the main canvas object rather than m_BillBoard itself, so callers can parent UI onto
    /// the layer drawn at sorting order 0.
    /// </summary>
    public GameObject GetBillBoardObject()
    {
        return m_BillBoardMainCanvas.gameObject;
    }
    public GameObject GetBillBoardFrontObject()
    {
        return m_BillBoardFrontCanvas.gameObject;
    }

    /// <summary>
    /// 色事始め
    /// </summary>
    void _Awake_Color()
    {
        // Runs during Awake, before any model exists, so SetColor returns early at its null-model
        // guard; only m_StateColor is recorded here, and ModelPrefabCreate applies it once the
        // body is built.
        SetStateColor(new Color(128f / 255f, 128f / 255f, 128f / 255f, 1.0f));
        m_BlinkEnable = false;

        float fStart = 1.0f;
        float fEnd = 10.0f;
        float fTime = 0.2f;
        EasingLerps.EasingLerpsType easeLerp = EasingLerps.EasingLerpsType.Sine;
        EasingLerps.EasingInOutType easeInOut = EasingLerps.EasingInOutType.EaseOut;
        // Sine ease-out from 1 to 10 over 0.2 s: highlight power jumps toward 10 quickly and slows
        // as it nears the end value.
        m_EasingLerpFlash.SetParam(fStart, fEnd, fTime, easeLerp, easeInOut);
        // Stopped right after configuration so that IsAnimation stays false until FlashStart is
        // called.
        m_EasingLerpFlash.Stop();
    }
    public void FlashStart()
    {
        m_EasingLerpFlash.Start();
    }

    /// <summary>
    /// 色変化開始
    /// </summary>
    public void SelectBlinkStart()
    {
        m_BlinkEnable = true;
    }
    /// <summary>
    /// 色変化終了
    /// </summary>
    public void SelectBlinkStop()
    {
        // Restores a neutral highlight power of 1 so the last blink value does not stay frozen on
        // the materials.
        SetHighlightColorPower( 1.0f );
        m_BlinkEnable = false;
    }
    /// <summary>
    /// Blink and flash both write highlight power during the same call. Flash runs second, so while
    /// it is animating its value overrides the blink value for that frame.
    /// </summary>
    public void Update_Color()
    {
        //帯の強弱操作
        if (m_BlinkEnable && Scene_Battle_Behaviour.R != null)
        {
            // Reads one shared blink value from the battle controller, so every character that is
            // blinking pulses in step.
            var param = Scene_Battle_Behaviour.R.battle.GetMapBlinkParam();
            SetHighlightColorPower(param);
        }
        
        if( m_EasingLerpFlash.IsSetParam() && m_EasingLerpFlash.IsAnimation() )
        {
            float fLerp = m_EasingLerpFlash.Lerp();
            SetHighlightColorPower( fLerp );
            // Lerp has just advanced the tween; if that step finished it, power snaps back to 1 so
            // the flash leaves no lasting tint.
            if (m_EasingLerpFlash.IsAnimation() == false)
            {
                SetHighlightColorPower(1.0f);
            }
        }
    }
    public void SetStateColor(Color color)
    {
        // A repeated color is ignored. A new one is stored even if no model exists yet, and
        // ModelPrefabCreate applies it after loading.
        if (m_StateColor != color)
        {
            m_StateColor = color;
            SetColor(m_StateColor);
        }
    }

    /// <summary>
    /// アルファ値設定
    /// </summary>
    public void SetAlpha(float alpha)
    {
        // No null check on the model here, unlike SetColor, so this method must only be called
        // after a body has been created.
        for (int i = 0; i < m_3DModelCon.dispMaterialList.Count; i++)
        {
            RLib.SetAlpha(m_3DModelCon.dispMaterialList[i], alpha);
        }

        // Fully transparent characters stop writing depth, so they do not hide anything behind
        // them; any nonzero alpha turns Z-write back on.
        if (alpha == 0.0f)
        {
            SetZWrite(0);
        }
        else
        {
            SetZWrite(1);
        }

        //武器追加
        for (int i = 0; i < m_WeaponController.Length; i++)
        {
            if (m_WeaponController[i] != null)
            {
                m_WeaponController[i].SetAlpha(alpha);
            }
        }
        // Particle renderers found by FindEffect fade together with the body and weapons.
        SetEffectAlpha(alpha);

        hpBarController.SetAlpha(alpha);
        statusIconController.SetAlpha(alpha);
    }
    /// <summary>
    /// メインカラーのパワー設定
    /// </summary>
    public void SetMainColorPower(float param)
    {
        for (int i = 0; i < m_3DModelCon.dispMaterialList.Count; i++)
        {
            RLib.SetMainColorPower(m_3DModelCon.dispMaterialList[i], param);
        }

        //武器追加
        for (int i = 0; i < m_WeaponController.Length; i++)
        {
            if (m_WeaponController[i] != null)
            {
                m_WeaponController[i].SetMainColorPower(param);
            }
        }
    }
    /// <summary>
    /// 強調カラーのパワー設定
    /// </summary>
    public void SetHighlightColorPower(float param)
    {
        for (int i = 0; i < m_3DModelCon.dispMaterialList.Count; i++)
        {
            RLib.SetHighlightColorPower(m_3DModelCon.dispMaterialList[i], param);
        }

        //武器追加
        for (int i = 0; i < m_WeaponController.Length; i++)
        {
            if (m_WeaponController[i] != null)
            {
                m_WeaponController[i].SetHighlightColorPower(param);
            }
        }
    }
    /// <summary>
    /// メインカラー設定
    /// </summary>
    public void SetColor(Color color)
    {
        // Unchanged colors are skipped to avoid touching every material. _ModelDestroy fills
        // m_SetColor with NaN; NaN never compares equal, so the first SetColor on a new model
        // always runs.
        if (m_SetColor == color)
        {
            return;
        }

        // Leaving m_SetColor untouched when no model exists keeps the pending color recognizable
        // as not yet applied.
        if (m_3DModelCon == null)
        {
            return;
        }

        for (int i = 0; i < m_3DModelCon.dispMaterialList.Count; i++)
        {
            RLib.SetColor(m_3DModelCon.dispMaterialList[i], color);
        }

        //武器追加
        for (int i = 0; i < m_WeaponController.Length; i++)
        {
            if (m_WeaponController[i] != null)
            {
                m_WeaponController[i].SetColor(color);
            }
        }
        
        // Recorded only after every material and weapon has been updated, so an early return never
        // marks a color as applied.
        m_SetColor = color;
    }
    /// <summary>
    /// アウトラインカラー設定
    /// </summary>
    public void SetOutLineColor(Color color)
    {
        if (m_3DModelCon == null)
        {
            return;
        }

        for (int i = 0; i < m_3DModelCon.dispMaterialList.Count; i++)
        {
            RLib.SetOutLineColor(m_3DModelCon.dispMaterialList[i], color);
        }

        //武器追加
        for (int i = 0; i < m_WeaponController.Length; i++)
        {
            if (m_WeaponController[i] != null)
            {
                m_WeaponController[i].SetOutLineColor(color);
            }
        }
    }
    /// <summary>
    /// アウトライン幅設定
    /// </summary>
    public void SetOutLineWidth(float witdh)
    {
        if (m_3DModelCon == null)
        {
            return;
        }

        for (int i = 0; i < m_3DModelCon.dispMaterialList.Count; i++)
        {
            RLib.SetOutLineWidth(m_3DModelCon.dispMaterialList[i], witdh);
        }

        //武器追加
        for (int i = 0; i < m_WeaponController.Length; i++)
        {
            if (m_WeaponController[i] != null)
            {
                m_WeaponController[i].SetOutLineWidth(witdh);
            }
        }
    }
    /// <summary>
    /// Zwrite設定　RLIB.SetZWriteと違い　MH/mhpcを判別できない
    /// </summary>
    public void SetZWrite(int param)
    {
        if (m_3DModelCon == null)
        {
            return;
        }

        // Only the body materials are updated; weapons keep their own Z-write state.
        if (m_ZwriteParam != param)
        {
            m_ZwriteParam = param;
            for (int i = 0; i < m_3DModelCon.dispMaterialList.Count; i++)
            {
                RLib.SetZWrite(m_3DModelCon.dispMaterialList[i], param);
            }
        }
    }

    /// <summary>
    /// ステートが付いているエフェクト
    /// </summary>
    [System.Serializable]
    public class StateEffectInfo
    {
        public StateLabel stateLabel;
        public BattleEffectInfo effectInfo;
    }
    /// <summary>
    /// One entry per StateLabel; SetStateEffect refuses duplicates and DelStateEffect removes by
    /// label.
    /// </summary>
    List<StateEffectInfo> m_StateEffectList = new List<StateEffectInfo>(32);
    /// <summary>
    /// Cache of every ParticleSystemRenderer under this object, rebuilt by FindEffect.
    /// SetEffectAlpha walks it so it does not search the hierarchy on each fade.
    /// </summary>
    List<ParticleSystemRenderer> m_ParticleList = new List<ParticleSystemRenderer>(32);

    /// <summary>
    /// エフェクト　アルファ値設定
    /// </summary>
    void SetEffectAlpha(float value)
    {
        // Mathf.Lerp clamps its factor, so the value is pinned to 0..1: an input of 1.5 becomes 1
        // and -0.2 becomes 0. Inside that range it passes through unchanged.
        float alpha = Mathf.Lerp(0.0f, 1.0f, value);

        for (int i = 0; i < m_ParticleList.Count; i++)
        {
            if (m_ParticleList[i] != null)
            {
                // Both the main material and the trail material get the alpha, so particle trails
                // fade together with their particles.
                if (m_ParticleList[i].material != null)
                {
                    RLib.SetAlpha(m_ParticleList[i].material, alpha);
                }

                if (m_ParticleList[i].trailMaterial != null)
                {
                    RLib.SetAlpha(m_ParticleList[i].trailMaterial, alpha);
                }
            }
        }
    }
    /// <summary>
    /// 子供のパーティクルシステム検索
    /// </summary>
    void FindEffect()
    {
        // A full rescan instead of an incremental update, so the list always matches the current
        // child hierarchy after effects are added or destroyed.
        m_ParticleList.Clear();
        ParticleSystemRenderer[] children = transform.GetComponentsInChildren<ParticleSystemRenderer>();
        for(int i = 0; i < children.Length; i++)
        {
            m_ParticleList.AddEx(children[i]);
        }
    }
    /// <summary>
    /// ステート付きエフェクト開始
    /// </summary>
    public void SetStateEffect(StateLabel state_label, EffectLabel effect_label)
    {
        //すでに開始しているかチェック
        for (int i = 0; i < m_StateEffectList.Count; i++)
        {
            // The first effect for a state wins; a second call with the same state but a different
            // effect label is ignored.
            if (m_StateEffectList[i].stateLabel == state_label)
            {
                return;
            }
        }

        //新規エフェクト作成
        StateEffectInfo data = new StateEffectInfo();
        data.stateLabel = state_label;
        // A fresh BattleEffectInfo per state, loaded, placed at this character's transform and
        // started at once.
        data.effectInfo = new BattleEffectInfo(eEffectTargetType.NONE);
        data.effectInfo.Load(effect_label);
        data.effectInfo.SetPos(transform);
        data.effectInfo.Play();

        //リスト追加
        m_StateEffectList.AddEx(data);

        //パーティクル検索
        FindEffect();
    }

    /// <summary>
    /// ステート付きエフェクト終了
    /// </summary>
    public void DelStateEffect(StateLabel state_label)
    {
        // Removes every entry with the label, not just the first.
        bool isFind = false;
        for (int i = 0; i < m_StateEffectList.Count; i++)
        {
            if (m_StateEffectList[i].stateLabel == state_label)
            {
                m_StateEffectList[i].effectInfo.Destroy();
                m_StateEffectList.RemoveAt(i);
                // Stepping the index back after RemoveAt keeps the element that slid into slot i
                // from being skipped; for example, matches at indices 2 and 3 are both removed.
                i--;
                isFind = true;
            }
        }

        //1件でも削除したらパーティクル検出
        if (isFind)
        {
            //パーティクル検索
            FindEffect();
        }
    }
    /// <summary>
    /// ステートエフェクト全削除
    /// </summary>
    public void ClearStateEffect()
    {
        // Each effect is destroyed before the list is cleared; the particle cache is emptied
        // without a rescan because these effects are gone.
        for (int i = 0; i < m_StateEffectList.Count; i++)
        {
            m_StateEffectList[i].effectInfo.Destroy();
        }
        m_StateEffectList.Clear();
        m_ParticleList.Clear();
    }

    /// <summary>
    /// 地点(アニメーションオフセットなし)
    /// </summary>
    Vector3 m_Position = Vector3.zero;
    /// <summary>
    /// アニメーションオフセット
    /// </summary>
    Vector3 m_AddPosition = Vector3.zero;
    /// <summary>
    /// 位置を返す
    /// </summary>
    public Vector3 GetPosition()
    {
        // Returns the world position including the animation offset, not m_Position alone.
        return transform.position;
    }
    /// <summary>
    /// 位置を設定
    /// </summary>
    public void SetPosition(Vector3 set_pos)
    {
        // Final position is base plus animation offset: base (1, 0, 2) with offset (0, 0.5, 0)
        // puts the transform at (1, 0.5, 2).
        m_Position = set_pos;
        transform.position = m_Position + m_AddPosition;
    }
    /// <summary>
    /// 追加したい座標(アニメーションの移動量)を設定
    /// </summary>
    public void SetAddPosition(Vector3 add_pos)
    {
        // Changing only the offset keeps the stored base point, so an animation bob can be set and
        // reset without losing the map position.
        m_AddPosition = add_pos;

        transform.position = m_Position + m_AddPosition;
    }

    /// <summary>
    /// 起動？
    /// </summary>
    void Awake()
    {
        // 色操作 初期化
        _Awake_Color();
        // Caches the name of each of the first 15 eAnimatorTrigger values once, so PlayAnimator
        // can pass trigger names without calling ToString each time. The count of 15 must match
        // the loop bound in PlayAnimator.
        m_AnimatorTriggerString = new string[15];
        for (eAnimatorTrigger i = 0; (int)i < 15; ++i)
        {
            m_AnimatorTriggerString[(int)i] = i.ToString();
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    void Update()
    {
        _Update_BillBoad();
    }

    /// <summary>
    /// 破棄
    /// </summary>
    void OnDestroy()
    {
        // Unity teardown goes through the same cleanup path as an explicit Destroy call.
        Destroy();
    }
    /// <summary>
    /// 削除
    /// </summary>
    public void Destroy()
    {
        // Clearing m_pChara after DestroyDamage makes a second Destroy call (explicit, then from
        // OnDestroy) skip that step.
        if (m_pChara != null)
        {
            m_pChara.DestroyDamage();
            m_pChara = null;
        }

        //モデル生成一覧から削除
        if (this.gameObject != null && GlobalParam.IsActive() && GlobalParam.I.createCharaModelList.Contains(this.gameObject))
        {
            // Removes this object from the global list of created character models so it no longer
            // lists a destroyed object.
            GlobalParam.I.createCharaModelList.Remove(this.gameObject);
        }

        // Model teardown runs on every call; the only thing it releases beyond the body and
        // weapons is the set of state effects.
        _ModelDestroy();
    }

    /// <summary>
    /// Character data given to ModelPrefabCreate; used here only so Destroy can call DestroyDamage
    /// on it.
    /// </summary>
    CharaInfo m_pChara = null;

    /// <summary>
    /// Body model controller. Null between _ModelDestroy and the next ModelPrefabCreate, and many
    /// methods below guard on that.
    /// </summary>
    MapCharaModelController m_3DModelCon;
    /// <summary>
    /// Together with m_WeaponEquipLabel and m_ShieldEquipLabel, records what the async
    /// ModelPrefabCreate last built so an identical request returns without reloading.
    /// </summary>
    CharaModelLabel m_CharaModelLabel;
    EquipLabel m_WeaponEquipLabel;
    EquipLabel m_ShieldEquipLabel;

    /// <summary>
    /// ジャンプ開始フラグエベント用
    /// </summary>
    bool m_JumpStartFlag;

    /// <summary>
    /// Labels last resolved by CreateWeaponObject; a slot whose label is unchanged loads no new
    /// prefab. _EquipModelDestroy resets them to NONE so the next build reloads everything.
    /// </summary>
    EquipLabel m_WeaponLabel;
    EquipLabel m_ShieldLabel;

    /// <summary>
    /// 攻撃エフェクト用
    /// </summary>
    EffectLabel m_AttackEffect;
    /// <summary>
    /// Name of the Animator state last reported by the model's state_start_delegate; empty until
    /// the first report after Initialize.
    /// </summary>
    string m_StartState = "";

    /// <summary>
    /// 読み込み完了を確認（非同期対応）
    /// </summary>
    bool m_LoadEnd;
    /// <summary>
    /// 読み込み完了確認
    /// </summary>
    public bool GetLoadEnd()
    {
        return m_LoadEnd;
    }

    /// <summary>
    /// Animator.SetTriggerで使用する文字列一致リスト
    /// </summary>
    string[] m_AnimatorTriggerString;

    /// <summary>
    /// Four equipment slots indexed by casting Chara3D_ObjectType to int. A null entry means no
    /// model in that slot; every loop here skips nulls.
    /// </summary>
    MapCharaWeaponModelController[] m_WeaponController = new MapCharaWeaponModelController[4];
    /// <summary>
    /// Prefab last used for each slot, compared by reference in _CreateWeaponObject to skip
    /// rebuilding an identical weapon.
    /// </summary>
    Object[] m_WeaponObject = new Object[4];

    /// <summary>
    /// Seconds over which weapon trails fade out when the trail-off animation event fires.
    /// </summary>
    float m_TrailEndFadeTime = 0.3f;

    /// <summary>
    /// 武器表示フラグ(べビット攻撃表示で使用)
    /// </summary>
    bool m_WeaponViewFlag = true;

    /// <summary>
    /// 攻撃エフェクト
    /// </summary>
    BattleEffectInfo m_BattleEffectInfo = new BattleEffectInfo(eEffectTargetType.NONE);
    
    /// <summary>
    /// モデル破棄
    /// </summary>
    void _ModelDestroy()
    {
        //モデル破棄
        _EquipModelDestroy();

        // State effects are destroyed along with the model, so a rebuilt model starts with none;
        // callers must call SetStateEffect again for active states.
        ClearStateEffect();
        
        if (m_3DModelCon != null)
        {
            RLib.Destroy(m_3DModelCon.gameObject);
        }
        // Once the reference is null, the setters that check for a model become no-ops until a new
        // model is created.
        m_3DModelCon = null;
        //適用済みの色を無効化（次のモデルで必ず再適用）
        m_SetColor = new Color(float.NaN, float.NaN, float.NaN, float.NaN);

        //バーを非表示
        if (hpBarController != null)
        {
            hpBarController.SetActive(false);
        }

        // Resetting the labels ensures the next async ModelPrefabCreate never takes its
        // identical-request shortcut after a teardown.
        m_CharaModelLabel = CharaModelLabel.NONE;
        m_WeaponEquipLabel = EquipLabel.NONE;
        m_ShieldEquipLabel = EquipLabel.NONE;

        // Anyone polling GetLoadEnd sees false from here until the new model has finished loading.
        m_LoadEnd = false;
    }
    /// <summary>
    /// 装備モデルの破棄
    /// </summary>
    void _EquipModelDestroy()
    {
        //武器
        for (int i = 0; i < m_WeaponController.Length; i++)
        {
            if (m_WeaponController[i] != null)
            {
                m_WeaponController[i].Destroy();
            }

            // The slot is cleared even when it was already null, leaving all four slots empty.
            // m_WeaponObject is left as it is, but the null controllers make _CreateWeaponObject
            // rebuild each slot anyway.
            m_WeaponController[i] = null;
        }
        m_WeaponLabel = EquipLabel.NONE;
        m_ShieldLabel = EquipLabel.NONE;
    }

    #region 3Dモデル操作
    /// <summary>
    /// マップにモデル3Dを生成
    /// （本体、武器、盾）
    /// 
    /// 第一引数:                  character.prefab
    /// 
    /// 第2-第時引数:子オブジェクト character_mBody.prefab
    /// </summary>
    public GameObject ModelPrefabCreate(CharaInfo pChara, GameObject chara_prefab, eEquipIdle idle_type, GameObject weapon_prefab, GameObject weapon2_prefab, GameObject shield_prefab, GameObject arrow_prefab)
    {
        // Synchronous variant using prefabs the caller already holds. It does not tear down an
        // earlier model, does not record labels and does not set m_LoadEnd.
        m_pChara = pChara;

        //Prefabから返されたオブジェクトを取得
        GameObject pObj = RLib.Instantiate(chara_prefab, this.transform, false);
        // The child model is turned 90 degrees around Y so it faces forward. Facing afterwards is
        // set on this root object through SetDirect.
        RLib.SetLocalEulerAngles(pObj, 0f, 90f, 0f);     //初期化時は固定で正面を向く

        //取得
        m_3DModelCon = pObj.GetComponent<MapCharaModelController>();

        //初期化
        Initialize(null);

        //武器、盾など生成
        _CreateWeaponObject(idle_type, weapon_prefab, shield_prefab, weapon2_prefab, arrow_prefab);

        // Returns the instantiated body so the caller can work with it directly.
        return pObj;
    }
    /// <summary>
    /// マップにモデル3Dを生成
    /// （本体、武器、盾）
    /// </summary>
    public IEnumerator ModelPrefabCreate(CharaInfo pChara, CharaModelLabel modelLabel, EquipLabel weapon_label, EquipLabel shield_label, eEquipIdle idle_type, System.Action arrow_callback)
    {
        // NONE is not a valid model; it is logged and the coroutine ends with m_LoadEnd still
        // false.
        if (modelLabel == CharaModelLabel.NONE)
        {
            Debug.LogError("モデルラベルが不正です ModelSet = " + modelLabel + " weapon = " + weapon_label + " shield = " + shield_label);
            yield break;
        }

        // An identical body, weapon and shield combination returns right away. The existing model
        // stays, and m_LoadEnd keeps whatever value it had.
        if (m_CharaModelLabel == modelLabel
            && m_WeaponEquipLabel == weapon_label
            && m_ShieldEquipLabel == shield_label
            )
        {
            //完全に同じ場合は入り直さない
            yield break;
        }

        //モデル削除
        _ModelDestroy();

        // Set after _ModelDestroy, because teardown calls DestroyDamage on the previous character
        // and clears the reference.
        m_pChara = pChara;
        //指定の本体モデルから再生成対応
        //モデル名からプレハブタイプ取得
        CharaModel pCharaModelDB = ExcelDBController.GetData(modelLabel);
        string assetBundleName = pCharaModelDB.AssetBundleName;
        //アセットバンドル読み込まれていない場合は読み込みを待つ
        if (AssetBundleSystemManager.GetAssetBundle(assetBundleName) == null)
        {
            // Yields until the bundle is loaded, so the rest of the build can span several frames.
            // This is why callers must poll GetLoadEnd.
            yield return AssetBundleSystemManager.ILoadAssetBundle(assetBundleName, false);
        }

        string fileName = pCharaModelDB.FileName;
        //モデルプレハブ取得
        string prefabPath = GlobalParam.I.GetEditorPath_CharaModelPrefab(modelLabel);

        //取得モデルを生成
        m_3DModelCon = GlobalParam.I.poolRes.Load2Create<MapCharaModelController>(prefabPath, assetBundleName, fileName, transform);
        // The body is lowered slightly (-0.08 on local Y) below this object's origin.
        RLib.SetLocalPosition( m_3DModelCon.gameObject, 0f, -0.08f, 0f );

        //初期化
        Initialize(arrow_callback);

        //指定の本体モデル記憶（同じかどうか確認用）
        m_CharaModelLabel = modelLabel;

        //武器、盾など生成
        CreateWeaponObject(weapon_label, shield_label, idle_type);

        //指定の武器、盾を記憶(同じかどうか確認用)
        m_WeaponEquipLabel = weapon_label;
        // Labels are stored only after the weapons are built, so the identical-request check
        // compares against what was actually created.
        m_ShieldEquipLabel = shield_label;

        //フェード状態を反映
        SetColor(m_StateColor);

        //完了
        m_LoadEnd = true;
    }

    /// <summary>
    /// モデルのみ武器の付け替え
    /// </summary>
    /// <param name="weapon_label"></param>
    /// <param name="shield_label"></param>
    public void ChangeMapModelEquip(EquipLabel weapon_label, EquipLabel shield_label, eEquipIdle idle_type)
    {
        // Changing equipment requires an existing body, because the weapons attach to its attach
        // points.
        if (m_3DModelCon == null)
        {
            Debug.LogError("本体が生成されていません");
            return;
        }

        //装備の破棄
        _EquipModelDestroy();

        //指定の武器、盾を記憶(同じかどうか確認用)
        m_WeaponEquipLabel = weapon_label;
        // The labels are recorded before building, so the async ModelPrefabCreate treats this
        // equipment as current.
        m_ShieldEquipLabel = shield_label;

        //武器、盾など生成
        CreateWeaponObject(weapon_label, shield_label, idle_type);
    }

    /// <summary>
    /// モデルにアニメーションを再生
    /// </summary>
    /// <param name="anim_param">アニメーション再生 引数</param>
    public void SetAnimation(Chara3D_AnimationParam anim_param)
    {
        // Does nothing until a model exists.
        if (m_3DModelCon == null)
        {
            return;
        }

        //アニメ設定が異なったら
        if (m_AnimationType != anim_param.AnimName || anim_param.AnimName == eAnimatorTrigger.TriggerAnimChange)
        {
            // TriggerAnimChange always goes through, even when it is already the current type, so
            // it can re-run a transition on demand. Any other name plays only when it differs from
            // the current one.
            PlayAnimator(anim_param);
            m_AnimationType = anim_param.AnimName;
        }
    }

    /// <summary>
    /// 再生しているアニメーション名を返す
    /// </summary>
    public eAnimatorTrigger GetAnimationName()
    {
        // Returns the last trigger passed through SetAnimation or SetTriggerAnimChange, not a
        // value read back from the Animator.
        return m_AnimationType;
    }
    /// <summary>
    /// 再生しているアニメーションのステート名を返す
    /// </summary>
    public string GetAnimationStateName()
    {
        return m_StartState;
    }

    /// <summary>
    /// 被ダメモーション中 かどうかを返す
    /// </summary>
    public bool GetDeadAnimationBusy()
    {
        //倒れるモーションじゃない時は再生中かどうかを返す
        if (GetAnimationStateName() != "down_loop")
        {
            // Returns false only once the state is "down_loop" and normalizedTime has reached 2.0,
            // meaning the loop has played through twice; every other state counts as busy.
            return true;
        }
        else
        {
            //あともうちょっと再生されていれば念の為再生中とする（仮）
            if (GetAnimationStateTime() < 2.0f)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// ジャンプ開始フラグセット
    /// </summary>
    public void SetJumpStartFlag(bool _flag)
    {
        m_JumpStartFlag = _flag;
    }
    /// <summary>
    /// ジャンプ開始フラグ
    /// </summary>
    public bool GetJumpStartFlag()
    {
        return m_JumpStartFlag;
    }

    /// <summary>
    /// ステートの再生割合を返す
    /// </summary>
    public float GetAnimationStateTime()
    {
        // Guards only the animator; m_3DModelCon itself must already exist.
        if (m_3DModelCon.animator == null)
        {
            return 0.0f;
        }
        // normalizedTime on layer 0 counts completed loops in its integer part, so 1.5 means one
        // and a half passes through the current state.
        return m_3DModelCon.animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
    }

    /// <summary>
    /// ステートの情報取得
    /// </summary>
    public AnimatorStateInfo GetAnimatorStateInfo()
    {
        // No null guards: both the model and its animator must exist.
        return m_3DModelCon.animator.GetCurrentAnimatorStateInfo(0);
    }

    /********************* ここから下はMapCharaModelController引用(器はそのままでコントローラが変更されたモデル用) ***********************/
    /// <summary>
    /// モデル初期化(透明化用にマテリアルリスト作成)
    /// </summary>
    public void Initialize(System.Action arrow_callback)
    {
        // With no model, only the state name is reset; the materials, delegates and canvases are
        // left alone.
        if (m_3DModelCon != null)
        {
            // The list is rebuilt from scratch so it never keeps materials from a previous model.
            m_3DModelCon.dispMaterialList.Clear();
            //処理高速化のため、dispRendererから取得
            for (int i = 0; i < m_3DModelCon.dispRendererList.Count; i++)
            {
                //アウトラインを黒くしておく
                RLib.SetOutLineColor(m_3DModelCon.dispRendererList[i], DF.OUTLINE_BLACK);

                //アウトラインを細く
                RLib.SetOutLineWidth(m_3DModelCon.dispRendererList[i], DF.OUTLINE_BLACK_WIDTH);

                //優先順位下げ
                RLib.SetRenderQueue(m_3DModelCon.dispRendererList[i], DF.CHARA_MODEL_RENDER_QUEUE);
                
                //存在するマテリアル分取得して調整
                if (m_3DModelCon.dispRendererList[i].materials.Length <= 1)
                {
                    // Renderer.material and materials return per-renderer instances, so later
                    // tinting and fading affect only this character and not the shared assets.
                    m_3DModelCon.dispMaterialList.Add(m_3DModelCon.dispRendererList[i].material);
                }
                else
                {
                    // Multi-material renderers contribute every slot, so all submeshes fade and
                    // tint together.
                    for (int j = 0; j < m_3DModelCon.dispRendererList[i].materials.Length; j++)
                    {
                        m_3DModelCon.dispMaterialList.Add(m_3DModelCon.dispRendererList[i].materials[j]);
                    }
                }
            }

            //イベントコールバック設定
            m_3DModelCon.change_texture_event_delegate = ChangeTexture;
            // Trail, arrow, jump and state-start events are wired only when an animator exists;
            // the texture-change hook above is set in every case.
            if (m_3DModelCon.animator != null && m_3DModelCon.animator.gameObject != null)
            {
                m_3DModelCon.trail_on_event_delegate = _OnTrailEventOn;
                m_3DModelCon.trail_off_event_delegate = _OnTrailEventOff;
                m_3DModelCon.arrow_event_delegate = arrow_callback;
                m_3DModelCon.jump_start_event_delegate = _OnJumpStartEvent;
                // The model reports each state it enters by name; the name is kept for
                // GetAnimationStateName and GetDeadAnimationBusy.
                m_3DModelCon.state_start_delegate = (string s_name) =>
                {
                    m_StartState = s_name;
                };
            }
            //カメラパラメータ
            _SetCameraParam();
        }
        
        // Cleared after wiring, so a name left over from a previous model never counts as the
        // current state.
        m_StartState = "";
    }

    /// <summary>
    /// 方向設定
    /// </summary>
    public void SetDirect(eDirect direct)
    {
        // Converts the direction enum into a Y angle through DF.GetDirectRot, then uses the float
        // overload.
        SetDirect(DF.GetDirectRot(direct));
    }
    /// <summary>
    /// 方向設定
    /// </summary>
    public void SetDirect(float rot_y)
    {
        //同じ場合は呼ばないでください
        if (gameObject.transform.localEulerAngles.y == rot_y)
        {
            return;
        }

        // Only the Y angle is set; X and Z are forced to zero.
        RLib.SetLocalEulerAngles(this.gameObject, 0f, rot_y, 0f);
    }
    /// <summary>
    /// 向いている角度を返す
    /// </summary>
    public float GetDirectAngle()
    {
        // Unity reports local Euler angles in the 0 to 360 range, so a facing set as -90 reads
        // back as 270.
        return this.gameObject.transform.localEulerAngles.y;
    }

    /// <summary>
    /// ジャンプ開始イベント用
    /// </summary>
    void _OnJumpStartEvent()
    {
        // Set by the animation event; cleared only by SetJumpStartFlag.
        m_JumpStartFlag = true;
    }

    /// <summary>
    /// トレイルオン
    /// </summary>
    void _OnTrailEventOn()
    {
        // An attack effect replaces the weapon trails. Any previous effect is destroyed first, so
        // only one attack effect plays at a time.
        if( m_AttackEffect != EffectLabel.NONE )
        {
            m_BattleEffectInfo.Destroy();
            // The effect is attached to the body model and placed at this object's current world
            // position.
            m_BattleEffectInfo.LoadToPlay( m_AttackEffect, m_3DModelCon.transform, Vector3.zero, transform.position );
        }
        else
        {
            //武器表示されている時のみ実行
            if (m_WeaponViewFlag == true)
            {               
                // Hidden weapons get no trail, matching the flag set by SetEquipRendererEnable.
                for (int i = 0; i < m_WeaponController.Length; i++)
                {
                    if (m_WeaponController[i] != null)
                    {
                        m_WeaponController[i].OnTrailEventOn();
                    }
                }
            }
        }
    }
    /// <summary>
    /// トレイルオフ
    /// </summary>
    void _OnTrailEventOff()
    {
        // Only weapon trails are faded. An attack effect started in _OnTrailEventOn is not stopped
        // here and lives until it is destroyed or replaced.
        if( m_AttackEffect == EffectLabel.NONE )
        {          
            //武器表示されている時のみ実行
            if (m_WeaponViewFlag == true)
            {              
                for (int i = 0; i < m_WeaponController.Length; i++)
                {
                    if (m_WeaponController[i] != null)
                    {
                        // Trails fade over m_TrailEndFadeTime (0.3 s by default) rather than
                        // vanishing at once.
                        m_WeaponController[i].OnTrailEventOff( m_TrailEndFadeTime );
                    }
                }
            }
        }
    }

    /// <summary>
    /// 武器、盾生成
    /// </summary>
    /// <param name="weapon_main">メイン武器</param>
    /// <param name="weapon_sub">サブ武器(盾）</param>
    /// <param name="idle_type">待機モーション</param>
    public void CreateWeaponObject(EquipLabel weapon_main, EquipLabel weapon_sub, eEquipIdle idle_type)
    {
        // A prefab left null tells _CreateWeaponObject to create nothing for that slot.
        Object weapon_prefab = null;
        Object shield_prefab = null;
        Object weapon2_prefab = null;
        Object arrow_prefab = null;
        //メイン武器
        if (m_WeaponLabel != weapon_main)
        {
            // The label is recorded before loading, so the same label on the next call loads
            // nothing and the existing weapon is kept.
            m_WeaponLabel = weapon_main;
            // NONE loads nothing, so that slot gets no new model.
            if (m_WeaponLabel != EquipLabel.NONE)
            {
                //武器モデル検索
                WeaponModel pWeaponModelDB = ExcelDBController.GetData( ExcelDBController.GetData(m_WeaponLabel).WeaponModel);
                // An equipment label maps to a weapon-model record that can name three separate
                // files: main, sub and arrow. Each empty file name is skipped.
                if (string.IsNullOrEmpty(pWeaponModelDB.FileName) == false)
                {
                    string file_name = pWeaponModelDB.FileName;
                    string sPrefabPath = GlobalParam.I.GetEditorPath_WeapobModelPrefab(pWeaponModelDB.WeaponModelLabel);
                    // Equipment prefabs come from the "weapon3d" bundle through the resource pool;
                    // only the data is loaded here, and instantiation happens in
                    // _CreateWeaponObject.
                    weapon_prefab = GlobalParam.I.poolRes.Load2Data<Object>(sPrefabPath, "weapon3d", file_name);
                }
                if(string.IsNullOrEmpty(pWeaponModelDB.SubFileName) == false)
                {
                    string file_name = pWeaponModelDB.SubFileName;
                    string sPrefabPath = GlobalParam.I.GetEditorPath_WeapobModelSubPrefab(pWeaponModelDB.WeaponModelLabel);
                    weapon2_prefab = GlobalParam.I.poolRes.Load2Data<Object>(sPrefabPath, "weapon3d", file_name);
                }
                if (string.IsNullOrEmpty(pWeaponModelDB.ArrowFileName) == false)
                {
                    string file_name = pWeaponModelDB.ArrowFileName;
                    string sPrefabPath = GlobalParam.I.GetEditorPath_WeapobModelArrowPrefab(pWeaponModelDB.WeaponModelLabel);
                    arrow_prefab = GlobalParam.I.poolRes.Load2Data<Object>(sPrefabPath, "weapon3d", file_name);
                }
            }
        }
  
        //サブ武器(盾)
        if (m_ShieldLabel != weapon_sub)
        {
            // The sub or shield slot uses only the record's main file name; its sub and arrow
            // names are ignored.
            m_ShieldLabel = weapon_sub;
            if (m_ShieldLabel != EquipLabel.NONE)
            {
              
                //武器モデル検索
                WeaponModel pWeaponModelDB = ExcelDBController.GetData(ExcelDBController.GetData(m_ShieldLabel).WeaponModel);
                if (string.IsNullOrEmpty(pWeaponModelDB.FileName) == false)
                {
                    string file_name = pWeaponModelDB.FileName;
                    string sPrefabPath = GlobalParam.I.GetEditorPath_WeapobModelPrefab(pWeaponModelDB.WeaponModelLabel);
                    shield_prefab = GlobalParam.I.poolRes.Load2Data<Object>(sPrefabPath, "weapon3d", file_name);
                }
            }
        }

        //生成
        _CreateWeaponObject(idle_type, weapon_prefab, shield_prefab, weapon2_prefab, arrow_prefab);
    }

    /// <summary>
    /// シールド、武器のマップモデルを複数生成
    /// </summary>
    void _CreateWeaponObject(eEquipIdle idle_type, Object main_prefab, Object sub_prefab, Object main2_prefab, Object arrow_prefab)
    {
        // Attach layout depends on the idle stance: the slot is the array index and the attach
        // point is the bone it is parented to. Only BOW and CROSS_BOW create an arrow.
        if (idle_type == eEquipIdle.BOW)
        {
            // For a bow, the main weapon goes on the left arrow point, and the second main model
            // and the arrow share the right one.
            _CreateWeaponObject(Chara3D_ObjectType.Main, main_prefab, Chara3D_AttachPoint.attach_L_Arrow);
            _CreateWeaponObject(Chara3D_ObjectType.Main2, main2_prefab, Chara3D_AttachPoint.attach_R_Arrow);
            _CreateWeaponObject(Chara3D_ObjectType.Sub, sub_prefab, Chara3D_AttachPoint.attach_R);
            _CreateWeaponObject(Chara3D_ObjectType.Arrow, arrow_prefab, Chara3D_AttachPoint.attach_R_Arrow);
        }
        else if (idle_type == eEquipIdle.CROSS_BOW)
        {
            // The crossbow mirrors the bow: main in the right hand, the arrow on the left arrow
            // point.
            _CreateWeaponObject(Chara3D_ObjectType.Main, main_prefab, Chara3D_AttachPoint.attach_R);
            _CreateWeaponObject(Chara3D_ObjectType.Main2, main2_prefab, Chara3D_AttachPoint.attach_L);
            _CreateWeaponObject(Chara3D_ObjectType.Sub, sub_prefab, Chara3D_AttachPoint.attach_L);
            _CreateWeaponObject(Chara3D_ObjectType.Arrow, arrow_prefab, Chara3D_AttachPoint.attach_L_Arrow);
        }
        else if(idle_type == eEquipIdle.DOUBLE)
        {
            // The dual-wield stance moves the sub slot to a separate left attach point.
            _CreateWeaponObject(Chara3D_ObjectType.Main, main_prefab, Chara3D_AttachPoint.attach_R);
            _CreateWeaponObject(Chara3D_ObjectType.Main2, main2_prefab, Chara3D_AttachPoint.attach_L);
            _CreateWeaponObject(Chara3D_ObjectType.Sub, sub_prefab, Chara3D_AttachPoint.attach_L_Double);
        }
        else
        {
            // Any other stance uses right hand for main, and left hand for both the second main
            // model and the sub slot.
            _CreateWeaponObject(Chara3D_ObjectType.Main, main_prefab, Chara3D_AttachPoint.attach_R);
            _CreateWeaponObject(Chara3D_ObjectType.Main2, main2_prefab, Chara3D_AttachPoint.attach_L);
            _CreateWeaponObject(Chara3D_ObjectType.Sub, sub_prefab, Chara3D_AttachPoint.attach_L);
        }
    }

    /// <summary>
    /// シールド、武器のマップモデルを生成
    /// </summary>
    void _CreateWeaponObject(Chara3D_ObjectType id, Object create_prefab, Chara3D_AttachPoint attach_point)
    {
        //アタッチポイントが無い時は生成しない
        if(m_3DModelCon.attachPoint[(int)attach_point] == null)
        {
            return;
        }

        //同じ武器は生成しない
        if (m_WeaponController[(int)id] != null)
        {
            // The prefab is compared by reference; the same prefab on an existing controller
            // returns early and keeps the current instance.
            if (m_WeaponObject[(int)id] == create_prefab)
            {
                return;
            }
        }

        //指定されたプレハブがあれば生成
        if (create_prefab != null)
        {
            //生成済みなら削除
            if (m_WeaponController[(int)id] != null)
            {
                // The old instance is destroyed before the new one takes the slot, so there is
                // never more than one per slot.
                m_WeaponController[(int)id].Destroy();
            }

            //作成
            GameObject pObj = (GameObject)RLib.Instantiate(create_prefab, m_3DModelCon.attachPoint[(int)attach_point].transform, false);
            // The prefab must carry a MapCharaWeaponModelController on its root; Initialize runs
            // immediately after instantiation.
            m_WeaponController[(int)id] = pObj.GetComponent<MapCharaWeaponModelController>();
            m_WeaponController[(int)id].Initialize();

            //矢は最初は非表示
            if (id == Chara3D_ObjectType.Arrow)
            {
                // Arrows start hidden.
                RLib.SetSelfActive(m_WeaponController[(int)id].gameObject, false);
            }
        }
        
        //生成した武器を記憶しておく
        m_WeaponObject[(int)id] = create_prefab;
    }

    /// <summary>
    /// 任意の武器位置を返す
    /// </summary>
    public GameObject GetAttachPointObject(Chara3D_AttachPoint point)
    {
        // No null guard: a model must exist, and the point can be null when the model lacks that
        // bone.
        return m_3DModelCon.attachPoint[(int)point];
    }

    /// <summary>
    /// アニメーターの引数設定
    /// </summary>
    public void PlayAnimator(Chara3D_AnimationParam param)
    {
        // Without an animator the call has no effect.
        if (m_3DModelCon.animator != null)
        {
            //Transition切り替えのみの場合は残ってるトリガーをリセットしない
            if (param.AnimName != eAnimatorTrigger.TriggerAnimChange)
            {
                //トリガーリセットは、各アニメーションの最後に取得した値を使用(毎フレーム取りに行くと処理負荷重くなる為)
                for (eAnimatorTrigger i = eAnimatorTrigger.NONE; (int)i < 15; ++i)
                {
                    if (i != eAnimatorTrigger.NONE)
                    {
                        // For a trigger parameter, GetBool reports whether it is still set. Only
                        // triggers still set are reset, skipping index 0 (NONE), so the new
                        // trigger cannot compete with one left over.
                        if (m_3DModelCon.animator.GetBool(m_AnimatorTriggerString[(int)i]) == true)
                        {
                            m_3DModelCon.animator.ResetTrigger(m_AnimatorTriggerString[(int)i]);
                        }
                    }
                }
            }

            // Every parameter is written on each call, including ones the chosen transition may
            // not read, so the Animator always holds the full current parameter set.
            m_3DModelCon.animator.SetInteger("AttackType", (int)param.AttackType);
            m_3DModelCon.animator.SetInteger("IdleType", (int)param.IdleType);
            m_3DModelCon.animator.SetInteger("EventType", param.EventType);
            m_3DModelCon.animator.SetBool("isDying", param.isDying);
            m_3DModelCon.animator.SetBool("isDown", param.isDown);
            m_3DModelCon.animator.SetBool("isGuard", param.isGuard);
            m_3DModelCon.animator.SetFloat("BowRotation", param.AttackRotation);
            m_3DModelCon.animator.SetFloat("RunSpeed", param.RunSpeed);
            // Playback speed applies to the whole animator, not just the state being entered.
            m_3DModelCon.animator.speed = param.AnimatorSpeed;
            //Transition切り替えのみの場合は、トリガーを立てない
            if (param.AnimName != eAnimatorTrigger.TriggerAnimChange)
            {
                // Trigger names come from the table built in Awake, indexed by the enum value.
                m_3DModelCon.animator.SetTrigger(m_AnimatorTriggerString[(int)param.AnimName]);
            }
            // TriggerAnimChange is always set last, together with the named trigger, or alone when
            // only a transition switch was requested.
            m_3DModelCon.animator.SetTrigger("TriggerAnimChange");
        }
    }
    /// <summary>
    /// アニメーターのTriggerAnimChangeを設定し、強制的にアニメを変更する
    /// </summary>
    public void SetTriggerAnimChange()
    {
        // Storing TriggerAnimChange as the current type means the next SetAnimation with any other
        // name counts as different and plays.
        m_AnimationType = eAnimatorTrigger.TriggerAnimChange;
        if (m_3DModelCon.animator != null)
        {
            m_3DModelCon.animator.SetTrigger("TriggerAnimChange");
        }
    }

    /// <summary>
    /// ガード切り替え
    /// </summary>
    public void SetIsGuard(bool isGuard)
    {
        // Writes straight to the animator without changing m_AnimationType.
        if (m_3DModelCon.animator != null)
        {
            m_3DModelCon.animator.SetBool("isGuard", isGuard);
        }
    }

    /// <summary>
    ///  Animatorのbool値を任意に設定
    /// </summary>
    /// <param name="boolName">bool名</param>
    /// <param name="flg">True:False</param>
    public void SetAnimatorBool(string boolName, bool flg)
    {
        // Without an animator the value is dropped.
        if (m_3DModelCon.animator != null)
        {
            m_3DModelCon.animator.SetBool(boolName, flg);
        }
    }

    /// <summary>
    ///  Animatorのbool値を任意に取得
    /// </summary>
    /// <param name="boolName">bool名</param>
    /// <return>True:False</return>
    public bool GetAnimatorBool(string boolName)
    {
        if (m_3DModelCon.animator != null)
        {
            // Reports false when there is no animator, which is the same answer as an unset
            // parameter.
            return m_3DModelCon.animator.GetBool(boolName);
        }
        return false;
    }



    /// <summary>
    /// キャラコントローラー以下のRendererを操作
    /// </summary>
    /// <param name="flag"></param>
    public void SetRendererEnable(bool flag)
    {
        // Body renderers are switched only when a model exists; weapon renderers are switched in
        // SetEquipRendererEnable.
        if (m_3DModelCon == null)
        {
            return;
        }

        // Disabling renderers hides the model without deactivating the GameObject, so its animator
        // and events keep running.
        for (int i = 0; i < m_3DModelCon.dispRendererList.Count; i++)
        {
            m_3DModelCon.dispRendererList[i].enabled = flag;
        }

        SetEquipRendererEnable(flag);
    }

    //武器のレンダラー表示フラグ
    public void SetEquipRendererEnable(bool flag)
    {
        for (int i = 0; i < m_WeaponController.Length; i++)
        {
            if (m_WeaponController[i] != null)
            {
                m_WeaponController[i].SetRendererEnable(flag);
            }
        }

        // The flag also gates weapon trails in the trail-on and trail-off events.
        m_WeaponViewFlag = flag;
    }
    //武器のレンダラー表示フラグ
    public bool GetEquipRendererEnable()
    {
        // Reports the last value set, not the current state of the renderers.
        return m_WeaponViewFlag;
    }

    /// <summary>
    /// 盾の表示に
    /// </summary>
    public void SetDispShield(bool flag)
    {
        //盾のレンダラのみ変更
        if (m_WeaponController[1] != null)
        {
            // Touches only slot 1 of the weapon array and leaves m_WeaponViewFlag unchanged.
            m_WeaponController[1].SetRendererEnable(flag);
        }
    }

    /// <summary>
    /// 攻撃エフェクト
    /// </summary>
    public void SetAttackEffect(EffectLabel effect_label)
    {
        // A label other than NONE makes the next trail-on event play this effect instead of weapon
        // trails, and makes trail-off ignore the weapons.
        m_AttackEffect = effect_label;
    }
    #endregion

    /// <summary>
    /// エフェクトのイベントコールバック設定
    /// </summary>
    /// <param name="event_delegate"></param>
    public void SetEffectEventDelegate(System.Action<int> event_delegate)
    {
        // Both branches store the argument, so passing null clears any previous handler. The model
        // must exist.
        if (event_delegate != null)
        {
            m_3DModelCon.effect_event_delegate = event_delegate;
        }
        else
        {
            m_3DModelCon.effect_event_delegate = null;
        }
    }

    /// <summary>
    /// メイン、サブ、メイン
    /// </summary>
    /// <param name="o_type"></param>
    public MapCharaWeaponModelController GetWeaponController(Chara3D_ObjectType o_type)
    {
        // Index by object type; the result is null when that slot is empty.
        return m_WeaponController[(int)o_type];
    }

    /// <summary>
    /// マップに出ているモデルの色変更
    /// ダメージを受けた時等
    /// </summary>
    public void ChangeTexture(int no)
    {
        if (m_3DModelCon != null)
        {
            // Also registered as the model's change_texture_event_delegate in Initialize, so
            // animation events and direct calls use this same path.
            m_3DModelCon.ChangeTexture(no);
        }
    }
}
