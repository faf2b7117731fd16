/*
 * Keeps the repositories container passed to the constructor and exposes three settable view
 * models for sites, the sites map and offers.
 */
using AlroNia.Core.Repositories;

namespace AlroNia.Core.ViewModels
{
    public class ViewModelLocator
    {
        readonly RepositoriesContainer _repositoriesContainer;

        public ViewModelLocator(RepositoriesContainer repositoriesContainer)
        {
            _repositoriesContainer = repositoriesContainer;
        }

        /// <summary>
        /// These properties are assigned from outside; nothing here creates them.
        /// </summary>
        public SitesViewModel SitesViewModel { get; set; }

        public SitesMapViewModel SitesMapViewModel { get; set; }

        public OffersViewModel OffersViewModel { get; set; }
    }
}
