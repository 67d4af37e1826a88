/*
 * Stores the completion callback handed in by PS5Main; GetAdditionalContents has an empty body and
 * does not invoke it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

// PS5 追加コンテンツ処理
public class PS5Entitlements
{
	private UnityAction<Dictionary<string, bool>> OnComplete;

	public void SetOnComplete(UnityAction<Dictionary<string, bool>> action)
	{
		OnComplete = action;
	}

	public void GetAdditionalContents(List<string> ContentIDList)
	{
	}
}
