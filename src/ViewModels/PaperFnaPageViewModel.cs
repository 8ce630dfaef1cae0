/*
 * Collects a customer's name, email and date plus one picked picture file, then saves them as a
 * paper needs-analysis record and asks the back office to mail the customer. The pick command
 * keeps the raw bytes and file name in plain fields and shows a preview. The save command
 * validates, stores the record with the code of the most recently stored agent, and mails only
 * after the store reports success. Both commands turn any exception into an alert.
 */
using System;
using System.IO;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using Plugin.FilePicker;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Uploads a picture of a customer's signed paper needs analysis to the back office and mails
    /// the customer that it was received.
    /// </summary>
    public class PaperFnaPageViewModel : BindableBase, INavigationAware
    {
        private readonly IPageDialogService _pageDialogService;
        private readonly Logical _logical;
        private string _firstName;
        private string _lastName;
        /// <summary>
        /// Starts at today, so the date always has a value and save does not need to check it.
        /// </summary>
        private DateTime _date = DateTime.Today;
        private string _emailAddress;
        private ImageSource _signaturePicture;
        /// <summary>
        /// Raw bytes of the picked file. This stays null until a pick succeeds, which is how save
        /// knows a picture was given.
        /// </summary>
        private byte[] _paperFnaImage;
        /// <summary>
        /// Stored with the bytes so the saved record keeps the picked file's name.
        /// </summary>
        private string _fileName;
        private bool _isBusy;
        private DelegateCommand _pickFileCommand;
        private DelegateCommand _saveCommand;

        public PaperFnaPageViewModel(IPageDialogService pageDialogService, Logical logical)
        {
            _pageDialogService = pageDialogService;
            _logical = logical;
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

        public DateTime Date
        {
            get => _date;
            set => SetProperty(ref _date, value);
        }

        public string EmailAddress
        {
            get => _emailAddress;
            set => SetProperty(ref _emailAddress, value);
        }

        public ImageSource SignaturePicture
        {
            get => _signaturePicture;
            set => SetProperty(ref _signaturePicture, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public DelegateCommand PickFileCommand => _pickFileCommand ?? (_pickFileCommand = new DelegateCommand(ExecutePickFileCommand));

        public DelegateCommand SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand(ExecuteSaveCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        /// <summary>Picks the picture of the signed form and shows it. No file leaves the picture as it was.</summary>
        private async void ExecutePickFileCommand()
        {
            try
            {
                var file = await CrossFilePicker.Current.PickFile();
                if (file == null)
                    return;
                // The stream factory below closes over this local, so a later pick that assigns a
                // new array does not change this preview.
                var picture = file.DataArray;
                _paperFnaImage = picture;
                _fileName = file.FileName;
                // The factory builds a fresh MemoryStream each time the image is loaded, because a
                // stream that has been read cannot be read again.
                SignaturePicture = ImageSource.FromStream(() => new MemoryStream(picture));
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Paper FNA", ex.Message, "Ok");
            }
        }

        private async void ExecuteSaveCommand()
        {
            // Whitespace-only names and email count as empty. Date is not checked because it
            // starts at today.
            if (string.IsNullOrWhiteSpace(FirstName) || string.IsNullOrWhiteSpace(LastName) || string.IsNullOrWhiteSpace(EmailAddress) || _paperFnaImage == null)
            {
                await _pageDialogService.DisplayAlertAsync("Paper FNA", "Please fill in every field and upload the picture of the signed paper FNA.", "Ok");
                return;
            }
            IsBusy = true;
            try
            {
                // The record carries the agent code of the last stored agent; with no agent, the
                // code is saved as null.
                var agent = await _logical.GetLastAgent();
                var saved = await _logical.InsertPaperFnaIntoDB(new PaperFna
                {
                    FirstName = FirstName.Trim(),
                    LastName = LastName.Trim(),
                    EmailAddress = EmailAddress.Trim(),
                    DateUploaded = Date,
                    AgentCode = agent?.AgentCode,
                    FileName = _fileName,
                    PaperFnaImage = _paperFnaImage
                });
                // On a failed store no mail is sent, so the customer is not told about a form that
                // was not kept.
                if (!saved)
                {
                    await _pageDialogService.DisplayAlertAsync("Paper FNA", "The paper FNA could not be saved. Please try again.", "Ok");
                    // Returning inside try still runs the finally block, so the busy flag is
                    // cleared here too.
                    return;
                }
                // The fields are trimmed again for the mail so it matches the stored record; the
                // customer name is built as first name, a space, then last name.
                var mailed = await _logical.SendPaperFNAMail(new PaperFnaRequest
                {
                    CustomerName = $"{FirstName.Trim()} {LastName.Trim()}",
                    EmailAddress = EmailAddress.Trim(),
                    DateUploaded = Date,
                    AgentCode = agent?.AgentCode
                });
                // A failed mail is reported apart from the save, which has already happened by
                // this point.
                await _pageDialogService.DisplayAlertAsync("Paper FNA",
                    mailed ? $"The paper FNA has been saved and mailed to {EmailAddress.Trim()}." : "The paper FNA has been saved, but the mail could not be sent.", "Ok");
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Paper FNA", ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
