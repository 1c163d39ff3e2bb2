/*
 * Routes cashier and banking messages that reach the lobby activity to whichever cashier fragment
 * is on screen, and drives the shared full-screen popup used for banking alerts and yes/no
 * confirmations. Most handlers look a fragment up by its type name through the presenter and pass
 * on the message's payload only when that fragment exists and is visible, so messages for a hidden
 * or removed screen are dropped. Expired-token notices are matched by type string to the lobby
 * view model's per-request methods. Alert and confirm boxes are inflated into FullPopUpHolder
 * after clearing whatever it held, and their button handlers later clear and hide that same
 * holder, so one popup shows at a time. Navigation handlers either refresh a visible fragment or
 * build a new one with a container-built view model and push it through the presenter.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Firebase.Analytics;
using HockeyApp;
using Java.Lang;
using Java.Util;
using MonoRummy.Global;
using MonoRummy.Messanger;
using MonoRummy.Model.Cashier;
using MonoRummy.ViewModels.Cashier;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Plugins.Messenger;
using MonoRummy;
using static MonoRummy.App;
using MonoRummy.Messenger;
using MonoRummy.Model;
using MonoRummy.Services;
using Velvolor.Android.Views.Fragments.LobbyFragments;
using Velvolor.Android.Views.Fragments.LobbyFragments.Cashier;
using Velvolor.Android.Views.Fragments.LobbyFragments.History;
using Velvolor.Android.Views.Fragments.LobbyFragments.Redeem;
using Velvolor.Android.Views.Fragments.LobbyFragments.ScratchCard;
using static Android.Support.V7.App.AlertDialog;

namespace Velvolor.Android.Views
{
    public partial class LobbyView : MvxAppCompatActivity, global::Android.App.FragmentManager.IOnBackStackChangedListener, global::Android.Locations.ILocationListener
    {
        /// <summary>
        /// Picks between two buy-chips screens by GlobalApp.Current.IsFirst: false targets
        /// BuyChipsFragmentView, true targets BuyChipsFragmentViewNew. Either way, the error text
        /// and its isVisible flag reach the page only if it is registered and currently visible.
        /// </summary>
        public void OnBuyChipsError(OnBuyChipsErrorMessage obj)
        {
            if (!GlobalApp.Current.IsFirst)
            {

                // This is a direct cast, so a fragment of another type registered under this name
                // would throw InvalidCastException. A null lookup result passes through the cast
                // and is caught by the check below.
                BuyChipsFragmentView buyChipsPage = (BuyChipsFragmentView)presenter.GetFragment("BuyChipsFragmentView");

                if (buyChipsPage != null)
                {
                    // A page that is in the back stack but not showing does not receive the error,
                    // and the message is not kept for later.
                    if (buyChipsPage.IsVisible)
                    {
                        buyChipsPage.OnError(obj.message, obj.isVisible);
                    }
                }
            }
            else if (GlobalApp.Current.IsFirst)
            {
                // Only the IsFirst branch writes a log line for this message.
                Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "OnButChipsError");
                BuyChipsFragmentViewNew buyChipsPage = (BuyChipsFragmentViewNew)presenter.GetFragment("BuyChipsFragmentViewNew");

                if (buyChipsPage != null)
                {
                    if (buyChipsPage.IsVisible)
                    {
                        buyChipsPage.OnError(obj.message, obj.isVisible);
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup-and-forward pattern for the redeem screen: the message and its isVisible
        /// flag go to RedeemFragmentView.OnError only while that screen is shown.
        /// </summary>
        public void OnRedeemError(OnRedeemErrorMessage obj)
        {
            Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "OnRedeemError");

            RedeemFragmentView redeemPage = (RedeemFragmentView)presenter.GetFragment("RedeemFragmentView");

            if (redeemPage != null)
            {
                if (redeemPage.IsVisible)
                {
                    redeemPage.OnError(obj.message, obj.isVisible);
                }
            }
        }

        /// <summary>
        /// Delivers a refreshed profile entity to the billing screen. If BillingFragmentView is not
        /// visible, the update is not kept anywhere in this class.
        /// </summary>
        public void OnUpdateUserProfile(UpdateUserProfileMessage obj)
        {
            Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "OnUpdateProfile");

            BillingFragmentView fragment = (BillingFragmentView)presenter.GetFragment("BillingFragmentView");

            if (fragment != null)
            {
                if (fragment.IsVisible)
                {
                    fragment.OnUpdateUserProfile(obj.userProfileEntity);
                }

            }
        }

        /// <summary>
        /// The null guard lets callers invoke this before _LobbyViewModel has been assigned.
        /// </summary>
        public void CancelPendingRequests()
        {
            if (_LobbyViewModel != null)
            {
                _LobbyViewModel.CancelPendingRequests();
            }
        }

        /// <summary>
        /// Hands an expired-token notice to the view-model method for the request kind named in
        /// obj.type, passing along the request URL and content key/value pairs carried by the
        /// message. For example, type "RedeemStatus" goes to OnRedeemStatusServerTokenExpired with
        /// that message's URL and pairs.
        /// </summary>
        public void OnServerTokenExpired(ServerTokenExpiredMessage obj)
        {
            Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "OnServerTokenExpired");

            // String switch matching is exact and case-sensitive, so "redeeminfo", a null type or
            // any unlisted name matches no case and the notice is ignored.
            switch (obj.type)
            {
                case "PurchaseHistory":
                    _LobbyViewModel.OnPurchaseHistoryServerTokenExpired(obj.requestUrl, obj.contentKeyValues);
                    break;

                case "ProfileInfo":
                    _LobbyViewModel.OnProfileInfoServerTokenExpired(obj.requestUrl, obj.contentKeyValues);
                    break;

                case "RedeemInfo":
                    _LobbyViewModel.OnRedeemInfoServerTokenExpired(obj.requestUrl, obj.contentKeyValues);
                    break;

                case "BillingInfo":
                    _LobbyViewModel.OnBillingInfoServerTokenExpired(obj.requestUrl, obj.contentKeyValues);
                    break;

                case "MyTicketInfo":
                    _LobbyViewModel.OnMyTicketInfoServerTokenExpired(obj.requestUrl, obj.contentKeyValues);
                    break;

                case "ScratchCard":
                    _LobbyViewModel.OnScratchCardDetailsServerTokenExpired(obj.requestUrl, obj.contentKeyValues);
                    break;

                case "RedeemHistory":
                    _LobbyViewModel.OnRedeemHistoryServerTokenExpired(obj.requestUrl, obj.contentKeyValues);
                    break;

                case "RedeemStatus":
                    _LobbyViewModel.OnRedeemStatusServerTokenExpired(obj.requestUrl, obj.contentKeyValues);
                    break;

                case "RedeemChequeRequest":
                    _LobbyViewModel.OnRedeemChequeServerTokenExpired(obj.requestUrl, obj.contentKeyValues);
                    break;
            }

        }

        /// <summary>
        /// The purchase-history, billing-info and profile-info handlers all target the same
        /// BankingFragmentView. Each passes its entity plus the request URL and content pairs, and
        /// only while that screen is visible.
        /// </summary>
        private void OnPurchaseHistoryRequest(PurchaseHistoryRequestMessage obj)
        {
            Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "OnPurchaseHistoryRequest");

            BankingFragmentView fragment = (BankingFragmentView)presenter.GetFragment("BankingFragmentView");

            if (fragment != null)
            {
                if (fragment.IsVisible)
                {
                    fragment.OnPurchaseHistoryRequest(obj.purchaseHistoryEntity, obj.requestUrl, obj.contentKeyValues);
                }

            }
        }

        private void OnBillingInfoRequest(BillingInfoRequestMessage obj)
        {
            Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "BillingINfoRequest");
            BankingFragmentView fragment = (BankingFragmentView)presenter.GetFragment("BankingFragmentView");

            if (fragment != null)
            {
                if (fragment.IsVisible)
                {
                    // Unlike the purchase-history and profile handlers, this one also hands the
                    // fragment the lobby view model.
                    fragment.OnBillingInfoRequest(obj.billingEntity, obj.requestUrl, obj.contentKeyValues, _LobbyViewModel);
                }

            }
        }

        private void OnProfileInfoRequest(ProfileInfoRequestMessage obj)
        {
            Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "OnProfileInfoRequest");
            BankingFragmentView fragment = (BankingFragmentView)presenter.GetFragment("BankingFragmentView");

            if (fragment != null)
            {
                if (fragment.IsVisible)
                {
                    fragment.ProfileInfoRequest(obj.profileEntity, obj.requestUrl, obj.contentKeyValues);
                }

            }
        }

        /// <summary>
        /// Shows a one-button alert from the BankingPopUp layout in the shared holder, then uses
        /// obj.alertType to decide what the OK button does. First the loader message is sent with
        /// its flag false, the counterpart of the true/"Please Wait..." messages sent before the
        /// new requests below.
        /// </summary>
        public void OnBankingAlertMessage(BankingAlertMessages obj)
        {
            Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "ONBankingAlertMessage");

            OnShowLoader(new LobbyLoaderMessage(this, false, ""));

            RelativeLayout.LayoutParams layoutPopUp = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
            global::Android.Views.View emailOtpPopUpView = null;
            // Inflating with a null root means the layout's own root layout parameters are not
            // applied. That is why match-parent parameters are set explicitly on the next line.
            emailOtpPopUpView = LayoutInflater.Inflate(Resource.Layout.BankingPopUp, null);
            emailOtpPopUpView.LayoutParameters = layoutPopUp;
            TextView lblPopUpTitle = emailOtpPopUpView.FindViewById<TextView>(Resource.Id.lblpopup_title);
            // Title and message text are taken as given from the alert message.
            lblPopUpTitle.Text = obj.title;
            lblPopUpTitle.SetTypeface(calibariRegular, TypefaceStyle.Normal);

            TextView lblPopUpMessage = emailOtpPopUpView.FindViewById<TextView>(Resource.Id.lblpopup_msg);
            lblPopUpMessage.Text = obj.message;

            Button btnpopup_ok = emailOtpPopUpView.FindViewById<Button>(Resource.Id.btnpopup_ok);
            btnpopup_ok.SetTypeface(calibariRegular, TypefaceStyle.Normal);

            // Clearing before adding keeps a single popup in the holder; any earlier popup view
            // and the handlers on its buttons are discarded with it.
            FullPopUpHolder.RemoveAllViews();
            FullPopUpHolder.AddView(emailOtpPopUpView);
            FullPopUpHolder.Visibility = ViewStates.Visible;

            // These calls override the typefaces set above, so the final look is a bold button in
            // calibariBold, a bold title and a normal message.
            btnpopup_ok.SetTypeface(calibariBold, TypefaceStyle.Bold);
            lblPopUpTitle.SetTypeface(calibariRegular, TypefaceStyle.Bold);
            lblPopUpMessage.SetTypeface(calibariRegular, TypefaceStyle.Normal);

            // Only the listed alert types attach a handler. With "otpok" or an unlisted type, the
            // OK button has no handler, and the popup stays until something else clears
            // FullPopUpHolder.
            switch (obj.alertType)
            {
                case "ok":
                    btnpopup_ok.Click += Btnpopup_ok_Click;
                    break;

                case "profileok":
                    // The close and the profile refetch both happen only if the holder is still
                    // visible, so a tap after it has been hidden does not start another profile
                    // request.
                    btnpopup_ok.Click += ((object o, EventArgs e) =>
                    {
                        if (FullPopUpHolder.Visibility == ViewStates.Visible)
                        {
                            FullPopUpHolder.RemoveAllViews();
                            FullPopUpHolder.Visibility = ViewStates.Gone;

                            // The loader is shown with "Please Wait..." before GetProfileInfo is
                            // requested.
                            OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));
                            _LobbyViewModel.GetProfileInfo();
                        }
                    });
                    break;

                case "redeemprofileok":
                    // Unlike profileok, this handler runs the redeem-info request on every tap,
                    // whether or not the holder was still visible.
                    btnpopup_ok.Click += ((object o, EventArgs e) =>
                    {
                        if (FullPopUpHolder.Visibility == ViewStates.Visible)
                        {
                            FullPopUpHolder.RemoveAllViews();
                            FullPopUpHolder.Visibility = ViewStates.Gone;
                        }

                        OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));
                        GetRedeemInfo();
                    });
                    break;

                case "otpok":
                    break;

                case "transFailed":

                    // Two payment-method screens exist, and the OK handler is attached if either
                    // one is visible. Whether or not it is attached, the transaction response page
                    // is dismissed straight away.
                    PaymentMethodsFragmentView paymentMethodsPageWit = (PaymentMethodsFragmentView)presenter.GetFragment("PaymentMethodsFragmentView");
                    PaymentMethodsFragmentViewNew paymentMethodsPageWithout = (PaymentMethodsFragmentViewNew)presenter.GetFragment("PaymentMethodsFragmentViewNew"); ;

                    if ((paymentMethodsPageWit != null && paymentMethodsPageWit.IsVisible) || (paymentMethodsPageWithout != null && paymentMethodsPageWithout.IsVisible))
                    {
                        btnpopup_ok.Click += Btnpopup_ok_Click;
                    }

                    DismissFragment(BankingState.TRANSACTION_RESPONSE_PAGE);
                    break;
                // Starts the pending-redeem refresh and removes the just-shown popup within the
                // same call. The user therefore sees no lasting alert for this type, and no button
                // handler is attached.
                case "redeemUpdateOk":
                    GetPendingRedeemInfo();
                    if (FullPopUpHolder.Visibility == ViewStates.Visible)
                    {
                        FullPopUpHolder.RemoveAllViews();
                        FullPopUpHolder.Visibility = ViewStates.Gone;
                    }
                    break;
                case "billing_ok":
                    // A tap closes the popup through ClearPopup.
                    btnpopup_ok.Click += ((object o, EventArgs e) =>
                    {
                        ClearPopup();
                        btnpopup_ok.Click -= Btnpopup_ok_Click;
                    });
                    break;

                case "billing_emailok":

                    // On a tap, the billing screen handles the email OTP acknowledgement first,
                    // but only if it is visible. The popup is then hidden, and it is closed even
                    // when the billing screen is gone.
                    btnpopup_ok.Click += ((object o, EventArgs e) =>
                    {
                        BillingFragmentView fragment = (BillingFragmentView)presenter.GetFragment("BillingFragmentView");

                        if (fragment != null)
                        {
                            if (fragment.IsVisible)
                            {
                                fragment.imgAlertButtonEmailOTPOK_Click();
                            }

                        }

                        if (FullPopUpHolder.Visibility == ViewStates.Visible)
                        {
                            FullPopUpHolder.RemoveAllViews();
                            FullPopUpHolder.Visibility = ViewStates.Gone;
                            btnpopup_ok.Click -= Btnpopup_ok_Click;
                        }
                    });
                    break;

                case "billing_mobileok":

                    // Same sequence as billing_emailok, but it calls the billing screen's mobile
                    // OTP handler.
                    btnpopup_ok.Click += ((object o, EventArgs e) =>
                    {
                        BillingFragmentView fragment = (BillingFragmentView)presenter.GetFragment("BillingFragmentView");

                        if (fragment != null)
                        {
                            if (fragment.IsVisible)
                            {
                                fragment.imgAlertButtonMobileOTPOK_Click();
                            }

                        }

                        if (FullPopUpHolder.Visibility == ViewStates.Visible)
                        {
                            FullPopUpHolder.RemoveAllViews();
                            FullPopUpHolder.Visibility = ViewStates.Gone;
                            btnpopup_ok.Click -= Btnpopup_ok_Click;
                        }
                    });
                    break;

            }

        }

        /// <summary>
        /// Shows a two-button confirm box from the BankingPopUpConfirm layout. A null message
        /// returns before logging or touching the holder.
        /// </summary>
        public void ShowBankingConfirmBox(BankingConfirmAlertBox obj)
        {
            if (obj == null)
                return;

            Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "SHowBankingConfirmBox");

            RelativeLayout.LayoutParams layoutPopUp = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
            global::Android.Views.View emailOtpPopUpView = null;
            emailOtpPopUpView = LayoutInflater.Inflate(Resource.Layout.BankingPopUpConfirm, null);
            emailOtpPopUpView.LayoutParameters = layoutPopUp;

            // The holder is emptied before the new view is filled in and added, so the confirm box
            // replaces any alert already showing.
            FullPopUpHolder.RemoveAllViews();


            TextView lblPopUpTitle = emailOtpPopUpView.FindViewById<TextView>(Resource.Id.lblpopup_title);
            lblPopUpTitle.Text = obj.Title;
            lblPopUpTitle.SetTypeface(calibariRegular, TypefaceStyle.Normal);

            TextView lblPopUpMessage = emailOtpPopUpView.FindViewById<TextView>(Resource.Id.lblpopup_msg);
            lblPopUpMessage.Text = obj.Message;
            lblPopUpMessage.SetTypeface(calibariRegular, TypefaceStyle.Normal);

            FullPopUpHolder.AddView(emailOtpPopUpView);
            FullPopUpHolder.Visibility = ViewStates.Visible;


            Button btnpopup_No = emailOtpPopUpView.FindViewById<Button>(Resource.Id.btnpopup_No);
            // The lambdas capture obj so each click handler receives the confirm message as a
            // third argument; the FunctionScreen and MsgFor fields then route the click.
            btnpopup_No.Click += (o, e) => { BtnBankingPopUpNo_Click(o, e, obj); };
            btnpopup_No.SetTypeface(calibariRegular, TypefaceStyle.Normal);

            Button btnpopup_Yes = emailOtpPopUpView.FindViewById<Button>(Resource.Id.btnpopup_Yes);
            btnpopup_Yes.Click += (o, e) => { BtnBankingPopUpYes_Click(o, e, obj); };
            btnpopup_Yes.SetTypeface(calibariRegular, TypefaceStyle.Normal);
        }

        /// <summary>
        /// For REDEEMHISTORY, both the update and the cancel confirmations only remove the redeem
        /// popup from the visible history screen, and no request is sent. Other FunctionScreen
        /// values skip the switch. In every case the shared holder is closed afterwards.
        /// </summary>
        private void BtnBankingPopUpNo_Click(object sender, EventArgs e, BankingConfirmAlertBox obj)
        {
            Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "BtnBankingPopUpNo");
            switch (obj.FunctionScreen)
            {
                case "REDEEMHISTORY":
                    RedeemHistoryFragmentView redeemHistoryFragmentView = (RedeemHistoryFragmentView)presenter.GetFragment("RedeemHistoryFragmentView");

                    if (obj.MsgFor == "updateRedeemConfirm")
                    {
                        if (redeemHistoryFragmentView != null)
                        {
                            if (redeemHistoryFragmentView.IsVisible)
                            {
                                redeemHistoryFragmentView.RemoveRdeemPopUp();
                            }
                        }
                    }
                    else if (obj.MsgFor == "cancelRedeemConfirm")
                    {
                        if (redeemHistoryFragmentView != null)
                        {
                            if (redeemHistoryFragmentView.IsVisible)
                            {
                                redeemHistoryFragmentView.RemoveRdeemPopUp();
                            }
                        }
                    }
                    break;
            }


            if (FullPopUpHolder.Visibility == ViewStates.Visible)
            {
                FullPopUpHolder.RemoveAllViews();
                FullPopUpHolder.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// For REDEEMHISTORY, MsgFor chooses between an update request and a cancel request. Each
        /// is started after the history screen's own popup is removed, and only while that screen
        /// is visible. For TRANSACTION_FRAGMENT, outstanding view-model requests are cancelled
        /// first, then the transaction screen handles the yes, then the presenter drops the top
        /// fragment.
        /// </summary>
        private void BtnBankingPopUpYes_Click(object sender, EventArgs e, BankingConfirmAlertBox obj)
        {
            switch (obj.FunctionScreen)
            {
                case "REDEEMHISTORY":
                    RedeemHistoryFragmentView redeemHistoryFragmentView = (RedeemHistoryFragmentView)presenter.GetFragment("RedeemHistoryFragmentView");

                    if (obj.MsgFor == "updateRedeemConfirm")
                    {
                        if (redeemHistoryFragmentView != null)
                        {
                            if (redeemHistoryFragmentView.IsVisible)
                            {
                                redeemHistoryFragmentView.RemoveRdeemPopUp();
                                redeemHistoryFragmentView.processUpdateRedeemRequest();
                            }
                        }
                    }
                    else if (obj.MsgFor == "cancelRedeemConfirm")
                    {
                        if (redeemHistoryFragmentView != null)
                        {
                            if (redeemHistoryFragmentView.IsVisible)
                            {
                                redeemHistoryFragmentView.RemoveRdeemPopUp();
                                redeemHistoryFragmentView.processCancelRedeemRequest();
                            }
                        }
                    }

                    break;

                case "TRANSACTION_FRAGMENT":

                    TransactionFragmentView transactionFragmentView = (TransactionFragmentView)presenter.GetFragment("TransactionFragmentView");

                    if (transactionFragmentView != null)
                    {
                        if (transactionFragmentView.IsVisible)
                        {
                            _LobbyViewModel.CancelPendingRequests();
                            transactionFragmentView.OnAlertButtonYes_Click();
                            // RemoveLastFragment runs after OnAlertButtonYes_Click, so the
                            // transaction screen is still current while it handles the
                            // confirmation.
                            presenter.RemoveLastFragment();
                        }
                    }
                    break;
            }
            // The holder is closed for every FunctionScreen, including values that have no case
            // above.
            if (FullPopUpHolder.Visibility == ViewStates.Visible)
            {
                FullPopUpHolder.RemoveAllViews();
                FullPopUpHolder.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Public entry point, also used by the redeemprofileok handler, that logs and asks the
        /// view model for redeem info.
        /// </summary>
        public void GetRedeemInfo()
        {
            Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "GetRedeemInfo");
            _LobbyViewModel.GetRedeemInfo();
        }

        /// <summary>
        /// The refresh happens only while RedeemHistoryFragmentView is visible. The fragment is
        /// notified first, then the view model is asked for pending redeem info.
        /// </summary>
        private void GetPendingRedeemInfo()
        {
            Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "GetPendingRedeemInfo");
            RedeemHistoryFragmentView redeemHistoryFragmentView = (RedeemHistoryFragmentView)presenter.GetFragment("RedeemHistoryFragmentView");
            if (redeemHistoryFragmentView != null)
            {
                if (redeemHistoryFragmentView.IsVisible)
                {
                    redeemHistoryFragmentView.OnPendingRedeemInfo();
                    _LobbyViewModel.PendingRedeemInfo();
                }
            }
        }

        /// <summary>
        /// The handlers for redeem history, pending redeem, TDS history and both bonus histories
        /// share one shape: the entity goes to the named fragment only while it is visible, and
        /// otherwise it is dropped.
        /// </summary>
        private void OnRedeemHistory(DisplayRedeemHistoryMessage obj)
        {
            RedeemHistoryFragmentView redeemHistoryFragmentView = (RedeemHistoryFragmentView)presenter.GetFragment("RedeemHistoryFragmentView");
            if (redeemHistoryFragmentView != null)
            {
                if (redeemHistoryFragmentView.IsVisible)
                {
                    redeemHistoryFragmentView.DisplayRedeemHistory(obj.redeemHistoryEntity);
                }
            }
        }

        private void OnPendingRedeem(DisplayPendingRedeemMessage obj)
        {
            RedeemHistoryFragmentView redeemHistoryFragmentView = (RedeemHistoryFragmentView)presenter.GetFragment("RedeemHistoryFragmentView");
            if (redeemHistoryFragmentView != null)
            {
                if (redeemHistoryFragmentView.IsVisible)
                {
                    redeemHistoryFragmentView.DisplayPendingRedeem(obj.pendingRedeemEntity);
                }
            }
        }

        private void OnDisplayTdsHistory(DisplayTdsHistoryMessage obj)
        {
            TdsHistoryFragmentView tdsHistoryFragmentView = (TdsHistoryFragmentView)presenter.GetFragment("TdsHistoryFragmentView");
            if (tdsHistoryFragmentView != null)
            {
                if (tdsHistoryFragmentView.IsVisible)
                {
                    tdsHistoryFragmentView.OnDisplayTdsHistory(obj.tdsHistoryEntity);
                }
            }
        }

        /// <summary>
        /// Deposit-bonus and other-bonus data both go to the same BonusHistoryFragmentView, through
        /// separate display methods.
        /// </summary>
        private void OnDisplayDepositeBonusHistory(DisplayDepositeBonusHistory obj)
        {
            BonusHistoryFragmentView bonusHistoryFragmentView = (BonusHistoryFragmentView)presenter.GetFragment("BonusHistoryFragmentView");
            if (bonusHistoryFragmentView != null)
            {
                if (bonusHistoryFragmentView.IsVisible)
                {
                    bonusHistoryFragmentView.DisplayDepositeBonusHistory(obj.depositeBonusHistoryEntity);
                }
            }
        }

        private void OnDisplayOtherBonusHistory(DisplayOtherBonusHistory obj)
        {
            BonusHistoryFragmentView bonusHistoryFragmentView = (BonusHistoryFragmentView)presenter.GetFragment("BonusHistoryFragmentView");
            if (bonusHistoryFragmentView != null)
            {
                if (bonusHistoryFragmentView.IsVisible)
                {
                    bonusHistoryFragmentView.DisplayOtherBonusHistory(obj.otherBonusHistoryEntity);
                }
            }
        }

        /// <summary>
        /// Passes the cheque entity, request URL and content pairs to the redeem cheque screen, but
        /// only while it is visible.
        /// </summary>
        private void OnRetryRedeemCheque(OnRetryRedeemChequeRequest obj)
        {
            RedeemChequeFragmentView fragment = (RedeemChequeFragmentView)presenter.GetFragment("RedeemChequeFragmentView");

            if (fragment != null)
            {
                if (fragment.IsVisible)
                {
                    fragment.OnRetryRedeemCheque(obj.redeemChequeEntity, obj.requestUrl, obj.contentKeyValues);
                }

            }
        }

        /// <summary>
        /// Sets currentFragment to "My Profile" and sends the loader message with a false flag. It
        /// then either rebinds a visible BankingProfileFragmentView with the new entity and sets
        /// the lobby top title, or builds and shows a new profile fragment; the new-fragment branch
        /// does not set the title here.
        /// </summary>
        public void OnGoToBankingProfile(GoToBankingProfileScreenMessage obj)
        {
            Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "OnGoToBankingProfile");
            currentFragment = "My Profile";
            OnShowLoader(new LobbyLoaderMessage(this, false, ""));

            BankingProfileFragmentView fragment = (BankingProfileFragmentView)presenter.GetFragment("BankingProfileFragmentView");

            if (fragment != null && fragment.IsVisible)
            {
                fragment.BindProfile(obj.profileEntity);
                FindViewById<TextView>(Resource.Id.lbl_Lobby_Top_Title).Text = "My Profile";
            }
            else
            {
                // Mvx.IocConstruct builds the view model through the MvvmCross container,
                // resolving its constructor dependencies. The profile entity reaches the fragment
                // through its constructor.
                BankingProfileViewModel viewModel = Mvx.IocConstruct<BankingProfileViewModel>();
                BankingProfileFragmentView bankingProfileFragmentView = new BankingProfileFragmentView(obj.profileEntity) { ViewModel = viewModel };
                presenter.ShowFragment(bankingProfileFragmentView, true);
            }
        }

        /// <summary>
        /// If the confirm screen is visible, the existing instance is shown again and
        /// obj.scratchCardEntity is not passed to it, so it keeps the entity it was built with.
        /// Otherwise a new screen is built from the message's entity with a container-built view
        /// model.
        /// </summary>
        public void OnGoToScratchCardConfirmScreen(OnGoToScratchCardConfirmScreenMessage obj)
        {
            // Scratch card screens record "Cashier" in currentFragment, whereas the profile screen
            // records "My Profile".
            currentFragment = "Cashier";
            ScratchCardConfirmFragmentView fragment = (ScratchCardConfirmFragmentView)presenter.GetFragment("ScratchCardConfirmFragmentView");

            if (fragment != null && fragment.IsVisible)
            {
                presenter.ShowFragment(fragment, true);
            }
            else
            {
                ScratchCardConfirmViewModel viewModel = Mvx.IocConstruct<ScratchCardConfirmViewModel>();
                ScratchCardConfirmFragmentView scratchCardConfirmFragmentView = new ScratchCardConfirmFragmentView(obj.scratchCardEntity) { ViewModel = viewModel };
                presenter.ShowFragment(scratchCardConfirmFragmentView, true);
            }

        }

        /// <summary>
        /// Mirrors the confirm-screen flow for the success screen: a visible instance is re-shown
        /// without the new entity, and otherwise a new one is built from obj.scratchCardEntity.
        /// </summary>
        public void OnGoToScratchCardSuccessScreen(GoToScratchCardSuccessMessage obj)
        {
            currentFragment = "Cashier";
            ScratchCardSuccessFragmentView fragment = (ScratchCardSuccessFragmentView)presenter.GetFragment("ScratchCardSuccessFragmentView");

            if (fragment != null && fragment.IsVisible)
            {
                presenter.ShowFragment(fragment, true);
            }
            else
            {
                ScratchCardSuccessViewModel viewModel = Mvx.IocConstruct<ScratchCardSuccessViewModel>();
                ScratchCardSuccessFragmentView scratchCardSuccessFragmentView = new ScratchCardSuccessFragmentView(obj.scratchCardEntity) { ViewModel = viewModel };
                presenter.ShowFragment(scratchCardSuccessFragmentView, true);
            }
        }

    }

}
