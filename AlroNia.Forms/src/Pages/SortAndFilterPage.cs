/*
 * Lets the user choose a site sort option and a category filter, keeping the choices in
 * _selectedSortOption and _selectedCategory, which start from Settings. Done writes both back to
 * Settings, closes the modal page and then notifies through Filter and FilterCommand. Cancel only
 * closes the page, so the staged choices are dropped. The sort rows exist only when shouldSort is
 * true, and AddCategories adds the category rows asynchronously after the constructor returns.
 */
using System.Windows.Input;
using Site = AlroNia.Core.Constants.SortAndFilter.Site;
using AlroNia.Core.Repositories;
using AlroNia.Forms.Views;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;
using System;
using AlroNia.Core.Data;
using AlroNia.Core.Helpers;

namespace AlroNia.Forms.Pages
{
    public class SortAndFilterPage : ContentPage
    {
        public ICommand FilterCommand { get; set; }
        public EventHandler Filter { get; set; }

        readonly RepositoriesContainer _repositoriesContainer;
        readonly TableSection _filterSection;

        /// <summary>
        /// Both sort cells stay null when shouldSort is false; their tap handlers are attached only
        /// when the cells are created, so the handlers never run against null cells.
        /// </summary>
        readonly SortAndFilterViewCell _sortOnDistanceCell;
        readonly SortAndFilterViewCell _sortOnAlfabetCell;

        SortAndFilterViewCell _selectedCategoryCell;

        /// <summary>
        /// Maps each category cell's Element Id to its category Id, so the tap handler can recover
        /// the category from the sender. It is keyed by cell rather than by category, so equal
        /// category Ids still get separate entries.
        /// </summary>
        readonly Dictionary<Guid, string> _categories;

        Site.SortOptions _selectedSortOption;
        string _selectedCategory;

        public SortAndFilterPage(RepositoriesContainer repositoriesContainer, bool shouldSort = true)
        {

            Title = "Filter";
            BackgroundImage = "whitePatternBackgroundImage.png";

            _repositoriesContainer = repositoriesContainer;


            _selectedCategory = Settings.SelectedCategoryFilter;
            _selectedSortOption = Settings.SelectedSiteSortOption;

            var root = new TableRoot();

            if (shouldSort)
            {
                _sortOnDistanceCell = new SortAndFilterViewCell("Sorteer op afstand");
                _sortOnDistanceCell.Tapped += SortOnDistanceCellOnTapped;

                _sortOnAlfabetCell = new SortAndFilterViewCell("Sorteer op alfabet");
                _sortOnAlfabetCell.Tapped += SortOnAlfabetCellOnTapped;

                var sortSection = new TableSection("Sorteer")
                {
                    _sortOnDistanceCell,
                    _sortOnAlfabetCell
                };

                root.Add(sortSection);

                // Any stored option other than Distance marks the alfabet cell, so exactly one
                // sort cell starts out selected.
                var sortOption = Settings.SelectedSiteSortOption;

                if (sortOption == Site.SortOptions.Distance)
                {
                    _sortOnDistanceCell.Selected = true;
                }
                else
                {
                    _sortOnAlfabetCell.Selected = true;
                }
            }

            _filterSection = new TableSection("Filter op Categorie");
            root.Add(_filterSection);

            var tableView = new TableView
            {
                Root = root,
                RowHeight = 50,
                BackgroundColor = Color.Transparent,
            };

            var cancelToolbarItem = new ToolbarItem
            {
                Icon = new FileImageSource
                {
                    File = "cancelButtonIcon.png"
                }
            };

            cancelToolbarItem.Clicked += CancelToolbarItemOnClicked;

            var doneToolbarItem = new ToolbarItem()
            {
                Icon = new FileImageSource
                {
                    File = "doneButtonIcon.png"
                }
            };

            doneToolbarItem.Clicked += DoneToolbarItemOnClicked;

            ToolbarItems.Add(cancelToolbarItem);
            ToolbarItems.Add(doneToolbarItem);

            Content = tableView;

            _categories = new Dictionary<Guid, string>();
            AddCategories();
        }

        void DoneToolbarItemOnClicked(object sender, EventArgs eventArgs)
        {
            Settings.SelectedCategoryFilter = _selectedCategory;
            Settings.SelectedSiteSortOption = _selectedSortOption;

            // The pop is not awaited, so Filter and FilterCommand run straight away, before the
            // modal page has finished closing.
            Navigation.PopModalAsync();

            if (Filter != null)
            {
                Filter(this, eventArgs);
            }

            if (FilterCommand != null)
            {
                FilterCommand.Execute(null);
            }
        }

        void CancelToolbarItemOnClicked(object sender, EventArgs eventArgs)
        {
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Because this is async void and called from the constructor, nothing waits for it. The
        /// rows appear once the repository call completes, and an exception from that call does not
        /// reach the constructor's caller.
        /// </summary>
        async void AddCategories()
        {

            var categoryList = (await _repositoriesContainer.CategoriesRepository.GetAllAsync()).ToList();

            categoryList = categoryList.OrderBy(c => c.Id).ToList();

            // Inserted after sorting so this fixed entry stays first; choosing it stores its text
            // as the filter, just like any other category.
            categoryList.Insert(0, new Category { Id = "Alle locaties"});

            var selectedCategory = Settings.SelectedCategoryFilter;

            foreach (Category category in categoryList)
            {

                var cell = new SortAndFilterViewCell(category.Id);

                // Matching is on the stored string; if no category matches, no cell is marked and
                // _selectedCategoryCell stays null until a tap.
                if (selectedCategory == category.Id)
                {
                    cell.Selected = true;
                    _selectedCategoryCell = cell;
                }

                cell.Tapped += CategoryCellOnTapped;

                _filterSection.Add(cell);

                _categories.Add(cell.Id, category.Id);
            }
        }

        void CategoryCellOnTapped(object sender, EventArgs eventArgs)
        {

            // Keeps a single selection by clearing the previous cell before marking the tapped
            // one; the field is null until some cell has been selected, as when the stored filter
            // matched nothing.
            if (_selectedCategoryCell != null)
            {
                _selectedCategoryCell.Selected = false;
            }

            var cell = (SortAndFilterViewCell)sender;
            cell.Selected = true;
            _selectedCategoryCell = cell;

            _selectedCategory = _categories[cell.Id];
        }

        /// <summary>
        /// The two sort cells act as a pair: tapping one clears the other and records its option,
        /// which reaches Settings only on Done.
        /// </summary>
        void SortOnAlfabetCellOnTapped(object sender, EventArgs eventArgs)
        {
            _sortOnDistanceCell.Selected = false;
            _sortOnAlfabetCell.Selected = true;
            _selectedSortOption = Site.SortOptions.Alfabet;
        }

        void SortOnDistanceCellOnTapped(object sender, EventArgs eventArgs)
        {
            _sortOnDistanceCell.Selected = true;
            _sortOnAlfabetCell.Selected = false;
            _selectedSortOption = Site.SortOptions.Distance;
        }
    }
}
