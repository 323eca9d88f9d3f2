/*
 * Lets the user pick an existing table or name a new one, then closes itself and reports the
 * outcome through a TaskCompletionSource the caller supplies. The choice is stored in AktualniStul
 * or NovyStul, depending on the pending operation type, before the page pops. The task then
 * completes with true, or with false on back navigation. A caller should await the task before
 * reading those properties.
 */
using MelriVan.Models.Core;
using MelriVan.Models.Pokladna;
using MelriVan.Services;
using MelriVan.Services.Interface;
using MelriVan.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.NewTable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewTable : TabbedPage
    {
        public NewTableViewModel viewModel;
        readonly TaskCompletionSource<bool> taskCompletion;

        public event EventHandler OnNewTableClicked;

        private IToast _toastService { get; }

        public StulAktualni AktualniStul { get; private set; }
        public RestauraceStoly NovyStul { get; private set; }

        public NewTable(TaskCompletionSource<bool> taskCompletion)
        {
            // The view model is assigned before InitializeComponent, so the XAML bindings resolve
            // against it.
            BindingContext = viewModel = new NewTableViewModel();
            InitializeComponent();

            _toastService = DependencyService.Resolve<IToast>();

            BarBackgroundColor = Color.FromHex("#505050");

            // Tables starts as an empty list; this constructor on its own leaves it empty and
            // IdProvozovna unset.
            viewModel.Tables = new List<ProvozovnaStulItem>();

            this.taskCompletion = taskCompletion;
        }

        public NewTable(int? idProvozovny, StulAktualniOpTypeEnum pendingOpType, TaskCompletionSource<bool> taskCompletion) : this(taskCompletion)
        {
            viewModel.IdProvozovna = idProvozovny;
            viewModel.PendingOpType = pendingOpType;

            // A null or negative id shows every table. Otherwise only tables whose Cast.IdCast
            // equals it are kept, so id 3 keeps tables in part 3.
            if (!idProvozovny.HasValue || idProvozovny < 0)
            {
                viewModel.Tables = ClientCore.This.Props.ProvozovnaCastiStoly.Stoly;
                return;
            }
            viewModel.Tables = ClientCore.This.Props.ProvozovnaCastiStoly.Stoly.Where(w => w.Cast.IdCast == idProvozovny).ToList();            
        }

        internal async void OnBackButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
            taskCompletion.SetResult(false);
        }

        /// <summary>
        /// Returning true stops the platform's own back navigation, so the page is popped once and
        /// the task gets false.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            OnBackButtonClicked(this, EventArgs.Empty);
            return true;
        }

        private void OpenTable(int? tableId, int? tableProvId, string tableName, string tableNote, ProvozovnaStulItem provStul = null)
        {
            // None sets only AktualniStul, PresaditZ and RozdelitZ set only NovyStul, and any
            // other op type sets neither.
            if (viewModel.PendingOpType == StulAktualniOpTypeEnum.None)
                AktualniStul = new StulAktualni(0, provStul, tableName, tableNote);
            else if (viewModel.PendingOpType == StulAktualniOpTypeEnum.PresaditZ)
            {

                NovyStul = new RestauraceStoly()
                {
                    IdStul = tableId,
                    IdProvStul = tableProvId,
                    Stul = tableName,
                    Poznamka = tableNote
                };
            }
            else if (viewModel.PendingOpType == StulAktualniOpTypeEnum.RozdelitZ)
            {
                NovyStul = new RestauraceStoly()
                {
                    IdStul = tableId,
                    IdProvStul = tableProvId,
                    Stul = tableName,
                    Poznamka = tableNote
                };
            }
        }

        public async void CreateNewTable()
        {
            // A new table has no ids, so NovyStul gets null IdStul and IdProvStul, and
            // AktualniStul gets a null item.
            OpenTable(null, null, viewModel.TableName, viewModel.Note);
            await Navigation.PopAsync();
            taskCompletion.SetResult(true);
        }

        public async void OpenExistingTable(ProvozovnaStulItem tableCliked)
        {
            // IdProvStul is always passed as null; the clicked item itself only reaches
            // AktualniStul.
            OpenTable(tableCliked.IdStul, null, tableCliked.Nazev, null, tableCliked);
            await Navigation.PopAsync();
            taskCompletion.SetResult(true);

        }
    }
}
