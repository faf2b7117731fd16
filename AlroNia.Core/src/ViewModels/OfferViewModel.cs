/*
 * Binds one Offer together with a featured flag. Both setters raise PropertyChanged only when the
 * value changes, and the Offer check compares references. The constructor goes through the
 * setters, but no handler can be attached yet, so no event reaches anyone.
 */
using System.ComponentModel;
using AlroNia.Core.Data;
using AlroNia.Core.Services;
using AlroNia.Core.Managers;

namespace AlroNia.Core.ViewModels
{
	public class OfferViewModel : INotifyPropertyChanged
	{
		/// <summary>
		/// isFeatured defaults to false when omitted.
		/// </summary>
		public OfferViewModel(Offer offer, bool isFeatured = false) 
		{
			Offer = offer;
			IsFeatured = isFeatured;
		}

		Offer _Offer;

		public Offer Offer
		{
			get 
			{
				return _Offer;
			}
			set 
			{
				if (_Offer == value)
					return;

				_Offer = value;
				OnPropertyChanged ("Offer");
			}
		}

		bool _IsFeatured;

		public bool IsFeatured
		{
			get 
			{
				return _IsFeatured;
			}
			set 
			{
				if (_IsFeatured == value)
					return;

				_IsFeatured = value;
				OnPropertyChanged ("IsFeatured");
			}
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
