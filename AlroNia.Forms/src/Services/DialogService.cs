/*
 * Implements the dialog service by forwarding every alert and action sheet to the page that
 * currentPage resolves when each call is made.
 */
using System;
using System.Threading.Tasks;
using AlroNia.Core.Services;
using Xamarin.Forms;

namespace AlroNia.Forms.Services
{
    public class DialogService : IDialogService
    {
        public DialogService()
        {
        }

        public Task DisplayAlert(string title, string message, string cancel)
        {
            var currentPage = this.currentPage();
            return currentPage.DisplayAlert(title, message, cancel);
        }

        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            var currentPage = this.currentPage();
            return await currentPage.DisplayAlert(title, message, accept, cancel);
        }

        public async Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            var currentPage = this.currentPage();
            return await currentPage.DisplayActionSheet(title, cancel, destruction, buttons);
        }

        private Page currentPage()
        {
            // When the main page is a MasterDetailPage, its detail page is used; otherwise the
            // main page itself.
            var page = (Application.Current.MainPage as MasterDetailPage)?.Detail ?? Application.Current.MainPage;
            // If that page is a container such as a navigation or tabbed page, its current child
            // receives the dialog; otherwise the page itself does.
            return (page as IPageContainer<Page>)?.CurrentPage ?? page;
        }
    }
}
