/*
 * A Switch subclass that adds nothing beyond an empty constructor.
 */
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
	public class CallelorSwitch : Switch
	{
		public CallelorSwitch ()
		{
		}
	}
}
