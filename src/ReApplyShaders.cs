/*
 * Collects the active renderers on this object and its children in Awake, then in Start reassigns
 * each shared material's shader with the one Shader.Find returns for its name.
 */
using UnityEngine;


/// <summary>
/// 起動時のシェーダコンパイルを回避するコンポーネント
/// </summary>
public class ReApplyShaders : MonoBehaviour
{
	Renderer[] renderers;
	Material[] materials;
	string[] shaders;

	void Awake()
	{
		renderers = GetComponentsInChildren<Renderer>();
	}

	void Start()
	{
		foreach( var r in renderers )
		{
			// 使用しているシェーダー情報をメモる
			materials = r.sharedMaterials;
			shaders = new string[materials.Length];

			for( int n = 0; n < materials.Length; n++ )
			{
				if( materials[n].shader != null )
				{
					shaders[n] = materials[n].shader.name;
				}
			}

			// 使用しているシェーダー情報を再設定
			for( int n = 0; n < materials.Length; n++ )
			{
				if( shaders[n] != "" )
				{
					// Shared materials are changed in place, so every renderer using them sees the
					// result.
					materials[n].shader = Shader.Find( shaders[n] );
				}
			}
		}
	}
}
