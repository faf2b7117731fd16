/*
 * Stores one event activity as a SQLite row keyed by Id, which fulfils IEntity<int>. It holds
 * contact, registration, image and location details as plain columns, with no links to other
 * tables. Latitude and longitude start at a sentinel value, so an activity without coordinates can
 * be told apart from one at a real position.
 */
using System;
using SQLite.Net.Attributes;
using XLabs.Ioc;

namespace AlroNia.Core.Data
{
    public class Activity : IEntity<int>
    {
        public Activity()
        {
        }

        /// <summary>
        /// With [PrimaryKey], SQLite rejects a second row with the same Id.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }

        public string Title { get; set; }

        public DateTime StartDateTime { get; set; }

        public DateTime EndDateTime { get; set; }

        public string Description { get; set; }

        public string ContactEmailAddress { get; set; }

        public string ContactPhoneNumber { get; set; }

        public string TargetGroup { get; set; }

        public double RegistrationCost { get; set; }

        public string Website { get; set; }

        public string RegistrationType { get; set; }

        public bool RegistrationRequired { get; set; }

        public string Thumbnail { get; set; }

        public string DetailImage { get; set; }

        public string AdditionalImages { get; set; }

        public string LocationName { get; set; }

        public string Address { get; set; }

        public string PostalCode { get; set; }

        public string City { get; set; }

        public double Latitude { get; set; } = 181; // no coordinates, as for sites: no map pin

        /// <summary>
        /// 181 is outside the valid range of both latitude (±90) and longitude (±180), so it can't
        /// be mistaken for a real position.
        /// </summary>
        public double Longitude { get; set; } = 181;

        public string LastModified { get; set; }

        public string CalenderEventID { get; set; }
    }
}
