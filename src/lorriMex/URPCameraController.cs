/*
 * Keeps the URP camera stack of a base camera ordered. URPCameraBaseController, a singleton on the
 * base camera, records each overlay camera with a priority type and priority, sorts the records
 * and rebuilds cameraStack from them. URPCameraOrverrideController sits on an overlay camera. Its
 * Start coroutine waits until the base controller is active and initialized, then registers the
 * camera if m_AutoRegist is set. OnDestroy removes the camera again.
 */
using System;
using UnityEngine.Rendering.Universal;
using System.Collections.Generic;
using UnityEngine;

namespace lorriMex {
public class URPCameraBaseController : SingletonMonoBehaviour<URPCameraBaseController>
{
    private UniversalAdditionalCameraData m_UACameraData = null;
    private Camera                        m_BaseCamera = null;

    /// <summary>
    /// Both components must be on the same GameObject; IsInitialized stays false until both are
    /// found.
    /// </summary>
    protected override void OnSelfAwake()
    {
        if(m_UACameraData == null)
        {
            m_UACameraData = GetComponent<UniversalAdditionalCameraData>();
        }
        if(m_BaseCamera == null)
        {
            m_BaseCamera = GetComponent<Camera>();
        }
    }

    public class CameraData
    {
        public Camera cameraObject;
        public CameraPriority priorityType;
        public int priority;
        public CameraData(Camera _camera, CameraPriority _priority_type, int _priority)
        {
            cameraObject  = _camera;
            priorityType  = _priority_type;
            priority      = _priority;
        }
    };

    private List<CameraData> m_CameraDataList = new List<CameraData>();
    private CameraData _GetCameraData(Camera check_camera)
    {
        for(int i = 0; i < m_CameraDataList.Count; i++)
        {
            if(m_CameraDataList[i].cameraObject == check_camera)
            {
                return m_CameraDataList[i];
            }
        }
        return null;
    }
    public Camera GetCamera()
    {
        return m_BaseCamera;
    }
    public bool IsInitialized()
    {
        return m_BaseCamera != null && m_UACameraData != null;
    }
    /// <summary>
    /// Re-adding a camera with unchanged priorities returns without touching the stack; a changed
    /// priority updates the entry and re-sorts. The stack is then rebuilt in list order. For
    /// example, two cameras of the same type with priorities 3 and 1 end up in the order 1, 3.
    /// </summary>
    public void AddCameraData(Camera add_camera, CameraPriority priority_type, int priority)
    {
        CameraData data = _GetCameraData(add_camera);
        if(data != null)
        {
            if(data.priorityType == priority_type && data.priority == priority)
            {
                return;
            }
            else
            {
                data.priorityType = priority_type;
                data.priority = priority;
            }
        }
        else
        {
            data = new CameraData(add_camera, priority_type, priority);
            m_CameraDataList.Add(data);
        }

        m_CameraDataList.Sort(CompareCamera);
        m_UACameraData.cameraStack.Clear();
        for(int i = 0; i < m_CameraDataList.Count; i++)
        {
            m_UACameraData.cameraStack.Add(m_CameraDataList[i].cameraObject);
        }
    }
    /// <summary>
    /// Removing an entry keeps the remaining order sorted, so no re-sort is needed; an unknown
    /// camera is ignored.
    /// </summary>
    public void RemoveCameraData(Camera remove_camera)
    {
        CameraData data = _GetCameraData(remove_camera);
        if(data != null)
        {
            m_UACameraData.cameraStack.Remove(data.cameraObject);
            m_CameraDataList.Remove(data);
        }
    }

    /// <summary>
    /// Sorts ascending by priorityType, then by priority. List.Sort is not stable, so entries with
    /// equal keys may swap order on each sort.
    /// </summary>
    public static int CompareCamera(CameraData rInfo, CameraData lInfo)
    {
        if(rInfo.priorityType > lInfo.priorityType) {return 1;}
        if(rInfo.priorityType < lInfo.priorityType) {return -1;}
        if(rInfo.priority > lInfo.priority) {return 1;}
        if(rInfo.priority < lInfo.priority) {return -1;}
        return 0;
    }

}
public class URPCameraOrverrideController : MonoBehaviour
{
    private Camera                        m_Camera = null;
    public Camera GetCamera()
    {
        if(m_Camera == null)
        {
            m_Camera = GetComponent<Camera>();
        }
        return m_Camera;
    }
    [SerializeField]
    private CameraPriority  m_PriorityType = CameraPriority.Default;
    [SerializeField]
    private int             m_Priority = 0;
    [SerializeField]
    private bool            m_AutoRegist = false;
    /// <summary>
    /// The camera's enabled flag is set even when the base controller is not ready; only the
    /// registration waits for it.
    /// </summary>
    public void Resist(bool camera_enable = true)
    {
        if(m_Camera == null)
        {
            m_Camera = GetComponent<Camera>();
        }
        m_Camera.enabled = camera_enable;
        if(URPCameraBaseController.IsActive() && URPCameraBaseController.I.IsInitialized())
        {
            URPCameraBaseController.I.AddCameraData(m_Camera, m_PriorityType, m_Priority);
        }
    }
    public void Remove(bool camera_enable = false)
    {
        if(m_Camera == null)
        {
            m_Camera = GetComponent<Camera>();
        }
        m_Camera.enabled = camera_enable;
        if(URPCameraBaseController.IsActive() && URPCameraBaseController.I.IsInitialized())
        {
            URPCameraBaseController.I.RemoveCameraData(m_Camera);
        }
    }
    /// <summary>
    /// Polls every frame until the base controller is active and has its components, so auto
    /// registration works whatever order Awake runs in.
    /// </summary>
    System.Collections.IEnumerator Start()
    {
        while(URPCameraBaseController.IsActive() == false || URPCameraBaseController.I.IsInitialized() == false)
        {
            yield return null;
        }
        if(m_AutoRegist == true)
        {
            Resist();
        }
    }
    void OnDestroy()
    {
        Remove(false);
    }

}

}
