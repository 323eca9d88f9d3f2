// Stand-in for the cash-register server's print data: the one place that builds the rows of a receipt
// and of the kitchen tickets (bony) for the client's report models RPTJX_Uctenka and RPTJX_Bon.
using MelriVan.Reports;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelriVan.Server
{
    /// <summary>
    /// Řádek dat sestavy: [0] začátek dokladu (9 účtenka, 7 bon s id sestavy v [16], jinak 0),
    /// [1] region modelu (DsRTValue, klient tiskne s dataOffset 1), od [2] sloupce DsColumn 1, 2, …
    /// </summary>
    static class Tisk
    {
        static object[] Radek(int zacatek, int region, params object[] sloupce)
        {
            return new object[] { zacatek, region }.Concat(sloupce).ToArray();
        }

        /// <summary>Bony objednávky: jeden bon na stojánek (podle skupiny kódu) s pohyby a poznámkou</summary>
        public static List<object[]> Bony(Pokladna pokladna, Stul s, Relace r, string poznamka, List<(Polozka polozka, Pohyb pohyb)> pohyby)
        {
            var stav = pokladna.Stav;
            var rows = new List<object[]>();
            foreach (var bon in pohyby.GroupBy(p => IdBonu(stav, p.polozka.IdKod)))
            {
                var rpt = pokladna.Report(ReportTypeEnum.Bon, bon.Key);
                var hlavicka = Radek(7, 1, rpt?.ReportName ?? "Bon", s.Nazev, r.Uzivatel.Jmeno, DateTime.Now.ToString("d.M.yyyy HH:mm"), s.Objednavka);
                Array.Resize(ref hlavicka, 17);
                hlavicka[16] = bon.Key;
                rows.Add(hlavicka);
                foreach (var (polozka, pohyb) in bon.OrderBy(p => p.pohyb.Seq))
                    rows.Add(Radek(0, 2, Pokladna.D(pohyb.Mnozstvi), polozka.Nazev, string.IsNullOrEmpty(pohyb.Poznamka) ? null : pohyb.Poznamka));
                if (!string.IsNullOrEmpty(poznamka))
                    rows.Add(Radek(0, 3, poznamka));
                if (rpt?.PrintWhere == ReportPrintWhereEnum.Server)
                    Console.WriteLine($"PosServer: bon stolu {s.Nazev} ({bon.Count()} ř.) vytištěn na tiskárně {rpt.PrinterName}");
            }
            return rows;
        }

        static int IdBonu(Stav stav, int idKod)
        {
            var skupina = stav.Kody.Skupiny.First(g => g.Podskupiny.Any(p => p.Kody.Any(k => k.IdKod == idKod)));
            return stav.BonySkupin.GetValueOrDefault(skupina.IdSkupina);
        }

        /// <summary>Účtenka dokladu: hlavička, položky (slevy a zaokrouhlení jako položky), celkem, úhrada</summary>
        public static List<object[]> Uctenka(Pokladna pokladna, Doklad d)
        {
            var p = pokladna.Stav.Provozovna;
            var rows = new List<object[]>
            {
                Radek(9, 1, p.Nazev, p.Adresa, p.ICO, d.CisloDokladu, d.Zadano.ToString("d.M.yyyy HH:mm"), d.KodStolu, d.Obsluha)
            };
            rows.AddRange(d.Polozky.Select(x => Radek(0, 2, Pokladna.D(x.Mnozstvi), x.Nazev, Pokladna.D(x.Mnozstvi == 0 ? 0 : x.Cena / x.Mnozstvi), Pokladna.D(x.Cena))));
            rows.Add(Radek(0, 3, Pokladna.D(d.Castka)));
            if (d.Hotovost != 0)
                rows.Add(Radek(0, 4, "Hotově", Pokladna.D(d.Hotovost)));
            if (d.Karta != 0)
                rows.Add(Radek(0, 4, "Kartou", Pokladna.D(d.Karta)));
            if (d.Spropitne != 0)
                rows.Add(Radek(0, 4, "Spropitné", Pokladna.D(d.Spropitne)));
            if (d.SSebou)
                rows.Add(Radek(0, 4, "S sebou", null));
            var rpt = pokladna.Report(ReportTypeEnum.Uctenka, 0);
            if (rpt?.PrintWhere == ReportPrintWhereEnum.Server)
                Console.WriteLine($"PosServer: účtenka {d.CisloDokladu} vytištěna na tiskárně {rpt.PrinterName}");
            return rows;
        }
    }
}
