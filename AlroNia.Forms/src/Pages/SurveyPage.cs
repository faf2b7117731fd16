/*
 * Collects a 0 to 10 recommendation score and sends it through SurveyManager. The page is used
 * modally: both closing and a successful submit pop a modal. The picker's handler stores the
 * chosen item's text in _selectedScore, and the submit item reads it. Submit alerts and stops when
 * no score is chosen. A failed send also alerts and keeps the page open. On iOS a cancel item
 * closes the page without sending.
 */
using AlroNia.Core;
using AlroNia.Core.Managers;
using AlroNia.Forms.Views;
using Xamarin.Forms;

namespace AlroNia.Forms.Pages
{
	public class SurveyPage : ContentPage
	{
		readonly Picker _picker;

		readonly SurveyManager _surveyManager;
		
		/// <summary>
		/// Holds the picked item's text, not its index; it stays null until the user picks, which
		/// the submit handler checks.
		/// </summary>
		string _selectedScore;

		public SurveyPage(SurveyManager surveyManager)
		{
			Title = "BEOORDEEL";
			BackgroundImage = "whitePatternBackgroundImage.png";

			_surveyManager = surveyManager;

			var headerImage = new Image()
			{
				HeightRequest = 250,
				Aspect = Aspect.Fill,
				Source = Xamarin.Forms.ImageSource.FromFile("surveyHeaderImage.png")
			};

			var explainerLabel = new NittiRalrilioBoldFontLabel
			{
				Text = "Hoe zou je Ralrilio aanbevelen bij vrienden? Beoordeel op een schaal van 0 tot 10",
				XAlign = TextAlignment.Center,
				FontSize = 24
			};

			var submitToolBarItem = new ToolbarItem
			{
				Icon = new FileImageSource{File="doneButtonIcon.png"}
			};

			submitToolBarItem.Clicked += SendSurveyButtonOnClicked;

			// Only iOS gets a cancel item.
			if (Device.OS == TargetPlatform.iOS) 
			{
				var closeToolBarItem = new ToolbarItem
				{
					Icon = new FileImageSource{File="cancelButtonIcon.png"}
				};

				closeToolBarItem.Clicked += CloseSurveyButtonOnClicked;

				ToolbarItems.Add (closeToolBarItem);
			}


			ToolbarItems.Add(submitToolBarItem);

			_picker = new Picker
			{
				Title = "Kies cijfer",
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};

			// Items are added in order, so each index equals its score: index 7 holds "7".
			_picker.Items.Add("0");
			_picker.Items.Add("1");
			_picker.Items.Add("2");
			_picker.Items.Add("3");
			_picker.Items.Add("4");
			_picker.Items.Add("5");
			_picker.Items.Add("6");
			_picker.Items.Add("7");
			_picker.Items.Add("8");
			_picker.Items.Add("9");
			_picker.Items.Add("10");

			_picker.SelectedIndexChanged += (object sender, System.EventArgs args) => 
			{
				_selectedScore = _picker.Items[_picker.SelectedIndex];
			};

			var rl = new RelativeLayout();

			// The values are for iOS, Android and Windows Phone in that order: 45 by 100 on iOS,
			// 50 by 150 on Android.
			var pickerHeight = Device.OnPlatform(45, 50,0);
			var pickerWidth = Device.OnPlatform(100, 150,0);

			rl.Children.Add(headerImage, Constraint.Constant(0), Constraint.Constant(0),
				Constraint.RelativeToParent(p => p.Width), 
				Constraint.Constant(225));
			
			// The label starts 20 below the header image, with a 20 point margin on each side.
			rl.Children.Add(explainerLabel, Constraint.RelativeToParent(p => { return p.Bounds.Left + 20; }),
				Constraint.RelativeToView(headerImage, (layout, view) => { return view.Bounds.Bottom +20; }),
				Constraint.RelativeToParent(p => p.Width - 40));

			// The picker is centred horizontally. With a width of 375 on iOS, x = 187.5 - 50 =
			// 137.5.
			rl.Children.Add(_picker, Constraint.RelativeToParent(p => p.Width/2-pickerWidth/2),
				Constraint.RelativeToView(explainerLabel, (layout, view) => { return view.Bounds.Bottom + 20; }),
				Constraint.Constant(pickerWidth),
				Constraint.Constant(pickerHeight));

			// The ScrollView lets the layout scroll when it is taller than the screen.
			Content = new ScrollView
			{
				Content = rl
			};
		}

		void CloseSurveyButtonOnClicked (object sender, System.EventArgs eventArgs)
		{
			Navigation.PopModalAsync();
		}

		async void SendSurveyButtonOnClicked (object sender, System.EventArgs eventArgs)
		{
			// Without a chosen score, an alert is shown and nothing is sent.
			if (string.IsNullOrEmpty(_selectedScore) ) 
			{
				await DisplayAlert(
					AppResources.CALLELORSurveyPageNoAnswerAlertTitle,
					AppResources.CALLELORSurveyPageNoAnswerAlertMessage,
					AppResources.GeneralDoneAction);

				return;
			}

			// The page closes only after SendSurvey completes; if it throws, the network alert
			// shows and the page stays open.
			try
			{
				await _surveyManager.SendSurvey (_selectedScore);
			}
			catch (System.Exception)
			{
				await DisplayAlert(AppResources.NetworkUnavailableAlertTitle, AppResources.NetworkUnavailableAlertMessage, AppResources.GenralOkAction);
				return;
			}

			await Navigation.PopModalAsync();
		}
	}
}
