// Stand-in for Prism (Prism.Forms), written from the app's calls: navigation by route. A route is
// relative ("A/B": pushed on the current NavigationPage) or absolute ("/A/B" or "PrideRel:///A/B":
// the whole stack is replaced). Each segment names a page registered for navigation and may carry
// "?key=value" parameters. After a NavigationPage segment the next pages are pushed on it; the
// segment after a MasterDetailPage becomes its Detail. The view models of the page left and of the
// pages reached get OnNavigatedFrom / OnNavigatedTo; so do, with no parameters, those of a page the
// back button pops off a NavigationPage and of the page it shows again.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Mvvm;
using Prism.Unity;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public class NavigationService : INavigationService
    {
        private readonly UnityContainerExtension _container;

        public NavigationService(UnityContainerExtension container) => _container = container;

        /// <summary>The page this service navigates from; null for the application's own service.</summary>
        public Page Page { get; set; }

        public Task<INavigationResult> NavigateAsync(string name) => NavigateAsync(name, null);

        public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters)
        {
            try
            {
                await Navigate(name, parameters ?? new NavigationParameters());
                return new NavigationResult { Success = true };
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"Navigation to '{name}' failed: {e.Message}");
                return new NavigationResult { Exception = e };
            }
        }

        /// <summary>The page the user sees: the top of the modal stack, a NavigationPage's current page, a MasterDetailPage's Detail.</summary>
        public static Page TopPage()
        {
            var page = Application.Current?.MainPage;
            var modal = page?.Navigation.ModalStack.LastOrDefault();
            return Inner(modal ?? page);
        }

        private static Page Inner(Page page)
        {
            if (page is NavigationPage navigationPage)
                return Inner(navigationPage.CurrentPage);
            if (page is MasterDetailPage masterDetailPage)
                return Inner(masterDetailPage.Detail);
            return page;
        }

        private async Task Navigate(string route, INavigationParameters parameters)
        {
            var schemeEnd = route.IndexOf("://", StringComparison.Ordinal);
            if (schemeEnd >= 0)
                route = route.Substring(schemeEnd + 3);
            var absolute = route.StartsWith("/");
            var segments = route.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

            var left = TopPage();
            var reached = new List<(Page, INavigationParameters)>();
            var pages = segments.Select(segment => CreatePage(segment, parameters, reached)).ToList();

            var application = Application.Current;
            var target = absolute || application.MainPage == null ? null : CurrentNavigationPage();
            if (target == null && !absolute && application.MainPage != null)
                throw new InvalidOperationException("There is no NavigationPage to push on.");

            Page root = null;
            Page holder = target;
            foreach (var page in pages)
            {
                if (holder == null)
                    root = page;
                else if (holder is MasterDetailPage masterDetailPage)
                    masterDetailPage.Detail = page;
                else if (holder is NavigationPage navigationPage && page is NavigationPage && navigationPage == target)
                    await navigationPage.Navigation.PushModalAsync(page, false);
                else if (holder is NavigationPage stack)
                    await stack.PushAsync(page, false);

                if (page is NavigationPage || page is MasterDetailPage || holder == null)
                    holder = page;
            }
            if (root != null)
            {
                // A new stack replaces the modal pages too, as a phone's platform does.
                while (application.MainPage?.Navigation.ModalStack.Count > 0)
                    await application.MainPage.Navigation.PopModalAsync(false);
                application.MainPage = root;
            }

            // The phone shows the pages before their view models hear of it, on the main loop's next turn.
            await Task.Yield();
            Notify(left, parameters, (aware, p) => aware.OnNavigatedFrom(p));
            foreach (var (page, pageParameters) in reached)
                Notify(page, pageParameters, (aware, p) => aware.OnNavigatedTo(p));
        }

        /// <summary>The NavigationPage that holds this service's page, else the one on top of the application.</summary>
        private NavigationPage CurrentNavigationPage()
        {
            if (Page?.Parent is NavigationPage parent)
                return parent;
            Page page = TopPage();
            while (page != null && !(page is NavigationPage))
                page = page.Parent as Page;
            return (NavigationPage)page;
        }

        private Page CreatePage(string segment, INavigationParameters parameters, List<(Page, INavigationParameters)> reached)
        {
            var query = segment.IndexOf('?');
            var name = query < 0 ? segment : segment.Substring(0, query);
            if (!_container.IsRegisteredPage(name))
                throw new InvalidOperationException($"No page is registered for navigation as '{name}'.");

            var navigationService = new NavigationService(_container);
            var page = (Page)_container.Resolve(typeof(object), name, navigationService);
            navigationService.Page = page;
            if (page is NavigationPage stack)
                stack.Popped += (sender, e) =>
                {
                    Notify(e.Page, new NavigationParameters(), (aware, p) => aware.OnNavigatedFrom(p));
                    Notify(stack.CurrentPage, new NavigationParameters(), (aware, p) => aware.OnNavigatedTo(p));
                };
            if (ViewModelLocator.GetAutowireViewModel(page) == null)
                ViewModelLocator.SetAutowireViewModel(page, true);

            var pageParameters = new NavigationParameters(query < 0 ? "" : segment.Substring(query + 1));
            foreach (var parameter in parameters)
                pageParameters.Add(parameter.Key, parameter.Value);
            reached.Add((page, pageParameters));
            return page;
        }

        private static void Notify(Page page, INavigationParameters parameters, Action<INavigatedAware, INavigationParameters> call)
        {
            if (page == null)
                return;
            if (page is INavigatedAware pageAware)
                call(pageAware, parameters);
            if (page.BindingContext is INavigatedAware viewModelAware)
                call(viewModelAware, parameters);
        }
    }
}
