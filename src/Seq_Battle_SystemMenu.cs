/*
 * A battle sequence that takes its phase names from INIT and END; its awake coroutine waits one
 * frame and registers no phase handlers.
 */
using lorriMex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//=============================================================
// Seq_Battle_SystemMenu
//=============================================================
public class Seq_Battle_SystemMenu : SeqBase
{
	private enum ePhase
	{
		INIT = 0,
		END,
	}
	protected override string GetPhaseName(int no)
	{
		return ((ePhase)no).ToString();
	}

	public override IEnumerator Senece_IAwake()
	{
		yield return null;
	}
}
