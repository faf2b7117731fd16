/*
 * A single call that starts Xamarin Insights with the given API key.
 */
namespace AlroNia.Core.InAppAnalytics
{
    public interface IInitializeXamarinInsights
    {
        void Init(string apiKey);
    }
}
