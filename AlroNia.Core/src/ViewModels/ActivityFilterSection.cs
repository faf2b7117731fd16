/*
 * Holds filter options under a title, so each section is one titled block of filter choices.
 */
using System.Collections.Generic;

using AlroNia.Core.Data;

namespace AlroNia.Core.ViewModels
{
    public class ActivityFilterSection : List<ActivityFilterOption>
    {
        public ActivityFilterSection()
        {
        }

        public string Title { get; set; }
    }
}
