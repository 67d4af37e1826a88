/*
 * Applies one arithmetic step from a script line to a running value and returns the result.
 */
using lorriMex;

public class ScpFuncFlag
{
    public int func(ScpCopyData scp_data, int line_pos, int now_param)
    {
        // これ以上中身がなければ抜ける
        var data = scp_data.line[line_pos];
        // At least an operator and an operand must remain. For example, with 5 tokens and listPos
        // at 4, the value comes back unchanged.
        if (data.listPos >= data.list.Count - 1) return now_param;

        // 計算種別を取得
        string type = data.list[data.listPos];
        data.listPos++;

        // 計算対象となるパラメータ
        int target_param = 0;

        // ◆比較値
        eScpFunc cslType = SingletonMonoBehaviour<ScpManager>.I.CheckFuncType(line_pos);
        // When the operand is itself a script function, its value comes from UpdateFunc, and this
        // method does not advance listPos in that branch.
        if (cslType != eScpFunc.none)
        {
            target_param = SingletonMonoBehaviour<ScpManager>.I.UpdateFunc(cslType, line_pos);
        }
        else
        {
            target_param = SingletonMonoBehaviour<ScpManager>.I.GetParam(data);
            data.listPos++;
        }

        // 計算する
        if (type == SingletonMonoBehaviour<ScpManager>.I.GeteSystemString(eScpSystem.CHK_TBL_SET))
        {
            now_param = target_param;
        }
        if (type == SingletonMonoBehaviour<ScpManager>.I.GeteSystemString(eScpSystem.CHK_TBL_ADD))
        {
            now_param += target_param;
        }
        if (type == SingletonMonoBehaviour<ScpManager>.I.GeteSystemString(eScpSystem.CHK_TBL_SUB))
        {
            now_param -= target_param;
        }
        if (type == SingletonMonoBehaviour<ScpManager>.I.GeteSystemString(eScpSystem.CHK_TBL_MUL))
        {
            now_param *= target_param;
        }
        if (type == SingletonMonoBehaviour<ScpManager>.I.GeteSystemString(eScpSystem.CHK_TBL_DIV))
        {
            // Division is integer division: 7 DIV 2 gives 3, and a zero operand throws.
            now_param /= target_param;
        }

        // The operator checks are separate ifs, so an operator that matches none leaves now_param
        // as it was.
        return now_param;
    }

}
