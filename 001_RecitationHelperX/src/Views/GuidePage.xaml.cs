/*
 * A page for one recitation that lists the ways to study it. Tapping the original cell pushes a
 * page showing the recitation's text. Every other cell pushes a practice page for the same
 * recitation, passing one practice mode and a random flag that defaults to false. The recitation
 * is kept in a field for these pushes and is also the page's binding context, so the XAML's
 * bindings read from it.
 */
using System;
using RecitationHelperX.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RecitationHelperX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuidePage : ContentPage
    {
        Recitation recitation;

        public GuidePage(Recitation recitation)
        {
            // The binding context is set before InitializeComponent, so the bindings created while
            // the XAML loads find the recitation at once.
            BindingContext = this.recitation = recitation;
            InitializeComponent();
        }

        async void textCellOriginal_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new OriginalPage(recitation));
        }

        void textCellByWord_Tapped(object sender, EventArgs e) => Practice(PracticeMode.ByWord);

        void textCellByWordRandom_Tapped(object sender, EventArgs e) => Practice(PracticeMode.ByWord, random: true);

        void textCellBySentence_Tapped(object sender, EventArgs e) => Practice(PracticeMode.BySentence);

        void textCellBySentenceRandom_Tapped(object sender, EventArgs e) => Practice(PracticeMode.BySentence, random: true);

        void textCellStartHintBySentence_Tapped(object sender, EventArgs e) => Practice(PracticeMode.StartHintBySentence);

        void textCellStartHintByParagraph_Tapped(object sender, EventArgs e) => Practice(PracticeMode.StartHintByParagraph);

        void textCellCustom_Tapped(object sender, EventArgs e) => Practice(PracticeMode.Custom);

        /// <summary>
        /// Every practice cell funnels through here, so all of them push onto the same navigation
        /// stack as the original-text page.
        /// </summary>
        async void Practice(PracticeMode practiceMode, bool random = false)
        {
            await Navigation.PushAsync(new PracticePage(recitation, practiceMode, random));
        }
    }
}
