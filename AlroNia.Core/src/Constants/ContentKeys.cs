/*
 * Names the keys under which fields are read from content data, grouped by what they describe:
 * sites, event activities, offers and resources. Activity keeps its contact and location fields in
 * nested objects: ContactContainer and LocationContainer name those objects, and the nested
 * Contact and Location classes name the keys inside them. Some groups share key text, such as
 * title for both sites and activities. Offer keys are prefixed, so they don't collide with the
 * site's description, title and image keys.
 */
namespace AlroNia.Core.Constants
{
    public static class ContentKeys
    {
        public static class Site
        {
            public const string Categories = "categories";

            public const string Description = "description";

            public const string EmailAddress = "email_address";

            public const string IsOpen = "isOpen";

            public const string OwnersName = "owners_name";

            public const string SubTitle = "subtitle";

            public const string PhoneNumber = "phone_number";

            public const string Title = "title";

            public const string Url = "url";

            public const string OverviewImageKey = "overview_image";
        }

        #region CALLELOR Content Keys

        public static class Activity
        {
            public const string Id = "id";

            public const string Title = "title";

            public const string Body = "body";

            public const string TargetGroup = "targetgroup";

            public const string Costs = "costs";

            public const string Date = "date";

            public const string StartTime = "time_start";

            public const string EndTime = "time_end";

            public const string Website = "website";

            public const string RegistrationType = "registration_type";

            public const string RegistrationRequired = "registration_required";

            /// <summary>
            /// Nested keys are read inside these containers: a phone number is found under contact,
            /// then phone.
            /// </summary>
            public const string ContactContainer = "contact";

            public const string LocationContainer = "location";

            public class Contact
            {
                public const string Mail = "mail";
                public const string Phone = "phone";
            }

            public class Location
            {
                public const string Name = "name";
                public const string Address = "address";
                public const string PostalCode = "postal_code";
                public const string City = "city";
                public const string Latitude = "latitude";
                public const string Longitude = "longitude";
            }

            /// <summary>
            /// Thumbnail and additional_images are separate keys; DetailImage and OverviewImage
            /// both resolve to the same image key.
            /// </summary>
            public class Images
            {
                public const string Thumbnail = "thumbnail";
                public const string DetailImage = "image"; // same as OverviewImage but not the same as the other smart space images
                public const string OverviewImage = "image";
                public const string AdditionalImages = "additional_images";
            }
        }

        public static class Offer
        {
            public const string Description = "offer_description";
            public const string Title = "offer_title";
            public const string OfferImageKey = "offer_image";
        }

        public static class Resource
        {
            /// <summary>
            /// Ends in an underscore, so it is the start of a longer key rather than a whole key.
            /// </summary>
            public const string ImageKeyPrefix = "image_";        
        }

        #endregion
    }
}
