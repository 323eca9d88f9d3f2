/*
 * Holds one editable order line, with a quantity, a percentage discount and a note, each kept next
 * to its original value so the changes can be read back after editing. Setting quantity or
 * discount raises change notifications for the derived prices, which are computed on read.
 */
using MelriVan.Models.Core;
using System;

namespace MelriVan.Pages.TableDetail
{
    public class  TableDetailEditOrderViewModel : BaseViewModel
    {
        /// <summary>
        /// Setting this raises no change notification, so derived prices refresh only through
        /// Mnozstvi or SlevaProc.
        /// </summary>
        public decimal CenaMJ { get; set; }
        private decimal mnozstvi;

        public decimal Mnozstvi
        {
            get { return mnozstvi; }
            set
            {
                SetProperty(ref mnozstvi, value);
                OnPropertyChanged(nameof(CenaSlevaRadek));
                OnPropertyChanged(nameof(CenaBezSlevyRadek));
            }
        }
        public decimal OrigMnozstvi { get; set; }

        /// <summary>
        /// Readonly
        /// </summary>
        public decimal CenaBezSlevyRadek { get { return Math.Round(Mnozstvi * CenaMJ, 2); } }

        /// <summary>
        /// Readonly
        /// </summary>
        public decimal CenaSlevaRadek { get { return Math.Round(Mnozstvi * CenaMJSleva, 2); } }
        public decimal CenaMJSleva
        {
            get
            {
                // Computed through double and cast back: SlevaProc 15 with CenaMJ 200 gives 200 *
                // 0.85 = 170, left unrounded until CenaSlevaRadek rounds to two places.
                return CenaMJ * (decimal)((100.0 - SlevaProc) / 100.0);
            }
        }

        private int slevaProc;

        public int SlevaProc
        {
            get { return slevaProc; }
            set
            {
                SetProperty(ref slevaProc, value);
                OnPropertyChanged(nameof(CenaMJSleva));
                OnPropertyChanged(nameof(CenaSlevaRadek));
                OnPropertyChanged(nameof(CenaBezSlevyRadek));

            }
        }
        public int OrigSlevaProc { get; set; }
        public bool SlevaReadOnly { get; set; }

        public string Poznamka { get; set; }
        public string OrigPoznamka { get; set; }
        public bool PoznReadOnly { get; set; }

        public string Nazev { get; set; }

        public string MJ { get; set; }
        /// <summary>
        /// Positive when the quantity was raised, negative when lowered, zero when unchanged.
        /// </summary>
        public decimal MnozstviDiff { get { return Mnozstvi - OrigMnozstvi; } }
        public bool SlevaChanged { get { return (SlevaProc != OrigSlevaProc); } }
        public bool PoznamkaChanged { get { return (Poznamka != OrigPoznamka); } }

    }
}
