/*
 * Base page that calls the abstract RefreshUI after every OnAppearing, so subclasses reapply their
 * texts each time they are shown.
 */
using Xamarin.Forms;

namespace AlroNia.Forms.Pages
{
    public abstract class CallelorContentPage : ContentPage
    {
        public abstract void RefreshUI();

        protected CallelorContentPage()
        {
            
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            RefreshUI();
        }
    }
}
