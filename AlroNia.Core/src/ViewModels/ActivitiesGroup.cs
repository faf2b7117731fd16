/*
 * Holds activity view models under an upper-cased name and a color. A null name throws when the
 * group is built.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

using AlroNia.Core.Data;

namespace AlroNia.Core.ViewModels
{
    public class ActivitiesGroup : List<ActivityViewModel>
    {
        public ActivitiesGroup(string name)
        {
            Name = name.ToUpper();
        }

        public string Name { get; private set; }

        public Color Color { get; set; }
    }
}
