/*
 * Backs a settings screen for receipt printing and table colours. The constructor builds fixed
 * option lists and fills the selection and colour properties from the session info reached through
 * the statically imported This. Store sends the chosen receipt-printing mode, both colours, the
 * device id and the venue id to the API. Only after the API reports success does it write changed
 * values back into the session, so that a freshly built view model then starts from the saved
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MelriVan.Services;
using MelriVan.Services.Interface;
using MelriVan.Models.Core;
using MelriVan.Models.Network.Contracts;
using SkiaSharp;
using Xamarin.Forms;
using MelriVan.Models.Api;
using static MelriVan.Services.ClientCoreBase;

namespace MelriVan.Pages.Settings
{
    public class ClientSettingsViewModel : BaseViewModel
    {
        private List<DruhProdeje> _druhProdejeList;
        private DruhProdeje _selectedDruhProdeje;

        private List<TiskUctenky> _tiskUctenkyList;
        private TiskUctenky _selectedTiskUctenky;

        private Color _stulBarvaObsazeny;
        private Color _stulBarvaUzamceny;

        /// <summary>
        /// Resolved once per instance through the DependencyService, when the view model is
        /// constructed.
        /// </summary>
        private IToast _toastService { get; } = Xamarin.Forms.DependencyService.Resolve<IToast>();
        private IApiService _apiService { get; } = Xamarin.Forms.DependencyService.Resolve<IApiService>();

        public List<DruhProdeje> DruhProdejeList
        {
            get { return _druhProdejeList; }
            set { SetProperty(ref _druhProdejeList, value); }
        }

        public DruhProdeje SelectedDruhProdeje
        {
            get { return _selectedDruhProdeje; }
            set { SetProperty(ref _selectedDruhProdeje, value); }
        }

        public List<TiskUctenky> TiskUctenkyList
        {
            get { return _tiskUctenkyList; }
            set { SetProperty(ref _tiskUctenkyList, value); }
        }

        public TiskUctenky SelectedTiskUctenky
        {
            get { return _selectedTiskUctenky; }
            set { SetProperty(ref _selectedTiskUctenky, value); }
        }

        public Color StulBarvaObsazeny
        {
            get { return _stulBarvaObsazeny; }
            set { SetProperty(ref _stulBarvaObsazeny, value); }
        }

        public Color StulBarvaUzamceny
        {
            get { return _stulBarvaUzamceny; }
            set { SetProperty(ref _stulBarvaUzamceny, value); }
        }

        public ClientSettingsViewModel()
        {
            // Entry order matters: the fallback below picks index 2, so inserting or reordering
            // entries changes the default mode.
            TiskUctenkyList = new List<TiskUctenky>();
            TiskUctenkyList.Add(new TiskUctenky()
            {
                Name = "Tisknout vždy",
                Value = JXCisnikSessionInfo.PlatbaUctenkaTiskEnum.UctenkyTisknoutVzdy
            });
            TiskUctenkyList.Add(new TiskUctenky()
            {
                Name = "Výchozí tisknout",
                Value = JXCisnikSessionInfo.PlatbaUctenkaTiskEnum.UctenkyTiskVychoziTisknout
            });
            TiskUctenkyList.Add(new TiskUctenky()
            {
                Name = "Výchozí netisknout",
                Value = JXCisnikSessionInfo.PlatbaUctenkaTiskEnum.UctenkyTiskVychoziNetisknout
            });

            // Looks for the entry whose enum value equals the session's current setting. If the
            // session holds a value not listed here, the selection falls back to the third entry,
            // "Výchozí netisknout".
            var actualSelectedTiskUctenku = TiskUctenkyList
                .Where(w => w.Value == This.CisnikAppSessionInfo.PlatbaUctenkaTisk)
                .FirstOrDefault();

            if (actualSelectedTiskUctenku != null)
                SelectedTiskUctenky = actualSelectedTiskUctenku;
            else
                SelectedTiskUctenky = TiskUctenkyList[2];

            DruhProdejeList = new List<DruhProdeje>();
            DruhProdejeList.Add(new DruhProdeje()
            {
                Name = "Restaurace",
                Value = (int)ProvozovnaDruhProdejeEnum.Restaurace
            });

            DruhProdejeList.Add(new DruhProdeje()
            {
                Name = "Stánkový prodej",
                Value = (int)ProvozovnaDruhProdejeEnum.StankovyProdej
            });

            // Always starts at the first entry, "Restaurace", rather than at a value read from the
            // session.
            SelectedDruhProdeje = DruhProdejeList[0];

            // The session colours are cast to Xamarin.Forms.Color because the properties here use
            // that type (the colour pickers bind them); the same cast is repeated in Store for comparison.
            StulBarvaObsazeny = (Color)This.CisnikAppSessionInfo.StulBarvaObsazeny;
            StulBarvaUzamceny = (Color)This.CisnikAppSessionInfo.StulBarvaUzamceny;
        }


        /// <summary>
        /// Expects SelectedTiskUctenky to be non-null, which the constructor ensures, and
        /// This.ServerInfo.Zarizeni.id to have a value; otherwise .Value throws before any request
        /// is sent. Returns false when the API reports failure and true after the session has been
        /// updated.
        /// </summary>
        public async Task<bool> Store()
        {
            var result = await _apiService.UlozitNastaveni(new UlozitNastaveniRequest
            {
                PlatbaUctenkaTisk = SelectedTiskUctenky.Value,
                StulBarvaObsazeny = StulBarvaObsazeny,
                StulBarvaUzamceny = StulBarvaUzamceny,

                DeviceId = This.ServerInfo.Zarizeni.id.Value,
                IdProvozovna = This.CisnikAppSessionInfo.IdProvozovna
            });

            // Returning here leaves the session untouched, so the app keeps its old settings even
            // though the page shows the edited ones.
            if (!result.IsSuccess)
                return false;

            // Compares against the session colour cast to the same Color type, and assigns only
            // when the value differs.
            if (!StulBarvaObsazeny.Equals((Color)This.CisnikAppSessionInfo.StulBarvaObsazeny))
            {
                This.CisnikAppSessionInfo.StulBarvaObsazeny = StulBarvaObsazeny;
            }

            if (!StulBarvaUzamceny.Equals((Color)This.CisnikAppSessionInfo.StulBarvaUzamceny))
            {
                This.CisnikAppSessionInfo.StulBarvaUzamceny = StulBarvaUzamceny;
            }

            // Enum values compare directly, so no cast is needed for the printing mode.
            if (SelectedTiskUctenky.Value != This.CisnikAppSessionInfo.PlatbaUctenkaTisk)
            {
                This.CisnikAppSessionInfo.PlatbaUctenkaTisk = SelectedTiskUctenky.Value;
            }

            return true;
        }

        /// <summary>
        /// Pairs a label shown in the picker with the session's printing enum value.
        /// </summary>
        public class TiskUctenky
        {
            public JXCisnikSessionInfo.PlatbaUctenkaTiskEnum Value { get; set; }
            public string Name { get; set; }
        }

        public class DruhProdeje
        {
            /// <summary>
            /// Holds ProvozovnaDruhProdejeEnum cast to int, for example
            /// (int)ProvozovnaDruhProdejeEnum.Restaurace for the first entry.
            /// </summary>
            public int Value { get; set; }
            public string Name { get; set; }
        }
    }
}
