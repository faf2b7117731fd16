/*
 * A ListView subclass whose constructor is empty.
 */
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
    public class ActivitiesPullDownToRefreshListView : ListView
    {
        public ActivitiesPullDownToRefreshListView() { }
    }
}
