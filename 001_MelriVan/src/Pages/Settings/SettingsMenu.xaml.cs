using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.Settings
{
    /// <summary>
    /// Settings hub opened by the gear of the tables overview.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsMenu : ContentPage
    {
        public SettingsMenu()
        {
            InitializeComponent();
            BindingContext = new SettingsMenuViewModel();
        }
    }
}
