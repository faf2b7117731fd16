/*
 * Extends Map with a bindable PinTapped command, which defaults to null and binds one way; nothing
 * here executes it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace AlroNia.Forms.Views
{
	public class CallelorMap:Map
	{

		public static readonly BindableProperty PinTappedCommandProperty = BindableProperty.Create((CallelorMap x) => x.PinTapped, default(Command), BindingMode.OneWay);

	
		public CallelorMap (MapSpan region) : base (region)
		{
		}

		public Command PinTapped {
			get {
				return (Command)GetValue (PinTappedCommandProperty);
			}
			set {
				SetValue (PinTappedCommandProperty, value);
			}
		}
	}
}
