/*
 * Runs inventory script commands: adding or removing equipment, items and runes through
 * GlobalParam.AddHave, and reading the held counts of equipment and items. Each script label first
 * resolves to its data-table row, and the row's own label is the key passed to GlobalParam. Every
 * add or remove ends the line and returns 0.
 */
using lorriMex;

public class ScpFuncItm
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
            case "EQUIP_ADD":

                {
                    string eq_label = data.list[data.listPos];
                    data.listPos++;

                    // 値
                    int add_value = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    // 設定値読み込み
                    Equip eqData = ExcelDBController.GetDataEquip(eq_label);

                    SingletonMonoBehaviour<GlobalParam>.I.AddHave(eqData.EquipLabel, add_value);
                    break;
                }

            case "EQUIP_SUB":

                {
                    string eq_label = data.list[data.listPos];
                    data.listPos++;

                    // 値
                    int sub_value = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    // 設定値読み込み
                    Equip eqData = ExcelDBController.GetDataEquip(eq_label);

                    // Removal reuses AddHave with the negated amount: EQUIP_SUB with 3 calls
                    // AddHave(label, -3).
                    SingletonMonoBehaviour<GlobalParam>.I.AddHave(eqData.EquipLabel, -sub_value);
                    break;
                }

            case "ITEM_ADD":

                {
                    string item_label = data.list[data.listPos];
                    data.listPos++;

                    // 値
                    int add_value = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    // 設定値読み込み
                    Item itemData = ExcelDBController.GetDataItem(item_label);

                    // Items follow the same pattern as equipment, keyed by the Item row's
                    // ItemLabel.
                    SingletonMonoBehaviour<GlobalParam>.I.AddHave(itemData.ItemLabel, add_value);
                    break;
                }

            case "ITEM_SUB":

                {
                    string item_label = data.list[data.listPos];
                    data.listPos++;

                    // 値
                    int sub_value = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    // 設定値読み込み
                    Item itemData = ExcelDBController.GetDataItem(item_label);

                    SingletonMonoBehaviour<GlobalParam>.I.AddHave(itemData.ItemLabel, -sub_value);
                    break;
                }

            case "RUNE_ADD":

                {
                    string rn_label = data.list[data.listPos];
                    data.listPos++;

                    // 値
                    int add_value = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    // 設定値読み込み
                    Rune rnData = ExcelDBController.GetDataRune(rn_label);

                    // Runes follow the same pattern, keyed by the Rune row's RuneLabel.
                    SingletonMonoBehaviour<GlobalParam>.I.AddHave(rnData.RuneLabel, add_value);
                    break;
                }

            case "RUNE_SUB":

                {
                    string rn_label = data.list[data.listPos];
                    data.listPos++;

                    // 値
                    int sub_value = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
                    data.listPos++;

                    // 設定値読み込み
                    Rune rnData = ExcelDBController.GetDataRune(rn_label);

                    SingletonMonoBehaviour<GlobalParam>.I.AddHave(rnData.RuneLabel, -sub_value);
                    break;
                }

            case "GET_EQUIP_NUM":

                {
                    string eq_label = data.list[data.listPos];
                    data.listPos++;

                    // 設定値読み込み
                    Equip eqData = ExcelDBController.GetDataEquip(eq_label);

                    // The count queries return the held number directly and skip the end-of-line
                    // step below. They are the only cases that can return something other than 0,
                    // and they leave data.state unchanged.
                    return SingletonMonoBehaviour<GlobalParam>.I.GetHaveNum(eqData.EquipLabel);
                }


            case "GET_ITEM_NUM":

                {
                    string item_label = data.list[data.listPos];
                    data.listPos++;

                    // 設定値読み込み
                    Item itemData = ExcelDBController.GetDataItem(item_label);

                    return SingletonMonoBehaviour<GlobalParam>.I.GetHaveNum(itemData.ItemLabel);
                }

            default:
                // An unknown type is logged; the line ends and 0 is returned.
                UnityEngine.Debug.LogError("NONE define type::" + type);
                break;
        }

        data.state = eScpLineState.end;
        return 0;
    }

}
