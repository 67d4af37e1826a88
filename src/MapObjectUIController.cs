/*
 * Manages one world-space marker UI. Initialize places the icon at a given height and loads its
 * sprite, and SetCameraParam binds the canvas to the battle scene's map UI camera. The owning
 * model controller calls Update_BillBoad each frame, which keeps the board facing the camera's
 * direction. SetOpen drives the bOpen animation but is ignored while SetLock holds the lock.
 */
using UnityEngine;
using UnityEngine.UI;

//******************************
// MapObjectで使用するobjectのUIコントローラー
//******************************
public class MapObjectUIController : MonoBehaviour
{
	//Animatorのhash値
	private static readonly int ANIMATOR_HASH_B_OPEN = Animator.StringToHash("bOpen");
	private static readonly int ANIMATOR_HASH_T_OPEN = Animator.StringToHash("ToExit");

	//UIに使用するデータ
	[ SerializeField ] private Animator m_Animator;
	[ SerializeField ] private GameObject m_BillBoard;
	[ SerializeField ] private Canvas m_Canvas;
	[ SerializeField ] private RectTransform m_RectTransform;
	[ SerializeField ] private Image m_ImageIcon;

	//現在のUIの表示フラグ
	private bool m_OpenFlag;

	//UIの解放をロックするか
	private bool m_OpenLock;

	//***
	//MapObjectUIの初期化関数
	//***
	public void Initialize(float pos_y, string icon_name, string icon_editor_path)
	{
		//アイコンの位置をposに設定
		if (m_RectTransform != null)
		{
			Vector2 icon_pos = m_RectTransform.anchoredPosition;
			icon_pos.y = pos_y;
			m_RectTransform.anchoredPosition = icon_pos;
		}

		//名前が合ったらその名前のアイコンセット
		if (m_ImageIcon != null)
		{
			// The icon is hidden first, so a null or empty name leaves no earlier sprite visible.
			m_ImageIcon.enabled = false;
			if (!string.IsNullOrEmpty(icon_name))
			{
				m_ImageIcon.enabled = true;
				m_ImageIcon.sprite = lorriMex.SingletonMonoBehaviour<GameSystem>.I.GetSpriteAtlas(icon_editor_path, icon_name);
			}
		}
	}

	//***
	//マップ用Cameraの設定
	//***
	public void SetCameraParam()
	{
		//PlayerControlerが無かったらSceneが違うと思われる
		if (Scene_Battle_Behaviour.R == null)
		{
			return;
		}

		//PlayerControlerが無かったらSceneが違うと思われる
		Camera mapCamera = Scene_Battle_Behaviour.R.mapCamera.GetMapUICamera();
		if (mapCamera == null)
		{
			return;
		}
		// The two early returns leave the canvas unchanged outside a battle scene or without a map
		// camera; past them the canvas is reset to its parent's origin, rotation and scale.
		m_Canvas.renderMode = RenderMode.WorldSpace;
		m_Canvas.worldCamera = mapCamera;
		m_Canvas.transform.localPosition = Vector3.zero;
		m_Canvas.transform.localEulerAngles = Vector3.zero;
		m_Canvas.transform.localScale = Vector3.one;
		m_Canvas.sortingOrder = 0;
	}

	//***
	//マップのUIを解放・又はUIをロック状態にするする関数(ロック状態にする()するとSetMapUIOpenを通さなくてもフラグ治療で開閉は出来ない)
	//***
	public void SetLock(bool flag)
	{
		m_OpenLock = flag;
	}

	//***
	//マップのUIを開く関数
	//***
	public void SetOpen(bool flag)
	{
		// Repeating the current state does nothing, and a call refused by the lock leaves
		// m_OpenFlag unchanged, so the same call made after unlocking still takes effect.
		if (m_OpenFlag == flag)
		{
			return;
		}

		//ロックフラグが立っていたら動かさない
		if (m_OpenLock)
		{
			return;
		}

		m_OpenFlag = flag;
		if (m_Animator != null)
		{
			m_Animator.SetBool(ANIMATOR_HASH_B_OPEN, flag);
		}
	}

	//***
	//板状の物を
	//***
	public void Update_BillBoad()
	{
		if (Scene_Battle_Behaviour.R == null)
		{
			return;
		}

		Camera mapCamera = Scene_Battle_Behaviour.R.mapCamera.GetMapUICamera();
		if (mapCamera == null)
		{
			return;
		}

		// The board copies the camera's forward vector rather than turning toward the camera
		// position, so all markers share one orientation; the assignment is skipped when nothing
		// changed.
		if (m_BillBoard.transform.forward != mapCamera.transform.forward)
		{
			m_BillBoard.transform.forward = mapCamera.transform.forward;
		}
	}
}
