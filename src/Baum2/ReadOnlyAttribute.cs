using UnityEngine;

namespace Baum2
{
    /// <summary>
    /// Marks a serialized field of the imported design as one to show but not to edit.
    /// </summary>
    public class ReadOnlyAttribute : PropertyAttribute
    {
    }
}
