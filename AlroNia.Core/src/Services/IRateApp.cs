/*
 * A single call that shows the prompt to rate the app.
 */
namespace AlroNia.Core.Services
{
    public interface IRateApp
    {
        void ShowRateApp();
    }
}
