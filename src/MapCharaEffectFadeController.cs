/*
 * Applies one alpha value to the material of every listed particle renderer.
 */
using lorriMex;
using System.Collections.Generic;
using UnityEngine;

public class MapCharaEffectFadeController : MonoBehaviour
{
    public List<ParticleSystemRenderer> findParticleList = new List<ParticleSystemRenderer>();

    public void SetDarkParam(float value)
    {
        // Lerp clamps its input, so 1.5 becomes 1 and -0.2 becomes 0.
        float val = Mathf.Lerp(0f, 1f, value); 
        for(int i = 0; i < findParticleList.Count; i++)
        {
            lorriMex.RLib.SetAlpha(findParticleList[i].material, val);
        }
    }
}
