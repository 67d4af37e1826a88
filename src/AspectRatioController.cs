using UnityEngine;

/// <summary>
/// The component that GlobalParam adds to its object for a windowed screen; it has no members.
/// </summary>
public class AspectRatioController : MonoBehaviour
{
}
