using System.Globalization;
using UnityEngine;
using lorriMex;

public class UISkillTree_Link : MonoBehaviour
{
    public RectTransform Up;
    public RectTransform Down;
    public RectTransform Left;
    public RectTransform Right;

    /// <summary>
    /// no holds the index of the neighbouring skill in each direction, parsed from names like
    /// "Skill_3"; -1 means no link. A name with another format throws on parse.
    /// </summary>
    [EnumListLabel(typeof(eDirect))]
    public int[] no = new int[5];

    // Use this for initialization
    public void Initialize()
    {
        no = new int[5];
        no[(int)eDirect.UP] = -1;
        no[(int)eDirect.DOWN] = -1;
        no[(int)eDirect.LEFT] = -1;
        no[(int)eDirect.RIGHT] = -1;

        if (Up != null)
        {
            no[(int)eDirect.UP] = int.Parse(Up.name.Replace("Skill_", ""), System.Globalization.CultureInfo.InvariantCulture);
        }
        if (Down != null)
        {
            no[(int)eDirect.DOWN] = int.Parse(Down.name.Replace("Skill_", ""), System.Globalization.CultureInfo.InvariantCulture);
        }
        if (Left != null)
        {
            no[(int)eDirect.LEFT] = int.Parse(Left.name.Replace("Skill_", ""), System.Globalization.CultureInfo.InvariantCulture);
        }
        if (Right != null)
        {
            no[(int)eDirect.RIGHT] = int.Parse(Right.name.Replace("Skill_", ""), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
