// Stand-in for UnityEngine.U2D.SpriteAtlas: a named set of blank sprites.
using System.Linq;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        private readonly Sprite[] _sprites;

        public SpriteAtlas(params Sprite[] sprites)
        {
            _sprites = sprites;
        }

        /// <summary>
        /// The sprite of that name, or null.
        /// </summary>
        public Sprite GetSprite(string name)
        {
            return _sprites.FirstOrDefault(s => s.name == name);
        }
    }
}
