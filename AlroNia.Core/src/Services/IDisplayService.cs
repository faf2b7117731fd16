/*
 * Reports the display's DPI scale as a string, not a number.
 */
namespace AlroNia.Core.Services
{
    public interface IDisplayService
    {
		string GetDpiScale();
    }
}
