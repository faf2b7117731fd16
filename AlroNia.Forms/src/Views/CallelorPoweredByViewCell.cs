/*
 * Builds a fixed-height list cell with a "Powered by:" caption above a row of three tappable
 * logos. Each logo has its own tap recognizer. A tap raises UrlTapped with that logo's title and
 * link pair. The cell never opens the link itself, so the subscriber decides what to do with it.
 * Layout is a vertical stack holding the caption and a one-row, three-column grid, with one logo
 * per column.
 */
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
	using System;

	/// <summary>
	/// Carries the display title and link of the tapped logo to UrlTapped subscribers. Only this
	/// cell fills it, always with both values set.
	/// </summary>
	public class PoweredByCellEventArgs : EventArgs
	{
		public string Title { get; set; }

		public string Url { get; set; }
	}

    public class CallelorPoweredByViewCell : ViewCell
    {
		/// <summary>
		/// A public delegate field rather than an event, so outside code can also assign or invoke
		/// it directly. It stays null until a handler is attached, and each tap handler checks for
		/// null before calling it, so taps with no subscriber do nothing.
		/// </summary>
		public EventHandler<PoweredByCellEventArgs> UrlTapped;

        public CallelorPoweredByViewCell()
        {
            // A ListView applies a cell's own Height only when its rows are uneven; otherwise the
            // list's RowHeight is used instead of this 100.
            Height = 100;

            var poweredByLabel = new CALLELORMainFontLabel
                                 {
                                     Text =
                                         "Powered by:",
                                     FontSize =
                                         14,
                                     TextColor =
                                         Color.FromHex(
                                             "CED1D1"),
                                     HorizontalOptions =
                                         LayoutOptions.
                                         Center
                                 };

            Image callelorLogo =
                new Image
                {
                    Source =
                        ImageSource.
                        FromFile(
                            "callelorSettingsCALLELORLogo.png"),
                    HeightRequest = 41,
                    WidthRequest = 100,
                    HorizontalOptions =
                        LayoutOptions.
                        Center
                };

			// A single tap triggers it. Each tap builds fresh arguments with this logo's title and
			// link, and passes the cell as sender.
			var callelorLogoTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			callelorLogoTap.Tapped += (sender, args) =>
			{
				if (UrlTapped != null)
				{
					var eventArgs = new PoweredByCellEventArgs { Title = "Event Partner", Url = "http://event-partner.example"};
					UrlTapped(this, eventArgs);
				}
			};

			callelorLogo.GestureRecognizers.Add(callelorLogoTap);



            // Same 41 by 100 size and tap pattern as the first logo; only the image file and the
            // title and link pair differ.
            Image taltetraLogo =
                new Image
                {
                    Source =
                        ImageSource.
                        FromFile(
                            "callelorSettingsTaltetraLogo.png"),
                    HeightRequest = 41,
                    WidthRequest = 100,
                    HorizontalOptions =
                        LayoutOptions.
                        Center
                };

			var taltetraTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			taltetraTap.Tapped += (sender, args) =>
			{
				if (UrlTapped != null)
				{
					var eventArgs = new PoweredByCellEventArgs { Title = "Software Partner", Url = "http://www.software-partner.example"};
					UrlTapped(this, eventArgs);
				}
			};

			taltetraLogo.GestureRecognizers.Add(taltetraTap);



            // Third logo, built the same way; its tap reports a different title and link.
            Image e365Logo =
                new Image
                {
                    Source =
                        ImageSource.
                        FromFile(
                            "callelorSettingsE365Logo.png"),
                    HeightRequest = 41,
                    WidthRequest = 100,
                    HorizontalOptions =
                        LayoutOptions.
                        Center
                };

			var e365Tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			e365Tap.Tapped += (sender, args) =>
			{
				if (UrlTapped != null)
				{
					var eventArgs = new PoweredByCellEventArgs { Title = "City Partner", Url = "http://city-partner.example"};
					UrlTapped(this, eventArgs);
				}
			};

			e365Logo.GestureRecognizers.Add(e365Tap);


            // ColumnDefinitions default to star width, so the three columns split the cell width
            // equally and each logo is centred in its third.
            Grid logosGrid =
                new Grid
                {
                    ColumnDefinitions =
                        new
                        ColumnDefinitionCollection
                        {
                            new ColumnDefinition
                            ()
                            ,
                            new ColumnDefinition
                            ()
                            ,
                            new ColumnDefinition
                            ()
                        },
                    RowDefinitions =
                        new
                        RowDefinitionCollection
                        {
                            new
                            RowDefinition
                            ()
                        }
                };

            // Grid.Children.Add takes column before row, so the logos land in columns 0, 1 and 2
            // of row 0.
            logosGrid.Children.Add(
                callelorLogo,
                0,
                0);
            logosGrid.Children.Add(
                taltetraLogo,
                1,
                0);
            logosGrid.Children.Add(
                e365Logo,
                2,
                0);

            // Thickness here is left 10, top 5, right 10, bottom 0. Start keeps the stack at the
            // top of the 100-high cell instead of stretching it.
            StackLayout mainLayout =
                new StackLayout
                {
                    Padding =
                        new
                        Thickness(
                            10,
                            5,
                            10,
                            0),
                    VerticalOptions =
                        LayoutOptions
                        .Start
                };

            mainLayout.Children.Add(
                poweredByLabel);
            mainLayout.Children.Add(
                logosGrid);
            View = mainLayout;
        }
    }
}
