/*
 * A TableView subtype that adds nothing beyond an empty constructor.
 */
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
	public class CallelorMenuTableView :TableView
	{
		public CallelorMenuTableView ()
		{
		}
	}
}
