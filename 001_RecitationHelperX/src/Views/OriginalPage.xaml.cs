/*
 * Displays a recitation's plain text on a page titled with its title, using the current original
 * font size setting.
 */
using RecitationHelperX.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RecitationHelperX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OriginalPage : ContentPage
    {
        public OriginalPage(Recitation recitation)
        {
            // This must run first, because it creates the XAML-defined label used below.
            InitializeComponent();
            Title = recitation.Title;
            label.Text = recitation.PlainContent;
            label.FontSize = Settings.Current.OriginalFontSize;
        }
    }
}
