/*
 * Holds a five-level rating as five booleans bound to the page's check boxes, plus a free-text
 * comment. Each rating setter routes through Choose, which keeps the boxes mutually exclusive by
 * resetting all five whenever one is checked. The submit command reads the first true flag in
 * order from outstanding to terrible and answers only with an alert.
 */
using System.Runtime.CompilerServices;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Rates the seeker with one of the page's check boxes and a comment. The errand service takes
    /// no rating, so submitting acknowledges it.
    /// </summary>
    public class RatingPageViewModel : BindableBase, INavigationAware
    {
        private readonly IPageDialogService _pageDialogService;
        private bool _isOutstanding;
        private bool _isGood;
        private bool _isAverage;
        private bool _isNotGood;
        private bool _isTerrible;
        private string _comment;
        private DelegateCommand _submitRatingCommand;

        public RatingPageViewModel(IPageDialogService pageDialogService)
        {
            _pageDialogService = pageDialogService;
        }

        public bool IsOutstanding
        {
            get => _isOutstanding;
            set => Choose(ref _isOutstanding, value);
        }

        public bool IsGood
        {
            get => _isGood;
            set => Choose(ref _isGood, value);
        }

        public bool IsAverage
        {
            get => _isAverage;
            set => Choose(ref _isAverage, value);
        }

        public bool IsNotGood
        {
            get => _isNotGood;
            set => Choose(ref _isNotGood, value);
        }

        public bool IsTerrible
        {
            get => _isTerrible;
            set => Choose(ref _isTerrible, value);
        }

        public string Comment
        {
            get => _comment;
            set => SetProperty(ref _comment, value);
        }

        /// <summary>
        /// Created on first read and cached, so every binding sees the same command instance.
        /// </summary>
        public DelegateCommand SubmitRatingCommand => _submitRatingCommand ?? (_submitRatingCommand = new DelegateCommand(ExecuteSubmitRatingCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        /// <summary>Checking one rating clears the others.</summary>
        private void Choose(ref bool storage, bool value, [CallerMemberName] string propertyName = null)
        {
            // SetProperty returns false when the value is unchanged, and that ends the recursion.
            // For example, checking IsGood while IsOutstanding is true sets IsGood; the nested
            // IsOutstanding = false then changes but returns at !value, IsGood = true is
            // unchanged, and the rest are already false. Unchecking a box returns early and leaves
            // no rating chosen.
            if (!SetProperty(ref storage, value, propertyName) || !value)
                return;
            // Each line compares against the caller's name, so only the property just checked
            // stays true.
            IsOutstanding = propertyName == nameof(IsOutstanding);
            IsGood = propertyName == nameof(IsGood);
            IsAverage = propertyName == nameof(IsAverage);
            IsNotGood = propertyName == nameof(IsNotGood);
            IsTerrible = propertyName == nameof(IsTerrible);
        }

        private async void ExecuteSubmitRatingCommand()
        {
            // Choose leaves at most one flag true, so this chain yields that one rating name. When
            // none is checked the result is null.
            var rating = IsOutstanding ? "Outstanding" : IsGood ? "Good" : IsAverage ? "Average" : IsNotGood ? "Not Good" : IsTerrible ? "Terrible" : null;
            if (rating == null)
            {
                await _pageDialogService.DisplayAlertAsync("Rating", "Choose a rating for your seeker.", "Ok");
                return;
            }
            // A blank or whitespace comment adds nothing. Otherwise the comment is trimmed and
            // placed on its own line after the thanks.
            var review = string.IsNullOrWhiteSpace(Comment) ? "" : $"\nYour review: {Comment.Trim()}";
            await _pageDialogService.DisplayAlertAsync("Rating", $"Thank you. You rated your seeker {rating}.{review}", "Ok");
        }
    }
}
