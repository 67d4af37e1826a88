/*
 * Drives one map object's look and its two billboard UI markers. Initialize must run first. It
 * writes fixed outline values into each listed renderer's shared materials, then gathers that
 * renderer's instance materials into m_DispMaterialList, and it sets up whichever of the object UI
 * and point UI is assigned. SetAlpha, SetMainColorPower, SetMapColor and SetHighlightColorPower
 * walk that list, so before Initialize they reach no material. Update turns both markers toward
 * the map camera each frame, and SetOpen, SetUILock and SetUIOpen pass open and lock state to the
 * Animator and both UI controllers, skipping any that is null.
 */
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

//******************************
// MapObjectControllerで使用するObjectのコントローラー
//******************************
public class MapObjectModelController : MonoBehaviour
{
	//Animatorのhash値
	private static readonly int ANIMATOR_HASH_B_OPEN = Animator.StringToHash("bOpen");
	private static readonly int ANIMATOR_HASH_T_OPEN = Animator.StringToHash("ToExit");

	//Shaderのアウトライン値
	private static readonly float Outline_Width = 2.0f;
	private static readonly float Outlize_ZPositionInCamera = 0.15f;
	private static readonly float Outlize_NoisyOutlineIntensity = 0.0f;
	private static readonly int m_OutLineWidth = Shader.PropertyToID("_OutlineWidth");
	private static readonly int m_OutLineZPostionInCamera = Shader.PropertyToID("_OutlineZPostionInCamera");
	private static readonly int m_NoisyOutlineIntensity = Shader.PropertyToID("_NoisyOutlineIntensity");

	//Outlineを表示するRendererリスト
	[ SerializeField ] private List<Renderer> m_DispRendererList = new List<Renderer>();
	//ユーザーのマテリアルリスト
	private List<Material> m_DispMaterialList = new List<Material>();

	//PointColor
	private Color m_ColorWhite = new Color(0.5019608f, 0.5019608f, 0.5019608f);
	private Color m_ColorGray = new Color(0.1254902f, 0.1254902f, 0.1254902f);

	//Animator
	[ SerializeField ] private Animator m_Animator;
	//UI
	[ SerializeField ] private MapObjectUIController m_ObjectUI;
	[ SerializeField ] private MapPointUIController m_PointUI;

	//***
	//マップObjectの初期化関数
	//***
	public void Initialize(float ui_pos_y, string ui_icon_name, string ui_icon_editor_path, KeyIconLabel key_label)
	{
		//表示するRendererリストからマテリアルを取り出しリストに入れる
		m_DispMaterialList.Clear();
		// Outline values are written to the shared material assets, so they reach every renderer
		// that shares those assets.
		for (int i = 0; i < m_DispRendererList.Count; i++)
		{
			// A renderer with a single material goes through the singular sharedMaterial property;
			// with several, each slot is set in turn.
			if (m_DispRendererList[i].sharedMaterials.Length <= 1)
			{
				OutlineSetting(m_DispRendererList[i].sharedMaterial);
			}
			else
			{
				for (int j = 0; j < m_DispRendererList[i].sharedMaterials.Length; j++)
				{
					OutlineSetting(m_DispRendererList[i].sharedMaterials[j]);
				}
			}

			// In Unity, reading materials gives this renderer its own material instances, so later
			// colour and alpha changes stay on this object and leave the shared assets alone.
			if (m_DispRendererList[i].materials.Length <= 1)
			{
				m_DispMaterialList.Add(m_DispRendererList[i].material);
			}
			else
			{
				for (int j = 0; j < m_DispRendererList[i].materials.Length; j++)
				{
					m_DispMaterialList.Add(m_DispRendererList[i].materials[j]);
				}
			}
		}

		//マップオブジェクトUIの初期化
		if (m_ObjectUI != null)
		{
			m_ObjectUI.Initialize(ui_pos_y, ui_icon_name, ui_icon_editor_path);
			m_ObjectUI.SetCameraParam();
		}

		//マップ矢印UIの初期化
		if (m_PointUI != null)
		{
			m_PointUI.Initialize(ui_pos_y, ui_icon_name, ui_icon_editor_path, key_label);
			m_PointUI.SetCameraParam();
		}
	}

	//***
	//Update関数
	//***
	void Update()
	{
		//マップオブジェクトUIのUpdate
		if (m_ObjectUI != null)
		{
			m_ObjectUI.Update_BillBoad();
		}

		//マップ矢印UIのUpdate
		if (m_PointUI != null)
		{
			m_PointUI.Update_BillBoad();
		}
	}

	//***
	//ドアを開く関数
	//***
	public void SetOpen(bool flag, bool animation)
	{
		if (m_Animator != null)
		{
			// When animation is false the ToExit trigger is set as well as the bOpen bool; when it
			// is true only the bool changes.
			if (!animation)
			{
				m_Animator.SetTrigger(ANIMATOR_HASH_T_OPEN);
			}
			m_Animator.SetBool(ANIMATOR_HASH_B_OPEN, flag);
		}

		// Unlocking comes before SetUIOpen(false) because both UI controllers ignore SetOpen while
		// locked; in the reverse order a locked marker would stay as it was.
		if (flag)
		{
			//ドアがOpenされたらカウント可能に
			SetUILock(false);
			SetUIOpen(false);
		}
	}

	//***
	//マップオブジェクトUIのロック関数
	//***
	public void SetUILock(bool flag)
	{
		if (m_ObjectUI != null)
		{
			m_ObjectUI.SetLock(flag);
		}

		if (m_PointUI != null)
		{
			m_PointUI.SetLock(flag);
		}
	}

	//***
	//マップオブジェクトUIを開く関数
	//***
	public void SetUIOpen(bool flag)
	{
		if (m_ObjectUI != null)
		{
			m_ObjectUI.SetOpen(flag);
		}

		if (m_PointUI != null)
		{
			m_PointUI.SetOpen(flag);
		}
	}

	//***
	//アウトラインのセッティング
	//***
	public void OutlineSetting(Material mat)
	{
		// Only shaders with all three outline properties are changed; any other material is
		// returned from untouched.
		if (!mat.HasProperty(m_OutLineWidth))
		{
			return;
		}

		if (!mat.HasProperty(m_OutLineZPostionInCamera))
		{
			return;
		}
		if (!mat.HasProperty(m_NoisyOutlineIntensity))
		{
			return;
		}

		mat.SetFloat(m_OutLineWidth, Outline_Width);
		mat.SetFloat(m_OutLineZPostionInCamera, Outlize_ZPositionInCamera);
		mat.SetFloat(m_NoisyOutlineIntensity, Outlize_NoisyOutlineIntensity);
	}

	//***
	//Destroy関数
	//***
	public void Destroy()
	{
	}

	//***
	//透過度を変化
	//***
	public void SetAlpha(float alpha)
	{
		// Acts only on the materials gathered by Initialize, so an empty list makes this do
		// nothing.
		for (int i = 0; i < m_DispMaterialList.Count; i++)
		{
			m_DispMaterialList[i].SetAlpha(alpha);
		}
	}

	//***
	//光強度を設定する関数
	//***
	public void SetMainColorPower(float param)
	{
		for (int i = 0; i < m_DispMaterialList.Count; i++)
		{
			m_DispMaterialList[i].SetMainColorPower(param);
		}
	}

	//***
	//マップの文字の色をセットする関数
	//***
	public void SetMapColor(float color_param)
	{
		// Linear blend from m_ColorWhite at 0 to m_ColorGray at 1: for example, 0.5 gives about
		// 0.314 in each of r, g and b, and alpha stays 1 because both colours have alpha 1.
		Color color = m_ColorWhite - (m_ColorWhite - m_ColorGray) * color_param;
		for (int i = 0; i < m_DispMaterialList.Count; i++)
		{
			m_DispMaterialList[i].SetColor(color);
		}
	}

	//***
	//ハイライト光強度を設定する関数
	//***
	public void SetHighlightColorPower(float param)
	{
		for (int i = 0; i < m_DispMaterialList.Count; i++)
		{
			m_DispMaterialList[i].SetHighlightColorPower(param);
		}
	}
}
