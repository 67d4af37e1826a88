/*
 * Merges the skinned meshes of up to three part objects (head, body, tail) into one
 * SkinnedMeshRenderer driven by a shared bone list. Initialize must run first: it creates the
 * child "CombineSkinnedMesh" object with its renderer and maps each root bone name to its index.
 * CreatePartsObject stores the parts. Combine then remaps each part mesh's bone indices onto the
 * root list by name, builds a new mesh with merged weights and bindposes, and destroys the parts.
 * Reset, also run from OnDestroy, tears down the combined mesh, its object and any parts still
 * pending.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using lorriMex;

namespace lorriMex
{
public class SkinnedMeshCombiner : MonoBehaviour
{
	public enum PARTS_TYPE
	{
		HEAD,
		BODY,
		TAIL,
		MAX,
	}
	
	/// <summary>
	/// Order defines the bone indices of the combined mesh; names must be unique, because
	/// _RootBoneInitialize adds each name to a dictionary and Dictionary.Add throws on a duplicate
	/// key.
	/// </summary>
	public  List<Transform>					m_RootBoneList							= new List<Transform>();
	private Dictionary<string,int> 			m_RootBoneDictionaryList 				= new Dictionary<string, int>();

	private int								m_LayerNo;
	private GameObject[]					m_PartsObjectList						= new GameObject[(int)PARTS_TYPE.MAX];
	private SkinnedMeshRenderer				m_SkinnedMeshRenderer					= null;


	private List<BoneWeight>				m_BoneWeights							= new List<BoneWeight>();
	private List<CombineInstance>			m_CombineInstances						= new List<CombineInstance>();
	private List<Material>					m_Materials								= new List<Material>();
	private List<Matrix4x4>					m_Bindposes								= new List<Matrix4x4>();
	/// <summary>
	/// Maps one part renderer's local bone index to its index in m_RootBoneList; it is cleared and
	/// rebuilt for every renderer in Combine.
	/// </summary>
	private Dictionary<int, int>			m_BoneIndexRplaceDic					= new Dictionary<int, int>(4);


	public SkinnedMeshRenderer Initialize()
	{
		// The layer is read before _RootBoneInitialize because that method assigns it to the new
		// combine object.
		m_LayerNo		= LayerMask.NameToLayer("Character");
		m_SkinnedMeshRenderer = _RootBoneInitialize();
		return m_SkinnedMeshRenderer;
	}


	public void CreatePartsObject(PARTS_TYPE set_pos, GameObject createObject)
	{
		if (createObject == null)
		{
			return;
		}
		//親座標と同じにしておく
		createObject.transform.localPosition = Vector3.zero;
		createObject.transform.localScale = Vector3.one;
		createObject.transform.localRotation = Quaternion.identity;
		// A second call for the same slot overwrites the reference without destroying the object
		// stored earlier.
		m_PartsObjectList[(int)set_pos] = createObject;
	}

	public void Combine()
	{
		m_BoneWeights.Clear();
		m_CombineInstances.Clear();
		m_Materials.Clear();

		//	パーツ取得
		for (int nPosNo = 0; nPosNo < (int)PARTS_TYPE.MAX; ++nPosNo)
		{
			if (m_PartsObjectList[nPosNo] == null)
			{
				continue;
			}
			SkinnedMeshRenderer[] skinnedMeshRendererList = m_PartsObjectList[nPosNo].GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRendererList)
			{
				m_Materials.AddRange(skinnedMeshRenderer.materials);

				m_BoneIndexRplaceDic.Clear();
				var bones = skinnedMeshRenderer.bones;
				for (int i = 0; i < bones.Length; ++i)
				{
					var trans = bones[i];
					var index = _GetBoneIndex(trans.name);
					if (index != -1)
					{
						// Bones whose name is not in the root list get no entry, so a vertex
						// weight that points at such a bone throws KeyNotFoundException in the
						// lookup below.
						m_BoneIndexRplaceDic.Add(i, index);
					}
				}

				// Each submesh becomes its own combine instance, and the mesh's whole boneWeights
				// array is appended once per instance; for example, a 500-vertex mesh with 2
				// submeshes adds 1000 weights.
				for (int nSubMeshNo = 0; nSubMeshNo < skinnedMeshRenderer.sharedMesh.subMeshCount; ++nSubMeshNo)
				{
				foreach (BoneWeight boneWeight in skinnedMeshRenderer.sharedMesh.boneWeights)
				{
					BoneWeight _boneWeight = boneWeight;
					_boneWeight.boneIndex0 = m_BoneIndexRplaceDic[_boneWeight.boneIndex0];
					_boneWeight.boneIndex1 = m_BoneIndexRplaceDic[_boneWeight.boneIndex1];
					_boneWeight.boneIndex2 = m_BoneIndexRplaceDic[_boneWeight.boneIndex2];
					_boneWeight.boneIndex3 = m_BoneIndexRplaceDic[_boneWeight.boneIndex3];
					m_BoneWeights.Add(_boneWeight);
				}

				// SkinnedMeshRenderer から CombineInstance を作る
				CombineInstance combineInstance = new CombineInstance();
				combineInstance.mesh = skinnedMeshRenderer.sharedMesh;
				combineInstance.subMeshIndex = nSubMeshNo;
				// The world matrix places each part where it sits in the scene when CombineMeshes
				// applies transforms.
				combineInstance.transform = skinnedMeshRenderer.transform.localToWorldMatrix;
				m_CombineInstances.Add(combineInstance);
				}

				// 事後処理のために、使い終わった GameObject を破棄しておく
				lorriMex.RLib.Destroy(skinnedMeshRenderer.gameObject, 0f);
			}
		}

		m_Bindposes.Clear();
		m_Bindposes.Clear();
		// One bindpose per root bone, taken as its current inverse world matrix, in the same order
		// as the bones assigned below.
		for (int i = 0; i < m_RootBoneList.Count; ++i)
		{
			m_Bindposes.Add(m_RootBoneList[i].worldToLocalMatrix);
		}

		// 事後処理
		if (m_SkinnedMeshRenderer.sharedMesh != null)
		{
			// The mesh from the previous Combine is destroyed here, since a new Mesh replaces it
			// on the next line.
			UnityEngine.Object.Destroy(m_SkinnedMeshRenderer.sharedMesh);
		}
		m_SkinnedMeshRenderer.sharedMesh = new Mesh();
		// With mergeSubMeshes false each instance stays a separate submesh, so submesh n uses
		// material n; they line up when each renderer's material count equals its submesh count.
		m_SkinnedMeshRenderer.sharedMesh.CombineMeshes(m_CombineInstances.ToArray(), false, true);
		m_SkinnedMeshRenderer.sharedMaterials = m_Materials.ToArray();
		m_SkinnedMeshRenderer.bones = m_RootBoneList.ToArray();
		// Weights are assigned after CombineMeshes, because Unity requires boneWeights to have one
		// entry per vertex of the finished mesh.
		m_SkinnedMeshRenderer.sharedMesh.boneWeights = m_BoneWeights.ToArray();
		m_SkinnedMeshRenderer.sharedMesh.bindposes = m_Bindposes.ToArray();
		m_SkinnedMeshRenderer.sharedMesh.RecalculateBounds();

		// パート破棄
		for (int nPartsNo = 0; nPartsNo < m_PartsObjectList.Length; ++nPartsNo)
		{
			if (m_PartsObjectList[nPartsNo] != null)
			{
				lorriMex.RLib.Destroy(m_PartsObjectList[nPartsNo], 0f);
				m_PartsObjectList[nPartsNo] = null;
			}
		}

		m_BoneWeights.Clear();
		m_CombineInstances.Clear();
		m_Materials.Clear();
		m_Bindposes.Clear();
		m_BoneIndexRplaceDic.Clear();
	}

	private void OnDestroy()
	{
		Reset();
	}

	/// <summary>
	/// After this the renderer field is null, so Initialize must run again before Combine, which
	/// dereferences it without a check.
	/// </summary>
	public void Reset()
	{
		if (m_SkinnedMeshRenderer != null)
		{
			if (m_SkinnedMeshRenderer.sharedMesh != null)
			{
				UnityEngine.Object.DestroyImmediate(m_SkinnedMeshRenderer.sharedMesh);
				m_SkinnedMeshRenderer.sharedMesh = null;
			}
			m_SkinnedMeshRenderer.bones = null;
			UnityEngine.Object.Destroy(m_SkinnedMeshRenderer.gameObject);
			m_SkinnedMeshRenderer = null;
		}

		for (int nPartsNo = 0; nPartsNo < m_PartsObjectList.Length; ++nPartsNo)
		{
			if (m_PartsObjectList[nPartsNo] != null)
			{
				lorriMex.RLib.Destroy(m_PartsObjectList[nPartsNo], 0f);
				m_PartsObjectList[nPartsNo] = null;
			}
		}
		m_SkinnedMeshRenderer = null;
	}

	/// <summary>
	/// Builds the combine object only when no renderer exists yet; a repeat Initialize returns the
	/// existing renderer without rebuilding the bone name map.
	/// </summary>
	private SkinnedMeshRenderer _RootBoneInitialize()
	{
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		transform.localRotation = Quaternion.identity;

		if (m_SkinnedMeshRenderer == null)
		{
			//一時スキンメッシュがあれば削除
			SkinnedMeshRenderer[] sks = GetComponentsInChildren<SkinnedMeshRenderer>();
			if(sks!=null)
			{
				// Any skinned mesh objects already under this transform are destroyed first so
				// they don't render alongside the combined one.
				for (int i=0; i<sks.Length; ++i)
				{
					UnityEngine.Object.Destroy(sks[i].gameObject);
					sks[i] = null;
				}
			}
			m_RootBoneDictionaryList.Clear();
			for (int nBoneNo = 0; nBoneNo < m_RootBoneList.Count; ++nBoneNo)
			{
				m_RootBoneDictionaryList.Add(m_RootBoneList[nBoneNo].name, nBoneNo);
			}
			// 最終的な SkinnedMeshRenderer を統合するためのゲームオブジェクトを作成する
			GameObject combineSkinnedMeshObject = new GameObject("CombineSkinnedMesh");

			combineSkinnedMeshObject.transform.SetParent(transform, false);
			combineSkinnedMeshObject.transform.localPosition = Vector3.zero;
			combineSkinnedMeshObject.transform.localScale = Vector3.one;
			combineSkinnedMeshObject.transform.localRotation = Quaternion.identity;
			combineSkinnedMeshObject.layer = m_LayerNo;
			m_SkinnedMeshRenderer = combineSkinnedMeshObject.AddComponent<SkinnedMeshRenderer>();
		}
		return m_SkinnedMeshRenderer;
	}

	/// <summary>
	/// Returns the root list index for a bone name, or -1 when the name is not registered.
	/// </summary>
	private int _GetBoneIndex(string bone_name)
	{
		if(m_RootBoneDictionaryList.ContainsKey(bone_name) == true)
		{
			return m_RootBoneDictionaryList[bone_name];
		}
		return -1;
	}

	public void EditorFind()
	{



	}
}
}
