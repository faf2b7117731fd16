// Stands in for Xamarin.Forms.Platform.Android's renderers: ElementChangedEventArgs, Color.ToAndroid,
// and the renderer bases the app's renderers derive from. A renderer is an Android view; given its
// element it makes a stand-in native control (Control) and calls OnElementChanged. Cell renderers
// make the cell's native view in GetCellCore. The host (Stubs.Host) makes them for the elements
// they are registered for when those are shown.
namespace Xamarin.Forms.Platform.Android
{
    using System;
    using AView = global::Android.Views.View;
    using AViewGroup = global::Android.Views.ViewGroup;
    using AContext = global::Android.Content.Context;

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            Func<double, byte> b = v => (byte)Math.Round(Math.Clamp(v, 0, 1) * 255);
            return new global::Android.Graphics.Color(b(self.R), b(self.G), b(self.B), b(self.A));
        }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }

        void SetElement(VisualElement element);
    }

    public class VisualElementRenderer<TElement> : AViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer()
            : base(Forms.Context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element
        {
            get { return Element; }
        }

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (TElement)element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }
    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        public TNativeView Control { get; private set; }

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            base.OnElementChanged(e);
            if (Control == null && e.NewElement != null)
            {
                Control = (TNativeView)Activator.CreateInstance(typeof(TNativeView), Context);
                AddView(Control);
            }
            if (e.NewElement != null)
            {
                e.NewElement.PropertyChanged += (sender, args) => UpdateControl();
                UpdateControl();
            }
        }

        /// <summary>Copies the element's state the host shows onto the native control.</summary>
        internal virtual void UpdateControl()
        {
        }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        internal override void UpdateControl()
        {
            Control.Text = Element.FormattedText != null ? Element.FormattedText.ToString() : Element.Text;
        }
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        internal override void UpdateControl()
        {
            Control.Text = Element.Text;
        }
    }

    public class SwitchRenderer : ViewRenderer<Switch, global::Android.Widget.Switch>
    {
        internal override void UpdateControl()
        {
            Control.Checked = Element.IsToggled;
        }
    }

    public class TableViewRenderer : ViewRenderer<TableView, global::Android.Widget.ListView>
    {
    }

    public class NavigationRenderer : VisualElementRenderer<NavigationPage>
    {
    }

    /// <summary>Shows the tabbed page's children as the activity's action bar tabs.</summary>
    public class TabbedRenderer : VisualElementRenderer<TabbedPage>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);
            var actionBar = (Context as global::Android.App.Activity)?.ActionBar;
            if (actionBar != null && e.NewElement != null)
            {
                actionBar.RemoveAllTabs();
                foreach (var page in e.NewElement.Children)
                {
                    actionBar.AddTab(actionBar.NewTab().SetText(page.Title));
                }
            }
        }
    }

    public class CellRenderer
    {
        public AView GetCell(Cell item, AView convertView, AViewGroup parent, AContext context)
        {
            return GetCellCore(item, convertView, parent, context);
        }

        protected virtual AView GetCellCore(Cell item, AView convertView, AViewGroup parent, AContext context)
        {
            return new AViewGroup(context);
        }
    }

    public class ViewCellRenderer : CellRenderer
    {
    }

    /// <summary>
    /// A text cell's view: a group holding its text and detail. As on Android, a view the list gives
    /// back (convertView) is reused: its two text views get the new cell's texts.
    /// </summary>
    public class TextCellRenderer : CellRenderer
    {
        protected override AView GetCellCore(Cell item, AView convertView, AViewGroup parent, AContext context)
        {
            var cell = (TextCell)item;
            var view = convertView as TextCellView ?? new TextCellView(context);
            view.Text.Text = cell.Text;
            view.Detail.Text = cell.Detail;
            return view;
        }

        private sealed class TextCellView : AViewGroup
        {
            public readonly global::Android.Widget.TextView Text, Detail;

            public TextCellView(AContext context)
                : base(context)
            {
                AddView(Text = new global::Android.Widget.TextView(context));
                AddView(Detail = new global::Android.Widget.TextView(context));
            }
        }
    }
}
