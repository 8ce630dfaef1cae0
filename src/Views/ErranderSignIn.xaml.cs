/*
 * A XAML content page whose code-behind only builds its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErranderSignIn : ContentPage
    {
        public ErranderSignIn()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
    }
}
