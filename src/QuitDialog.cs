/*
 * Declares an empty component class that adds no fields or behavior.
 */
using UnityEngine;
using UnityEngine.UI;


public class QuitDialog : MonoBehaviour
{

}
