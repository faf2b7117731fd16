/*
 * A Switch subclass with an empty constructor that adds no behaviour.
 */
using Xamarin.Forms;
using AlroNia.Forms.Views; 
using System.Linq.Expressions;
using AlroNia.Core;
using AlroNia.Core.Data;

namespace AlroNia.Forms.Views
{
	public class TieSwitch : Switch
    {
		public TieSwitch ()
		{
		}
	}
}
