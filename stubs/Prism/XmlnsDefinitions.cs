// Stand-in for Prism (Prism.Forms), written from the app's calls: lets XAML reach the Prism
// namespaces through xmlns:prism="http://prismlibrary.com".
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Mvvm")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Commands")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Navigation")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Services")]
