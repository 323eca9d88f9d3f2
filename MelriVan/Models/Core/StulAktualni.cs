/*
 * Holds the state of one open table for DataContract serialisation under short member names. The
 * constructor takes the name from a ProvozovnaStulItem when one is given; otherwise it normalises
 * the passed name, and it always normalises the note. ProvStul, KodyRozlozeni and MenuDenPolozky
 * carry no DataMember, so of the linked item only IdProvStul is serialised.
 */
using Autofac.Core;
using MelriVan.Helpers;
using MelriVan.Models.Pokladna;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
    /// <summary>
    /// Data otevreneho stolu
    /// </summary>
    [DataContract]
    [System.Diagnostics.DebuggerDisplay("Nazev={Nazev} Id={IdStul}")]
    public class StulAktualni
    {
        private string m_Nazev;

        private string m_Poznamka;

        private decimal m_Castka;

        private int? m_ZamekSsnIdent;

        /// <summary>
        /// DataContractSerializer does not run this constructor when deserialising, so the trimming
        /// and defaults below apply only to objects built in code.
        /// </summary>
        public StulAktualni(int idStul, ProvozovnaStulItem provStul, string nazev, string poznamka)
        {
            IdStul = idStul;
            if (provStul != null)
            {
                ProvStul = provStul;
                // IdProvStul takes the item's own IdStul, which can differ from the idStul
                // argument stored in IdStul.
                IdProvStul = ProvStul.IdStul;
                // The item's name is used as it is, without trimming, and the nazev argument is
                // ignored.
                Nazev = provStul.Nazev;
            }
            else
            {
                // Example: "  Terasa " becomes "Terasa", while null or a name of only spaces
                // becomes "[Nezadáno]".
                if (nazev == null) nazev = "";
                else nazev = nazev.Trim();

                if (nazev == "")
                    nazev = "[Nezadáno]";

                Nazev = nazev;
            }
            if (poznamka != null)
            {
                poznamka = poznamka.Trim();
                // A blank note is stored as null, so the constructor never leaves an empty string
                // in Poznamka.
                if (poznamka == "") poznamka = null;
            }
            Poznamka = poznamka;
            // Set to local time at construction.
            CasOtevreni = DateTime.Now;
        }

        /// <summary>
        /// The short DataMember names are the serialised keys; renaming one stops data written
        /// under the old key from being read into it.
        /// </summary>
        [DataMember(Name = "a")]
        public int IdStul { get; set; }

        [DataMember(Name = "b")]
        public string Nazev
        {
            get
            {
                return m_Nazev;
            }
            set
            {
                if (value != m_Nazev)
                {
                    m_Nazev = value;
                }
            }
        }

        [DataMember(Name = "c")]
        public string Poznamka
        {
            get
            {
                return m_Poznamka;
            }
            set
            {
                if (value != m_Poznamka)
                {
                    m_Poznamka = value;
                }
            }
        }

        [DataMember(Name = "g")]
        public DateTime CasOtevreni { get; set; }

        [DataMember(Name = "d")]
        public decimal Castka
        {
            get
            {
                return m_Castka;
            }
            set
            {
                if (value != m_Castka)
                {
                    m_Castka = value;
                }
            }
        }

        [DataMember(Name = "e")]
        public int Objednavka { get; set; }

        [DataMember(Name = "sc")]
        public bool JeClosed { get; set; }
        /// <summary>
        /// id rele zamceneho stolu
        /// </summary>
        [DataMember(Name = "i")]
        public int? ZamekSsnIdent
        {
            get
            {
                return m_ZamekSsnIdent;
            }
            set
            {
                // Nullable Equals treats two nulls as equal, so assigning null over null leaves
                // the field untouched.
                if (!(m_ZamekSsnIdent.Equals(value)))
                {
                    m_ZamekSsnIdent = value;
                }
            }
        }

        [DataMember(Name = "f")]
        public int? IdProvStul { get; set; } // idcko provozovnaStul

        // dataclass provozovnaStul
        public ProvozovnaStulItem ProvStul { get; set; }
        /// <summary>
        /// The constructor leaves Polozky and Kupony null until a caller assigns them.
        /// </summary>
        [DataMember(Name = "p")]
        public List<StulPolozka> Polozky { get; set; }
        [DataMember(Name = "k")]
        public ResultPlatbaKuponOp Kupony { get; set; }

        public KodyRozlozeni KodyRozlozeni { get; set; }

        public MenuDenPolozky MenuDenPolozky { get; set; }

    }
}
