/*
 * One pooled notification row that holds a name, an optional count and an icon. StartAnimation
 * activates the object and runs _WaitToEnd, keeping its IEnumerator in m_IEnumerator. That field
 * is cleared when the sequence ends or is stopped, and GetActive reports it so the manager can
 * recycle the row. Update eases the row toward targetPosition, which the manager lowers as new
 * rows arrive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using lorriMex;
using TMPro;

//***
//ファンクションウィンドウ
//***
public class UIFuncWindow : MonoBehaviour
{
	//UIアニメーション
	public lorriMex.UIAnimation	uiAnimation;

	//名前用のテキスト
	public TextMeshProUGUI	nameText;

	//数值用テキスト
	public TextMeshProUGUI	numText;

	//画像を表示するImage
	public Image			iconImage;

	//Newマーク
	public GameObject		newIcon;

	//現在目指している値
	public float			targetPosition;

	//アンカー
	public RectTransform	rectTransform;

	//Animation待つコルーチン
	private IEnumerator		m_IEnumerator;

	//***
	//Update関数
	//***
	private void Update()
	{
		//移動処理
		if (rectTransform.anchoredPosition.y != targetPosition)
		{
			// Each frame covers half of the remaining distance: from 0 toward -36 the y goes -18,
			// -27, -31.5 and so on, so the slide slows as it nears the target.
			rectTransform.anchoredPosition = Vector2.Lerp(rectTransform.anchoredPosition, new Vector2(rectTransform.anchoredPosition.x, targetPosition), 0.5f);
		}
	}

	//***
	//初期化関数
	//***
	public void Initialize()
	{
		rectTransform.anchoredPosition	= Vector2.zero;
		targetPosition					= 0.0f;
	}

	//***
	//Getter
	//***
	public bool GetActive()
	{
		// True from StartAnimation until _WaitToEnd finishes or the coroutine is stopped.
		return (m_IEnumerator != null);
	}

	//***
	//非表示
	//***
	public void Hide()
	{
		StopEnumerator();
		this.gameObject.SetActive(false);
	}

	//***
	//名前ウィンドウセット関数
	//***
	public void SetName(SystemTextLabel label)
	{
		WrappingText.SetLanguageText(nameText, label, true);
	}

	//***
	//名前ウィンドウセット関数
	//***
	public void SetName(rLanguageText languageText)
	{
		WrappingText.SetLanguageText(nameText, languageText, true);
	}
	public void SetName(rLanguageText languageText, SetColorLabel color_label)
	{
		WrappingText.SetLanguageText(nameText, languageText, color_label, true);
	}

	//***
	//数値ウィンドウセット関数
	//***
	public void SetNum(int num)
	{
		numText.enabled = false;
		// Counts of zero or below, such as the manager's default of -1, keep the number text
		// hidden.
		if(0 < num)
		{
			WrappingText.SetNum(numText, num, true);
		}
	}

	//***
	//アイコンセット関数
	//***
	public void SetIcon(string icon_name)
	{
		if (!string.IsNullOrEmpty(icon_name))
		{
			WrappingImage.SetIcon(iconImage, icon_name, true);
		}
		else
		{
			iconImage.enabled = false;
		}
	}

	//***
	//アイコンセット関数
	//***
	public void SetIcon(BaseIconLabel icon_label)
	{
		if (icon_label != BaseIconLabel.NONE)
		{
			WrappingImage.SetIcon(iconImage, icon_label, true);
		}
		else
		{
			iconImage.enabled = false;
		}
	}

	//***
	//動作停止関数
	//***
	public void StopEnumerator()
	{
		//Animation待つ
		if (m_IEnumerator != null)
		{
			// Cutting a running sequence short here also calls SetDisable on the UI animation.
			StopCoroutine(m_IEnumerator);
			uiAnimation.SetDisable();
			m_IEnumerator = null;
		}
	}

	//***
	//反映終了を待つ関数
	//***
	public void StartAnimation(bool set_end, float wait_time)
	{
		// The object is activated first because Unity cannot start a coroutine on an inactive
		// GameObject.
		this.gameObject.SetActive(true);

		//Animation待つ
		if (m_IEnumerator != null)
		{
			StopCoroutine(m_IEnumerator);
			m_IEnumerator = null;
		}
		m_IEnumerator = _WaitToEnd(set_end, wait_time);
		StartCoroutine(m_IEnumerator);
	}

	//***
	//アニメーションが終わるまで待機する、そしたらAnimationの状態を動かないようにする（warning回避）
	//***
	private IEnumerator _WaitToEnd(bool set_end, float wait_time)
	{
		uiAnimation.StartAnimation(eUIAnimation.FUNC_WINDOW_IN);
		while (uiAnimation.IsAnimation())
		{
			yield return null;
		}

		// wait_time counts down by frame delta time after the in-animation ends; for example, 1.0
		// second lasts about 60 frames at 60 fps.
		while (0.0f < wait_time)
		{
			wait_time -= Time.deltaTime;
			yield return null;
		}

		if (set_end)
		{
			uiAnimation.StartAnimation(eUIAnimation.ALPHA_OUT);
			while (uiAnimation.IsAnimation())
			{
				yield return null;
			}
		}

		// Clearing the field makes GetActive return false, so the manager hides and pools this row
		// on its next Update.
		m_IEnumerator = null;
	}

	//***
	//レイヤーをセットする
	//***
	public void SetLayerRecursively(int layer)
	{
		lorriMex.RLib.SetLayerRecursively(this.gameObject, layer, false);
	}
}
