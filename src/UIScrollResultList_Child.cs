/*
 * Row with no logic of its own; its owner fills the unitList result unit views.
 */
using Cysharp.Text;
using lorriMex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

//戦闘リザルト画面のレベルアップリストコンポーネント
public class UIScrollResultList_Child : ScrollListItemBase_Behaviour
{
    public UIBattleResultUnit[] unitList;
}
