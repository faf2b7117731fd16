/*
 * Turns a FlurlHttpException into one of two outcomes based on its inner exception.
 * Name-resolution and connection failures show a network-unavailable alert to the user. These come
 * either as an HttpRequestException with a matching HttpRequestError or as a WebException with a
 * matching status. Every other cause is sent to Insights as an error report.
 */
using System.Net;
using System.Net.Http;
using Flurl.Http;
using Xamarin.Forms;

namespace AlroNia.Core.Helpers
{
    public static class ExceptionHandlers
    {
        public static void HandleFlurlHttpException(FlurlHttpException flurlHttpException)
        {
            var webException = flurlHttpException.InnerException as WebException;
            // Null when the inner exception is not an HttpRequestException, so both comparisons
            // below fail and the WebException checks decide.
            var requestError = (flurlHttpException.InnerException as HttpRequestException)?.HttpRequestError;

            // On .NET the name resolution and connect failures come as an HttpRequestException.
            if (requestError == HttpRequestError.NameResolutionError || requestError == HttpRequestError.ConnectionError)
            {
                DisplayNetworkUnavailableNotification();
            }
            // Neither underneath means the cause is not a network-level failure, so it is reported.
            else if (webException == null)
            {
                Xamarin.Insights.Report(flurlHttpException, Xamarin.ReportSeverity.Error);
            }
            else if (webException.Status == WebExceptionStatus.NameResolutionFailure)
            {
                DisplayNetworkUnavailableNotification();
            }
            else if (webException.Status == WebExceptionStatus.ConnectFailure)
            {
                DisplayNetworkUnavailableNotification();
            }
            else
            {
                Xamarin.Insights.Report(flurlHttpException, Xamarin.ReportSeverity.Error);
            }
        }

        private static void DisplayNetworkUnavailableNotification()
        {
            // Needs Application.Current and its MainPage to be set. The returned alert task is not
            // awaited, so this returns before the user dismisses it.
            Application.Current.MainPage.DisplayAlert(AppResources.NetworkUnavailableAlertTitle, AppResources.NetworkUnavailableAlertMessage, AppResources.GenralOkAction);
        }
    }
}
