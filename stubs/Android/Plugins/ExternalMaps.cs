// Stands in for the ExternalMaps plugin's Android implementation: the navigation request goes to the
// phone's maps app as a view intent for its geo: URI, which the host records and prints as opened.
// Stubs.Host makes it CrossExternalMaps.Current.
namespace ExternalMaps.Plugin
{
    using System.Linq;
    using Android.App;
    using Android.Content;
    using ExternalMaps.Plugin.Abstractions;

    public class ExternalMapsAndroid : ExternalMapsImplementation
    {
        public override void NavigateTo(string name, double latitude, double longitude, NavigationType navigationType = NavigationType.Default)
        {
            base.NavigateTo(name, latitude, longitude, navigationType);
            Application.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(Requests.Last())));
        }
    }
}
