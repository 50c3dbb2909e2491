/*
 * Shows a carousel of welcome pages whose current image slides up and fades in, while images on
 * the other pages are hidden again. The animation starts once a real height is allocated, and the
 * page-change handler is attached only once. The enter button marks the welcome as watched, saves,
 * closes the modal, and imports samples only on the first viewing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RecitationHelperX.Models;

namespace RecitationHelperX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomePage : CarouselPage
    {
        double previousHeight;
        bool currentPageChangedHandlerAttached;

        public WelcomePage()
        {
            InitializeComponent();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (height > 0 && height != previousHeight)
            {
                previousHeight = height;
                AnimateImage();
                if (!currentPageChangedHandlerAttached)
                {
                    CurrentPageChanged += (s, e) =>
                    {
                        AnimateImage();
                    };
                    currentPageChangedHandlerAttached = true;
                }
            }
        }

        /// <summary>
        /// Holds images that are mid-animation; returning to one still animating only waits the
        /// same duration instead of starting a second animation on it.
        /// </summary>
        List<Image> animatingImages = new List<Image>();
        async void AnimateImage()
        {
            var duration = 500u;
            var currentImage = FindImage(CurrentPage);
            if (currentImage != null && !animatingImages.Contains(currentImage))
            {
                animatingImages.Add(currentImage);
                // For a height of 900, the image starts 600 lower and settles at 56, since 900/16
                // is cast to uint.
                currentImage.TranslationY = Height * 2 / 3;
                var easing = Easing.CubicOut;
                var translateYTask = currentImage.TranslateTo(0, (uint)(Height / 16), duration, easing);
                var fadeTask = currentImage.FadeTo(1, duration, easing);
                await Task.WhenAll(translateYTask, fadeTask);
                animatingImages.Remove(currentImage);
            }
            else
            {
                await Task.Delay((int)duration);
            }

            foreach (var page in Children)
            {
                if (page != CurrentPage)
                {
                    var notCurrentImage = FindImage(page);
                    if (notCurrentImage != null)
                    {
                        notCurrentImage.CancelAnimations();
                        notCurrentImage.Opacity = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Images are found by name from the page's one-based position, so the first child holds
        /// "image1".
        /// </summary>
        Image FindImage(ContentPage page) => page?.FindByName<Image>("image" + (Children.IndexOf(page) + 1));

        async void buttonEnterApp_Clicked(object sender, EventArgs e)
        {
            // Read before the flag is set, so samples are imported only when the welcome had not
            // been watched yet.
            bool shallImportSamples = !Settings.Current.WelcomePageWatched;
            Settings.Current.WelcomePageWatched = true;
            await Settings.ImmediatePersistAsync();
            await Navigation.PopModalAsync();
            if (shallImportSamples) await SampleRepository.ImportSamplesAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            if (Settings.Current.WelcomePageWatched)
            {
                Navigation.PopModalAsync();
            }
            // Returning true always consumes the back press, so the welcome cannot be dismissed
            // this way before it is watched.
            return true;
        }
    }
}
