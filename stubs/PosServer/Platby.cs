// Stand-in for the cash-register server's payment logic: payments, discounts, coupons and points,
// stored receipts, storno, payment history and device settings.
using MelriVan.Models.Core;
using MelriVan.Models.Network;
using MelriVan.Models.Network.Contracts;
using MelriVan.Models.Network.Messages;
using MelriVan.Reports;
using System;
using System.Collections.Generic;
using System.Linq;
using static MelriVan.Models.Core.ResultPlatbaKuponOp;
using static MelriVan.Models.Network.Contracts.JXGCollection;
using static MelriVan.Models.Network.Contracts.JXGPokladna;

namespace MelriVan.Server
{
    public partial class Pokladna
    {
        #region Platba

        /// <summary>Placené položky stolu s množstvím (celý stůl, nebo výběr částečné platby)</summary>
        static List<(Polozka polozka, decimal mnozstvi)> Placene(Stul s, Platba p)
        {
            if (p.Polozky == null)
                return s.Polozky.Select(x => (x, x.Mnozstvi)).ToList();
            return s.Polozky.Where(x => p.Polozky.ContainsKey(x.IdPolozka)).Select(x => (x, p.Polozky[x.IdPolozka])).ToList();
        }

        /// <summary>
        /// Částky platby: d součet placených položek, e slevy (záporně), f k úhradě (ne méně než 0),
        /// g zaokrouhleno na celé Kč; x akce věrnostní karty s mezemi pro uplatnění bodů.
        /// </summary>
        ResultPlatbaKuponOp Spocitat(Stul s, Platba p, int idKupon, string typ, KuponOpTypeEnum op, out List<DokladPolozka> slevy)
        {
            var placene = Placene(s, p);
            decimal d = placene.Sum(x => Math.Round(x.polozka.CenaMJSleva * x.mnozstvi, 2));
            slevy = new List<DokladPolozka>();
            var kupony = new List<ResultPlatbaKuponItem>();
            var akce = new List<ResultPlatbaAkce>();

            var v = p.Vernostni;
            if (v != null)
            {
                decimal zbyva = v.Body - Stav.Akce.Sum(a => p.Uplatneno.GetValueOrDefault(a.IdAkce) * a.Body);
                foreach (var a in Stav.Akce)
                {
                    int h = p.Uplatneno.GetValueOrDefault(a.IdAkce);
                    var kody = placene.Where(x => x.polozka.IdKod == a.IdKod).ToList();
                    akce.Add(new ResultPlatbaAkce()
                    {
                        IdAkce = a.IdAkce, Nazev = a.Nazev, BodyKUplatneni = zbyva, PolozkaBodyAkceUplatneni = a.Body,
                        PolozekNaStoleKUplatneni = (int)Math.Floor(kody.Sum(x => x.mnozstvi)),
                        PolozekNaBodyKUplatneni = (int)Math.Floor((zbyva + h * a.Body) / a.Body),
                        PlatbaPolozekUplatnit = h
                    });
                    // Za body jsou zdarma kusy položek kódu akce, v pořadí řádků
                    decimal sleva = 0, zbyvaKusu = h;
                    foreach (var (pol, mnozstvi) in kody)
                    {
                        decimal kusu = Math.Min(zbyvaKusu, mnozstvi);
                        sleva += Math.Round(pol.CenaMJSleva * kusu, 2);
                        zbyvaKusu -= kusu;
                    }
                    if (h > 0)
                        slevy.Add(new DokladPolozka() { Nazev = a.Nazev, Mnozstvi = h, Cena = -sleva });
                }
                if (v.SlevaProc > 0)
                    slevy.Add(new DokladPolozka() { Nazev = (v.SlevaTypNazev ?? "Věrnostní sleva") + " " + v.SlevaProc + " %", Mnozstvi = 1, Cena = -Math.Round(d * v.SlevaProc / 100m, 2) });
            }
            foreach (var k in p.Karty)
            {
                decimal sleva = k.Typ == "P" ? Math.Round(d * k.SlevaProc / 100m, 2) : k.Hodnota;
                kupony.Add(new ResultPlatbaKuponItem() { IdKupon = k.IdKupon, KuponTyp = k.Typ, SlevaCastka = sleva, SlevaProcento = k.Typ == "P" ? k.SlevaProc : (decimal?)null });
                slevy.Add(new DokladPolozka() { Nazev = kupony.Last().Nazev, Mnozstvi = 1, Cena = -sleva });
            }
            if (p.SlevaProc != null || p.SlevaCastka != null)
            {
                decimal sleva = p.SlevaProc != null ? Math.Round(d * p.SlevaProc.Value / 100m, 2) : p.SlevaCastka.Value;
                kupony.Add(new ResultPlatbaKuponItem() { IdKupon = 0, KuponTyp = "S", SlevaCastka = sleva, SlevaProcento = p.SlevaProc });
                slevy.Add(new DokladPolozka() { Nazev = p.SlevaProc != null ? "Sleva " + p.SlevaProc.Value.ToString("0.##") + " %" : "Sleva", Mnozstvi = 1, Cena = -sleva });
            }

            decimal e = slevy.Sum(x => x.Cena);
            decimal f = Math.Max(0, d + e);
            decimal g = Zaokrouhlit(f);
            if (d + e < 0)
                slevy.Add(new DokladPolozka() { Nazev = "Nevyužitá sleva", Mnozstvi = 1, Cena = -(d + e) });
            if (g != f)
                slevy.Add(new DokladPolozka() { Nazev = "Zaokrouhlení", Mnozstvi = 1, Cena = g - f });
            foreach (var a in akce)
                a.BodyPlatbaZisk = BodyZisk(g);

            return new ResultPlatbaKuponOp()
            {
                IdKupon = v?.IdKupon ?? idKupon,
                KuponTyp = v != null ? "V" : typ == "V" ? null : typ,
                OpType = op,
                CastkaBezSlev = d,
                CastkaSlevyStul = e,
                PlatbaCastkaNezaok = f,
                PlatbaCastkaZaok = g,
                Kupony = kupony,
                Akce = akce
            };
        }

        /// <summary>Body, které platba připíše na věrnostní kartu</summary>
        decimal BodyZisk(decimal castka) => Stav.Provozovna.KcZaBod > 0 ? Math.Floor(castka / Stav.Provozovna.KcZaBod) : 0;

        Stul StulVPlatbe(Relace r, int idStul)
        {
            var s = StulNajit(idStul);
            if (s.Zamek != r || s.Platba == null)
                throw Chyba("Platba stolu „" + s.Nazev + "“ není na tomto zařízení zahájena.");
            return s;
        }

        /// <summary>551: platba celého stolu (Polozky null) nebo vybraných položek; stůl se zamkne</summary>
        object PlatbaZahajit(Relace r, JXPresaditRozdelitPlatbaRequest req)
        {
            var s = StulNajit(req.IdZeStolu);
            var p = new Platba();
            if (req.Polozky != null)
            {
                p.Polozky = PolozkyVybrat(s, req.Polozky.Select(x => (x.idpolozka, x.mnozstvi))).ToDictionary(x => x.Item1.IdPolozka, x => x.Item2);
                if (p.Polozky.Count == 0)
                    throw Chyba("Nejsou vybrány žádné položky k platbě.");
            }
            else if (s.Polozky.Count == 0)
                throw Chyba("Na stole nejsou žádné položky k platbě.");
            Zamknout(s, r);
            s.Platba = p;
            pushe.Add((MessageRequestTypeEnum.App_Pokladna_StulPlatbaZahajit, Dc(s)));
            var res = Dc(s);
            res.Kupony = Spocitat(s, p, 0, null, KuponOpTypeEnum.Unknown, out _);
            return res;
        }

        /// <summary>552: zrušení zahájené platby, stůl se odemkne</summary>
        object PlatbaZrusit(Relace r, MessageReceivedQS qs)
        {
            var s = StulNajit(qs.ValueInt("idstul"));
            if (s.Zamek != null)
                ZamekMuj(s, r);
            s.Zamek = null;
            s.Platba = null;
            pushe.Add((MessageRequestTypeEnum.App_Pokladna_StulPlatbaZrusit, Dc(s)));
            return null;
        }

        /// <summary>
        /// 553: uloží doklad (hotovost, karta, spropitné), odečte a připíše body, uplatní vouchery,
        /// stůl uzavře nebo o placené položky zmenší. Vrací řádky účtenky a bonů k tisku.
        /// </summary>
        object PlatbaDokoncit(Relace r, JXPlatbaRequest req)
        {
            var s = StulVPlatbe(r, req.idstul);
            var p = s.Platba;
            var k = Spocitat(s, p, 0, null, KuponOpTypeEnum.Unknown, out var slevy);
            if (req.platbaUhrada < k.PlatbaCastkaZaok)
                throw Chyba("Uhrazená částka " + req.platbaUhrada.ToString("N2", Cs) + " Kč je nižší než částka k úhradě " + k.PlatbaCastkaZaok.ToString("N2", Cs) + " Kč.");
            if (req.platbaHotovost < 0 || req.platbaKarta < 0 || Math.Abs(req.platbaHotovost + req.platbaKarta - req.platbaUhrada) >= 0.01m)
                throw Chyba("Součet hotovosti a platby kartou neodpovídá uhrazené částce.");

            var placene = Placene(s, p);
            var d = new Doklad()
            {
                IdStul = s.IdStul, IdStulOp = dalsiIdStulOp++, KodStolu = s.Nazev, CisloDokladu = CisloDokladu(), DokladDruh = "UC",
                Castka = k.PlatbaCastkaZaok, Zadano = DateTime.Now, Zarizeni = r.Zarizeni.Nazev, Obsluha = r.Uzivatel.Jmeno, IdKupon = p.Vernostni?.IdKupon,
                Hotovost = req.platbaHotovost, Karta = req.platbaKarta, Spropitne = req.dyskoHrube, SSebou = req.prodejsebou,
                Polozky = placene.Select(x => new DokladPolozka() { Nazev = x.polozka.Nazev, Mnozstvi = x.mnozstvi, Cena = Math.Round(x.polozka.CenaMJSleva * x.mnozstvi, 2) }).Concat(slevy).ToList()
            };
            Stav.Platby.Add(d);
            if (p.Vernostni != null)
                p.Vernostni.Body += BodyZisk(k.PlatbaCastkaZaok) - Stav.Akce.Sum(a => p.Uplatneno.GetValueOrDefault(a.IdAkce) * a.Body);
            foreach (var c in p.Karty.Where(c => c.Typ == "C"))
                c.Stav = "U";
            foreach (var (pol, mnozstvi) in placene)
                pol.Mnozstvi -= mnozstvi;
            s.Polozky.RemoveAll(x => x.Mnozstvi == 0);
            s.Objednavka++;
            var stul = Odemknout(s).Stul;

            // Účtenka podle nastavení zařízení: vždy, nikdy (zakázáno), jinak podle volby netisknout
            var tisk = (JXCisnikSessionInfo.PlatbaUctenkaTiskEnum)r.Zarizeni.PlatbaUctenkaTisk;
            bool tisknout = tisk == JXCisnikSessionInfo.PlatbaUctenkaTiskEnum.UctenkyTisknoutVzdy
                || (tisk != JXCisnikSessionInfo.PlatbaUctenkaTiskEnum.UctenkyTiskZakazat && !req.netisknout);
            pushe.Add((MessageRequestTypeEnum.App_Pokladna_StulPlatbaDokoncit, new ResultStolyExtList() { Stoly = new List<StulAktualni>() { stul } }));
            pushe.Add((MessageRequestTypeEnum.App_Pokladna_StulPlatbaInfo, Vysledek(null, new List<object[]>()
            { new object[] { d.IdStul, d.IdStulOp, d.KodStolu, D(d.Castka), Datum(d.Zadano), d.Zarizeni } })));
            return Vysledek(null, tisknout ? Tisk.Uctenka(this, d) : new List<object[]>(), new List<object[]>());
        }

        string CisloDokladu() => DateTime.Now.Year + (dalsiDoklad++).ToString("D6");

        Kupon KartaNajit(string ean)
        {
            return Stav.Kupony.FirstOrDefault(k => k.Ean == ean) ?? throw Chyba("Karta není v systému evidovaná", 41);
        }

        /// <summary>
        /// 562: volná sleva (ean -1 procenta, ean -2 částka v hodnota) nebo karta podle EAN:
        /// procentní P, voucher C, věrnostní V (nelze kombinovat s jinými kartami).
        /// </summary>
        object KartaPridat(Relace r, MessageReceivedQS qs)
        {
            var s = StulVPlatbe(r, qs.ValueInt("idstul"));
            var p = s.Platba;
            string ean = qs.ValueString("ean");
            decimal? hodnota = qs.ValueNDecimal("hodnota");
            if (ean == "-1" || ean == "-2")
            {
                if (hodnota == null || hodnota <= 0 || (ean == "-1" && hodnota > 100))
                    throw Chyba(ean == "-1" ? "Sleva v procentech musí být větší než 0 a nejvýše 100 %." : "Sleva musí být kladná částka.");
                p.SlevaProc = ean == "-1" ? hodnota : null;
                p.SlevaCastka = ean == "-2" ? hodnota : null;
                return Spocitat(s, p, 0, "S", KuponOpTypeEnum.Add, out _);
            }
            var k = KartaNajit(ean);
            if (k.Stav == "G")
                throw Chyba("Karta není aktivována.");
            if (k.Stav != "A")
                throw Chyba("Voucher již byl uplatněn.");
            if (p.Vernostni == k || p.Karty.Contains(k))
                throw Chyba("Karta je na účtu již uplatněna.");
            if (p.Vernostni != null || (k.Typ == "V" && p.Karty.Count > 0))
                throw Chyba("Věrnostní kartu nelze kombinovat s jinými kartami.");
            if (k.Typ == "V")
                p.Vernostni = k;
            else
                p.Karty.Add(k);
            return Spocitat(s, p, k.IdKupon, k.Typ, KuponOpTypeEnum.Add, out _);
        }

        /// <summary>563: zrušení volné slevy (idkupon 0) nebo karty</summary>
        object KartaZrusit(Relace r, MessageReceivedQS qs)
        {
            var s = StulVPlatbe(r, qs.ValueInt("idstul"));
            var p = s.Platba;
            int? idKupon = qs.ValueNInt("idkupon");
            if (idKupon == 0)
            {
                p.SlevaProc = null;
                p.SlevaCastka = null;
                return Spocitat(s, p, 0, "S", KuponOpTypeEnum.Remove, out _);
            }
            string ean = qs.ValueString("ean");
            var k = p.Karty.Append(p.Vernostni).FirstOrDefault(x => x != null && (idKupon != null ? x.IdKupon == idKupon : x.Ean == ean))
                ?? throw Chyba("Karta není na účtu uplatněna.");
            if (k == p.Vernostni)
            {
                p.Vernostni = null;
                p.Uplatneno.Clear();
            }
            p.Karty.Remove(k);
            return Spocitat(s, p, k.IdKupon, k.Typ, KuponOpTypeEnum.Remove, out _);
        }

        /// <summary>564: počet položek akce uplatněných za body, v mezích 0 … min(g, f)</summary>
        object BodyUplatnit(Relace r, MessageReceivedQS qs)
        {
            var s = StulVPlatbe(r, qs.ValueInt("idstul"));
            var p = s.Platba;
            if (p.Vernostni == null)
                throw Chyba("Na účtu není uplatněna věrnostní karta.");
            var a = Stav.Akce.FirstOrDefault(x => x.IdAkce == qs.ValueInt("idakce")) ?? throw Chyba("Akce neexistuje.");
            int h = qs.ValueInt("hodnota", -1);
            var x = Spocitat(s, p, 0, null, KuponOpTypeEnum.Unknown, out _).Akce.First(y => y.IdAkce == a.IdAkce);
            if (h < 0 || h > x.UplatnitMaxMozno)
                throw Chyba("Za body lze uplatnit nejvýše " + x.UplatnitMaxMozno + " ks (" + a.Nazev + ").");
            p.Uplatneno[a.IdAkce] = h;
            return Spocitat(s, p, p.Vernostni.IdKupon, "V", KuponOpTypeEnum.Add, out _);
        }

        #endregion

        #region Doklady

        internal ReportItem Report(ReportTypeEnum typ, int id) => Stav.Reporty?.FirstOrDefault(x => x.ReportType == typ && x.IdReport == id);

        /// <summary>548: kde se tiskne náhled účtu (outparams[0]); server jej tiskne sám</summary>
        object NahledUctenky(MessageReceivedQS qs)
        {
            var s = StulNajit(qs.ValueInt("idstul"));
            var rpt = Report(ReportTypeEnum.UctenkaNahled, 0);
            var kde = rpt?.PrintWhere ?? ReportPrintWhereEnum.Netisknout;
            if (kde == ReportPrintWhereEnum.Server)
                Console.WriteLine($"PosServer: náhled účtu stolu {s.Nazev} ({s.Castka.ToString("N2", Cs)} Kč) vytištěn na tiskárně {rpt.PrinterName}");
            return Vysledek(new JXSPParamCollection() { new JXSPParam("PrintWhere", (int)kde) });
        }

        Doklad DokladNajit(MessageReceivedQS qs, bool sProvozovnou)
        {
            if (sProvozovnou && qs.ValueInt("idprovozovna") != Stav.Provozovna.IdProvozovna)
                throw Chyba("Neznámá provozovna.");
            int idStul = qs.ValueInt("idstul"), idStulOp = qs.ValueInt("idstulop");
            return Stav.Platby.FirstOrDefault(d => d.IdStul == idStul && d.IdStulOp == idStulOp) ?? throw Chyba("Doklad neexistuje.");
        }

        /// <summary>573: hlavička dokladu (přesně 1 řádek) a jeho položky</summary>
        object UctenkaInfo(MessageReceivedQS qs)
        {
            var d = DokladNajit(qs, true);
            return Vysledek(null,
                new List<object[]>() { new object[] { d.KodStolu, d.CisloDokladu, D(d.Castka), Datum(d.Zadano), d.Zarizeni, D(d.Hotovost), D(d.Karta), d.DokladDruh } },
                d.Polozky.Select((p, i) => new object[] { i + 1, p.Nazev, D(p.Mnozstvi), D(p.Cena) }).ToList());
        }

        /// <summary>572: opakovaný tisk účtenky (řádky pro klienta, nebo tisk na serveru)</summary>
        object UctenkaTisk(MessageReceivedQS qs)
        {
            return Vysledek(null, Tisk.Uctenka(this, DokladNajit(qs, false)));
        }

        /// <summary>191: storno účtenky (UC → UCX) stornujícím dokladem UST; podruhé nejde</summary>
        object Storno(Relace r, MessageReceivedQS qs)
        {
            var d = DokladNajit(qs, true);
            if (d.DokladDruh == "UCX")
                throw Chyba("Doklad " + d.CisloDokladu + " již byl stornován.");
            if (d.DokladDruh != "UC")
                throw Chyba("Stornující doklad nelze stornovat.");
            d.DokladDruh = "UCX";
            Stav.Platby.Add(new Doklad()
            {
                IdStul = d.IdStul, IdStulOp = dalsiIdStulOp++, KodStolu = d.KodStolu, CisloDokladu = CisloDokladu(), DokladDruh = "UST",
                Castka = -d.Castka, Zadano = DateTime.Now, Zarizeni = r.Zarizeni.Nazev, Obsluha = r.Uzivatel.Jmeno, IdKupon = d.IdKupon, Hotovost = -d.Hotovost, Karta = -d.Karta,
                Polozky = d.Polozky.Select(p => new DokladPolozka() { Nazev = p.Nazev, Mnozstvi = -p.Mnozstvi, Cena = -p.Cena }).ToList()
            });
            return Vysledek(null);
        }

        #endregion

        #region Karty

        /// <summary>577: typ, stav a u aktivní věrnostní karty obraty z jejích dokladů</summary>
        object KuponInfo(MessageReceivedQS qs)
        {
            var k = KartaNajit(qs.ValueString("id"));
            var o = new JXSPParamCollection() { new JXSPParam("IdKupon", k.IdKupon), new JXSPParam("Typ", k.Typ), new JXSPParam("Stav", k.Stav) };
            if (k.Typ == "V" && k.Stav == "A")
            {
                var ted = DateTime.Now;
                var mesic = new DateTime(ted.Year, ted.Month, 1);
                var kvartal = new DateTime(ted.Year, (ted.Month - 1) / 3 * 3 + 1, 1);
                var rok = new DateTime(ted.Year, 1, 1);
                decimal Obrat(DateTime od, DateTime doKdy) => D(Stav.Platby.Where(d => d.IdKupon == k.IdKupon && d.Zadano >= od && d.Zadano < doKdy).Sum(d => d.Castka));
                o.Add(new JXSPParam("ObratMesicTento", Obrat(mesic, ted.AddDays(1))));
                o.Add(new JXSPParam("ObratMesicPredchozi", Obrat(mesic.AddMonths(-1), mesic)));
                o.Add(new JXSPParam("ObratKvartalTento", Obrat(kvartal, ted.AddDays(1))));
                o.Add(new JXSPParam("ObratKvartalPredchozi", Obrat(kvartal.AddMonths(-3), kvartal)));
                o.Add(new JXSPParam("ObratRokTento", Obrat(rok, ted.AddDays(1))));
                o.Add(new JXSPParam("ObratRokPredchozi", Obrat(rok.AddYears(-1), rok)));
                o.Add(new JXSPParam("ObratovaSlevaTypNazev", k.SlevaTypNazev));
                o.Add(new JXSPParam("SlevaProc", k.SlevaProc));
                o.Add(new JXSPParam("ObratovaSlevaUrovenNazev", k.UrovenNazev));
            }
            return Vysledek(o);
        }

        /// <summary>578: aktivace karty (stav G) s e-mailem zákazníka</summary>
        object KuponAktivovat(MessageReceivedQS qs)
        {
            var k = Stav.Kupony.FirstOrDefault(x => x.IdKupon == qs.ValueInt("idkupon")) ?? throw Chyba("Karta neexistuje.");
            string email = qs.ValueString("email")?.Trim();
            if (k.Stav != "G")
                throw Chyba("Karta je již aktivována.");
            if (string.IsNullOrEmpty(email) || !email.Contains('@'))
                throw Chyba("Pro aktivaci karty zadejte platný e-mail.");
            k.Stav = "A";
            k.Email = email;
            return null;
        }

        #endregion

        #region Data

        /// <summary>43: jediná kolekce klienta, StolyPlatbyVw (historie plateb)</summary>
        object Historie(JXCollectionLoadRequest req)
        {
            if (req.ObjectName != "StolyPlatbyVw")
                throw Chyba("Neznámý zdroj dat " + req.ObjectName + ".");
            IEnumerable<Doklad> doklady = Stav.Platby.OrderBy(d => d.Zadano);
            if (req.Order != null && req.Order.EndsWith(" desc"))
                doklady = doklady.Reverse();
            if (req.RowCount > 0)
                doklady = doklady.Take(req.RowCount.Value);
            return Vysledek(null, doklady.Select(d => req.Columns.Select(c => c switch
            {
                "IdStul" => (object)d.IdStul,
                "IdStulOp" => d.IdStulOp,
                "KodStolu" => d.KodStolu,
                "KUhrade" => D(d.Castka),
                "SysZadano" => Datum(d.Zadano),
                "Nazev" => d.Zarizeni,
                _ => throw Chyba("Neznámý sloupec " + c + ".")
            }).ToArray()).ToList());
        }

        /// <summary>42: nastavení zařízení (ProvozovnyZarizeni), vrací se v příštím sessioninit</summary>
        object NastaveniUlozit(JXCollectionStore req)
        {
            if (req.Hdr?.Source != "ProvozovnyZarizeni" || req.Hdr.Rows == null)
                throw Chyba("Neznámý zdroj dat " + req.Hdr?.Source + ".");
            foreach (var row in req.Hdr.Rows)
            {
                object Klic(string nazev) => row.Keys?.FirstOrDefault(x => x.name == nazev)?.value;
                if (Convert.ToInt32(Klic("IdProvozovna")) != Stav.Provozovna.IdProvozovna)
                    throw Chyba("Neznámá provozovna.");
                var z = Stav.Zarizeni.FirstOrDefault(x => x.Id == Convert.ToInt32(Klic("IdZarizeni"))) ?? throw Chyba("Neznámé zařízení.");
                foreach (var c in row.Cols)
                {
                    int hodnota = Convert.ToInt32(c.value);
                    switch (c.name)
                    {
                        case "StulBarvaObsazeny": z.StulBarvaObsazeny = hodnota; break;
                        case "StulBarvaUzamceny": z.StulBarvaUzamceny = hodnota; break;
                        case "PlatbaUctenkaTisk": z.PlatbaUctenkaTisk = hodnota; break;
                        default: throw Chyba("Neznámý sloupec " + c.name + ".");
                    }
                }
            }
            return Vysledek(null);
        }

        #endregion
    }
}
