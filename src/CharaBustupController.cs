/*
 * Shows at most one face image over a base image, chosen by a 1-based face number where face N is
 * faceList[N-1]. SetColor tints the base and every face alike, and GetColor reads the base only.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラ台詞画像コントローラー
/// </summary>
public class CharaBustupController : MonoBehaviour
{
	[SerializeField]
	public Image baseImage;
	[SerializeField]
	public Image faceMaskImage;
	public int      activeFaceNo = -1;
	public List<Image> faceList = new List<Image>();

	void Awake()
	{
		for(int i = 0; i < faceList.Count; i++)
		{
			faceList[i].enabled = (activeFaceNo == (i + 1));
		}
    }

	public void SetColor(Color color)
	{
		baseImage.color = color;
		for (int i = 0; i < faceList.Count; i++)
		{
			faceList[i].color = color;
		}
	}

	public Color GetColor()
	{
		return baseImage.color;
	}

	public void SetFaceNo(int face_no)
	{
		if( face_no == activeFaceNo )
		{
			return;
		}

		for (int i = 0; i < faceList.Count; i++)
		{
			faceList[i].enabled = false;
		}

		// The mask follows the same range test: with 3 faces, numbers 1 to 3 show it, while 0 or 4
		// hide it along with every face.
		faceMaskImage.enabled = (((face_no - 1) >= 0 && (face_no - 1) < faceList.Count) );

		if ( (face_no - 1) >= 0 && (face_no - 1) < faceList.Count)
		{
			faceList[face_no - 1].enabled = true;
		}
		activeFaceNo = face_no;
	}
}
