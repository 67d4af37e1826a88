/*
 * Runs script commands for manual-style image pages kept in ScpManager.imagePrefabList: creating a
 * page, positioning it, toggling it, and animating it in or out. LOAD_MANUAL must run first for a
 * label, because the other commands look the page up by that label. A missing label is logged, but
 * the lookup still follows. ALPHA_IN records the page as ScpManager's current page with its scroll
 * range, ALPHA_OUT clears it, and both refresh the key prompt. Every call ends the line.
 */
using lorriMex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScpFuncImage
{
    public int func(ScpCopyData scp_data, int line_pos)
    {
        var data = scp_data.line[line_pos];

        // pass 冗長コード
        data.listPos += 2;

        // SCPコード種別
        string type = data.list[data.listPos];
        data.listPos++;

        switch (type)
        {
            case "LOAD_MANUAL":
                {
                    // 生成ラベル
                    string load_label = data.list[data.listPos];
                    data.listPos++;

                    // A label that is already loaded is only logged, and the creation and the Add
                    // below still run.
                    if (SingletonMonoBehaviour<ScpManager>.I.imagePrefabList.ContainsKey(load_label))
                    {
                        Debug.LogError("[ScpFuncImage] " + load_label + " is loaded");
                    }

                    // Every page is built from the same Event_Base prefab; only the manual row
                    // chosen by load_label differs.
                    string prefab_name = "Event_Base";
                    string resource_path = (Sbt.i + "Assets/AssetBundle/UIPrefab/Manual/" + prefab_name + ".prefab");

                    // The clone is parented under the message window's hidden object.
                    GameObject hideObj = SingletonMonoBehaviour<ScpMessageWindowManager>.I.GetHideObject();

                    UIManualPage cloneObj = SingletonMonoBehaviour<GlobalParam>.I.poolRes.Load2Create(
                        resource_path, "prefabs", prefab_name, hideObj.transform).GetComponent<UIManualPage>();

                    Manual man = ExcelDBController.GetDataManual(load_label);
                    cloneObj.Initialize(man.ManualLabel);

                    // New pages start inactive, so SET_ACTIVE or ALPHA_IN is needed to show them.
                    cloneObj.SetActive(false);
                    SingletonMonoBehaviour<ScpManager>.I.imagePrefabList.Add(load_label, cloneObj);
                    break;
                }

            case "SET_POS":
                {
                    // 表示ラベル
                    string set_label = data.list[data.listPos];
                    data.listPos++;

                    // 生成X座標
                    int set_x = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;
                    // 生成Y座標
                    int set_y = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    // A missing label is only logged, and the indexer below still runs with that
                    // key.
                    if (!SingletonMonoBehaviour<ScpManager>.I.imagePrefabList.ContainsKey(set_label))
                    {
                        Debug.LogError("[ScpFuncImage] " + set_label + " is not load");
                    }

                    RectTransform rect = SingletonMonoBehaviour<ScpManager>.I.imagePrefabList[set_label].GetComponent<RectTransform>();
                    // Only the anchored position changes. Script values such as 120 and -40 place
                    // the page at (120, -40) in its parent's anchor space.
                    Vector2 size = rect.anchoredPosition;
                    size.x = set_x;
                    size.y = set_y;
                    rect.anchoredPosition = size;
                }
                break;

            case "SET_ACTIVE":
                {
                    // 表示ラベル
                    string active_label = data.list[data.listPos];
                    data.listPos++;

                    // フォーカス
                    string focus = data.list[data.listPos];
                    data.listPos++;

                    // フォーカスをウインドウから剥がす
                    if (focus == "TRUE")
                    {
                        SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetActive(true);
                    }

                    if (!SingletonMonoBehaviour<ScpManager>.I.imagePrefabList.ContainsKey(active_label))
                    {
                        Debug.LogError("[ScpFuncImage] " + active_label + " がロードされていません");
                    }
                    // The page's active flag follows the same token. "TRUE" shows the page and
                    // also calls SetActive(true) on the message window. Any other value hides the
                    // page and leaves the window alone.
                    SingletonMonoBehaviour<ScpManager>.I.imagePrefabList[active_label].SetActive(focus == "TRUE");

                }
                break;

            case "ALPHA_IN":
                {
                    // 表示ラベル
                    string in_label = data.list[data.listPos];
                    data.listPos++;

                    // 表示方向
                    string anim_type = data.list[data.listPos];
                    data.listPos++;

                    {
                        // フォーカスをウインドウから剥がす
                        SingletonMonoBehaviour<ScpMessageWindowManager>.I.SetActive(true);

                        if (!SingletonMonoBehaviour<ScpManager>.I.imagePrefabList.ContainsKey(in_label))
                        {
                            Debug.LogError("[ScpFuncImage] " + in_label + " がロードされていません");
                        }

                        var hideObj = SingletonMonoBehaviour<ScpManager>.I.imagePrefabList[in_label];
                        // Each direction maps to the opposite move-in: LEFT plays MOVE_RIGHT_IN
                        // and UP plays MOVE_DOWN_IN. An unlisted direction falls back to the alpha
                        // fade.
                        if (anim_type == "LEFT")
                        {
                            hideObj.StartAnimation(lorriMex.eUIAnimation.MOVE_RIGHT_IN);
                        }
                        else if (anim_type == "RIGHT")
                        {
                            hideObj.StartAnimation(lorriMex.eUIAnimation.MOVE_LEFT_IN);
                        }
                        else if (anim_type == "UP")
                        {
                            hideObj.StartAnimation(lorriMex.eUIAnimation.MOVE_DOWN_IN);
                        }
                        else if (anim_type == "DOWN")
                        {
                            hideObj.StartAnimation(lorriMex.eUIAnimation.MOVE_UP_IN);
                        }
                        else
                        {
                            hideObj.StartAnimation(lorriMex.eUIAnimation.ALPHA_IN);
                        }

                        // The shown page becomes ScpManager's current page. Its scroll is reset to
                        // the top and its maximum is taken from the page before the key prompt is
                        // refreshed.
                        SingletonMonoBehaviour<ScpManager>.I.FuncImagePage = hideObj;
                        SingletonMonoBehaviour<ScpManager>.I.FuncImageScrollPos = 0f;
                        SingletonMonoBehaviour<ScpManager>.I.FuncImageScrollMax = hideObj.GetMaxScrollSize();

                        // キーの確認
                        SingletonMonoBehaviour<ScpManager>.I.UpdateKeyAnnounce();
                    }
                }
                break;

            case "ALPHA_OUT":
                {
                    // 表示ラベル
                    string out_label = data.list[data.listPos];
                    data.listPos++;

                    // 表示方向
                    string anim_type = data.list[data.listPos];
                    data.listPos++;

                    {
                        if (!SingletonMonoBehaviour<ScpManager>.I.imagePrefabList.ContainsKey(out_label))
                        {
                            Debug.LogError("[ScpFuncImage] " + out_label + " がロードされていません");
                        }

                        var hideObj = SingletonMonoBehaviour<ScpManager>.I.imagePrefabList[out_label];
                        // When leaving, each direction maps to the same-named move-out, such as
                        // LEFT to MOVE_LEFT_OUT. Unlisted values fade out by alpha.
                        if (anim_type == "LEFT")
                        {
                            hideObj.StartAnimation(lorriMex.eUIAnimation.MOVE_LEFT_OUT);
                        }
                        else if (anim_type == "RIGHT")
                        {
                            hideObj.StartAnimation(lorriMex.eUIAnimation.MOVE_RIGHT_OUT);
                        }
                        else if (anim_type == "UP")
                        {
                            hideObj.StartAnimation(lorriMex.eUIAnimation.MOVE_UP_OUT);
                        }
                        else if (anim_type == "DOWN")
                        {
                            hideObj.StartAnimation(lorriMex.eUIAnimation.MOVE_DOWN_OUT);
                        }
                        else
                        {
                            hideObj.StartAnimation(lorriMex.eUIAnimation.ALPHA_OUT);
                        }

                        // Clearing the current page leaves the scroll values as they were. The
                        // page stays in imagePrefabList and can be shown again by a later
                        // ALPHA_IN.
                        SingletonMonoBehaviour<ScpManager>.I.FuncImagePage = null;

                        // キーの確認
                        SingletonMonoBehaviour<ScpManager>.I.UpdateKeyAnnounce();
                    }

                }
                break;

            default:
                // An unknown type is logged, and the line still ends.
                Debug.LogError("NONE define map type::" + type);
                break;
        }

        data.state = eScpLineState.end;
        return 0;
    }

}
