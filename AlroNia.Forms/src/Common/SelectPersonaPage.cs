using System;
using System.Windows.Input;
using AlroNia.Core;
using AlroNia.Core.Helpers;
using AlroNia.Forms.Views;
using Xamarin.Forms;

namespace AlroNia.Forms.Common
{
	/// <summary>
	/// Modal page asking who the visitor is; the chosen persona is stored as the activity category
	/// filter, FilterCommand runs and the page closes.
	/// </summary>
	public class SelectPersonaPage : ContentPage
	{
		public ICommand FilterCommand { get; set; }

		public SelectPersonaPage()
		{
			var personaIds = new[] {
				AppResources.CALLELORCategoryFilterAllID,
				AppResources.CALLELORCategoryFilterProfessionalID,
				AppResources.CALLELORCategoryFilterStudentID,
				AppResources.CALLELORCategoryFilterJuniorID,
				AppResources.CALLELORCategoryFilterFanID
			};

			var section = new TableSection();
			foreach (var personaId in personaIds)
			{
				var cell = new CallelorSelectPersonaViewCell(CallelorSelectPersonaViewCell.LineSeparatorStyle.Bottom) {
					Text = personaId
				};
				cell.Tapped += (object sender, EventArgs args) => personaTapped(personaId);
				section.Add(cell);
			}

			Content = new StackLayout {
				Padding = new Thickness(0, 25, 0, 0),
				Children = {
					new CALLELORMainFontLabel {
						Text = AppResources.CALLELORSelectPersonaPageHeaderText,
						FontSize = 22,
						XAlign = TextAlignment.Center
					},
					new TableView {
						Intent = TableIntent.Menu,
						Root = new TableRoot { section }
					}
				}
			};
		}

		/// <summary>
		/// The setting is written before FilterCommand runs, so the filter reads the new value.
		/// </summary>
		void personaTapped(string personaId)
		{
			Settings.SelectedActivityCategoryFilter = personaId;

			Navigation.PopModalAsync();

			if (FilterCommand != null)
			{
				FilterCommand.Execute(null);
			}
		}
	}
}
