using MelriVan.Models.Api;
using MelriVan.Models.Core;
using MelriVan.Reports;
using MelriVan.Services.Interface;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace MelriVan.Pages.Settings
{
    /// <summary>
    /// VM pro obrazovku tisku sestav
    /// </summary>
    public class PrinterSettingsViewModel : BaseViewModel
    {

        /// <summary>
        /// Replacing the whole collection notifies through SetProperty, while adding or removing
        /// items is reported by the collection itself.
        /// </summary>
        ObservableCollection<ReportSettings> _reportSettingsList;
        public ObservableCollection<ReportSettings> ReportSettingsList
        {
            // Null until a list is assigned; there is no initial empty collection.
            get => _reportSettingsList;
            set => SetProperty(ref _reportSettingsList, value);
        }

        /// <summary>
        /// Typ prostředí (Production, RC atd...)
        /// </summary>
        public RunEnvironment Environment => AppPropRuntime.AppConfig.Environment;

        /// <summary>
        /// True - Pokud aplikace běží v RC nebo Test prostředí
        /// </summary>
        public bool EnvironmentLabelVisible => Environment.EnvironmentItem == EnvironmentEnum.RC || Environment.EnvironmentItem == EnvironmentEnum.Test;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public PrinterSettingsViewModel()
        {

        }

        IApiService _apiService { get; } = DependencyService.Resolve<IApiService>();
        IPrintService _printService { get; } = DependencyService.Resolve<IPrintService>();

        /// <summary>
        /// Mista tisku, ktera lze sestave vybrat
        /// </summary>
        static readonly List<ReportTypeSource> ReportTypeSources = new List<ReportTypeSource>()
        {
            new ReportTypeSource() { Name = "Na serveru", Value = ReportPrintWhereEnum.Server },
            new ReportTypeSource() { Name = "Na tiskárně", Value = ReportPrintWhereEnum.Klient },
            new ReportTypeSource() { Name = "Netisknout", Value = ReportPrintWhereEnum.Netisknout },
            new ReportTypeSource() { Name = "Výchozí", Value = ReportPrintWhereEnum.Inherit }
        };

        /// <summary>
        /// Nacte parametry sestav ze serveru, serverove tiskarny a sparovane Bluetooth tiskarny
        /// </summary>
        public async Task Load()
        {
            IsBusy = true;
            var reportParams = await _apiService.GetReportParams(new GetReportParamsRequest());
            var printers = reportParams.IsSuccess ? await _apiService.GetPrinters(new GetPrintersRequest()) : null;
            IsBusy = false;
            // The API service has already shown the error.
            if (printers == null || !printers.IsSuccess)
                return;

            var clientPrinters = _printService.GetDevices().Select(d => new NameValue() { Name = d, Value = d }).ToList();
            var list = new ObservableCollection<ReportSettings>();
            foreach (ReportItem report in reportParams.Reports)
            {
                list.Add(new ReportSettings()
                {
                    ReportName = report.ReportName,
                    ReportType = report.ReportType,
                    IdReport = report.IdReport,
                    BonTyp = report.IdBonTyp,
                    ReportItemOrg = report,
                    ReportTypeSourceList = ReportTypeSources,
                    // The source is set before the view binds, so the visibility flags can read it.
                    SelectedReportTypeSource = ReportTypeSources.FirstOrDefault(s => s.Value == report.PrintWhere) ?? ReportTypeSources.Last(),
                    ServerPrinterList = printers.ServerPrinters,
                    ClientPrinterList = clientPrinters,
                    SelectedServerPrinter = printers.ServerPrinters.FirstOrDefault(p => p.Value == report.PrinterName),
                    SelectedClientPrinter = clientPrinters.FirstOrDefault(p => p.Value == report.PrinterName),
                    MarginLeft = report.Margins?.LeftUM ?? 0,
                    MarginTop = report.Margins?.TopUM ?? 0,
                    MarginRight = report.Margins?.RightUM ?? 0
                });
            }
            ReportSettingsList = list;
        }

        /// <summary>
        /// Ulozi nastaveni vsech sestav na server; plati od pristiho prihlaseni
        /// </summary>
        public async Task<bool> Store()
        {
            if (ReportSettingsList == null)
                return false;

            var reports = new ReportsCollection();
            foreach (ReportSettings item in ReportSettingsList)
            {
                var report = new ReportItem();
                item.ReportItemOrg.CopyTo(report, false);
                report.PrintWhere = item.SelectedReportTypeSource.Value;
                // A printer is chosen only for the server or the client; otherwise the stored name stays.
                NameValue printer = item.ServerPrinterListVisible ? item.SelectedServerPrinter : item.ClientPrinterListVisible ? item.SelectedClientPrinter : null;
                if (printer != null)
                    report.PrinterName = printer.Value;
                report.Margins = new ReportMargins() { LeftUM = item.MarginLeft, TopUM = item.MarginTop, RightUM = item.MarginRight };
                reports.Add(report);
            }

            IsBusy = true;
            var result = await _apiService.SetReportParams(new SetReportParamsRequest() { Reports = reports });
            IsBusy = false;
            return result.IsSuccess;
        }


        /// <summary>
        /// Item pro jednu sestavu
        /// </summary>
        public class ReportSettings : BaseViewModel
        {

            /// <summary>
            /// Nazev sestavy
            /// </summary>
            public string ReportName { get; set; }

            /// <summary>
            /// ID sestavy
            /// </summary>
            public ReportTypeEnum ReportType { get; set; }

            /// <summary>
            /// Vybrana tiskarna
            /// </summary>
            public NameValue SelectedPrinter { get; set; }


            /// <summary>
            /// Originalni Item na serveru
            /// </summary>
            public ReportItem ReportItemOrg { get; set; }


            /// <summary>
            /// Until a source is assigned this stays null, and every visibility flag that reads its
            /// Value would then throw; a source must be set before the view binds.
            /// </summary>
            ReportTypeSource _selectedReportTypeSource;
            /// <summary>
            /// Vybrane misto kam se ma sestava tisknout (Server, Klient, Bluetooth)
            /// </summary>
            public ReportTypeSource SelectedReportTypeSource
            {
                get => _selectedReportTypeSource;
                // SetProperty is called even when the value is unchanged, and the four flag
                // notifications are then raised regardless, so bindings re-read them on every
                // assignment.
                set
                {
                    SetProperty(ref _selectedReportTypeSource, value);
                    OnPropertyChanged(nameof(ReportTypeVisible));
                    OnPropertyChanged(nameof(ServerPrinterListVisible));
                    OnPropertyChanged(nameof(ClientPrinterListVisible));
                    // The four computed flags below all read SelectedReportTypeSource, so each
                    // must be raised here; a new flag derived from it needs its own notification
                    // or the view will not refresh.
                    OnPropertyChanged(nameof(MarginVisible));
                }
            }

            /// <summary>
            /// Vybraný typ sestavy display/print
            /// </summary>
            public ReportType SelectedReportType { get; set; }

            /// <summary>
            /// Seznam typu tisku (Na serveru, Na tiskarne...)
            /// </summary>
            public List<ReportTypeSource> ReportTypeSourceList { get; set; }


            /// <summary>
            /// Seznam typu hlaseni / bonu na vystup (Tisk / zobrazit ) list
            /// </summary>
            public List<ReportType> ReportTypeList { get; set; }

            /// <summary>
            /// Seznam serverovych tiskaren
            /// </summary>
            public List<NameValue> ServerPrinterList { get; set; }

            /// <summary>
            /// Seznam klientskych tiskaren
            /// </summary>
            public List<NameValue> ClientPrinterList { get; set; }

            /// <summary>
            /// Vybrana serverova tiskarna
            /// </summary>
            public NameValue SelectedServerPrinter { get; set; }


            /// <summary>
            /// Vybrana klientska (Bluetooth) tiskarna
            /// </summary>
            public NameValue SelectedClientPrinter { get; set; }


            /// <summary>
            /// Margins are shown only when MarginVisible is true, but the values are kept when the
            /// source changes, so switching away and back does not reset them.
            /// </summary>
            public int MarginLeft { get; set; }
            public int MarginTop { get; set; }
            public int MarginRight { get; set; }

            /// <summary>
            /// True - Pokud je nastavene Server prijnter
            /// </summary>
            public bool ServerPrinterListVisible => SelectedReportTypeSource.Value == ReportPrintWhereEnum.Server;

            /// <summary>
            /// True - Pokud je nastavene Klinet printer
            /// </summary>
            public bool ClientPrinterListVisible => SelectedReportTypeSource.Value == ReportPrintWhereEnum.Klient;


            /// <summary>
            /// True -Pokud je nastaven okraj sestavy (tisk-> na server nebo klienta)
            /// </summary>
            public bool MarginVisible => SelectedReportTypeSource.Value == ReportPrintWhereEnum.Klient || SelectedReportTypeSource.Value == ReportPrintWhereEnum.Server;

            /// <summary>
            /// True - Pokud bude nastaven typ sestavy (zobrazit dokument nebi tisk)
            /// </summary>
            public bool ReportTypeVisible
            {
                // Server and Klient both show the display/print choice; any other source such as
                // Bluetooth hides it, together with the margins.
                get
                {
                    //Pokud je klient a server bude se nastavovat typ hlaseni
                    return SelectedReportTypeSource.Value == ReportPrintWhereEnum.Klient || SelectedReportTypeSource.Value == ReportPrintWhereEnum.Server;
                }
            }

            /// <summary>
            /// ID sestavy v DB
            /// </summary>
            public int? IdReport { get; set; }

            /// <summary>
            /// Typ bonu pro EET
            /// </summary>
            public int? BonTyp { get; set; }
        }

        /// <summary>
        /// Zdroj pro tisk (server, klient, bluetooth)
        /// </summary>
        public class ReportTypeSource
        {
            /// <summary>
            /// Name is the text shown in the picker; Value decides which printer list and which
            /// options are visible.
            /// </summary>
            public string Name { get; set; }

            public ReportPrintWhereEnum Value { get; set; }
        }


        /// <summary>
        /// Typ sestavy na disply nebo na tisk
        /// </summary>
        public class ReportType
        {
            public string Name { get; set; }

            /// <summary>
            /// A plain int separates display from print; the numbers it holds are not defined here.
            /// </summary>
            public int Value { get; set; }
        }

    }



}
