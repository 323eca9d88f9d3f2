/*
 * One row of payment history: table id, table operation id, table code, the KUhrade amount, the
 * entry time and the device name.
 */
using System;

namespace MelriVan.Models.Api
{
    public class PaymentHistoryItem
    {
        public int IdStul { get; set; }
        public int IdStulOp { get; set; }
        public string KodStolu { get; set; }
        public decimal KUhrade { get; set; }
        public DateTime SysZadano { get; set; }
        public string NazevZarizeni { get; set; }
    }
}
