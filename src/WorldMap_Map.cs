/*
 * Drives the 3D world map view. Initialize binds the map camera to a raw image and fetches a
 * tilt-shift override from the post-processing volume. The Camera setters turn a 0..1 parameter
 * into field of view, pitch and tilt. The cursor is clamped to fixed world bounds, and the camera
 * follows it inside limits that shrink as the global zoom value written by CameraSetZoom rises.
 * Timed cursor and camera moves share one start, end and progress set, where an end of
 * Vector3.zero means idle; the Update methods advance a move or an eased zoom only when called, by
 * Time.deltaTime per call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using lorriMex;

public class WorldMap_Map : MonoBehaviour
{
    [Header("▼ WorldMapCamera 参照")]
    public Camera       camera3D;  
    public RawImage     rawImage3D;
    
    [Header("▼ WorldMapGround 参照")]
    public MeshRenderer ground;
    
    [Header("▼ WorldParam")]
    public float cursolXLeft        = -1315f;
    public float cursolXRight       = +1315f;
    public float cursolYTop         = +640f;
    public float cursolYBottom      = -700f;
    /// <summary>
    /// Half-extents of camera travel at zoom 0; SetCameraPos scales them by (1 - zoom), so at zoom
    /// 1 the camera is pinned to x = y = 0.
    /// </summary>
    public float cameraMovXMax      = 1100f;
    public float cameraMovYMax      = 630f;
    /// <summary>
    /// Pitch range in degrees for CameraSetRotate; 90 leaves the rig unrotated and 80 tips it by
    /// -10 degrees.
    /// </summary>
    public float cameraRotMin       = 80f;
    public float cameraRotMax       = 90f;
    public float cameraZoomMin      = 60f;
    public float cameraZoomMax      = 127.5f;
    
    [Header("▼ WorldCursil 参照")]
    public GameObject cursolObject;
    public GameObject nextEpisode;
    
    [Header("▼ WorldCamera 参照")]
    public GameObject cameraPosObject; 
    public GameObject cameraRotObject;
    public Volume    volume;                                                //URP Volume Component
    /// <summary>
    /// Tilt-shift Area at zoom 1 and zoom 0 respectively, because CameraSetTilt inverts its
    /// parameter.
    /// </summary>
    public float m_TiltMin = 0.0f;
    public float m_TiltMax = 0.3f;
    /// <summary>
    /// Stays null when no volume is assigned or its profile has no TiltShiftVolume; CameraSetTilt
    /// then does nothing.
    /// </summary>
    private TiltShiftVolume m_TiltShiftVolume;

    [Header("▼ WorldMapLabel 参照")]
    public List<WorldMap_Point> pointList   = new List<WorldMap_Point>();
    [Header("▼ WorldMapPathLabel 参照")]
    public List<WorldMap_PointPath> pointPathList = new List<WorldMap_PointPath>();
    
    /// <summary>
    /// Shared by cursor and camera moves, so only one move runs at a time and starting one replaces
    /// the other. Cursor moves hold world positions and camera moves hold local positions;
    /// Vector3.zero in movePositionEnd is the idle state read by isMove and both Update methods.
    /// </summary>
    private Vector3 movePositionStart;
    private Vector3 movePositionEnd;
    private float   moveNowTime;
    /// <summary>
    /// Progress per second, so a value of 2 finishes a move in 0.5 s.
    /// </summary>
    private float   m_MoveFuncTimeScale;

    /// <summary>
    /// Set by SetAnimationZoom and cleared in ZoomUpdate when the easing ends; while set, new zoom
    /// requests are dropped.
    /// </summary>
    private bool    m_ZoomFlag = false;
    private EasingLerpFloat m_EasingLerpZoom = new EasingLerpFloat();

    // =================================================================================== //
    // Map
    // =================================================================================== //
    public void Initialize()
    {
        RLib.SetSelfActive(gameObject, true);

        if (Scene_System_Behaviour.R != null)
        {
            Scene_System_Behaviour.R.SetBGCanvasEnable(true);
        }
        // Material
        for (int m = 0; m < ground.materials.Length; m++)
        {
            ground.materials[m].renderQueue = DF.WORLD_MAP_GROUND_RENDER_QUEUE;
        }
        SingletonMonoBehaviour<GlobalParam>.I.SetRenderTexture(camera3D, rawImage3D);
        StaticParam.SetCameraAntialiasing(camera3D);
        rawImage3D.enabled = true;
        camera3D.enabled   = true;

        // TryGet leaves m_TiltShiftVolume null when the profile has no such override.
        if (volume != null)
        {
            //VolumeProfile型のリストから目的のパラメータを取得し、m_TiltShiftVolumeに格納する
            volume.profile.TryGet(out m_TiltShiftVolume);
        }
    }

    public void Destroy()
    {
        // Only turns off the camera and its image; the GameObject activated in Initialize stays
        // active.
        rawImage3D.enabled = false;
        camera3D.enabled = false;
    }

    public void CameraSetTilt(float set_tilt_par)
    {
        set_tilt_par = Mathf.Clamp(set_tilt_par, 0, 1);
        if (m_TiltShiftVolume != null)
        {
            // Inverted mapping with defaults: par 0 gives 0.3, par 1 gives 0.0 and par 0.5 gives
            // 0.15.
            m_TiltShiftVolume.Area.value = m_TiltMin + (m_TiltMax - m_TiltMin) * (1.0f - set_tilt_par);
        }

    }

    public void CameraSetZoom(float set_zoom_par)
    {
        // The clamped value goes to the global zoom, which SetCameraPos limits and
        // SetAnimationZoom's start value read. With defaults, zoom 0.5 gives FOV 60 + 67.5 * 0.5 =
        // 93.75.
        SingletonMonoBehaviour<GlobalParam>.I.s.worldMapZoom = Mathf.Clamp(set_zoom_par, 0, 1);
        float range     = cameraZoomMax - cameraZoomMin;
        float set_zoom = cameraZoomMin + range * SingletonMonoBehaviour<GlobalParam>.I.s.worldMapZoom;
        camera3D.fieldOfView = set_zoom;
    }

    public void CameraSetRotate(float set_rot_par)
    {
        // Resetting the local pose first makes each call absolute instead of adding to the
        // previous rotation.
        cameraRotObject.transform.localPosition    = Vector3.zero;
        cameraRotObject.transform.localEulerAngles = Vector3.zero;
        
        // Pivot 400 units ahead of the rig; orbiting around it keeps that point in front of the
        // camera.
        Vector3 target_pos = cameraRotObject.transform.position + cameraRotObject.transform.forward * 400f;
        
        set_rot_par     = Mathf.Clamp(set_rot_par, 0, 1);
        float range     = cameraRotMax - cameraRotMin;
        float set_rot   = cameraRotMin + range * set_rot_par;

        // The angle is set_rot - 90, so par 1 (90) leaves the rig unrotated and par 0 (80) pitches
        // it by -10 degrees about its right axis.
        cameraRotObject.transform.RotateAround(target_pos, cameraRotObject.transform.right, set_rot - 90.0f);
    }

    // =================================================================================== //
    // Cursol
    // =================================================================================== //
    public void SetCursolEnable(bool flag)
    {
        RLib.SetSelfActive(cursolObject, flag);
    }

    public void SetCursolPos(Vector3 set_pos)
    {
        // Keeps the cursor's current depth; only x and y come from the caller.
        set_pos.z = cursolObject.transform.position.z;
        
        if (set_pos.x < cursolXLeft  ) { set_pos.x = cursolXLeft;   }
        if (set_pos.x > cursolXRight ) { set_pos.x = cursolXRight;  }
        if (set_pos.y < cursolYBottom) { set_pos.y = cursolYBottom; }
        if (set_pos.y > cursolYTop   ) { set_pos.y = cursolYTop;    }

        cursolObject.transform.position = set_pos;
        // The saved cursor array is reallocated when its length is not exactly three, before x, y
        // and z are written.
        if (SingletonMonoBehaviour<GlobalParam>.I.s.worldMapCslPos.Length != 3)
        {
            SingletonMonoBehaviour<GlobalParam>.I.s.worldMapCslPos = new float[3];
        }
        SingletonMonoBehaviour<GlobalParam>.I.s.worldMapCslPos[0] = set_pos.x;
        SingletonMonoBehaviour<GlobalParam>.I.s.worldMapCslPos[1] = set_pos.y;
        SingletonMonoBehaviour<GlobalParam>.I.s.worldMapCslPos[2] = set_pos.z;

        // The camera follows every cursor placement, clamped by the zoom-dependent limits.
        SetCameraPos(cursolObject.transform.position);
    }

    public void SetCursolMove(Vector3 move_pos, float func_scale_time)
    {
        move_pos.z = cursolObject.transform.position.z;

        // The start is the world position, matching the end that is later applied as a world
        // position through SetCursolPos.
        movePositionStart = cursolObject.transform.position;
        movePositionEnd   = move_pos;
        moveNowTime       = 0f;
        m_MoveFuncTimeScale = func_scale_time;
        // A zero-length move clears both ends, so isMove returns false at once.
        if(movePositionStart == movePositionEnd)
        {
            movePositionEnd   = Vector3.zero;
            movePositionStart = Vector3.zero;
        }
    }

    public void CursolMoveUpdate()
    {
        if(movePositionEnd != Vector3.zero)
        {
            // Progress grows by deltaTime * scale and is clamped: with scale 4 at 60 fps each call
            // adds about 0.067, and the move ends after about 15 calls.
            moveNowTime = Mathf.Clamp(moveNowTime + Time.deltaTime * m_MoveFuncTimeScale, 0f, 1f);

            if (moveNowTime >= 1f) {
                // The last step snaps exactly to the end and then returns to the idle state.
                SetCursolPos(movePositionEnd);
                movePositionEnd   = Vector3.zero;
                movePositionStart = Vector3.zero;
            } else {
                SetCursolPos(Vector3.Lerp(movePositionStart, movePositionEnd, moveNowTime));
            }

            SetCameraPos(cursolObject.transform.position);
        }
    }

    // 次章到来位置移動
    public void SetNextEpisodePos(Vector3 set_pos)
    {
        // Moves the marker's parent, so everything under that parent shifts with it.
        nextEpisode.transform.parent.position = set_pos;
    }

    // =================================================================================== //
    // Camera 
    // =================================================================================== //
    public void SetCameraPos(Vector3 set_pos)
    {
        set_pos.z  = cameraPosObject.transform.localPosition.z;
        // Example at zoom 0.5 with defaults: limX = 550 and limY = 315, so a cursor at x = 900
        // puts the camera at x = 550.
        float limX = cameraMovXMax * (1.0f - SingletonMonoBehaviour<GlobalParam>.I.s.worldMapZoom);
        float limY = cameraMovYMax * (1.0f - SingletonMonoBehaviour<GlobalParam>.I.s.worldMapZoom);

        if (set_pos.x < -limX) { set_pos.x = -limX; }
        if (set_pos.x > +limX) { set_pos.x =  limX; }
        if (set_pos.y < -limY) { set_pos.y = -limY; }
        if (set_pos.y > +limY) { set_pos.y =  limY; }

        cameraPosObject.transform.localPosition = set_pos;
    }

    public void SetCameraMove(Vector3 move_pos, float func_time_scale)
    {
        move_pos.z = cameraPosObject.transform.localPosition.z;

        // Camera moves start from the local position, and every step goes through SetCameraPos,
        // which clamps it.
        movePositionStart = cameraPosObject.transform.localPosition;
        movePositionEnd   = move_pos;
        moveNowTime       = 0f;
        m_MoveFuncTimeScale = func_time_scale;
        if(movePositionStart == movePositionEnd)
        {
            movePositionEnd   = Vector3.zero;
            movePositionStart = Vector3.zero;
        }
    }

    public void CameraMoveUpdate()
    {
        if (movePositionEnd != Vector3.zero)
        {
            moveNowTime = Mathf.Clamp(moveNowTime + Time.deltaTime * m_MoveFuncTimeScale, 0f, 1f);

            if (moveNowTime >= 1f)
            {
                SetCameraPos(movePositionEnd);
                movePositionEnd   = Vector3.zero;
                movePositionStart = Vector3.zero;
                return;
            }

            SetCameraPos(Vector3.Lerp(movePositionStart, movePositionEnd, moveNowTime));
        }
    }

    /// <summary>
    /// Reads the shared move state, so it is true during either a cursor move or a camera move.
    /// </summary>
    public bool isMove()
    {
        if(movePositionEnd != Vector3.zero)
        {
            return true;
        }
        return false;
    }

    // =================================================================================== //
    // Zoom
    // =================================================================================== //
    public void SetAnimationZoom(float zoom_param, float life_time = 1f)
    {
        // Exact comparison: nothing happens if the global zoom already equals the request, and a
        // request made during a running zoom is dropped, not queued.
        if(SingletonMonoBehaviour<GlobalParam>.I.s.worldMapZoom == zoom_param)
        {
            return;
        }
        if(m_ZoomFlag)
        {
            return;
        }
        
        // Sound plays only for the exact ends, 1 (out) and 0 (in); other targets animate silently.
        if(zoom_param == 1f)
        {
            SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CZOOM_OUT);
        }
        if(zoom_param == 0f)
        {
            SingletonMonoBehaviour<SoundManager>.I.PlaySE((int)DF.SE_CZOOM_IN);
        }
        
        m_ZoomFlag = true;
        m_EasingLerpZoom.SetParam(SingletonMonoBehaviour<GlobalParam>.I.s.worldMapZoom, zoom_param, life_time, EasingLerps.EasingLerpsType.Back, EasingLerps.EasingInOutType.EaseOut);
    }

    public bool isZoom()
    {
        return m_ZoomFlag;
    }

    public void ZoomUpdate()
    {
        if (m_ZoomFlag)
        {
            // Lerp(true) gives this call's eased value; each setter below clamps it to 0..1.
            float zoom_param = m_EasingLerpZoom.Lerp(true);
            
            Scene_WorldMap_Behaviour.R.MAP.CameraSetRotate(zoom_param);
            // CameraSetZoom updates the global zoom before SetCameraPos reads it, so the camera is
            // re-clamped to this frame's limits.
            Scene_WorldMap_Behaviour.R.MAP.CameraSetZoom(zoom_param);
            Scene_WorldMap_Behaviour.R.MAP.CameraSetTilt(zoom_param);
            Scene_WorldMap_Behaviour.R.MAP.SetCameraPos(Scene_WorldMap_Behaviour.R.MAP.cursolObject.transform.position);

            // The final value is applied on the same call that clears the flag.
            if (!m_EasingLerpZoom.IsAnimation())
            {
                m_ZoomFlag = false;
                return;
            }
        }
    }

    // =================================================================================== //
    // 指定名称のポイントが有効かチェックする
    // =================================================================================== //
    public bool CheckPoint(string point_name)
    {
        // An empty name or a name with no world map row returns false before any scan.
        if (string.IsNullOrEmpty(point_name)) { return false; }

        WorldMap db = ExcelDBController.GetDataWorldMap(point_name);
        if (db == null) { return false; }

        for (int i = 0; i < pointList.Count; i++)
        {
            // Points are matched by their parent GameObject's name, the same key WorldMap_Point
            // uses for its own lookup.
            if (pointList[i].transform.parent.name != point_name) { continue; }

            // The first matching point that is enabled returns true; matching but disabled points
            // let the scan continue.
            if(pointList[i].CheckPointEnable())
            {
              return true;  
            }
        }

        return false;
    }
}
