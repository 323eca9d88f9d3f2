/*
 * Models one item of a table order together with the movements that change its ordered quantity. A
 * StulPolozka holds the quantity in the current menu plus the ordered quantity. When either
 * quantity or the discounted unit price changes, it recomputes its rounded line price and
 * broadcasts a TableOrderChangedMessage through MessagingCenter. Each StulPolozkaPohyb belongs to
 * one item and carries a requested quantity and a note. Creating, adjusting or deleting a movement
 * through its methods shifts the item's MnozstviObj by the same amount, which reprices the item.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Xamarin.Forms;
using MelriVan.Models.Core;

namespace MelriVan.Models.Pokladna
{
    /// <summary>
    /// Only members marked DataMember are serialized, under the one-letter keys shown; selection
    /// state, Kod, PohybyCO, PolozkaRef, MnozstviKPresunu and SlevaProcOrig stay out of the
    /// serialized form.
    /// </summary>
    [DataContract]
    public class StulPolozka : BaseViewModel
    {
        private bool isSelected;

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set 
            {
                SetProperty(ref isSelected, value);
            }
        }
        [DataMember(Name = "a")]
        public int IdKod { get; set; }
        [DataMember(Name = "b")]
        public int IdPolozka { get; set; }

        [DataMember(Name = "m")]
        public int IdMenu { get; set; }

        [DataMember(Name = "c")]
        public string Nazev { get; set; }

        private decimal mnozstviObjInner;
        [DataMember(Name = "d")]
        public decimal MnozstviObj    // objednano z menu, zbývá potvrdit ke kuchyni a nebo existuje už z dřívějška a čeká na objednání zbývajícího množství
        {
            get
            {
                return mnozstviObjInner;
            }
            set
            {
                // Skipping an unchanged value avoids a needless reprice and MessagingCenter
                // broadcast.
                if (mnozstviObjInner == value)
                    return;
                SetProperty(ref mnozstviObjInner, value);
                OnPropertyChanged("HasMnozstviObj");
                OnPropertyChanged("DerMnozstviPolozkaPlusObj");
                OnPropertyChanged("HasMnozstviPolozkaPlusObj");
                // Reprices the line from the new total: with CenaMJSleva 12.50, MnozstviPolozka 2
                // and MnozstviObj 1, CenaSlevaPolozka becomes 37.50.
                MnozstviCenaUpdated(false);
            }
        }

        public decimal mnozstviKPresunu;
        public decimal MnozstviKPresunu { 
            get
            {
                return mnozstviKPresunu;
            }
            set 
            {
                SetProperty(ref mnozstviKPresunu, value);
            }
        }

        public bool HasMnozstviPolozkaPlusObj
        {
            get
            {
                return (DerMnozstviPolozkaPlusObj > 0);
            }
        }

        private decimal cenaMJSlevaInner;
        [DataMember(Name = "e")]
        public decimal CenaMJSleva  // cena NA OBOU za jednotku, uložená objednávka nemá aplikovanou slevu odelenou, je zkalkulována do ceny
        {
            get
            {
                return cenaMJSlevaInner;
            }
            set
            {
                if (cenaMJSlevaInner == value)
                    return;
                SetProperty(ref cenaMJSlevaInner, value);

                MnozstviCenaUpdated(false);
            }
        }

        public bool HasSleva
        {
            get
            {
                return slevaProc != 0;
            }
        }
        public bool HasMnozstviObj
        {
            get
            {
                return MnozstviObj != decimal.Zero;
            }
        }

        private int slevaProc;
        [DataMember(Name = "f", EmitDefaultValue = false)]
        public int SlevaProc
        {
            get
            {
                return slevaProc;
            }
            set
            {
                // Changing the percent only raises notifications; CenaMJSleva and CenaSlevaPolozka
                // keep their values until CenaMJSleva or a quantity is set.
                SetProperty(ref slevaProc, value);
                OnPropertyChanged("HasSleva");
                OnPropertyChanged("CenaSlevaRadek");
                OnPropertyChanged("CenaBezSlevyRadek");
            }
        }
        public int SlevaProcOrig { get; set; }

        /// <summary>
        /// Auto-property with no notification; the line price is computed from CenaMJSleva, so
        /// changing CenaMJ does not reprice.
        /// </summary>
        [DataMember(Name = "k", EmitDefaultValue = false)]
        public decimal CenaMJ { get; set; }  //cena jednotková bez slevy

        /// <summary>
        /// Normally written by MnozstviCenaUpdated; a value set directly, as Copy does, is replaced
        /// at the next quantity or discounted-price change.
        /// </summary>
        private decimal cenaSlevaPolozka;
        [DataMember(Name = "o", EmitDefaultValue = false)]
        public decimal CenaSlevaPolozka
        {
            get
            {
                return cenaSlevaPolozka;
            }
            set
            {
                SetProperty(ref cenaSlevaPolozka, value);
            }
        }

        private decimal mnozstviPolozka;
        [DataMember(Name = "p", EmitDefaultValue = false)]
        public decimal MnozstviPolozka  // množství v aktuálním menu
        {
            get
            {
                return mnozstviPolozka;
            }
            set
            {
                // Unlike MnozstviObj there is no equality check, so even an unchanged value
                // reprices and broadcasts.
                SetProperty(ref mnozstviPolozka, value);
                OnPropertyChanged("DerMnozstviPolozkaPlusObj");
                OnPropertyChanged("HasMnozstviPolozkaPlusObj");
                // The combined quantity changes, so the line total must be recomputed.
                MnozstviCenaUpdated(false);
            }
        }
        
        public decimal DerMnozstviPolozkaPlusObj
        {
            get
            {
                return (MnozstviPolozka + MnozstviObj);
            }
        }

        public KodyKod Kod {get;set;}

        /// <summary>
        /// Null until PohybCreate first runs, then holds each movement it created until that
        /// movement's Delete removes it.
        /// </summary>
        internal List<StulPolozkaPohyb> PohybyCO { get; set; } //na kuchyni celková požadovaná
        
        //odkaz na originál - POKUD JE POLOŽKA ZKOPÍROVANÁ!!!!
        public StulPolozka PolozkaRef { get; set; }
        /// <summary>
        /// Math.Round uses banker's rounding by default, so unit price 1.25 times quantity 2.5
        /// gives 3.125, stored as 3.12; the assignment goes through the CenaSlevaPolozka setter and
        /// is notified before the broadcast.
        /// </summary>
        internal void MnozstviCenaUpdated(bool withLayout)
        {
            CenaSlevaPolozka = Math.Round(CenaMJSleva * DerMnozstviPolozkaPlusObj, 2);

            OnChanged(withLayout);
            OnPropertyChanged("CenaSlevaRadek");
            OnPropertyChanged("CenaBezSlevyRadek");
        }

        internal void OnChanged(bool withLayout)
        {
            // Each reprice ends here, so subscribers to the TableOrderChangedMessage key hear
            // about it with this item as Polozka.
            MessagingCenter.Send(new TableOrderChangedMessage() { ChangeType = TableOrderChangeEnum.Remove, Polozka = this }, "TableOrderChangedMessage"); //tak aby se položka přidala do panelu přesunu
        }
        /// <summary>
        /// Each created movement is recorded in PohybyCO and, through its constructor, already adds
        /// its quantity to MnozstviObj. A zero quantity deletes the movement in its constructor, so
        /// nothing is recorded and null is returned.
        /// </summary>
        internal StulPolozkaPohyb PohybCreate(int seq, decimal mnozstvi, string poznamka)
        {
            if (PohybyCO == null)
                PohybyCO = new List<StulPolozkaPohyb>(16);
            // Constructing the movement already adds mnozstvi to MnozstviObj and reprices this
            // item.
            StulPolozkaPohyb p = new StulPolozkaPohyb(this, seq, mnozstvi, poznamka);
            if (p.Polozka == null)
                return null;
            PohybyCO.Add(p);
            return p;
        }

        /// <summary>
        /// Object initializers run in written order, so the quantity setters first reprice the copy
        /// while CenaMJSleva is still 0, a non-zero CenaMJSleva reprices it again, and
        /// CenaSlevaPolozka is finally overwritten with the source value; each step also
        /// broadcasts. Movements, selection, SlevaProcOrig and MnozstviKPresunu are not copied and
        /// PolozkaRef stays null.
        /// </summary>
        public StulPolozka Copy()
        {
            return new StulPolozka()
            {
                IdPolozka = this.IdPolozka,
                IdKod = this.IdKod,
                Kod = this.Kod,
                Nazev = this.Nazev,
                MnozstviPolozka = this.MnozstviPolozka,
                MnozstviObj = this.MnozstviObj,
                IdMenu = this.IdMenu,
                CenaMJ = this.CenaMJ,
                CenaMJSleva = this.CenaMJSleva,
                CenaSlevaPolozka = this.CenaSlevaPolozka,
                SlevaProc = this.SlevaProc
            };
        }
    }

    /// <summary>
    /// Changes made through MnozstviUpdateDiff or Delete are mirrored into the parent's
    /// MnozstviObj; setting Mnozstvi directly is not.
    /// </summary>
    public class StulPolozkaPohyb : BaseViewModel
    {
        public delegate void ChangedEventHandler(StulPolozka polozka, StulPolozkaPohyb pohyb, bool withLayout);
        public event ChangedEventHandler Changed;
        public delegate void DeletedEventHandler(StulPolozka polozka, StulPolozkaPohyb pohyb);
        public event DeletedEventHandler Deleted;

        public StulPolozkaPohyb(StulPolozka polozka, int seq, decimal mnozstvi, string poznamka)
        {
            Polozka = polozka;
            Seq = seq;
            if (poznamka == null)
                Poznamka = "";
            else
                Poznamka = poznamka;

            // The initial quantity is applied as a difference from zero with deletion on zero:
            // quantity 3 sets Mnozstvi to 3 and raises MnozstviObj by 3, while quantity 0 deletes
            // the movement at once. Polozka is assigned first because MnozstviUpdateDiff changes
            // nothing when it is null.
            bool jeDelete = false;
            MnozstviUpdateDiff(mnozstvi, true, true, ref jeDelete);
        }

        private bool isSelected;
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                SetProperty(ref isSelected, value);
            }
        }

        public StulPolozka Polozka { get; set; }
        public int Seq { get; set; }

        private bool separator;
        public bool Separator
        {
            get
            {
                return separator;
            }
            set
            {
                SetProperty(ref separator, value);
            }
        }

        private string poznamkaInner;
        public string Poznamka {
            get 
            {
                return poznamkaInner;
            }
            set
            {
                if (value == null)
                    value = "";

                SetProperty(ref poznamkaInner, value);
                // CRLF is replaced before LF so a Windows line break becomes one space, not two:
                // "a\r\nb" gives "a b". A lone CR is kept, and PoznamkaInLine raises no change
                // notification.
                PoznamkaInLine = value.Replace("\r\n", " ").Replace("\n", " ");
            }
        }
        public string PoznamkaInLine { get; set; }

        private decimal mnozstvi;
        public decimal Mnozstvi //budoucí požadované množství
        {
            get 
            {
                return mnozstvi;
            }
            set 
            {
                SetProperty(ref mnozstvi, value);
                OnPropertyChanged("CenaSlevaRadek");
                OnPropertyChanged("CenaBezSlevyRadek");
                OnPropertyChanged("MinusButtonVisible");
            }
        }
        public bool MinusButtonVisible
        {
            get
            { 
                return Mnozstvi > 0;
            }
        }
        public decimal MnozstviOrig { get; set; }

        public bool SlevaReadOnly { get; set; }
        public bool PoznReadOnly { get; set; }

        public decimal CenaSlevaRadek
        {
            get 
            {
                // Reads Polozka, which Delete sets to null, so this is only meaningful while the
                // movement is attached; quantity 3 at 12.50 gives 37.50.
                return Math.Round(Mnozstvi * Polozka.CenaMJSleva, 2);
            }
        }

        public decimal CenaBezSlevyRadek
        {
            get 
            {
                return Math.Round(Mnozstvi * Polozka.CenaMJ, 2);
            }
        }

        public decimal MnozstviUpdateDiff(decimal mnozstviDiff, bool selectItem, bool deleteIf0, ref bool jeDelete)
        {
            // This zero check runs before the null-Polozka check, so a detached movement can still
            // report jeDelete true while Delete does nothing; Mnozstvi 2 with diff -2 deletes and
            // returns -2.
            if (Mnozstvi + mnozstviDiff == 0 && deleteIf0)
            {
                Delete();
                jeDelete = true;
                return mnozstviDiff;
            }

            if (Polozka == null)
                return 0;

            // Both quantities move by the same amount: Mnozstvi 2 with diff -1 leaves 1 and lowers
            // MnozstviObj by 1, repricing the parent. Results below zero are not rejected here.
            if (mnozstviDiff != 0)
            {
                Mnozstvi += mnozstviDiff;
                Polozka.MnozstviObj += mnozstviDiff;
            }
            // Sent even for a zero difference, so listeners hear about the movement without any
            // quantity change.
            MessagingCenter.Send(new TableOrderChangedMessage() { ChangeType = TableOrderChangeEnum.Change, Pohyb = this }, "TableOrderChangedMessage"); //tak aby se položka přidala do panelu přesunu
            return mnozstviDiff;
        }

        public void Delete()
        {
            decimal mnozstviDiff = -1 * Mnozstvi;

            //"pročištění"
            var p = Polozka;
            // Returning when already detached means a second Delete subtracts nothing.
            if (p == null)
                return;
            
            // Taking the whole quantity back from MnozstviObj reprices the parent while it is
            // still linked, before the movement leaves PohybyCO and is unlinked.
            p.MnozstviObj += mnozstviDiff;
            p.PohybyCO.Remove(this);
            Polozka = null;
            MessagingCenter.Send(new TableOrderChangedMessage() { ChangeType = TableOrderChangeEnum.Remove, Pohyb = this }, "TableOrderChangedMessage");
        }

        public void OnChanged(bool withLayout)
        {
            // Raised only when a handler is attached; after Delete the Polozka argument is null.
            if (Changed != null)
                Changed(Polozka, this, withLayout);
        }
    }
}
