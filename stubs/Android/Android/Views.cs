// Stands in for Mono.Android's Android.Views (View, ViewGroup, ViewStates), Android.Widget (the
// native controls behind the Forms renderers) and Android.Resource's state attribute ids. Nothing
// is drawn: a view records what is set on it, so the host and tests can read it back.
namespace Android.Views
{
    using System.Collections.Generic;
    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;

    public enum ViewStates
    {
        Visible = 0,
        Gone = 8,
    }

    public partial class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public Android.Content.Res.Resources Resources
        {
            get { return Context.Resources; }
        }

        public Drawable Background { get; set; }

        public ViewStates Visibility { get; set; }

        /// <summary>Stand-in: the minimum height and padding (left, top, right, bottom) last set.</summary>
        public int MinimumHeight { get; private set; }
        public int[] Padding { get; private set; } = new int[4];

        public void SetMinimumHeight(int minHeight)
        {
            MinimumHeight = minHeight;
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            Padding = new[] { left, top, right, bottom };
        }

        public void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
        }

        public void DispatchWindowVisibilityChanged(ViewStates visibility)
        {
            // Only this view's own override runs, even on a ViewGroup; on Android a ViewGroup also
            // dispatches the change to each of its children.
            OnWindowVisibilityChanged(visibility);
        }

        protected virtual void OnWindowVisibilityChanged(ViewStates visibility)
        {
        }
    }

    public partial class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context)
            : base(context)
        {
        }

        public int ChildCount
        {
            get { return _children.Count; }
        }

        public void AddView(View child)
        {
            // The same view can be added twice or to two groups here; Android throws
            // IllegalStateException when the child already has a parent.
            _children.Add(child);
        }

        public void RemoveViewAt(int index)
        {
            _children.RemoveAt(index);
        }
    }
}

namespace Android.Widget
{
    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Views;

    public partial class TextView : View
    {
        public TextView(Context context)
            : base(context)
        {
        }

        public string Text { get; set; }

        public Typeface Typeface { get; set; }
    }

    public partial class Button : TextView
    {
        public Button(Context context)
            : base(context)
        {
        }
    }

    public partial class Switch : Button
    {
        public Switch(Context context)
            : base(context)
        {
        }

        public bool Checked { get; set; }

        public Drawable ThumbDrawable { get; set; }
    }

    public partial class ListView : ViewGroup
    {
        public ListView(Context context)
            : base(context)
        {
        }

        public Drawable Divider { get; set; }

        public int DividerHeight { get; set; }
    }
}

namespace Android
{
    public sealed partial class Resource
    {
        public sealed partial class Attribute
        {
            public const int StateEnabled = 16842910;
            public const int StateChecked = 16842912;
            public const int StateSelected = 16842913;
        }
    }
}
