/*
 * Xamarin.Forms page whose layout comes entirely from its XAML, loaded at construction.
 */
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views {
  public partial class NonMedicalQuestionairePage : ContentPage {
    public NonMedicalQuestionairePage() {
      InitializeComponent();
    }
  }
}
