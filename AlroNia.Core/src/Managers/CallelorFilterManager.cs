/*
 * Declares a manager class whose only member is an empty constructor.
 */
using Xamarin.Forms;

namespace AlroNia.Core.Managers
{
	public class CallelorFilterManager
	{
		public CallelorFilterManager()
		{

		}

	}
}
