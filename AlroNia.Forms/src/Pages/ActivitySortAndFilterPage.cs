/*
 * Shows a modal page where the user picks one option in each of three filter groups (category,
 * registration and cost), drawn as a grouped list over a full-size background image. At
 * construction each group is seeded from the saved Settings value: the option whose Text equals
 * that value is marked selected and kept in a per-group field. Tapping a row routes by the
 * option's Section string to the matching field, clears the previous choice and selects the new
 * one, so each group keeps at most one selected option. The OK toolbar item writes the chosen
 * texts back to Settings, closes the modal and then runs FilterCommand if one was set. The cancel
 * item, added only on iOS, closes the page without saving.
 */
namespace AlroNia.Forms.Pages
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Input;

    using AlroNia.Core;    
    using AlroNia.Core.Helpers;
    using AlroNia.Core.ViewModels;
    using AlroNia.Forms.Views;

    using Xamarin.Forms;

    public class ActivitySortAndFilterPage : CallelorContentPage
    {
        /// <summary>
        /// Current pick in the category group, or null when the saved setting matched none of its
        /// options. This field and the two below are the only selection state the OK handler reads.
        /// </summary>
        private ActivityFilterOption _selectedCategoryFilterOption;
        private ActivityFilterOption _selectedRegistrationFilterOption;
        private ActivityFilterOption _selectedCostFilterOption;

        private ListView _filterListView;

        public ActivitySortAndFilterPage(bool shouldSort = true)
        {
            var filterButton =  new ToolbarItem { Icon = "callelorOkNavigationBarIcon.png" };
            filterButton.Clicked += this.FilterToolBarItemOnClicked;

            // On iOS the cancel item is added before the OK item, so it comes first in the
            // toolbar. Other platforms get only the OK item.
            if (Device.OS == TargetPlatform.iOS)
            {
                var closeButton = new ToolbarItem { Icon = "callelorCancelNavigationBarIcon.png" };
                closeButton.Clicked += this.CancelToolBarItemOnClicked;
                this.ToolbarItems.Add(closeButton);
            }

            this.ToolbarItems.Add(filterButton);

            var backGroundImage = new Image { Source = "activitySortAndFilterBackgroundImage.png", Aspect = Aspect.Fill };

            // Grouping is on because the items source is a list of sections, each filled with
            // options through Add. The header template draws each section and the item template
            // draws each option.
            this._filterListView = new ListView { IsGroupingEnabled = true, HasUnevenRows = true, SeparatorVisibility = SeparatorVisibility.None, BackgroundColor = Color.Transparent };
            var filterDataTemplate = new DataTemplate(typeof(ActivityFilterViewCell));
            this._filterListView.ItemTemplate = filterDataTemplate;
            var headerDataTemplate = new DataTemplate(typeof(CallelorActivityFilterSectionViewCell));
            this._filterListView.GroupHeaderTemplate = headerDataTemplate;
            
            this._filterListView.ItemSelected += this.FilterListViewOnItemSelected;
            // The same resource titles become each section's Title and each option's Section. The
            // tap handler compares Section against these same resource strings to find the group,
            // so the two sides must stay identical.
            this.SetUpFilterListViewItemSource(
                AppResources.CALLELORActivityFilterPageCategorySectionTitle,
                AppResources.CALLELORActivityFilterPageRegistrationSectionTitle,
                AppResources.CALLELORActivityFilterPageCostSectionTitle,
                this._filterListView);

            var contentView = new RelativeLayout();

            // The list starts 25 units down and its height is the parent height minus 25 plus 0.
            // With a 600-high parent it fills 25 to 600. The background image is added first, so
            // it spans the whole parent behind the list.
            var topContentPadding = 25d;
            var bottomContentPadding = 0d;

            contentView.Children.Add(backGroundImage, Constraint.Constant(0), Constraint.Constant(0), Constraint.RelativeToParent(parent => parent.Width), Constraint.RelativeToParent(parent => parent.Height));
            
            contentView.Children.Add(this._filterListView, Constraint.Constant(0), Constraint.Constant(topContentPadding), Constraint.RelativeToParent(parent => parent.Width), Constraint.RelativeToParent(parent => parent.Height - (topContentPadding + bottomContentPadding)));
            
            this.Content = contentView;
        }

        /// <summary>
        /// Set by the caller and executed with a null parameter after the settings are saved. If it
        /// is left null, OK only saves and closes.
        /// </summary>
        public ICommand FilterCommand { get; set; }

        /// <summary>
        /// Builds the three sections in a fixed order of options. Each option is marked selected
        /// when its Text equals the stored setting for its group, so a stored value that matches
        /// nothing leaves the whole group unselected. IsLastOption is set on the final option of
        /// each group only.
        /// </summary>
        private void SetUpFilterListViewItemSource(string whoAreYouSectionTitle, string registrationSectionTitle, string costRegistrationSectionTitle, ListView filterListView)
        {
            var filterByWhoAreYouSection = new ActivityFilterSection
            {
                Title = whoAreYouSectionTitle
            };
            
            var allOption = new ActivityFilterOption
                                           {
                                               Text = AppResources.CALLELORCategoryFilterAllID,
                                               Section = whoAreYouSectionTitle
                                           };
            // Example: if the saved category is the Student text, this is false, and later the
            // student option's check is true.
            allOption.IsSelected = allOption.Text == Settings.SelectedActivityCategoryFilter;

            filterByWhoAreYouSection.Add(allOption);
            
            var businessOption = new ActivityFilterOption
                                     {
                                         Text = AppResources.CALLELORCategoryFilterProfessionalID,
                                         Section = whoAreYouSectionTitle
                                     };
            businessOption.IsSelected = businessOption.Text == Settings.SelectedActivityCategoryFilter;

            filterByWhoAreYouSection.Add(businessOption);
            
            var studentOption = new ActivityFilterOption
                                    {
                                        Text = AppResources.CALLELORCategoryFilterStudentID,
                                        Section = whoAreYouSectionTitle
                                    };
            studentOption.IsSelected = studentOption.Text == Settings.SelectedActivityCategoryFilter;

            filterByWhoAreYouSection.Add(studentOption);

            var juniorOption = new ActivityFilterOption
                                   {
                                       Text = AppResources.CALLELORCategoryFilterJuniorID,
                                       Section = whoAreYouSectionTitle
                                   };
            juniorOption.IsSelected = juniorOption.Text == Settings.SelectedActivityCategoryFilter;

            filterByWhoAreYouSection.Add(juniorOption);

            var fanOption = new ActivityFilterOption
                                {
                                    Text = AppResources.CALLELORCategoryFilterFanID,
                                    Section = whoAreYouSectionTitle,
                                    IsLastOption = true
                                };
            fanOption.IsSelected = fanOption.Text == Settings.SelectedActivityCategoryFilter;

            filterByWhoAreYouSection.Add(fanOption);

            // Takes the first selected option in list order, or null when the saved category
            // matched none. A null here is later handled by the null checks in the tap and OK
            // handlers.
            this._selectedCategoryFilterOption = allOption.IsSelected ? allOption :
                businessOption.IsSelected ? businessOption :
                studentOption.IsSelected ? studentOption :
                juniorOption.IsSelected ? juniorOption :
                fanOption.IsSelected ? fanOption : null;

            var filterByRegistrationSection = new ActivityFilterSection
            {
                Title = registrationSectionTitle
            };

            var requiredRegistrationOption = new ActivityFilterOption
                                                 {
                                                     Text = AppResources.CALLELORRegistrationFilterRequiredID,
                                                     Section = registrationSectionTitle
                                                 };
            requiredRegistrationOption.IsSelected = requiredRegistrationOption.Text == Settings.SelectedActivityRegistrationFilter;

            filterByRegistrationSection.Add(requiredRegistrationOption);

            var notRequiredRegistrationOption = new ActivityFilterOption
                                                    {
                                                        Text = AppResources.CALLELORRegistrationFilterNotRequiredID,
                                                        Section = registrationSectionTitle
                                                    };
            notRequiredRegistrationOption.IsSelected = notRequiredRegistrationOption.Text == Settings.SelectedActivityRegistrationFilter;

            filterByRegistrationSection.Add(notRequiredRegistrationOption);

            var allRegistrationOption = new ActivityFilterOption
                                            {
                                                Text = AppResources.CALLELORRegistrationFilterAllID,
                                                Section = registrationSectionTitle,
                                                IsLastOption = true
                                            };
            allRegistrationOption.IsSelected = allRegistrationOption.Text == Settings.SelectedActivityRegistrationFilter;

            filterByRegistrationSection.Add(allRegistrationOption);

            // Same pattern for registration: required, then not required, then all. The result is
            // null if none matched.
            this._selectedRegistrationFilterOption = requiredRegistrationOption.IsSelected ? requiredRegistrationOption :
                notRequiredRegistrationOption.IsSelected ? notRequiredRegistrationOption :
                allRegistrationOption.IsSelected ? allRegistrationOption : null; 

            var filterByCostRegistrationSection = new ActivityFilterSection
            {
                Title = costRegistrationSectionTitle
            };

            var freeOption = new ActivityFilterOption
                                  {
                                      Text = AppResources.CALLELORCostFilterFreeID,
                                      Section = costRegistrationSectionTitle
                                  };
            freeOption.IsSelected = freeOption.Text == Settings.SelectedActivityCostFilter;

            filterByCostRegistrationSection.Add(freeOption);

            var paidOption = new ActivityFilterOption
                                 {
                                     Text = AppResources.CALLELORCostFilterPaidID,
                                     Section = costRegistrationSectionTitle
                                 };
            paidOption.IsSelected = paidOption.Text == Settings.SelectedActivityCostFilter;

            filterByCostRegistrationSection.Add(paidOption);

            var allCostOption = new ActivityFilterOption
                                    {
                                        Text = AppResources.CALLELORCostFilterAllID,
                                        Section = costRegistrationSectionTitle,
                                        IsLastOption = true
                                    };
            allCostOption.IsSelected = allCostOption.Text == Settings.SelectedActivityCostFilter;

            filterByCostRegistrationSection.Add(allCostOption);

            // Same pattern for cost: free, then paid, then all. The result is null if none
            // matched.
            this._selectedCostFilterOption = freeOption.IsSelected ? freeOption :
                paidOption.IsSelected ? paidOption :
                allCostOption.IsSelected ? allCostOption : null; 

            // The order of this list sets the on-screen order of the groups.
            filterListView.ItemsSource = new List<ActivityFilterSection> { filterByWhoAreYouSection, filterByRegistrationSection, filterByCostRegistrationSection };
        }

        private void FilterListViewOnItemSelected(object sender, SelectedItemChangedEventArgs selectedItemChangedEventArgs)
        {
            // Clearing SelectedItem at the end of this handler raises the event again with a null
            // item. This return ignores that second call.
            if (selectedItemChangedEventArgs.SelectedItem == null)
            {
                return;
            }

            // The cast holds because only ActivityFilterOption rows are added to the sections.
            var selectedItem = (ActivityFilterOption)selectedItemChangedEventArgs.SelectedItem;
            var sectionTitle = selectedItem.Section;

        
            // Example: the saved category is Student and the user taps Fan. Student's IsSelected
            // becomes false, Fan's becomes true, and the field now holds Fan. A Section matching
            // none of the three titles changes no field.
            if (sectionTitle == AppResources.CALLELORActivityFilterPageCategorySectionTitle)
            {
                // The field is null when nothing in the group matched the saved value at build
                // time. In that case the new pick is simply selected.
                if (this._selectedCategoryFilterOption != null)
                {
                    this._selectedCategoryFilterOption.IsSelected = false;
                }

                this._selectedCategoryFilterOption = selectedItem;
                this._selectedCategoryFilterOption.IsSelected = true;
            }

            else if (sectionTitle == AppResources.CALLELORActivityFilterPageRegistrationSectionTitle)
            {
                if (this._selectedRegistrationFilterOption != null)
                {
                    this._selectedRegistrationFilterOption.IsSelected = false;
                }

                this._selectedRegistrationFilterOption = selectedItem;
                this._selectedRegistrationFilterOption.IsSelected = true;
            }
            else if (sectionTitle == AppResources.CALLELORActivityFilterPageCostSectionTitle)
            {
                if (this._selectedCostFilterOption != null)
                {
                    this._selectedCostFilterOption.IsSelected = false;
                }

                this._selectedCostFilterOption = selectedItem;
                this._selectedCostFilterOption.IsSelected = true;
            }

            // Resetting the list's own selection removes the row highlight and lets the same row
            // raise ItemSelected again on the next tap.
            var listView = sender as ListView;
            if (listView != null)
            {
                listView.SelectedItem = null;
            }
        }

        /// <summary>
        /// Closes without writing Settings, so picks made here are dropped. The next page built
        /// starts again from the saved values.
        /// </summary>
        private void CancelToolBarItemOnClicked(object sender, EventArgs eventArgs)
        {
            this.Navigation.PopModalAsync();
        }

        private void FilterToolBarItemOnClicked(object sender, EventArgs eventArgs)
        {
            // Settings are written before the page is popped and before FilterCommand runs, so the
            // refresh reads the new values. A group with no option selected keeps its saved value.
            Settings.SelectedActivityCategoryFilter = this._selectedCategoryFilterOption?.Text ?? Settings.SelectedActivityCategoryFilter;
            // If no registration option was ever selected, the saved value is written back
            // unchanged.
            Settings.SelectedActivityRegistrationFilter = this._selectedRegistrationFilterOption?.Text ?? Settings.SelectedActivityRegistrationFilter;
            Settings.SelectedActivityCostFilter = this._selectedCostFilterOption?.Text ?? Settings.SelectedActivityCostFilter;

            // The page is closed before the command runs. The command therefore starts while the
            // page is already being dismissed.
            this.Navigation.PopModalAsync();

            // The null check lets the page be shown without a command.
            if (this.FilterCommand != null)
            {
                this.FilterCommand.Execute(null);
            }
        }

        /// <summary>
        /// Sets the title from the current resource string. Calling it again after the resources
        /// change updates the title.
        /// </summary>
        public override void RefreshUI()
        {
            this.Title = AppResources.CALLELORActivityFilterPageTitle;
        }
    }
}
