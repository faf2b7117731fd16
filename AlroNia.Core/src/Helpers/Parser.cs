/*
 * Turns JSON text into the app's model objects and links those objects to each other in both
 * directions. The objects are sites with their smart spaces, addresses, image resources and
 * offers, plus categories, activities and CALLELOR smart spaces. ParseSites drives the main path:
 * for each array entry it builds a smart space, hands the entry's textContents and mediaContents
 * to ParseSite (which calls ParseResources and ParseOffer), then attaches the parsed address.
 * Resources, offers and addresses are appended to the public static lists as they are built, and
 * ParseSites also appends its sites and smart spaces, so these lists grow across calls until
 * ClearAll empties them. Activity parsing instead picks image URLs by the display density reported
 * through DependencyService.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using AlroNia.Core.Data;
using AlroNia.Core.Services;
using Xamarin.Forms;

namespace AlroNia.Core.Helpers
{
    public static class Parser
    {
        /// <summary>
        /// Sites built by ParseSites are appended here and only ClearAll removes them, so parsing
        /// the same JSON twice lists each site twice.
        /// </summary>
        public static List<Data.Site> Sites = new List<Data.Site>();

        /// <summary>
        /// Holds the smart spaces of sites kept by ParseSites; entries without a title never reach
        /// this list.
        /// </summary>
        public static List<SmartSpace> SmartSpaces = new List<SmartSpace>();

        /// <summary>
        /// Every resource made by ParseResources lands here, whether it belongs to a site or to an
        /// offer.
        /// </summary>
        public static List<Resource> Resources = new List<Resource>();

        /// <summary>
        /// Receives the value returned by each ParseOffer call.
        /// </summary>
        public static List<Offer> Offers = new List<Offer>();

        /// <summary>
        /// Filled by parseAddress, one entry per site that ParseSites keeps.
        /// </summary>
        public static List<Address> Addresses = new List<Address>();

        /// <summary>
        /// Maps the density name returned by IDisplayService.GetDpiScale to the key that holds an
        /// activity's detail and additional image URLs; it covers three iOS scales and five Android
        /// buckets.
        /// </summary>
        private static readonly Dictionary<string, string> DeviceDpiScaleToImageKeyDictionary = new Dictionary<string, string>()
        {
            { "iOs-1", "image_callelor_style_01" },
            { "iOs-2", "image_callelor_style_02" },
            { "iOs-3", "image_callelor_style_03" },
            { "Android-mdpi", "image_callelor_style_04" },
            { "Android-hdpi", "image_callelor_style_05" },
            { "Android-xhdpi", "image_callelor_style_06" },
            { "Android-xxhdpi", "image_callelor_style_07" },
            { "Android-xxxhdpi", "image_callelor_style_08" }
        };

        /// <summary>
        /// Same density names as the table above, but selecting the thumbnail key used by
        /// ParseActivityList.
        /// </summary>
        private static readonly Dictionary<string, string> DeviceDpiScaleToOverviewImageKeyDictionary = new Dictionary<string, string>()
        {
            { "iOs-1", "image_callelor_style_09" },
            { "iOs-2", "image_callelor_style_10" },
            { "iOs-3", "image_callelor_style_11" },
            { "Android-mdpi", "image_callelor_style_12" },
            { "Android-hdpi", "image_callelor_style_13" },
            { "Android-xhdpi", "image_callelor_style_14" },
            { "Android-xxhdpi", "image_callelor_style_15" },
            { "Android-xxxhdpi", "image_callelor_style_16" }
        };

        /// <summary>
        /// The parse methods only append, so callers clear the lists here before re-parsing to
        /// avoid mixing old and new objects.
        /// </summary>
        public static void ClearAll()
        {
            Sites.Clear();
            SmartSpaces.Clear();
            Resources.Clear();
            Offers.Clear();
            Addresses.Clear();
        }

        /// <summary>
        /// Expects a JSON array whose entries each carry id, name, uuid, major, textContents,
        /// mediaContents and address, with description optional. Returns only the sites built in
        /// this call, while also appending them to Sites.
        /// </summary>
        public static List<Data.Site> ParseSites(string json)
        {
            List<Data.Site> result = new List<Data.Site>();

            JArray array = JArray.Parse(json);

            SmartSpace smartSpace;
            Data.Site site;
            foreach (JToken document in array)
            {
                // Only description falls back to an empty string; id and major are cast to ushort,
                // so a missing value or one outside 0–65535 makes the cast fail.
                smartSpace = new SmartSpace()
                {
                    Id = (ushort)document["id"],
                    Name = document["name"].ToString(),
                    Description = (string)(document["description"] ?? string.Empty),
                    Uuid = document["uuid"].ToString(),
                    Major = (ushort)document["major"]
                };

                // ToString re-serializes the nested arrays so ParseSite can parse them as text;
                // the smart space id, widened to int, becomes both the site id and the offer id.
                site = ParseSite(document["textContents"].ToString(), document["mediaContents"].ToString(), smartSpace.Id);

                // A null site means the entry had no title, so the entire entry is dropped: its
                // smart space is not stored and its address is not parsed.
                if (site == null)
                {
                    continue;
                }

                // The links are set in both directions so that either object can reach the other.
                site.SmartSpace = smartSpace;
                smartSpace.SiteId = site.Id;
                smartSpace.Site = site;
                SmartSpaces.Add(smartSpace);

                // The address is parsed only after the site is confirmed, so Addresses never holds
                // an address for a skipped entry.
                Address address = parseAddress(document["address"].ToString());
                site.Address = address;
                address.Site = site;
                address.SiteId = site.Id;

                result.Add(site);
                Sites.Add(site);
            }

            return result;
        }

        /// <summary>
        /// Expects an object with a textContents array of name/value pairs that includes an entry
        /// named "categories"; if it is missing, the dictionary indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public static List<Category> ParseCategories(string json)
        {
            JObject document = JObject.Parse(json);
            JArray textContentsArray = JArray.Parse(document["textContents"].ToString());

            // ToDictionary throws ArgumentException if two pairs share a name, and the same holds
            // wherever these pair arrays are converted.
            var textContentsDictionary = textContentsArray.ToObject<List<NameValuePair>>().ToDictionary(p => p.Name, p => p.Value);

            return parseSiteCategories(textContentsDictionary["categories"]);
        }

        /// <summary>
        /// Returns null when the text contents have no title or an empty one, and otherwise builds
        /// the site with its images and optional offer. Every resource and offer created along the
        /// way is also appended to the static lists.
        /// </summary>
        public static Data.Site ParseSite(string textContentsJson, string mediaContentsJson, int id)
        {
            JArray textContentsArray = JArray.Parse(textContentsJson);
            var textContents = textContentsArray.ToObject<List<NameValuePair>>().ToDictionary(p => p.Name, p => p.Value);

            JArray mediaContentsArray = JArray.Parse(mediaContentsJson);
            var mediaContentsDictionary = mediaContentsArray.ToObject<List<NameValuePair>>().ToDictionary(p => p.Name, p => p.Value);

            Data.Site site = null;
            string name = textContents.TryGet("title");

            if (!string.IsNullOrEmpty(name))
            {
                site = new Data.Site
                {
                    Id = id,
                    Name = name,
                    Categories = textContents.TryGet("categories"),
                    Description = textContents.TryGet("description"),
                    Summary = textContents.TryGet("subtitle"),
                    Email = textContents.TryGet("email_address"),
                    Homepage = textContents.TryGet("url"),
                    PhoneNumber = textContents.TryGet("phone_number"),
                };

                /* Site images */
                List<string> siteImageIds = textContents.Where(i => i.Key.StartsWith("image_")).Select(v => v.Value).ToList();
                // Image ids are the values of text entries whose names start with "image_"; for
                // example, {"image_1": "m7"} selects media entry "m7". Ids with no matching media
                // entry are dropped by ParseResources.
                List<Resource> siteImages = ParseResources(mediaContentsDictionary, siteImageIds, site);
                site.Images.AddRange(siteImages);

                /* Overview image */
                if (textContents.ContainsKey("overview_image"))
                {
                    // ContainsKey has just confirmed the key, and dictionary keys are unique, so
                    // First always finds exactly one pair.
                    KeyValuePair<string, string> siteOverviewImageKeyValuePair = textContents.First(p => p.Key == "overview_image");
                    // ParseResources returns at most one resource here because media names are
                    // unique; FirstOrDefault yields null when the referenced media entry is
                    // missing.
                    Resource siteOverviewImageResource = ParseResources(mediaContentsDictionary, new List<string>() { siteOverviewImageKeyValuePair.Value }, site).FirstOrDefault(p => p.Id == siteOverviewImageKeyValuePair.Value);

                    if (siteOverviewImageResource != null)
                    {
                        site.OverviewImage = siteOverviewImageResource;
                        site.OverviewImageId = siteOverviewImageResource.Id;
                        // The overview image is also added to Images, so that list holds both the
                        // gallery images and the overview image.
                        site.Images.Add(siteOverviewImageResource);
                    }
                }

                /* Offer */
                Offer siteOffer = ParseOffer(textContents, mediaContentsDictionary, id);
                // The offer takes the same id as the site, so the one-to-one link is also kept
                // through SiteId.
                if (siteOffer != null)
                {
                    site.Offer = siteOffer;
                    siteOffer.Site = site;
                    siteOffer.SiteId = site.Id;
                }
            }

            return site;
        }

        /// <summary>
        /// Splits on ';' with empty segments kept: "a;b" gives ids "a" and "b", while "a;;b" gives
        /// three categories, the middle one with an empty id. Null or empty input gives an empty
        /// list.
        /// </summary>
        public static List<Category> parseSiteCategories(string semiColonSeparatedCategories)
        {
            List<Category> categories = new List<Category>();

            if (!string.IsNullOrEmpty(semiColonSeparatedCategories))
            {
                categories = semiColonSeparatedCategories.Split(';').Select(c => new Category() { Id = c }).ToList();
            }

            return categories;
        }

        /// <summary>
        /// addressId, line1 and postalCode are required. Region, city, country and line2 default to
        /// empty strings, and latitude and longitude default to 181 when absent.
        /// </summary>
        private static Address parseAddress(string json)
        {
            JObject addressDocument = JObject.Parse(json);
            var address = new Address()
                              {
                                  Id = (int)addressDocument["addressId"],
                                  AddressLine1 = addressDocument["line1"].ToString(),
                                  AddressLine2 = (string)(addressDocument["line2"] ?? string.Empty),
                                  PostalCode = addressDocument["postalCode"].ToString(),
                                  Region = (string)(addressDocument["region"] ?? string.Empty),
                                  City = (string)(addressDocument["city"] ?? string.Empty),
                                  Country = (string)(addressDocument["country"] ?? string.Empty),
                                  Latitude = (double)(addressDocument["latitude"] ?? 181),
                                  Longitude = (double)(addressDocument["longitude"] ?? 181)
                              };
            Addresses.Add(address);
            return address;
        }

        /// <summary>
        /// Picks the media entries whose names appear in resourceIDs, so the result follows the
        /// media dictionary's order, not the id list's order. For example, media
        /// {"m1":"u1","m2":"u2"} with ids ["m2","m9"] gives one resource, m2 with URL u2. When no
        /// site is given, SiteId is 0.
        /// </summary>
        private static List<Resource> ParseResources(Dictionary<string, string> mediaContentsDictionary, List<string> resourceIDs, Data.Site site = null, Offer offer = null)
        {
            var siteResources = mediaContentsDictionary.Where(i => resourceIDs.Contains(i.Key))
                .Select(
                    r =>
                        new Resource
                        {
                            Id = r.Key,
                            Site = site,
                            Offer = offer,
                            SiteId = site != null ? site.Id : 0,
                            RemoteUrl = r.Value
                        }).ToList();

            Resources.AddRange(siteResources);
            return siteResources;
        }

        /// <summary>
        /// Converts the two JSON arrays to dictionaries exactly as ParseSite does, then delegates
        /// to the private overload.
        /// </summary>
        public static Offer ParseOffer(string textContentsJson, string mediaContentsJson, int id)
        {
            JArray textContentsArray = JArray.Parse(textContentsJson);
            var textContents = textContentsArray.ToObject<List<NameValuePair>>().ToDictionary(p => p.Name, p => p.Value);

            JArray mediaContentsArray = JArray.Parse(mediaContentsJson);
            var mediaContentsDictionary = mediaContentsArray.ToObject<List<NameValuePair>>().ToDictionary(p => p.Name, p => p.Value);

            return ParseOffer(textContents, mediaContentsDictionary, id);
        }

        /// <summary>
        /// Builds an offer only when offer_title is non-empty; otherwise offer stays null. The id
        /// passed in is the owning site's id.
        /// </summary>
        private static Offer ParseOffer(Dictionary<string, string> textContentsDictionary, Dictionary<string, string> mediaContentsDictionary, int id)
        {
            Offer offer = null;
            string title = textContentsDictionary.TryGet("offer_title");
            if (!string.IsNullOrEmpty(title))
            {
                offer = new Offer
                {
                    Id = id,
                    TagLine = textContentsDictionary.TryGet("offer_title"),
                    Description = textContentsDictionary.TryGet("offer_description"),
                };

                /* Offer image */
                if (textContentsDictionary.ContainsKey("offer_image"))
                {
                    KeyValuePair<string, string> offerImageKeyValuePair = textContentsDictionary.First(p => p.Key == "offer_image");
                    // The site argument is null here, so the resource is tied only to the offer
                    // and its SiteId is 0.
                    Resource offerImageResource = ParseResources(mediaContentsDictionary, new List<string>() { offerImageKeyValuePair.Value }, null, offer).FirstOrDefault(p => p.Id == offerImageKeyValuePair.Value);

                    if (offerImageResource != null)
                    {
                        offer.Image = offerImageResource;
                        offer.ResourceId = offerImageResource.Id;
                    }
                }
            }

            Offers.Add(offer);
            return offer;
        }


        // Activity

        public static T Parse<T>(this string json)
        {
            // Extension method that deserializes into T using Newtonsoft's default settings, with
            // no extra checks.
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// Builds lightweight activities for a list view, holding id, title, thumbnail, start and
        /// end times, location name and optional coordinates. GetDpiScale is queried once per
        /// entry.
        /// </summary>
        public static IEnumerable<Activity> ParseActivityList(string json)
        {
            List<Activity> result = new List<Activity>();

            JArray array = JArray.Parse(json);

            Activity activity;
            foreach (JToken document in array)
            {
                activity = new Activity()
                {
                    Id = (int)document["id"],
                    Title = document["title"].ToString()
                };

                // The overview image key depends on the screen density the platform reports, for
                // example "Android-xhdpi" selects image_callelor_style_14. A scale name not in the
                // table throws KeyNotFoundException.
                string dpiScale = DependencyService.Get<IDisplayService>().GetDpiScale();
                string overviewImageKey = DeviceDpiScaleToOverviewImageKeyDictionary[dpiScale];

                // The image field is parsed as an object; if it lacks the selected key, the
                // indexer returns null and ToString throws NullReferenceException.
                JObject imageJson = JObject.Parse(document["image"].ToString());
                activity.Thumbnail = imageJson[overviewImageKey].ToString();

                // Date and times are separate fields parsed with the current culture; only the
                // calendar day of date and the hour and minute of each time are used.
                DateTime date = DateTime.Parse(document["date"].ToString());

                DateTime timeStart = DateTime.Parse(document["time_start"].ToString());
                DateTime timeEnd = DateTime.Parse(document["time_end"].ToString());

                // For example, a date on day D with time_start "14:30:45" gives a start of D at
                // 14:30:00, because seconds are dropped.
                activity.StartDateTime = new DateTime(date.Year, date.Month, date.Day, timeStart.Hour, timeStart.Minute, 0);
                activity.EndDateTime = new DateTime(date.Year, date.Month, date.Day, timeEnd.Hour, timeEnd.Minute, 0);

                JObject locationJson = JObject.Parse(document["location"].ToString());
                activity.LocationName = locationJson["name"].ToString();

                // An empty latitude leaves Latitude at its default. InvariantCulture makes "52.37"
                // parse with a dot even on devices whose locale uses a comma.
                if (!string.IsNullOrEmpty(locationJson["latitude"].ToString()))
                {
                    activity.Latitude = double.Parse(locationJson["latitude"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                }

                if (!string.IsNullOrEmpty(locationJson["longitude"].ToString()))
                {
                    activity.Longitude = double.Parse(locationJson["longitude"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                }

                result.Add(activity);
            }

            return result;
        }

        /// <summary>
        /// Parses one activity for its detail view. body, targetgroup, costs, registration fields,
        /// website, the contact object and the location's address fields are all required here.
        /// </summary>
        public static Activity ParseActivity(string json)
        {
            JObject activityJson = JObject.Parse(json);

            Activity activity = new Activity()
            {
                Id = (int)activityJson["id"],
                Title = activityJson["title"].ToString(),
                Description = activityJson["body"].ToString(),
                TargetGroup = activityJson["targetgroup"].ToString(),
                RegistrationCost = (double)activityJson["costs"],
                RegistrationType = activityJson["registration_type"].ToString(),
                RegistrationRequired = bool.Parse(activityJson["registration_required"].ToString()),
                Website = activityJson["website"].ToString()
            };

            DateTime date = DateTime.Parse(activityJson["date"].ToString());

            DateTime timeStart = DateTime.Parse(activityJson["time_start"].ToString());
            DateTime timeEnd = DateTime.Parse(activityJson["time_end"].ToString());

            activity.StartDateTime = new DateTime(date.Year, date.Month, date.Day, timeStart.Hour, timeStart.Minute, 0);
            activity.EndDateTime = new DateTime(date.Year, date.Month, date.Day, timeEnd.Hour, timeEnd.Minute, 0);

            // Contact is a nested object that must contain both mail and phone.
            JObject contactJson = JObject.Parse(activityJson["contact"].ToString());

            activity.ContactEmailAddress = contactJson["mail"].ToString();
            activity.ContactPhoneNumber = contactJson["phone"].ToString();

            JObject locationJson = JObject.Parse(activityJson["location"].ToString());

            activity.LocationName = locationJson["name"].ToString();
            activity.Address = locationJson["address"].ToString();
            activity.PostalCode = locationJson["postal_code"].ToString();
            activity.City = locationJson["city"].ToString();

            if (!string.IsNullOrEmpty(locationJson["latitude"].ToString()))
            {
                activity.Latitude = double.Parse(locationJson["latitude"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
            }

            if (!string.IsNullOrEmpty(locationJson["longitude"].ToString()))
            {
                activity.Longitude = double.Parse(locationJson["longitude"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
            }

            // Uses the detail-image table rather than the thumbnail table, and the same key is
            // reused for the additional images below.
            string dpiScale = DependencyService.Get<IDisplayService>().GetDpiScale();
            string imageKey = DeviceDpiScaleToImageKeyDictionary[dpiScale];

            JObject imageJson = JObject.Parse(activityJson["image"].ToString());
            activity.DetailImage = imageJson[imageKey].ToString();

            activity.AdditionalImages = string.Empty;
            
            // additional_images is an object whose properties each wrap an image object.
            // Children() yields those properties, and First is each property's value.
            JObject additionalImagesJson = JObject.Parse(activityJson["additional_images"].ToString());
            List<string> images = new List<string>();

            foreach (var additionalImagesChild in additionalImagesJson.Children())
            {
                // For example, {"a": {k: "u1"}, "b": {k: "u2"}}, with k as the selected key,
                // collects "u1" and then "u2".
                JObject imgjson = JObject.Parse(additionalImagesChild.First.ToString());
                images.Add(imgjson[imageKey].ToString());
            }

            // Joined as "u1;u2"; an empty additional_images object leaves an empty string.
            activity.AdditionalImages = string.Join(";", images);

            return activity;
        }

        /// <summary>
        /// Reads the same header fields as ParseSites, but the description must hold a JSON object
        /// with notification settings. The results are returned only and are not added to any
        /// static list.
        /// </summary>
        public static IEnumerable<CallelorSmartSpace> ParseCallelorSmartSpaces(string json)
        {
            List<CallelorSmartSpace> result = new List<CallelorSmartSpace>();

            JArray array = JArray.Parse(json);

            CallelorSmartSpace callelorSmartSpace;
            foreach (JToken document in array)
            {
                callelorSmartSpace = new CallelorSmartSpace()
                {
                    Id = (ushort)document["id"],
                    Name = document["name"].ToString(),
                    Description = (document["description"] ?? string.Empty).ToString(),
                    Uuid = document["uuid"].ToString(),
                    Major = (ushort)document["major"]
                };

                /* New descriptinon object, with info necessary for the CALLELOR application */
                /* Example: {"drupalId": "359", "groupId": "452d953c-37b9-4b0d-b62f-31abcc4b7b46" } */
                string descriptionJson = (string)(document["description"] ?? string.Empty);
                // A missing description becomes an empty string, which JObject.Parse rejects with
                // an exception.
                JObject descriptionObject = JObject.Parse(descriptionJson);
                // Newtonsoft's int cast also converts numeric strings, so a quoted value such as
                // the one in the example parses.
                callelorSmartSpace.DrupalId = (int)descriptionObject["drupalId"];
                // Guid.Parse throws FormatException when groupId is not a valid GUID.
                callelorSmartSpace.GroupId = Guid.Parse((string)descriptionObject["groupId"]);
                // The delay is stored as text, empty when absent.
                callelorSmartSpace.FirstEntryNotificationDelayInMinutes = (string)(descriptionObject["firstEntryNotificationDelayInMinutes"] ?? string.Empty);

                string surveyDateTimeString = (string)(descriptionObject["surveyDateTime"] ?? string.Empty);
                // When TryParse fails it sets the out value to DateTime.MinValue, replacing the
                // Now assigned just before, so an unparseable value stores MinValue.
                if (!string.IsNullOrEmpty(surveyDateTimeString))
                {
                    DateTime surveyDateTime = DateTime.Now;
                    DateTime.TryParse(surveyDateTimeString, out surveyDateTime);
                    callelorSmartSpace.SurveryDateTime = surveyDateTime;    
                }

                string additionalNotificationDateTimeString = (string)(descriptionObject["additionalNotificationDateTime"] ?? string.Empty);
                // Handled the same way as surveyDateTime, including MinValue on a parse failure.
                if (!string.IsNullOrEmpty(additionalNotificationDateTimeString))
                {
                    DateTime additionalNotificationDateTime = DateTime.Now;
                    DateTime.TryParse(additionalNotificationDateTimeString, out additionalNotificationDateTime);
                    callelorSmartSpace.AdditionalNotificationDateTime = additionalNotificationDateTime;    
                }

                // Could also be an object for some languages, so not specifying a specific type
                JToken action = descriptionObject["action"];

                // action itself is required. ToString turns a non-string URL value into its JSON
                // text, and missing URLs become empty strings.
                callelorSmartSpace.NotificationAction = (string)(action["type"]);
                callelorSmartSpace.ActionUrlEnglish = (action["urlEnglish"] ?? string.Empty).ToString();
                callelorSmartSpace.ActionUrlDutch = (action["urlDutch"] ?? string.Empty).ToString();

                // Both the en and nl objects are required. A missing firstEntryText or
                // eventNameForSurveyNotification becomes null through the string cast, while the
                // additional text defaults to empty.
                JToken en = descriptionObject["en"];
                JToken nl = descriptionObject["nl"];

                callelorSmartSpace.FirstEntryEnglishText = (string)en["firstEntryText"];
                callelorSmartSpace.EventNameForSurveyNotificationInEnglish = (string)en["eventNameForSurveyNotification"];
                callelorSmartSpace.AdditionalNotificationEnglishText = (string)(en["additionalNotificationText"] ?? string.Empty);

                callelorSmartSpace.FirstEntryDutchText = (string)nl["firstEntryText"];
                callelorSmartSpace.EventNameForSurveyNotificationInDutch = (string)nl["eventNameForSurveyNotification"];
                callelorSmartSpace.AdditionalNotificationDutchText = (string)(nl["additionalNotificationText"] ?? string.Empty);

                result.Add(callelorSmartSpace);
            }

            return result;
        }
    }
}
