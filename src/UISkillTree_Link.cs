/*
 * Holds the neighbouring nodes in each of four directions and turns them into node numbers.
 * Initialize sets every direction to -1 and then reads the number from each assigned neighbour's
 * name by stripping the "Skill_" prefix. An unassigned direction stays at -1.
 */
using System.Globalization;
using UnityEngine;
using lorriMex;

public class UISkillTree_Link : MonoBehaviour
{
    public RectTransform Up;
    public RectTransform Down;
    public RectTransform Left;
    public RectTransform Right;

    [EnumListLabel(typeof(eDirect))]
    public int[] no = new int[5];

    // Use this for initialization
    public void Initialize()
    {
        // The array is replaced with a fresh one, so any slot not set below is 0.
        no = new int[5];
        no[(int)eDirect.U] = -1;
        no[(int)eDirect.D] = -1;
        no[(int)eDirect.L] = -1;
        no[(int)eDirect.R] = -1;

        if (Up != null)
        {
            // Example: a neighbour named "Skill_7" gives 7. A name whose remainder is not a number
            // makes int.Parse throw.
            no[(int)eDirect.U] = int.Parse(Up.name.Replace("Skill_", ""), System.Globalization.CultureInfo.InvariantCulture);
        }
        if (Down != null)
        {
            no[(int)eDirect.D] = int.Parse(Down.name.Replace("Skill_", ""), System.Globalization.CultureInfo.InvariantCulture);
        }
        if (Left != null)
        {
            no[(int)eDirect.L] = int.Parse(Left.name.Replace("Skill_", ""), System.Globalization.CultureInfo.InvariantCulture);
        }
        if (Right != null)
        {
            no[(int)eDirect.R] = int.Parse(Right.name.Replace("Skill_", ""), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
