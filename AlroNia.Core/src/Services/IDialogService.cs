/*
 * Async alerts and action sheets; the two-button alert yields a bool for the chosen button, and
 * the action sheet yields a string.
 */
using System.Threading.Tasks;
namespace AlroNia.Core.Services
{
    public interface IDialogService
    {
        Task DisplayAlert(string title, string message, string cancel);
        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);
        Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons);
    }
}
