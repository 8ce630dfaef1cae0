using System.Timers;
using PrideRel.BusinessLogic.Interfaces;
using PrideRel.BusinessLogic.Repositories;
using PrideRel.BusinessLogic.ViewModels;
using PrideRel.BusinessLogic.Views;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.Navigation;
using Xamarin.Forms;
using PrideRel.DependencyInterfaces;


namespace PrideRel.Views
{
    public partial class ProspectRegistrationPage : ContentPage
    {
        /// <summary>
        /// Code-behind for a page whose layout is declared in the paired markup file; the
        /// constructor takes no arguments.
        /// </summary>
        public ProspectRegistrationPage()
        {
            // Builds the controls declared in markup; named controls are null until this call
            // returns.
            InitializeComponent();
        }
    }
}
