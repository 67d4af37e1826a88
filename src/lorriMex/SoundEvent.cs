/*
 * Forwards an integer sound effect ID to the SoundManager singleton's PlaySE, with pitch
 * compensation for time scale enabled.
 */
using UnityEngine;
using lorriMex;

namespace lorriMex
{
public class SoundEvent : MonoBehaviour
{
public void OnSEEvent(int param)
{
	lorriMex.SingletonMonoBehaviour<SoundManager>.I.PlaySE(param, true);
}

}
}
