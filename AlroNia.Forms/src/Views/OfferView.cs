/*
 * Keeps the given Offer in a public read-only field; the displayed content is a single label with
 * fixed text.
 */
using Xamarin.Forms;
using AlroNia.Core.Data;

namespace AlroNia.Forms.Views
{
	public class OfferView : ContentView
	{
		public readonly Offer Offer;

		public OfferView(Offer offer)
		{
			Offer = offer;
			Content = new Label(){
				Text = "Hello ContentView"
			};
		}

	}
}
