/*
 * Shows a remote image over a local placeholder, with a spinner centred while the remote image
 * loads. Three children are stacked in one RelativeLayout: the stretched placeholder at the
 * bottom, the remote Image above it, and a 25 by 25 indicator on top. Setting SourceUri, directly
 * or by binding, runs UriChanged, which points the one cached UriImageSource at the new address
 * or, on null or empty input, clears the remote image so the placeholder shows. The indicator's
 * IsRunning follows the remote Image's IsLoading unless ShowsLoadingIndicator is turned off.
 */
using System;
using System.Linq.Expressions;
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
    public class WebCacheImage: ContentView
    {
        public const int DefaultLoadingActivityIndicatorSize = 25;

        private bool _showsLoadingIndicator;

        /// <summary>
        /// Public so callers can reach the inner Image; the Aspect setter writes to it as well.
        /// </summary>
        public readonly Image Image;

        /// <summary>
        /// One source is reused for every address; UriChanged only swaps its Uri.
        /// </summary>
        private readonly UriImageSource _uriImageSource;

        private readonly Image _placeholderImage;

        private readonly string _placeholderFilePath;

        private ActivityIndicator _loadingActivityIndicator;

        /// <summary>
        /// Default null and one-way; UriChanged runs after a value change, while UriChanging does
        /// nothing.
        /// </summary>
        public static readonly BindableProperty SourceProperty = BindableProperty.Create<WebCacheImage, string>(image => image.SourceUri, null, BindingMode.OneWay, null, UriChanged, UriChanging);

        public WebCacheImage(string placeholderFilePath)
        {
            _showsLoadingIndicator = true;
            _placeholderFilePath = placeholderFilePath;

            _placeholderImage = new Image()
            {
                Aspect = Aspect.Fill,
                Source = ImageSource.FromFile(placeholderFilePath)
            };

            _uriImageSource = new UriImageSource()
            {
                CachingEnabled = true,
                CacheValidity = new TimeSpan(5, 0, 0, 0),
            };

            Image = new Image()
            {
                Source = _uriImageSource,
                Aspect = Aspect.AspectFill
            };

            _loadingActivityIndicator = new ActivityIndicator()
            {
                Color = Color.Black,
            };

            // The cast boxes the bool so the expression fits the object-returning selector this
            // SetBinding overload takes.
            _loadingActivityIndicator.SetBinding<Image>(ActivityIndicator.IsRunningProperty, i => (object)i.IsLoading);
            // The context is the remote Image, so its IsLoading drives the spinner.
            _loadingActivityIndicator.BindingContext = Image;

            var rootView = new RelativeLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 0)
            };

            // Added first so it sits beneath the remote Image and shows through while that has no
            // source.
            rootView.Children.Add(_placeholderImage,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent((p) => 
                {
                    return p.Width;
                }),
                Constraint.RelativeToParent((p) => 
                {
                    return p.Height;
                })
            );

            rootView.Children.Add(Image,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent((p) => 
                {
                    return p.Width;
                }),
                Constraint.RelativeToParent((p) => 
                {
                    return p.Height;
                })
            );

            rootView.Children.Add(_loadingActivityIndicator,
                Constraint.RelativeToParent((p) => 
                {
                    // For a width of 100 the spinner's x is (100 - 25) / 2 = 37.5, centring it.
                    return (p.Width - DefaultLoadingActivityIndicatorSize) / 2;
                }),
                Constraint.RelativeToParent((p) =>
                {
                    return (p.Height - DefaultLoadingActivityIndicatorSize) / 2;
                }),
                Constraint.Constant(DefaultLoadingActivityIndicatorSize),
                Constraint.Constant(DefaultLoadingActivityIndicatorSize)
            );

            Content = rootView;
        }

        public string SourceUri
        {
            get
            {
                return (string)GetValue(SourceProperty);
            }
            set
            {
                SetValue(SourceProperty, value);
            }
        }

        /// <summary>
        /// Setting true again reapplies the same binding; the context set in the constructor stays.
        /// </summary>
        public bool ShowsLoadingIndicator
        {
            get
            {
                return _showsLoadingIndicator;
            }
            set
            {
                _showsLoadingIndicator = value;

                // Rebinds on true; on false the binding is dropped and the spinner stops.
                if (_showsLoadingIndicator)
                {
                    _loadingActivityIndicator.SetBinding<Image>(ActivityIndicator.IsRunningProperty, i => (object)i.IsLoading);
                }
                else
                {
					_loadingActivityIndicator.RemoveBinding(ActivityIndicator.IsRunningProperty);
					_loadingActivityIndicator.IsRunning = false;
                }
            }
        }
            

        /// <summary>
        /// Write-only, and it reaches only the remote Image; the placeholder keeps Fill.
        /// </summary>
        public Aspect Aspect
        {
            set
            {
                Image.Aspect = value;
            }
        }

        private static void UriChanged(BindableObject bindable, object oldValue, object newValue)
        {
            WebCacheImage cacheImage = (WebCacheImage)bindable;

            // new Uri throws UriFormatException for a relative or malformed string.
            if (!String.IsNullOrEmpty((string)newValue))
            {
                // The source is set back too, as showPlaceholderOnly may have cleared it.
                cacheImage._uriImageSource.Uri = new Uri((string)newValue);
                cacheImage.Image.Source = cacheImage._uriImageSource;
            }
            else
            {
                cacheImage.showPlaceholderOnly();
            }
        }

        private static void UriChanging(BindableObject bindable, object oldValue, object newValue) 
        {
        }

        /// <summary>
        /// Reloads the placeholder from its file and removes the remote source, so nothing covers
        /// the placeholder.
        /// </summary>
        private void showPlaceholderOnly()
        {
            _placeholderImage.Source = ImageSource.FromFile(_placeholderFilePath);
            Image.Source = null;
        }
    }
}
