/*
 * A black overlay with a running white activity indicator centred in it and the given message in a
 * white label beneath. The whole layout is built once in the constructor.
 */
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
	public class LoadingContentView : ContentView
	{
		public LoadingContentView (string loadingMessage)
		{
			var loadingIndicator = new ActivityIndicator{				
				Color = Color.White,
				IsRunning = true
			};

			var loadingLabel = new Label {
				TextColor = Color.White,
				Text = loadingMessage
			};

			var loadingOverlayRelativeView = new RelativeLayout ();

			//Setup layout
			var activityIndicatorWidth = 40;
			var activityIndicatorHeight = 40;

			var leftContentPadding = 20;
			var rightContentPadding = 20;
			var bottomContentPadding = 20;

			var yElementSpacing = 10;
			// The 40×40 indicator box is centred: on a 320×480 overlay it sits at (140, 220).
			loadingOverlayRelativeView.Children.Add (
				loadingIndicator,
				Constraint.RelativeToParent (p => p.Width / 2 - activityIndicatorWidth/2),
				Constraint.RelativeToParent (p => p.Height / 2 - activityIndicatorHeight/2),
				Constraint.Constant (activityIndicatorWidth),
				Constraint.Constant (activityIndicatorHeight)
			);

			// The label starts 10 below the indicator. Its height is half the parent minus 50
			// (20+10+20), so it fills down to 20 above the bottom: on a 480-high overlay it spans
			// 270 to 460.
			loadingOverlayRelativeView.Children.Add (
				loadingLabel,
				Constraint.RelativeToParent (p =>  p.Bounds.Left + leftContentPadding),
				Constraint.RelativeToView(loadingIndicator, (layout, view) => view.Bounds.Bottom + yElementSpacing),
				Constraint.RelativeToParent (p =>  p.Width - (leftContentPadding + rightContentPadding)),
				Constraint.RelativeToParent (p =>  p.Height *0.5 - (activityIndicatorHeight / 2 + yElementSpacing + bottomContentPadding))
			);

			Content = loadingOverlayRelativeView;

			Content.BackgroundColor = Color.Black;
		}


	}
}
