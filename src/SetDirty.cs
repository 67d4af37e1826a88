using UnityEngine;
using UnityEngine.UI;

public class SetDirty : MonoBehaviour {
	public Graphic m_graphic;

	void Reset()
	{
		// Reset runs when the component is added in the editor, filling the reference
		// automatically.
		m_graphic = GetComponent<Graphic>();
	}

	// Update is called once per frame
	void Update () {
		// 毎フレーム更新したい場合
		m_graphic.SetVerticesDirty() ;		// 再計算
	}
}
