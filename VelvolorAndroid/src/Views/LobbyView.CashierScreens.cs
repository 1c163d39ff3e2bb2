/*
 * Cashier navigation for the lobby activity. Message handlers set currentFragment to "Cashier" and
 * then either reuse the fragment the presenter already holds under that type's name, or build a
 * new fragment around a freshly IoC-constructed view model and push it with ShowFragment. Some
 * handlers first remove a billing fragment and pop the back stack, or drop the presenter's last
 * fragment, so the new screen takes that place instead of stacking on it. Redeem-history click
 * handlers forward to the visible RedeemHistoryFragmentView. Network work, such as redeem update
 * and cancel requests, is passed through to _LobbyViewModel, and those requests are built only
 * while a server access token model exists.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Firebase.Analytics;
using Java.Interop;
using MonoRummy;
using MonoRummy.Global;
using static MonoRummy.Global.GlobalApp;
using MonoRummy.Messanger;
using MonoRummy.Messenger;
using MonoRummy.Model;
using MonoRummy.Model.Cashier;
using MonoRummy.PG;
using MonoRummy.Services;
using MonoRummy.ViewModels;
using MonoRummy.ViewModels.Cashier;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using Newtonsoft.Json;
using Velvolor.Android.Views.Fragments;
using Velvolor.Android.Views.Fragments.LobbyFragments.Cashier;
using Velvolor.Android.Views.Fragments.LobbyFragments.History;
using Velvolor.Android.Views.Fragments.LobbyFragments.Redeem;
using Velvolor.Android.Views.Fragments.LobbyFragments.ScratchCard;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velvolor.Android.Views
{
    public partial class LobbyView : MvxAppCompatActivity, FragmentManager.IOnBackStackChangedListener, ILocationListener
    {
        #region Cashier
        /// <summary>
        /// An existing fragment is reused only when it is also visible; a hidden or detached
        /// instance under the same name is ignored, and a new one is built from the message's
        /// purchaseHistoryEntity.
        /// </summary>
        public void GoToPurchaseHistoryInfoScreen(GoToPurchaseHistoryInfoScreenMessage obj)
        {
            // Records the cashier as the active lobby section before the fragment change. Every
            // GoTo handler in this region writes the same value first.
            currentFragment = "Cashier";
            PurchaseHistoryFragmentView purchaseHistoryFragmentView;
            purchaseHistoryFragmentView = (PurchaseHistoryFragmentView)presenter.GetFragment("PurchaseHistoryFragmentView");
            if (purchaseHistoryFragmentView != null && purchaseHistoryFragmentView.IsVisible == true)
            {
                presenter.ShowFragment(purchaseHistoryFragmentView, true);
            }
            else
            {
                // The view model is built through the MvvmCross IoC container, so its constructor
                // dependencies are resolved there. It is attached through the initializer before
                // the fragment is shown.
                PurchaseHistoryViewModel purchaseHistoryViewModel = Mvx.IocConstruct<PurchaseHistoryViewModel>();
                PurchaseHistoryFragmentView _porchaseHistoryFragmentView = new PurchaseHistoryFragmentView(obj.purchaseHistoryEntity) { ViewModel = purchaseHistoryViewModel };
                presenter.ShowFragment(_porchaseHistoryFragmentView, true);
            }
        }
        /// <summary>
        /// Opens the redeem screen with the profile info carried by the message, optionally
        /// clearing the redeem billing screen first.
        /// </summary>
        public void OnGoToRedeem(OnGoToRedeemScreenMessage obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "OnGoToRedeem");

            currentFragment = "Cashier";
            // Sends the loader handler a message with false and empty text before any fragment
            // work, so the loader state is set whether the redeem fragment is rebound or newly
            // shown.
            OnShowLoader(new LobbyLoaderMessage(this, false, ""));

            // When the message asks for a close, the redeem billing fragment is removed in its own
            // committed transaction and one back-stack entry is popped. This keeps the billing
            // screen from staying underneath the redeem screen.
            if (obj.isNeedToClose)
            {
                RedeemBillingFragmentView billingFragmentView;
                billingFragmentView = (RedeemBillingFragmentView)presenter.GetFragment("RedeemBillingFragmentView");
                if (billingFragmentView != null)
                {
                    presenter._fragmentManager.BeginTransaction().Remove(billingFragmentView).Commit();
                    // Pops only when an entry exists; with an empty back stack the removal alone
                    // is done.
                    if (presenter._fragmentManager.BackStackEntryCount > 0)
                    {
                        presenter._fragmentManager.PopBackStack();
                    }
                }
            }

            RedeemFragmentView redeemFragmentView;
            redeemFragmentView = (RedeemFragmentView)presenter.GetFragment("RedeemFragmentView");
            // A visible redeem fragment is refreshed in place through BindInfo with the new
            // profile info, with no fragment transaction; only a missing or hidden one gets a new
            // instance.
            if (redeemFragmentView != null && redeemFragmentView.IsVisible == true)
            {
                redeemFragmentView.BindInfo(obj.redeemProfileInfoEntity);
            }
            else
            {
                RedeemViewModel redeemViewModel = Mvx.IocConstruct<RedeemViewModel>();
                RedeemFragmentView _redeemFragmentView = new RedeemFragmentView(obj.redeemProfileInfoEntity) { ViewModel = redeemViewModel };
                presenter.ShowFragment(_redeemFragmentView, true);
            }
        }

        /// <summary>
        /// Same reuse-or-create pattern as the other cashier screens. A new billing fragment is
        /// seeded with the message's redeemProfileInfoEntity, while a reused visible one keeps the
        /// data it already has.
        /// </summary>
        private void OnGoToRedeemBilling(OnGoToRedeemBillingScreenMessage obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "OnGoToRedeemBilling");
            currentFragment = "Cashier";
            RedeemBillingFragmentView redeemBillingFragmentView;
            redeemBillingFragmentView = (RedeemBillingFragmentView)presenter.GetFragment("RedeemBillingFragmentView");
            if (redeemBillingFragmentView != null && redeemBillingFragmentView.IsVisible == true)
            {
                presenter.ShowFragment(redeemBillingFragmentView, true);
            }
            else
            {
                RedeemBillingViewModel redeemBillingViewModel = Mvx.IocConstruct<RedeemBillingViewModel>();
                RedeemBillingFragmentView _redeemBillingFragmentView = new RedeemBillingFragmentView(obj.redeemProfileInfoEntity) { ViewModel = redeemBillingViewModel };
                presenter.ShowFragment(_redeemBillingFragmentView, true);
            }
        }

        /// <summary>
        /// The scratch card fragment takes no constructor data, so the message's payload is not
        /// read here.
        /// </summary>
        public void OnGoToScratchScreen(OnGoToScratchScreenMessage obj)
        {
            currentFragment = "Cashier";
            ScratchCardFragmentView scratchCardFragmentView;
            scratchCardFragmentView = (ScratchCardFragmentView)presenter.GetFragment("ScratchCardFragmentView");
            if (scratchCardFragmentView != null && scratchCardFragmentView.IsVisible == true)
            {
                presenter.ShowFragment(scratchCardFragmentView, true);
            }
            else
            {
                ScratchCardViewModel scratchCardViewModel = Mvx.IocConstruct<ScratchCardViewModel>();
                ScratchCardFragmentView _scratchCardFragmentView = new ScratchCardFragmentView() { ViewModel = scratchCardViewModel };
                presenter.ShowFragment(_scratchCardFragmentView, true);
            }
        }

        /// <summary>
        /// The TDS history fragment is built without arguments, so it gets its data from elsewhere,
        /// such as GetTDSHistoryInfo further down.
        /// </summary>
        public void OnGoToTdsHistoryScreen(OnGoToTdsHistoryScreenMessage obj)
        {
            currentFragment = "Cashier";
            TdsHistoryFragmentView tdsHistoryFragmentView;
            tdsHistoryFragmentView = (TdsHistoryFragmentView)presenter.GetFragment("TdsHistoryFragmentView");
            if (tdsHistoryFragmentView != null && tdsHistoryFragmentView.IsVisible == true)
            {
                presenter.ShowFragment(tdsHistoryFragmentView, true);
            }
            else
            {
                TdsHistoryViewModel tdsHistoryViewModel = Mvx.IocConstruct<TdsHistoryViewModel>();
                TdsHistoryFragmentView _tdsHistoryFragmentView = new TdsHistoryFragmentView() { ViewModel = tdsHistoryViewModel };
                presenter.ShowFragment(_tdsHistoryFragmentView, true);
            }
        }
        /// <summary>
        /// Passes isFromRedeemScreen into a new history fragment. A visible fragment that is reused
        /// keeps the flag it was created with.
        /// </summary>
        public void OnGoToRedeemHistoryScreen(OnGoToRedeemHistoryScreenMessage obj)
        {
            currentFragment = "Cashier";
            RedeemHistoryFragmentView redeemHistoryFragmentView;
            redeemHistoryFragmentView = (RedeemHistoryFragmentView)presenter.GetFragment("RedeemHistoryFragmentView");
            if (redeemHistoryFragmentView != null && redeemHistoryFragmentView.IsVisible == true)
            {
                presenter.ShowFragment(redeemHistoryFragmentView, true);
            }
            else
            {
                RedeemHistoryViewModel redeemHistoryViewModel = Mvx.IocConstruct<RedeemHistoryViewModel>();
                RedeemHistoryFragmentView _redeemHistoryFragmentView = new RedeemHistoryFragmentView(obj.isFromRedeemScreen) { ViewModel = redeemHistoryViewModel };
                presenter.ShowFragment(_redeemHistoryFragmentView, true);
            }
        }
        /// <summary>
        /// The bonus history fragment is built without arguments; GetDepositBonusHistoryInfo and
        /// GetOtherBonusHistoryInfo below forward its data requests.
        /// </summary>
        public void OnGoToBonusHistoryScreen(OnGoToBonusHistoryScreenMessage obj)
        {
            currentFragment = "Cashier";
            BonusHistoryFragmentView bonusHistoryFragmentView;
            bonusHistoryFragmentView = (BonusHistoryFragmentView)presenter.GetFragment("BonusHistoryFragmentView");
            if (bonusHistoryFragmentView != null && bonusHistoryFragmentView.IsVisible == true)
            {
                presenter.ShowFragment(bonusHistoryFragmentView, true);
            }
            else
            {
                BonusHistoryViewModel bonusHistoryViewModel = Mvx.IocConstruct<BonusHistoryViewModel>();
                BonusHistoryFragmentView _bonusHistoryFragmentView = new BonusHistoryFragmentView() { ViewModel = bonusHistoryViewModel };
                presenter.ShowFragment(_bonusHistoryFragmentView, true);
            }
        }
        /// <summary>
        /// Opens the buy-chips screen, optionally clearing the billing screen first, and picks
        /// between two fragment classes for a new instance.
        /// </summary>
        public void OnGoToBuyChipsScreen(OnGoToBuyChipsScreenMessage obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "OnGoToBuyChipsScreen");
            currentFragment = "Cashier";


            // Mirrors the redeem close path. The BillingFragmentView is removed and one back-stack
            // entry is popped, but only when that fragment is found.
            if (obj.isNeedClose)
            {
                BillingFragmentView billingFragmentView;
                billingFragmentView = (BillingFragmentView)presenter.GetFragment("BillingFragmentView");
                if (billingFragmentView != null)
                {
                    presenter._fragmentManager.BeginTransaction().Remove(billingFragmentView).Commit();
                    if (presenter._fragmentManager.BackStackEntryCount > 0)
                    {
                        presenter._fragmentManager.PopBackStack();
                    }
                }
            }

            BuyChipsFragmentView buyChipsFragmentView;
            buyChipsFragmentView = (BuyChipsFragmentView)presenter.GetFragment("BuyChipsFragmentView");
            if (buyChipsFragmentView != null && buyChipsFragmentView.IsVisible == true)
            {
                // A visible buy-chips fragment is refreshed through its parameterless BindInfo
                // instead of being shown again.
                buyChipsFragmentView.BindInfo();
            }
            else
            {
                BuyChipsViewModel buyChipsViewModel = Mvx.IocConstruct<BuyChipsViewModel>();
                // GlobalApp.Current.IsFirst chooses BuyChipsFragmentViewNew when true and
                // BuyChipsFragmentView when false. Both get the same kind of view model and the
                // lobby view model reference.
                if (GlobalApp.Current.IsFirst)
                {
                    BuyChipsFragmentViewNew _buyChipsFragmentView = new BuyChipsFragmentViewNew() { ViewModel = buyChipsViewModel };
                    // Hands the fragment this activity's lobby view model directly, so the
                    // fragment can call it without going through the activity.
                    _buyChipsFragmentView._lobbyViewModel = _LobbyViewModel;
                    presenter.ShowFragment(_buyChipsFragmentView, true);
                }
                else
                {
                    BuyChipsFragmentView _buyChipsFragmentView = new BuyChipsFragmentView() { ViewModel = buyChipsViewModel };
                    _buyChipsFragmentView._lobbyViewModel = _LobbyViewModel;
                    presenter.ShowFragment(_buyChipsFragmentView, true);
                }

            }
        }
        /// <summary>
        /// Only the "New" payment-methods fragment class is used here, and it is looked up under
        /// its own name.
        /// </summary>
        public void OnGoToPaymentMethodsScreen(OnGoToPaymentMethodsScreenMessage obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "OnGoToPaymentMethodScreen");
            currentFragment = "Cashier";
            PaymentMethodsFragmentViewNew paymentMethodsFragmentView;
            paymentMethodsFragmentView = (PaymentMethodsFragmentViewNew)presenter.GetFragment("PaymentMethodsFragmentViewNew");
            if (paymentMethodsFragmentView != null && paymentMethodsFragmentView.IsVisible == true)
            {
                presenter.ShowFragment(paymentMethodsFragmentView, true);
            }
            else
            {
                PaymentMethodsViewModel paymentMethodsViewModel = Mvx.IocConstruct<PaymentMethodsViewModel>();
                PaymentMethodsFragmentViewNew _paymentMethodsFragmentView = new PaymentMethodsFragmentViewNew() { ViewModel = paymentMethodsViewModel };
                presenter.ShowFragment(_paymentMethodsFragmentView, true);
            }
        }
        /// <summary>
        /// A new billing fragment is seeded with obj.billingEntity; a visible one is re-shown with
        /// the data it already holds.
        /// </summary>
        public void OnGoToBillingScreen(OnGoToBillingScreenMessage obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "OnGoToBillingScreen");
            currentFragment = "Cashier";
            BillingFragmentView billingFragmentView;
            billingFragmentView = (BillingFragmentView)presenter.GetFragment("BillingFragmentView");
            if (billingFragmentView != null && billingFragmentView.IsVisible == true)
            {
                presenter.ShowFragment(billingFragmentView, true);
            }
            else
            {
                BillingViewModel billingViewModel = Mvx.IocConstruct<BillingViewModel>();
                BillingFragmentView _billingFragmentView = new BillingFragmentView(obj.billingEntity) { ViewModel = billingViewModel };
                presenter.ShowFragment(_billingFragmentView, true);
            }
        }
        /// <summary>
        /// Opens the card entry screen. The card kind comes from the message's screenName, and the
        /// payment SDK object and current card type are carried into the fragment.
        /// </summary>
        public void OnGoToCardPaymentScreen(GoToCardPaymentScreenMessage obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "OnGoToCardPaymentScreen");

            currentFragment = "Cashier";
            // The view model is constructed before the switch, so it is created even when an
            // existing fragment is reused or no case matches.
            CreditDebitCardViewModel creditDebitViewModel = Mvx.IocConstruct<CreditDebitCardViewModel>();
            CreditDebitCardFragmentView creditDebitCardFragmentView;
            creditDebitCardFragmentView = (CreditDebitCardFragmentView)presenter.GetFragment("CreditDebitCardFragmentView");

            // "CreditCard" maps to CardPaymentType.CREDIT and "DebitCard" to DEBIT. Any other
            // name, or a different case, matches no branch, so nothing is shown beyond the logging
            // and the currentFragment update.
            switch (obj.screenName)
            {
                case "CreditCard":
                    // Both cases look up the same "CreditDebitCardFragmentView" name. A visible
                    // card fragment is re-shown as is, even if it was opened for the other card
                    // type.
                    if (creditDebitCardFragmentView != null && creditDebitCardFragmentView.IsVisible == true)
                    {
                        presenter.ShowFragment(creditDebitCardFragmentView, true);
                    }
                    else
                    {
                        CreditDebitCardFragmentView _creditDebitCardFragmentView = new CreditDebitCardFragmentView(obj.paymentSDK, CardPaymentType.CREDIT, obj.currentCardType) { ViewModel = creditDebitViewModel };
                        presenter.ShowFragment(_creditDebitCardFragmentView, true);
                    }
                    break;
                case "DebitCard":
                    if (creditDebitCardFragmentView != null && creditDebitCardFragmentView.IsVisible == true)
                    {
                        presenter.ShowFragment(creditDebitCardFragmentView, true);
                    }
                    else
                    {
                        CreditDebitCardFragmentView _creditDebitCardFragmentView = new CreditDebitCardFragmentView(obj.paymentSDK, CardPaymentType.DEBIT, obj.currentCardType) { ViewModel = creditDebitViewModel };
                        presenter.ShowFragment(_creditDebitCardFragmentView, true);
                    }
                    break;
            }
        }

        /// <summary>
        /// A new transaction fragment receives the payment SDK and the payment URL from the
        /// message; a visible one is re-shown unchanged.
        /// </summary>
        public void OnGoToTransactionScreen(OnGoToTransactionScreenMessage obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "OnGoToTransactionScreen");
            currentFragment = "Cashier";
            TransactionFragmentView transactionFragmentView;
            transactionFragmentView = (TransactionFragmentView)presenter.GetFragment("TransactionFragmentView");
            if (transactionFragmentView != null && transactionFragmentView.IsVisible == true)
            {
                presenter.ShowFragment(transactionFragmentView, true);
            }
            else
            {
                TransactionViewModel transactionViewModel = Mvx.IocConstruct<TransactionViewModel>();
                TransactionFragmentView _transactionFragmentView = new TransactionFragmentView(obj.paymentSDK, obj.citrusPaymentUrl) { ViewModel = transactionViewModel };
                presenter.ShowFragment(_transactionFragmentView, true);
            }
        }
        /// <summary>
        /// As with the redeem screen, a visible online-redeem fragment is rebound with the new
        /// redeemUserEntity, and only otherwise is a fresh fragment pushed.
        /// </summary>
        public void OnGoToRedeemOnlineScreen(GoToRedeemOnlineScreenMessage obj)
        {
            currentFragment = "Cashier";
            RedeemOnlineFragmentView redeemOnlineFragmentView;
            redeemOnlineFragmentView = (RedeemOnlineFragmentView)presenter.GetFragment("RedeemOnlineFragmentView");
            if (redeemOnlineFragmentView != null && redeemOnlineFragmentView.IsVisible == true)
            {
                redeemOnlineFragmentView.BindInfo(obj.redeemUserEntity);
            }
            else
            {
                RedeemOnlineViewModel redeemOnlineViewModel = Mvx.IocConstruct<RedeemOnlineViewModel>();
                RedeemOnlineFragmentView _redeemOnlineFragmentView = new RedeemOnlineFragmentView(obj.redeemUserEntity) { ViewModel = redeemOnlineViewModel };
                presenter.ShowFragment(_redeemOnlineFragmentView, true);
            }
        }

        /// <summary>
        /// Same rebind-or-create flow as the online redeem screen, for the cheque redeem fragment
        /// and its redeemUserEntity.
        /// </summary>
        public void OnGoToRedeemChequeScreen(GoToRedeemChequeScreenMessage obj)
        {
            currentFragment = "Cashier";
            RedeemChequeFragmentView redeemChequeFragmentView;
            redeemChequeFragmentView = (RedeemChequeFragmentView)presenter.GetFragment("RedeemChequeFragmentView");
            if (redeemChequeFragmentView != null && redeemChequeFragmentView.IsVisible == true)
            {
                redeemChequeFragmentView.BindInfo(obj.redeemUserEntity);
            }
            else
            {
                RedeemChequeViewModel redeemChequeViewModel = Mvx.IocConstruct<RedeemChequeViewModel>();
                RedeemChequeFragmentView _redeemChequeFragmentView = new RedeemChequeFragmentView(obj.redeemUserEntity) { ViewModel = redeemChequeViewModel };
                presenter.ShowFragment(_redeemChequeFragmentView, true);
            }
        }

        /// <summary>
        /// Shows the payment result from obj.response in place of the screen on top.
        /// </summary>
        public void OnGoToTransactionResponse(GoToTransactionResponseMessage obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "OnGoToTransactionResponse");
            currentFragment = "Cashier";
            // The presenter's last fragment is removed before the lookup, so the result screen
            // replaces the one on top instead of being pushed over it. The lookup therefore runs
            // against the stack after that removal.
            presenter.RemoveLastFragment();
            NewTransactionResponseFragmentView transactionResponseFragmentView;
            transactionResponseFragmentView = (NewTransactionResponseFragmentView)presenter.GetFragment("NewTransactionResponseFragmentView");
            if (transactionResponseFragmentView != null && transactionResponseFragmentView.IsVisible == true)
            {
                presenter.ShowFragment(transactionResponseFragmentView, true);
            }
            else
            {
                TransactionResponseViewModel transactionResponseViewModel = Mvx.IocConstruct<TransactionResponseViewModel>();
                NewTransactionResponseFragmentView _transactionResponseFragmentView = new NewTransactionResponseFragmentView(obj.response) { ViewModel = transactionResponseViewModel };
                presenter.ShowFragment(_transactionResponseFragmentView, true);
            }
        }
        /// <summary>
        /// Follows the same remove-last-then-show order as the transaction result. A new status
        /// fragment gets the cancelled flag, amount and redeem id, plus the lobby view model
        /// reference.
        /// </summary>
        public void OnGoToRedeemStatusScreen(GoToRedeemStatusScreenMessage obj)
        {
            currentFragment = "Cashier";
            presenter.RemoveLastFragment();
            RedeemStatusFragmentView redeemStatusFragmentView;
            redeemStatusFragmentView = (RedeemStatusFragmentView)presenter.GetFragment("RedeemStatusFragmentView");
            if (redeemStatusFragmentView != null && redeemStatusFragmentView.IsVisible == true)
            {
                presenter.ShowFragment(redeemStatusFragmentView, true);
            }
            else
            {
                RedeemStatusViewModel redeemStatusViewModel = Mvx.IocConstruct<RedeemStatusViewModel>();
                RedeemStatusFragmentView _redeemStatusFragmentView = new RedeemStatusFragmentView(obj.isCancelled, obj.amount, obj.redeem_id) { ViewModel = redeemStatusViewModel };
                _redeemStatusFragmentView._lobbyViewModel = _LobbyViewModel;
                presenter.ShowFragment(_redeemStatusFragmentView, true);
            }
        }

        /// <summary>
        /// Relays a cancel request's entity, id, URL and form pairs to the redeem history fragment.
        /// If that fragment is absent or not visible, the message is dropped.
        /// </summary>
        private void OnRedeemCancelRequest(RedeemCancelRequest obj)
        {
            RedeemHistoryFragmentView redeemHistoryFragment = (RedeemHistoryFragmentView)presenter.GetFragment("RedeemHistoryFragmentView");
            if (redeemHistoryFragment != null && redeemHistoryFragment.IsVisible == true)
            {
                redeemHistoryFragment.OnRedeemCancelRequest(obj.cancelRedeemEntity, obj.redeem_id, obj.requestUrl, obj.contentKeyValues);
            }
        }

        /// <summary>
        /// Export publishes this method to Java under the given name, so a layout onClick attribute
        /// with that name can call it. The clicked view is passed in as imgBtn.
        /// </summary>
        [Export("imgRedeemEdit_Click")]
        public void imgRedeemEdit_Click(View imgBtn)
        {
            // A null view is ignored before any fragment lookup.
            if (imgBtn != null)
            {
                RedeemHistoryFragmentView redeemHistoryFragment = (RedeemHistoryFragmentView)presenter.GetFragment("RedeemHistoryFragmentView");
                if (redeemHistoryFragment != null && redeemHistoryFragment.IsVisible == true)
                {
                    // The clicked view itself is handed over, so the fragment can work out which
                    // redeem row was tapped from it.
                    redeemHistoryFragment.displayRedeemUpdatePanel(imgBtn);
                }
            }
        }

        /// <summary>
        /// Same Export-based click routing as the edit button. Here the view goes to
        /// cancelRedeemRequest without a null check, and only when the history fragment is visible.
        /// </summary>
        [Export("imgRedeemCancel_Click")]
        public void imgRedeemCancel_Click(View imgBtn)
        {
            RedeemHistoryFragmentView redeemHistoryFragment = (RedeemHistoryFragmentView)presenter.GetFragment("RedeemHistoryFragmentView");
            if (redeemHistoryFragment != null && redeemHistoryFragment.IsVisible == true)
            {
                redeemHistoryFragment.cancelRedeemRequest(imgBtn);
            }
        }

        /// <summary>
        /// Builds and sends a redeem-amount update for one request id.
        /// </summary>
        public void ProcessRedeemUpdate(long currentRedeemRequestId, string redeemAmount)
        {
            string requestUrl = string.Empty;
            List<KeyValuePair<string, string>> contentKeyValues = null;
            // The banking service fills requestUrl and contentKeyValues through out parameters
            // only when a token model exists. Without one, the expiry handler gets an empty URL
            // and null pairs, since nothing was built.
            if (GlobalApp.Current.ServerAccessTokenModel != null)
            {
                IBankingService bankingService = new BankingService();
                bankingService.FormatUpdateRedeemRequest(out requestUrl, out contentKeyValues, currentRedeemRequestId, redeemAmount);
                _LobbyViewModel.SendRedeemUpdateRequest(requestUrl, contentKeyValues);
            }
            else
            {
                _LobbyViewModel.OnRedeemUpdateServerTokenExpired(string.Empty, null);
            }
        }

        /// <summary>
        /// Cancel counterpart of ProcessRedeemUpdate. The request id is also passed to
        /// SendRedeemCancelRequest, so the response can be matched to its request.
        /// </summary>
        public void processCancelRedeemRequest(long currentRedeemRequestId)
        {
            string requestUrl = string.Empty;
            List<KeyValuePair<string, string>> contentKeyValues = null;
            if (GlobalApp.Current.ServerAccessTokenModel != null)
            {
                IBankingService bankingService = new BankingService();
                bankingService.FormatCancelRedeemRequest(out requestUrl, out contentKeyValues, currentRedeemRequestId);
                _LobbyViewModel.SendRedeemCancelRequest(requestUrl, contentKeyValues, currentRedeemRequestId);
            }
            else
            {
                // Unlike the update path, the expiry case goes through this class's own
                // OnRedeemCancelServerTokenExpired, which forwards the same empty URL and null
                // pairs to the view model.
                OnRedeemCancelServerTokenExpired(string.Empty, null);
            }
        }

        /// <summary>
        /// Public relay, so both processCancelRedeemRequest and outside callers reach the view
        /// model's cancel-expiry handling through one method.
        /// </summary>
        public void OnRedeemCancelServerTokenExpired(string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            _LobbyViewModel.OnRedeemCancelServerTokenExpired(requestUrl, contentKeyValues);
        }

        /// <summary>
        /// These one-line methods forward their arguments to _LobbyViewModel unchanged and add no
        /// checks or state of their own; the request logic lives in the view model.
        /// </summary>
        public void GetDepositBonusHistoryInfo()
        {
            _LobbyViewModel.GetDepositBonusHistoryInfo();
        }
        public void GetOtherBonusHistoryInfo()
        {
            _LobbyViewModel.GetOtherBonusHistoryInfo();
        }
        public void SendRedeemPendingRequest()
        {
            _LobbyViewModel.SendRedeemPendingRequest();
        }
        public void GetRedeemHistoryInfo()
        {
            _LobbyViewModel.GetRedeemHistoryInfo();
        }
        public void GetTDSHistoryInfo()
        {
            _LobbyViewModel.GetTDSHistoryInfo();
        }
        public void UpdateUserProfile(UserDataEntity obj)
        {
            _LobbyViewModel.UpdateUserProfile(obj);
        }
        public void UpdateRedeemUserProfile(UserDataEntity obj)
        {
            _LobbyViewModel.UpdateRedeemUserProfile(obj);
        }
        /// <summary>
        /// Cheque redeem details are passed through as raw strings; any validation has to happen
        /// before this call or in the view model.
        /// </summary>
        public void SendRedeemChequeRequest(string amount, string mobileno, string address, string city, string pincode, string state)
        {
            _LobbyViewModel.SendRedeemChequeRequest(amount, mobileno, address, city, pincode, state);
        }
        public void GetRedeemModeInfo(string mode, string amount)
        {
            _LobbyViewModel.GetRedeemModeInfo(mode, amount);
        }
        public void SendRedeemRequest(string amount, string accountNo, string bankId, string accountType, string ifsiCode, string branchName, RedeemUserEntity currentRedeemUserEntity)
        {
            _LobbyViewModel.SendRedeemRequest(amount, accountNo, bankId, accountType, ifsiCode, branchName, currentRedeemUserEntity);
        }
        /// <summary>
        /// The code and confirmation value go through unchanged; ConfirmScratchCardDetails below
        /// sends only the code.
        /// </summary>
        public void GetScratchCardDetails(string bonus_code, string bonus_cnf)
        {
            _LobbyViewModel.GetScratchCardDetails(bonus_code, bonus_cnf);
        }
        public void ConfirmScratchCardDetails(string bonus_code)
        {
            _LobbyViewModel.ConfirmScratchCardDetails(bonus_code);
        }

        /// <summary>
        /// Leaving the payment methods section triggers CheckFirstDeposit before the pop. Then at
        /// most one back-stack entry is popped, the given state is stored as the cashier's current
        /// banking section, and immersive mode is re-applied.
        /// </summary>
        public void DismissFragment(BankingState bankingState)
        {
            if (bankingState == BankingState.PAYMENT_METHODS)
            {
                CheckFirstDeposit();
            }
            // Guards the pop so an empty back stack is left as it is; the state update and
            // ImmersiveMode still run.
            if (presenter._fragmentManager.BackStackEntryCount > 0)
            {
                presenter._fragmentManager.PopBackStack();
            }
            // The section is written to the shared GlobalApp cashier model, so it is visible
            // outside this activity after the dismiss.
            GlobalApp.Current.CashierModel.bankingCurrentSection = bankingState;
            ImmersiveMode();
        }
        /// <summary>
        /// These private handlers take cashier messages and hand them to the lobby view model
        /// unchanged.
        /// </summary>
        private void OnServerAccessToken(ServerAccessTokenMessage obj)
        {
            _LobbyViewModel.OnServerAccessToken(obj);
        }
        private void SendPaymentMethodRequest(SendPaymentMethodRequestMessage obj)
        {
            _LobbyViewModel.SendPaymentMethodRequest(obj);
        }
        /// <summary>
        /// Overload of the method above for a different message type. Both forward to the view
        /// model overload that matches their argument type.
        /// </summary>
        private void SendPaymentMethodRequest(PaymentMethodRequestMessage obj)
        {
            _LobbyViewModel.SendPaymentMethodRequest(obj);
        }
        private void SendNewPaymentMethodRequest(NewPaymentMethodRequestMessage obj)
        {
            _LobbyViewModel.SendNewPaymentMethodRequest(obj);
        }
        #endregion
        /// <summary>
        /// Runs the view model's leave command with a null parameter.
        /// </summary>
        public void SendLeaveTourneyRoomRequest()
        {
            _LobbyViewModel.SendLeaveTourneyLobbyRequest.Execute(null);
        }
        /// <summary>
        /// Uses Invisible rather than Gone, so the hidden menu icon keeps its space in the toolbar
        /// and the other toolbar items do not shift. A null toolbar or a missing icon view leaves
        /// everything unchanged.
        /// </summary>
        public void HideShowmenuButton(bool toHide)
        {            
                if (toolBar != null)
                {
                    var iv_menu=toolBar.FindViewById<ImageView>(Resource.Id.IvLobbyMenu);
                    if (iv_menu != null)
                    {
                        if (toHide == true)
                        {                           
                            iv_menu.Visibility = ViewStates.Invisible;
                        }
                        else
                        { 
                            iv_menu.Visibility = ViewStates.Visible;
                        }
                    }
                }
        }
        /// <summary>
        /// Clears the shared tourney game list and returns to the main lobby, but only when the
        /// multi-table tourney lobby is the current fragment.
        /// </summary>
        public void ExitTourneyLobby(OnTourneyLobbyExit obj)
        {
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.CASHIER.ToString(), "ExitTourneyLobby");
                // The room name is only printed to the console; it does not affect what the method
                // does.
                Console.WriteLine("smartfox LobbyView ExitTourneyLobby roomname " + obj.roomName);
                if (GlobalApp.Current.TourneyGames.Any())
                {
                    GlobalApp.Current.TourneyGames.Clear();
                }

                // The match is on the runtime type's simple name, so only a fragment whose class
                // is named exactly "MttLobbyFragmentView" triggers the navigation. If
                // GetCurrentFragment returns null, the GetType call throws and the exception goes
                // to the catch below.
                if (presenter.GetCurrentFragment().GetType().Name.Equals("MttLobbyFragmentView"))
                {
                    presenter.NavigateToLobbyFragment();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported through the app logger and printed, then swallowed, so a
                // failure here leaves the current fragment in place without stopping the caller.
                App.Logger.ReportException(ex, "Logger Exception");
                Console.WriteLine("LobbyView ExitTourneyLobby " + ex);
            }
        }
    }
}
