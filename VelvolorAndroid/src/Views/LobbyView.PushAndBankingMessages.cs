/*
 * Relays server messages (account info, user counts, joined rooms) to the lobby view model,
 * handles Pushwoosh registration callbacks and incoming push payloads, and shows pushes as an
 * in-lobby notification bar. An incoming push is deserialized and routed by the foreground
 * activity. In the lobby it is shown at once. On GameView it is parked in
 * GlobalApp.Current.pendingPushwooshData, a slot that ShowNotification clears. With no tracked
 * activity it is shown only if it has a title. Banking, history and scratch-card messages are
 * subscribed through the MvvmCross messenger with strong references, and each token is kept in a
 * field so UnRegisterBankingMessages can release exactly what RegisterBankingMessages created.
 * Most subscriptions deliver on the main thread, but four use plain Subscribe.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MonoRummy;
using MonoRummy.Global;

using MvvmCross.Plugins.Messenger;
using MvvmCross.Droid.Support.V7.AppCompat;
using Android.Content;
using MonoRummy.Model;
using Velvolor.Android.Views.Fragments.LobbyFragments;
using Android.Locations;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Velvolor.Android.Views.Fragments.LobbyFragments.Cashier;
using Velvolor.Android.Views.Fragments.LobbyFragments.ScratchCard;
using MonoRummy.Messanger;
using MonoRummy.Messenger;
using Android.Gms.Gcm;
using Newtonsoft.Json;
using Fragment = Android.Support.V4.App.Fragment;
using MonoRummy.Model.rummy;
using static MonoRummy.Global.GlobalApp;
using Pushwoosh;
using Pushwoosh.Notification;
using Firebase.Crash;

namespace Velvolor.Android.Views
{
    public partial class LobbyView : MvxAppCompatActivity, global::Android.App.FragmentManager.IOnBackStackChangedListener, global::Android.Locations.ILocationListener
    {
       
        /// <summary>
        /// Logs the event and passes the payload unchanged to the view model, which owns the
        /// resulting state; the next two handlers follow the same log-then-forward pattern.
        /// </summary>
        void OnAccountInfo(OnAccountInfo obj)
        {
            App.Logger.WriteToFile(LogTags.LOBBYVIEW.ToString(), "onAccountInfo");
            _LobbyViewModel.OnAccountInfo(obj);
        }

        void OnUserCount(OnUserCount obj)
        {
            App.Logger.WriteToFile(LogTags.LOBBYVIEW.ToString(), "onuserCount");
            _LobbyViewModel.UpdateUserCount(obj);
        }

        void OnUserJoinedList(UserRoomJoinedList obj)
        {
            App.Logger.WriteToFile(LogTags.LOBBYVIEW.ToString(), "OnUserJoinedList");
            _LobbyViewModel.OnUserJoinedList(obj);
        }
   
        /// <summary>
        /// Only logs and defers to the base activity; the new intent's extras are not read or
        /// routed anywhere in this method.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            App.Logger.WriteToFile(LogTags.LOBBYVIEW.ToString(), "OnNewIntent");
            base.OnNewIntent(intent);
        
        }
        #region PushWoosh

        /// <summary>
        /// Pushwoosh callback after device registration. The id is stored on the global app object
        /// before SaveLastlogin runs, so anything that save reads from GlobalApp already sees the
        /// new id.
        /// </summary>
        public void doOnRegistered(string registrationId)
        {
            try
            {

                App.Logger.WriteToFile(LogTags.LOBBYVIEW.ToString(), "doOnRegistered");
                GlobalApp.Current.PushWooshRegistrationId = registrationId;
                SaveLastlogin();
                System.Console.WriteLine("push woosh device registration id " + registrationId);
            }
            catch (Exception ex)
            {
                // Any exception from storing the id or saving the login is reported and swallowed,
                // so a failure here never propagates back into the push library's callback.
                App.Logger.ReportException(ex, "lobbyView doOnRegistered");
            }
            
        }

        /// <summary>
        /// The error and unregister callbacks only write to the console; they change no state,
        /// clear no stored id and trigger no retry.
        /// </summary>
        public void doOnRegisteredError(string errorId)
        {
            System.Console.WriteLine("push woosh device registration error id " + errorId);
        }
        public void doOnUnregistered(string registrationId)
        {
            System.Console.WriteLine("push woosh device un registration id " + registrationId);
        }

        public void doOnUnregisteredError(string errorId)
        {
            System.Console.WriteLine("push woosh device unregister error id " + errorId);
        }
  
        /// <summary>
        /// Entry point for a received push, with the raw message expected to be a JSON object
        /// matching PushwooshJsonEntity.
        /// </summary>
        public void doOnMessageReceive(string message)
        {
            App.Logger.WriteToFile(LogTags.Prioritized.ToString(), "LobbyView doOnMessageRecieve");
            // A null or empty message is dropped without logging beyond the line above.
            if (!string.IsNullOrEmpty(message))
            {
                // There is no try/catch around this call, so malformed JSON makes
                // DeserializeObject throw out of this callback.
                var pushData = JsonConvert.DeserializeObject<PushwooshJsonEntity>(message);
              
                if (Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity != null)
                {

                    // Routing compares the Java simple class name of the tracked activity. A push
                    // arriving while some other activity is in front matches neither branch and is
                    // neither shown nor stored.
                    if (Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Class.SimpleName == "LobbyView")
                    {
                        ShowNotification(pushData);
                    }

                    else if (Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Class.SimpleName == "GameView")
                    {
                        // Inside a game the bar is not shown; the payload is parked globally
                        // instead, and a later ShowNotification call clears this slot.
                        GlobalApp.Current.pendingPushwooshData = pushData;
                    }
                }

                else
                {
                    // When no activity is tracked, a push with an empty title is discarded; in the
                    // LobbyView branch above, an untitled push is still shown.
                    if (!string.IsNullOrEmpty(pushData.title))
                    {                        
                        ShowNotification(pushData);
                    }

                }
            }
        }
        #endregion

        /// <summary>
        /// Builds a fresh notification bar from the payload and places it in NotificationHolderTop.
        /// The work is posted with RunOnUiThread because the push callback that reaches here may
        /// not be on the UI thread.
        /// </summary>
        public void ShowNotification(PushwooshJsonEntity p)
        {


            this.RunOnUiThread(() =>
           {
               App.Logger.WriteToFile(LogTags.LOBBYVIEW.ToString(), "ShowNotification");
               // Match-parent width and height let the inflated bar fill NotificationHolderTop; it
               // is inflated with a null root, so these params are set by hand.
               var ll = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
               var view = LayoutInflater.Inflate(Resource.Layout.lobby_notification_bar, null);
               view.LayoutParameters = ll;

               // This text view only gets the bold typeface; the close click handler is attached
               // to the separate ImageView on the next line.
               var imgClose = view.FindViewById<TextView>(Resource.Id.tv_notification_close);

               imgClose.SetTypeface(calibariBold, TypefaceStyle.Bold);
               view.FindViewById<ImageView>(Resource.Id.iv_notification_close).Click += imgCloseNotification_Click;

               var Title = view.FindViewById<TextView>(Resource.Id.titleTextView);
               // Title and header views are made visible only when the payload carries text;
               // otherwise they keep whatever visibility the layout gives them.
               if (!string.IsNullOrEmpty(p.title))
               {
                   Title.Visibility = ViewStates.Visible;
                   Title.Text = p.title;
               }
               Title.SetTypeface(calibariBold, TypefaceStyle.Bold);

               var CTA = view.FindViewById<TextView>(Resource.Id.messageTextView);
               if (!string.IsNullOrEmpty(p.header))
               {
                   CTA.Visibility = ViewStates.Visible;
                   CTA.Text = p.header;
               }
               CTA.SetTypeface(calibariBold, TypefaceStyle.Bold);

               // Vibration is opt-in per push. Only the exact string "1" vibrates, for 500 ms.
               // Values such as "0", "true" or " 1" do nothing.
               if (!string.IsNullOrEmpty(p.vib))
               {
                   if (p.vib == "1")
                   {
                       var vibrator = (Vibrator)GetSystemService(VibratorService);
                       if (vibrator != null)
                           vibrator.Vibrate(500);
                   }
               }
               var imgBg = view.FindViewById<ImageView>(Resource.Id.img_pushwoosh);
               // Field b is treated as an image URL loaded by Picasso with corner radius 5, a
               // loader placeholder and Fit() sizing. The callback object receives both the
               // success and error outcomes for imgBg.
               if (!string.IsNullOrEmpty(p.b))
               {
                   var imageLoad = new Utility.ImageLoadedCallback(imgBg);

                   Action success = imageLoad.OnSuccess;
                   Action error = imageLoad.OnError;
                   var transform = new Utility.RoundCorneredImage(this, 5);

                   GameApplication.Current.picasso.Load(p.b).Transform(transform).Placeholder(Resource.Drawable.silderLoader).Fit().Into(imgBg, success, error);
                   // The background color is applied only when an image URL is also present.
                   // Example: ibc "#FF0000" paints imgBg red behind the image. An unparseable
                   // string makes Color.ParseColor throw inside the UI-thread action.
                   if (!string.IsNullOrEmpty(p.ibc))
                       imgBg.SetBackgroundColor(Color.ParseColor(p.ibc));
               }

               string promoId = string.Empty; string tourneyName = string.Empty;
               // Field l is parsed as a URI and read for its id and name query parameters.
               // Example: "...?id=12&name=Weekend" gives promoId "12" and tourneyName "Weekend",
               // so a tap on the image calls JoinDeepLinkTourneyJoin("12", "Weekend") and hides
               // the bar.
               if (!string.IsNullOrEmpty(p.l))
               {
                   global::Android.Net.Uri uri = global::Android.Net.Uri.Parse(p.l);
                    promoId = uri.GetQueryParameter("id");
                    tourneyName = uri.GetQueryParameter("name");
                

                   // Both parameters must be non-empty for the image to become tappable; with
                   // either one missing the image stays inert and only the close button dismisses
                   // the bar.
                   if (!string.IsNullOrEmpty(promoId) && !string.IsNullOrEmpty(tourneyName))
                   {
                       imgBg.Click += (object sender, EventArgs e) =>
                       {
                           _LobbyViewModel.JoinDeepLinkTourneyJoin(promoId, tourneyName);
                           // The null check mirrors imgCloseNotification_Click, because the holder
                           // is read later, when the tap happens.
                           if (NotificationHolderTop != null)
                           {
                               NotificationHolderTop.RemoveAllViews();
                               NotificationHolderTop.Visibility = ViewStates.Gone;
                           }


                       };
                   }

               }

               // Clearing first means only one notification bar is shown at a time; a newer push
               // replaces any bar already visible.
               NotificationHolderTop.RemoveAllViews();
               NotificationHolderTop.AddView(view);
               NotificationHolderTop.Visibility = ViewStates.Visible;


               // Once a bar is shown, any payload parked during a game is cleared, so a push that
               // was stored on GameView cannot be replayed later.
               if (GlobalApp.Current.pendingPushwooshData != null)
                   GlobalApp.Current.pendingPushwooshData = null;




           });



        }

        /// <summary>
        /// Declared async but contains no await, so the view model call runs synchronously and any
        /// exception it throws synchronously is caught and reported here.
        /// </summary>
        public async void SaveLastlogin()
        {
            App.Logger.WriteToFile(LogTags.LOBBYVIEW.ToString(), "SaveLastLogin");
            try
            {
                _LobbyViewModel.SaveLastLogin();
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "LobbyView SaveLastlogin");
            }
        }
        /// <summary>
        /// Awaits the view model's first-deposit check and stores the result in GlobalApp.IsFirst.
        /// As async void it cannot be awaited, so callers must not assume IsFirst is set when the
        /// call returns. Failures are reported and IsFirst keeps its previous value.
        /// </summary>
        public async void CheckFirstDeposit()
        {
            try
            {
                var Globalapp = GlobalApp.Current;
                var status = await _LobbyViewModel.CheckFirstDeposit();
                Globalapp.IsFirst = status;
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "LobbyView CheckFirstDeposit");
            }
        }


        /// <summary>
        /// Removes the bar's views and hides the holder, so the next ShowNotification starts from
        /// an empty, gone container.
        /// </summary>
        void imgCloseNotification_Click(object sender, EventArgs e)
        {
            if (NotificationHolderTop != null)
            {
                NotificationHolderTop.RemoveAllViews();

                NotificationHolderTop.Visibility = ViewStates.Gone;
            }
        }

        #region Messenger
        //BankingMessages

        private void RegisterBankingMessages()
        {

            // Strong references keep these handlers, and therefore this activity, alive in the
            // messenger until UnRegisterBankingMessages releases the tokens. Each token field must
            // be paired with its Unsubscribe call below.
            HistoryToggleToken = messenger.SubscribeOnMainThread<HistoryToggleMessage>(OnHistoryToggleMessage, MvxReference.Strong);
            BankingMessageToken = messenger.SubscribeOnMainThread<BankingAlertMessages>(OnBankingAlertMessage, MvxReference.Strong);
            GoToBankingProfileScreenToken = messenger.SubscribeOnMainThread<GoToBankingProfileScreenMessage>(OnGoToBankingProfile, MvxReference.Strong);
            OnGoToRedeemScreenToken = messenger.SubscribeOnMainThread<OnGoToRedeemScreenMessage>(OnGoToRedeem, MvxReference.Strong);
            OnGoToRedeemBillingScreenToken = messenger.SubscribeOnMainThread<OnGoToRedeemBillingScreenMessage>(OnGoToRedeemBilling, MvxReference.Strong);
            OnGoToScratchScreenToken = messenger.SubscribeOnMainThread<OnGoToScratchScreenMessage>(OnGoToScratchScreen, MvxReference.Strong);
            OnGoToTdsHistoryScreenToken = messenger.SubscribeOnMainThread<OnGoToTdsHistoryScreenMessage>(OnGoToTdsHistoryScreen, MvxReference.Strong);
            OnGoToRedeemHistoryScreenToken = messenger.SubscribeOnMainThread<OnGoToRedeemHistoryScreenMessage>(OnGoToRedeemHistoryScreen, MvxReference.Strong);
            OnGoToBonusHistoryScreenToken = messenger.SubscribeOnMainThread<OnGoToBonusHistoryScreenMessage>(OnGoToBonusHistoryScreen, MvxReference.Strong);
            OnGoToBuyChipsScreenToken = messenger.SubscribeOnMainThread<OnGoToBuyChipsScreenMessage>(OnGoToBuyChipsScreen, MvxReference.Strong);
            OnGoToPaymentMethodsScreenToken = messenger.SubscribeOnMainThread<OnGoToPaymentMethodsScreenMessage>(OnGoToPaymentMethodsScreen, MvxReference.Strong);
            OnBuyChipsErrorToken = messenger.SubscribeOnMainThread<OnBuyChipsErrorMessage>(OnBuyChipsError, MvxReference.Strong);
            OnGoToBillingScreenToken = messenger.SubscribeOnMainThread<OnGoToBillingScreenMessage>(OnGoToBillingScreen, MvxReference.Strong);
            OnUpdateUserProfileToken = messenger.SubscribeOnMainThread<UpdateUserProfileMessage>(OnUpdateUserProfile, MvxReference.Strong);
            OnPurchaseHistoryRequestToken = messenger.SubscribeOnMainThread<PurchaseHistoryRequestMessage>(OnPurchaseHistoryRequest, MvxReference.Strong);
            OnBillingInfoRequestToken = messenger.SubscribeOnMainThread<BillingInfoRequestMessage>(OnBillingInfoRequest, MvxReference.Strong);
            OnProfileInfoRequestToken = messenger.SubscribeOnMainThread<ProfileInfoRequestMessage>(OnProfileInfoRequest, MvxReference.Strong);
            OnServerTokenExpiredToken = messenger.SubscribeOnMainThread<ServerTokenExpiredMessage>(OnServerTokenExpired, MvxReference.Strong);

            OnGoToCardPaymentScreenToken = messenger.SubscribeOnMainThread<GoToCardPaymentScreenMessage>(OnGoToCardPaymentScreen, MvxReference.Strong);
            OnGoToTransactionScreenToken = messenger.SubscribeOnMainThread<OnGoToTransactionScreenMessage>(OnGoToTransactionScreen, MvxReference.Strong);
            OnGoToTransactionResponseToken = messenger.SubscribeOnMainThread<GoToTransactionResponseMessage>(OnGoToTransactionResponse, MvxReference.Strong);

            OnDismissDialogToken = messenger.SubscribeOnMainThread<DismissDialogMessage>(OnDismissDialog, MvxReference.Strong);
            OnGoToRedeemOnlineScreenToken = messenger.SubscribeOnMainThread<GoToRedeemOnlineScreenMessage>(OnGoToRedeemOnlineScreen, MvxReference.Strong);
            OnGoToRedeemChequeScreenToken = messenger.SubscribeOnMainThread<GoToRedeemChequeScreenMessage>(OnGoToRedeemChequeScreen, MvxReference.Strong);
            OnRedeemErrorToken = messenger.SubscribeOnMainThread<OnRedeemErrorMessage>(OnRedeemError, MvxReference.Strong);
            OnRetryRedeemChequeToken = messenger.SubscribeOnMainThread<OnRetryRedeemChequeRequest>(OnRetryRedeemCheque, MvxReference.Strong);

            OnScratchCardToken = messenger.SubscribeOnMainThread<ScratchCardMessage>(OnScratchCard, MvxReference.Strong);
            OnGoToScratchCardConfirmScreenToken = messenger.SubscribeOnMainThread<OnGoToScratchCardConfirmScreenMessage>(OnGoToScratchCardConfirmScreen, MvxReference.Strong);
            OnGoToScratchCardSuccessScreenToken = messenger.SubscribeOnMainThread<GoToScratchCardSuccessMessage>(OnGoToScratchCardSuccessScreen, MvxReference.Strong);

            GoToPurchaseHistoryInfoScreenToken = messenger.SubscribeOnMainThread<GoToPurchaseHistoryInfoScreenMessage>(GoToPurchaseHistoryInfoScreen, MvxReference.Strong);
            OnRedeemHistoryToken = messenger.SubscribeOnMainThread<DisplayRedeemHistoryMessage>(OnRedeemHistory, MvxReference.Strong);
            OnPendingRedeemToken = messenger.SubscribeOnMainThread<DisplayPendingRedeemMessage>(OnPendingRedeem, MvxReference.Strong);
            OnDisplayTdsHistoryToken = messenger.SubscribeOnMainThread<DisplayTdsHistoryMessage>(OnDisplayTdsHistory, MvxReference.Strong);
            OnDisplayDepositeBonusHistoryToken = messenger.SubscribeOnMainThread<DisplayDepositeBonusHistory>(OnDisplayDepositeBonusHistory, MvxReference.Strong);
            OnDisplayOtherBonusHistoryToken = messenger.SubscribeOnMainThread<DisplayOtherBonusHistory>(OnDisplayOtherBonusHistory, MvxReference.Strong);
            OnGoToRedeemStatusScreenToken = messenger.SubscribeOnMainThread<GoToRedeemStatusScreenMessage>(OnGoToRedeemStatusScreen, MvxReference.Strong);
            OnRedeemCancelRequestToken = messenger.SubscribeOnMainThread<RedeemCancelRequest>(OnRedeemCancelRequest, MvxReference.Strong);
            // This handler and the three payment-method handlers below use plain Subscribe, so
            // they run on whatever thread publishes the message and may run off the UI thread.
            serverAccessToken = messenger.Subscribe<ServerAccessTokenMessage>(OnServerAccessToken, MvxReference.Strong);

            sendPaymentMethodRequestToken = messenger.Subscribe<SendPaymentMethodRequestMessage>(SendPaymentMethodRequest, MvxReference.Strong);
            // Two different message types, SendPaymentMethodRequestMessage and
            // PaymentMethodRequestMessage, are both routed to a method named
            // SendPaymentMethodRequest, each under its own token.
            paymentMethodRequestMessageToken = messenger.Subscribe<PaymentMethodRequestMessage>(SendPaymentMethodRequest, MvxReference.Strong);
            BankingConfirmAlertBoxToken = messenger.SubscribeOnMainThread<BankingConfirmAlertBox>(ShowBankingConfirmBox, MvxReference.Strong);
            newPaymentMethodRequestMessageToken = messenger.Subscribe<NewPaymentMethodRequestMessage>(SendNewPaymentMethodRequest, MvxReference.Strong);
        }

        /// <summary>
        /// Releases every subscription made in RegisterBankingMessages using the same token fields,
        /// one Unsubscribe per Subscribe. A handler added to one method needs its counterpart here,
        /// or the strong reference keeps it live.
        /// </summary>
        private void UnRegisterBankingMessages()
        {
            messenger.Unsubscribe<HistoryToggleMessage>(HistoryToggleToken);
            messenger.Unsubscribe<BankingAlertMessages>(BankingMessageToken);
            messenger.Unsubscribe<GoToBankingProfileScreenMessage>(GoToBankingProfileScreenToken);
            messenger.Unsubscribe<OnGoToRedeemScreenMessage>(OnGoToRedeemScreenToken);
            messenger.Unsubscribe<OnGoToRedeemBillingScreenMessage>(OnGoToRedeemBillingScreenToken);
            messenger.Unsubscribe<OnGoToScratchScreenMessage>(OnGoToScratchScreenToken);
            messenger.Unsubscribe<OnGoToTdsHistoryScreenMessage>(OnGoToTdsHistoryScreenToken);
            messenger.Unsubscribe<OnGoToRedeemHistoryScreenMessage>(OnGoToRedeemHistoryScreenToken);
            messenger.Unsubscribe<OnGoToBonusHistoryScreenMessage>(OnGoToBonusHistoryScreenToken);
            messenger.Unsubscribe<OnGoToBuyChipsScreenMessage>(OnGoToBuyChipsScreenToken);
            messenger.Unsubscribe<OnGoToPaymentMethodsScreenMessage>(OnGoToPaymentMethodsScreenToken);
            messenger.Unsubscribe<OnBuyChipsErrorMessage>(OnBuyChipsErrorToken);
            messenger.Unsubscribe<OnGoToBillingScreenMessage>(OnGoToBillingScreenToken);
            messenger.Unsubscribe<UpdateUserProfileMessage>(OnUpdateUserProfileToken);
            messenger.Unsubscribe<PurchaseHistoryRequestMessage>(OnPurchaseHistoryRequestToken);
            messenger.Unsubscribe<BillingInfoRequestMessage>(OnBillingInfoRequestToken);
            messenger.Unsubscribe<ProfileInfoRequestMessage>(OnProfileInfoRequestToken);
            messenger.Unsubscribe<ServerTokenExpiredMessage>(OnServerTokenExpiredToken);
            messenger.Unsubscribe<GoToCardPaymentScreenMessage>(OnGoToCardPaymentScreenToken);
            messenger.Unsubscribe<OnGoToTransactionScreenMessage>(OnGoToTransactionScreenToken);
            messenger.Unsubscribe<GoToTransactionResponseMessage>(OnGoToTransactionResponseToken);
            messenger.Unsubscribe<DismissDialogMessage>(OnDismissDialogToken);
            messenger.Unsubscribe<GoToRedeemOnlineScreenMessage>(OnGoToRedeemOnlineScreenToken);
            messenger.Unsubscribe<GoToRedeemChequeScreenMessage>(OnGoToRedeemChequeScreenToken);
            messenger.Unsubscribe<OnRedeemErrorMessage>(OnRedeemErrorToken);
            messenger.Unsubscribe<OnRetryRedeemChequeRequest>(OnRetryRedeemChequeToken);
            messenger.Unsubscribe<ScratchCardMessage>(OnScratchCardToken);
            messenger.Unsubscribe<OnGoToScratchCardConfirmScreenMessage>(OnGoToScratchCardConfirmScreenToken);
            messenger.Unsubscribe<GoToScratchCardSuccessMessage>(OnGoToScratchCardSuccessScreenToken);

            messenger.Unsubscribe<GoToPurchaseHistoryInfoScreenMessage>(GoToPurchaseHistoryInfoScreenToken);
            messenger.Unsubscribe<DisplayRedeemHistoryMessage>(OnRedeemHistoryToken);
            messenger.Unsubscribe<DisplayPendingRedeemMessage>(OnPendingRedeemToken);
            messenger.Unsubscribe<DisplayTdsHistoryMessage>(OnDisplayTdsHistoryToken);
            messenger.Unsubscribe<DisplayDepositeBonusHistory>(OnDisplayDepositeBonusHistoryToken);
            messenger.Unsubscribe<DisplayOtherBonusHistory>(OnDisplayOtherBonusHistoryToken);
            messenger.Unsubscribe<GoToRedeemStatusScreenMessage>(OnGoToRedeemStatusScreenToken);
            messenger.Unsubscribe<RedeemCancelRequest>(OnRedeemCancelRequestToken);
            messenger.Unsubscribe<ServerAccessTokenMessage>(serverAccessToken);
            messenger.Unsubscribe<SendPaymentMethodRequestMessage>(sendPaymentMethodRequestToken);
            messenger.Unsubscribe<PaymentMethodRequestMessage>(paymentMethodRequestMessageToken);
            messenger.Unsubscribe<BankingConfirmAlertBox>(BankingConfirmAlertBoxToken);
            messenger.Unsubscribe<NewPaymentMethodRequestMessage>(newPaymentMethodRequestMessageToken);

        }
        /// <summary>
        /// Asks the view model for a server access token. Its result arrives through the
        /// ServerAccessTokenMessage subscription rather than as a return value.
        /// </summary>
        public void GetServerAccessToken()
        {
            App.Logger.WriteToFile(LogTags.LOBBYVIEW.ToString(), "GetServerToken");
            _LobbyViewModel.GetServerAccessToken();
        }
        #endregion

        #region Banking Messages
        /// <summary>
        /// Fragments are looked up by tag string through the presenter and cast directly. The
        /// message is acted on only when the transaction fragment exists and is visible; otherwise
        /// it is dropped.
        /// </summary>
        void OnDismissDialog(DismissDialogMessage obj)
        {
            var frag = (TransactionFragmentView)presenter.GetFragment("TransactionFragmentView");

            if (frag != null && frag.IsVisible)
            {
                frag.DismissDialog();
            }
        }

        /// <summary>
        /// Forwards the toggle message to the banking fragment only while that fragment is visible;
        /// a hidden or absent fragment never receives it.
        /// </summary>
        void OnHistoryToggleMessage(HistoryToggleMessage obj)
        {
            var banking = (BankingFragmentView)presenter.GetFragment("BankingFragmentView");

            if (banking != null && banking.IsVisible)
            {
                banking.OnHistoryToggleMessage(obj);
            }
        }

        /// <summary>
        /// Dispatches on the message's type string. "DetailsMessage" and "RequestMessage" reach the
        /// scratch card fragment only when it is visible, and any other type value is ignored.
        /// </summary>
        void OnScratchCard(ScratchCardMessage obj)
        {
            var scratchCard = (ScratchCardFragmentView)presenter.GetFragment("ScratchCardFragmentView");
            switch (obj.type)
            {
                case "DetailsMessage":
                    if (scratchCard != null && scratchCard.IsVisible)
                    {
                        scratchCard.OnScratchCardDetailsServerTokenResponse();
                    }
                    break;
                case "RequestMessage":
                    if (scratchCard != null && scratchCard.IsVisible)
                    {
                        // The entity, request URL and key-value content are passed through
                        // unchanged, so the fragment itself builds and sends the scratch card
                        // request.
                        scratchCard.OnScratchCardRequest(obj.scratchCardEntity, obj.requestUrl, obj.contentKeyValues);
                    }
                    break;
            }



        }

        #endregion


    }
}
