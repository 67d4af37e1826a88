/*
 * Declares a MonoBehaviour component with no members of its own.
 */
using lorriMex;
using UnityEngine;

public class SoundExecutePlay : MonoBehaviour {
}
