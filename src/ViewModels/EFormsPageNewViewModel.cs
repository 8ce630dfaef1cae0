/*
 * Loads the e-form products when the page opens, turns the picked product into a full form link,
 * and mails that link with the typed customer details. Send depends on Select having run: it
 * refuses to mail until a link exists. Each step that calls the back office raises IsBusy and
 * reports exceptions as alerts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrideRel.Behaviors;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Builds the link to a chosen e-form and mails it to the customer whose name and address the
    /// agent types.
    /// </summary>
    public class EFormsPageNewViewModel : BindableBase, INavigationAware
    {
        private readonly IPageDialogService _pageDialogService;
        private readonly Logical _logical;
        /// <summary>
        /// Starts empty so a product picked before the list loads matches nothing and is ignored.
        /// </summary>
        private List<Products> _products = new List<Products>();
        private List<string> _selectedProductClass;
        private string _selectedProduct;
        private string _urlLink;
        private string _firstName;
        private string _lastName;
        private string _emailAddress;
        private bool _isBusy;
        private DelegateCommand _selectProductCommand;
        private DelegateCommand _sendCommand;

        public EFormsPageNewViewModel(IPageDialogService pageDialogService, Logical logical)
        {
            _pageDialogService = pageDialogService;
            _logical = logical;
        }

        public List<string> SelectedProductClass
        {
            get => _selectedProductClass;
            set => SetProperty(ref _selectedProductClass, value);
        }

        public string SelectedProduct
        {
            get => _selectedProduct;
            set => SetProperty(ref _selectedProduct, value);
        }

        public string UrlLink
        {
            get => _urlLink;
            set => SetProperty(ref _urlLink, value);
        }

        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }

        public string LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value);
        }

        public string EmailAddress
        {
            get => _emailAddress;
            set => SetProperty(ref _emailAddress, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public DelegateCommand SelectProductCommand => _selectProductCommand ?? (_selectProductCommand = new DelegateCommand(ExecuteSelectProductCommand));

        public DelegateCommand SendCommand => _sendCommand ?? (_sendCommand = new DelegateCommand(ExecuteSendCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            IsBusy = true;
            try
            {
                // A null answer becomes an empty list, leaving the picker empty rather than
                // throwing.
                _products = await _logical.GetEformsProducts() ?? new List<Products>();
                // The picker works on names, so products are matched back by name when one is
                // chosen.
                SelectedProductClass = _products.Select(p => p.ProductName).ToList();
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("e-Forms", ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>The link is the back office's e-forms base address followed by the form's path.</summary>
        private async void ExecuteSelectProductCommand()
        {
            // If two products share a name, the first in the back office's order wins.
            var product = _products.FirstOrDefault(p => p.ProductName == SelectedProduct);
            if (product == null)
                return;
            IsBusy = true;
            try
            {
                // Cleared before the request, so a failed or thrown lookup leaves no link from an
                // earlier product for Send to mail.
                UrlLink = null;
                var baseUrl = await _logical.GetEformsBaseUrl();
                // A null answer or a missing base address counts as failure; the finally block
                // still clears IsBusy after the return.
                if (string.IsNullOrEmpty(baseUrl?.BaseUrl))
                {
                    await _pageDialogService.DisplayAlertAsync("e-Forms", "The form link could not be generated. Please try again.", "Ok");
                    return;
                }
                // Plain concatenation with no separator added: a base ending in a slash and a path
                // without one join as expected, while two slashes or none carry straight into the
                // link.
                UrlLink = baseUrl.BaseUrl + product.FormPath;
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("e-Forms", ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void ExecuteSendCommand()
        {
            // Checks run in order and stop at the first failure: all three fields present, then
            // the address format, then a generated link.
            if (string.IsNullOrWhiteSpace(FirstName) || string.IsNullOrWhiteSpace(LastName) || string.IsNullOrWhiteSpace(EmailAddress))
            {
                await _pageDialogService.DisplayAlertAsync("e-Forms", "Please enter the customer's first name, last name and email address.", "Ok");
                return;
            }
            // Whitespace is only trimmed when the request is built, so the address is validated as
            // typed.
            if (!EmailValidatorBehavior.IsValid(EmailAddress))
            {
                await _pageDialogService.DisplayAlertAsync("e-Forms", "Please enter a valid email address.", "Ok");
                return;
            }
            if (string.IsNullOrEmpty(UrlLink))
            {
                await _pageDialogService.DisplayAlertAsync("e-Forms", "Please select a form to generate its link.", "Ok");
                return;
            }
            IsBusy = true;
            try
            {
                // Each typed field is trimmed; the form's name is the picker's current choice and
                // the link is the one last generated.
                var sent = await _logical.SendEformLinkMail(new EformRequest
                {
                    FirstName = FirstName.Trim(),
                    LastName = LastName.Trim(),
                    EmailAddress = EmailAddress.Trim(),
                    FormName = SelectedProduct,
                    FormLink = UrlLink
                });
                // Neither outcome clears the typed details, so the agent can retry after a failed
                // send.
                await _pageDialogService.DisplayAlertAsync("e-Forms",
                    sent ? $"The form link has been sent to {EmailAddress.Trim()}." : "The form link could not be sent. Please try again.", "Ok");
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("e-Forms", ex.Message, "Ok");
            }
            finally
            {
                // Reset in finally so the page is usable again after a failed send.
                IsBusy = false;
            }
        }
    }
}
