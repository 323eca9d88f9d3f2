// Stand-in for the cash-register server's print data: the one place that builds the rows of a receipt
// and of the kitchen tickets (bony), which the client prints with its report models.
using MelriVan.Reports;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelriVan.Server
{
    static class Tisk
    {
        // PROVISIONAL row layout (until the report models of branch `reports` fix it): column 0 is the
        // row type, 9 starts a receipt and 7 a kitchen ticket whose column 16 is the ticket's IdReport.

        /// <summary>Bony objednávky: jeden bon na stojánek (podle skupiny kódu), řádky pohybů</summary>
        public static List<object[]> Bony(Pokladna pokladna, Stul s, Relace r, string poznamka, List<(Polozka polozka, Pohyb pohyb)> pohyby)
        {
            var stav = pokladna.Stav;
            var rows = new List<object[]>();
            foreach (var bon in pohyby.GroupBy(p => IdBonu(stav, p.polozka.IdKod)))
            {
                var hlavicka = new object[17];
                hlavicka[0] = 7;
                hlavicka[1] = s.Nazev;
                hlavicka[2] = Pokladna.Datum(DateTime.Now);
                hlavicka[3] = r.Uzivatel.Jmeno;
                hlavicka[4] = r.Zarizeni.Nazev;
                hlavicka[5] = poznamka;
                hlavicka[16] = bon.Key;
                rows.Add(hlavicka);
                foreach (var (polozka, pohyb) in bon.OrderBy(p => p.pohyb.Seq))
                    rows.Add(new object[] { 8, polozka.Nazev, Pokladna.D(pohyb.Mnozstvi), pohyb.Poznamka, pohyb.Separator ? 1 : 0 });
                var rpt = pokladna.Report(ReportTypeEnum.Bon, bon.Key);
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

        /// <summary>Účtenka dokladu: hlavička, položky (slevy a zaokrouhlení záporně/±), součty</summary>
        public static List<object[]> Uctenka(Pokladna pokladna, Doklad d)
        {
            var rows = new List<object[]>
            {
                new object[] { 9, pokladna.Stav.Provozovna.Nazev, d.CisloDokladu, d.KodStolu, Pokladna.Datum(d.Zadano), d.Zarizeni, d.DokladDruh }
            };
            rows.AddRange(d.Polozky.Select(p => new object[] { 10, p.Nazev, Pokladna.D(p.Mnozstvi), Pokladna.D(p.Cena) }));
            rows.Add(new object[] { 11, Pokladna.D(d.Castka), Pokladna.D(d.Hotovost), Pokladna.D(d.Karta), Pokladna.D(d.Spropitne), d.SSebou ? "S sebou" : "Na místě" });
            var rpt = pokladna.Report(ReportTypeEnum.Uctenka, 0);
            if (rpt?.PrintWhere == ReportPrintWhereEnum.Server)
                Console.WriteLine($"PosServer: účtenka {d.CisloDokladu} vytištěna na tiskárně {rpt.PrinterName}");
            return rows;
        }
    }
}
