/*
 * On start, replaces the TextMeshProUGUI font material's shader with whatever Shader.Find returns
 * for its name.
 */
using UnityEngine;
using TMPro;


public class ShaderUpdater : MonoBehaviour {

	private TextMeshProUGUI target;
	// Use this for initialization
	void Start () {
		if (target == null) {
			target = GetComponent<TextMeshProUGUI>();
		}
		if (target != null) {
			target.fontMaterial.shader = Shader.Find(target.fontMaterial.shader.name);
		}
	}
}
