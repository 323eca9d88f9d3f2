/*
 * Item code for display: name, price, colour, a disabled flag and optional row, order and
 * selection values, linked to its group and subgroup.
 */
using System.Diagnostics;
using System.Drawing;

namespace MelriVan.Models.Core
{
    [DebuggerDisplay("Nazev = {Nazev} ({IdKod})")]
    public class ItemKod
    {
        public int IdKod { get; set; }

        /// <summary>
        /// Owner references and the Id fields below are set independently, and nothing here keeps
        /// them in agreement.
        /// </summary>
        public ItemKodSkupina OwnerSkupina { get; set; }
        public ItemKodPodskupina OwnerPodskupina { get; set; }



        public int IdSkupina { get; set; }
        public int IdPodskupina { get; set; }



        public string Nazev { get; set; }
        public decimal Cena { get; set; }
        public Color Barva { get; set; }
        public bool Zakazat { get; set; }

        public int? Radek { get; set; }
        public int? Poradi { get; set; }
        public int? KodSelected { get; set; }
    }
}
