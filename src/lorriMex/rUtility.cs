/*
 * Holds two serializable containers. The first is a list wrapper whose indexers take an int or an
 * IConvertible label, clamp reads into range and ignore out-of-range writes. The second is a pair
 * of Japanese and English strings chosen by rLanguageSettings.language.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace lorriMex
{
    /// <summary>
    /// インデクサアクセス.
    /// </summary>
    [Serializable]
    public class rDataList <T, SIndex> : IEnumerable<T> where SIndex : IConvertible
    {
        /// <summary>
        /// Serialized backing store; Count, Length and both indexers tolerate it being null.
        /// </summary>
        [SerializeField] private List<T>     list;

        //===========================================================
        // コンストラクタ
        //===========================================================
        // コンストラクタ
        public rDataList()
        {
            list = new List<T>();
        }

        // List初期化付きコンストラクタ
        public rDataList(List<T> list)
        {
            // Keeps the caller's reference, so later changes through either side are shared.
            this.list = list;
        }

        public rDataList(params T[] list)
        {
            // Copies the params array into a new list.
            this.list = new List<T>( list );
        }
        
        //===========================================================
        // プロパティ
        //===========================================================
        public T this[int idx]
        {
            get
            {
                if (this.list != null)
                {
                    // Reads are clamped into range: -3 becomes 0, and 10 with Count 4 becomes 3.
                    // On an empty list the clamp yields -1 and List indexing throws
                    // ArgumentOutOfRangeException.
                    if( idx < 0 ) { idx = 0; }
                    else if( this.list.Count <= idx ) { idx = this.list.Count - 1; }
                    return this.list[idx];
                }
                return default( T );
            }

            set
            { 
                // Out-of-range writes are dropped without an error.
                if (this.list != null && 0 <= idx && idx < this.list.Count)
                {
                  this.list[idx] = value;
                }
            }
            
        }

        // ===========================================================
        // インデクサ ( rDataIndex型用 )
        // ===========================================================
        public T this[SIndex label]
        {
            get 
            { 
                // Converts the label through IConvertible, e.g. an enum member with underlying
                // value 2 gives index 2; the null argument means no format provider.
                int index = label.ToInt32(null);
                
                if( this.list != null )
                {
                    if( index < 0 ) { index = 0; }
                    else if( this.list.Count <= index ) { index = this.list.Count - 1; }
                    
                    return this.list[index];
                }
                return default( T );
            }
            set 
            { 
                int index = label.ToInt32(null);

                if (this.list != null && 0 <= index && index < this.list.Count)
                {
                    this.list[index] = value;
                }
            }
        }
        
        /// ===========================================================
        /// // List<T> 型
        /// ===========================================================
        public List<T> List
        {
            get { return this.list; }
        }

        /// ===========================================================
        /// 要素数
        /// ===========================================================
        public int Count
        {
            get
            { 
                if( this.list != null ){ return this.List.Count; }
                return 0;
            }
        }
        
        /// ===========================================================
        /// 要素数
        /// ===========================================================
        public int Length
        {
            get
            { 
                if( this.list != null ){ return this.List.Count; }
                return 0;
            }
        }

        // ===========================================================
        // ループアクセス
        // ===========================================================
        public IEnumerator<T> GetEnumerator()
        {
            // Enumerates the backing list directly.
            return this.list.GetEnumerator();
        }

        //非ジェネリック
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add( T o )
        {
          this.list.Add( o );
        }
    }

    /// <summary>
    /// 言語別テキスト(日本語・英語)
    /// </summary>
    [Serializable]
    public class rLanguageText
    {
        public string ja;
        public string en;

        public rLanguageText()
        { 
            ja = ""; en = "";
        }
        /// <summary>
        /// A single text is used for both languages.
        /// </summary>
        public rLanguageText(string _ja)
        {
            ja = _ja; en = _ja;
        }

        public rLanguageText(string _ja, string _en)
        { 
            ja = _ja; en = _en;
        }

        /// <summary>
        /// Returns the field that matches the current language setting, or an empty string for any
        /// other value.
        /// </summary>
        public string Get() {
            if      (rLanguageSettings.language == rLanguageType.JP)  { return ja; }
            else if (rLanguageSettings.language == rLanguageType.EN)  { return en; }
            else                                                      { return ""; }
        }
    }
}
