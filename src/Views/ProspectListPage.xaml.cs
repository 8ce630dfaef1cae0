/*
 * Code-behind for a Xamarin.Forms page whose layout comes only from its XAML.
 */
using PrideRel.Controls;
using PrideRel.Models;
using PrideRel.ViewModels;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace PrideRel.Views
{
    public partial class ProspectListPage : ContentPage
    {
        public ProspectListPage()
        {
            // Loads the controls declared in the page's XAML; without it the page stays empty.
            InitializeComponent();
        }
    }
}
