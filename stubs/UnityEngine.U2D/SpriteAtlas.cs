// Stand-in for UnityEngine.U2D.SpriteAtlas (the engine's sprite atlases): the sprites packed in an
// atlas, found by name.
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        // Filled by the loader of the atlas.
        private List<Sprite> m_PackedSprites = new List<Sprite>();

        public Sprite GetSprite(string name)
        {
            foreach (Sprite sprite in m_PackedSprites)
            {
                if (sprite != null && sprite.name == name)
                {
                    return sprite;
                }
            }
            return null;
        }
    }
}
