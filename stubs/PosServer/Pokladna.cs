// Stand-in for the cash-register server's logic: sessioninit and every request of the POKLADNA
// WebSocket, computed from the venue's state (Stav), with the pushes that each change sends.
using MelriVan.Helpers;
using MelriVan.Models;
using MelriVan.Models.Core;
using MelriVan.Models.Network;
using MelriVan.Models.Network.Contracts;
using MelriVan.Models.Network.Messages;
using MelriVan.Models.Network.Wrappers;
using MelriVan.Models.Pokladna;
using MelriVan.Reports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using static MelriVan.Models.Network.Contracts.JXGCollection;
using static MelriVan.Models.Network.Contracts.JXGPokladna;
using static MelriVan.Models.Network.Contracts.JXGSysConnection;

namespace MelriVan.Server
{
    /// <summary>Požadavek StulObjednavkaDokoncit (524), jak jej skládá StulObjednavkyWorker.ObjednavkaDokoncitGetJSON</summary>
    [DataContract]
    public class ObjednavkaRequest
    {
        [DataMember(Name = "s")] public int IdStul { get; set; }
        [DataMember(Name = "o")] public int Objednavka { get; set; }
        [DataMember(Name = "n")] public string Poznamka { get; set; }
        [DataMember(Name = "l")] public int Platba { get; set; }
        [DataMember(Name = "p")] public List<ObjednavkaPolozka> Polozky { get; set; }
    }

    [DataContract]
    public class ObjednavkaPolozka
    {
        [DataMember(Name = "a")] public int IdKod { get; set; }
        [DataMember(Name = "b")] public int IdPolozka { get; set; }
        [DataMember(Name = "c")] public string Nazev { get; set; }
        [DataMember(Name = "d")] public decimal MnozstviObj { get; set; }
        [DataMember(Name = "f")] public int SlevaProc { get; set; }
        [DataMember(Name = "m")] public int IdMenu { get; set; }
        [DataMember(Name = "r")] public List<ObjednavkaPohyb> Pohyby { get; set; }
    }

    [DataContract]
    public class ObjednavkaPohyb
    {
        [DataMember(Name = "a")] public int Seq { get; set; }
        [DataMember(Name = "b")] public decimal Mnozstvi { get; set; }
        [DataMember(Name = "n")] public string Poznamka { get; set; }
        [DataMember(Name = "h")] public int Separator { get; set; }
    }

    public partial class Pokladna
    {
        /// <summary>Stejný klíč jako ClientCoreBase (ClientCoreBase.cs:91-98)</summary>
        static readonly ICryptoKey CryptoKey = CryptoKeyTDES.CreateKey(
            new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c, 0x0d, 0x0e, 0x0f, 0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18 },
            new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 });
        /// <summary>Sůl PINu, jak ji používá Common/SecurityUserClientBase.cs</summary>
        const string PinSalt = "PIN_SALT_PLACEHOLDER";
        static readonly System.Globalization.CultureInfo Cs = System.Globalization.CultureInfo.GetCultureInfo("cs-CZ");
        static readonly Guid ProvUId = new Guid("5b1e8c3a-2f47-4d19-9a61-0c2d7e4b8f10");

        public Stav Stav { get; }
        readonly List<Relace> relace = new List<Relace>();
        int dalsiIdStul, dalsiIdStulOp, dalsiDoklad, dalsiIdent = 1;
        List<(MessageRequestTypeEnum typ, object data)> pushe;

        public Pokladna(Stav stav)
        {
            Stav = stav;
            dalsiIdStul = stav.Stoly.Select(s => s.IdStul).Concat(stav.Platby.Select(p => p.IdStul)).DefaultIfEmpty().Max() + 1;
            dalsiIdStulOp = stav.Platby.Select(p => p.IdStulOp).DefaultIfEmpty().Max() + 1;
            dalsiDoklad = stav.Platby.Count + 1;
        }

        static AppException Chyba(string zprava, int severityState = 0)
        {
            return new AppException(zprava, 0, 16, severityState, null);
        }

        #region Relace

        public JXSessionInitResponse SessionInit(JXSessionInitRequest req)
        {
            lock (this)
            {
                Uzivatel u = null;
                string odmitnuti;
                if (req.auth_type == (int)LoginTypeEnum.PIN)
                {
                    u = Stav.Uzivatele.FirstOrDefault(x => x.Pin != null && Heslo(PinSalt, x.Pin) == req.auth_pwd);
                    odmitnuti = "Neplatný PIN.";
                }
                else if (req.auth_type == (int)LoginTypeEnum.User)
                {
                    u = Stav.Uzivatele.FirstOrDefault(x => x.Login != null && string.Equals(x.Login, req.auth_id, StringComparison.OrdinalIgnoreCase)
                        && Heslo(req.auth_id, x.Heslo) == req.auth_pwd);
                    odmitnuti = "Neplatné uživatelské jméno nebo heslo.";
                }
                else
                    odmitnuti = "Tento způsob přihlášení server nepodporuje.";

                if (u == null || !Guid.TryParse(req.app_ssn_uid, out Guid ssnUid))
                    return new JXSessionInitResponse() { auth_state = AuthStateEnum.Refused, auth_message = odmitnuti };

                var z = ZarizeniNajit(req.device_uid, req.device_name_machine);
                var r = NovaRelace(ssnUid, u, z);
                Console.WriteLine($"PosServer: přihlášen {u.Jmeno} na zařízení {z.Nazev} (relace {r.Ident})");

                return new JXSessionInitResponse()
                {
                    auth_state = AuthStateEnum.Authorized,
                    auth_token = r.Token,
                    uri_service = "cisnik",
                    cisnik = new JXCisnikSessionInfo()
                    {
                        IdProvozovna = Stav.Provozovna.IdProvozovna,
                        ReportsCollection = Stav.Reporty,
                        DruhProdeje = (Models.Network.ProvozovnaDruhProdejeEnum)Stav.Provozovna.DruhProdeje,
                        StulBarvaObsazeny = z.StulBarvaObsazeny,
                        StulBarvaUzamceny = z.StulBarvaUzamceny,
                        PlatbaUctenkaTisk = (JXCisnikSessionInfo.PlatbaUctenkaTiskEnum)z.PlatbaUctenkaTisk
                    },
                    server_info = new JXServerInfoResponse() { Zarizeni = new JXZarizeni() { id = z.Id } },
                    provozovny = new List<JXProvozovnaInfo>() { new JXProvozovnaInfo() { IdProvozovna = Stav.Provozovna.IdProvozovna } }
                };
            }
        }

        static string Heslo(string salt, string heslo)
        {
            return Convert.ToBase64String(SecurityHelper.GetPwdBytes(CryptoKey, salt, heslo));
        }

        /// <summary>Zařízení podle device_uid; nové dostane výchozí nastavení provozovny</summary>
        Zarizeni ZarizeniNajit(string uid, string nazev)
        {
            var z = Stav.Zarizeni.FirstOrDefault(x => x.Uid == uid);
            if (z == null)
            {
                var p = Stav.Provozovna;
                z = new Zarizeni()
                {
                    Id = Stav.Zarizeni.Select(x => x.Id).DefaultIfEmpty().Max() + 1, Uid = uid, Nazev = nazev,
                    StulBarvaObsazeny = p.StulBarvaObsazeny, StulBarvaUzamceny = p.StulBarvaUzamceny, PlatbaUctenkaTisk = p.PlatbaUctenkaTisk
                };
                Stav.Zarizeni.Add(z);
            }
            return z;
        }

        /// <summary>Token nese relaci, uživatele a zařízení, takže platí i po restartu serveru (protocol §1.3)</summary>
        Relace NovaRelace(Guid ssnUid, Uzivatel u, Zarizeni z)
        {
            var r = new Relace()
            {
                Token = ssnUid.ToString("N") + "." + Stav.Uzivatele.IndexOf(u) + "." + z.Uid,
                SsnUid = ssnUid, Ident = dalsiIdent++, Uzivatel = u, Zarizeni = z
            };
            relace.Add(r);
            return r;
        }

        /// <summary>Relace podle tokenu idx2; ukončená relace (odhlášení) a cizí token neplatí</summary>
        public Relace RelaceNajit(string token)
        {
            lock (this)
            {
                var r = relace.FirstOrDefault(x => x.Token == token);
                var casti = (token ?? "").Split('.', 3);
                if (r == null && casti.Length == 3 && Guid.TryParse(casti[0], out Guid ssnUid) && int.TryParse(casti[1], out int u)
                    && u >= 0 && u < Stav.Uzivatele.Count)
                    r = NovaRelace(ssnUid, Stav.Uzivatele[u], ZarizeniNajit(casti[2], casti[2]));
                return r == null || r.Ukoncena ? null : r;
            }
        }

        /// <summary>Nové spojení relace: Server_ServerAuthorization s celým stavem (protocol §4.2)</summary>
        public void Pripojit(Relace r, WSWrapper w)
        {
            lock (this)
            {
                if (w.State != WrapperStateEnum.Open)
                    return;
                r.Spojeni.Add(w);
                Poslat(w, MessageRequestTypeEnum.Server_ServerAuthorization, new ResultStolyExtList()
                {
                    ProvModel = new ProvozovnaCastiStolyModel() { ProvId = Stav.Provozovna.IdProvozovna, ProvStolyBatchId = Stav.Provozovna.ProvStolyBatchId, Casti = Stav.Casti },
                    Logo = new ProvozovnaLogoModel() { ProvId = Stav.Provozovna.IdProvozovna, ProvUId = ProvUId, LogoBatchId = 0 },
                    Stoly = Stav.Stoly.Select(s => Dc(s)).ToList(),
                    Locks = Stav.Stoly.Where(s => s.Zamek != null).Select(s => new StulLock_DC() { IdStul = s.IdStul, KodStolu = s.Nazev, RelaceUId = s.Zamek.SsnUid }).ToList(),
                    Platby = Stav.Platby.OrderByDescending(d => d.Zadano).Take(10).Select(d => new PlatbaInfo_DC()
                    { StulId = d.IdStul, StulOpId = d.IdStulOp, KodStolu = d.KodStolu, KUhrade = d.Castka, Zadano = d.Zadano, ZarizeniNazev = d.Zarizeni }).ToList()
                });
            }
        }

        /// <summary>
        /// Konec spojení. Zámky relace drží i přes výpadek spojení (protocol §4.2); uvolní je až
        /// řádné zavření socketu klientem (odhlášení, kód 1000), po kterém relace končí.
        /// </summary>
        public void Odpojit(Relace r, WSWrapper w, bool odhlaseni)
        {
            lock (this)
            {
                r.Spojeni.Remove(w);
                if (!odhlaseni)
                    return;
                r.Ukoncena = true;
                Console.WriteLine($"PosServer: odhlášena relace {r.Ident} ({r.Uzivatel.Jmeno})");
                pushe = new List<(MessageRequestTypeEnum, object)>();
                foreach (var s in Stav.Stoly.Where(s => s.Zamek == r).ToList())
                    pushe.Add((MessageRequestTypeEnum.App_Pokladna_StulObjednavkaZrusit, Odemknout(s)));
                Rozeslat();
            }
        }

        /// <summary>Zastavení serveru: spojení se přeruší, klienti se začnou znovu připojovat</summary>
        public void Preruseni()
        {
            lock (this)
                foreach (var w in relace.SelectMany(x => x.Spojeni).ToList())
                    w.Close(true, null);
        }

        #endregion

        #region Zpracování zpráv

        /// <summary>Odpoví na požadavek právě jednou (i neznámý typ, chybou) a rozešle pushe změn</summary>
        public void Zpracovat(Relace r, WSWrapper w, MessageReceived msg)
        {
            lock (this)
            {
                pushe = new List<(MessageRequestTypeEnum, object)>();
                try
                {
                    if (msg.AppException != null)
                        throw msg.AppException;
                    object odpoved = Pozadavek(r, msg);
                    w.SendMessage(odpoved == null ? MessageContentTypeEnum.None : MessageContentTypeEnum.Json, odpoved, MessageDCTypeEnum.Response,
                        msg.RequestType, msg.RequestOpType, 0, -1, Guid.Empty, Guid.Empty, msg.UIdRequest, null);
                }
                catch (Exception ex)
                {
                    if (!(ex is AppException))
                        Console.WriteLine("PosServer: " + ex);
                    pushe.Clear();
                    w.SendMessage(MessageContentTypeEnum.None, null, MessageDCTypeEnum.Response, msg.RequestType, msg.RequestOpType, 0, -1,
                        Guid.Empty, Guid.Empty, msg.UIdRequest, ex as AppException ?? Chyba("Chyba serveru: " + ex.Message));
                }
                Rozeslat();
            }
        }

        /// <summary>Push (Info) na všechna spojení všech relací provozovny, odesílatele nevyjímaje</summary>
        void Rozeslat()
        {
            foreach (var (typ, data) in pushe)
                foreach (var w in relace.Where(x => !x.Ukoncena).SelectMany(x => x.Spojeni))
                    Poslat(w, typ, data);
            pushe = null;
        }

        static void Poslat(WSWrapper w, MessageRequestTypeEnum typ, object data)
        {
            try
            {
                w.SendMessage(MessageContentTypeEnum.Json, data, MessageDCTypeEnum.Info, typ, MessageRequestOpTypeEnum.None, 0, -1, Guid.Empty, Guid.Empty, Guid.Empty, null);
            }
            catch (Exception ex)
            {
                Console.WriteLine("PosServer: push " + typ + " nelze odeslat: " + ex);
            }
        }

        static T Json<T>(MessageReceived msg)
        {
            var o = msg.DeserializeToJSONObject(typeof(T), out AppException aEx);
            if (aEx != null || !(o is T))
                throw Chyba("Neplatný formát požadavku: " + aEx?.Message);
            return (T)o;
        }

        object Pozadavek(Relace r, MessageReceived msg)
        {
            var qs = msg.QS;
            switch (msg.RequestType)
            {
                case MessageRequestTypeEnum.App_Pokladna_StulCreate: return StulVytvorit(r, qs);
                case MessageRequestTypeEnum.App_Pokladna_StulObjednavkaZahajit: return StulOtevrit(r, qs);
                case MessageRequestTypeEnum.App_Pokladna_StulObjednavkaDokoncit: return ObjednavkaDokoncit(r, Json<ObjednavkaRequest>(msg));
                case MessageRequestTypeEnum.App_Pokladna_StulObjednavkaZrusit: return ObjednavkaZrusit(r, qs);
                case MessageRequestTypeEnum.App_Pokladna_StulDetailPoznamkaZmenit: return PoznamkaZmenit(r, qs);
                case MessageRequestTypeEnum.App_Pokladna_StulPresaditRozdelitDokoncit: return PresaditRozdelit(r, Json<JXPresaditRozdelitPlatbaRequest>(msg));
                case MessageRequestTypeEnum.App_Pokladna_StulPlatbaZahajit: return PlatbaZahajit(r, Json<JXPresaditRozdelitPlatbaRequest>(msg));
                case MessageRequestTypeEnum.App_Pokladna_StulPlatbaZrusit: return PlatbaZrusit(r, qs);
                case MessageRequestTypeEnum.App_Pokladna_StulPlatbaDokoncit: return PlatbaDokoncit(r, Json<JXPlatbaRequest>(msg));
                case MessageRequestTypeEnum.App_Pokladna_StulPlatbaKartaPridat: return KartaPridat(r, qs);
                case MessageRequestTypeEnum.App_Pokladna_StulPlatbaKartaZrusit: return KartaZrusit(r, qs);
                case MessageRequestTypeEnum.App_Pokladna_StulPlatbaBodyUplatnit: return BodyUplatnit(r, qs);
                case MessageRequestTypeEnum.App_Pokladna_StulDetailNahledUctenky: return NahledUctenky(qs);
                case MessageRequestTypeEnum.App_Pokladna_UctenkaInfoGet: return UctenkaInfo(qs);
                case MessageRequestTypeEnum.App_Pokladna_UctenkaOpakovanyTisk: return UctenkaTisk(qs);
                case MessageRequestTypeEnum.App_Ext_StulPlatbaStornovatDoklad: return Storno(r, qs);
                case MessageRequestTypeEnum.App_Pokladna_Kupon_Info: return KuponInfo(qs);
                case MessageRequestTypeEnum.App_Pokladna_Kupon_Aktivovat: return KuponAktivovat(qs);
                case MessageRequestTypeEnum.Data_CollectionLoad: return Historie(Json<JXCollectionLoadRequest>(msg));
                case MessageRequestTypeEnum.Data_CollectionSave: return NastaveniUlozit(Json<JXCollectionStore>(msg));
                case MessageRequestTypeEnum.Data_Methods:
                    throw Chyba("Metoda " + Json<JXMethodRequest>(msg).method + " není na serveru k dispozici.");
                case MessageRequestTypeEnum.App_Reports_PrintersGet:
                    return Vysledek(null, Stav.Tiskarny.Select(t => new object[] { t }).ToList());
                case MessageRequestTypeEnum.App_Pokladna_ReportsParamsGet: return Stav.Reporty;
                case MessageRequestTypeEnum.App_Pokladna_ReportsParamsSet:
                    Stav.Reporty = Json<ReportsCollection>(msg);
                    return null;
                default:
                    throw Chyba("Server požadavek " + (int)msg.RequestType + " nezná.");
            }
        }

        #endregion

        #region Pomocné

        static JXDataMultiresultResponse Vysledek(JXSPParamCollection outparams, params List<object[]>[] vysledky)
        {
            return new JXDataMultiresultResponse()
            {
                results = vysledky.Select(v => new JXCollectionBase<object[]>() { items = v }).ToList(),
                outparams = outparams ?? new JXSPParamCollection()
            };
        }

        /// <summary>Desetinné číslo v object[] s desetinnou tečkou, aby jej klient přečetl jako decimal (protocol §0.1)</summary>
        internal static decimal D(decimal d) => Math.Round(d, 2) + 0.00m;
        internal static string Datum(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff");

        Stul StulNajit(int idStul)
        {
            return Stav.Stoly.FirstOrDefault(s => s.IdStul == idStul) ?? throw Chyba("Stůl již neexistuje, obnovte prosím seznam stolů.");
        }

        static void Zamknout(Stul s, Relace r)
        {
            if (s.Zamek != null && s.Zamek != r)
                throw Chyba("Stůl „" + s.Nazev + "“ je otevřen na jiném zařízení (" + s.Zamek.Zarizeni.Nazev + ", " + s.Zamek.Uzivatel.Jmeno + ").");
            s.Zamek = r;
        }

        static void ZamekMuj(Stul s, Relace r)
        {
            if (s.Zamek != r)
                throw Chyba("Stůl „" + s.Nazev + "“ není otevřen na tomto zařízení. Otevřete jej prosím znovu.");
        }

        /// <summary>Uvolní zámek; stůl bez položek zaniká</summary>
        ResultObjednavka Odemknout(Stul s)
        {
            s.Zamek = null;
            s.Platba = null;
            bool seRusi = s.Polozky.Count == 0;
            if (seRusi)
                Stav.Stoly.Remove(s);
            return new ResultObjednavka() { IdStul = s.IdStul, StulSeRusi = seRusi, PlatbaCastkaNezaok = s.Castka, PlatbaCastkaZaok = Zaokrouhlit(s.Castka), Stul = Dc(s, false, seRusi) };
        }

        static decimal Zaokrouhlit(decimal castka) => Math.Round(castka, 0, MidpointRounding.AwayFromZero);

        static StulAktualni Dc(Stul s, bool sPolozkami = false, bool zavren = false)
        {
            return new StulAktualni(s.IdStul, null, s.Nazev, s.Poznamka)
            {
                CasOtevreni = s.Otevreno,
                Castka = s.Castka,
                Objednavka = s.Objednavka,
                JeClosed = zavren,
                ZamekSsnIdent = s.Zamek?.Ident,
                IdProvStul = s.IdProvStul,
                Polozky = sPolozkami ? s.Polozky.Select(p => new StulPolozka()
                {
                    IdKod = p.IdKod, IdPolozka = p.IdPolozka, IdMenu = p.IdMenu, Nazev = p.Nazev, MnozstviPolozka = p.Mnozstvi,
                    CenaMJ = p.CenaMJ, SlevaProc = p.SlevaProc, CenaMJSleva = p.CenaMJSleva, CenaSlevaPolozka = p.Cena
                }).ToList() : null
            };
        }

        static string Poznamka(string poznamka)
        {
            poznamka = poznamka?.Trim();
            if (string.IsNullOrEmpty(poznamka))
                return null;
            if (poznamka.IndexOfAny(new[] { '\\', '/', '"', '\r', '\n', '\t' }) >= 0)
                throw Chyba("Poznámka obsahuje nepovolené znaky.");
            return poznamka;
        }

        /// <summary>Rozložení kódů a denní menu jen tehdy, má-li klient starší (nebo žádné)</summary>
        ResultStolyExtList StulVysledek(Stul s, MessageReceivedQS qs)
        {
            return new ResultStolyExtList()
            {
                Stoly = new List<StulAktualni>() { Dc(s, true) },
                KodyRozlozeni = qs.ValueInt("kodybatchid", -1) < Stav.Kody.KodyBatchId ? Stav.Kody : null,
                MenuDenPolozky = qs.ValueInt("menuid") != Stav.Menu.IdMenu || qs.ValueInt("menubatchid", -1) < Stav.Menu.IdMenuBatch ? Stav.Menu : null
            };
        }

        #endregion

        #region Stoly a objednávky

        /// <summary>521: nový stůl, zamčený pro tuto relaci</summary>
        object StulVytvorit(Relace r, MessageReceivedQS qs)
        {
            int? idProvStul = qs.ValueNInt("idprovstul");
            var provStul = Stav.Casti.SelectMany(c => c.Stoly).FirstOrDefault(p => p.PSId == idProvStul);
            if (idProvStul != null && provStul == null)
                throw Chyba("Stůl provozovny neexistuje.");
            string nazev = qs.ValueString("kodstolu")?.Trim();
            var s = new Stul()
            {
                IdStul = dalsiIdStul++,
                Nazev = string.IsNullOrEmpty(nazev) ? provStul?.Nazev ?? "[Nezadáno]" : nazev,
                Poznamka = Poznamka(qs.ValueString("poznamka")),
                IdProvStul = idProvStul,
                Otevreno = DateTime.Now,
                Zamek = r
            };
            Stav.Stoly.Add(s);
            pushe.Add((MessageRequestTypeEnum.App_Pokladna_StulObjednavkaZahajit, Dc(s)));
            return StulVysledek(s, qs);
        }

        /// <summary>522: otevření stolu k objednávce; zámek jiné relace ho odmítne</summary>
        object StulOtevrit(Relace r, MessageReceivedQS qs)
        {
            var s = StulNajit(qs.ValueInt("idstul"));
            Zamknout(s, r);
            s.Platba = null;
            pushe.Add((MessageRequestTypeEnum.App_Pokladna_StulObjednavkaZahajit, Dc(s)));
            return StulVysledek(s, qs);
        }

        /// <summary>
        /// 524: položky a pohyby objednávky. Řádky se slučují podle IdPolozka klienta, d je změna
        /// množství (i záporná), zastaralé počítadlo objednávky (o) se odmítne.
        /// </summary>
        object ObjednavkaDokoncit(Relace r, ObjednavkaRequest req)
        {
            var s = StulNajit(req.IdStul);
            ZamekMuj(s, r);
            if (req.Objednavka != s.Objednavka)
                throw Chyba("Stůl „" + s.Nazev + "“ byl mezitím změněn na jiném zařízení. Otevřete jej prosím znovu.");

            var zmeny = new List<(Polozka polozka, bool nova, ObjednavkaPolozka op)>();
            foreach (var op in req.Polozky ?? new List<ObjednavkaPolozka>())
            {
                var pol = s.Polozky.FirstOrDefault(p => p.IdPolozka == op.IdPolozka);
                bool nova = pol == null;
                if (nova)
                    pol = NovaPolozka(op);
                else if (pol.IdKod != op.IdKod)
                    throw Chyba("Položka " + op.Nazev + " neodpovídá položce stolu. Otevřete stůl prosím znovu.");
                if (op.SlevaProc < 0 || op.SlevaProc > 100)
                    throw Chyba("Sleva položky " + pol.Nazev + " musí být mezi 0 a 100 %.");
                if (pol.Mnozstvi + op.MnozstviObj < 0)
                    throw Chyba("Množství položky " + pol.Nazev + " nemůže být záporné.");
                zmeny.Add((pol, nova, op));
            }

            var bony = new List<(Polozka, Pohyb)>();
            foreach (var (pol, nova, op) in zmeny)
            {
                if (nova)
                    s.Polozky.Add(pol);
                pol.SlevaProc = op.SlevaProc;
                pol.Mnozstvi += op.MnozstviObj;
                foreach (var m in op.Pohyby ?? new List<ObjednavkaPohyb>())
                {
                    var poh = new Pohyb() { Seq = m.Seq, Mnozstvi = m.Mnozstvi, Poznamka = m.Poznamka, Separator = m.Separator != 0 };
                    pol.Pohyby.Add(poh);
                    bony.Add((pol, poh));
                }
            }
            s.Polozky.RemoveAll(p => p.Mnozstvi == 0);
            s.Objednavka++;
            var tisk = Tisk.Bony(this, s, r, req.Poznamka, bony);

            ResultObjednavka res;
            if (req.Platba == 1 && s.Polozky.Count > 0)
            {
                s.Platba = new Platba();
                var k = Spocitat(s, s.Platba, 0, null, ResultPlatbaKuponOp.KuponOpTypeEnum.Unknown, out _);
                res = new ResultObjednavka() { IdStul = s.IdStul, PlatbaCastkaNezaok = k.PlatbaCastkaNezaok, PlatbaCastkaZaok = k.PlatbaCastkaZaok, Stul = Dc(s) };
            }
            else
                res = Odemknout(s);
            pushe.Add((MessageRequestTypeEnum.App_Pokladna_StulObjednavkaDokoncit, res));
            return new ResultObjednavka() { IdStul = res.IdStul, StulSeRusi = res.StulSeRusi, PlatbaCastkaNezaok = res.PlatbaCastkaNezaok, PlatbaCastkaZaok = res.PlatbaCastkaZaok, Stul = res.Stul, Bony = tisk };
        }

        /// <summary>Nový řádek: cena a název z kódu, u kódu denního menu (Typ 3) z menu</summary>
        Polozka NovaPolozka(ObjednavkaPolozka op)
        {
            var kod = Stav.Kody.Skupiny.SelectMany(g => g.Podskupiny).SelectMany(p => p.Kody).FirstOrDefault(k => k.IdKod == op.IdKod)
                ?? throw Chyba("Kód " + op.Nazev + " na serveru neexistuje.");
            if (kod.Zakazat)
                throw Chyba("Kód " + kod.Nazev + " není aktivní.");
            var pol = new Polozka() { IdPolozka = op.IdPolozka, IdKod = kod.IdKod, Nazev = kod.Nazev, CenaMJ = kod.CenaMJ };
            if (kod.Typ == 3)
            {
                var mp = Stav.Menu.Polozky.FirstOrDefault(m => m.IdKod == kod.IdKod);
                if (mp == null || op.IdMenu != Stav.Menu.IdMenu)
                    throw Chyba("Kód " + kod.Nazev + " není v dnešním menu.");
                pol.IdMenu = Stav.Menu.IdMenu;
                pol.Nazev = mp.Nazev;
                pol.CenaMJ = mp.Cena;
            }
            return pol;
        }

        /// <summary>525: zahodí neodeslanou objednávku a uvolní zámek</summary>
        object ObjednavkaZrusit(Relace r, MessageReceivedQS qs)
        {
            var s = StulNajit(qs.ValueInt("idstul"));
            if (s.Zamek != null)
                ZamekMuj(s, r);
            var res = Odemknout(s);
            pushe.Add((MessageRequestTypeEnum.App_Pokladna_StulObjednavkaZrusit, res));
            return res;
        }

        /// <summary>544: poznámka stolu (bez pozn = smazat)</summary>
        object PoznamkaZmenit(Relace r, MessageReceivedQS qs)
        {
            var s = StulNajit(qs.ValueInt("idstul"));
            if (s.Zamek != null)
                ZamekMuj(s, r);
            s.Poznamka = Poznamka(qs.ValueString("pozn"));
            pushe.Add((MessageRequestTypeEnum.App_Pokladna_StulDetailPoznamkaZmenit, Dc(s)));
            return Dc(s);
        }

        /// <summary>
        /// 537: přesazení celého stolu (Polozky null) nebo rozdělení (množství po položkách) na
        /// otevřený stůl (IdNaStul) nebo na nový; stůl bez položek zaniká (sc).
        /// </summary>
        object PresaditRozdelit(Relace r, JXPresaditRozdelitPlatbaRequest req)
        {
            if (req.OpType != StulAktualniOpTypeEnum.PresaditZ && req.OpType != StulAktualniOpTypeEnum.RozdelitZ)
                throw Chyba("Neplatná operace přesazení.");
            var z = StulNajit(req.IdZeStolu);
            ZamekMuj(z, r);
            Stul na;
            if (req.IdNaStul != null)
            {
                na = StulNajit(req.IdNaStul.Value);
                if (na == z)
                    throw Chyba("Zdrojový a cílový stůl jsou stejné.");
                if (na.Zamek != null && na.Zamek != r)
                    throw Chyba("Stůl „" + na.Nazev + "“ je otevřen na jiném zařízení (" + na.Zamek.Zarizeni.Nazev + ").");
            }
            else
            {
                var provStul = Stav.Casti.SelectMany(c => c.Stoly).FirstOrDefault(p => p.PSId == req.ProvIdNaStul);
                string nazev = req.KodStolu?.Trim();
                na = new Stul()
                {
                    Nazev = string.IsNullOrEmpty(nazev) ? provStul?.Nazev ?? "[Nezadáno]" : nazev,
                    Poznamka = Poznamka(req.Poznamka),
                    IdProvStul = provStul?.PSId,
                    Otevreno = DateTime.Now
                };
            }

            var presun = req.Polozky == null
                ? z.Polozky.Select(p => (p, p.Mnozstvi)).ToList()
                : PolozkyVybrat(z, req.Polozky.Select(p => (p.idpolozka, p.mnozstvi)));
            if (presun.Count == 0)
                throw Chyba("Nejsou vybrány žádné položky k přesunu.");

            foreach (var (pol, mnozstvi) in presun)
            {
                pol.Mnozstvi -= mnozstvi;
                var cil = na.Polozky.FirstOrDefault(p => p.IdKod == pol.IdKod && p.IdMenu == pol.IdMenu && p.CenaMJ == pol.CenaMJ && p.SlevaProc == pol.SlevaProc);
                if (cil == null)
                {
                    cil = new Polozka()
                    {
                        IdPolozka = na.Polozky.Select(p => p.IdPolozka + 1).DefaultIfEmpty().Max(),
                        IdKod = pol.IdKod, IdMenu = pol.IdMenu, Nazev = pol.Nazev, CenaMJ = pol.CenaMJ, SlevaProc = pol.SlevaProc
                    };
                    na.Polozky.Add(cil);
                }
                cil.Mnozstvi += mnozstvi;
            }
            z.Polozky.RemoveAll(p => p.Mnozstvi == 0);
            z.Objednavka++;
            na.Objednavka++;
            if (req.IdNaStul == null)
            {
                na.IdStul = dalsiIdStul++;
                Stav.Stoly.Add(na);
            }
            var zdroj = Odemknout(z);
            var res = new ResultStolyExtList() { Stoly = new List<StulAktualni>() { zdroj.Stul, Dc(na) } };
            pushe.Add((MessageRequestTypeEnum.App_Pokladna_StulPresaditRozdelitDokoncit, res));
            return res;
        }

        /// <summary>Vybrané množství položek stolu; každé v mezích 0 &lt; m ≤ množství na stole</summary>
        static List<(Polozka, decimal)> PolozkyVybrat(Stul s, IEnumerable<(int idPolozka, decimal mnozstvi)> vyber)
        {
            var vysledek = new List<(Polozka, decimal)>();
            foreach (var g in vyber.GroupBy(v => v.idPolozka))
            {
                var pol = s.Polozky.FirstOrDefault(p => p.IdPolozka == g.Key) ?? throw Chyba("Položka již na stole není. Otevřete stůl prosím znovu.");
                decimal m = g.Sum(v => v.mnozstvi);
                if (m <= 0 || m > pol.Mnozstvi)
                    throw Chyba("Množství položky " + pol.Nazev + " musí být větší než 0 a nejvýše " + pol.Mnozstvi + ".");
                vysledek.Add((pol, m));
            }
            return vysledek;
        }

        #endregion
    }
}
