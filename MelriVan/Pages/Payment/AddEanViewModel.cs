/*
 * Holds one bindable EAN string, stored through the base view model's SetProperty.
 */
using MelriVan.Models.Core;

namespace MelriVan.Pages.Payment
{
    public class AddEanViewModel : BaseViewModel
    {
        string _ean;

        public string Ean
        {
            get => _ean;
            set => SetProperty(ref _ean, value);
        }
    }
}
