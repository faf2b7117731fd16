/*
 * Header cell for a settings list. A pattern image fills the cell, and a semi-transparent grey box
 * is inset 12 units on every side. A title image is centred near the top of the box, and a white
 * text label fills the rest of the box below it. Positions are chained through RelativeLayout
 * constraints, so the image depends on the box and the label on both. Cell height is chosen per
 * platform, on iOS from the screen height reported by an XLabs display service.
 */
using Xamarin.Forms;
using XLabs.Ioc;

namespace AlroNia.Forms.Views
{
    public class SettingsHeaderViewCell : ViewCell
    {
        #region constructor

        public SettingsHeaderViewCell()
        {

            // Depends on an IDisplay having been registered with the XLabs resolver before this
            // cell is built.
            XLabs.Platform.Device.IDisplay display = Resolver.Resolve<XLabs.Platform.Device.IDisplay>();
            // A height of 1334 gives 240, and 1920 gives 200.
            int iOSHeight = display.Height > 1334 ? 200 : 240;
            

            // iOS uses the value above, Android a fixed 240 and Windows Phone 0.
            Height = Device.OnPlatform(iOSHeight, 240, 0);

            var backgroundImage = new Image() {Aspect = Aspect.AspectFill, Source = ImageSource.FromFile("darkPatternBackgroundImage.png")};
            var backgroundBox = new BoxView() {BackgroundColor = Color.Gray, Opacity = 0.7};

            Image alroNiaImage = new Image() { Aspect = Aspect.Fill, Source = ImageSource.FromFile("alroNiaTitleImage.png") };

            NittiRalrilioLightFontLabel alroNiaLabel = new NittiRalrilioLightFontLabel()
            {
                Text = "Het centrum van Ralrilio is gestart met een pilot met iBeacons. Deze technologie maakt het mogelijk om bezoekers van Ralrilio gericht te voorzien van relevante informatie en nieuwe aanbiedingen door middel van berichtgeving op mobiele telefoons.",
                TextColor = Color.White,
                FontSize = 20,
                XAlign = TextAlignment.Center
            };

            var layout = new RelativeLayout();

            double topContentPadding = 12;
            double leftContentPadding = 12;
            double rightContentPadding = 12;
            double bottomContentPadding = 12;

            double tieLogoTopPadding = 10;
            double yElementSpacing = 10;
            double tieLogoWidth = 150;
            
            // Also subtracted in the label's height constraint, so that space is reserved for the
            // image.
            double tieLogoHeight = Device.OnPlatform(15,18,0);
            

            double leftHeaderTextPadding = 5;
            double rightHeaderTextPadding = 5;
            double bottomHeaderTextPadding = 5;

            // Children are added in drawing order: the box lies over the background, and the image
            // and label lie over the box.
            layout.Children.Add(backgroundImage,
                Constraint.Constant(0), Constraint.Constant(0),
                Constraint.RelativeToParent(p => p.Width), Constraint.RelativeToParent(p => p.Height));

            // With the layout at the origin and sized 400×240, the box spans (12,12) to (388,228),
            // i.e. 376×216.
            layout.Children.Add(backgroundBox, 
                Constraint.RelativeToParent(p => p.Bounds.Left + leftContentPadding), Constraint.RelativeToParent(p => p.Bounds.Top + topContentPadding), 
                Constraint.RelativeToParent(p => p.Width - (leftContentPadding + rightContentPadding)), Constraint.RelativeToParent(p => p.Height - (topContentPadding + bottomContentPadding)));

            // Subtracting half of the 150 width centres the image; its top is 10 below the box
            // top.
            layout.Children.Add(alroNiaImage,
                Constraint.RelativeToParent(p => p.Bounds.Width/2 - tieLogoWidth/2), Constraint.RelativeToView(backgroundBox, (p, v) => v.Bounds.Top + tieLogoTopPadding),
                Constraint.Constant(tieLogoWidth), Constraint.Constant(tieLogoHeight));

            // The label starts 10 below the image and is shorter than the box by 10+15+10+5; on
            // iOS a 216-high box gives 176, leaving 5 units above the box bottom.
            layout.Children.Add(alroNiaLabel,
                Constraint.RelativeToView(backgroundBox, (p, v) => v.Bounds.Left + leftHeaderTextPadding), Constraint.RelativeToView(alroNiaImage, (p, v) => v.Bounds.Bottom + yElementSpacing),
                Constraint.RelativeToView(backgroundBox, (p, v) => v.Bounds.Width - (leftHeaderTextPadding + rightHeaderTextPadding)), Constraint.RelativeToView(backgroundBox, (p, v) => v.Bounds.Height - (tieLogoTopPadding + tieLogoHeight + yElementSpacing + bottomHeaderTextPadding)));


            View = layout;
        }


        #endregion constructor
    }
}
