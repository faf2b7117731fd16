/*
 * Replaces the renderer for every Xamarin.Forms TabbedPage. The first time its window visibility
 * changes, it gives each action-bar tab an icon that switches between active and inactive drawable
 * resources. OnElementChanged stores the hosting activity that supplies the ActionBar, so it must
 * run before the visibility callback. The isFirstDesign flag limits this icon setup to one pass
 * per renderer instance.
 */
[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.TabbedPage), typeof(AlroNia.Droid.Renderers.CustomTabbedPageAndroidRenderer))]
namespace AlroNia.Droid.Renderers
{
    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Views;
    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;

    public class CustomTabbedPageAndroidRenderer: TabbedRenderer
    {
        private Activity activity;

        private bool isFirstDesign = true;

        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);
            activity = Context as Activity;
        }

        protected override void OnWindowVisibilityChanged(ViewStates visibility)
        {
            base.OnWindowVisibilityChanged(visibility);
            if (isFirstDesign)
            {
                ActionBar actionBar = activity.ActionBar;
                for (int i = 0; i < actionBar.TabCount; i++)
                {
                    // Tab 0 and tab 1 get their own icons, and every index of 2 or more shares the
                    // accounts icons. With four tabs, tabs 2 and 3 would look the same.
                    int activeImageId = i == 0 ? Resource.Drawable.tabbar_middle_until_now_active : i == 1 ? Resource.Drawable.tabbar_messages_active : Resource.Drawable.tabbar_my_accounts_active;
                    int inactiveImageId = i == 0 ? Resource.Drawable.tabbar_middle_until_now : i == 1 ? Resource.Drawable.tabbar_messages : Resource.Drawable.tabbar_my_accounts;

                    ActionBar.Tab tab = actionBar.GetTabAt(i);

                    var tabBackground = new StateListDrawable();
                    // Selected is added first so a selected tab shows its active image; any other
                    // enabled tab shows the inactive one.
                    tabBackground.AddState(new int[] { Android.Resource.Attribute.StateSelected }, this.Resources.GetDrawable(activeImageId));
                    tabBackground.AddState(new int[] { Android.Resource.Attribute.StateEnabled }, this.Resources.GetDrawable(inactiveImageId));
                    tab.SetIcon(tabBackground);
                }
                // The flag is cleared only after all tabs are done, so later visibility changes do
                // not rebuild the icons.
                isFirstDesign = false;
            }
        }
    }
}
