// Stand-in for Prism (Prism.Forms), written from the app's calls: the AutowireViewModel attached
// property. Set to true on a view, it makes the view's view model through the container and sets
// it as the BindingContext. The view model is the one registered with
// RegisterForNavigation<TView, TViewModel>, else by convention Namespace.Views.X ->
// Namespace.ViewModels.XViewModel in the view's assembly, else none.
using System;
using Prism.Navigation;
using Prism.Unity;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty = BindableProperty.CreateAttached(
            "AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null, propertyChanged: OnAutowireViewModelChanged);

        public static bool? GetAutowireViewModel(BindableObject bindable) => (bool?)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);

        private static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var container = UnityContainerExtension.Current;
            if ((bool?)newValue != true || container == null)
                return;

            var viewType = bindable.GetType();
            var viewModelType = container.GetViewModelType(viewType) ?? FindByConvention(viewType);
            if (viewModelType == null)
                return;

            // The view model's INavigationService navigates relative to this view.
            var navigationService = new NavigationService(container) { Page = bindable as Page };
            bindable.BindingContext = container.Resolve(viewModelType, null, navigationService);
        }

        private static Type FindByConvention(Type viewType)
        {
            var name = viewType.FullName;
            if (name == null || !name.Contains(".Views."))
                return null;
            return viewType.Assembly.GetType(name.Replace(".Views.", ".ViewModels.") + "ViewModel");
        }
    }
}
