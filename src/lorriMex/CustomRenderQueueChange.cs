namespace lorriMex
{
	using UnityEngine;

	/// <summary>
	/// 任意でレンダリングキューを変更して描画するコンポーネント
	/// </summary>
	[RequireComponent(typeof(Renderer))]
	public class CustomRenderQueueChange : MonoBehaviour
	{
		[SerializeField]
		private Renderer m_Renderer = null;

		/// <summary>
		/// 描画キュー番号 -1ならなにもしない設定
		/// </summary>
		[SerializeField]
		private int m_SetRenderQueue = -1;

		/// <summary>
		/// Unity calls Reset when the component is added or reset in the Inspector, so the renderer
		/// reference fills itself in.
		/// </summary>
		void Reset() {
			FindComponent();
		}

		[ContextMenu("FindComponent")]
		private void FindComponent() {
			m_Renderer = GetComponent<Renderer>();
		}

		void Start() {
			if( m_Renderer == null || m_SetRenderQueue == -1 ) return;
			if( m_Renderer.sharedMaterial != null ) {
				// renderer.material gives this renderer its own copy, so the shared asset keeps
				// its queue. A value of -1 leaves the materials untouched.
				m_Renderer.material.renderQueue = m_SetRenderQueue;
			}

			if( m_Renderer.materials != null ) {
				for(int i = 0; i < m_Renderer.materials.Length ; ++i ) {
					m_Renderer.materials[i].renderQueue = m_SetRenderQueue;
				}
			}
		}

		/// <summary>
		/// renderer.materialはMaterialの複製を作成するのでrenderer.sharedMaterialを設定する
		/// </summary>
		private void SetSharedMaterial() {
			// This writes to the shared assets, so it changes every renderer that uses these
			// materials.
			if( m_Renderer == null ) return;
			if( m_Renderer.sharedMaterial != null ) {
				m_Renderer.sharedMaterial.renderQueue = m_SetRenderQueue;
			}

			if( m_Renderer.sharedMaterials != null ) {
				for(int i = 0; i < m_Renderer.sharedMaterials.Length ; ++i ) {
					m_Renderer.sharedMaterials[i].renderQueue = m_SetRenderQueue;
				}
			}
		}
	}
}
