/*
 * Holds read-only inspector copies of a text element's font size, leading, alignment, anchored
 * position and size delta.
 */
using UnityEngine;

namespace Baum2
{
    public class RawData : MonoBehaviour
    {
        [SerializeField]
        [ReadOnly]
        public float fontSize;
        [SerializeField]
        [ReadOnly]
        public float leading;
        [SerializeField]
        [ReadOnly]
        public string align;
        [SerializeField]
        [ReadOnly]
        public Vector2 anchoredPosition;
        [SerializeField]
        [ReadOnly]
        public Vector2 sizeDelta;
    }
}
