/*
 * Runs the battle effect script commands. It can load an effect under a display label into
 * ScpManager's effect list and play a looked-up effect in four ways: at a map cell, at a
 * character's base position, attached to a character model, or on one of its bones. It can also
 * destroy an effect or start a camera quake. Each command reads its tokens in a fixed order after
 * the two skipped tokens and the command word, and every call ends the line.
 */
using lorriMex;
using UnityEngine;

public class ScpFuncEft
{

    public int func(ScpCopyData scp_data, int line_pos)
    {
        var data = scp_data.line[line_pos];

        // pass冗長コード
        data.listPos += 2;

        // SCPコード種別
        string type = data.list[data.listPos];
        data.listPos++;

        switch (type)
        {
            case "LOAD":

                {
                    // エフェクト名
                    string eft_label = data.list[data.listPos];
                    data.listPos++;
                    string disp_label = data.list[data.listPos];
                    data.listPos++;

                    // The script label selects a row of the Effect table. BattleEffectInfo loads
                    // that row's EffectLabel, and disp_label is the key under which the loaded
                    // effect is stored.
                    Effect effectData = ExcelDBController.GetDataEffect(eft_label);

                    BattleEffectInfo info = new BattleEffectInfo(eEffectTargetType.NONE);
                    info.Load(effectData.EffectLabel);
                    // The effect is created with target type NONE and only stored here, not
                    // played.
                    SingletonMonoBehaviour<ScpManager>.I.effectList.Add(disp_label, info);
                    break;
                }


            case "PLAY_POS":

                {
                    // エフェクト名
                    string eft_label = data.list[data.listPos];
                    data.listPos++;

                    // PLAY_* and STOP find their effect through ScpManager.GetEffectInfo, the same
                    // manager whose effectList LOAD fills.
                    int map_x = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;
                    int map_y = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;
                    // ループ有無
                    string loop = data.list[data.listPos];
                    data.listPos++;
                    // 終了時削除
                    string del = data.list[data.listPos];
                    data.listPos++;

                    BattleEffectInfo info = SingletonMonoBehaviour<ScpManager>.I.GetEffectInfo(eft_label);

                    // The battle scene converts the map grid cell to a world position. The same
                    // point is passed as both positions, with no transform.
                    Vector3 pos = Scene_Battle_Behaviour.R.battle.GetMapPosition(map_x, map_y);
                    info.SetPos(null, pos, pos);

                    // The loop and delete flags are on only for the exact token "TRUE". Any other
                    // text, including lower case, turns them off.
                    info.Play(loop == "TRUE", del == "TRUE");
                    break;
                }

            case "PLAY_CHARA":

                {
                    // エフェクト名
                    string eft_label = data.list[data.listPos];
                    data.listPos++;
                    string chara_label = data.list[data.listPos];
                    data.listPos++;
                    // ループ有無
                    string loop = data.list[data.listPos];
                    data.listPos++;
                    // 終了時削除
                    string del = data.list[data.listPos];
                    data.listPos++;

                    BattleEffectInfo info = SingletonMonoBehaviour<ScpManager>.I.GetEffectInfo(eft_label);

                    CharaInfo listCharaInfo = SingletonMonoBehaviour<ScpManager>.I.GetCharaInfo(chara_label);
                    // The character's base position is read once here, and SetPos receives no
                    // transform, only that snapshot point.
                    Vector3 pos = listCharaInfo.FindPosition(eEffecPos.BASE);
                    info.SetPos(null, pos, pos);

                    info.Play(loop == "TRUE", del == "TRUE");
                    break;
                }

            case "PLAY_CHARA_SET":

                {
                    // エフェクト名
                    string eft_label = data.list[data.listPos];
                    data.listPos++;
                    string set_charalabel = data.list[data.listPos];
                    data.listPos++;
                    // ループ有無
                    string loop = data.list[data.listPos];
                    data.listPos++;
                    // 終了時削除
                    string del = data.list[data.listPos];
                    data.listPos++;

                    BattleEffectInfo info = SingletonMonoBehaviour<ScpManager>.I.GetEffectInfo(eft_label);

                    CharaInfo listCharaInfo = SingletonMonoBehaviour<ScpManager>.I.GetCharaInfo(set_charalabel);
                    Vector3 pos = listCharaInfo.FindPosition(eEffecPos.BASE);
                    // Unlike PLAY_CHARA, this passes the model's transform together with a zero
                    // vector, and the base position goes in the third argument.
                    info.SetPos(listCharaInfo.Model.transform, Vector3.zero, pos);

                    info.Play(loop == "TRUE", del == "TRUE");
                    break;
                }

            case "PLAY_CHARA_BONE_SET":

                {
                    // エフェクト名
                    string eft_label = data.list[data.listPos];
                    data.listPos++;
                    string set_charalabel = data.list[data.listPos];
                    data.listPos++;
                    string bone_type = data.list[data.listPos];
                    data.listPos++;
                    // ループ有無
                    string loop = data.list[data.listPos];
                    data.listPos++;
                    // 終了時削除
                    string del = data.list[data.listPos];
                    data.listPos++;

                    BattleEffectInfo info = SingletonMonoBehaviour<ScpManager>.I.GetEffectInfo(eft_label);

                    CharaInfo listCharaInfo = SingletonMonoBehaviour<ScpManager>.I.GetCharaInfo(set_charalabel);
                    GameObject findObj = null;
                    // bone_type must be BASE, R_HAND, L_HAND, BODY, TOP or HEAD. Any other value
                    // leaves findObj null when its transform is read below.
                    if (bone_type == "BASE")
                    {
                        findObj = listCharaInfo.FindObject(eEffecPos.BASE);
                    }
                    else if (bone_type == "R_HAND")
                    {
                        findObj = listCharaInfo.FindObject(eEffecPos.R_HAND);
                    }
                    else if (bone_type == "L_HAND")
                    {
                        findObj = listCharaInfo.FindObject(eEffecPos.L_HAND);
                    }
                    else if (bone_type == "BODY")
                    {
                        findObj = listCharaInfo.FindObject(eEffecPos.BODY);
                    }
                    else if (bone_type == "TOP")
                    {
                        findObj = listCharaInfo.FindObject(eEffecPos.TOP);
                    }
                    else if (bone_type == "HEAD")
                    {
                        findObj = listCharaInfo.FindObject(eEffecPos.HEAD);
                    }
                    // The bone's transform is passed with both positions set to zero.
                    info.SetPos(findObj.transform, Vector3.zero, Vector3.zero);

                    info.Play(loop == "TRUE", del == "TRUE");
                    break;
                }

            case "STOP":

                {
                    // 表示ラベル
                    string disp_label = data.list[data.listPos];
                    data.listPos++;

                    BattleEffectInfo info = SingletonMonoBehaviour<ScpManager>.I.GetEffectInfo(disp_label);

                    // STOP destroys the looked-up effect but does not remove its entry from
                    // effectList here.
                    info.Destroy();
                    break;
                }

            case "DISP_QUAKE":

                {
                    // 表示秒
                    int time_sec = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    // 表示間隔
                    int term_sec = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    // Milliseconds become seconds, so time 1500 and term 100 give a 1.5 s quake
                    // with a 0.1 s interval.
                    Scene_Battle_Behaviour.R.mapCamera.SetQuake(time_sec / 1000f, term_sec / 1000f, true);
                    break;
                }


            default:
                Debug.LogError("NONE define type::" + type);
                break;
        }

        data.state = eScpLineState.end;
        return 0;
    }

}
