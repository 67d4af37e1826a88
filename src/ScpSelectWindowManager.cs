/*
 * Builds and runs the choice list. Initialize destroys any previous buttons and creates one button
 * per label from a prefab. It takes each label's text from ScpManager, marks the selected and
 * locked buttons, and gives every button the same width before scaling them in. SetSelectPos moves
 * the highlight. EndAnimation scales out the unchosen buttons, waits, scales out the chosen one,
 * waits again, then destroys the list and hides the window. state tracks the sequence: Init after
 * awake, Idle once buttons exist, Wait while the exit runs, End once they are gone.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using lorriMex;

/**
 * 選択肢ウィンドウのマネージャクラス.
 */
public class ScpSelectWindowManager : SingletonMonoBehaviour<ScpSelectWindowManager>
{
    //  全体
    /** ウィンドウ全体. */
    public GameObject       hideObject             = null;
    public RectTransform    baseRectTransform      = null;

    /// <summary>
    /// The prefab cloned for each choice; each clone is expected to carry a
    /// ScpSelectWindowController.
    /// </summary>
    public Object           selectMessageWindowObject = null;


    /// <summary>
    /// Buttons in label order, so an index here equals the choice index used by SetSelectPos and
    /// GetSelectPos.
    /// </summary>
    List<ScpSelectWindowController> m_SelectWindowList = new List<ScpSelectWindowController>(8);
    /// <summary>
    /// The margin added to the widest label text when sizing every button.
    /// </summary>
    float                           m_SelectWindowWidthSpace = 140.0f;

    /// <summary>
    /// Index of the highlighted choice; IEndAnimation scales this button out last.
    /// </summary>
    int                     m_SelectPos            = 0;

    public enum eState
    {
        Init,
        Idle,
        Wait,
        End
    }

    public eState state { get; set; }


    protected override void OnSelfAwake()
    {
        //	オブジェクトの設定
        hideObject.SetActive(false);
        state = eState.Init;
    }


    public void ListDestroy()
    {
        for (int i = 0; i < m_SelectWindowList.Count; i++)
        {
            // Destroys the button GameObjects, not just their components, then empties the list so
            // indices restart at zero.
            Destroy(m_SelectWindowList[i].gameObject);
        }
        m_SelectWindowList.Clear();
    }

    /// <summary>
    /// ボタンの初期化
    /// </summary>
    /// <param name="label_string_list">表示するボタンの文字列</param>
    public void Initialize(List<string> label_string_list, List<bool> enable_list, int select = 0)
    {
        ListDestroy();
        // The old buttons are already destroyed before this check. A null or empty label list
        // leaves no buttons and logs an error, and state and hideObject keep their previous
        // values.
        if (label_string_list == null || label_string_list.Count <= 0)
        {
            Debug.LogError("Select Message List Error");
            return;
        }

        m_SelectPos = select;
        hideObject.SetActive(true);

        float max_text_size_w = 0.0f;

        //  まずはボタンを生成
        for (int i = 0; i < label_string_list.Count; i++)
        {

            GameObject window_instance = RLib.Instantiate( selectMessageWindowObject, baseRectTransform.transform, false) as GameObject;
            ScpSelectWindowController window_controller = window_instance.GetComponent<ScpSelectWindowController>();

            // ScpManager turns the label into text and exposes it as MessageText, which is read on
            // the next line, so the two calls must stay together.
            SingletonMonoBehaviour<ScpManager>.I.SetMessageLabelToString(label_string_list[i]);
            window_controller.SetText(SingletonMonoBehaviour<ScpManager>.I.MessageText);

            // With no enable list, no button is locked; otherwise a false entry locks that choice.
            if (enable_list == null) window_controller.SetLockImage(false);
            if (enable_list != null) window_controller.SetLockImage(!enable_list[i]);
            window_controller.SetSelect(i == select);

            //	テキスト幅の一番大きいものを取得
            float text_size_w = window_controller.GetTextSizeW();
            // For example, text widths of 180, 240 and 200 leave 240, so every button becomes 140
            // + 240 = 380 wide.
            if( text_size_w > max_text_size_w )
            {
                max_text_size_w = text_size_w;
            }

            //	追記
            RLib.AddEx( m_SelectWindowList, window_controller );
        }

        //  生成したボタンを順次アニメーション
        for (int i = 0; i < label_string_list.Count; i++)
        {
            //	最大テキスト幅を基に画像のサイズを指定
            m_SelectWindowList[i].SetWindowSizeW( m_SelectWindowWidthSpace + max_text_size_w );

            //	アニメーションを開始
            m_SelectWindowList[i].StartAnimation();
        }

        // Idle is set only after every button exists and has started its entry animation.
        state = eState.Idle;
    }

    /// <summary>
    /// 選択肢切り替え
    /// </summary>
    /// <param name="select">切替先のナンバー</param>
    public void SetSelectPos( int select )
    {
        // Every button is updated, so exactly one is highlighted, or none for an index outside the
        // list.
        for( int i = 0; i < m_SelectWindowList.Count; i++ )
        {
            if (i == select)
            {
                m_SelectWindowList[i].SetSelect(true);
            }
            else
            {
                m_SelectWindowList[i].SetSelect(false);
            }
        }
        m_SelectPos = select;
    }

    public int GetListMax()
    {
        return m_SelectWindowList.Count;
    }

    public int GetSelectPos()
    {
        return m_SelectPos;
    }

    public void EndAnimation()
    {
        // Wait is set before the coroutine starts, so a caller reading state sees the exit in
        // progress at once.
        state = eState.Wait;
        StartCoroutine(IEndAnimation());
    }
    IEnumerator IEndAnimation()
    {
        //  ボタンの退場アニメーションをアクティブ
        for (int i = 0; i < m_SelectWindowList.Count; i++)
        {
            // The unchosen buttons scale out first, with no skip.
            if(i != m_SelectPos)m_SelectWindowList[i].EndAnimation(false);
        }
        // The countdown uses Time.deltaTime, so it follows Time.timeScale; about 0.5 s passes
        // before the chosen button leaves.
        float wait_time = 0.5f;
        while (wait_time > 0.0f )
        {
            wait_time -= Time.deltaTime;
            yield return null;
        }

        //  終了演出　-----------------------------------
        //  選ばれたボタンが消える
        m_SelectWindowList[m_SelectPos].EndAnimation(false);
        // Then 1 s for the chosen button's exit before the buttons are destroyed.
        wait_time = 1.0f;
        while (wait_time > 0.0f)
        {
            wait_time -= Time.deltaTime;
            yield return null;
        }

        //  選択肢ウィンドウを破棄
        ListDestroy();
        //	ウィンドウを非アクティブ化
        hideObject.SetActive(false);
        // End marks the choice as finished; Initialize sets Idle again for a new list.
        state = eState.End;
    }
}
