/*
 * Darkens a list of particle renderers through their "_Dark" shader float and resets that float to
 * 0 when destroyed.
 */
using lorriMex;
using UnityEngine;

public class MapEffectFadeController : MonoBehaviour
{
    //パーティクルを取得
    public System.Collections.Generic.List<ParticleSystemRenderer> findParticleList = new System.Collections.Generic.List<ParticleSystemRenderer>();
    public float maxDark = 0.3f;

    private int DarkID = -1;

    public void SetDarkParam(float value)
    {
        // Mathf.Lerp clamps value to 0..1, so darkness stays between 0 and maxDark; 0.5 with
        // maxDark 0.3 gives 0.15. Only changed values are written.
        float dark = Mathf.Lerp(0f, maxDark, value);

        for (int i = 0; i < findParticleList.Count; i++)
        {
            float prev_value = findParticleList[i].material.GetFloat(DarkID);
            if (dark != prev_value)
            {
                findParticleList[i].material.SetFloat(DarkID, dark);
            }
        }
    }

    private void Awake()
    {
        if (DarkID == -1)
        {
            DarkID = Shader.PropertyToID("_Dark");
        }
    }

    void OnDestroy()
    {
        SetDarkParam(0.0f);
    }
}
