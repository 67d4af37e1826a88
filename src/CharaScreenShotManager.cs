/*
 * Declares an empty singleton MonoBehaviour with no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using lorriMex;

public class CharaScreenShotManager : SingletonMonoBehaviour<CharaScreenShotManager>
{
}
