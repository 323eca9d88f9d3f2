/*
 * Shows an edit page for one order item's quantity, discount and note, filled from the item or,
 * when one is given, from one of its movements. The result goes back through the supplied
 * TaskCompletionSource: true when OK passes validation, and false on Cancel or the back button.
 * After either result the page pops itself, and the edited values stay readable on the public
 * ViewModel.
 */
using System.Threading.Tasks;
using MelriVan.Models.Pokladna;
using MelriVan.Services.Interface;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.TableDetail;



[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TableDetailEditOrder : ContentPage
{
    private TaskCompletionSource<bool> taskCompletion;
    public TableDetailEditOrderViewModel ViewModel { get; private set; }
    IToast _toastService { get; }
    public TableDetailEditOrder(StulPolozka polozka, StulPolozkaPohyb pohyb, TaskCompletionSource<bool> taskCompletion)
    {
        InitializeComponent();
        
        ViewModel = new TableDetailEditOrderViewModel();
        // With a null item the view model keeps its default values and the Orig copies are never
        // set.
        if (polozka != null)
        {
            ViewModel.Nazev = polozka.Nazev;
            ViewModel.CenaMJ = polozka.CenaMJ;
            ViewModel.MJ = polozka.Kod?.MJ;
            ViewModel.SlevaProc = polozka.SlevaProc;
            if (pohyb == null)
            {
                // With no movement the whole item is edited, so discount and note are locked.
                ViewModel.Mnozstvi = polozka.DerMnozstviPolozkaPlusObj;
                ViewModel.SlevaReadOnly = true;
                ViewModel.PoznReadOnly = true;
            }
            else
            {
                ViewModel.Mnozstvi = pohyb.Mnozstvi;
                ViewModel.Poznamka = pohyb.Poznamka;
            }
            // These copies are taken after the branch, so they hold the movement's values or the
            // whole-item values, whichever was chosen.
            ViewModel.OrigMnozstvi = ViewModel.Mnozstvi;
            ViewModel.OrigSlevaProc = ViewModel.SlevaProc;
            ViewModel.OrigPoznamka = ViewModel.Poznamka;
        }
        _toastService = DependencyService.Resolve<IToast>();
        this.taskCompletion = taskCompletion;
        this.BindingContext = ViewModel;
    }

    async void Cancel_Clicked(object sender, System.EventArgs e)
    {
        // A second tap while the page is being popped finds the task completed and does nothing.
        if (!taskCompletion.TrySetResult(false))
            return;
        await Navigation.PopAsync();
    }
    protected override bool OnBackButtonPressed()
    {
        Cancel_Clicked(this, System.EventArgs.Empty);
        // Returning true stops the default back navigation, so the page closes only through
        // Cancel_Clicked, which also completes the task.
        return true;
    }
    async void Ok_Clicked(object sender, System.EventArgs e)
    {
        // A failed check leaves the task incomplete, so the page stays open and the caller keeps
        // waiting.
        if (ViewModel.Mnozstvi < 0M)
        {
            _toastService.Show("Nelze zadat záporné množství");
            MnozstviEntry.Focus();
            return;
        }
        // Both bounds are allowed, so 0 and 100 pass, while 150 is rejected.
        if (ViewModel.SlevaProc < 0 || ViewModel.SlevaProc > 100)
        {
            _toastService.Show("Sleva musí být v rozmezí 0-100%");
            SlevaProcEntry.Focus();
            return;
        }
        // A second tap while the page is being popped finds the task completed and does nothing.
        if (!taskCompletion.TrySetResult(true))
            return;
        await Navigation.PopAsync();
    }
}
