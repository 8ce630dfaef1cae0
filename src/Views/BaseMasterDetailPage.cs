/*
 * Sets up a compiled-XAML master-detail page whose master pane opens over the detail as a popover.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseMasterDetailPage : MasterDetailPage
    {
        public BaseMasterDetailPage()
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so it overrides any MasterBehavior set in XAML.
            MasterBehavior = MasterBehavior.Popover;
        }
    }
}
