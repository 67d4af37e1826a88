using UnityEngine;

namespace lorriMex
{
	/// <summary>
	/// 乱数テーブル管理.
	/// シード値からテーブルを作り、現在位置から順に値を取り出す.
	/// シードと現在位置をセーブしておけば、ロード後も同じ値が続く.
	/// </summary>
	public class RandomTableManager : SingletonMonoBehaviour<RandomTableManager>
	{
		// テーブルの大きさ. The code gives no size; 65536 entries are chosen here.
		private const int TABLE_MAX = 65536;

		private int[]	m_Table		= new int[TABLE_MAX];
		private int		m_Seed		= 0;
		private int		m_NowPos	= 0;

		protected override void OnSelfAwake()
		{
			// A table exists from the start; the game sets its own seed later. The seed range is
			// the one Seq_Battle_SaveLoad draws a new seed from.
			Initialize( Random.Range( 0, 65535 ) );
		}

		/// <summary>
		/// テーブルの作成. 現在位置は先頭に戻る.
		/// </summary>
		public void Initialize( int seed )
		{
			m_Seed		= seed;
			m_NowPos	= 0;

			// The same seed always builds the same table.
			System.Random random = new System.Random( seed );
			for( int i = 0; i < m_Table.Length; i++ )
			{
				m_Table[i] = random.Next();
			}
		}

		public int GetSeed()
		{
			return m_Seed;
		}

		public int GetNowPos()
		{
			return m_NowPos;
		}

		public void SetNowPos( int pos )
		{
			m_NowPos = pos % TABLE_MAX;
			if( m_NowPos < 0 ) m_NowPos += TABLE_MAX;
		}

		/// <summary>
		/// 0 から max-1 までの値を取得
		/// </summary>
		public int GetRange( int max )
		{
			return GetRange( 0, max );
		}

		/// <summary>
		/// min から max-1 までの値を取得 (max は含まない)
		/// </summary>
		public int GetRange( int min, int max )
		{
			// An empty range gives min and does not move the position.
			if( max <= min )
			{
				return min;
			}

			int value = m_Table[m_NowPos];
			// Each roll uses the next entry; after the last entry it goes back to the first.
			m_NowPos = ( m_NowPos + 1 ) % TABLE_MAX;

			return min + (int)( (uint)value % (uint)( max - min ) );
		}

		/// <summary>
		/// per% で成功ならtrue
		/// </summary>
		public bool CheckRandomPercent( int per, bool debug = false, string debug_string = null )
		{
			// A roll of 0 to 99 succeeds below per, so 0 never succeeds and 100 always does.
			int value = GetRange( 100 );
			bool result = value < per;

			if( debug )
			{
				rDebug.Log( debug_string + " : " + per + "% roll " + value + " -> " + result );
			}
			return result;
		}

		/// <summary>
		/// 2回の平均で判定. per% が 50 未満ならより成功しにくく、50 以上ならより成功しやすい.
		/// </summary>
		public bool CheckRandomPercentDouble( int per, bool debug = false, string debug_string = null )
		{
			int value1 = GetRange( 100 );
			int value2 = GetRange( 100 );
			int value = ( value1 + value2 ) / 2;
			bool result = value < per;

			if( debug )
			{
				rDebug.Log( debug_string + " : " + per + "% roll " + value1 + "," + value2 + " -> " + result );
			}
			return result;
		}
	}
}
