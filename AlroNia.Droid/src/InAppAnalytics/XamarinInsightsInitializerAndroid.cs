/*
 * Registers with the Xamarin.Forms dependency service an Android implementation that starts
 * Xamarin Insights with the given API key and the application context, skipping the call once
 * Insights is initialized.
 */
[assembly: Xamarin.Forms.Dependency(typeof(AlroNia.Droid.InAppAnalytics.XamarinInsightsInitializerAndroid))]
namespace AlroNia.Droid.InAppAnalytics
{
    using Android.App;
    using Core.InAppAnalytics;
    using Xamarin;

    public class XamarinInsightsInitializerAndroid: IInitializeXamarinInsights
    {
        public void Init(string apiKey)
        {
            if (!Insights.IsInitialized)
            {
                Insights.Initialize(apiKey, Application.Context);
            }
        }
    }
}
