/*
 * Wraps one Activity for display and derives text, image and reminder state from it. Setting
 * Activity raises PropertyChanged for every derived property, so bound views refresh after
 * SyncActivity replaces it. The reminder icon name is kept in its own field: the constructor sets
 * it from the calendar, and the add and remove callbacks update it. The calendar, the activities
 * manager and the dialog service are injected; the email, device and analytics services are
 * fetched when needed.
 */
using System;
using System.ComponentModel;
using XLabs.Platform.Device;
using XLabs.Ioc;
using AlroNia.Core.Data;
using AlroNia.Core.Services;
using AlroNia.Core.Managers;
using XLabs.Platform.Services.Email;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace AlroNia.Core.ViewModels
{
	public class ActivityViewModel : INotifyPropertyChanged
	{
		private readonly ActivitiesManager _activitiesManager;
		private readonly IDTWCalendar _callelorCalendar;
		private readonly IDialogService _dialogService;

		public ActivityViewModel(ActivitiesManager activitiesManager, Activity activity, IDTWCalendar callelorCalendar, IDialogService dialogService)
		{
			_activitiesManager = activitiesManager;
			_callelorCalendar = callelorCalendar;
			_dialogService = dialogService;
			// The calendar field must be assigned before this line, since reading HasReminderSet
			// on the next line queries it.
			Activity = activity;
			ReminderImage = HasReminderSet ? "activityCellRemoveReminderIcon.png" : "activityCellAddReminderIcon.png";
		}

		Activity _Activity;

		public Activity Activity
		{
			get 
			{
				return _Activity;
			}
			set 
			{
				if (_Activity == value)
					return;

				_Activity = value;
				OnPropertyChanged ("DescriptionString");
				OnPropertyChanged ("HasReminderSet");
				OnPropertyChanged ("StartEndTimeString");
				OnPropertyChanged ("RegistrationAndCostString");
				OnPropertyChanged ("AdditionalImages");
				OnPropertyChanged ("DateString");
				OnPropertyChanged ("Activity");
			}
		}
		public string DescriptionString
		{
			get { 
				// Reads Activity without a null check, so Activity must be set before this is
				// bound.
				return StripHTML(Activity.Description);
			}
		}

		/// <summary>
		/// Static, so other code can call it without an instance; null or "" gives "".
		/// </summary>
		public static string StripHTML(string HTMLText)
		{
			if (string.IsNullOrEmpty (HTMLText)) {
				return string.Empty;
			}
			// Removes anything between '<' and '>' and keeps the text, e.g. "<b>Free</b> entry"
			// becomes "Free entry". Entities such as "&amp;" are left as they are.
			Regex reg = new Regex( @"<[^>]+>", RegexOptions.IgnoreCase );
			return reg.Replace( HTMLText, "" );
		}

		public bool HasReminderSet
		{
			get 
			{ 
				// Asks the calendar on every read; no result is cached.
				return _callelorCalendar.ActivityHasEventInCalender(Activity);
			}
		}

		public string StartEndTimeString
		{
			get {
				// "t" is the current culture's short time pattern, so under en-US a 9:00 to 10:30
				// activity reads "9:00 AM - 10:30 AM".
				var startTime = string.Format ("{0:t}", Activity.StartDateTime);
				var endTime = string.Format ("{0:t}", Activity.EndDateTime);
				return string.Format ("{0} - {1}", startTime, endTime);
			}
		}

		public string RegistrationAndCostString
		{
			get {
				// Only a cost of exactly 0 counts as free; any other value picks the paid text,
				// and the two parts are joined as "cost | registration".
				var costString = Activity.RegistrationCost == 0 ? AppResources.CALLELORActivityDetailCostFreeString : AppResources.CALLELORActivityDetailCostPaidString;
				var registrationString = Activity.RegistrationRequired ? AppResources.CALLELORRegistrationFilterRequiredID : AppResources.CALLELORRegistrationFilterNotRequiredID;
				return string.Format ("{0} | {1}", costString, registrationString);
			}
		}

		public List<Resource> AdditionalImages
		{
			get {
				// Builds a new list on each read, so callers get fresh Resource objects every
				// time.
				var images = new List<Resource>();
				if (Activity != null && !string.IsNullOrEmpty(Activity.AdditionalImages))
				{
					// For example "a.png;b.png" gives two resources. Every segment is kept, so a
					// trailing ';' also adds one with an empty RemoteUrl.
					var urls = Activity.AdditionalImages.Split(';');
					foreach(var url in urls )
					{
						var resource = new Resource{ RemoteUrl = url };
						images.Add(resource);
					}
				}

				return images;
			}
		}

		double _DistanceToCurrentLocation;

		public double DistanceToCurrentLocation
		{
			get 
			{ 
				return _DistanceToCurrentLocation;
			}
			set 
			{
				if (_DistanceToCurrentLocation == value)
					return;

				_DistanceToCurrentLocation = value;
				OnPropertyChanged("DistanceToCurrentLocation");
			}
		}

		public string DateString
		{
			get {
				// "D" is the long date pattern of the current culture, upper-cased with that
				// culture's rules.
				var dateString = Activity.StartDateTime.Date.ToString ("D").ToUpper ();
				return dateString ?? "N/A";
			}
		}

		string _ReminderImage;

		public string ReminderImage
		{
			get {
				return _ReminderImage;
			}
			set {
				if (string.Equals (_ReminderImage, value, StringComparison.InvariantCultureIgnoreCase))
					return;
				_ReminderImage = value;
				OnPropertyChanged ("ReminderImage");
			}
		}

		public async Task SyncActivity()
		{
			if (Activity == null)
				return;

			// Only the Id is sent; a null result leaves the current Activity and its bindings as
			// they are.
			var activity = await _activitiesManager.SyncActivity(Activity.Id);
			if (activity != null)
			{
				Activity = activity;
			}
		}

		public void AddToCalender()
		{
			// The callback runs once the calendar finishes. On success the activity is saved first
			// and the add is logged after the save completes.
			_callelorCalendar.AddActivityToCalendar(Activity, async delegate(bool success)
			{
				if (success)
				{
					await _activitiesManager.SaveActivity(Activity);
					LogDidAddActivityToCalendarEvent(Activity);
				}

				// After a successful add the icon offers removal; on failure it stays as the add
				// icon.
				ReminderImage = success ? "activityCellRemoveReminderIcon.png" : "activityCellAddReminderIcon.png";
			});
		}

		public void RemoveFromCalender()
		{
			_callelorCalendar.RemoveActivityFromCalendar(Activity, async delegate(bool success)
			{
				if (success)
				{
					// Clears the stored event id before saving, so the saved activity no longer
					// refers to the removed event.
					Activity.CalenderEventID = string.Empty;
					await _activitiesManager.SaveActivity(Activity);
				}

				ReminderImage = success ? "activityCellAddReminderIcon.png" : "activityCellRemoveReminderIcon.png";
			});
		}

		/// <summary>
		/// async void, so callers cannot await it and exceptions are not returned to them; with no
		/// contact address it returns without any message.
		/// </summary>
		public async void SendEmailToActivity()
		{
			if(string.IsNullOrEmpty(Activity.ContactEmailAddress))
				return;

			var emailService = Xamarin.Forms.DependencyService.Get<IEmailService> ();
			if (emailService != null && emailService.CanSend) {
				// Opens a draft addressed to the contact address. When no service is registered or
				// it cannot send, an alert is shown instead.
				emailService.ShowDraft (string.Empty, string.Empty, false, Activity.ContactEmailAddress);
			} else {
				await _dialogService.DisplayAlert(AppResources.CanNotSendEmailAlertTitle, AppResources.CanNotSendEmailAlertMessage, AppResources.GenralOkAction);
			}
		}

		public bool HasValidPhoneNumber()
		{
			// Checks only that the number is non-empty, not its format.
			return ! string.IsNullOrEmpty (Activity.ContactPhoneNumber);
		}

		public void CallActivityPhone()
		{
			if(string.IsNullOrEmpty(Activity.ContactPhoneNumber))
				return;
			
			// Resolved through the XLabs container; if none is registered, nothing is dialled.
			var device = Resolver.Resolve<IDevice> ();
			if (device != null) {
				device.PhoneService.DialNumber (Activity.ContactPhoneNumber);
			}
		}

		void LogDidAddActivityToCalendarEvent(Activity activity)
		{
			// Id 42 with title "Yoga" is sent as "42-Yoga".
			var trackProperties = new Dictionary<string, string>
			{ 
				{ "ActivityIdTitle", string.Format("{0}-{1}", activity.Id, activity.Title)}
			};

			Xamarin.Insights.Track("added_activity_calendar", trackProperties);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public virtual void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null) {
				PropertyChanged (this, new PropertyChangedEventArgs (propertyName));
			}
		}
	}
}
