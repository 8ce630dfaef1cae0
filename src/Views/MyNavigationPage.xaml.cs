/*
 * Navigation page whose constructor applies its paired XAML markup through InitializeComponent.
 */
using Xamarin.Forms;
using Prism.Mvvm;

namespace PrideRel.Views
{
    public partial class MyNavigationPage : NavigationPage
    {
        public MyNavigationPage() : base()
        {
            InitializeComponent();
        }
    }
}
