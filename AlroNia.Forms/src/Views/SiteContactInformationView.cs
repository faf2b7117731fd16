using System;
using AlroNia.Core.Constants;
using AlroNia.Core.Data;
using AlroNia.Core.Helpers;
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
	/// <summary>
	/// The contact tab of the site detail page: phone, e-mail, home page and address rows, each
	/// raising its own event when tapped. Setting Site rebuilds the rows.
	/// </summary>
	public class SiteContactInformationView : ContentView
	{
		public event EventHandler PhoneNumberTapped;
		public event EventHandler EmailTapped;
		public event EventHandler HomePageTapped;
		public event EventHandler AddressTapped;

		Site _site;

		public SiteContactInformationView(Site site)
		{
			Site = site;
		}

		public Site Site
		{
			get { return _site; }
			set
			{
				_site = value;
				Content = new TableView
				{
					Intent = TableIntent.Data,
					Root = new TableRoot
					{
						new TableSection
						{
							createRow(_site.PhoneNumber, Images.SiteDetailPhoneNumberIconFileName, () => PhoneNumberTapped),
							createRow(_site.Email, Images.SiteDetailEmailIconFileName, () => EmailTapped),
							createRow(_site.Homepage, Images.SiteDetailHomePageIconFileName, () => HomePageTapped),
							createRow(_site.Address.FullAddressString(), Images.SiteDetailAddressIconFileName, () => AddressTapped)
						}
					}
				};
			}
		}

		/// <summary>
		/// The handler is read at tap time, so handlers added after the rows were built still run.
		/// </summary>
		ViewCell createRow(string text, string iconFileName, Func<EventHandler> tapped)
		{
			var cell = new SiteDetailContactInformationViewCell(text, iconFileName);
			cell.Tapped += (object sender, EventArgs args) => {
				var handler = tapped();
				if(handler != null)
					handler(this, args);
			};
			return cell;
		}
	}
}
