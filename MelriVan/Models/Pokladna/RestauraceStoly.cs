/*
 * Models one restaurant table as a bindable object: its identifiers, order number, note, price,
 * lock state, visibility and references to the Xamarin.Forms views that draw it. Setters whose
 * values feed other properties raise those extra notices by hand. Poznamka refreshes both note
 * flags, Zamek refreshes StulBackgroundColor, and BasicInfoVisible refreshes AdditinalInfoVisible.
 * The background colour is forced to red while the table is locked.
 */
using MelriVan.Common;
using MelriVan.Models.Core;
using MelriVan.Pages;
using Xamarin.Forms;

using System;
using System.Drawing;

namespace MelriVan.Models.Pokladna
{
	public class RestauraceStoly : BaseViewModel
	{
        #region Object properties

        private bool isVisible;

		public int? IdStul { get; set; }

		public int? IdProvStul { get; set; }

		public int? IdProvozovny { get; set; }

		public int Objednavka { get; set; }

		public string Stul { get; set; }

		private string poznamka;

        /// <summary>
        /// Both flags read the backing field directly, and the Poznamka setter announces each of
        /// them, so bindings that show or hide the note follow every edit.
        /// </summary>
        public bool IsEmptyPoznamka => string.IsNullOrEmpty(this.poznamka);

        public bool IsNotEmptyPoznamka => !string.IsNullOrEmpty(this.poznamka);

		public string Poznamka
		{
			get 
			{
				return this.poznamka; 
			}
			set 
			{
				SetProperty(ref this.poznamka, value);
                OnPropertyChanged(nameof(this.IsEmptyPoznamka));
                OnPropertyChanged(nameof(this.IsNotEmptyPoznamka));
            }
		}

        #region Stul visuals
        /// <summary>
        /// The class only holds these view references; it never creates or updates the controls
        /// itself.
        /// </summary>
        public StackLayout UIStack { get; set; }

        public Label UINazev { get; set; }

        public Label UIPoznamka { get; set; }

        public Label UICena { get; set; }

        #endregion

        private decimal cena;

		public decimal Cena
		{
			get { return this.cena; }
			set { SetProperty(ref this.cena, value); }
		}

		public DateTime Otevreno { get; set; }

		public string Obj { get; set; }

		private bool zamek;

		public bool Zamek
		{
			get { return this.zamek; }
			set 
			{
				this.SetProperty(ref this.zamek, value);
                // StulBackgroundColor depends on Zamek, so it has to be announced again whenever
                // the lock changes.
                OnPropertyChanged(nameof(this.StulBackgroundColor));
            }
		}

        private int? zamekSsnIdent;

        public int? ZamekSsnIdent
        {
            get { return this.zamekSsnIdent; }
            set 
			{
                if (this.zamekSsnIdent != value)
                {
                    this.SetProperty(ref this.zamekSsnIdent, value); 
                }
			}
        }

        public bool IsVisible
		{
			get { return isVisible; }
			set {
                if (!this.isVisible.Equals(value))
                {
                    SetProperty(ref isVisible, value);
                }
            }
		}

		private bool basicInfoVisible;
		/// <summary>
		/// Always the inverse of BasicInfoVisible. It has no setter, so it refreshes only through
		/// the notice raised in BasicInfoVisible's setter.
		/// </summary>
		public bool AdditinalInfoVisible
		{
			get { return !BasicInfoVisible; }
		}

		public bool BasicInfoVisible
		{
			get { return basicInfoVisible; }
            set 
			{ 
				SetProperty(ref basicInfoVisible, value);
				OnPropertyChanged(nameof(AdditinalInfoVisible));
			}
		}

		/// <summary>
		/// Written as System.Drawing.Color because Xamarin.Forms, which is also imported, defines
		/// its own Color, so a bare Color would be ambiguous.
		/// </summary>
		private System.Drawing.Color stulBackgroundColor;

		public System.Drawing.Color StulBackgroundColor
		{
			get 
			{
                // While Zamek is true the stored colour is hidden, not replaced. Clearing the lock
                // shows whatever was last set.
                if (Zamek)
                {
					return System.Drawing.Color.Red;
				}
				else
				{
                    return this.stulBackgroundColor;
                }
            }
            set
            {
                SetProperty(ref this.stulBackgroundColor, value);
            }
		}

        #endregion Object properties


        #region Methods
        public async void NavigateTo()
        {
        }
        #endregion Methods
        
    }
}
