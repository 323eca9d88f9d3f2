/*
 * Drives the client's login and connection lifecycle. Credentials go through an HTTP session-init
 * exchange, and once the server authorizes the session, the returned service URI is used to open a
 * WebSocket through WSClient. Every state change of that socket comes back into
 * ClientStates_StateChanged, which either schedules a socket reconnect, repeats the HTTP login
 * after a severe disconnect, or passes the state to NetworkStateChanged and OnLoginComplete, which
 * navigate to the tables overview. The last profile, login type, user and password bytes are kept
 * so that retries can repeat the login without the caller. A shared CancellationTokenSource lets
 * CancelCurrentAction stop pending requests and delays, and setBusy drives the busy indicator of
 * whatever page is current.
 */
using MelriVan.Helpers;
using MelriVan.Models.Core;
using MelriVan.Models.Network;
using MelriVan.Models.Network.Contracts;
using static MelriVan.Models.Network.Contracts.JXGSysConnection;
using MelriVan.Models.Network.Messages;
using MelriVan.Pages.Login;
using MelriVan.Reports;
using MelriVan.Services.Interface;
using MelriVan.ViewModels;
using MelriVan.Views;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MelriVan.Services
{
    /// <summary>
    /// The constructor stores itself in the static This property, so static access always reaches
    /// the most recently constructed instance.
    /// </summary>
    public abstract class ClientCoreBase
    {
        public ConnectState ClientState;
        /// <summary>
        /// Set the first time the socket falls from a connected state back to Connecting, so the
        /// outage toast is shown once. Being private and never cleared in this class, it stays true
        /// for the rest of the instance's life.
        /// </summary>
        bool m_NetworkConnectionBrokenPending = false;
        /// <summary>
        /// Set by CancelCurrentAction and cleared at the start of every parameterless
        /// NetworkConnect. It is read after the time-constraint wait to decide between giving up
        /// and retrying.
        /// </summary>
        bool cancelConnecting = false;

        /// <summary>
        /// These four fields are filled by NetworkConnect(profileName, ...) and read by the
        /// parameterless NetworkConnect. This lets retries started from the state handler log in
        /// again with the same profile and credentials.
        /// </summary>
        ClientConfigItemURL lastSelProfile;
        LoginTypeEnum lastLoginType;
        string lastUser;
        byte[] lastPwdBytes;

        /// <summary>
        /// A cancelled source stays cancelled, so NetworkConnect creates a new one before each
        /// login and again right after it observes a cancellation. Without that, every later
        /// request and delay would fail immediately.
        /// </summary>
        public CancellationTokenSource CancellationToken;

        public static StartupInfo StartupInfo { get; }

        internal ICryptoKey CryptoKey { get; }

        public JXConnectResponse JXConnection { get; set; }

        /// <summary>
        /// Assigned in the constructor before InitializeConnection runs, so code that reaches the
        /// core through This sees the instance being built.
        /// </summary>
        public static ClientCoreBase This { get; private set; }

        public WSClient NetworkClient { get; private set; }

        public ConnectState ConnectState { get; private set; }

        public JXServerInfoResponse ServerInfo { get; set; }

        public List<JXProvozovnaInfo> Provozovny { get; set; }

        internal CoreRuntimeProps Props { get; private set; }

        INavigation _navigationService { get; set; }
        IToast _toastService { get; set; }

        public CisnikAppSessionInfo CisnikAppSessionInfo { get; private set; }

        IProfileService _profileService { get; set; }

        public ClientConfigs ClientConfigs { get; set; }

        public event EventHandler<ConnectStateEnum> ClientStateChanged;
        public event EventHandler<string> LoginMessageChanged;
        public event EventHandler<MessageReceived> PushMessageReceived;
        public event EventHandler<ResultObjednavkaEvent> ObjednavkaDokoncenaEvent;

        public bool NetworkConnectionBrokenPending
        {
            get
            {
                return m_NetworkConnectionBrokenPending;
            }
        }

        public JXConnectResponse NetworkServerOnLineInfo { get; private set; }
        public DateTime? LastTryConnect { get; private set; }
        /// <summary>
        /// These counters choose the retry delays. HTTP login retries wait 300 ms for the first
        /// three attempts and 5000 ms after that. Socket reconnects wait 300 ms and then 3000 ms.
        /// Both are reset by a new credential login; the reconnect counter is also reset on
        /// ConnectedAuthorized.
        /// </summary>
        int tryConnectNumber = 0;
        int tryReconnectNumber = 0;
        /// <summary>
        /// Ensures ProvozovnaCastiStoly is created only on the first authorized connection and kept
        /// across later reconnects.
        /// </summary>
        bool firstLoad = true;

        /// <summary>
        /// Cached so that every new session pushes the same TablesOverview page instance instead of
        /// building a new one.
        /// </summary>
        TablesOverview tablesOverview = null;

        public ClientCoreBase()
        {
            _profileService = DependencyService.Resolve<IProfileService>();
            _toastService = DependencyService.Resolve<IToast>();

            // The key and IV arrays are 24 and 8 bytes long, matching the three-key Triple DES key
            // size and its block size.
            CryptoKey = CryptoKeyTDES.CreateKey(new byte[]
            {
                0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c, 0x0d, 0x0e, 0x0f, 0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18
            },
            new byte[]
            {
                0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08
            });

            This = this;
            firstLoad = true;
            ClientConfigs = new ClientConfigs();

            // ReportEngine and the runtime props are created before the network client, so state
            // handlers that fire after InitializeConnection find Props already present.
            ReportEngine.Create();
            Props = new CoreRuntimeProps();
            Props.FirstViewLoginPage = true;

            CancellationToken = new CancellationTokenSource();
            CancellationToken.Token.ThrowIfCancellationRequested();
                        
            // Creates the WebSocket client and wires its events. No connection is made until a
            // login reaches NetworkClient.Connect.
            InitializeConnection();
        }

        public void InitializeConnection()
        {
            // Each call replaces NetworkClient with a fresh instance identified by a new Guid and
            // subscribes this core's handlers to it.
            NetworkClient = new WSClient(Guid.NewGuid(), false, 65535, "POKLADNA", 5, new byte[] { 255 }, 5, 600);

            // Socket state changes feed ClientStates_StateChanged, and pushed messages are
            // forwarded to subscribers through PushReceived.
            NetworkClient.ConnectState.StateChanged += ClientStates_StateChanged;                           
            NetworkClient.ReceivedForLocal += PushReceived;
        }

        /// <summary>
        /// Cancels this core's token and the client's own token, then broadcasts
        /// CancelReconnectingMessage through MessagingCenter. The token source is not replaced
        /// here; NetworkConnect does that when it next starts or when it notices the cancellation.
        /// </summary>
        public void CancelCurrentAction()
        {
            cancelConnecting = true;
            CancellationToken.Cancel();

            if(NetworkClient != null)
            {
                NetworkClient.CancelCT();
            }

            MessagingCenter.Send<CancelReconnectingMessage>(new CancelReconnectingMessage(), "CancelReconnectingMessage");
        }

        /// <summary>
        /// Selects the HTTP path appended to the profile endpoint in NetworkConnect. For example, a
        /// cloud profile yields "gate/auth" and any other profile yields "pokladna".
        /// </summary>
        public string NetworkURLSuffix(ClientConfigItemURL selProfile)
        {
            string url = "";

            if (selProfile.IsCloud)
            {
                url += "gate/auth";
            }
            else
            {
                url += "pokladna";
            }

            return url;
        }
               
        /// <summary>
        /// If a last-used profile id was saved, makes it the selected profile and formats its WS
        /// endpoint, but the formatted string is not kept. The method returns true on every path
        /// that does not throw.
        /// </summary>
        internal async Task<bool> LoginWithSavedLogin(INavigation navigationService)
        {
            _navigationService = navigationService;

            // check saved login
            if (AppPropRuntime.AppConfig.LastLoginProfileId.HasValue)
            {
                var profile = await _profileService.SetSelectedProfile(AppPropRuntime.AppConfig.LastLoginProfileId.Value);

                ProfileService.FormatEndpoint(NetworkProtocolTypeEnum.WS, profile, null);
            }

            return true;
        }

        /// <summary>
        /// Keeps the navigation service for OnLoginComplete and runs the full credential login. It
        /// returns true whatever the outcome; success or failure is reported through connection
        /// state changes.
        /// </summary>
        internal async Task<bool> Login(string profileName, LoginTypeEnum loginType, string user, string pwd, INavigation navigationService)
        {
            _navigationService = navigationService;

            await NetworkConnect(profileName, loginType, user, pwd);

            return true;
        }

        /// <summary>
        /// Runs one session-init step. With a null ssnInitResp it starts a new session by POST;
        /// otherwise it queries the existing session by auth token. It returns null only when
        /// cancellation is seen after a request. Any exception, including the TaskCanceledException
        /// a cancelled request throws, becomes an AppException on the returned object. NewSession
        /// ends up true only when the POST branch completed without throwing.
        /// </summary>
        private async Task<JXSessionInitResponse> HttpSessionInit(HttpClient client, JXSessionInitResponse ssnInitResp, LoginTypeEnum loginType, string user, byte[] pwdBytes)         
        {
            bool bNewSession = false;

            HttpResponseMessage resp = null;

            try
            {
                if (ssnInitResp == null)   //first step - new session                    
                {                    
                    Guid sessionId = Guid.NewGuid();
                    // The new session id is stored in Props before the request is built, so
                    // app_ssn_uid in the request matches the session the app will use afterwards.
                    Props.SessionId = sessionId;
                                        
                    // The password travels as Base64 of the bytes derived in NetworkConnect, and
                    // the environment flag follows the IsTest setting of the selected profile.
                    JXSessionInitRequest req = new JXSessionInitRequest()
                    {
                        auth_type = (int)loginType,
                        auth_id = user,
                        auth_pwd = Convert.ToBase64String(pwdBytes),

                        app_product_uid = StartupInfo.AppProdIdGuid.ToString(),
                        app_version = StartupInfo.AppVersion.ToString(),
                        app_env_ltd = lastSelProfile.IsTest ? ProstrediLTDEnum.TEST : ProstrediLTDEnum.LIVE,
                        app_ci_uid = AppPropRuntime.CCId.ToString(),         //Client instance uid

                        app_ssn_uid = Props.SessionId.ToString(),   // Identifikuje prave prihlasenou session
                        device_uid = AppPropRuntime.AppConfig.Wsid,
                        device_name_machine = StartupInfo.MachineName,
                        device_os_name = StartupInfo.OSName
                    };

                    resp = await client.PostAsync(
                        "sessioninit",
                        new StringContent(JSONHelper.NetSerialize(req)), CancellationToken.Token);

                    // NetworkConnect checks the same token right after this call, so returning
                    // null on cancellation does not reach the code that reads the response.
                    if (CancellationToken.IsCancellationRequested )
                    {                        
                        return null;
                    }

                    bNewSession = true;

                    // Resetting the logo batch id lets LoadLogoIfNeeded reload the logo for the
                    // new session whenever the server reports a batch id other than 0.
                    ClientCoreBase.This.Props.ProvLogoBatchId = 0;
                }
                else       //second step auth ok?
                {
                    resp = await client.GetAsync("sessioninit?auth_token=" + ssnInitResp.auth_token, CancellationToken.Token);

                    if (CancellationToken.IsCancellationRequested)
                    {
                        return null;
                    }

                    // An empty, non-null token marks the login as invalid and keeps any error
                    // already present. Otherwise another token query is sent, and its response is
                    // the one parsed below.
                    if (ssnInitResp.auth_token != null && ssnInitResp.auth_token == "")
                    {
                        if (ssnInitResp.AppException == null)
                        {
                            ssnInitResp.AppException = new AppException("Přihlášení je neplatné");
                        }
                    }
                    else
                    {
                        resp = await client.GetAsync("sessioninit?auth_token=" + ssnInitResp.auth_token, CancellationToken.Token);
                    }
                }

                if (resp != null)
                {
                    ssnInitResp = await HttpSessionInitResponse(resp, ssnInitResp);
                }

            }
            catch (Exception ex)
            {
                // Because cancellation also lands here, a cancelled POST returns an object
                // carrying an AppException rather than null. NetworkConnect still recognizes it
                // through IsCancellationRequested.
                bNewSession = false;
                if (ssnInitResp == null) 
                {
                    ssnInitResp = new JXSessionInitResponse();
                    ssnInitResp.AppException = new AppException("Nastala chyba při přihlášení.", ex);
                }
                else
                {
                    ssnInitResp.AppException = new AppException("Nastala chyba při přihlášení.", ex);
                }
            }            

            ssnInitResp.NewSession = bNewSession;
            return ssnInitResp;
        }

        /// <summary>
        /// Turns an HTTP response into a session-init result. Error statuses are mapped to
        /// exceptions without reading the body. A successful body replaces the whole object with
        /// the deserialized one, so values from the passed-in object survive only if the server
        /// sends them again.
        /// </summary>
        private async Task<JXSessionInitResponse> HttpSessionInitResponse(HttpResponseMessage resp, JXSessionInitResponse ssnInitResp)
        {            
            try
            {
                if (ssnInitResp == null)
                {
                    ssnInitResp = new JXSessionInitResponse();
                }

                // Any status of 300 or higher is treated as a refusal; for example, 401 takes this
                // branch and 200 does not.
                if (resp.StatusCode >= System.Net.HttpStatusCode.MultipleChoices)
                {
                    // This particular reason phrase gets event id 32, which NetworkConnect handles
                    // as expired token without retrying. Any other phrase becomes an ApiException
                    // with code 999 that includes the phrase text.
                    if (resp.ReasonPhrase == "0xF32")
                    {
                        ssnInitResp.AppException = new AppException("Vypršela platnost tokenu", 32);
                    }
                    else
                    {
                        string sPhrase = " (Důvod: " + resp.ReasonPhrase + ")";
                        if (sPhrase == null) sPhrase = "";
                        ssnInitResp.ApiException = new AppException("Server odmítnul přihlášení." + sPhrase, 999);
                    }
                    return ssnInitResp;
                }
                
                var result = await (resp.Content.ReadAsStringAsync());

                ssnInitResp = (JXSessionInitResponse)JSONHelper.NetDeserialize(result, typeof(JXSessionInitResponse), 0);
            }
            catch (Exception ex)
            {
                ssnInitResp.AppException = new AppException("Nastala chyba při přihlášení.", ex);
            }

            return ssnInitResp;
        }

        /// <summary>
        /// Entry point for a credential login. It persists the chosen profile and user name to the
        /// app config, resets the table batch id and both retry counters, and derives the password
        /// bytes. If deriving the bytes fails, the state is set to Disconnected and no request is
        /// sent.
        /// </summary>
        public async Task NetworkConnect(string profileName, LoginTypeEnum loginType, string user, string pwd)
        {
            AppException aEx = null;
                                                
            var profile = await DependencyService.Resolve<IProfileService>().SetSelectedProfile(profileName);
            AppPropRuntime.AppConfig.LastUserName = user;

            AppPropRuntime.AppConfig.LastLoginProfileId = profile.Id;
            AppPropRuntime.AppConfig.LastLoginProfileName = profile.Name;
            
            ObjectHelper.SaveAppConfig();

            Props.ProvStolyBatchId = -1;
            tryConnectNumber = 0;
            tryReconnectNumber = 0;

            // Errors are returned through aEx rather than thrown, so the check below is the only
            // guard before the credentials are stored.
            byte[] pwdBytes = Common.SecurityUserClientBase.GetPwdBytesFromLoginInfo(this, loginType, user, pwd, ref aEx);

            if (aEx != null)
            {
                NetworkClient.ConnectState.ChangeState(ConnectStateEnum.Disconnected, null, aEx);
                return;
            }

            //save for continious connect loop
            lastSelProfile = profile;
            lastLoginType = loginType;
            lastUser = user;
            lastPwdBytes = pwdBytes;

            try
            {
                // A fresh token source is needed here because an earlier CancelCurrentAction may
                // have left the old one cancelled.
                CancellationToken = new CancellationTokenSource();
                CancellationToken.Token.ThrowIfCancellationRequested();

                // Cancellation of the delays inside the parameterless overload surfaces here as
                // TaskCanceledException. In that case only the busy indicator is cleared.
                await NetworkConnect();
            }
            catch (TaskCanceledException)
            {
                setBusy(false, null, false);
            }
        }

        /// <summary>
        /// Performs one login attempt using the stored last* fields, so the credential overload
        /// must have run first. On authorization it opens the WebSocket. Transient failures end by
        /// setting Disconnecting, which ClientStates_StateChanged may answer by calling this method
        /// again, forming the retry loop.
        /// </summary>
        public async Task NetworkConnect()
        {
            JXSessionInitResponse ssnInitResp = null;
            AppException aEx = null;
            Uri wsUri;            

            string url = ProfileService.FormatEndpoint(NetworkProtocolTypeEnum.HTTP, lastSelProfile, NetworkURLSuffix(lastSelProfile));
            cancelConnecting = false;

            LastTryConnect = DateTime.Now;
            NetworkClient.ConnectStateChange(ConnectStateEnum.Connecting, "Přihlášení k serveru...", aEx);

            using HttpClient client = new HttpClient() { BaseAddress = new Uri(url) };
            // The HttpClient is created for each attempt, disposed when the method returns, and
            // sends the client-instance id as its user-agent.
            client.DefaultRequestHeaders.Add("user-agent", StartupInfo.CCId.ToString());

            //Autorizace

            setBusy(true, "Přihlašování k serveru...", true);

            // Passed a null response, so every attempt here starts a new session through the POST
            // step.
            ssnInitResp = await HttpSessionInit( client, ssnInitResp, lastLoginType, lastUser, lastPwdBytes);

            // After a cancellation the busy overlay is cleared and the token source replaced, so
            // the next login is not cancelled immediately.
            if (CancellationToken.IsCancellationRequested)
            {
                setBusy(false, null, false);

                CancellationToken = new CancellationTokenSource();
                CancellationToken.Token.ThrowIfCancellationRequested();
                return;
            }

            if (ssnInitResp != null && ssnInitResp.AppException == null)
            {
                setBusy(false, null, false);
            }
            else if (ssnInitResp.AppException.IdEvent == 32)
            {
                ssnInitResp.auth_token = null;
                NetworkClient.ConnectStateChange(ConnectStateEnum.Disconnected, "Vypršela platnost tokenu", new AppException("Vypršela platnost tokenu"));
                return;
            }
            else
            {
                setBusy(true, "Výpadek spojení. Pokoušíme se připojit...", true);

                // With tryConnectNumber at 0, 1 or 2 the wait is 300 ms; from the fourth failure
                // on it is 5000 ms. The wait uses the token, so cancelling it throws to the
                // caller.
                if (tryConnectNumber < 3)
                {
                    await Task.Delay(300, CancellationToken.Token);
                }
                else
                {
                    await Task.Delay(5000, CancellationToken.Token);
                }
                tryConnectNumber++;
                // Whether the state handler retries depends on this exception's Severity reaching
                // SevereError, so the values passed here decide whether the loop continues.
                NetworkClient.ConnectStateChange(ConnectStateEnum.Disconnecting, "Výpadek spojení. Pokoušíme se připojit...", new AppException("Výpadek spojení. Pokoušíme se připojit...", 17, 17, 17, null));
                return;
            }

            if (ssnInitResp != null )
            {
                switch (ssnInitResp.auth_state)
                {
                    // A fresh waiter config is built for each authorization. The table colours
                    // come from the server's packed ARGB values when the waiter info is present,
                    // and otherwise fall back to fixed defaults.
                    case AuthStateEnum.Authorized:
                        {
                            ClientConfigs.MelriVan = new ClientConfigs.ClientConfigCisnik();
                            // Copied so that OnLoginComplete navigates only after a login that
                            // created a new session.
                            ClientConfigs.MelriVan.NewSession = ssnInitResp.NewSession;
                            if (ssnInitResp.cisnik != null)
                            {
                                ClientConfigs.MelriVan.StulBarvaObsazeny = System.Drawing.Color.FromArgb(ssnInitResp.cisnik.StulBarvaObsazeny);
                            }
                            else
                            {
                                ClientConfigs.MelriVan.StulBarvaObsazeny = Xamarin.Forms.Color.IndianRed;
                            }
                            
                            if (ssnInitResp.cisnik != null)
                            {
                                ClientConfigs.MelriVan.StulBarvaZamceny = System.Drawing.Color.FromArgb(ssnInitResp.cisnik.StulBarvaUzamceny);
                            }
                            else
                            {
                                ClientConfigs.MelriVan.StulBarvaZamceny = Xamarin.Forms.Color.Red;
                            }

                            ServerInfo = ssnInitResp.server_info;
                            Provozovny = ssnInitResp.provozovny;

                            // Errors are returned through aEx. On failure an alert is shown and
                            // the method returns before Props.AuthToken is set or the socket is
                            // opened.
                            CisnikAppSessionInfo = CisnikAppSessionInfo.Create(ssnInitResp.cisnik, Provozovny, ref aEx);
                            
                            if (aEx != null)
                            {
                                await _toastService.ShowAlert(aEx.GetAllMessages());
                                return;
                            }                                                                                    

                            break;
                        }

                    default:
                        {
                            string str = "";
                            // A time-constrained refusal that carries a message is shown for 2
                            // seconds. After that, the attempt is either abandoned if
                            // CancelCurrentAction ran, or retried through the Disconnecting state.
                            if (ssnInitResp.auth_state == AuthStateEnum.TimeConstrain && ssnInitResp.auth_message != null) 
                            {                                
                                str = ssnInitResp.auth_message;

                                setBusy(true, str, true);
                                await Task.Delay(2000, CancellationToken.Token);

                                if (cancelConnecting)
                                {
                                    setBusy(false, null, false);
                                }
                                else
                                {
                                    NetworkClient.ConnectStateChange(ConnectStateEnum.Disconnecting, null, new AppException(str, 17, 17, 17, null));
                                }
                                                                
                                return;
                            }
                            else
                            {
                                // The message is chosen by priority: ApiException, then
                                // AppException, then auth_message, and finally a generic text.
                                if (ssnInitResp.ApiException != null)
                                {
                                    str = ssnInitResp.ApiException.GetAllMessages();
                                }
                                else
                                if (ssnInitResp.AppException != null)
                                {
                                    str = ssnInitResp.AppException.GetAllMessages();
                                }
                                else
                                {
                                    if (ssnInitResp.auth_message != null)
                                        str = ssnInitResp.auth_message;
                                    else
                                        str = "Unknown error";
                                }

                                await _toastService.ShowAlert(str);

                                LoginMessageChanged?.Invoke(this, str);
                                // Setting Connecting rather than Disconnecting means the state
                                // handler does not retry. Control returns to the root page so the
                                // user can log in again.
                                NetworkClient.ConnectStateChange(ConnectStateEnum.Connecting, ssnInitResp.auth_message, ssnInitResp.AppException);
                                backToLoginPage();

                                return;
                            }                            
                        }
                }
            }

            if (ssnInitResp != null)
            {         
                // The token is stored before connecting, and the socket URI is built from the same
                // profile with the service path returned by the server.
                Props.AuthToken = ssnInitResp.auth_token;

                wsUri = new Uri(ProfileService.FormatEndpoint(NetworkProtocolTypeEnum.WS, lastSelProfile, ssnInitResp.uri_service));
                NetworkClient.Connect(wsUri, false);                                                              
            }
        }        

        public void MessageReceived(object sender, DataContractBase message)
        {
        }

        /// <summary>
        /// Empty hook that derived classes can override.
        /// </summary>
        protected internal virtual void OnConnectUnsuccesfull(AppException aEx)
        {

        }

        /// <summary>
        /// Resets the login page's busy state and clears its PIN and password fields. It navigates
        /// only when NewSession is set. Socket reconnects do not run NetworkConnect, so NewSession
        /// stays false and the user remains on the current page.
        /// </summary>
        protected internal virtual void OnLoginComplete ()
        {           
            if ( _navigationService != null)
            {            
                var page = ((NavigationPage)Xamarin.Forms.Application.Current.MainPage).CurrentPage;

                if (page is LoginPage)
                {
                    LoginViewModel vm = ((LoginPage)page).viewModel;
                    vm.IsBusy = false;
                    vm.BusyText = null;
                    vm.CancelTaskVisible = false;
                    vm.UserPin = null;
                    vm.UserPassword = null;
                }

                if (ClientConfigs.MelriVan.NewSession)
                {
                    // Cleared before navigating so that any later ConnectedAuthorized state in the
                    // same session does not push the overview again.
                    ClientConfigs.MelriVan.NewSession = false;

                    _navigationService.PopToRootAsync();
                    if (tablesOverview is null)
                    {
                        tablesOverview = new TablesOverview();
                    }

                    _navigationService.PushAsync(tablesOverview);                    
                }
            }
        }

        /// <summary>
        /// Reloads the logo and thumbnail only when the server's batch id differs from the stored
        /// one. For example, stored 0 and received 5 triggers a load, and receiving 5 again does
        /// nothing. The id is stored before decoding, so an image that fails to decode is not
        /// retried for the same batch.
        /// </summary>
        public void LoadLogoIfNeeded(ProvozovnaLogoModel provLogo, ref AppException aEx)
        {
            SKImage skImage = null;

            if (ClientCoreBase.This.Props.ProvLogoBatchId != provLogo.LogoBatchId)
            {
                ClientCoreBase.This.Props.ProvLogoBatchId = provLogo.LogoBatchId;

                if (provLogo.LogoB64 != null)
                {
                    // LogoReadFromArray signals failure with a non-null return. The image is then
                    // set to null and the error is shown. FromBase64String throws on malformed
                    // input, which propagates to the caller.
                    if (LogoHelper.LogoReadFromArray(System.Convert.FromBase64String(provLogo.LogoB64), ref skImage, ref aEx) != null)
                    {
                        ClientCoreBase.This.CisnikAppSessionInfo.Provozovna.LogoImage = null;
                        _toastService.ShowAlert(aEx.GetAllMessages());                        
                    }
                    else
                    {
                        ClientCoreBase.This.CisnikAppSessionInfo.Provozovna.LogoImage = skImage;
                    }
                }

                if (provLogo.LogoThumbB64 != null)
                {
                    // The same skImage variable is reused for the thumbnail, and it receives
                    // whatever the reader writes for this second array.
                    if (LogoHelper.LogoReadFromArray(System.Convert.FromBase64String(provLogo.LogoThumbB64), ref skImage, ref aEx) != null)
                    {
                        ClientCoreBase.This.CisnikAppSessionInfo.Provozovna.LogoThumb = null;
                        _toastService.ShowAlert(aEx.GetAllMessages());
                    }
                    else
                    {
                        ClientCoreBase.This.CisnikAppSessionInfo.Provozovna.LogoThumb = skImage;
                    }
                }

                // Called once after both images are set, so the reports pick up the new logo and
                // thumbnail together.
                ClientCoreBase.This.CisnikAppSessionInfo.ReportsCollection.PrepareReportsLogo();                
            }
        }

        /// <summary>
        /// Reacts to every socket state change. WsReconnect restarts the socket after a delay and
        /// stops there. A severe Disconnecting repeats the HTTP login. All other states go on to
        /// NetworkStateChanged. ConnectedUnauthorized is treated as authorized and followed by a
        /// request for the ConnectedAuthorized state.
        /// </summary>
        private async void ClientStates_StateChanged(object sender, StateChangedEventArgs e)
        {
            bool isAuthorizedCurrently = false;
            ConnectState connectState = (ConnectState)sender;

            AppException aEx = null;

            if (connectState.State == ConnectStateEnum.ConnectedUnauthorized)
            {
                // Yielding first lets the current state notification finish before the follow-up
                // state change is requested at the end of the method.
                await Task.Yield();
                isAuthorizedCurrently = true;
            }
            
            if (connectState.State == ConnectStateEnum.ConnectedAuthorized )
            {
                this.tryReconnectNumber = 0;

                setBusy(false, null, false);
            }
            else 
            {
                if (connectState.State == ConnectStateEnum.WsReconnect)
                {
                    setBusy(true, "Výpadek spojení. Pokoušíme se připojit...", true);
                    
                    // The first three reconnects wait 300 ms and later ones 3000 ms. These delays
                    // take no token, so CancelCurrentAction does not shorten them.
                    if (tryReconnectNumber < 3)
                    {
                        await Task.Delay(300);
                    }
                    else
                    {
                        await Task.Delay(3000);
                    }

                    try
                    {
                        NetworkClient.ClientConnectAndReceive();
                    }
                    catch (Exception ex)
                    {                     
                      // Errors from restarting the socket are shown as an alert, and the counter
                      // is still incremented so the next wait gets longer.
                      await _toastService.ShowAlert("Chyba při navazování web socketu: " + ex.Message);
                    }

                    tryReconnectNumber ++;
                    return;
                }
                else
                {
                    if (connectState.State == ConnectStateEnum.Disconnecting)
                    {
                        // Only disconnects whose exception reaches SevereError run the HTTP login
                        // again. Milder ones fall through to NetworkStateChanged.
                        if (connectState.AppException != null && connectState.AppException.Severity >= (int)SeverityErrorsEnum.SevereError)
                        {
                            try
                            {
                                await NetworkConnect();
                            }
                            catch (TaskCanceledException)
                            {
                                setBusy(false, null, false);
                                return;
                            }
                        }
                    }
                }
            }

            // Reached for every state except WsReconnect and a cancelled retry.
            NetworkStateChanged(connectState);

            if (isAuthorizedCurrently)
            {
                NetworkClient.ConnectStateChange(ConnectStateEnum.ConnectedAuthorized, null, aEx);
            }

        }

        private void backToLoginPage()
        {                        
            ((NavigationPage)Xamarin.Forms.Application.Current.MainPage).PopToRootAsync();
        }

        /// <summary>
        /// Applies only when the current page's BindingContext is a BaseViewModel; otherwise
        /// nothing changes. MainPage must be a NavigationPage, or the cast throws.
        /// </summary>
        public void setBusy(bool isBusy, string busyText, bool cancelTaskVisible)
        {
            var page = ((NavigationPage)Xamarin.Forms.Application.Current.MainPage).CurrentPage;

            if (page.BindingContext is BaseViewModel)
            {
                BaseViewModel vm = (BaseViewModel)page.BindingContext;
                vm.IsBusy = isBusy;
                vm.BusyText = busyText;
                vm.CancelTaskVisible = cancelTaskVisible;
            }
        }

        /// <summary>
        /// When Connecting follows a connected state, the user is told once about the outage and
        /// the method stops. On ConnectedAuthorized, the first load creates the table model and
        /// OnLoginComplete runs. Other states are ignored here.
        /// </summary>
        public async void NetworkStateChanged(ConnectState state)
        {            
            if (state.State == ConnectStateEnum.Connecting)
            {
                if (state.StateLast == ConnectStateEnum.ConnectedUnauthorized || state.StateLast == ConnectStateEnum.ConnectedAuthorized)
                {
                    if (m_NetworkConnectionBrokenPending == false)
                    {
                        m_NetworkConnectionBrokenPending = true;
                        _toastService.Show("Výpadek připojení");
                    }
                    return;
                }                                      
            }

            if (state.State == ConnectStateEnum.ConnectedAuthorized)
            {
                if (firstLoad)
                {
                    Props.ProvozovnaCastiStoly = new MelriVan.Models.Core.ProvozovnaCastiStolyModel();
                    firstLoad = false;
                }

                OnLoginComplete();
            }
        }

        public virtual void NetworkClose(bool abort)
        {
            NetworkClient.CloseConnection(abort);
            // Clearing the online info marks that no server session is being tracked after the
            // socket is closed.
            NetworkServerOnLineInfo = null;
        }

        public void PushReceived(NetworkSessionBase sender, MessageReceived msg)
        {
            // Null messages are dropped so subscribers never receive them.
            if (msg == null) return;            
            PushMessageReceived?.Invoke(sender, msg);            
        }

        public void ObjednavkaDokoncenaRaiseEvent(ResultObjednavkaEvent resultObjednavka)
        {
            // Raised with this core as the sender, so handlers can reach the core that reported
            // the finished order.
            ObjednavkaDokoncenaEvent?.Invoke(this, resultObjednavka);
        }

        /// <summary>
        /// Ignores anything that is not an Entry and selects the whole text on the main thread. For
        /// example, the text "1234" gets cursor 0 and selection length 4, and null text gives
        /// length 0.
        /// </summary>
        public void SelectAllText(object sender)
        {
            if (sender == null || sender is Entry == false )
                return;

            Device.BeginInvokeOnMainThread(() =>
            {
                Entry item = sender as Entry;

                item.CursorPosition = 0;
                item.SelectionLength = item.Text == null ? 0 : item.Text.Length;                
            });
        }
    }    
}
