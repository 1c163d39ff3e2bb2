/*
 * Drives the cashier home screen inside the lobby: it inflates a bound layout, loads fonts from
 * the app assets, looks up the menu rows and the history sub-menu, and wires their clicks. Most
 * clicks either show a loader and ask BankingViewModel for data, or hand a message straight to the
 * hosting LobbyView. The On...Request methods take server replies, hide the loader and pick the
 * next screen, a token-expiry hand-off or a try-again alert. mActivity must be set by OnAttach
 * before OnCreateView runs, since font loading and all navigation go through it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using MonoRummy;
using MonoRummy.Global;
using MonoRummy.Messanger;
using MonoRummy.Messenger;
using MonoRummy.Model.Cashier;
using MonoRummy.ViewModels.Cashier;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V4;
using Android.Content;
using Fragment = Android.Support.V4.App.Fragment;
using Velvolor.Android.Utility;
using MvvmCross.Binding.Droid.BindingContext;

namespace Velvolor.Android.Views.Fragments.LobbyFragments
{
    /// <summary>
    /// Every navigation call casts the host activity to LobbyView, so a host of any other type
    /// throws InvalidCastException.
    /// </summary>
    public class BankingFragmentView : MvxFragment<BankingViewModel>
    {
        /// <summary>
        /// Root view inflated in OnCreateView; BindInfo and OnHistoryToggleMessage search it and
        /// need it non-null.
        /// </summary>
        View vw;
        /// <summary>
        /// Host activity, set in OnAttach and again in OnResume; OnCreateView reads its assets, so
        /// it must already be set by then.
        /// </summary>
        Activity mActivity;
        private Typeface typefaceAvanti, typefacePaddington, typefacePaddingtonBold;

        private TextView txtBankingRedeem; //Set Avanti
        private TextView txtBankingBuyChips; //Set Avanti
        private TextView txtBankingHeader;
        private TextView txtBankingScratchCard; // Set Avanti
        private TextView txtBankingHistory; // Set Avanti 

        private ImageView imgBankingBack;
        private ImageView imgBankingLobby;

        private ImageView imgBankingHistory;
        /// <summary>
        /// Holds the view with id llPopUpHolder; the local of the same name in
        /// OnHistoryToggleMessage looks up llSubPopUpHolder instead.
        /// </summary>
        private LinearLayout llSubPopUpHolder;

        /// <summary>
        /// Same llSubPopUpHolder view that OnHistoryToggleMessage expands and collapses; BindInfo
        /// starts it hidden.
        /// </summary>
        private LinearLayout pnlBankingHistory;
        public CancellationTokenSource tokenSource;

        private LinearLayout llBankingRedeem;
        private LinearLayout llBankingBuyChips;
        private LinearLayout llBankingScratchCard;
        private LinearLayout llBankingHistory;


        private TextView txtHistoryPurchase;
        private TextView txtHistoryTds;
        private TextView txtHistoryRedeem;
        private TextView txtHistoryBonus;
      

        /// <summary>
        /// The getter casts the MvvmCross ViewModel, so a view model of another type throws on
        /// read.
        /// </summary>
        public BankingViewModel _BankingViewModel
        {
            get { return (BankingViewModel)ViewModel; }
            set { ViewModel = value; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle
            savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // BindingInflate attaches the MvvmCross bindings in PageBanking to this fragment's
            // view model; no parent is passed.
            vw = this.BindingInflate(Resource.Layout.PageBanking, null);
            if (vw != null)
            {
                typefaceAvanti = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
                typefacePaddington = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");

                // BindInfo must follow the font loads, because SetFonts inside it skips styling
                // while either typeface is null.
                BindInfo();
                ((LobbyView)mActivity).GetServerAccessToken();
            }

            return vw;
        }

        public override void OnResume()
        {
            base.OnResume();
            mActivity = Activity;
        }

        public override void OnAttach(Activity activity)
            {
            base.OnAttach(activity);
            mActivity = activity;
        }

        public override void OnStart()
        {
            // Each start resets the cashier section to the banking home state before the header is
            // set to CASHIER.
            GlobalApp.Current.CashierModel.bankingCurrentSection = BankingState.BANKING_HOME;
            ((LobbyView)Activity).UpdateNavigationHeader("CASHIER", "", "");
            base.OnStart();
        }

        /// <summary>
        /// If the holder is Gone, the arrow switches to the up icon and the holder expands;
        /// otherwise the arrow shows the down icon and the holder collapses. BindInfo hides the
        /// holder, so the first toggle expands it. The local imgBankingBack holds the history arrow
        /// image, not the back button.
        /// </summary>
        public void OnHistoryToggleMessage(HistoryToggleMessage obj)
        {
            LinearLayout llSubPopUpHolder = vw.FindViewById<LinearLayout>(Resource.Id.llSubPopUpHolder);
            ImageView imgBankingBack = vw.FindViewById<ImageView>(Resource.Id.imgBankingHistory);
            if (llSubPopUpHolder.Visibility == ViewStates.Gone)
            {
                imgBankingBack.SetImageResource(Resource.Drawable.arrow_white_up_New);
                AnimationUtility.Expand(llSubPopUpHolder);
            }
            else
            {
                imgBankingBack.SetImageResource(Resource.Drawable.arrow_white_down);
                AnimationUtility.Collapse(llSubPopUpHolder);
            }
        }

        /// <summary>
        /// The loader is hidden first. A status of "true" in any case opens purchase-history info
        /// with the response. A status of "false" with error "invalidwebtoken" passes the URL and
        /// form values to OnServerTokenExpired, tagged "PurchaseHistory". Any other "false" shows a
        /// try-again alert, and a status that is neither value only hides the loader.
        /// </summary>
        public void OnPurchaseHistoryRequest(PurchaseHistoryEntity response, string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            // A null reply, or one with res_get false, skips the status checks and gets the same
            // try-again alert.
            if(response!= null && response.res_get)
            {
                // Any exception here, such as a null status, is caught and dropped, and no further
                // step runs.
                try
                {
                    ((LobbyView)mActivity).OnShowLoader(
                   new LobbyLoaderMessage(this, false, ""));

                    if (response.status.ToLower().Equals("true"))
                    {
                        ((LobbyView)mActivity).GoToPurchaseHistoryInfoScreen(
                     new GoToPurchaseHistoryInfoScreenMessage(this, response));
                    }
                    else if (response.status.ToLower().Equals("false"))
                    {
                        if (!string.IsNullOrEmpty(response.error) && response.error.ToLower().Equals("invalidwebtoken"))
                        {
                            ((LobbyView)mActivity).OnServerTokenExpired(new ServerTokenExpiredMessage(this, requestUrl, contentKeyValues, "PurchaseHistory"));
                        }
                        else
                        {
                            ((LobbyView)mActivity).OnBankingAlertMessage(
                          new BankingAlertMessages(this, "INFO", "Please try again after some time .", "ok"));
                        }
                    }

                }
                catch (Exception)
                {

                }

            }
            else
            {
                try
                {
                    ((LobbyView)mActivity).OnShowLoader(
                   new LobbyLoaderMessage(this, false, ""));
                    ((LobbyView)mActivity).OnBankingAlertMessage(
                      new BankingAlertMessages(this, "INFO", "Please try again after some time .", "ok"));

                }
                catch (Exception)
                {

                }
            }

               
        }

        /// <summary>
        /// An active IP block is checked first: it shows the location popup, hides the loader and
        /// returns before any navigation. Otherwise status "true" with email "active" and a
        /// verification other than "0" goes to Buy Chips. Status "true" with email "inactive" or
        /// verification "0" goes to billing; for example "True", "Active", "0" lands on billing.
        /// Status "false" either hands off an expired token tagged "BillingInfo" or opens billing
        /// with the response.
        /// </summary>
        public async void OnBillingInfoRequest(BillingEntity response, string requestUrl, List<KeyValuePair<string, string>> contentKeyValues, LobbyViewModel _LobbyViewModel)
        {
            if(response != null && response.res_get)
            {
                try
                {
                    if(_LobbyViewModel._iPBlock != null && _LobbyViewModel._iPBlock.status)
                    {
						((LobbyView)mActivity).ShowLocationRestrictionPopUp(_LobbyViewModel._iPBlock);
						((LobbyView)mActivity).OnShowLoader(
							 new LobbyLoaderMessage(this, false, ""));
						return;
					}

                    ((LobbyView)mActivity).OnShowLoader(
                             new LobbyLoaderMessage(this, false, ""));
                    // mobile_verification is compared as-is, without lowercasing. An email_status
                    // that is neither "active" nor "inactive" with a verification other than "0"
                    // matches no branch and only hides the loader.
                    if (response.status.ToLower().Equals("true") &&
                        response.email_status.ToLower().Equals("active") && !response.mobile_verification.Equals("0"))
                    {
                        ((LobbyView)mActivity).OnGoToBuyChipsScreen(
                    new OnGoToBuyChipsScreenMessage(this, false));
                    }
                    else if ((response.status.ToLower().Equals("true") &&
                        (response.email_status.ToLower().Equals("inactive") || response.mobile_verification.Equals("0"))))
                    {
                        ((LobbyView)mActivity).OnGoToBillingScreen(
                            new OnGoToBillingScreenMessage(this, response));
                    }
                    else if (response.status.ToLower().Equals("false"))
                    {
                        if (!string.IsNullOrEmpty(response.error) && response.error.ToLower().Equals("invalidwebtoken"))
                        {
                            ((LobbyView)mActivity).OnServerTokenExpired(new ServerTokenExpiredMessage(this, requestUrl, contentKeyValues, "BillingInfo"));
                        }
                        else
                        {
                            ((LobbyView)mActivity).OnGoToBillingScreen(
                                     new OnGoToBillingScreenMessage(this, response));
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
            else
            {
                try
                {
                    ((LobbyView)mActivity).OnShowLoader(
                           new LobbyLoaderMessage(this, false, ""));
                    ((LobbyView)mActivity).OnBankingAlertMessage(
                      new BankingAlertMessages(this, "INFO", "Please try again after some time .", "ok"));
                }
                catch (Exception)
                {

                }
            }
           
        }

       
        /// <summary>
        /// With no error, the banking profile screen opens. An "invalidwebtoken" error goes to
        /// OnServerTokenExpired tagged "ProfileInfo". Any other error only hides the loader.
        /// </summary>
        public void ProfileInfoRequest(ProfileEntity response, string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            if (response != null && response.res_get)
            {
                try
                {
                    ((LobbyView)mActivity).OnShowLoader(
                         new LobbyLoaderMessage(this, false, ""));
                    if (string.IsNullOrEmpty(response.error))
                    {
                        ((LobbyView)mActivity).OnGoToBankingProfile(
                        new GoToBankingProfileScreenMessage(this, response));
                    }
                    else if (!string.IsNullOrEmpty(response.error) && response.error.ToLower().Equals("invalidwebtoken"))
                    {
                        ((LobbyView)mActivity).OnServerTokenExpired(new ServerTokenExpiredMessage(this, requestUrl, contentKeyValues, "ProfileInfo"));
                    }
                }
                catch (Exception)
                {

                }

            }
            else
            {
                try
                {
                    ((LobbyView)mActivity).OnShowLoader(
                           new LobbyLoaderMessage(this, false, ""));
                    ((LobbyView)mActivity).OnBankingAlertMessage(
                      new BankingAlertMessages(this, "INFO", "Please try again after some time .", "ok"));

                }
                catch (Exception)
                {

                }
            }
               
        }


        /// <summary>
        /// Runs on each OnCreateView, so the lookups and click handlers attach to the newly
        /// inflated views every time.
        /// </summary>
        private void BindInfo()
        {
            // set text        
            txtBankingRedeem = vw.FindViewById<TextView>(Resource.Id.txtBankingRedeem);
            txtBankingBuyChips = vw.FindViewById<TextView>(Resource.Id.txtBankingBuyChips);
            txtBankingScratchCard = vw.FindViewById<TextView>(Resource.Id.txtBankingScratchCard);
            txtBankingHistory = vw.FindViewById<TextView>(Resource.Id.txtBankingHistory);
            imgBankingHistory = vw.FindViewById<ImageView>(Resource.Id.imgBankingHistory);

            // action elements
            llBankingRedeem = vw.FindViewById<LinearLayout>(Resource.Id.llBankingRedeem);
            llBankingBuyChips = vw.FindViewById<LinearLayout>(Resource.Id.llBankingBuyChips);
            llBankingScratchCard = vw.FindViewById<LinearLayout>(Resource.Id.llBankingScratchCard);
            llBankingHistory = vw.FindViewById<LinearLayout>(Resource.Id.llBankingHistory);
            
            // History Elements
            pnlBankingHistory = vw.FindViewById<LinearLayout>(Resource.Id.llSubPopUpHolder);

            txtHistoryPurchase = vw.FindViewById<TextView>(Resource.Id.txtHistoryPurchase);
            txtHistoryTds = vw.FindViewById<TextView>(Resource.Id.txtHistoryTds);
            txtHistoryRedeem = vw.FindViewById<TextView>(Resource.Id.txtHistoryRedeem);
            txtHistoryBonus = vw.FindViewById<TextView>(Resource.Id.txtHistoryBonus);


            llSubPopUpHolder = vw.FindViewById<LinearLayout>(Resource.Id.llPopUpHolder);




            // setting fonts 
            SetFonts();

            //on click action
            llBankingRedeem.Click += llBankingRedeem_Click;
            llBankingBuyChips.Click += txtBankingBuyChips_Click;
            llBankingScratchCard.Click += rlBankingScratchCard_Click;
            llBankingHistory.Click += rlBankingHistory_Click;

            // Clicks
            txtHistoryPurchase.Click += txtHistoryPurchase_Click;
            txtHistoryTds.Click += txtHistoryTds_Click;
            txtHistoryBonus.Click += txtHistoryBonus_Click;
            txtHistoryRedeem.Click += txtHistoryRedeem_Click;


            // reset all info on buy chips

            GlobalApp.Current.CashierModel.currentBuyChipModel = null;
            GlobalApp.Current.CashierModel.currentPaymentModel = null;

            // Starts the history sub-menu collapsed so the first HistoryToggle expands it, while
            // the History row stays visible.
            pnlBankingHistory.Visibility = ViewStates.Gone;
            llBankingHistory.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Opens redeem history directly, with no loader or data request.
        /// </summary>
        private void txtHistoryRedeem_Click(object sender, EventArgs e)
        {
            ((LobbyView)mActivity).OnGoToRedeemHistoryScreen(
              new OnGoToRedeemHistoryScreenMessage(this, false));
        }

        private void txtHistoryBonus_Click(object sender, EventArgs e)
        {
            ((LobbyView)mActivity).OnGoToBonusHistoryScreen(
              new OnGoToBonusHistoryScreenMessage(this));
        }

        private void txtHistoryTds_Click(object sender, EventArgs e)
        {
            ((LobbyView)mActivity).OnGoToTdsHistoryScreen(
              new OnGoToTdsHistoryScreenMessage(this));
        }

        /// <summary>
        /// The loader stays up until a reply handler such as OnPurchaseHistoryRequest hides it.
        /// </summary>
        private void txtHistoryPurchase_Click(object sender, EventArgs e)
        {
            ((LobbyView)mActivity).OnShowLoader(
                new LobbyLoaderMessage(this, true, "Please Wait..."));
            this._BankingViewModel.GetPurchaseHistoryInfo();
        }

        /// <summary>
        /// Goes through the view model's HistoryToggle command rather than toggling the panel here.
        /// </summary>
        private void rlBankingHistory_Click(object sender, EventArgs e)
        {
            _BankingViewModel.HistoryToggle.Execute();
        }

        private void rlBankingScratchCard_Click(object sender, EventArgs e)
        {
            ((LobbyView)mActivity).OnGoToScratchScreen(
               new OnGoToScratchScreenMessage(this));
        }

        /// <summary>
        /// IsForGoToBuyChips and this view model are set on LobbyView before CheckFirstDeposit and
        /// CallMMDBService, so that state is in place when those lobby methods run.
        /// </summary>
        private void txtBankingBuyChips_Click(object sender, EventArgs e)
        {
            ((LobbyView)mActivity).OnShowLoader(
                new LobbyLoaderMessage(this, true, "Please Wait..."));
            ((LobbyView)mActivity).IsForGoToBuyChips = true;
            ((LobbyView)mActivity)._bankingViewModel = _BankingViewModel;
            ((LobbyView)mActivity).CheckFirstDeposit();
            ((LobbyView)mActivity).CallMMDBService();
        }

        private void llBankingRedeem_Click(object sender, EventArgs e)
        {
            ((LobbyView)mActivity).OnShowLoader(
                new LobbyLoaderMessage(this, true, "Please Wait..."));
            this._BankingViewModel.GetRedeemInfo();
        }

        /// <summary>
        /// Styles the menu and history labels with Avanti only when both Avanti and Paddington
        /// loaded; otherwise the layout's fonts remain.
        /// </summary>
        private void SetFonts()
        {
            if (typefaceAvanti != null && typefacePaddington != null)
            {
                txtBankingRedeem.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtBankingBuyChips.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtBankingScratchCard.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtBankingHistory.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

                txtHistoryPurchase.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtHistoryTds.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtHistoryRedeem.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtHistoryBonus.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            }
        }

    }
}
