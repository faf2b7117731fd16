/*
 * A map control that adds a bindable PinTapped command; it only stores the command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using AlroNia.Forms.Views;
using System.Linq.Expressions;

namespace AlroNia.Forms.Views
{
    public class TieMap: Map
    {
        
        /// <summary>
        /// Default null with one-way binding; the PinTapped accessors read and write through this
        /// property.
        /// </summary>
        public static readonly BindableProperty PinTappedCommandProperty = BindableProperty.Create<CallelorMap, Command>(x => x.PinTapped, null, BindingMode.OneWay);

        public Command PinTapped
        {
            get { return (Command)GetValue(PinTappedCommandProperty); }
            set
            {
                SetValue(PinTappedCommandProperty, value);
            }
        }

		/// <summary>
		/// The region sets the map's initially visible area.
		/// </summary>
		public TieMap(MapSpan region): base(region)
        {
        }
	}
}
