/*
 * Builds a welcome screen that lets the user choose between two app modes, TIE and CALLELOR, and
 * reports the choice through DidSelectAppModeEventHandler. The constructor creates every view and
 * places it inside a RelativeLayout by fractions of the page size, but leaves the three labels
 * empty. RefreshUI, an override from CallelorContentPage, builds their formatted text from
 * AppResources, so the labels show nothing until it has run. Each tap handler checks for a
 * subscriber and, if there is one, passes this page and the chosen mode.
 */
using System;
using AlroNia.Core;
using AlroNia.Core.Enums;
using AlroNia.Forms.Views;
using Xamarin.Forms;

namespace AlroNia.Forms.Pages
{
    public class CallelorWelcomePage : CallelorContentPage
{
        /// <summary>
        /// Carries the mode picked by a tap; the page sets it before invoking the handler, and
        /// subscribers read it.
        /// </summary>
        public class AppModeEventArgs : EventArgs
        {
            public Enums.AppMode SelectedAppMode { get; set; }
        }

        /// <summary>
        /// This is a public delegate field, not an event: assigning with = replaces any earlier
        /// subscriber, while += combines them so each one is called on a tap.
        /// </summary>
        public EventHandler<AppModeEventArgs> DidSelectAppModeEventHandler;

        readonly Label _welcomeTextLabel;
        readonly Label _tieTextLabel;
        readonly Label _callelorTextLabel;

        public CallelorWelcomePage()
        {

            var backGroundImage = new Image() { Source = "callelorWelcomePageBackgroundImage.png", Aspect = Aspect.Fill };

            var arrowUpImage = new Image
            {
                Source = "callelorWelcomePageWhiteArrowImage.png",
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = Color.Transparent,
                Aspect = Aspect.AspectFit,
                HeightRequest = 45,
                WidthRequest = 45
            };
            // Right-aligned and anchored to the bottom, so the text sits against the right edge of
            // the right-hand stack, under the arrow.
            _tieTextLabel = new CALLELORMainFontLabel()
            {
                XAlign = TextAlignment.End,
                FontSize = 16,
                VerticalOptions = LayoutOptions.End
            };
            var tieTapGestureRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // With no subscriber the tap is ignored; otherwise the subscriber receives AppMode.TIE
            // with this page as sender.
            tieTapGestureRecognizer.Tapped += (sender, args) => {
                if (DidSelectAppModeEventHandler != null)
                {
                    var eventArgs = new AppModeEventArgs { SelectedAppMode = Enums.AppMode.TIE };
                    DidSelectAppModeEventHandler(this, eventArgs);
                }
            };
            // The recognizer is on the whole stack, so a tap on the arrow, the label or the
            // spacing between them selects TIE.
            var tie = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 10,
                Children = { arrowUpImage, _tieTextLabel },
                GestureRecognizers = { tieTapGestureRecognizer }
            };

            var arrowDownImage = new Image
            {
                Source = "callelorWelcomePageRedArrowImage.png",
                HorizontalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFit,
                HeightRequest = 45,
                WidthRequest = 45,
                BackgroundColor = Color.Transparent
            };

            _welcomeTextLabel = new Label { XAlign = TextAlignment.Center, LineBreakMode = LineBreakMode.WordWrap };

            _callelorTextLabel = new Label();
            var callelorTapGestureRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // Tapping anywhere in the text-and-arrow stack reports AppMode.Callelor.
            callelorTapGestureRecognizer.Tapped += (sender, args) => {
                if (DidSelectAppModeEventHandler != null)
                {
                    var eventArgs = new AppModeEventArgs { SelectedAppMode = Enums.AppMode.CALLELOR };
                    DidSelectAppModeEventHandler(this, eventArgs);
                }
            };
            var callelor = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 10,
                Children = { _callelorTextLabel, arrowDownImage },
                GestureRecognizers = { callelorTapGestureRecognizer }
            };

            const double leftContentPadding = 20.0;
            const double rightContentPadding = 20.0;

            var relativeLayout = new RelativeLayout();
            // Added first so it is drawn beneath the later children. Its size is recomputed from
            // the parent on each layout, so it keeps covering the page when the page size changes.
            relativeLayout.Children.Add(backGroundImage, Constraint.Constant(0), Constraint.Constant(0),
                 Constraint.RelativeToParent((p) =>
                 {
                     return p.Width;
                 }),
                 Constraint.RelativeToParent((p) =>
                 {
                     return p.Height;
                 })
            );
            // For a page 400 wide and 800 high this gives x 20, y 360, width 400 - 40 = 360 and
            // height 800 - 560 - 10 = 230, which is 30% of the height minus 10.
            relativeLayout.Children.Add(_welcomeTextLabel,
                 Constraint.Constant(leftContentPadding),
                 Constraint.RelativeToParent((p) =>
                 {
                     return p.Height * 0.45;
                 }),
                 Constraint.RelativeToParent((p) =>
                 {
                     return p.Width - (leftContentPadding + rightContentPadding);
                 }),
                 Constraint.RelativeToParent((p) =>
                 {
                     return p.Height - (p.Height * 0.7) - 10;
                 })
            );
            // Takes the left half with a 25 margin; on a 400 by 800 page this is x 25, y 560,
            // width 175 and height 200.
            relativeLayout.Children.Add(callelor,
                Constraint.Constant(25),
                 Constraint.RelativeToParent((p) =>
                 {
                     return p.Height * 0.70;
                 }),
                 Constraint.RelativeToParent((p) =>
                 {
                     return (p.Width / 2) - 25;
                 }),
                 Constraint.RelativeToParent((p) =>
                 {
                     return p.Height * 0.25;
                 })
            );
            // Takes the right half: x starts at the centre, and a width of W/2 - 25 leaves a 25
            // margin on the right that mirrors the left stack. On a 400 by 800 page this is x 200,
            // y 600, width 175 and height 176.
            relativeLayout.Children.Add(tie,
                 Constraint.RelativeToParent((p) =>
                 {
                     return p.Width / 2;
                 }),
                 Constraint.RelativeToParent((p) =>
                 {
                     return p.Height * 0.75;
                 }),
                 Constraint.RelativeToParent((p) =>
                 {
                     return (p.Width / 2) - 25;
                 }),
                 Constraint.RelativeToParent((p) =>
                 {
                     return p.Height * 0.22;
                 })
            );
            Content = relativeLayout;
        }

        /// <summary>
        /// Creates new FormattedString objects on every call and replaces the labels' text, so
        /// repeated calls do not pile up spans.
        /// </summary>
        public override void RefreshUI()
        {
            var formattedString = new FormattedString();
            // The welcome message is three spans with only the middle one bold, at a fixed size of
            // 14 on every platform.
            formattedString.Spans.Add(new Span { Text = AppResources.CALLELORWelcomeScreenMessagePart1, FontFamily = "Verdana", FontSize = 14 });
            formattedString.Spans.Add(new Span { Text = AppResources.CALLELORWelcomeScreenMessagePart2, FontFamily = "Verdana", FontSize = 14, FontAttributes = FontAttributes.Bold });
            formattedString.Spans.Add(new Span { Text = AppResources.CALLELORWelcomeScreenMessagePart3, FontFamily = "Verdana", FontSize = 14 });
            _welcomeTextLabel.FormattedText = formattedString;

            var tieFormattedString = new FormattedString();
            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so
            // these spans are 12 on iOS and 14 on Android.
            tieFormattedString.Spans.Add(new Span{ Text = AppResources.CALLELORWelcomePageGoBackToTIETextPart1, FontFamily = "Verdana", FontSize = Device.OnPlatform(12, 14, 0) });
            tieFormattedString.Spans.Add(new Span{ Text = AppResources.CALLELORWelcomePageGoBackToTIETextPart2, FontFamily = "Verdana", FontSize = Device.OnPlatform(12, 14, 0), FontAttributes = FontAttributes.Bold });
            _tieTextLabel.FormattedText = tieFormattedString;

            var callelorFormattedString = new FormattedString();
            callelorFormattedString.Spans.Add(new Span{ Text = AppResources.CALLELORWelcomePageGoToCALLELORTestPart1, FontFamily = "Verdana", FontSize = Device.OnPlatform(12, 14, 0) });
            callelorFormattedString.Spans.Add(new Span{ Text = AppResources.CALLELORWelcomePageGoToCALLELORTestPart2, FontFamily = "Verdana", FontSize = Device.OnPlatform(12, 14, 0), FontAttributes = FontAttributes.Bold });
            _callelorTextLabel.FormattedText = callelorFormattedString;
        }
    }
}
