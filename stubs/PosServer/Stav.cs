// Stand-in for the cash-register server's database: the venue's state, seeded from data.json and kept
// in memory for the run.
using MelriVan.Models.Core;
using MelriVan.Models.Network.Wrappers;
using MelriVan.Reports;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace MelriVan.Server
{
    public class Provozovna
    {
        public int IdProvozovna { get; set; }
        public string Nazev { get; set; }
        public string Adresa { get; set; }
        public string ICO { get; set; }
        public int DruhProdeje { get; set; }
        public int ProvStolyBatchId { get; set; }
        /// <summary>Kč útraty za jeden věrnostní bod</summary>
        public decimal KcZaBod { get; set; }
        /// <summary>Výchozí nastavení nového zařízení</summary>
        public int StulBarvaObsazeny { get; set; }
        public int StulBarvaUzamceny { get; set; }
        public int PlatbaUctenkaTisk { get; set; }
    }

    public class Uzivatel
    {
        public string Jmeno { get; set; }
        public string Pin { get; set; }
        public string Login { get; set; }
        public string Heslo { get; set; }
    }

    public class Zarizeni
    {
        public int Id { get; set; }
        public string Uid { get; set; }
        public string Nazev { get; set; }
        public int StulBarvaObsazeny { get; set; }
        public int StulBarvaUzamceny { get; set; }
        public int PlatbaUctenkaTisk { get; set; }
    }

    public class Pohyb
    {
        public int Seq { get; set; }
        public decimal Mnozstvi { get; set; }
        public string Poznamka { get; set; }
        public bool Separator { get; set; }
    }

    public class Polozka
    {
        public int IdPolozka { get; set; }
        public int IdKod { get; set; }
        public int IdMenu { get; set; }
        public string Nazev { get; set; }
        public decimal Mnozstvi { get; set; }
        public decimal CenaMJ { get; set; }
        public int SlevaProc { get; set; }
        public List<Pohyb> Pohyby { get; set; } = new List<Pohyb>();

        /// <summary>Stejně jako klient: round(k*(100-f)/100, 2)</summary>
        [JsonIgnore] public decimal CenaMJSleva => Math.Round(CenaMJ * (100 - SlevaProc) / 100m, 2);
        [JsonIgnore] public decimal Cena => Math.Round(CenaMJSleva * Mnozstvi, 2);
    }

    public class Stul
    {
        public int IdStul { get; set; }
        public string Nazev { get; set; }
        public string Poznamka { get; set; }
        public int? IdProvStul { get; set; }
        public int PredMinutami { get; set; }
        public int Objednavka { get; set; }
        public List<Polozka> Polozky { get; set; } = new List<Polozka>();

        [JsonIgnore] public DateTime Otevreno { get; set; }
        /// <summary>Relace, která drží zámek stolu</summary>
        [JsonIgnore] public Relace Zamek { get; set; }
        /// <summary>Rozpracovaná platba (551 nebo 524 s l:1)</summary>
        [JsonIgnore] public Platba Platba { get; set; }
        [JsonIgnore] public decimal Castka => Polozky.Sum(p => p.Cena);
    }

    public class Kupon
    {
        public int IdKupon { get; set; }
        public string Ean { get; set; }
        /// <summary>V věrnostní, P procentní, C hodnotový voucher</summary>
        public string Typ { get; set; }
        /// <summary>A aktivní, G neaktivovaná, U uplatněný voucher</summary>
        public string Stav { get; set; }
        public string Email { get; set; }
        public int SlevaProc { get; set; }
        public decimal Hodnota { get; set; }
        public decimal Body { get; set; }
        public string SlevaTypNazev { get; set; }
        public string UrovenNazev { get; set; }
    }

    /// <summary>Věrnostní akce: položka kódu IdKod zdarma za Body bodů</summary>
    public class Akce
    {
        public int IdAkce { get; set; }
        public string Nazev { get; set; }
        public int IdKod { get; set; }
        public decimal Body { get; set; }
    }

    public class DokladPolozka
    {
        public string Nazev { get; set; }
        public decimal Mnozstvi { get; set; }
        public decimal Cena { get; set; }
    }

    public class Doklad
    {
        public int IdStul { get; set; }
        public int IdStulOp { get; set; }
        public string KodStolu { get; set; }
        public string CisloDokladu { get; set; }
        /// <summary>UC účtenka, UST stornující doklad, UCX stornovaný doklad</summary>
        public string DokladDruh { get; set; }
        public decimal Castka { get; set; }
        public int PredMinutami { get; set; }
        public string Zarizeni { get; set; }
        public string Obsluha { get; set; }
        public int? IdKupon { get; set; }
        public decimal Hotovost { get; set; }
        public decimal Karta { get; set; }
        public decimal Spropitne { get; set; }
        public bool SSebou { get; set; }
        public List<DokladPolozka> Polozky { get; set; } = new List<DokladPolozka>();

        [JsonIgnore] public DateTime Zadano { get; set; }
    }

    /// <summary>Platba rozpracovaná na stole: placené položky, slevy a karty</summary>
    public class Platba
    {
        /// <summary>IdPolozka → placené množství; null = celý stůl</summary>
        public Dictionary<int, decimal> Polozky;
        public decimal? SlevaProc;
        public decimal? SlevaCastka;
        public List<Kupon> Karty = new List<Kupon>();
        public Kupon Vernostni;
        /// <summary>IdAkce → počet položek uplatněných za body</summary>
        public Dictionary<int, int> Uplatneno = new Dictionary<int, int>();
    }

    /// <summary>Přihlášená relace (sessioninit) a její spojení</summary>
    public class Relace
    {
        public string Token;
        public Guid SsnUid;
        public int Ident;
        public Uzivatel Uzivatel;
        public Zarizeni Zarizeni;
        public bool Ukoncena;
        public List<WSWrapper> Spojeni = new List<WSWrapper>();
    }

    public class Aktualizace
    {
        public string Verze { get; set; }
    }

    /// <summary>Celý stav, jak je v datovém souboru</summary>
    public class Stav
    {
        public Provozovna Provozovna { get; set; }
        public List<Uzivatel> Uzivatele { get; set; }
        public List<Zarizeni> Zarizeni { get; set; }
        public List<ProvozovnaCastItem> Casti { get; set; }
        public KodyRozlozeni Kody { get; set; }
        public MenuDenPolozky Menu { get; set; }
        /// <summary>IdSkupina kódů → id bonu (stojánku), na který se objednávky tisknou</summary>
        public Dictionary<int, int> BonySkupin { get; set; }
        public List<Stul> Stoly { get; set; }
        public List<Kupon> Kupony { get; set; }
        public List<Akce> Akce { get; set; }
        public ReportsCollection Reporty { get; set; }
        public List<string> Tiskarny { get; set; }
        public List<Doklad> Platby { get; set; }
        public Aktualizace Aktualizace { get; set; }

        /// <summary>Třídy 001 se čtou jen v členech, které nesou i na drátě (DataMember)</summary>
        static readonly JsonSerializerOptions Volby = new JsonSerializerOptions()
        {
            TypeInfoResolver = new DefaultJsonTypeInfoResolver()
            {
                Modifiers =
                {
                    ti =>
                    {
                        bool dc = ti.Type.IsDefined(typeof(DataContractAttribute), false);
                        foreach (var p in ti.Properties.ToList())
                            if (p.AttributeProvider.IsDefined(typeof(IgnoreDataMemberAttribute), true) || (dc && !p.AttributeProvider.IsDefined(typeof(DataMemberAttribute), true)))
                                ti.Properties.Remove(p);
                    }
                }
            }
        };

        public static Stav Nacist(string soubor)
        {
            var stav = JsonSerializer.Deserialize<Stav>(File.ReadAllText(soubor), Volby);
            var ted = DateTime.Now;
            foreach (var s in stav.Stoly)
                s.Otevreno = ted.AddMinutes(-s.PredMinutami);
            foreach (var d in stav.Platby)
                d.Zadano = ted.AddMinutes(-d.PredMinutami);
            return stav;
        }
    }
}
