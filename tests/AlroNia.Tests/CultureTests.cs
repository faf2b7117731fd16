/*
 * Checks that UpdateAppCulture stores the chosen culture, switches the AppResources texts, and
 * resets the activity category filter to the All option. The test runs on a fresh, unique app
 * folder so that values stored by earlier tests do not leak in.
 */
using System;
using System.IO;
using AlroNia.Core;
using AlroNia.Core.Constants;
using AlroNia.Core.Helpers;
using AlroNia.Core.Managers;
using Xunit;

namespace AlroNia.Tests
{
    public class CultureTests
    {
        [Fact]
        public void UpdateAppCultureSwitchesTheTextsAndResetsTheFilters()
        {
            // An earlier test's app would sync its programme on each change of culture.
            AppTests.End();
            // Each run gets a new temp folder, so files stored by other tests are not read here.
            Stubs.AppFolder.Path = Path.Combine(Path.GetTempPath(), "alronia-tests", Guid.NewGuid().ToString("N"));
            var manager = new CallelorSettingsManager(null);

            manager.UpdateAppCulture(Culture.EnglishLanguageString);
            Assert.Equal("en", Settings.SelectedCulture);
            Assert.Equal("Settings", AppResources.CALLELORSettingsPageTitle);

            // A non-default filter is stored here so that the reset to All can be seen after the
            // next switch.
            Settings.SelectedActivityCategoryFilter = AppResources.CALLELORCategoryFilterStudentID;
            manager.UpdateAppCulture(Culture.DutchLanguageString);
            Assert.Equal("nl", Settings.SelectedCulture);
            Assert.Equal("Instellingen", AppResources.CALLELORSettingsPageTitle);
            Assert.Equal(AppResources.CALLELORCategoryFilterAllID, Settings.SelectedActivityCategoryFilter);
        }
    }
}
