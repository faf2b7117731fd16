/*
 * Names for three messages: sites synced, culture changed, date filter selected.
 */
namespace AlroNia.Core.Constants
{
    public static class Messages
    {
        public const string DidSyncSitesMessageName = "DidSyncSites";
        public const string DidChangeAppCulture = "DidChangeAppCulture";
		public const string DidSelectDateFilter = "DidSelectDateFilter";
	}
}
