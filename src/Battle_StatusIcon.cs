/*
 * Cycles a map status icon. AddIconNo turns a state label and a count from 1 to 5 into an atlas
 * sprite name and queues it. Update bobs the image out and back with an eased offset and switches
 * to the next queued icon after each full out-and-back. Two parallel lists keep sprite names and
 * editor paths at shared indexes. SetDisable clears both lists and turns the image off, which also
 * halts Update.
 */
using System.Collections.Generic;
using lorriMex;
using static lorriMex.EasingLerps;
using UnityEngine;
using UnityEngine.UI;

public class Battle_StatusIcon : MonoBehaviour
{
	[SerializeField]
	private Image m_Image;

	[SerializeField]
	private RectTransform m_RectTransform;

	/// <summary>
	/// Set in Awake to ease from zero to (0, m_FuncMove) over m_FuncTime with a cubic ease-out. It
	/// then stays stopped until the first icon arrives.
	/// </summary>
	private EasingLerpVector2 m_EasingLerp = new EasingLerpVector2();

	/// <summary>
	/// Flips after each leg: false marks the outward leg and true the return leg, and the value is
	/// passed to Lerp.
	/// </summary>
	private bool m_Reverse;

	private int m_NowPos;

	private float m_Time;

	private List<string> m_IconList = new List<string>(4);

	private List<string> m_IconEditorList = new List<string>(4);

	private bool m_TimescaleEnable = true;

	private float m_FuncTime = 1f;

	private float m_FuncMove = 10f;

	private void Awake()
	{
		m_EasingLerp.SetParam(Vector2.zero, new Vector2(0f, m_FuncMove), m_FuncTime, EasingLerpsType.Cubic, EasingInOutType.EaseOut);
		m_EasingLerp.Stop();
		SetDisable();
	}

	private void Update()
	{
		// A disabled image means no icon is queued, so no time is counted.
		if (!m_Image.enabled)
		{
			return;
		}
		// The flag picks scaled or unscaled frame time, and the same flag goes to Lerp.
		if (m_TimescaleEnable)
		{
			m_Time += Time.deltaTime;
		}
		if (!m_TimescaleEnable)
		{
			m_Time += Time.unscaledDeltaTime;
		}
		// The 1-second leg matches m_FuncTime's starting value; inside it, only the position
		// changes.
		if (m_Time < 1f)
		{
			m_RectTransform.anchoredPosition = m_EasingLerp.Lerp(m_TimescaleEnable, m_Reverse);
			return;
		}
		// A leg has ended, so the code reverses direction and restarts the easing. Once a return
		// leg completes, it steps to the next icon. With three icons, each shows for two legs
		// (about two seconds) in the order 0, 1, 2, 0.
		m_Reverse = !m_Reverse;
		m_Time = 0f;
		m_EasingLerp.Start();
		if (!m_Reverse)
		{
			m_NowPos++;
			if (m_NowPos >= m_IconList.Count)
			{
				m_NowPos = 0;
			}
			SetIconImage(m_IconList[m_NowPos], m_IconEditorList[m_NowPos]);
		}
	}

	public void SetDisable()
	{
		m_NowPos = 0;
		m_IconList.Clear();
		m_IconEditorList.Clear();
		m_Image.enabled = false;
		m_Image.sprite = null;
		m_EasingLerp.Stop();
	}

	public void SetAlpha(float alpha)
	{
		RLib.SetAlpha(m_Image, alpha);
	}

	public void AddIconNo(StateLabel label, int count)
	{
		string text = null;
		// Only counts 1 to 5 for BAD_DEAD_COUNT and OTH_DEAD map to sprite names. Any other label
		// or count leaves text null, and nothing is queued.
		if (label == StateLabel.BAD_DEAD_COUNT && count == 5)
		{
			text = "UI_img_mapicon03";
		}
		if (label == StateLabel.BAD_DEAD_COUNT && count == 4)
		{
			text = "UI_img_mapicon04";
		}
		if (label == StateLabel.BAD_DEAD_COUNT && count == 3)
		{
			text = "UI_img_mapicon05";
		}
		if (label == StateLabel.BAD_DEAD_COUNT && count == 2)
		{
			text = "UI_img_mapicon06";
		}
		if (label == StateLabel.BAD_DEAD_COUNT && count == 1)
		{
			text = "UI_img_mapicon07";
		}
		if (label == StateLabel.OTH_DEAD && count == 5)
		{
			text = "UI_img_mapicon08";
		}
		if (label == StateLabel.OTH_DEAD && count == 4)
		{
			text = "UI_img_mapicon09";
		}
		if (label == StateLabel.OTH_DEAD && count == 3)
		{
			text = "UI_img_mapicon10";
		}
		if (label == StateLabel.OTH_DEAD && count == 2)
		{
			text = "UI_img_mapicon11";
		}
		if (label == StateLabel.OTH_DEAD && count == 1)
		{
			text = "UI_img_mapicon12";
		}
		if (!string.IsNullOrEmpty(text))
		{
			string editorPath_StateIcon = SingletonMonoBehaviour<GlobalParam>.I.GetEditorPath_StateIcon(label, count);
			RLib.AddEx(m_IconList, text);
			RLib.AddEx(m_IconEditorList, editorPath_StateIcon);
			// Only the first queued icon restarts the cycle and shows at once; later ones wait for
			// the rotation in Update.
			if (m_IconList.Count == 1)
			{
				m_Time = 0f;
				m_NowPos = 0;
				m_EasingLerp.Start();
				SetIconImage(m_IconList[0], m_IconEditorList[0]);
			}
		}
	}

	private void SetIconImage(string icon_name, string editor_path)
	{
		m_Image.enabled = true;
		m_Image.sprite = SingletonMonoBehaviour<GameSystem>.I.GetSpriteAtlas(editor_path, icon_name);
	}
}
