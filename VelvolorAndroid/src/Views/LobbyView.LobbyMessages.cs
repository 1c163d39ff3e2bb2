/*
 * Connects the lobby activity to the app-wide MvvmCross messenger and handles many of the messages
 * it carries. RegisterMessages resolves the messenger and subscribes one handler per message type,
 * keeping each token in a field. Handlers subscribed with SubscribeOnMainThread are marshalled
 * onto the UI thread, while those subscribed with Subscribe run on the publishing thread, so some
 * of them wrap their work in RunOnUiThread. The handlers cover tourney table joins limited by the
 * open-games list, geo-IP and location checks that either show a blocking pop-up or carry on to
 * billing, the chip balance header, forced logout when the account signs in elsewhere, and generic
 * alert pop-ups. Pop-ups are inflated into FullPopUpHolder or ReconnectionHolderTop after the
 * holder is emptied, so each holder shows one pop-up at a time.
 */
namespace Velvolor.Android.Views
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Collections.Generic;

    using global::Android.App;
    using global::Android.Content;
    using global::Android.Content.PM;
    using global::Android.Graphics;
    using global::Android.Locations;
    using global::Android.OS;
    using global::Android.Runtime;
    using global::Android.Support.V4.App;
    using global::Android.Support.V4.Content;
    using global::Android.Text;
    using global::Android.Views;
    using global::Android.Views.InputMethods;
    using global::Android.Widget;

    using HockeyApp;

    using Java.Lang;

    using MonoRummy;
    using MonoRummy.Global;
    using MonoRummy.Helpers;
    using MonoRummy.Services;
    using MonoRummy.Messanger;
    using MonoRummy.Messenger;

    using MvvmCross.Core.ViewModels;
    using MvvmCross.Droid.Support.V7.AppCompat;
    using MvvmCross.Platform;
    using MvvmCross.Platform.Platform;
    using MvvmCross.Plugins.Messenger;

    using Newtonsoft.Json;

    using Velvolor.Android.Views.Fragments.LobbyFragments;
    using Velvolor.Android.Views.Fragments.LobbyFragments.Cashier;

    using Plugin.CurrentActivity;

    using Pushwoosh;


    using global::Android.Gms.Common;

    public partial class LobbyView
        :
            MvxAppCompatActivity,
            global::Android.App.FragmentManager.IOnBackStackChangedListener,
            global::Android.Locations.ILocationListener
    {
        #region Messages And Tokens

        /// <summary>
        /// Subscriptions use strong references, so the messenger keeps the handlers alive. The
        /// returned tokens are stored so a subscription can later be removed with Unsubscribe, as
        /// is done below for the tourney-lobby exit message.
        /// </summary>
        private void RegisterMessages()
        {
            // The resolved messenger is kept in a field and reused by every subscription here and
            // by RegisterBankingMessages.
            messenger = Mvx.Resolve<IMvxMessenger>();

            // SubscribeOnMainThread delivers this message on the UI thread. The plain Subscribe
            // calls that follow deliver on the publisher's thread, so their handlers must marshal
            // any view access themselves.
            this.OnGoToNewPaymentModeViewToken      = this.messenger.SubscribeOnMainThread<GoToNewPaymentModeViewMessage>(this.OnGoToNewPaymentModeView, MvxReference.Strong);

            this.addNewGameRoomFromLobbyToken       = this.messenger.Subscribe<AddNewGameRoomFromLobby>(this.InitGameArea, MvxReference.Strong);
            this.onConnectionRetryToken             = this.messenger.Subscribe<OnConnectionRetry>(this.ShowReconnectionPopup, MvxReference.Strong);
            this.onConnectionResumeToken            = this.messenger.Subscribe<OnConnectionResume>(this.HideReconnectionPopup, MvxReference.Strong);
            this.onReconnectionFailureToken         = this.messenger.Subscribe<OnReconnectionFailure>(this.OnReconnectionFail, MvxReference.Strong);
            this.redirectToGameAreaToken            = this.messenger.Subscribe<RedirectToGameArea>(this.OnRedirection, MvxReference.Strong);
            this.showActiveTablesPopUpToken         = this.messenger.Subscribe<ShowActiveTablesPopUp>(this.ShowActiveTablesPopUp, MvxReference.Strong);
            this.menuClickToken                     = this.messenger.Subscribe<MenuClick>(this.OnMenuClick, MvxReference.Strong);
            this.loaderToken                        = this.messenger.SubscribeOnMainThread<LobbyLoaderMessage>(this.OnShowLoader, MvxReference.Strong);
            this.showMaxRoomJoinPopUpToken          = this.messenger.Subscribe<ShowMaxRoomJoinPopUp>(this.OnMaxRoomJoinPopUp, MvxReference.Strong);
            this.closeLobbyOnLogoutToken            = this.messenger.Subscribe<CloseLobbyOnLogout>(this.OnLogout, MvxReference.Strong);
            this.onAlreadyJoinedRoomToken           = this.messenger.Subscribe<OnAlreadyJoinedRoom>(this.OnAlreadyJoinedRoom, MvxReference.Strong);
            this.showChangePasswordToken            = this.messenger.Subscribe<ShowChangePassword>(this.ShowChangePassword, MvxReference.Strong);
            this.blinkOpenTablesOnUserTurnToken     = this.messenger.Subscribe<BlinkOpenTablesOnUserTurn>(this.BlinkOpenTables, MvxReference.Strong);
            this.registerXamarininsightsToken       = this.messenger.Subscribe<RegisterXamarininsights>(this.RegisterInsights, MvxReference.Strong);
            this.showLobbyMessagesToken             = this.messenger.Subscribe<ShowLobbyMessages>(this.ShowMessages, MvxReference.Strong);
            this.updateUserCountToken               = this.messenger.Subscribe<UpdateUserCount>(this.UpdateUsers, MvxReference.Strong);
            this.ShowLobbyFilterToken               = this.messenger.Subscribe<ShowLobbyFilter>(this.ShowLobbyFilterPopUp, MvxReference.Strong);
            this.ShowTourneyLobbyToken              = this.messenger.Subscribe<ShowTourneyLobby>(this.NavigateToTourneyLobby, MvxReference.Strong);
            // If RegisterMessages runs again while an exit subscription exists, the old one is
            // removed first. Without this, ExitTourneyLobby would be attached twice and run twice
            // for each OnTourneyLobbyExit.
            if (this.OnTourneyLobbyExitToken != null)
            {
                this.messenger.Unsubscribe<OnTourneyLobbyExit>(this.OnTourneyLobbyExitToken);
            }

            this.OnTourneyLobbyExitToken            = this.messenger.Subscribe<OnTourneyLobbyExit>(this.ExitTourneyLobby, MvxReference.Strong);
            this.OnAccountInfoToken                 = this.messenger.Subscribe<OnAccountInfo>(this.OnAccountInfo, MvxReference.Strong);
            this.OnUserCountToken                   = this.messenger.Subscribe<OnUserCount>(this.OnUserCount, MvxReference.Strong);
            this.OnUserJoinedListToken              = this.messenger.Subscribe<UserRoomJoinedList>(this.OnUserJoinedList, MvxReference.Strong);
            this.ShowTourneyLobbyFromGameToken      = this.messenger.Subscribe<ShowTourneyLobbyFromGame>(this.OpenTourneyLobbyFromGame, MvxReference.Strong);
            this.OnRoomJoinAccountRequestToken      = this.messenger.Subscribe<OnRoomJoinAccountRequest>(this.ValidateChipsForRoomJoin, MvxReference.Strong); 
            this.OnAccountApiResponseToken          = this.messenger.Subscribe<OnAccountApiResponse>(this.NavigatToAccountFragment, MvxReference.Strong);
            this.ShowAlertBoxToken                  = this.messenger.Subscribe<ShowAlertBox>(this.OnShowAlertBox, MvxReference.Strong); 
            this.ShowDisconnectionMessageToken      = this.messenger.Subscribe<ShowDisconnectionMessage>(this.ShowUserDisconnectionMessage, MvxReference.Strong);
            this.UpdateLobbyAccountToken            = this.messenger.SubscribeOnMainThread<UpdateLobbyAccount>(this.UpdateAccount, MvxReference.Strong);
            this.RemoveSameIpRoomToken              = this.messenger.SubscribeOnMainThread<RemoveSameIpRoom>(this.ExitSameIpRoom, MvxReference.Strong);
            this.ShowPromotionsToken                = this.messenger.SubscribeOnMainThread<ShowPromotions>(this.RedirectToPromotion, MvxReference.Strong);
            this.OnRoomJoinErrorToken               = this.messenger.SubscribeOnMainThread<OnRoomJoinError>(this.OnRoomJoinErrorMessage, MvxReference.Strong);
            this.ShowLocationRestrictionPopUpToken  = this.messenger.SubscribeOnMainThread<ShowLocationRestrictionPopUp>(this.LocationRestrictionPopUp, MvxReference.Strong);
            this.ShowMMDBVAlidationPopUpToken       = this.messenger.SubscribeOnMainThread<ShowMMDBVAlidationPopUp>(this.ShowMMDBValidation, MvxReference.Strong);
            this.JoinTourneyRoomFromLobbyToken      = this.messenger.SubscribeOnMainThread<JoinTourneyRoomFromLobby>(this.JoinGameTableFromLobby, MvxReference.Strong);
            this.ShowClaimTourneyTktPopupToken      = this.messenger.SubscribeOnMainThread<ShowClaimTourneyTkt>(this.ShowClaimTourneyTktPopup, MvxReference.Strong);
            this.TourneyClubResponseToken           = this.messenger.SubscribeOnMainThread<TourneyClubResponse>(this.OnTourneyClubResponse, MvxReference.Strong);
            this.ShowReverificationPopUpToken       = this.messenger.SubscribeOnMainThread<ShowVerificationPopUP>(this.ShowReVerficationPopUp, MvxReference.Strong);
            this.ReverificationOtpSentToken         = this.messenger.SubscribeOnMainThread<ReverificationOtpSent>(this.ShowReVerficationOtpSent, MvxReference.Strong);
            this.ReverificationOtpResultToken       = this.messenger.SubscribeOnMainThread<ReverificationOtpResult>(this.ShowReVerficationOtpResult, MvxReference.Strong);

            // Banking-related subscriptions are registered last, after every lobby subscription
            // above.
            this.RegisterBankingMessages();
        }

        /// <summary>
        /// Joins the tourney room named in the message, subject to a limit of three open games. A
        /// room already in OpenGames is rejoined whatever the count. A new room is joined only
        /// while fewer than three games are open. For example, with open rooms A and B, a request
        /// for C passes because Count 2 &lt; 3. With A, B and C open, a request for D shows the
        /// maximum-rooms alert instead.
        /// </summary>
        private void JoinGameTableFromLobby(JoinTourneyRoomFromLobby obj)
        {
            // Runs on the UI thread because this handler may be invoked on a background thread and
            // the branches below touch the loader and the alert views.
            this.RunOnUiThread(
            () =>
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.UI.ToString(), "JoinedGameTableFromLobby");
                // A null message or an empty RoomName is treated as a finished tourney.
                if (obj != null && !string.IsNullOrEmpty(obj.RoomName))
                {
                    var roomName = obj.RoomName;
                    ISmartfoxService _smartfoxService = Mvx.Resolve<ISmartfoxService>();
                    if (GlobalApp.Current.OpenGames != null)
                    {
                        if (GlobalApp.Current.OpenGames.Exists(a => a.RoomName == roomName))
                        {
                            _smartfoxService.joinRoom(roomName);
                        }
                        else if (!GlobalApp.Current.OpenGames.Exists(a => a.RoomName == roomName) && GlobalApp.Current.OpenGames.Count < 3)
                        {
                            _smartfoxService.joinRoom(roomName);
                        }
                        else
                        {
                            this.OnBankingAlertMessage
                                (
                                    new BankingAlertMessages
                                        (
                                            this,
                                            "ALERT",
                                            "You have already joined maximum allowed rooms. Leave other rooms and try again.",
                                            "ok"
                                        )
                                );
                        }
                    }
                    else if (GlobalApp.Current.OpenGames == null || GlobalApp.Current.OpenGames.Count <= 0)
                    {
                        // Reached only when OpenGames is null, so the join happens without any
                        // count check.
                        _smartfoxService.joinRoom(roomName);
                    }
                }
                else
                {
                    // In the completed-tourney case, the loader is hidden, the alert is shown and
                    // tourney play is cleared. The early return skips the leave-tourney-lobby
                    // request that the join path sends.
                    this.OnShowLoader(new LobbyLoaderMessage(this, false, string.Empty));
                    this.OnBankingAlertMessage(new BankingAlertMessages(this, "ALERT", "This Tourney is compeleted.", "ok"));
                    GlobalApp.Current.IsTourneyPlay = false;
                    return;
                }

                // After a join attempt or the maximum-rooms alert, tourney play is switched off
                // and the view model is told to leave the tourney lobby.
                GlobalApp.Current.IsTourneyPlay = false;
                _LobbyViewModel.SendLeaveTourneyLobbyRequest.Execute(null);
            });
        }

        /// <summary>
        /// Relies on the presenter holding a fragment registered under this name, which must be a
        /// PaymentMethodsFragmentViewNew for the cast to succeed. It then starts the PayU payment
        /// on that fragment.
        /// </summary>
        private void OnGoToNewPaymentModeView(GoToNewPaymentModeViewMessage obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.UI.ToString(), "OnGoToNewPaymnetModeView");
            ((PaymentMethodsFragmentViewNew)this.presenter.GetFragment("PaymentMethodsFragmentViewNew")).makePaymentByPayU();
        }

        /// <summary>
        /// Handles the geo-IP check result. A status of true shows the blocking pop-up and marks
        /// validation as no longer running. A status of false lets a pending buy-chips flow
        /// continue to billing info, and the flag is reset in either case. If the message or its
        /// result is null, nothing changes, so the loader shown by CallMMDBService stays visible.
        /// </summary>
        private void ShowMMDBValidation(ShowMMDBVAlidationPopUp obj)
        {
            if (obj != null)
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.UI.ToString(), "ShowMMDBVAlidation");
                if (obj._geoIPBlock != null)
                {
                    llgameloader.Visibility = ViewStates.Gone;
                    if (obj._geoIPBlock.status)
                    {
                        this.ShowMMDBValidationPopUp(obj._geoIPBlock);
                        this._LobbyViewModel.IsMMDBVAlidationRunning = false;
                    }
                    else
                    {
                        if (this.IsForGoToBuyChips)
                        {
                            this._bankingViewModel.GetBillingInfo();
                        }

                        this.IsForGoToBuyChips = false;
                    }
                }
            }
        }

        /// <summary>
        /// Starts the geo-IP validation. The loader shown here is hidden again by
        /// ShowMMDBValidation or ShowMMDBValidationPopUp.
        /// </summary>
        public void CallMMDBService()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.UI.ToString(), "CallMMDBSERVIce");
            llgameloader.Visibility = ViewStates.Visible;
            this._LobbyViewModel.MMDBValidation.Execute(null);
        }

        /// <summary>
        /// Builds the full-screen geo-IP block pop-up. Nothing happens when FullPopUpHolder is
        /// null. Any exception while building the pop-up is reported rather than thrown, and the
        /// holder is then left as it was.
        /// </summary>
        public void ShowMMDBValidationPopUp(GeoIpValidation _geoIpValidation)
        {
            if (FullPopUpHolder != null)
            {
                try
                {
                    App.Logger.WriteToFile(GlobalApp.LogTags.UI.ToString(), "ShowMMDBValidationPopUp");
                    llgameloader.Visibility = ViewStates.Gone;
                    var paramter = new RelativeLayout.LayoutParams(
                        ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                    View view = null;

                    // Inflated without a parent, so the match-parent layout parameters are set by
                    // hand before the view is added to the holder.
                    view = this.LayoutInflater.Inflate(Resource.Layout.CustomMMDBValidationPopUp, null);
                    view.LayoutParameters = paramter;
                    TextView txtstate = view.FindViewById<TextView>(Resource.Id.tvPopUpState);
                    TextView txtMsg = view.FindViewById<TextView>(Resource.Id.tvPopUpMsg);
                    TextView lblclose = view.FindViewById<TextView>(Resource.Id.lblclose);
                    // The scroll view is kept in a field so that scrollviewdown, which runs later
                    // from a posted runnable, can reach it.
                    scrlMsg = view.FindViewById<ScrollView>(Resource.Id.scrlMsg);
                    // Shows only the first blocked state. An empty list makes ElementAt throw, and
                    // the catch below reports it before the pop-up is added.
                    txtstate.Text =  _geoIpValidation.blocked_state_list.ElementAt(0);
                    // display_message is used when non-empty. Otherwise
                    // display_message_geoip_notaccess is used; for example, an empty
                    // display_message shows the fallback text. The chosen text is rendered as
                    // HTML.
                    txtMsg.SetText( Html.FromHtml(string.IsNullOrEmpty( _geoIpValidation.display_message)  ? _geoIpValidation.display_message_geoip_notaccess : _geoIpValidation.display_message), TextView.BufferType.Spannable);
                    View btnLocation = (View)view.FindViewById<Button>(Resource.Id.btnLocation);
                    // Detaching before attaching keeps exactly one subscription of each handler on
                    // these controls.
                    lblclose.Click -= this.txtClose_EL_Click;
                    btnLocation.Click -= this.BtnLocation_Click;
                    btnLocation.Visibility = ViewStates.Visible;
                    lblclose.Click += this.txtClose_EL_Click;
                    btnLocation.Click += this.BtnLocation_Click;

                    // Emptying the holder first means this pop-up replaces whatever the holder was
                    // showing.
                    FullPopUpHolder.RemoveAllViews();
                    FullPopUpHolder.AddView(view);
                    FullPopUpHolder.Visibility = ViewStates.Visible;


                    // Posting to the scroll view runs the scroll after the newly added content has
                    // been laid out. Scrolling immediately would act on content that has not been
                    // measured yet.
                    this.RunOnUiThread(() => { this.scrlMsg.Post(new Runnable(this.scrollviewdown)); });

                }
                catch (System.Exception ex)
                {
                    MonoRummy.App.Logger.ReportException(ex, "LobbyView ShowMMDBVAlidationPopUp");
                }
            }
        }
         /// <summary>
         /// Scrolls the pop-up message to its end. The null check covers a run before any pop-up
         /// has set scrlMsg.
         /// </summary>
         private void scrollviewdown()
        {
            if (scrlMsg != null)
            {   
                this.scrlMsg.FullScroll(FocusSearchDirection.Down);
            }
        }

        /// <summary>
        /// Mirrors ShowMMDBValidation for the IP-based location check, with one difference. Here a
        /// null _iPBlock counts as not blocked, so a pending buy-chips flow still goes on to
        /// billing info.
        /// </summary>
        private void LocationRestrictionPopUp(ShowLocationRestrictionPopUp obj)
        {
            if (obj != null)
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.UI.ToString(), "LocationRestrictionPopUp");
                if ((obj._iPBlock != null) && obj._iPBlock.status)
                {
                    this.ShowLocationRestrictionPopUp(obj._iPBlock);
                }
                else
                {
                    if (this.IsForGoToBuyChips)
                    {
                        this._bankingViewModel.GetBillingInfo();
                    }

                    this.IsForGoToBuyChips = false;
                }
            }
        }

        /// <summary>
        /// Any non-null room-join error shows the same fixed retry-later text through the shared
        /// alert pop-up.
        /// </summary>
        private void OnRoomJoinErrorMessage(OnRoomJoinError obj)
        {
            if (obj != null)
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.UI.ToString(), "OnRoomJoinError");
                this.OnShowAlertBox(new ShowAlertBox(this, "OK", "We are not able to process this request. Please try after some time.", string.Empty));
            }
        }

        /// <summary>
        /// Switches the lobby to the promotions screen. The promotion data is stored on the shared
        /// lobby view model before the fragment is created, because the fragment receives that view
        /// model rather than the message.
        /// </summary>
        private void RedirectToPromotion(ShowPromotions obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.UI.ToString(), "RedirectToPromotion");
            TextView lblTopTittle = this.FindViewById<TextView>(Resource.Id.lblTopTittle);
            this.currentFragment = "Promotions";
            lblTopTittle.Text = "PROMOTIONS";
            this._LobbyViewModel.promotionsEntity = obj.promo;
            PromotionsFragmentView _PromotionsFragmentView = new PromotionsFragmentView();
            _PromotionsFragmentView.ViewModel = this._LobbyViewModel;
            this.presenter.ShowFragment(_PromotionsFragmentView, true);
            this.UpdateNavigationBackHeader("PROMOTIONS");
        }

        /// <summary>
        /// Drops the named room from the open-games list, but only while no game activity exists.
        /// Removing it frees one of the three slots counted in JoinGameTableFromLobby.
        /// </summary>
        private void ExitSameIpRoom(RemoveSameIpRoom obj)
        {
            if (obj != null)
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.UI.ToString(), "ExitSameIPRoom");
                if (!string.IsNullOrEmpty(obj.roomName) && GameApplication.Current.GameActivity == null)
                {
                    if (MonoRummy.Global.GlobalApp.Current.OpenGames.Exists(a => a.RoomName == obj.roomName))
                    {
                        // Find returns the first room with that name, so only one matching entry
                        // is removed per message.
                        MonoRummy.Global.GlobalApp.Current.OpenGames.Remove(MonoRummy.Global.GlobalApp.Current.OpenGames.Find(a => a.RoomName == obj.roomName));
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the chip header from the view model's account data, not from the message.
        /// Practice chips are shown when IsFreeRoll is set or ChipType is exactly "PRACTICE"; the
        /// comparison is case-sensitive, so "practice" with IsFreeRoll false shows real chips.
        /// </summary>
        public void UpdateAccount(UpdateLobbyAccount obj)
        {
            if (obj != null)
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.UI.ToString(), "UpdateAccount");
                TextView chipType = this.FindViewById<TextView>(Resource.Id.chipType);
                TextView txtBalance = this.FindViewById<TextView>(Resource.Id.txtChipAmount);
                if
                    (
                        GlobalApp.Current.IsFreeRoll || GlobalApp.Current.ChipType == "PRACTICE"
                    )
                {
                    chipType.Text = "PRACTICE CHIPS";
                    txtBalance.Text = this._LobbyViewModel.accountEntity.DummyChips.ToString();
                }
                else
                {
                    chipType.Text = "REAL CHIPS";
                    txtBalance.Text = this._LobbyViewModel.accountEntity.RealChips.ToString();
                }
            }
        }

        /// <summary>
        /// Shows the logged-in-elsewhere notice only while the lobby is the active view.
        /// </summary>
        private void ShowUserDisconnectionMessage(ShowDisconnectionMessage obj)
        {
            if (GlobalApp.Current.IsLobbyView)
            {
                this.RunOnUiThread(
                () =>
                {
                    try
                    {
                        App.Logger.WriteToFile(GlobalApp.LogTags.UI.ToString(), "ShowDiscoonectionMessage");
                        var paramter = new RelativeLayout.LayoutParams(
                                                                        ViewGroup.LayoutParams.MatchParent,
                                                                        ViewGroup.LayoutParams.MatchParent);
                        View view = null;

                        view = this.LayoutInflater.Inflate(Resource.Layout.CustomPopUpType2, null);
                        view.LayoutParameters = paramter;
                        // The device name falls back to "some other device" when userNewDevice is
                        // null, empty or "unknown". For example, "unknown" gives "Since, you have
                        // logged in on some other device, you are being disconnected from this
                        // device".
                        string str = "Since, you have logged in on " + (string.IsNullOrEmpty(GlobalApp.Current.userNewDevice) ? "some other device" : (GlobalApp.Current.userNewDevice != "unknown" ? GlobalApp.Current.userNewDevice : "some other device")) + ", you are being disconnected from this device";
                        TextView title = view.FindViewById<TextView>(Resource.Id.lblPopupTitle);
                        title.Text = "INFO";
                        title.SetTypeface(this.calibariRegular, TypefaceStyle.Normal);
                        TextView txtmessage = view.FindViewById<TextView>(Resource.Id.lblPopupMessage);
                        txtmessage.Text = str;
                        txtmessage.SetTypeface(this.calibariRegular, TypefaceStyle.Normal);
                        Button btnpopup_ok = view.FindViewById<Button>(Resource.Id.btnpopup_ok);
                        btnpopup_ok.SetTypeface(this.calibariRegular, TypefaceStyle.Normal);

                        this.ReconnectionHolderTop.RemoveAllViews();
                        this.ReconnectionHolderTop.AddView(view);
                        this.ReconnectionHolderTop.Visibility = ViewStates.Visible;
                        // Nothing detaches this handler before the click is added, so a second
                        // message while the pop-up is open adds another subscription.
                        btnpopup_ok.Click += this.BtnDisconnection_ok_Click;
                        // The incoming-disconnect flag is cleared, and IsUserDisconnectHaveGames
                        // stays true until the user presses OK.
                        GlobalApp.Current.IsUserDisconnectComes = false;
                        GlobalApp.Current.IsUserDisconnectHaveGames = true;
                        App.Logger.WriteToFile("ShowUserDisconnectionMessage", " IsUserDisconnectComes " + GlobalApp.Current.IsUserDisconnectComes.ToString() + " IsUserDisconnectHaveGames " + GlobalApp.Current.IsUserDisconnectHaveGames.ToString());
                    }
                    catch (System.Exception ex)
                    {
                        App.Logger.ReportException(ex, "LobbyView ShowDisconnection Message");
                    }
                });
            }
        }

        /// <summary>
        /// Carries out the forced logout in a fixed order. It clears the flag and removes the
        /// pop-up, closes any game view and waits for that, records the logout in preferences,
        /// clears global data, opens LoginView, closes the lobby view model and finally finishes
        /// this activity.
        /// </summary>
        private void BtnDisconnection_ok_Click(object sender, EventArgs e)
        {
            try
            {
                GlobalApp.Current.IsUserDisconnectHaveGames = false;
                Button btnSignUpsubmit = sender as Button;
                if (this.ReconnectionHolderTop.Visibility == ViewStates.Visible)
                {
                    this.ReconnectionHolderTop.RemoveAllViews();
                    this.ReconnectionHolderTop.Visibility = ViewStates.Gone;
                    btnSignUpsubmit.Click -= this.BtnDisconnection_ok_Click;
                }

                // Wait blocks until FinishGameView has returned, so the game view is closed before
                // global data is cleared below.
                Task.Factory.StartNew(
               () =>
               {
                   if (GameApplication.Current.GameActivity != null)
                   {
                       GameApplication.Current.GameActivity.FinishGameView();
                   }
               }).Wait();

                // The IsLogout preference is written with Apply, which saves asynchronously,
                // before the login screen is started.
                var editor = this.prefs.Edit();
                editor.PutBoolean("IsLogout", true);
                editor.Apply();
                Utility.ClearGlobalData();
                GameApplication.Current.ShowLogin = true;
                Intent intent = new Intent(this, typeof(LoginView));
                this.StartActivity(intent);
                _LobbyViewModel.CloseLobbyViewModel.Execute(null);
                // Finish is queued on the UI thread so it runs after the login activity has been
                // started.
                this.RunOnUiThread
                    (
                        () =>
                        {
                            this.Finish();
                        }
                    );
            }
            catch (System.Exception ex)
            {
                App.Logger.ReportException(ex, "LobbyView btndisconnection ok click");
            }
        }

        /// <summary>
        /// Shows an INFO or ERROR pop-up in FullPopUpHolder on the UI thread and hides the loader
        /// first. An OK handler is attached only when AlertType equals "OK" in any case. Any other
        /// type leaves the button without a click handler.
        /// </summary>
        public void OnShowAlertBox(ShowAlertBox obj)
        {
            this.RunOnUiThread(
                () =>
                {
                    App.Logger.WriteToFile(GlobalApp.LogTags.UI.ToString(), "ShowAlertBioox");
                    this.OnShowLoader(new LobbyLoaderMessage(this, false, string.Empty));
                    var paramter = new RelativeLayout.LayoutParams(
                                                    ViewGroup.LayoutParams.MatchParent,
                                                    ViewGroup.LayoutParams.MatchParent);
                    View view = null;

                    view = this.LayoutInflater.Inflate(Resource.Layout.CustomPopUpType2, null);
                    view.LayoutParameters = paramter;
                    TextView title = view.FindViewById<TextView>(Resource.Id.lblPopupTitle);
                    // AlertFor is compared case-insensitively. "withdraw" and "tourneyended" are
                    // the only values titled INFO; every other value is titled ERROR.
                    if (obj.AlertFor.ToLower() == "withdraw" || obj.AlertFor.ToLower() == "tourneyended")
                    {
                        title.Text = "INFO";
                    }
                    else
                    {
                        title.Text = "ERROR";
                    }

                    title.SetTypeface(this.calibariRegular, TypefaceStyle.Normal);
                    TextView txtmessage = view.FindViewById<TextView>(Resource.Id.lblPopupMessage);
                    txtmessage.Text = obj.Message;
                    txtmessage.SetTypeface(this.calibariRegular, TypefaceStyle.Normal);
                    Button btnpopup_ok = view.FindViewById<Button>(Resource.Id.btnpopup_ok);
                    btnpopup_ok.SetTypeface(this.calibariRegular, TypefaceStyle.Normal);

                    this.FullPopUpHolder.RemoveAllViews();
                    this.FullPopUpHolder.AddView(view);
                    this.FullPopUpHolder.Visibility = ViewStates.Visible;

                    // AlertType is upper-cased, so "ok", "Ok" and "OK" all take the branch that
                    // attaches a click handler.
                    string alerttype = obj.AlertType.ToUpper();
                    if (alerttype == "OK")
                    {
                        if (obj.AlertFor.ToLower() == "withdraw" || obj.AlertFor.ToLower() == "tourneyended")
                        {
                            // For these two alerts, a lambda closes the pop-up. For withdraw only,
                            // the loader is shown again afterwards; for example, "Withdraw"
                            // reopens the loader, while "TourneyEnded" just clears the pop-up.
                            btnpopup_ok.Click += (s, e) =>
                            {
                                btnpopup_ok.Click -= this.Btnpopup_ok_Click;
                                this.ClearPopup();
                                if (obj.AlertFor.ToLower() == "withdraw")
                                    this.OnShowLoader(new LobbyLoaderMessage(this, true, string.Empty));
                            };
                        }
                        else
                        {
                            // Every other OK alert uses the shared Btnpopup_ok_Click handler.
                            btnpopup_ok.Click += this.Btnpopup_ok_Click;
                        }
                    }
                });
        }

        #endregion
    }
}
