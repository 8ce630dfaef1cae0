/*
 * Extends a ListView so that selecting a row runs a bindable command with the selected item,
 * skipping null selections and commands that refuse that item.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace PrideRel.Controls.Extensions
{
    public class SelectedListView : ListView
    {
        public ICommand RowChanged
        {
            get { return (ICommand)GetValue(RowChangedProperty); }
            set { SetValue(RowChangedProperty, value); }
        }

        public static readonly BindableProperty RowChangedProperty =
            BindableProperty.Create(nameof(RowChanged), typeof(ICommand), typeof(SelectedListView),
                defaultValue: null);


        /// <summary>
        /// Rows reuse recycled cells instead of creating one per item.
        /// </summary>
        public SelectedListView() : base(ListViewCachingStrategy.RecycleElement)
        {

            ItemSelected += List_ItemSelected;
        }

        private void List_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Deselection raises ItemSelected with a null item, which is ignored here.
            if (e == null || e.SelectedItem == null) return;


            if (RowChanged != null)
            {
                // CanExecute gates Execute, and both receive the same selected item.
                if (RowChanged.CanExecute(e.SelectedItem))
                {
                    RowChanged.Execute(e.SelectedItem);
                }
            }
        }
    }
}
