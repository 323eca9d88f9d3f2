/*
 * A serialisable row of an open table's order with short member keys; IdMenu and the computed Cena
 * are not serialised.
 */
using MelriVan.Models.Pokladna;
using System;
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
    /// <summary>
    /// Data polozky otevreneho stolu
    /// </summary>
    [DataContract]
    public class StulAktualniPolozka
    {
        [DataMember(Name = "a")]
        public int IdKod { get; set; }
        [DataMember(Name = "b")]
        public int IdPolozka { get; set; }
        public int IdMenu { get; set; }
        [DataMember(Name = "c")]
        public string Nazev { get; set; }
        [DataMember(Name = "d")]
        public decimal Mnozstvi { get; set; }
        [DataMember(Name = "e")]
        public decimal CenaKsSleva { get; set; }
        [DataMember(Name = "f")]
        public int SlevaProc { get; set; }
        [DataMember(Name = "g")]
        public string Poznamka { get; set; }
        /// <summary>
        /// Math.Round rounds halves to even by default, so quantity 2 at 0.0625 gives 0.125, which
        /// rounds to 0.12, not 0.13.
        /// </summary>
        public decimal Cena { get { return Math.Round(Mnozstvi * CenaKsSleva, 2); } }
    }
}
