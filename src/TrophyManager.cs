/*
 * Sends trophy unlocks to the platform trophy driver and queues those that cannot be sent yet.
 * Initialize empties the queue and registers the trophy pack in a coroutine, and m_Initialized
 * becomes true only after the driver's registration finishes. Unlocks requested before that, or
 * while no driver is available, go into m_CodeList. Each TrophyUpdate call then resends at most
 * one queued ID. Check scans the trophy table and awards an entry when either of its present flags
 * is set.
 */
using System.Collections;
using System.Collections.Generic;
using lorriMex;

public class TrophyManager
{
    public static void Initialize()
    {
        m_Initialized = false;

        m_CodeList.Clear();

        GameSystem.I.StartCoroutine(RegisterTrophyPack());
    }
	public static void TrophyUpdate()
    {
        if (!m_Initialized)
        {
            return;
        }

        if (m_CodeList.Count > 0)
        {
            // The oldest ID is sent first.
            GameSystem.I.StartCoroutine(UnlockTrophy(m_CodeList[0]));

            m_CodeList.RemoveAt(0);
        }
    }

    public static void Check()
    {
        for (PSTrophyTableLabel id = PSTrophyTableLabel.NONE; (int)id < 50; id++)
        {
            PSTrophyTable psTrophy = ExcelDBController.GetData(id);

            bool gotPresent0 = GlobalParam.I.Trophy_Check(psTrophy.TrophyPresent[0]);
            bool gotPresent1 = GlobalParam.I.Trophy_Check(psTrophy.TrophyPresent[1]);

            if (gotPresent0 || gotPresent1)
            {
                AwardTrophy((int)id);
            }
        }
    }

    /// <summary>
    /// Marks which of the 50 IDs were already awarded, so each is unlocked at most once; the array
    /// is created on first use.
    /// </summary>
    private static bool[] m_TrophyTestFlg = null;

    private static void AwardTrophy(int ID)
	{
        //まだ未初期化だったら初期化
        if (m_TrophyTestFlg == null || m_TrophyTestFlg.Length != 50)
        {
            m_TrophyTestFlg = new bool[50];
        }

        //もう出しているので０
        if (m_TrophyTestFlg[ID ] == true)
        {
            return ;
        }

        //トロフィー実績フラグを積む
        m_TrophyTestFlg[ID ] = true;


        //どんだけトロフィーもらうんだよ
        GameSystem.I.StartCoroutine(UnlockTrophy(ID));
    }
    
    static bool m_Initialized = false;
    static List<int> m_CodeList = new List<int>(64);

    //トロフィー取得
    public static IEnumerator RegisterTrophyPack()
    {
        if (m_Initialized) yield break;
        
        var drv = Platform_Trophy.Get();
        if(drv == null) yield break;
        
        yield return drv.RegisterTrophyPack();

        m_Initialized = true;
    }

    public static IEnumerator UnlockTrophy(int lockedId)
    {
        if (!m_Initialized)
        {
            m_CodeList.Add(lockedId);
            yield break;
        }
        
        var drv = Platform_Trophy.Get();
        if(drv == null)
        {
            m_CodeList.Add(lockedId);
            yield break;
        }
        
        // The pending queue is passed to the driver together with the ID.
        yield return drv.UnlockTrophy(lockedId, m_CodeList);
    }
}
