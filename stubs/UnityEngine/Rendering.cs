// Stand-in for UnityEngine's Sprite, Texture2D, SpriteRenderer, Light, Animator and RuntimeAnimatorController and
// for UnityEngine.Rendering's SortingGroup, written from the calls in src/ and the example. Nothing is drawn: the
// renderer shows itself as a line of the printed screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        /// <summary>A blank placeholder sprite for the host; only its name is shown.</summary>
        public static Sprite Create(string name) => new Sprite { name = name };
    }

    public sealed class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public sealed class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public int sortingOrder;

        protected internal override string ScreenContent() =>
            sprite == null ? null : $"{sprite.name}, order {sortingOrder}, at {transform.position}";
    }

    /// <summary>A directional light; the screen shows how high it stands, from the direction it shines in.</summary>
    public sealed class Light : Behaviour
    {
        protected internal override string ScreenContent()
        {
            int height = (int)MathF.Round(MathF.Asin(Mathf.Clamp(-transform.forward.y, -1f, 1f)) / Mathf.Deg2Rad);
            return $"light {Math.Abs(height)}° {(height < 0 ? "below" : "above")} the horizon";
        }
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>Keeps the parameters it is given; there are no clips to play.</summary>
    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<int, bool> _bools = new();
        public RuntimeAnimatorController runtimeAnimatorController;

        public static int StringToHash(string name)
        {
            int hash = 17;
            foreach (char c in name) hash = hash * 31 + c;
            return hash;
        }

        public void SetBool(int id, bool value) => _bools[id] = value;
        public void SetTrigger(int id) => _bools[id] = true;
        public void ResetTrigger(int id) => _bools[id] = false;
    }
}

namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}
