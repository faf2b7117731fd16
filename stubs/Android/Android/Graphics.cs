// Stands in for Mono.Android's Android.Graphics (Color, Typeface) and Android.Graphics.Drawables
// (Drawable, ColorDrawable, StateListDrawable). Nothing is drawn: each object keeps what it was
// made from, so tests can read it.
namespace Android.Graphics
{
    using Android.Content.Res;

    public partial struct Color
    {
        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public static Color Transparent
        {
            get { return new Color(0, 0, 0, 0); }
        }

        public static Color White
        {
            get { return new Color(255, 255, 255, 255); }
        }

        public override string ToString()
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
        }
    }

    public enum TypefaceStyle
    {
        Normal = 0,
    }

    public partial class Typeface : Java.Lang.Object
    {
        /// <summary>Stand-in: the family or asset file the typeface was made from.</summary>
        public string FamilyName { get; private set; }
        public string Asset { get; private set; }
        public TypefaceStyle Style { get; private set; }

        public static Typeface Create(string familyName, TypefaceStyle style)
        {
            return new Typeface { FamilyName = familyName, Style = style };
        }

        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            return new Typeface { Asset = path };
        }
    }
}

namespace Android.Graphics.Drawables
{
    using System.Collections.Generic;

    public partial class Drawable : Java.Lang.Object
    {
        /// <summary>Stand-in: the resource id of a drawable read from the app's resources.</summary>
        public int ResourceId { get; set; }
    }

    public partial class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public partial class StateListDrawable : Drawable
    {
        /// <summary>Stand-in: the states and drawables in the order added.</summary>
        public List<KeyValuePair<int[], Drawable>> States { get; } = new List<KeyValuePair<int[], Drawable>>();

        public void AddState(int[] stateSet, Drawable drawable)
        {
            States.Add(new KeyValuePair<int[], Drawable>(stateSet, drawable));
        }
    }
}
