/*
 * A view model with one bindable flag, LostConnectionVisible, whose setter goes through the base
 * class SetProperty.
 */
using MelriVan.Models.Core;

namespace MelriVan
{
    public class AppViewModel : BaseViewModel
    {
        private bool lostConnectionVisible;

        public bool LostConnectionVisible
        {
            get => this.lostConnectionVisible;
            set => this.SetProperty(ref this.lostConnectionVisible, value);
        }

        public AppViewModel()
        {
        }
    }
}
