/*
 * Links a character's animations to the code that drives it: each event method forwards to a
 * delegate that outside code assigns, and does nothing when none is set. It also keeps UV scroll
 * entries that Awake initializes and Update advances every frame. On Start it fills empty attach
 * point slots from the child hierarchy and disables the collider. Helpers set outline material
 * parameters and swap the main texture.
 */
using lorriMex;
using System.Collections.Generic;
using UnityEngine;

public class MapCharaModelController : MonoBehaviour
{
    public System.Action trail_on_event_delegate;
    public System.Action trail_off_event_delegate;
    public System.Action<int> sound_event_delegate;
    public System.Action<int> effect_event_delegate;
    public System.Action jump_start_event_delegate;
    public System.Action arrow_event_delegate;
    public System.Action<string> state_start_delegate;
    public System.Action<int> change_texture_event_delegate;
    public List<Renderer> dispRendererList = new List<Renderer>();
    public List<Material> dispMaterialList = new List<Material>();
    public List<Texture> textureList = new List<Texture>();
    public Animator animator;
    public Collider charaColider;

    [lorriMex.EnumListLabel(typeof(Chara3D_AttachPoint))]
    public GameObject[] attachPoint = new GameObject[(int)Chara3D_AttachPoint.MAX];
    private static readonly float Outline_Width = 4f;
    private static readonly float Outlize_ZPositionInCamera = 0.15f;
    private static readonly float Outlize_NoisyOutlineIntensity = 0f;

    private static readonly int m_OutLineWidth = Shader.PropertyToID("_OutlineWidth");
    private static readonly int m_OutLineZPostionInCamera = Shader.PropertyToID("_OutlineZPostionInCamera");
    private static readonly int m_NoisyOutlineIntensity = Shader.PropertyToID("_NoisyOutlineIntensity");
    private static readonly int m_MainTex = Shader.PropertyToID("_MainTex");

    public void TrailEventOn()
    {
        if (trail_on_event_delegate != null)
        {
            trail_on_event_delegate();
        }
    }

    public void TOn()
    {
        TrailEventOn();
    }

    public void TrailEventOff()
    {
        if (trail_off_event_delegate != null)
        {
            trail_off_event_delegate();
        }
    }

    public void TOff()
    {
        TrailEventOff();
    }

    public void SoundEvent(int param)
    {
        if (sound_event_delegate != null)
        {
            sound_event_delegate(param);
        }
    }

    public void EffectEvent(int param)
    {
        if (effect_event_delegate != null)
        {
            effect_event_delegate(param);
        }
    }

    /// <summary>
    /// Fixed-argument shortcut that raises the effect event with -255.
    /// </summary>
    public void EE()
    {
        EffectEvent(-255);
    }

    public void OnJumpStartEvent()
    {
        if (jump_start_event_delegate != null)
        {
            jump_start_event_delegate();
        }
    }

    public void OnArrow()
    {
        if (arrow_event_delegate != null)
        {
            arrow_event_delegate();
        }
    }

    public void OA()
    {
        OnArrow();
    }

    public void OnStateChange(string state_name)
    {
        if (state_start_delegate != null)
        {
            state_start_delegate(state_name);
        }
    }

    public void OnChangeTexture(int no)
    {
        if (change_texture_event_delegate != null)
        {
            change_texture_event_delegate(no);
        }
    }

    public void OCT(int no)
    {
        OnChangeTexture(no);
    }

    public List<UVScrollInfo> uvScrollList = new List<UVScrollInfo>();

    /// <summary>
    /// Each entry must capture its base offsets here before Update calls UpdateFrame, which does
    /// nothing on an empty offset list.
    /// </summary>
    private void Awake()
    {
        for(int i = 0; i < uvScrollList.Count; i++)
        {
            uvScrollList[i].Initialize();
        }
    }

    private void Update()
    {
        for (int i = 0; i < uvScrollList.Count; i++)
        {
            uvScrollList[i].UpdateFrame();
        }
    }

    /// <summary>
    /// Uses the class defaults: width 4, Z position in camera 0.15, noisy intensity 0.
    /// </summary>
    public void OutlineSetting(ref Material mat)
    {
        OutlineSetting(ref mat, Outline_Width, Outlize_ZPositionInCamera, Outlize_NoisyOutlineIntensity);
    }

    public void OutlineSetting(ref Material mat, float width, float z_pos_in_camera, float noisy_intensity)
    {
        // All three properties must exist; if any is missing the material is left untouched, so a
        // shader without them is skipped rather than half set.
        if (mat.HasProperty(m_OutLineWidth) == false)
        {
            return;
        }
        if (mat.HasProperty(m_OutLineZPostionInCamera) == false)
        {
            return;
        }
        if (mat.HasProperty(m_NoisyOutlineIntensity) == false)
        {
            return;
        }

        mat.SetFloat(m_OutLineWidth, width);
        mat.SetFloat(m_OutLineZPostionInCamera, z_pos_in_camera);
        mat.SetFloat(m_NoisyOutlineIntensity, noisy_intensity);
    }

    public void ChangeTexture(int no)
    {
        // no is 1-based: 1 selects textureList[0], and 0 or any value past the list count is
        // ignored.
        if (no < 1 || no > textureList.Count)
        {
            return;
        }

        if (dispRendererList.Count <= 0)
        {
            return;
        }

        // Only the first display renderer's material gets the new main texture.
        dispRendererList[0].material.SetTexture(m_MainTex, textureList[no - 1]);
    }

    private void Start()
    {
        // For each null slot, passes the enum member's name to FindDeep and stores the found
        // transform's GameObject; slots with no match stay null.
        for (Chara3D_AttachPoint no = Chara3D_AttachPoint.attach_L; no < Chara3D_AttachPoint.MAX; no++)
        {
            if (attachPoint[(int)no] == null)
            {
                Transform tr = lorriMex.RLib.FindDeep(gameObject, no.ToString(), false);
                if (tr != null)
                {
                    attachPoint[(int)no] = tr.gameObject;
                }
            }
        }

        // Starts with the character collider disabled, if one is assigned.
        if (charaColider != null)
        {
            charaColider.enabled = false;
        }
    }
}
