/*
 * A bindable filter choice that holds a label, a selected flag, a section name and a last-in-list
 * flag. Each setter stores its value and raises PropertyChanged only when the value really
 * changes. The two strings are compared ignoring case, so changing only the case of Text or
 * Section keeps the old value and raises no event.
 */
using System;
using System.ComponentModel;

namespace AlroNia.Core.ViewModels
{
	public class ActivityFilterOption : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Does nothing when no handler is attached.
		/// </summary>
		public virtual void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null) {
				PropertyChanged (this, new PropertyChangedEventArgs (propertyName));
			}
		}

		string _Text;

		public string Text
		{ 
			get
			{
				return _Text;
			}
			set
			{
				// A null value equals a null field here, so assigning null twice raises one event
				// at most.
				if (string.Equals (_Text, value, StringComparison.InvariantCultureIgnoreCase))
					return;
				_Text = value;
				OnPropertyChanged("Text");
			}
		}

		bool _IsSelected;

		public bool IsSelected
		{ 
			get
			{
				return _IsSelected;
			}
			set
			{
				if (_IsSelected == value)
					return;
				_IsSelected = value;
				OnPropertyChanged("IsSelected");
			}
		}

		string _Section;

		public string Section
		{ 
			get
			{
				return _Section;
			}
			set
			{
				if (string.Equals (_Section, value, StringComparison.InvariantCultureIgnoreCase))
					return;
				_Section = value;
				OnPropertyChanged("Section");
			}
		}

		bool _IsLastOption;

		public bool IsLastOption
		{ 
			get
			{
				return _IsLastOption;
			}
			set
			{
				if (_IsLastOption == value)
					return;
				_IsLastOption = value;
				OnPropertyChanged("IsLastOption");
			}
		}



	}
}
