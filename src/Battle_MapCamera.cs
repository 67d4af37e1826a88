/*
 * Drives the battle map's camera rig: a pivot object that the view centres on, a rotation object
 * that orbits that pivot, a 3D camera and a UI camera that share one zoom value. Awake snapshots
 * the rig as reset defaults, and Initialize reads the map bounds and the collider layer once the
 * battle map exists. MapUpdate has to run every frame. It advances the device offset, the shake,
 * the pivot's follow target and the eased rotation, zoom, pitch and auto-zoom, in that order. The
 * pad and stick methods only start those eased animations, and Save/Load copy the rig state to and
 * from the cameraData record held by GlobalParam.
 */
using UnityEngine;
using System;
using lorriMex;
using System.Collections.Generic;

///<summary>
/// マップカメラコントローラー
/// マップ部分はよく変更しそうなので分離
/// 他にセットする可能性がある部分は他で
///</summary>
public class Battle_MapCamera : MonoBehaviour
{
    /// <summary>
    /// Pivot whose world position the view centres on; follow, SetPos, SetMoveMap and auto-zoom all
    /// move this object, and AddRotate orbits the rotation object around its position.
    /// </summary>
    [SerializeField]
    private GameObject m_MapCameraPos;
    /// <summary>
    /// Orbiting object; its local Euler Y is the map heading read by GetMapDirect, and its local
    /// Euler X is the pitch changed by the top-down toggle.
    /// </summary>
    [SerializeField]
    private GameObject m_MapCameraRot;
    /// <summary>
    /// Its localPosition is an offset that MapUpdate drives, either from the device correction or
    /// from the shake; zoom is written to orthographicSize or fieldOfView depending on projection.
    /// </summary>
    [SerializeField]
    private Camera m_Map3DCamera;
    /// <summary>
    /// Receives the same zoom value as the 3D camera in SetZoom, so the overlay matches the map.
    /// </summary>
    [SerializeField]
    private lorriMex.URPCameraOrverrideController m_MapUICamera;



    //                                     固定カメラ位置用変数

    private GameObject m_TargetObejct = null;
    /// <summary>
    /// Point follow target; Vector3.zero means no point target, and m_TargetObejct takes precedence
    /// whenever it is set (see isMove and MapUpdate).
    /// </summary>
    private Vector3 m_TargetPos = Vector3.zero;

    /// <summary>
    /// Built in Initialize from the "MapCollider" layer and used only by the sphere cast in
    /// SetMoveMap; while it is 0 the cast can hit nothing.
    /// </summary>
    private int m_LayerMask = 0;
    /// <summary>
    /// Distance below which following stops; it is also isMove's default threshold.
    /// </summary>
    private float m_DistanceMin = 0.1f; // 最低距離
    /// <summary>
    /// World-space clamp for SetMoveMap, filled from corner cells in Initialize; until then all
    /// four are 0 and every move clamps to x = 0, z = 0.
    /// </summary>
    private float m_MapCameraXMin = 0;
    private float m_MapCameraXMax = 0;
    private float m_MapCameraZMin = 0;
    private float m_MapCameraZMax = 0;

    //ズーム用変数
    private lorriMex.EasingLerpFloat m_EasingLerpZoom = new EasingLerpFloat();
    /// <summary>
    /// True while an eased zoom runs; it blocks input zoom, the top-down toggle and the auto-zoom
    /// step in MapUpdate.
    /// </summary>
    private bool m_ZoomFlag = false;
    /// <summary>
    /// Cooldown after an eased zoom starts; it only counts down inside CameraInputZoom, after the
    /// animation has finished.
    /// </summary>
    private float m_ZoomWait = 0.0f;

    //上下ピッチ用変数
    private lorriMex.EasingLerpVector3 m_EasingLerpTopDown = new EasingLerpVector3();
    /// <summary>
    /// True while the eased pitch/yaw change runs; rotation, zoom and top-down input are all
    /// refused meanwhile.
    /// </summary>
    private bool m_TopDownFlag = false;
    /// <summary>
    /// Cooldown after a top-down change, counted down only inside CameraInputTopDown.
    /// </summary>
    private float m_TopDownWait = 0.0f;

    //上下ピッチ用変数
    private int m_TopDownDirect = 0;

    // ズーム自動変更用変数
    private bool m_AutoZoomFlag = false;
    /// <summary>
    /// World points that auto-zoom must keep on screen; cleared once all of them fit and the pivot
    /// has settled on their centre.
    /// </summary>
    private List<Vector3> m_AutoZoomTargetList = new List<Vector3>(32);
    /// <summary>
    /// Viewport bounds in 0..1 units: a target counts as off screen when x ≤ 0.1 or x ≥ 0.9, or
    /// when y ≤ 0.05 or y ≥ 0.9.
    /// </summary>
    private float m_PositionInScreenMarginX = 0.1f;
    private float m_PositionInScreenMarginY = 0.05f;
    private float m_PositionInScreenMarginW = 0.9f;
    private float m_PositionInScreenMarginH = 0.9f;

    //自動回転用変数
    private bool m_RotationFlag = false;
    /// <summary>
    /// Eases the absolute yaw from the start to the target angle; MapUpdate feeds each value to
    /// SetRotateY.
    /// </summary>
    private lorriMex.EasingLerpFloat m_EasingLerpRot = new EasingLerpFloat();
    /// <summary>
    /// Invoked once when the eased rotation finishes, then cleared.
    /// </summary>
    private Action m_RotationEndCallback = null;

    /// <summary>
    /// When enabled, MapUpdate adds m_AutoRotationY degrees of yaw per call; the amount is not
    /// scaled by frame time.
    /// </summary>
    private bool m_AutoRotationEnable = false;
    private float m_AutoRotationY = 0;

    // 画面揺れようの変数
    private Vector2 m_QuakeParamX = Vector2.zero;
    /// <summary>
    /// Random offset ranges for the shake: x holds the minimum and y the maximum.
    /// </summary>
    private Vector2 m_QuakeParamY = Vector2.zero;

    private float m_QuakeX = 0;
    private float m_QuakeY = 0;
    /// <summary>
    /// Remaining shake time, counted down by frame time; the shake runs while it is above 0.
    /// </summary>
    private float m_QuakeTime = 0;
    /// <summary>
    /// Full shake duration, kept so elapsed time can be computed for the decay.
    /// </summary>
    private float m_QuakeTimeMax = 0;
    /// <summary>
    /// Elapsed time after which the offset starts to shrink; it equals life_time × attenuation.
    /// </summary>
    private float m_QuakeAttenuationStart = 0;
    private float m_QuakeAttenuationParam = 0;
    /// <summary>
    /// Time until a new random offset is picked; it is reloaded from m_QuakeSetTiming.
    /// </summary>
    private float m_QuakeWait = 0;
    private float m_QuakeSetTiming = 0;
    /// <summary>
    /// Lerp speed factor toward the shaken position; SetQuake replaces values ≤ 0 with 9999.
    /// </summary>
    private float m_QuakeCameraSpeed = 0;
    private float m_QuakeAttenuation = 0;
    /// <summary>
    /// Camera local position saved when a shake starts; Vector3.one marks "nothing saved", which is
    /// why Awake, Initialize and the end of a shake reset it to that value.
    /// </summary>
    private Vector3 m_QuakePosition = Vector3.one;

    // 実機向けマップ用3Dの位置関連
    private Vector3 m_BaseMap3DPos = Vector3.zero;
    /// <summary>
    /// Reference pixel length for one world unit across the screen; the correction offset is scaled
    /// by this divided by the measured length.
    /// </summary>
    private readonly float m_Map3DPosDistanceBase = 78.6f; //---底辺、つまり基準となる距離
    /// <summary>
    /// Unscaled local offset applied to the 3D camera while the correction is active.
    /// </summary>
    private readonly Vector3 m_Map3DPosCameraPos = new Vector3(3, -0.5f, 0);

    // コントローラーの入力値ジャッジ
    private float m_InputCheckParam = 0.4f;
    /// <summary>
    /// Rig defaults captured in Awake and restored by ResetRotate.
    /// </summary>
    public SaveDataCamera m_InitialzeData = new SaveDataCamera();
    /// <summary>
    /// Runs Initialize on the snapshot first, then overwrites its fields with the rig's starting
    /// transforms, zoom and pitch toggle state, so ResetRotate can return to this exact state.
    /// </summary>
    void Awake()
    {
        m_InitialzeData.Initialize();
        m_InitialzeData.posX = m_MapCameraPos.transform.position.x;
        m_InitialzeData.posY = m_MapCameraPos.transform.position.y;
        m_InitialzeData.posZ = m_MapCameraPos.transform.position.z;

        m_InitialzeData.rotPosX = m_MapCameraRot.transform.localPosition.x;
        m_InitialzeData.rotPosY = m_MapCameraRot.transform.localPosition.y;
        m_InitialzeData.rotPosZ = m_MapCameraRot.transform.localPosition.z;
        m_InitialzeData.rotAngleX = m_MapCameraRot.transform.localEulerAngles.x;
        m_InitialzeData.rotAngleY = m_MapCameraRot.transform.localEulerAngles.y;
        m_InitialzeData.rotAngleZ = m_MapCameraRot.transform.localEulerAngles.z;

        m_InitialzeData.zoom = GetZoom();
        m_InitialzeData.topDownDirect = m_TopDownDirect;

        m_QuakePosition = Vector3.one;
    }
    /// <summary>
    /// Must run after the battle map exists. X bounds come from cells (0,0) and (w-1,0); Z bounds
    /// come from (w-1,0) and (w-1,h-1). This assumes world x grows with cell x and world z grows
    /// with cell y. Example: on a 10×8 map the cells used are (0,0), (9,0) and (9,7).
    /// </summary>
    public void Initialize()
    {
        m_QuakePosition = Vector3.one;
        Vector2Int size = Scene_Battle_Behaviour.R.battle.GetMapSize();
        Vector3 leftTop = Scene_Battle_Behaviour.R.battle.GetMapPosition(0, 0);
        Vector3 rightTop = Scene_Battle_Behaviour.R.battle.GetMapPosition(size.x - 1, 0);
        Vector3 rightBottom = Scene_Battle_Behaviour.R.battle.GetMapPosition(size.x - 1, size.y - 1);
        m_MapCameraXMin = leftTop.x;
        m_MapCameraXMax = rightTop.x;
        m_MapCameraZMin = rightTop.z;
        m_MapCameraZMax = rightBottom.z;
        // If the layer does not exist, NameToLayer returns -1; C# masks the shift count, so the
        // mask becomes bit 31 only.
        m_LayerMask = 1 << LayerMask.NameToLayer("MapCollider");

        // Puts the pivot, the orbit, the zoom and the pitch toggle back to the Awake snapshot and
        // cancels any rotation or top-down animation.
        ResetRotate();
        m_ZoomFlag = false;

        m_EasingLerpZoom.Initialize();
    }
    /// <summary>
    /// Only disables the 3D camera; the UI camera and all animation state are left as they are.
    /// </summary>
    public void Remove()
    {
        GetMap3DCamera().enabled = false;
    }

    // カメラゲッター＆セッター＆アニメーション
    public Camera GetMap3DCamera()
    {
        if (m_Map3DCamera == null) return null;
        return m_Map3DCamera;
    }
    public Camera GetMapUICamera()
    {
        // The UI camera is fetched through the override controller on each call rather than
        // cached.
        if (m_MapUICamera == null) return null;
        return m_MapUICamera.GetCamera();
    }
    // 各ズーム値のゲッター
    public float GetZoom()
    {
        // Returns orthographicSize for an orthographic camera and field of view otherwise, so the
        // units depend on projection; returns 0 when no camera is assigned.
        if (m_Map3DCamera == null) return 0;
        Camera cam = GetMap3DCamera();
        if (cam.orthographic)
        {
            return cam.orthographicSize;
        }
        else
        {
            return cam.fieldOfView;
        }
    }
    public float GetZoom(eCameraZoom zoom_type)
    {
        // The three preset levels come from the map data row for the current map: Z1, Z2 and Z3
        // read indices 0, 1 and 2, and any other value gives 0.
        MapData data = ExcelDBController.GetData(GlobalParam.I.s.MapC);
        if (zoom_type == eCameraZoom.Z1) return data.ZoomSize[0];
        if (zoom_type == eCameraZoom.Z2) return data.ZoomSize[1];
        if (zoom_type == eCameraZoom.Z3) return data.ZoomSize[2];
        return 0;
    }
    // 各ズーム値のセッター
    public void SetZoom(float zoom_param)
    {
        // Writes one value to both cameras; each camera picks orthographicSize or fieldOfView by
        // its own projection.
        if (m_Map3DCamera == null) return;
        Camera cam = GetMap3DCamera();
        if (cam.orthographic)
        {
            cam.orthographicSize = zoom_param;
        }
        else
        {
            cam.fieldOfView = zoom_param;
        }

        Camera cam_ui = GetMapUICamera();
        if (cam_ui.orthographic)
        {
            cam_ui.orthographicSize = zoom_param;
        }
        else
        {
            cam_ui.fieldOfView = zoom_param;
        }
    }
    public void SetZoom(eCameraZoom zoom_type)
    {
        if (m_Map3DCamera == null) return;
        float zoom = GetZoom(zoom_type);
        SetZoom(zoom);
    }
    /// <summary>
    /// Moves the pivot immediately but keeps the follow target, so MapUpdate can pull the pivot
    /// back; returns false when no pivot is assigned.
    /// </summary>
    public bool SetPosition(Vector3 pos)
    {
        if (m_MapCameraPos != null)
        {
            m_MapCameraPos.transform.position = pos;
            return true;
        }
        return false;
    }
    public Vector3 GetPosition()
    {
        if (m_MapCameraPos != null)
        {
            return m_MapCameraPos.transform.position;
        }
        return Vector3.zero;
    }
    /// <summary>
    /// Shifts the pivot at once within the rotation object's right/up plane, scaled by
    /// fixedDeltaTime and multipl; it bypasses the follow target and the map clamp.
    /// </summary>
    public void SetMove(float move_x, float move_y, float multipl)
    {
        var forward = m_MapCameraRot.transform.right * move_x;// forward - 前 back - 後ろ
        var beside = m_MapCameraRot.transform.up * move_y;// up - 上 down - 下
        var move = forward + beside;
        m_MapCameraPos.transform.localPosition += move * (Time.fixedDeltaTime * multipl); // 移動
    }
    /// <summary>
    /// Moves the follow point rather than the pivot, and MapUpdate then eases the pivot toward it.
    /// When no point is set it starts from the pivot's current position.
    /// </summary>
    public void SetMoveMap(float move_x, float move_y, float multipl)
    {

        //設定した値を入力
        if (m_TargetPos == Vector3.zero)
        {
            m_TargetPos = m_MapCameraPos.transform.position;
        }
        Vector3 v = m_TargetPos;

        // カメラに合わせた動きを算出
        Vector3 move = Vector3.zero;
        // With m_TopDownDirect 0 the input is turned 45° onto the map axes: move_x = 1 gives (0.5,
        // 0, 0.5), and move_y = 1 gives (-0.5, 0, 0.5). With the toggle at 1 the input maps
        // straight to x and z.
        if (m_TopDownDirect == 0)
        {
            move.x += move_x * 0.5f + (-move_y) * 0.5f;
            move.z += move_x * 0.5f + (move_y) * 0.5f;
        }
        else
        {
            move.x += move_x;
            move.z += move_y;
        }
        // 移動値を設定
        Vector3 next = v + move * (Time.fixedDeltaTime * multipl);


        // 高さが変わる前提地形の位置を算出
        RaycastHit hit;
        // The downward sphere cast starts 100 units up at the old target's XZ, not the new one, so
        // next takes the ground height of the spot being left; if nothing is hit, next keeps the
        // old height.
        v.y = 100;
        if (Physics.SphereCast(v, DF.CAMERA_RAY_RADIUS, Vector3.down, out hit, 9999f, m_LayerMask))
        {
            next.y = hit.point.y;
        }
        // 一定距離に来たら止める
        if (next.x < m_MapCameraXMin) next.x = m_MapCameraXMin;
        if (next.x > m_MapCameraXMax) next.x = m_MapCameraXMax;
        if (next.z < m_MapCameraZMin) next.z = m_MapCameraZMin;
        if (next.z > m_MapCameraZMax) next.z = m_MapCameraZMax;


        // Only the point is replaced; a follow object that is already set keeps precedence in
        // MapUpdate.
        m_TargetPos = next;

    }

    // カメラが動き終わっているかチェック
    public bool isMove(float distance_min = 0)
    {
        // True while the pivot is at least distance_min from the active target (the object if one
        // is set, otherwise the point). Passing 0 selects the 0.1 default. With no target it
        // returns false.
        Vector3 target = m_TargetPos;
        if (m_TargetObejct != null)
        {
            target = m_TargetObejct.transform.position;
        }
        if (distance_min == 0) distance_min = m_DistanceMin; //---未指定時
        if ((target != Vector3.zero) &&
            (Vector3.Distance(m_MapCameraPos.transform.position, target) >= distance_min))
        {
            return true;
        }
        return false;
    }
    public bool isRotation()
    {
        return m_RotationFlag;
    }
    /// <summary>
    /// Both the manual eased zoom and the auto-zoom count as zooming.
    /// </summary>
    public bool isZoom()
    {
        if (m_ZoomFlag == true) return true;
        if (m_AutoZoomFlag == true) return true;
        return false;
    }

    // カメラ角度のゲッター＆セッター＆アニメーション
    public Vector3 GetRotateAngles()
    {
        return m_MapCameraRot.transform.localEulerAngles;
    }
    /// <summary>
    /// Yaws around world up through the pivot, then pitches around the object's already-yawed right
    /// axis. If the object's up vector has turned 90° or more from before, the saved local angles
    /// and position are restored, so the camera cannot roll over the top.
    /// </summary>
    public void AddRotate(float addAngleX, float addAngleY)
    {
        if (addAngleX == 0 && addAngleY == 0) return;
        var target = m_MapCameraPos.transform.position;
        var rotateObj = m_MapCameraRot.transform;

        var prevAngleX = rotateObj.up;
        var prevAngleY = rotateObj.localEulerAngles;
        var prevPos = rotateObj.position;

        // Y軸周りに回転
        rotateObj.RotateAround(target, Vector3.up, addAngleY);
        // X軸周りに回転
        rotateObj.RotateAround(target, rotateObj.right, addAngleX);

        //上に回りきれてたら戻しておく
        if (Vector3.Angle(prevAngleX, rotateObj.up) >= 90)
        {
            rotateObj.localEulerAngles = prevAngleY;
            rotateObj.position = prevPos;
        }
    }
    /// <summary>
    /// Clears both animation flags and their easers before restoring the transforms, so MapUpdate
    /// will not overwrite the reset in the next frame.
    /// </summary>
    public void ResetRotate()
    {
        m_TopDownFlag = false;
        m_RotationFlag = false;
        m_EasingLerpRot.Initialize();
        m_EasingLerpTopDown.Initialize();
        //初期化
        m_MapCameraPos.transform.position =
            new Vector3(m_InitialzeData.posX, m_InitialzeData.posY, m_InitialzeData.posZ);

        m_MapCameraRot.transform.localPosition =
            new Vector3(m_InitialzeData.rotPosX, m_InitialzeData.rotPosY, m_InitialzeData.rotPosZ);
        m_MapCameraRot.transform.localEulerAngles =
            new Vector3(m_InitialzeData.rotAngleX, m_InitialzeData.rotAngleY, m_InitialzeData.rotAngleZ);

        // Goes through SetZoom, so the UI camera is reset as well.
        SetZoom(m_InitialzeData.zoom);
        m_TopDownDirect = m_InitialzeData.topDownDirect;
    }
    public void SetRotateX(float setAngleX)
    {
        SetRotate(setAngleX, m_MapCameraRot.transform.localEulerAngles.y);
    }
    public void SetRotateY(float setAngleY)
    {
        SetRotate(m_MapCameraRot.transform.localEulerAngles.x, setAngleY);
    }
    /// <summary>
    /// Applies the negated current angles and then the requested ones, both through AddRotate, so
    /// the position stays on the orbit around the pivot. A step that the 90° guard rejects leaves
    /// the angles unchanged.
    /// </summary>
    public void SetRotate(float setAngleX, float setAngleY)
    {
        var currentX = m_MapCameraRot.transform.localEulerAngles.x;
        var currentY = m_MapCameraRot.transform.localEulerAngles.y;
        AddRotate(-currentX, -currentY);
        AddRotate(setAngleX, setAngleY);
    }

    // カメラ角度、距離などを保存
    public void SaveCameraData()
    {
        // Runs Initialize on the record first, then stores the same fields as the Awake snapshot
        // so LoadCameraData can mirror it.
        GlobalParam.I.s.cameraData.Initialize();

        GlobalParam.I.s.cameraData.posX = m_MapCameraPos.transform.position.x;
        GlobalParam.I.s.cameraData.posY = m_MapCameraPos.transform.position.y;
        GlobalParam.I.s.cameraData.posZ = m_MapCameraPos.transform.position.z;
        GlobalParam.I.s.cameraData.rotPosX = m_MapCameraRot.transform.localPosition.x;
        GlobalParam.I.s.cameraData.rotPosY = m_MapCameraRot.transform.localPosition.y;
        GlobalParam.I.s.cameraData.rotPosZ = m_MapCameraRot.transform.localPosition.z;
        GlobalParam.I.s.cameraData.rotAngleX = m_MapCameraRot.transform.localEulerAngles.x;
        GlobalParam.I.s.cameraData.rotAngleY = m_MapCameraRot.transform.localEulerAngles.y;
        GlobalParam.I.s.cameraData.rotAngleZ = m_MapCameraRot.transform.localEulerAngles.z;
        GlobalParam.I.s.cameraData.zoom = GetZoom();
        GlobalParam.I.s.cameraData.topDownDirect = m_TopDownDirect;
    }
    // カメラ角度、距離などをロード
    public void LoadCameraData()
    {
        //初期化
        m_MapCameraPos.transform.position =
            new Vector3(GlobalParam.I.s.cameraData.posX, GlobalParam.I.s.cameraData.posY, GlobalParam.I.s.cameraData.posZ);

        // Restores the transforms and zoom only; follow targets and running animations are
        // untouched and can move the rig again on the next MapUpdate.
        m_MapCameraRot.transform.localPosition =
            new Vector3(GlobalParam.I.s.cameraData.rotPosX, GlobalParam.I.s.cameraData.rotPosY, GlobalParam.I.s.cameraData.rotPosZ);
        m_MapCameraRot.transform.localEulerAngles =
            new Vector3(GlobalParam.I.s.cameraData.rotAngleX, GlobalParam.I.s.cameraData.rotAngleY, GlobalParam.I.s.cameraData.rotAngleZ);

        SetZoom(GlobalParam.I.s.cameraData.zoom);
        m_TopDownDirect = GlobalParam.I.s.cameraData.topDownDirect;
    }

    // カメラの角度を算出して東西南北のどこを向いているか返す
    public float GetRotate()
    {
        return m_MapCameraRot.transform.localEulerAngles.y;
    }
    public eDirect GetMapDirect()
    {
        // Sorts the yaw into quarters: [30,120) is R, [120,210) is D, [210,300) is L, and anything
        // else (300..360 or 0..30) is U. Example: 95 gives R and 15 gives U; exactly 360 is not
        // above 360, so it also gives U.
        float rot = m_MapCameraRot.transform.localEulerAngles.y;
        for (; rot < 0; rot += 360) ;
        for (; rot > 360; rot -= 360) ;
        if (rot >= 30 && rot < 120) return eDirect.R;
        if (rot >= 120 && rot < 210) return eDirect.D;
        if (rot >= 210 && rot < 300) return eDirect.L;
        return eDirect.U;
    }

    // 揺れをセット
    public void SetQuake(float life_time, float quake_param, bool use_vib)
    {
        // Uses a symmetric range and a new offset every frame (timing 0). The lerp speed of 9999
        // makes it effectively a snap, and attenuation 1 keeps full strength with no decay.
        SetQuake(life_time, -quake_param, quake_param, -quake_param, quake_param, 0, 9999, 1, use_vib);
    }
    /// <summary>
    /// With attenuation below 1 the offset fades linearly after that fraction of the life has
    /// passed. Example: life 1.0 and attenuation 0.4 give full strength for 0.4 s, then fade to
    /// zero over the last 0.6 s.
    /// </summary>
    public void SetQuake(float life_time, float x_min, float x_max, float y_min, float y_max, float set_timing, float camera_speed, float attenuation, bool use_vib)
    {
        m_QuakeParamX.x = x_min;
        m_QuakeParamX.y = x_max;
        m_QuakeParamY.x = y_min;
        m_QuakeParamY.y = y_max;
        m_QuakeX = 0;
        m_QuakeY = 0;
        m_QuakeTime = life_time;
        m_QuakeTimeMax = life_time;
        m_QuakeSetTiming = set_timing;
        m_QuakeCameraSpeed = camera_speed;
        if (m_QuakeCameraSpeed <= 0) m_QuakeCameraSpeed = 9999;
        m_QuakeAttenuation = attenuation;
        m_QuakeAttenuationStart = life_time * m_QuakeAttenuation;
        m_QuakeAttenuationParam = life_time - m_QuakeAttenuationStart;
        m_QuakeWait = 0;

        // Pad vibration for the shake's length starts only when requested, the vibration option
        // reads 0 and a controller is in use.
        if (use_vib == true && StaticParam.GetOption(OptionLabel.OPTION_VIB) == 0 && GamePadTypeManager.IsController == true)
        {
            GameSystem.I.SetVibration(m_QuakeTime);
        }

    }

    // カメラをキャラ座標にセット
    public void SetPos(int cx, int cy)
    {
        // Snaps the pivot to the cell at once and drops both follow targets; nothing happens
        // before the map has loaded, or when the cell's world position is the zero vector.
        if (Scene_Battle_Behaviour.R.battle.MapLoadEnd() == false) return;
        Vector3 pos = Scene_Battle_Behaviour.R.battle.GetMapPosition(cx, cy);
        if (pos == Vector3.zero) return;
        if (m_MapCameraPos != null)
        {
            m_MapCameraPos.transform.position = pos;

            m_TargetObejct = null;
            m_TargetPos = Vector3.zero;
        }
    }

    // カメラのアタッチを制御
    public Vector3 GetAttach()
    {
        // Returns only the point target; an attached object is not reflected here.
        return m_TargetPos;
    }
    public void SetAttach(GameObject target)
    {
        // A null object leaves the point target in place; a non-null one clears it so the object
        // alone is followed.
        if (target != null) m_TargetPos = Vector3.zero;
        m_TargetObejct = target;
    }
    public void SetAttach(Vector3 target)
    {
        // Passing Vector3.zero clears the point but leaves any attached object as the follow
        // target.
        m_TargetPos = target;
        if (target != Vector3.zero) m_TargetObejct = null;
    }
    public void SetAttach(int cx, int cy)
    {
        Vector3 pos = Scene_Battle_Behaviour.R.battle.GetMapPosition(cx, cy);
        if (pos == Vector3.zero) return;

        m_TargetPos = pos;
        m_TargetObejct = null;
    }
    /// <summary>
    /// Follows the midpoint of two cells. Example: (2,0,4) and (6,0,8) give (4,0,6).
    /// </summary>
    public void SetAttach(CharaInfo pChara1, CharaInfo pChara2)
    {
        Vector3 pos1 = Scene_Battle_Behaviour.R.battle.GetMapPosition(pChara1.s.PosX, pChara1.s.PosY);
        Vector3 pos2 = Scene_Battle_Behaviour.R.battle.GetMapPosition(pChara2.s.PosX, pChara2.s.PosY);
        SetAttach((pos1 + pos2) / 2);
    }
    public void SetAttach(CharaInfo pChara)
    {
        GameObject target = pChara.GetMapCharaObject();
        if (target == null) return;
        // Re-attaching the object already being followed is skipped.
        if (m_TargetObejct == target) return;
        SetAttach(target);
    }
    public void SetAttach(MapObjectInfo pObject)
    {
        if (pObject == null || pObject.Model == null) return;
        SetAttach(pObject.Model.gameObject);
    }
    public void ResetAttach()
    {
        m_TargetObejct = null;
        m_TargetPos = Vector3.zero;
    }
    // カメラ自動制御
    public void SetAnimationZoom(float zoom_param, float life_time = 0.5f, float wait_time = 0.05f)
    {
        // The ease starts from the current zoom and uses a Back ease-out curve. wait_time becomes
        // the input cooldown that CameraInputZoom counts down after the animation.
        m_ZoomFlag = true;
        m_EasingLerpZoom.SetParam(GetZoom(), zoom_param, life_time, EasingLerps.EasingLerpsType.Back, EasingLerps.EasingInOutType.EaseOut);
        m_ZoomWait = wait_time;
    }
    public void SetAnimationZoom(eCameraZoom zoom_type, float life_time = 0.5f, float wait_time = 0.05f)
    {
        float zoom = GetZoom(zoom_type);
        SetAnimationZoom(zoom, life_time, wait_time);
    }
    public void SetAnimationAutoZoom(int x, int y)
    {
        // Adds the cell's world position to the list through RLib.AddEx; MapUpdate then recentres
        // and zooms out until every listed point is inside the margins.
        m_AutoZoomFlag = true;
        RLib.AddEx(m_AutoZoomTargetList, Scene_Battle_Behaviour.R.battle.GetMapPosition(x, y));
    }
    public void SetAnimationTopDown(Vector3 start, Vector3 end, float life_time = 0.5f, float wait_time = 0.05f)
    {
        // Eases a whole Euler-angle vector, which MapUpdate applies through SetRotate using its X
        // and Y each frame.
        m_TopDownFlag = true;
        m_EasingLerpTopDown.SetParam(start, end, life_time, EasingLerps.EasingLerpsType.Back, EasingLerps.EasingInOutType.EaseOut);
        m_TopDownWait = wait_time;
    }
    public void SetAutoRotation(bool enable, float speed = 0.5f)
    {
        // speed is degrees added per MapUpdate call.
        m_AutoRotationY = speed;
        m_AutoRotationEnable = enable;
    }
    // 別カメラで移動させているカメラに追従させる
    public void SetMap3DPos(Vector3 target)
    {
        // Vector3.zero turns the camera-offset correction off, and MapUpdate then eases the offset
        // back to zero.
        m_BaseMap3DPos = target;
    }
    /// <summary>
    /// Step order matters. The correction and then the shake write the 3D camera's local offset.
    /// Following the pivot is skipped in any frame that shakes. The rotation, zoom, top-down and
    /// auto-zoom easers run after that. Returns early when no 3D camera is assigned.
    /// </summary>
    public void MapUpdate()
    {
        if (GetMap3DCamera() == null) return;

        // 実機用補正
        #region マップカメラ3Dだけ動かす
        if (m_BaseMap3DPos != Vector3.zero)
        {
            //調整用の距離を学ぶ
            Vector3 base_pos_screen = m_Map3DCamera.WorldToScreenPoint(m_BaseMap3DPos);
            // Measures the screen length of one world unit along the camera's right at the
            // reference point. mul = 78.6 / pixels, so 157.2 px gives 0.5 and an offset of (1.5,
            // -0.25, 0); points that look smaller get a larger offset.
            Vector3 base_pos_screen2 = m_Map3DCamera.WorldToScreenPoint(m_BaseMap3DPos + m_Map3DCamera.transform.right);
            float base_pixel = Vector3.Distance(base_pos_screen, base_pos_screen2);
            if (base_pixel < 0.0f) base_pixel = -base_pixel;


            float mul = m_Map3DPosDistanceBase / base_pixel;
            Vector3 pos = m_Map3DPosCameraPos * mul;

            //位置を動かしてます。
            if (Vector3.Distance(m_Map3DCamera.transform.localPosition, pos) >= 0.001f)
            {
                // Eases toward the scaled offset and stops adjusting once within 0.001.
                m_Map3DCamera.transform.localPosition = Vector3.Lerp(
                    m_Map3DCamera.transform.localPosition, pos, Time.deltaTime * DF.CAMERA_MOVE_SPEED);
            }
        }

        if (m_BaseMap3DPos == Vector3.zero && m_Map3DCamera.transform.localPosition != Vector3.zero)
        {
            // With the correction off, the offset eases back to the origin and snaps there once
            // closer than 0.001.
            m_Map3DCamera.transform.localPosition = Vector3.Lerp(
                   m_Map3DCamera.transform.localPosition, Vector3.zero, Time.deltaTime * DF.CAMERA_MOVE_SPEED);
            if (Vector3.Distance(m_Map3DCamera.transform.localPosition, Vector3.zero) < 0.001f)
            {
                m_Map3DCamera.transform.localPosition = Vector3.zero;
            }
        }
        #endregion

        // Set when the shake runs this frame, so the follow step below does not fight it.
        bool q_move = false;
        #region 揺れ
        if (m_QuakeTime > 0)
        {
            // The rest position is saved only at the first shaken frame, while the Vector3.one
            // marker is in place.
            if (m_QuakePosition == Vector3.one)
            {
                m_QuakePosition = m_Map3DCamera.transform.localPosition;
            }

            if (m_QuakeWait > 0)
            {
                m_QuakeWait -= Time.deltaTime;
            }
            m_QuakeTime -= Time.deltaTime;
            // A new random offset is picked each time the wait runs out; with a timing of 0 this
            // happens every frame.
            if (m_QuakeWait <= 0)
            {
                m_QuakeX = UnityEngine.Random.Range(m_QuakeParamX.x, m_QuakeParamX.y);
                m_QuakeY = UnityEngine.Random.Range(m_QuakeParamY.x, m_QuakeParamY.y);
                m_QuakeWait = m_QuakeSetTiming;
            }
            // Converting to Vector2 drops z, and the implicit conversion back to Vector3 sets z to
            // 0, so during a shake the camera's local z eases toward 0.
            Vector2 q_pos = m_QuakePosition;

            float calc_time = m_QuakeTimeMax - m_QuakeTime;
            if (m_QuakeAttenuation < 1f && calc_time >= m_QuakeAttenuationStart)
            {
                // Example: max 1.0, start 0.4 and elapsed 0.7 give a move of 0.3 over a span of
                // 0.6, so half the offset is applied.
                float calc_time_move = calc_time - m_QuakeAttenuationStart;
                float calc_time_start = m_QuakeTimeMax - m_QuakeAttenuationStart;

                q_pos.x += m_QuakeX * (1f - (calc_time_move / calc_time_start));
                q_pos.y -= m_QuakeY * (1f - (calc_time_move / calc_time_start));
            }
            else
            {
                q_pos.x += m_QuakeX;
                q_pos.y -= m_QuakeY;
            }

            // Vector3.Lerp clamps t to 1, so the default speed of 9999 puts the camera on the
            // offset in the same frame.
            m_Map3DCamera.transform.localPosition = Vector3.Lerp(
                m_Map3DCamera.transform.localPosition, q_pos, Time.deltaTime * m_QuakeCameraSpeed);
            q_move = true;

            if (m_QuakeTime <= 0)
            {
                // Returns the camera to its saved rest position and restores the marker so the
                // next shake captures afresh.
                m_Map3DCamera.transform.localPosition = m_QuakePosition;
                m_QuakePosition = Vector3.one;
            }
        }
        #endregion

        //8/17追加したマップの直接位置指定用
        if (!q_move)
        {
            // An attached object overrides the point. The pivot eases toward the target each frame
            // and stops once within m_DistanceMin.
            Vector3 pos = m_TargetPos;
            if (m_TargetObejct != null)
            {
                pos = m_TargetObejct.transform.position;
            }
            // 指定位置へ徐々に移動
            if ((pos != Vector3.zero) &&
                (Vector3.Distance(m_MapCameraPos.transform.position, pos) >= m_DistanceMin))
            {
                m_MapCameraPos.transform.position = Vector3.Lerp(
                    m_MapCameraPos.transform.position, pos, Time.deltaTime * DF.CAMERA_MOVE_SPEED);
            }
        }

        // 自動回転
        if (m_RotationFlag == true && m_EasingLerpRot.IsSetParam() == true && m_EasingLerpRot.IsAnimation() == true)
        {
            // The value is an absolute yaw. The callback runs after the last value has been
            // applied and is then cleared.
            float value = m_EasingLerpRot.Lerp();
            SetRotateY(value);
            if (m_EasingLerpRot.IsAnimation() == false)
            {
                m_RotationFlag = false;
                if (m_RotationEndCallback != null)
                {
                    m_RotationEndCallback();
                }
                m_RotationEndCallback = null;
            }
        }
        if (m_AutoRotationEnable)
        {
            AddRotate(0, m_AutoRotationY);
        }

        //ズーム
        if (m_ZoomFlag == true)
        {
            // Writes through SetZoom, so both cameras follow the ease; the flag drops when the
            // easer reports it has finished.
            float value = m_EasingLerpZoom.Lerp();
            SetZoom(value);
            if (m_EasingLerpZoom.IsAnimation() == false)
            {
                m_ZoomFlag = false;
            }
        }

        //上下視点変更
        if (m_TopDownFlag == true)
        {
            // Applies X as pitch and Y as yaw through SetRotate each frame.
            Vector3 value = m_EasingLerpTopDown.Lerp();
            SetRotate(value.x, value.y);
            if (m_EasingLerpTopDown.IsAnimation() == false)
            {
                m_TopDownFlag = false;
            }
        }

        //自動ズーム
        if (m_AutoZoomFlag == true && m_ZoomFlag == false)
        {
            // カメラ位置補正
            bool flag_pos_over = CameraMoveToTargetCenter();


            // 画面外補正用
            float cam_dict = 0;
            // Collects how far outside the margins the worst listed point lies, in viewport units.
            // This runs only while no eased zoom is active, and each frame recentres the pivot
            // first.
            for (int i = 0; i < m_AutoZoomTargetList.Count; i++)
            {
                Vector3 target_view_pos = m_Map3DCamera.WorldToViewportPoint(m_AutoZoomTargetList[i]);

                //マージンの左と比較
                if (target_view_pos.x <= m_PositionInScreenMarginX)
                {
                    float d = m_PositionInScreenMarginX - target_view_pos.x;
                    if (cam_dict < d) cam_dict = d;
                }
                //マージンの右と比較
                if (target_view_pos.x >= m_PositionInScreenMarginW)
                {
                    float d = target_view_pos.x - m_PositionInScreenMarginW;
                    if (cam_dict < d) cam_dict = d;
                }

                //マージンの上と比較
                if (target_view_pos.y <= m_PositionInScreenMarginY)
                {
                    float d = m_PositionInScreenMarginY - target_view_pos.y;
                    if (cam_dict < d) cam_dict = d;
                }
                //マージンの下と比較
                if (target_view_pos.y >= m_PositionInScreenMarginH)
                {
                    float d = target_view_pos.y - m_PositionInScreenMarginH;
                    if (cam_dict < d) cam_dict = d;
                }
            }

            if (cam_dict > 0)
            {
                // The zoom step is 10 × the worst overshoot, clamped to 0.25..5 and added each
                // frame. Example: 0.03 gives 0.3 and 0.01 gives 0.25. A larger orthographic size
                // or field of view widens the view.
                float p = cam_dict * 10;
                if (p > 5) p = 5;
                if (p < 0.25f) p = 0.25f;
                SetZoom(GetZoom() + p);
            }
            else if (flag_pos_over == false)
            {
                // Auto-zoom ends only when every point fits and the pivot has reached the centre.
                m_AutoZoomFlag = false;
                m_AutoZoomTargetList.Clear();
            }
        }
    }
    /// <summary>
    /// Clears both follow targets so the follow step does not pull the pivot elsewhere. It averages
    /// the listed points and eases toward them at twice the follow speed, returning true while at
    /// least 0.001 away.
    /// </summary>
    private bool CameraMoveToTargetCenter()
    {
        m_TargetObejct = null;
        m_TargetPos = Vector3.zero;
        Vector3 center = Vector3.zero;
        for (int i = 0; i < m_AutoZoomTargetList.Count; i++)
        {
            center += m_AutoZoomTargetList[i];
        }
        center /= m_AutoZoomTargetList.Count;

        if (Vector3.Distance(m_MapCameraPos.transform.position, center) >= 0.001f)
        {
            m_MapCameraPos.transform.position = Vector3.Lerp(
                m_MapCameraPos.transform.position, center, Time.deltaTime * DF.CAMERA_MOVE_SPEED * 2.0f);
            return true;
        }
        return false;
    }

    // マップ上での角度用の入力チェック関数
    public eDirect CameraMoveDirect()
    {
        // Turns pad directions by the camera heading; option OPTION_CSL_DIRECT = 1 shifts which
        // heading counts as unturned by a quarter. Example: option 0, heading R, pressing U gives
        // R. With several directions held, the first in L, R, U, D order wins; with none held it
        // returns NONE.
        bool L = GameSystem.I.GetPad_Repeat(rPad.L);
        bool R = GameSystem.I.GetPad_Repeat(rPad.R);
        bool U = GameSystem.I.GetPad_Repeat(rPad.U);
        bool D = GameSystem.I.GetPad_Repeat(rPad.D);

        eDirect rot = GetMapDirect();

        // 方向設定のみ
        if ((StaticParam.GetOption(OptionLabel.OPTION_CSL_DIRECT) == 0 && rot == eDirect.U) ||
            (StaticParam.GetOption(OptionLabel.OPTION_CSL_DIRECT) == 1 && rot == eDirect.R))
        {
            if (L) return eDirect.L;
            if (R) return eDirect.R;
            if (U) return eDirect.U;
            if (D) return eDirect.D;
        }
        if ((StaticParam.GetOption(OptionLabel.OPTION_CSL_DIRECT) == 0 && rot == eDirect.R) ||
            (StaticParam.GetOption(OptionLabel.OPTION_CSL_DIRECT) == 1 && rot == eDirect.D))
        {
            if (L) return eDirect.U;
            if (R) return eDirect.D;
            if (U) return eDirect.R;
            if (D) return eDirect.L;
        }
        if ((StaticParam.GetOption(OptionLabel.OPTION_CSL_DIRECT) == 0 && rot == eDirect.D) ||
            (StaticParam.GetOption(OptionLabel.OPTION_CSL_DIRECT) == 1 && rot == eDirect.L))
        {
            if (L) return eDirect.R;
            if (R) return eDirect.L;
            if (U) return eDirect.D;
            if (D) return eDirect.U;
        }
        if ((StaticParam.GetOption(OptionLabel.OPTION_CSL_DIRECT) == 0 && rot == eDirect.L) ||
            (StaticParam.GetOption(OptionLabel.OPTION_CSL_DIRECT) == 1 && rot == eDirect.U))
        {
            if (L) return eDirect.D;
            if (R) return eDirect.U;
            if (U) return eDirect.L;
            if (D) return eDirect.R;
        }

        // 入力されていない
        return eDirect.NONE;
    }
    public Vector2 CameraMoveDirectStick_Vector2()
    {
        // Applies a 0.2 dead zone per axis, then turns the stick by the heading. Example: heading
        // R with input (1,0) gives (0,-1). GetMapDirect always returns one of the four headings,
        // so one branch always applies.
        Vector2 input = GameSystem.I.GetStickL();
        Vector2 v = Vector2.zero;

        if (input == Vector2.zero) return Vector2.zero;
        if (Mathf.Abs(input.x) < 0.2) input.x = 0;
        if (Mathf.Abs(input.y) < 0.2) input.y = 0;
        if (input == Vector2.zero) return Vector2.zero;

        eDirect rot = GetMapDirect();

        // 方向設定のみ
        if (rot == eDirect.U)
        {
            v.x = input.x;
            v.y = input.y;
        }
        if (rot == eDirect.R)
        {
            v.x = input.y;
            v.y = -input.x;
        }
        if (rot == eDirect.D)
        {
            v.x = -input.x;
            v.y = -input.y;
        }
        if (rot == eDirect.L)
        {
            v.x = -input.y;
            v.y = input.x;
        }

        return v;
    }

    // マップで動く入力系
    public bool CameraInputSet()
    {
        // Handles at most one action per call, in priority order: rotation, then zoom, then
        // top-down. Each plays its sound; a zoom result of 1 plays the "out" sound and -1 the "in"
        // sound.
        if (CameraRotation(null) == true)
        {
            SoundManager.I.PlaySE((int)DF.SE_CROT);
            return true;
        }

        int zoom = CameraInputZoom();
        if (zoom != 0)
        {
            if (zoom == 1)
            {
                SoundManager.I.PlaySE((int)DF.SE_CZOOM_OUT);
            }
            if (zoom == -1)
            {
                SoundManager.I.PlaySE((int)DF.SE_CZOOM_IN);
            }
            return true;
        }
        if (CameraInputTopDown() != 0)
        {
            SoundManager.I.PlaySE((int)DF.SE_CROT);
            return true;
        }

        return false;
    }
    /// <summary>
    /// R2 and L2 map to a direction by the rotation option; when both are held, L2 wins because it
    /// is checked last. A turn is 90° over 0.5 s. Refused while a turn or top-down change is
    /// running.
    /// </summary>
    public bool CameraRotation(Action callback)
    {
        if (m_TopDownFlag == true) return false;
        if (m_RotationFlag == true) return false;

        int direct = 0;
        if (GameSystem.I.GetPad_Repeat(eKeyConfig.R2) == true)
        {
            direct = (StaticParam.GetOption(OptionLabel.OPTION_MAP_ROT_DIRECT) == 0) ? -1 : 1;
        }
        if (GameSystem.I.GetPad_Repeat(eKeyConfig.L2) == true)
        {
            direct = (StaticParam.GetOption(OptionLabel.OPTION_MAP_ROT_DIRECT) == 0) ? 1 : -1;
        }
        if (direct != 0)
        {
            float calc_rot = 90;
            return CameraAddRotation(calc_rot, direct, 0.5f, callback);
        }

        return false;
    }
    /// <summary>
    /// Reads the current yaw through Scene_Battle_Behaviour's mapCamera reference and eases between
    /// raw numbers. Example: yaw 30, add 90 and direct -1 give a target of -60, which SetRotateY
    /// passes on unchanged.
    /// </summary>
    public bool CameraAddRotation(float add_rot, int direct, float life_time, Action callback)
    {
        if (m_TopDownFlag == true) return false;
        if (m_RotationFlag == true) return false;
        if (add_rot == 0) return false;

        m_RotationFlag = true;
        float rotation = Scene_Battle_Behaviour.R.mapCamera.GetRotateAngles().y;
        float target_rot = rotation + ((direct == 1) ? add_rot : -add_rot);

        m_EasingLerpRot.SetParam(rotation, target_rot, life_time, EasingLerps.EasingLerpsType.Back, EasingLerps.EasingInOutType.EaseOut);

        m_RotationEndCallback = callback;

        return true;
    }
    /// <summary>
    /// The stick must pass ±0.4 on Y. The code assumes zoom1 ≤ zoom2 ≤ zoom3: down steps to the
    /// next lower preset, up to the next higher. Example with presets 5, 8, 12 and a current zoom
    /// of 10: down goes to 5, while up matches no case and returns 0.
    /// </summary>
    public int CameraInputZoom()
    {
        if (m_TopDownFlag == true) return 0;
        if (m_ZoomFlag == true) return 0;

        if (m_ZoomWait > 0)
        {
            m_ZoomWait -= Time.deltaTime;
            return 0;
        }

        Vector2 input = GameSystem.I.GetStickR();
        if (input.y >= m_InputCheckParam || input.y <= -m_InputCheckParam)
        {
            float zoom = GetZoom();
            MapData mapData = ExcelDBController.GetData(GlobalParam.I.s.MapC);
            float zoom1 = mapData.ZoomSize[0];
            float zoom2 = mapData.ZoomSize[1];
            float zoom3 = mapData.ZoomSize[2];

            //縮小
            if (input.y <= -m_InputCheckParam)
            {
                if (zoom >= zoom3)
                {
                    SetAnimationZoom(zoom2, 0.5f, 0.05f);
                    return -1;
                }
                if (zoom >= zoom2)
                {
                    SetAnimationZoom(zoom1, 0.5f, 0.05f);
                    return -1;
                }
            }
            //拡大
            if (input.y >= m_InputCheckParam)
            {
                if (zoom <= zoom1)
                {
                    SetAnimationZoom(zoom2, 0.5f, 0.05f);
                    return 1;
                }
                if (zoom <= zoom2)
                {
                    SetAnimationZoom(zoom3, 0.5f, 0.05f);
                    return 1;
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// The stick must pass ±0.4 on X. Each use tilts the pitch 10° one way, flipping direction on
    /// alternate uses via m_TopDownDirect, and turns the yaw by 45° × rot. Example: start (30,45,0)
    /// with direct 0 and rot 1 ends at (40,0,0) with direct 1.
    /// </summary>
    public int CameraInputTopDown()
    {
        if (m_TopDownFlag == true) return 0;
        if (m_ZoomFlag == true) return 0;
        if (m_RotationFlag == true) return 0;

        if (m_TopDownWait > 0)
        {
            m_TopDownWait -= Time.deltaTime;
            return 0;
        }

        Vector2 input = GameSystem.I.GetStickR();
        if (input.x >= m_InputCheckParam || input.x <= -m_InputCheckParam)
        {
            int rot = 0;
            if (input.x >= m_InputCheckParam)
            {
                rot = (StaticParam.GetOption(OptionLabel.OPTION_MAP_ROT_DIRECT) == 0) ? 1 : -1;
            }
            if (input.x <= -m_InputCheckParam)
            {
                rot = (StaticParam.GetOption(OptionLabel.OPTION_MAP_ROT_DIRECT) == 0) ? -1 : 1;
            }

            Vector3 start = m_MapCameraRot.transform.localEulerAngles;
            Vector3 end = start;

            if (m_TopDownDirect == 0)
            {
                end.x = start.x + 10;
            }
            if (m_TopDownDirect == 1)
            {
                end.x = start.x - 10;
            }
            end.y = start.y - (45 * rot);

            //top_down_directを逆にする
            m_TopDownDirect = 1 - m_TopDownDirect;
            // The flipped m_TopDownDirect also switches SetMoveMap between the diagonal and the
            // straight input mapping.
            SetAnimationTopDown(start, end, 0.5f, 0.05f);
            return rot;
        }
        return 0;
    }
}
