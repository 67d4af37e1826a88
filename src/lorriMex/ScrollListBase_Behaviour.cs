using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace lorriMex
{
	/// <summary>
	/// スクロールリストの項目の基底
	/// </summary>
	public class ScrollListItemBase_Behaviour : MonoBehaviour
	{
	}

	/// <summary>
	/// スクロールリストの基底.
	/// 見えている分の項目だけを作って使い回し、表示する番号ごとに m_OnUpdate で中身を書き換える.
	/// スクロール位置はピクセル単位 (0 から GetMaxScrollSize まで).
	/// </summary>
	public class ScrollListBase_Behaviour : MonoBehaviour
	{
		/// <summary>
		/// 項目の更新. _index は表示する番号、_selectPos は選択中の番号、_item は使い回している項目.
		/// </summary>
		public delegate void UpdateItemDelegate( int _index, int _selectPos, Component _item );

		[Header("▼ 基本情報")]
		[SerializeField] protected UIAnimation					m_UIAnimation	= null;
		[SerializeField] protected ScrollRect					m_ScrollRect	= null;
		[SerializeField] protected ScrollListItemBase_Behaviour	m_ItemPrefab	= null;
		// 項目1つの大きさ (縦リストなら高さ、横リストなら幅)
		[SerializeField] protected float						m_ItemSize		= 0.0f;
		// 項目が無い時のメッセージ
		[SerializeField] protected TextMeshProUGUI				m_NoneMessage	= null;

		protected eUIAnimation m_StartAnimation	= eUIAnimation.ALPHA_IN;
		protected eUIAnimation m_EndAnimation	= eUIAnimation.ALPHA_OUT;

		protected UpdateItemDelegate m_OnUpdate = null;

		// 使い回す項目
		protected List<ScrollListItemBase_Behaviour> m_ItemList = new List<ScrollListItemBase_Behaviour>();

		// 項目の総数
		protected int m_ItemAll = 0;
		// 選択中の番号
		protected int m_SelectPos = 0;

		// Lists are used in menus that stop game time, so their animation runs on unscaled time.
		private void Awake()
		{
			m_UIAnimation.SetTimeScaleEnable( false );
		}

		//=============================================================
		// 初期化
		//=============================================================
		/// <summary>
		/// 項目数の設定. 足りない分の項目を作り、スクロール位置は先頭に戻る.
		/// 選択位置はそのまま (呼び出し側で収める).
		/// </summary>
		public void Initialize( int item_all, bool redraw = true )
		{
			m_ItemAll = item_all;

			// Enough items to cover the view plus one partly shown at each edge.
			int create_num = m_ItemAll;
			if( m_ItemSize > 0.0f )
			{
				int view_num = Mathf.CeilToInt( GetViewportSize() / m_ItemSize ) + 1;
				if( view_num < create_num )
				{
					create_num = view_num;
				}
			}
			while( m_ItemList.Count < create_num )
			{
				ScrollListItemBase_Behaviour item = RLib.Instantiate( m_ItemPrefab, m_ScrollRect.content, false );
				m_ItemList.Add( item );
			}

			// コンテンツの大きさ
			Vector2 size = m_ScrollRect.content.sizeDelta;
			if( IsHorizontal() )	size.x = m_ItemAll * m_ItemSize;
			else					size.y = m_ItemAll * m_ItemSize;
			m_ScrollRect.content.sizeDelta = size;

			SetScrollPosition( 0.0f, redraw );
		}

		/// <summary>
		/// 選択位置とスクロール位置を先頭にする
		/// </summary>
		public void InitializePosition()
		{
			m_SelectPos = 0;
			SetScrollPosition( 0.0f, false );
		}

		/// <summary>
		/// 作った項目を削除
		/// </summary>
		public virtual void Destroy()
		{
			for( int i = 0; i < m_ItemList.Count; i++ )
			{
				if( m_ItemList[i] != null )
				{
					RLib.Destroy( m_ItemList[i].gameObject );
				}
			}
			m_ItemList.Clear();
		}

		//=============================================================
		// 表示
		//=============================================================
		/// <summary>
		/// 見えている番号で項目を書き換える
		/// </summary>
		public void Redraw()
		{
			// The first item shows the row at the top of the view; the rest follow in order.
			int top = 0;
			if( m_ItemSize > 0.0f )
			{
				top = (int)( GetScrollPosition() / m_ItemSize );
			}

			for( int i = 0; i < m_ItemList.Count; i++ )
			{
				ScrollListItemBase_Behaviour item = m_ItemList[i];
				int index = top + i;
				if( index >= m_ItemAll )
				{
					item.gameObject.SetSelfActive( false );
					continue;
				}

				item.gameObject.SetSelfActive( true );

				RectTransform rt = item.GetComponent<RectTransform>();
				Vector2 pos = rt.anchoredPosition;
				if( IsHorizontal() )	pos.x = index * m_ItemSize;
				else					pos.y = -index * m_ItemSize;
				rt.anchoredPosition = pos;

				if( m_OnUpdate != null )
				{
					m_OnUpdate( index, m_SelectPos, item );
				}
			}

			if( m_NoneMessage != null )
			{
				m_NoneMessage.enabled = ( m_ItemAll <= 0 );
			}
		}

		//=============================================================
		// スクロール
		//=============================================================
		// 横スクロールか
		private bool IsHorizontal()
		{
			return m_ScrollRect.horizontal && m_ScrollRect.vertical == false;
		}

		/// <summary>
		/// 表示範囲の大きさ
		/// </summary>
		public float GetViewportSize()
		{
			RectTransform viewport = m_ScrollRect.viewport;
			if( viewport == null )
			{
				viewport = m_ScrollRect.GetComponent<RectTransform>();
			}
			return IsHorizontal()? viewport.rect.width : viewport.rect.height;
		}

		/// <summary>
		/// スクロールできる大きさ. 項目全体が表示範囲に収まるなら0.
		/// </summary>
		public float GetMaxScrollSize()
		{
			float size = m_ItemAll * m_ItemSize - GetViewportSize();
			if( size < 0.0f )
			{
				return 0.0f;
			}
			return size;
		}

		public float GetScrollPosition()
		{
			// Read back from the content, as in SetScrollPosition: up for vertical, left for
			// horizontal.
			Vector2 pos = m_ScrollRect.content.anchoredPosition;
			return IsHorizontal()? -pos.x : pos.y;
		}

		/// <summary>
		/// スクロール位置の設定. 0 から GetMaxScrollSize の間に収める.
		/// </summary>
		public void SetScrollPosition( float scroll_pos, bool redraw = true )
		{
			scroll_pos = Mathf.Clamp( scroll_pos, 0.0f, GetMaxScrollSize() );

			Vector2 pos = m_ScrollRect.content.anchoredPosition;
			if( IsHorizontal() )	pos.x = -scroll_pos;
			else					pos.y = scroll_pos;
			m_ScrollRect.content.anchoredPosition = pos;

			if( redraw )
			{
				Redraw();
			}
		}

		//=============================================================
		// 選択位置
		//=============================================================
		public int GetListMax()
		{
			return m_ItemAll;
		}

		public int GetSelectPosition()
		{
			return m_SelectPos;
		}

		/// <summary>
		/// 選択位置だけを変える (スクロール・再描画はしない)
		/// </summary>
		public void SetSelectPos( int select_pos )
		{
			m_SelectPos = select_pos;
		}

		/// <summary>
		/// 選択位置を変え、見える位置までスクロールする
		/// </summary>
		public void SetSelectPosToScroll( int select_pos, bool redraw = true )
		{
			m_SelectPos = select_pos;

			// Scrolls only as far as needed to bring the selected row fully into view.
			float scroll_pos	= GetScrollPosition();
			float item_top		= select_pos * m_ItemSize;
			float item_bottom	= item_top + m_ItemSize;
			if( item_top < scroll_pos )
			{
				scroll_pos = item_top;
			}
			if( item_bottom > scroll_pos + GetViewportSize() )
			{
				scroll_pos = item_bottom - GetViewportSize();
			}
			SetScrollPosition( scroll_pos, redraw );
		}

		/// <summary>
		/// 選択位置を add_pos だけ動かす. 端で止まり、動かなければfalse.
		/// </summary>
		public bool AddSelectPos( int add_pos, bool redraw = true )
		{
			return _MoveSelectPos( m_SelectPos + add_pos, redraw );
		}

		/// <summary>
		/// 選択位置を add_pos ページ分動かす. page_num が0なら表示範囲に入る数を1ページとする.
		/// </summary>
		public bool AddPagePos( int add_pos, int page_num = 0, bool redraw = true )
		{
			if( page_num <= 0 )
			{
				page_num = 1;
				if( m_ItemSize > 0.0f && GetViewportSize() >= m_ItemSize * 2 )
				{
					page_num = (int)( GetViewportSize() / m_ItemSize );
				}
			}
			return _MoveSelectPos( m_SelectPos + add_pos * page_num, redraw );
		}

		private bool _MoveSelectPos( int select_pos, bool redraw )
		{
			if( select_pos >= m_ItemAll )	select_pos = m_ItemAll - 1;
			if( select_pos < 0 )			select_pos = 0;

			if( select_pos == m_SelectPos )
			{
				return false;
			}
			SetSelectPosToScroll( select_pos, redraw );
			return true;
		}

		/// <summary>
		/// 親の中での位置 (ソートリストなどをこの横に出す時に使う)
		/// </summary>
		public Vector2 GetParentPosition()
		{
			return GetComponent<RectTransform>().anchoredPosition;
		}

		//=============================================================
		// アニメーション
		//=============================================================
		public void StartAnimation( bool animation_skip = false )
		{
			// Already open: a repeated call does not restart the animation.
			if( m_UIAnimation.GetAnimationType() != m_StartAnimation )
			{
				m_UIAnimation.StartAnimation( m_StartAnimation );
				if( animation_skip )
				{
					m_UIAnimation.Skip();
				}
			}
		}

		public void EndAnimation()
		{
			// Only an open list plays its closing animation.
			if( m_UIAnimation.GetAnimationType() == m_StartAnimation )
			{
				m_UIAnimation.StartAnimation( m_EndAnimation );
			}
		}

		public void SetDisable()
		{
			m_UIAnimation.SetDisable();
		}

		/// <summary>
		/// 入力を受け付けるか. 開き終わっていて、閉じていないならtrue.
		/// </summary>
		public bool GetUpdateEnable()
		{
			if( m_UIAnimation.GetAnimationType() != m_StartAnimation )
			{
				return false;
			}
			return m_UIAnimation.IsAnimation() == false;
		}
	}
}
