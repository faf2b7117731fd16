/*
 * Debug page whose three buttons each clear a shared output label and then call the injected
 * SitesManager: one deletes all local sites, one lists the local sites and one syncs sites. The
 * label sits in a scroll view under the buttons. The delete and sync handlers await the manager
 * call before showing a confirmation alert.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AlroNia.Core.Managers;
using Xamarin.Forms;
using XLabs.Ioc;

namespace AlroNia.Forms.Pages
{
    public class TestSitesDataPage : ContentPage
    {
        #region private fields

        /// <summary>
        /// Shared output for every button; each handler empties it first, and only the list action
        /// writes results back into it.
        /// </summary>
        readonly Label _label;
        /// <summary>
        /// Injected through the constructor; all data operations on this page go through it.
        /// </summary>
        readonly SitesManager _sitesManager;

        #endregion private fields

        #region constructor

        public TestSitesDataPage(SitesManager sitesManager)
        {
            _sitesManager = sitesManager;

            Button deleteAllLocalSitesButton = new Button { Text = "Delete all local sites", HorizontalOptions = LayoutOptions.FillAndExpand };
            // The alert runs only after the awaited delete has finished, so it is not shown if the
            // delete throws.
            deleteAllLocalSitesButton.Clicked += async (sender, args) =>
                                                 {
                                                     clearLabel();
                                                     await deleteAllLocalSites();
                                                     await DisplayAlert("Done","Deleted all local sites","Ok");
                                                 };

            Button getLocalSitesButton = new Button { Text = "Get local sites", HorizontalOptions = LayoutOptions.FillAndExpand };
            getLocalSitesButton.Clicked += (sender, args) =>
                                           {
                                               clearLabel();
                                               getLocalSites();
                                           };



            Button syncSitesButton = new Button { Text = "Sync sites", HorizontalOptions = LayoutOptions.FillAndExpand };
            // Same order as delete: clear, await the sync, then confirm.
            syncSitesButton.Clicked += async (sender, args) =>
                                       {
                                           clearLabel();
                                           await syncSites();
                                           await DisplayAlert("Done","Synched remote sites to disk","Ok");
                                       };

            _label = new Label
                     {
                         Text = "Test data page",
                         HorizontalOptions = LayoutOptions.FillAndExpand,
                         VerticalOptions = LayoutOptions.FillAndExpand
                     };

            // Wrapping the label lets a long list of site names scroll instead of being clipped.
            ScrollView sc = new ScrollView { Content = _label };

            var stack = new StackLayout
                        {
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            Children =
                            {
                                deleteAllLocalSitesButton,
                                getLocalSitesButton,
                                syncSitesButton,
                                sc
                            }
                        };
            
        
            Content = stack;
        }

        #endregion constructor

        #region private methods

        void clearLabel()
        {
            _label.Text = string.Empty;
        }

        async Task deleteAllLocalSites()
        {
            await _sitesManager.DeleteAllLocalSitesWithChildren();
        }


        async Task getLocalSites()
        {
            // Materialising once lets the count and the names come from the same list; for sites
            // named A and B the label reads "Count = 2 \n A\nB", and for none it reads "Count = 0
            // \n ".
            var sites = (await _sitesManager.GetLocalSites()).ToList();
            _label.Text = "Count = " + sites.Count + " \n " + string.Join("\n", sites.Select(s => s.Name));
        }


        async Task syncSites()
        {      
            await _sitesManager.SyncSites();
        }

        #endregion private methods
    }
}
