using MelriVan.Models.Api;
using MelriVan.Services;
using MelriVan.Services.Interface;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PoznamkaEdit : ContentPage
    {
        public PoznamkaEditViewModel ViewModel;
        IToast _toastService { get; }
        IApiService _apiService { get; }
        TaskCompletionSource<bool> taskCompletion;

        /// <summary>
        /// Creates its own view model; the two-argument overload replaces it with the caller's. The
        /// caller awaits taskCompletion: true when the note is kept, false on back; then the page is
        /// popped.
        /// </summary>
        public PoznamkaEdit(TaskCompletionSource<bool> taskCompletion)
        {
            InitializeComponent();

            BindingContext = ViewModel = new PoznamkaEditViewModel();

            _toastService = DependencyService.Resolve<IToast>();
            _apiService = DependencyService.Resolve<IApiService>();

            this.taskCompletion = taskCompletion;

            NoteEntry.Focus();
        }

        public PoznamkaEdit(PoznamkaEditViewModel poznamkaEditViewModel, TaskCompletionSource<bool> taskCompletion) : this(taskCompletion)
        {
            BindingContext = ViewModel = poznamkaEditViewModel;
            // The caller sets Note after the view model's constructor, so the note to compare with is taken here.
            ViewModel.OldNote = ViewModel.Note;

            if (ViewModel.IsObjPoznamka)
            {
                Title = "Pozn. k obj. pro stůl: " + ViewModel.TableName;
            }
            else
            {
                Title = "Pozn. pro stůl: " + ViewModel.TableName;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            NoteEntry.Focus();
        }

        async void OnBackButtonClicked(object sender, EventArgs e)
        {
            // A second tap while the page is being popped finds the task completed and does nothing.
            if (!taskCompletion.TrySetResult(false))
                return;
            await Navigation.PopAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            OnBackButtonClicked(this, EventArgs.Empty);
            return true;
        }

        async void OnOkButtonClicked(object sender, EventArgs e)
        {
            // OldNote is taken from Note when the page opens, so a null Note is an unchanged one and
            // returns below; a note that reaches the Contains calls is never null.
            var noteTrim = ViewModel.Note?.Trim();

            // An unchanged note skips validation and the server call but still reports success.
            if (noteTrim == ViewModel.OldNote)
            {
                // A second tap while the page is being popped finds the task completed and does
                // nothing.
                if (!taskCompletion.TrySetResult(true))
                    return;

                await Navigation.PopAsync();

                return;
            }

            // Only Environment.NewLine is matched, so on Android and iOS a lone "\n" is rejected
            // but a lone "\r" is not.
            if (noteTrim.Contains("\\") || noteTrim.Contains("/") || noteTrim.Contains("\"") ||
                noteTrim.Contains(Environment.NewLine) || noteTrim.Contains("\t"))
            {
                await _toastService.ShowAlert("Poznámka obsahuje nepovolený znak.");

                return;
            }

            // An order note is not sent here. The caller reads ViewModel.Note after the await.
            if (ViewModel.IsObjPoznamka)
            {
                if (!taskCompletion.TrySetResult(true))
                    return;

                await Navigation.PopAsync();

                return;
            }

            ViewModel.IsBusy = true;
            ViewModel.BusyText = "Změna poznámky";

            var response = await _apiService.ZmenitPoznamku(new ZmenitPoznamkuRequest() { IdStul = ViewModel.IdTable, Poznamka = noteTrim });

            ViewModel.IsBusy = false;
            ViewModel.BusyText = null;

            // On failure the page stays open and taskCompletion stays unset, so the user can
            // retry.
            if (!response.IsSuccess) return;

            if (!taskCompletion.TrySetResult(true))
                return;

            await Navigation.PopAsync();
        }
    }
}
