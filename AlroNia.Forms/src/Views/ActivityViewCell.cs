/*
 * Shows one activity as a fixed-height list row: a thumbnail fills the cell and the title,
 * location, start/end time and distance labels sit over it, with a reminder icon on the right.
 * Every displayed value comes from bindings against an ActivityViewModel used as the cell's
 * BindingContext. OnBindingContextChanged copies that context into the ActivityViewModel property,
 * so code handling a tap can see which item the cell shows. Tapping the reminder icon raises
 * AddReminderEventHandler with the cell as sender. Positions come from a RelativeLayout in which
 * each text row is placed below the row above it.
 */
using System;
using Xamarin.Forms;
using AlroNia.Core.ViewModels;

namespace AlroNia.Forms.Views
{
	public class ActivityViewCell : ViewCell
	{

		/// <summary>
		/// Null until a binding context is assigned, then updated each time the context changes.
		/// </summary>
		public ActivityViewModel ActivityViewModel { get; private set;}
		/// <summary>
		/// A plain delegate field rather than an event; while it is null, taps on the reminder icon
		/// do nothing.
		/// </summary>
		public EventHandler AddReminderEventHandler;

		private readonly WebCacheImage _thumbImage;
		private Image _addReminderButton;

		public ActivityViewCell()
		{
			// With the layout filling this 150-high row, the reminder icon's y is 150/2 - 35/2 =
			// 57.5 and the distance label's y is 150 - 25 = 125.
			Height = 150;

			_thumbImage = new WebCacheImage ("activityCellPlaceHolderImage.png") {
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			// The placeholder image shows until the bound Thumbnail supplies a source.
			_thumbImage.SetBinding<ActivityViewModel>(WebCacheImage.SourceProperty, sm => sm.Activity.Thumbnail);

			var nameLabel = new CALLELORMainFontLabel () { 
				Text = "N/A", 
				TextColor = Color.White,
				FontSize = 24,
				LineBreakMode = LineBreakMode.TailTruncation
			};

			// The "N/A" text set above is replaced as soon as this binding applies.
			nameLabel.SetBinding<ActivityViewModel>(Label.TextProperty, vm => vm.Activity.Title);

			var locationLabel = new CALLELORMainFontLabel () { 
				Text = "N/A", 
				TextColor = Color.White,
				FontSize = 14,
				LineBreakMode = LineBreakMode.TailTruncation,
				VerticalOptions = LayoutOptions.Center
			};

			locationLabel.SetBinding<ActivityViewModel>(Label.TextProperty, vm => vm.Activity.LocationName);

			var distanceLabel = new CALLELORMainFontLabel () { 
				Text = "N/A", 
				TextColor = Color.White,
				FontSize = 12,
				LineBreakMode = LineBreakMode.TailTruncation,
				XAlign = TextAlignment.End
			};

			// One-way binding through a converter that turns the view model's distance into
			// display text.
			distanceLabel.SetBinding<ActivityViewModel>(Label.TextProperty, vm => vm.DistanceToCurrentLocation, BindingMode.OneWay, new ValueConverters.DistanceToCurrentLocationConverter(), null);

			var timeLabel = new CALLELORMainFontLabel () { 
				Text = "N/A", 
				TextColor = Color.White,
				FontSize = 14,
				VerticalOptions = LayoutOptions.Center
			};

			timeLabel.SetBinding<ActivityViewModel>(Label.TextProperty, vm => vm.StartEndTimeString);

			var icon = new Image {
				Source = "activityCellLocationIcon.png",
				Aspect = Aspect.AspectFit,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};

			var showTimeIcon = new Image {
				Source = "activityCellStartEndTimeIcon.png",
				Aspect = Aspect.AspectFit,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};

			_addReminderButton = new Image {
				Source = "activityCellAddReminderIcon.png",
				Aspect = Aspect.AspectFit
			};

			// This binding overrides the Source set above, so the view model decides which
			// reminder icon is shown.
			_addReminderButton.SetBinding<ActivityViewModel>(Image.SourceProperty, vm => vm.ReminderImage);

			var tapGestureRecognizer = new TapGestureRecognizer {
				NumberOfTapsRequired = 1
			};

			tapGestureRecognizer.Tapped += (object sender, EventArgs args) => 
			{
				// The field is read inside the handler, so a subscriber added after construction
				// still receives taps.
				if(AddReminderEventHandler != null)
					AddReminderEventHandler(this, args);
			};

			_addReminderButton.GestureRecognizers.Add(tapGestureRecognizer);


			var layout = new RelativeLayout ();

			// Added first so that it draws beneath every other child, covering the whole cell.
			layout.Children.Add (_thumbImage,
				Constraint.Constant (0),
				Constraint.Constant (0),
				Constraint.RelativeToParent (p => {
					return p.Width;
				}),
				Constraint.RelativeToParent (p => {
					return p.Height;
				}));

			double leftXPadding = 15;
			double yTopPadding = 35;
			double rightXPadding = 15;
			double bottomYPadding = 5;
			double xElementSpacing = 5;
			double xButtonElementSpacing = 10;
			double yElementSpacing = 5;

			double addReminderButtonWidth = 35;
			double addReminderButtonHeight = 35;

			double locationIconHeight = 15;
			double locationIconWidth = 15;

			double showTimeIconHeight = 15;
			double showTimeIconWidth = 15;

			// The width keeps clear of both paddings, the reminder button and its spacing: in a
			// 320-wide cell, 320 - (15 + 15 + 35 + 10) = 245, ending at x = 260.
			layout.Children.Add (nameLabel, Constraint.Constant (leftXPadding), Constraint.Constant (yTopPadding), Constraint.RelativeToParent(p => p.Width - (leftXPadding + rightXPadding + addReminderButtonWidth + xButtonElementSpacing)), null);
			// A view-relative constraint needs its reference view already in the layout, so rows
			// must be added in this order.
			layout.Children.Add (icon, Constraint.Constant (leftXPadding), Constraint.RelativeToView (nameLabel, (layout1, view) => view.Bounds.Bottom + yElementSpacing), Constraint.Constant(locationIconWidth), Constraint.Constant(locationIconHeight));
			// The label starts at 15 + 15 + 5 = 35, and its width also subtracts the icon and
			// spacing: in a 320-wide cell it is 225, so it also ends at x = 260.
			layout.Children.Add (locationLabel, Constraint.RelativeToView(icon, (layout1, view) => view.Bounds.Right + xElementSpacing), Constraint.RelativeToView(nameLabel, (layout1, view) => view.Bounds.Bottom + yElementSpacing), Constraint.RelativeToParent(p => p.Width - (leftXPadding + locationIconWidth + xElementSpacing + rightXPadding + addReminderButtonWidth + xButtonElementSpacing)), null);

			// This row is chained off the location icon's bottom, not the location label's.
			layout.Children.Add (showTimeIcon, Constraint.Constant (leftXPadding), Constraint.RelativeToView(icon, (layout1, view) => view.Bounds.Bottom + yElementSpacing), Constraint.Constant(showTimeIconWidth), Constraint.Constant(showTimeIconHeight));
			layout.Children.Add (timeLabel, Constraint.RelativeToView(showTimeIcon, (layout1, view) => view.Bounds.Right + xElementSpacing), Constraint.RelativeToView(icon, (layout1, view) => view.Bounds.Bottom + yElementSpacing), Constraint.RelativeToParent(p => p.Width - (leftXPadding + showTimeIconWidth + xElementSpacing + rightXPadding + addReminderButtonWidth + xButtonElementSpacing)), null);

			// Held 15 from the right edge and centred vertically; in a 320-wide cell x = 320 - 50
			// = 270.
			layout.Children.Add (_addReminderButton,
				Constraint.RelativeToParent(p => {
					return p.Width - (addReminderButtonWidth + rightXPadding);
				}),
				Constraint.RelativeToParent(p => {
					return (p.Height / 2) - (addReminderButtonHeight / 2);
				}),
				Constraint.Constant(addReminderButtonWidth),
				Constraint.Constant(addReminderButtonHeight)
			);

			// A 20-high bottom row spanning the width inside both paddings; its end-aligned text
			// finishes 15 from the right edge, under the reminder icon.
			layout.Children.Add (distanceLabel, 
				Constraint.Constant(leftXPadding),
				Constraint.RelativeToParent(p => {
					return p.Height - (bottomYPadding + 20);
				}),
				Constraint.RelativeToParent(p => {
					return p.Width - (leftXPadding + rightXPadding);
				}),
				Constraint.Constant(20));

			View = layout;
		}

		/// <summary>
		/// A context of another type makes the cast throw; a null context leaves the property null.
		/// </summary>
		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();
			ActivityViewModel = (ActivityViewModel) BindingContext;
		}
	}
}
