/*
 * Runs an MvvmCross buy-chips screen where the user picks one of five fixed rupee amounts (50,
 * 100, 200, 500, 1000), may enter or pick a promo code, sees each amount's bonus, and continues to
 * payment through the view model. OnAttach stores the activity and OnCreateView inflates the
 * layout and loads fonts. Each OnStart calls BindInfo, which finds the views, wires the handlers
 * and starts GetPromoCodeList; when that load ends, 100 is selected. Amount clicks either
 * revalidate the code through BtnApply_Click or go straight to AmountUpdate. One validation reply
 * covers all five amounts: PromoInfoUpdate sums each amount's offers and ImgAmountUpdate redraws
 * that card. The fields amount, lockedBonus, instantBonus, freeroll, tourneyTicket, appliedCode
 * and checkPromoApplied carry the selected amount's state to AmountUpdate and PayContinue_Click.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MonoRummy.Global;
using MonoRummy.Model.Cashier;
using MonoRummy.ViewModels.Cashier;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;
using Velvolor.Android.Adapters;
using Com.Appsflyer;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.Cashier
{
    /// <summary>
    /// The activity must be a LobbyView: the handlers cast Activity or mActivity to it for the
    /// header, loader, first-deposit check and full-screen popup holder, and a different host would
    /// make those casts null.
    /// </summary>
    public class BuyChipsFragmentViewNew : MvxFragment
    {        
        /// <summary>
        /// Root view from OnCreateView; BindInfo and SetFonts look up every child view in it, so
        /// both need OnCreateView to have run first.
        /// </summary>
        View vw;
        /// <summary>
        /// Typed access to the MvvmCross ViewModel through a cast; assigning it replaces the
        /// fragment's view model.
        /// </summary>
        public BuyChipsViewModel _BuyChipsViewModel
        {
            get { return (BuyChipsViewModel)this.ViewModel; }
            set { this.ViewModel = value; }
        }
        public MonoRummy.LobbyViewModel _lobbyViewModel { get; set; }
        /// <summary>
        /// Selected amount in rupees, set only by the five amount click handlers; it is 0 until
        /// GetPromoCodeList selects 100 by default, and it goes as text to both ValidateBonusCode
        /// and ChipDetails.
        /// </summary>
        double amount;

        double percentage;
        double flat;

        double ibpercentage;
        double ibflat;


        /// <summary>
        /// Bonus values for the selected amount only: PromoInfoUpdate writes them when its amount
        /// matches, the failure paths of BtnApply_Click reset them to 0, and AmountUpdate reads
        /// them to fill the bonus rows and the total.
        /// </summary>
        double lockedBonus;      
        double freeroll;
        double instantBonus;

        bool isComplete;

        /// <summary>
        /// Newline-separated "name(count)" lines for the selected amount's ticket offers, built by
        /// PromoInfoUpdate; AmountUpdate stores back a copy without the final newline.
        /// </summary>
        string tourneyTicket = string.Empty;
        /// <summary>
        /// Last code that validated for the selected amount; PayContinue_Click sends it lowercased,
        /// and PromoList_ItemClick compares it case-insensitively to decide whether to reset.
        /// </summary>
        string appliedCode = string.Empty;

        /// <summary>
        /// Starts true, so the first amount selection, the default 100 made when GetPromoCodeList
        /// ends, goes through BtnApply_Click and validates whatever code is in the field. After
        /// that only a reply that gave something for the selected amount sets it back to true.
        /// </summary>
        bool checkPromoApplied = true;

        /// <summary>
        /// Loaded once per view in OnCreateView from the application's assets and applied by
        /// SetFonts and the terms popup.
        /// </summary>
        Typeface typefaceRobotoB, typefaceRobotoM, typefaceRobotoR;

        TextView btnApply;
        TextView promoList;
        TextView errorTxt, promoTxt, warningTxt, promoApplied;
        TextView promoCodeInfo, totalDepositTitle, totalDepositValue;
        TextView payAmountTitle, payAmountValue;
        TextView preTerms, termsConditions;
        TextView txtTerms;
        TextView txtUnclaimedBonuslabel, txtUnclaimedBonusvalue;
        TextView txtRealCashBonuslabel, txtRealCashBonusvalue;
        TextView txtFreerollBonuslabel, txtFreerollBonusvalue;
        TextView txttourneyticketslabel, txttourneyticketsvalue;
        TextView txtchipsfor50, txtamount50, lb50value, txtextra50;
        TextView txtchipsfor100, txtamount100, lb100value, txtextra100;
        TextView txtchipsfor200, txtamount200, lb200value, txtextra200;
        TextView txtchipsfor500, txtamount500, lb500value, txtextra500;
        TextView txtchipsfor1000, txtamount1000, lb1000value, txtextra1000;
        ImageView imgtick50, imgtick100, imgtick200, imgtick500, imgtick1000, imgclearpromo;
        EditText promoCode;
        Button payContinue;
        /// <summary>
        /// Displayable codes built by GetPromoCodeList, keeping those whose first validity period
        /// has not ended; null until that method assigns it. PromoInfoUpdate may move the matched
        /// code to the front, and the list popup shows the list in its current order.
        /// </summary>
        List<PromoCode> _promoCodeList;
        List<BonusCodeListEntity> bonusCodeList;

        /// <summary>
        /// Host activity, set in OnAttach and refreshed in OnResume; used for assets, system
        /// services, the window and every LobbyView cast.
        /// </summary>
        Activity mActivity;
        RelativeLayout rlLoaderAmount, rlLoaderAmountPopup;
        RelativeLayout rlamount50, rlamount100, rlamount200, rlamount500, rlamount1000;
        LinearLayout llPromoApplied;
        LinearLayout llPrmoCodeInfo;
        TableRow trTotalDeposit, trPayAmount;
        /// <summary>
        /// Replaced each time the promo list popup opens, since every opening inflates a new popup
        /// view.
        /// </summary>
        ListView lvpromoList;
        ProgressBar pcBonusCodeInfo, pcTerms;
        TableRow trUnclaimedBonus, trRealCashBonus, trFreerollBonus, trTickets;
        TableRow tr13UnclaimedBonus, tr13RealCashBonus;
        TableRow tr21UnclaimedBonus, tr21RealCashBonus;

        /// <summary>
        /// Inflates TrialBuyChipsNew through MvvmCross binding with no parent, so the bindings in
        /// the layout attach to this fragment's view model. The base result is discarded, and the
        /// inflated view is the one returned.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            vw = this.BindingInflate(Resource.Layout.TrialBuyChipsNew, null);
            if (vw != null)
            {                
                typefaceRobotoB = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/Roboto-Bold.ttf");
                typefaceRobotoM = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/Roboto-Medium.ttf");
                typefaceRobotoR = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/Roboto-Regular.ttf");
                // Clears the global payment mode whenever this view is inflated, so no mode set
                // before this screen opened is still held here.
                GlobalApp.Current.PaymentMode = string.Empty;
            }
            return vw;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Keeps mActivity pointing at the current host after a resume; OnAttach has already
            // set it before the view exists.
            mActivity = this.Activity;
        }

        /// <summary>
        /// mActivity is set here, before OnCreateView needs it to load the fonts.
        /// </summary>
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }

        public override void OnStart()
        {
            base.OnStart();
            (Activity as LobbyView).UpdateNavigationHeader("SELECT AMOUNT", "", "#1E8BF1");
            // Runs on every start, so the view lookups, the default code and the promo list load
            // repeat each time the fragment becomes visible again.
            BindInfo();
        }

        public void BindInfo()
        {
            // Re-applies the full-screen window flags before the lobby runs its first-deposit
            // check.
            ImmersiveMode();
            (Activity as LobbyView).CheckFirstDeposit();

            // Every view this screen uses is looked up again here on each start; all later
            // handlers rely on these fields being set.
            errorTxt = vw.FindViewById<TextView>(Resource.Id.errorTxt);
            promoTxt = vw.FindViewById<TextView>(Resource.Id.promoText);
            warningTxt = vw.FindViewById<TextView>(Resource.Id.warningTxt);
            promoApplied = vw.FindViewById<TextView>(Resource.Id.tvPromoApplied);
            promoCodeInfo = vw.FindViewById<TextView>(Resource.Id.PromoCodeInfo);
            totalDepositTitle = vw.FindViewById<TextView>(Resource.Id.TotalDepositTitle);
            totalDepositValue = vw.FindViewById<TextView>(Resource.Id.TotalDepositValue);

            txtUnclaimedBonuslabel = vw.FindViewById<TextView>(Resource.Id.txtUnclaimedBonuslabel);
            txtUnclaimedBonusvalue = vw.FindViewById<TextView>(Resource.Id.txtUnclaimedBonusvalue);

            txtRealCashBonuslabel = vw.FindViewById<TextView>(Resource.Id.txtRealCashBonuslabel);
            txtRealCashBonusvalue = vw.FindViewById<TextView>(Resource.Id.txtRealCashBonusvalue);

            txtFreerollBonuslabel = vw.FindViewById<TextView>(Resource.Id.txtFreerollBonuslabel);
            txtFreerollBonusvalue = vw.FindViewById<TextView>(Resource.Id.txtFreerollBonusvalue);

            trUnclaimedBonus = vw.FindViewById<TableRow>(Resource.Id.trUnclaimedBonus);
            trRealCashBonus = vw.FindViewById<TableRow>(Resource.Id.trRealCashBonus);
            tr13UnclaimedBonus = vw.FindViewById<TableRow>(Resource.Id.tr13UnclaimedBonus);
            tr13RealCashBonus = vw.FindViewById<TableRow>(Resource.Id.tr13RealCashBonus);

            tr21UnclaimedBonus = vw.FindViewById<TableRow>(Resource.Id.tr21UnclaimedBonus);
            tr21RealCashBonus = vw.FindViewById<TableRow>(Resource.Id.tr21RealCashBonus);

            trFreerollBonus = vw.FindViewById<TableRow>(Resource.Id.trFreerollBonus);
            trTickets = vw.FindViewById<TableRow>(Resource.Id.trTickets);
            txttourneyticketslabel = vw.FindViewById<TextView>(Resource.Id.txttourneyticketslabel);
            txttourneyticketsvalue = vw.FindViewById<TextView>(Resource.Id.txttourneyticketsvalue);

            payAmountTitle = vw.FindViewById<TextView>(Resource.Id.PayAmountTitle);
            payAmountValue = vw.FindViewById <TextView>(Resource.Id.PayAmountValue);
            preTerms = vw.FindViewById <TextView>(Resource.Id.preTerms);
            termsConditions = vw.FindViewById<TextView>(Resource.Id.termsConditions);
            pcBonusCodeInfo = vw.FindViewById <ProgressBar >(Resource.Id.pcBonusCodeInfo);
            promoCode = vw.FindViewById<EditText>(Resource.Id.promoCode);
            imgclearpromo = vw.FindViewById<ImageView>(Resource.Id.imgclearpromo);
            btnApply = vw.FindViewById<TextView>(Resource.Id.btnApply);
            promoList = vw.FindViewById<TextView>(Resource.Id.promoList);
            payContinue = vw.FindViewById<Button>(Resource.Id.payContinue);
            rlLoaderAmount = vw.FindViewById<RelativeLayout>(Resource.Id.LoaderAmount);
            llPromoApplied = vw.FindViewById<LinearLayout>(Resource.Id.llPromoApplied);
            llPrmoCodeInfo = vw.FindViewById<LinearLayout>(Resource.Id.llPrmoCodeInfo);

            rlamount50 = vw.FindViewById<RelativeLayout>(Resource.Id.rlamount50);
            txtchipsfor50 = vw.FindViewById<TextView>(Resource.Id.txtchipsfor50);
            txtamount50 = vw.FindViewById<TextView>(Resource.Id.txtamount50);
            lb50value = vw.FindViewById<TextView>(Resource.Id.lb50value);
            txtextra50 = vw.FindViewById<TextView>(Resource.Id.txtextra50);
            imgtick50 = vw.FindViewById<ImageView>(Resource.Id.imgtick50);
            rlamount100 = vw.FindViewById<RelativeLayout>(Resource.Id.rlamount100);
            txtchipsfor100 = vw.FindViewById<TextView>(Resource.Id.txtchipsfor100);
            txtamount100 = vw.FindViewById<TextView>(Resource.Id.txtamount100);
            lb100value = vw.FindViewById<TextView>(Resource.Id.lb100value);
            txtextra100 = vw.FindViewById<TextView>(Resource.Id.txtextra100);
            imgtick100 = vw.FindViewById<ImageView>(Resource.Id.imgtick100);
            rlamount200 = vw.FindViewById<RelativeLayout>(Resource.Id.rlamount200);
            txtchipsfor200 = vw.FindViewById<TextView>(Resource.Id.txtchipsfor200);
            txtamount200 = vw.FindViewById<TextView>(Resource.Id.txtamount200);
            lb200value = vw.FindViewById<TextView>(Resource.Id.lb200value);
            txtextra200 = vw.FindViewById<TextView>(Resource.Id.txtextra200);
            imgtick200 = vw.FindViewById<ImageView>(Resource.Id.imgtick200);
            rlamount500 = vw.FindViewById<RelativeLayout>(Resource.Id.rlamount500);
            txtchipsfor500 = vw.FindViewById<TextView>(Resource.Id.txtchipsfor500);
            txtamount500 = vw.FindViewById<TextView>(Resource.Id.txtamount500);
            lb500value = vw.FindViewById<TextView>(Resource.Id.lb500value);
            txtextra500 = vw.FindViewById<TextView>(Resource.Id.txtextra500);
            imgtick500 = vw.FindViewById<ImageView>(Resource.Id.imgtick500);
            rlamount1000 = vw.FindViewById<RelativeLayout>(Resource.Id.rlamount1000);
            txtchipsfor1000 = vw.FindViewById<TextView>(Resource.Id.txtchipsfor1000);
            txtamount1000 = vw.FindViewById<TextView>(Resource.Id.txtamount1000);
            lb1000value = vw.FindViewById<TextView>(Resource.Id.lb1000value);
            txtextra1000 = vw.FindViewById<TextView>(Resource.Id.txtextra1000);
            imgtick1000 = vw.FindViewById<ImageView>(Resource.Id.imgtick1000);

            trTotalDeposit = vw.FindViewById<TableRow>(Resource.Id.trTotalDeposit);
            trPayAmount = vw.FindViewById<TableRow>(Resource.Id.trPayAmount);

            // Price labels for the five cards, each the rupee sign followed by the amount;
            // ImgAmountUpdate never changes these.
            txtamount50.SetText(Html.FromHtml("\u20B9 50"), TextView.BufferType.Spannable);
            txtamount100.SetText(Html.FromHtml("\u20B9 100"), TextView.BufferType.Spannable);
            txtamount200.SetText(Html.FromHtml("\u20B9 200"), TextView.BufferType.Spannable);
            txtamount500.SetText(Html.FromHtml("\u20B9 500"), TextView.BufferType.Spannable);
            txtamount1000.SetText(Html.FromHtml("\u20B9 1000"), TextView.BufferType.Spannable);

            // The locked-bonus label on every card starts at ₹ 0 until a validation reply redraws
            // the card.
            lb50value.SetText(Html.FromHtml("\u20B9 0"), TextView.BufferType.Spannable);
            lb100value.SetText(Html.FromHtml("\u20B9 0"), TextView.BufferType.Spannable);
            lb200value.SetText(Html.FromHtml("\u20B9 0"), TextView.BufferType.Spannable);
            lb500value.SetText(Html.FromHtml("\u20B9 0"), TextView.BufferType.Spannable);
            lb1000value.SetText(Html.FromHtml("\u20B9 0"), TextView.BufferType.Spannable);

            // Each handler is removed before it is added, so repeated calls to BindInfo on every
            // start leave exactly one subscription per button.
            rlamount50.Click -= btnAmount50_Click;
            rlamount50.Click += btnAmount50_Click;
            rlamount100.Click -= btnAmount100_Click;
            rlamount100.Click += btnAmount100_Click;
            rlamount200.Click -= btnAmount200_Click;
            rlamount200.Click += btnAmount200_Click;
            rlamount500.Click -= btnAmount500_Click;
            rlamount500.Click += btnAmount500_Click;
            rlamount1000.Click -= btnAmount1000_Click;
            rlamount1000.Click += btnAmount1000_Click;

            // The default code is placed in the field without being validated; the first amount
            // selection shows plain amounts until Apply is pressed.
            promoCode.Text = _BuyChipsViewModel.GetDefaultPromoCode();
            // Keeps the code on one line, so the Enter key does not add a line break to the code
            // sent for validation.
            promoCode.SetSingleLine(true);
            promoCode.AddTextChangedListener(new PromocodeTextWatcher(promoCode, imgclearpromo));
            // Shown at once because the field has just received the default code.
            imgclearpromo.Visibility = ViewStates.Visible;

            // GetPromoCodeList is async void: it shows the loader and returns at its first await,
            // so the wiring below finishes before the list arrives and before the default amount
            // is chosen.
            GetPromoCodeList();

            // Tapping the promo heading only hides the keyboard and restores full-screen mode.
            promoTxt.Click += (a, b) =>
            {
                CloseKeyboard();
            };

            // Clearing runs the empty-code path so every bonus and card goes back to zero before
            // the icon is hidden.
            imgclearpromo.Click -= Imgclearpromo_Click;
            imgclearpromo.Click += Imgclearpromo_Click;

            btnApply.Click -= BtnApply_Click;
            btnApply.Click += BtnApply_Click;
            promoList.Click -= PromoList_Click_PopUp;
            promoList.Click += PromoList_Click_PopUp;
            
            termsConditions.Click -= txtBuyChipTermConditions_Click;
            termsConditions.Click += txtBuyChipTermConditions_Click;
            payContinue.Click -= PayContinue_Click;
            payContinue.Click += PayContinue_Click;

            // Runs last because it sets fonts on views that the lookups above must already have
            // found.
            SetFonts();
        
        }

        void Imgclearpromo_Click(object sender, EventArgs e)
        {
            promoCode.Text = "";
            // The empty-field path of BtnApply_Click has no await, so it finishes synchronously,
            // including AmountUpdate, before the icon is hidden.
            BtnApply_Click(null, null);
            imgclearpromo.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Passes the amount and the applied code to the view model in that order; the code goes
        /// lowercased and only while checkPromoApplied holds, else an empty string.
        /// </summary>
        private void PayContinue_Click(object sender, EventArgs e)
        {
            CloseKeyboard();
            // Stays empty unless a code is applied, so a typed but unvalidated code is never sent
            // with the payment.
            string promoAppliedTxt = "";
            if (checkPromoApplied)
            {
                promoAppliedTxt = appliedCode.ToLower();
            }
                (mActivity as LobbyView).OnShowLoader(new global::MonoRummy.Messenger.LobbyLoaderMessage(this, true, "Please Wait..."));
                List<string> _Params = new List<string>();
                // The amount goes as text, for example 100 becomes "100", followed by the code or
                // an empty string.
                _Params.Add(amount.ToString());
                _Params.Add(promoAppliedTxt);
                _BuyChipsViewModel.ChipDetails.Execute(_Params);


            // The same price and currency dictionary is used for both tracking events, so the
            // first-deposit event reports the same values as the checkout event.
            var dicChipDetails = new Dictionary<string, Java.Lang.Object>();
            // The amount is converted to a Java object for the tracking library, for example 500
            // becomes af_price 500 with currency INR.
            dicChipDetails.Add("af_price", amount);
            dicChipDetails.Add("af_currency", "INR");

            // Sent on every continue press, whether or not the payment command succeeds.
            Com.Appsflyer.AppsFlyerLib.Instance.TrackEvent(mActivity.ApplicationContext, "af_initiated_checkout", dicChipDetails);

            // The extra first-deposit event is sent only when GlobalApp marks this as the first
            // deposit, in addition to the general checkout event.
            if (GlobalApp.Current.IsFirst)
            {
                Com.Appsflyer.AppsFlyerLib.Instance.TrackEvent(mActivity.ApplicationContext, "a52r_first_deposit_attempted", dicChipDetails);
            }

        }

        /// <summary>
        /// Validates the typed code against the selected amount and redraws all five amount cards
        /// from one server reply. Every path ends in AmountUpdate, which also hides the loader
        /// shown here.
        /// </summary>
        async void BtnApply_Click(object sender, EventArgs e)
        {
            CloseKeyboard();
            // Shown before any check so every path, including the synchronous empty one, ends with
            // AmountUpdate hiding it again.
            rlLoaderAmount.Visibility = ViewStates.Visible;
            // Cleared first so a failed or thrown validation leaves no code counted as applied.
            checkPromoApplied = false;
            // Leading and trailing spaces are removed, so " abc " is validated as "abc" and an
            // all-space entry takes the empty path.
            string _promoCode = promoCode.Text.Trim();
           
            
            // An empty field resets every bonus and returns all five cards to their plain amounts;
            // the clear icon and the promo list use this path to wipe the previous code.
            if (string.IsNullOrEmpty(_promoCode))
            {
                checkPromoApplied = false;
                llPromoApplied.Visibility = ViewStates.Invisible;
                promoCodeInfo.Text = "The promo code field is empty.";                
                promoCodeInfo.SetTextColor(Color.Red);
                lockedBonus = 0;
                instantBonus = 0;
                freeroll = 0;
                tourneyTicket = string.Empty;
                // Clearing appliedCode means PayContinue_Click sends no code and the promo list
                // treats every entry as a new choice.
                appliedCode = string.Empty;                
                // Each card is drawn plain: for 50 it reads "50 Chips for", "₹ 0" and "0 EXTRA".
                ImgAmountUpdate(50, 0, 0);
                ImgAmountUpdate(100, 0, 0);
                ImgAmountUpdate(200, 0, 0);
                ImgAmountUpdate(500, 0, 0);
                ImgAmountUpdate(1000, 0, 0);
                promoCodeInfo.Visibility = ViewStates.Visible;
            }
            else
            {
                try
                {
                    // The selected amount goes as text with the trimmed code; after the await the
                    // rest of the method runs back on the UI thread, so the views can be touched.
                    BonusCodeDetailsEntity validateBonusCodeResult = await _BuyChipsViewModel.ValidateBonusCode(amount.ToString(), _promoCode);
                    if(validateBonusCodeResult != null && validateBonusCodeResult.bonuscode_details != null)
                    {
                        // The labels are written again on each reply that carries details, so the
                        // bonus rows use these captions whatever was set before.
                        txtUnclaimedBonuslabel.Text = "Locked Bonus";
                        txtRealCashBonuslabel.Text = "Instant Bonus";
                        // Only the reply for the currently selected amount decides whether the
                        // code counts as applied; the other amounts just update their cards.
                        bool _isAmountPromoApplied = false;
                        // Totals are zeroed before the five regions, so if the reply has no entry
                        // for the selected amount its bonus fields stay at 0.
                        lockedBonus = 0;
                        instantBonus = 0;
                        freeroll = 0;
                        tourneyTicket = string.Empty;

                        #region 50
                        // A null entry means the code gives nothing for this amount, so the card
                        // is reset to zero bonus and, if it is the selected amount, the message
                        // says so.
                        if (validateBonusCodeResult.bonuscode_details.Amount50 != null)
                        {
                            // PromoInfoUpdate redraws this card and, only for the selected amount,
                            // stores its bonus fields and summary text.
                            bool _iscurrentPromoapplied = PromoInfoUpdate(validateBonusCodeResult.bonuscode_details.Amount50, 50);
                                // The flag changes only when 50 is the selected amount; for any
                                // other amount the earlier value is kept.
                                _isAmountPromoApplied = amount.Equals(50) ? _iscurrentPromoapplied : _isAmountPromoApplied;
                        }
                        else
                        {
                            if (amount.Equals(50))
                            {
                                // The message names the selected amount, for example "This promo
                                // is valid for amount greater than 50."; the card is redrawn with
                                // no bonus.
                                promoCodeInfo.Text = "This promo is valid for amount greater than " + amount + ".";
                            }
                            ImgAmountUpdate(50, 0, 0);
                        }
                        #endregion
                        #region 100
                        if (validateBonusCodeResult.bonuscode_details.Amount100 != null)
                        {
                            bool _iscurrentPromoapplied = PromoInfoUpdate(validateBonusCodeResult.bonuscode_details.Amount100, 100);
                                _isAmountPromoApplied = amount.Equals(100) ? _iscurrentPromoapplied : _isAmountPromoApplied;
                        }
                        else
                        {
                            if (amount.Equals(100))
                            {
                                promoCodeInfo.Text = "This promo is valid for amount greater than " + amount + ".";
                            }
                            ImgAmountUpdate(100, 0, 0);
                        }
                        #endregion
                        #region 200
                        if (validateBonusCodeResult.bonuscode_details.Amount200 != null)
                        {
                            bool _iscurrentPromoapplied = PromoInfoUpdate(validateBonusCodeResult.bonuscode_details.Amount200, 200);
                                _isAmountPromoApplied = amount.Equals(200) ? _iscurrentPromoapplied : _isAmountPromoApplied;
                        }
                        else
                        {
                            if (amount.Equals(200))
                            {
                                promoCodeInfo.Text = "This promo is valid for amount greater than " + amount + ".";
                            }
                            ImgAmountUpdate(200, 0, 0);
                        }
                        #endregion
                        #region 500
                        if (validateBonusCodeResult.bonuscode_details.Amount500 != null)
                        {
                            bool _iscurrentPromoapplied = PromoInfoUpdate(validateBonusCodeResult.bonuscode_details.Amount500, 500);
                                _isAmountPromoApplied = amount.Equals(500) ? _iscurrentPromoapplied : _isAmountPromoApplied;
                        }
                        else
                        {
                            if (amount.Equals(500))
                            {
                                promoCodeInfo.Text = "This promo is valid for amount greater than " + amount + ".";
                            }
                            ImgAmountUpdate(500, 0, 0);
                        }
                        #endregion
                        #region 1000
                        if (validateBonusCodeResult.bonuscode_details.Amount1000 != null)
                        {
                            bool _iscurrentPromoapplied = PromoInfoUpdate(validateBonusCodeResult.bonuscode_details.Amount1000, 1000);
                                _isAmountPromoApplied = amount.Equals(1000) ? _iscurrentPromoapplied : _isAmountPromoApplied;
                        }
                        else
                        {
                            if (amount.Equals(1000))
                            {
                                promoCodeInfo.Text = "This promo is valid for amount greater than " + amount + ".";
                            }
                            ImgAmountUpdate(1000, 0, 0);
                        }

                        #endregion
                        // Even with status true, the code is applied only if it gave something for
                        // the selected amount; otherwise the message stays red and no code is
                        // stored.
                        if (validateBonusCodeResult.status)
                        {
                            // The result for the selected amount, gathered in the regions above,
                            // decides whether the code counts as applied.
                            checkPromoApplied = _isAmountPromoApplied;
                            if (checkPromoApplied)
                            {
                                llPromoApplied.Visibility = ViewStates.Visible;
                                promoCodeInfo.SetTextColor(Color.Black);
                                // appliedCode is set only here, so payment and the promo list
                                // compare against the last code that validated for the selected
                                // amount.
                                appliedCode = promoCode.Text.Trim();
                            }
                            else
                            {
                                llPromoApplied.Visibility = ViewStates.Invisible;
                                promoCodeInfo.SetTextColor(Color.Red);
                            }
                            promoCodeInfo.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            // Details came back but the status is false: the bonus fields are
                            // reset and the server's error text is shown, while the five cards
                            // keep the values drawn in the regions above.
                            checkPromoApplied = false;
                            llPromoApplied.Visibility = ViewStates.Invisible;
                            lockedBonus = 0;
                            instantBonus = 0;
                            freeroll = 0;
                            tourneyTicket = string.Empty;                            
                            promoCodeInfo.Text = validateBonusCodeResult.error;
                            promoCodeInfo.SetTextColor(Color.Red);
                            promoCodeInfo.Visibility = ViewStates.Visible;
                        }
                    }
                    else
                    {
                        // No reply or no details: every bonus is reset and all five cards go back
                        // to plain amounts.
                        checkPromoApplied = false;
                        llPromoApplied.Visibility = ViewStates.Invisible;
                        lockedBonus = 0;
                        instantBonus = 0;
                        freeroll = 0;
                        tourneyTicket = string.Empty;
                        // The server's error text is used when present, otherwise a generic prompt
                        // to enter a valid code.
                        if (validateBonusCodeResult == null || string.IsNullOrEmpty(validateBonusCodeResult.error))
                        {
                            promoCodeInfo.Text = "Enter a valid promo code.";
                        }
                        else
                        {
                            promoCodeInfo.Text = validateBonusCodeResult.error;
                        }
                        promoCodeInfo.SetTextColor(Color.Red);
                        promoCodeInfo.Visibility = ViewStates.Visible;

                        ImgAmountUpdate(50, 0, 0);
                        ImgAmountUpdate(100, 0, 0);
                        ImgAmountUpdate(200, 0, 0);
                        ImgAmountUpdate(500, 0, 0);
                        ImgAmountUpdate(1000, 0, 0);
                    }
                }
                catch (Exception)
                {
                    // Any exception from the call or from parsing inside PromoInfoUpdate lands
                    // here; checkPromoApplied stays false from the top and the message text is
                    // left as it was.
                    lockedBonus = 0;
                    instantBonus = 0;
                    freeroll = 0;
                    tourneyTicket = string.Empty;
                }
            }
            // Runs on every path and uses the selected amount; with checkPromoApplied false it
            // shows only the plain totals and hides the bonus rows.
            AmountUpdate(amount);


        }

        /// <summary>
        /// Redraws one amount card. Chips shown are the amount plus the instant bonus; the extra is
        /// instant plus locked. For 100 with instant 20 and locked 30 it reads "120 Chips for", "₹
        /// 30" and "50 EXTRA". An amount other than the five cards changes nothing.
        /// </summary>
        void ImgAmountUpdate(int imgAmt, int _instantBonus, int _lockedBonus)
        {
            // Each case writes the chips, locked-bonus and extra labels of one card; the price
            // label set in BindInfo is left alone.
            switch (imgAmt)
            {
                case 50:
                    txtchipsfor50.Text = "" + (imgAmt + _instantBonus) + " Chips for";

                    // The middle label shows only the locked bonus, with the rupee sign, for
                    // example "₹ 30".
                    lb50value.SetText(Html.FromHtml(string.Format("\u20B9 {0}", _lockedBonus)), TextView.BufferType.Spannable);

                    txtextra50.Text = "" + (_instantBonus + _lockedBonus) + " EXTRA";
                    break;

                case 100:
                    txtchipsfor100.Text = "" + (imgAmt + _instantBonus) + " Chips for";


                    lb100value.SetText(Html.FromHtml(string.Format("\u20B9 {0}", _lockedBonus)), TextView.BufferType.Spannable);

                    txtextra100.Text = "" + (_instantBonus + _lockedBonus) + " EXTRA";
                    break;

                case 200:
                    txtchipsfor200.Text = "" + (imgAmt + _instantBonus) + " Chips for";


                    lb200value.SetText(Html.FromHtml(string.Format("\u20B9 {0}", _lockedBonus)), TextView.BufferType.Spannable);

                    txtextra200.Text = "" + (_instantBonus + _lockedBonus) + " EXTRA";
                    break;

                case 500:
                    txtchipsfor500.Text = "" + (imgAmt + _instantBonus) + " Chips for";


                    lb500value.SetText(Html.FromHtml(string.Format("\u20B9 {0}", _lockedBonus)), TextView.BufferType.Spannable);                 
                    txtextra500.Text = "" + (_instantBonus + _lockedBonus) + " EXTRA";
                    break;
                case 1000:
                    txtchipsfor1000.Text = "" + (imgAmt + _instantBonus) + " Chips for";


                    lb1000value.SetText(Html.FromHtml(string.Format("\u20B9 {0}", _lockedBonus)), TextView.BufferType.Spannable);

                    txtextra1000.Text = "" + (_instantBonus + _lockedBonus) + " EXTRA";
                    break;
            }

        }

        /// <summary>
        /// Sums one amount's offers by chip_type: "promo_awarded" feeds the locked bonus, "promo"
        /// the instant bonus, "freeroll" the freeroll count, and any other type is taken as a
        /// ticket name. Returns true if at least one offer counted.
        /// </summary>
        bool PromoInfoUpdate(List<AmountInfo> selectedAmount, double amt)
        {
            // The sums are local, so every amount in a reply can be redrawn without touching the
            // selected amount's fields.
            bool _isAppliedPromo = false;
            double _lockedBonus = 0;
            double _instantBonus = 0;
            double _freeroll = 0;
            string _tourneyTicket = string.Empty;
            int _totalTourneyTicket = 0;

            foreach (var bonus in selectedAmount)
            {
                // chip_type is matched exactly and case-sensitively; a null chip_type throws here,
                // and BtnApply_Click's catch absorbs it.
                if (bonus.chip_type.Equals("promo_awarded"))
                {
                    // Locked and instant offers count only when the amount reaches the offer's
                    // deposit_start; freeroll and ticket offers have no such check.
                    if (double.Parse(bonus.deposit_start, CultureInfo.InvariantCulture) <= amt)
                    {
                        // Only "discount" and "flat" count; any other offer_type with this
                        // chip_type adds nothing and leaves the flag unchanged.
                        if (bonus.offer_type == "discount")
                        {
                            // A percentage offer, for example amount 200 with cc_offer "10" and
                            // max_chips "50", adds 20 to the locked bonus.
                            _lockedBonus += perCalculate(amt, bonus);
                            _isAppliedPromo = true;
                        }
                        else if (bonus.offer_type == "flat")
                        {
                            // A flat offer adds its chips value parsed with the invariant culture,
                            // so "25" adds 25; text that does not parse throws.
                            _lockedBonus += double.Parse(bonus.chips, CultureInfo.InvariantCulture);
                            _isAppliedPromo = true;
                        }
                    }
                }
                else if (bonus.chip_type.Equals("promo"))
                {
                    // Same deposit_start check as for locked offers: with deposit_start "100" an
                    // amount of 50 gets nothing from this offer.
                    if (double.Parse(bonus.deposit_start, CultureInfo.InvariantCulture) <= amt)
                    {
                        if (bonus.offer_type == "discount")
                        {
                            _instantBonus += perCalculate(amt, bonus);
                            _isAppliedPromo = true;
                        }
                        else if (bonus.offer_type == "flat")
                        {
                            _instantBonus += double.Parse(bonus.chips, CultureInfo.InvariantCulture);
                            _isAppliedPromo = true;
                        }
                    }
                }
                else if (bonus.chip_type.Equals("freeroll"))
                {
                    // A freeroll offer that is not "flat" is taken as a percentage, with any case
                    // of "flat" accepted here unlike the exact match used above.
                    if (bonus.offer_type.ToLower().Equals("flat"))
                    {
                        // Flat freeroll offers add their chips value as is, for example "3" adds
                        // 3.
                        _freeroll += double.Parse(bonus.chips, CultureInfo.InvariantCulture);
                        _isAppliedPromo = true;
                    }
                    else
                    {
                        // Non-flat freeroll offers use the same percentage-and-cap rule as the
                        // discount offers.
                        _freeroll += perCalculate(amt, bonus);
                        _isAppliedPromo = true;
                    }
                }
                else
                {
                    // Ticket offers count only when flat; each adds a "name(count)" line ending in
                    // a newline, which AmountUpdate trims from the last one.
                    if (bonus.offer_type.ToLower().Equals("flat"))
                    {
                        // An offer with chip_type "T" and chips "2" adds the line "T(2)" followed
                        // by a newline; each offer counts as one ticket whatever its chips value.
                        _tourneyTicket = _tourneyTicket + bonus.chip_type + "(" + bonus.chips + ")" + "\n";
                        _totalTourneyTicket++;
                        _isAppliedPromo = true;
                    }
                }
            }

            // Bonuses are rounded to whole numbers for the card text, while the fields below keep
            // the unrounded sums.
            ImgAmountUpdate(Convert.ToInt32(amt), Convert.ToInt32(_instantBonus), Convert.ToInt32(_lockedBonus));

            // Every amount's card is redrawn, but the bonus fields and the summary text come only
            // from the selected amount.
            if (amount.Equals(amt))
            {
                instantBonus = _instantBonus;
                lockedBonus = _lockedBonus;
                freeroll = _freeroll;
                tourneyTicket = _tourneyTicket;

                // The total counts instant and locked bonuses; freerolls are stored but not named
                // in this text.
                double _totalbonus = (_instantBonus + _lockedBonus);
                promoCodeInfo.Text = "With this Promo code you are getting ";

                // Builds text such as "With this Promo code you are getting 50 extra and 2
                // tickets."; with neither bonus nor ticket only the opening phrase remains.
                if (_totalTourneyTicket > 0 && !_totalbonus.Equals(0))
                {
                    promoCodeInfo.Text += _totalbonus + " extra and ";
                }
                else if (!_totalbonus.Equals(0))
                {
                    promoCodeInfo.Text += _totalbonus + " extra.";
                }

                

                // One ticket uses the singular word; two or more use the plural.
                if(_totalTourneyTicket == 1)
                {
                    promoCodeInfo.Text += _totalTourneyTicket + " ticket.";
                }
                else if (_totalTourneyTicket > 1)
                {
                    promoCodeInfo.Text += _totalTourneyTicket + " tickets.";
                }
            }
            // When the code is in the listed promo codes and gave something, it is moved to the
            // head of the list and its own non-empty description replaces the summary text.
            if (_promoCodeList.Exists(p => p.PromoCodeLabel.Equals(promoCode.Text.Trim())) && _isAppliedPromo)
            {
                List<PromoCode> codes = new List<PromoCode>();
                // Labels were uppercased by GetPromoCodeList and the match is case-sensitive, so a
                // code typed in lowercase is not found here.
                PromoCode _singlecode = _promoCodeList.Where(c => c.PromoCodeLabel.Equals(promoCode.Text.Trim())).FirstOrDefault();
                codes.Add(_singlecode);
                foreach (var code in _promoCodeList)
                {
                    // A reference comparison skips the chosen entry, so it appears once, at the
                    // front.
                    if (code != _singlecode)
                        codes.Add(code);
                }

                // The new order is what the list popup shows the next time it opens.
                _promoCodeList = codes;

                // An empty description leaves the summary built above; a non-empty one replaces it
                // for whichever amount is being processed.
                if (!_promoCodeList.Where(c => c.PromoCodeLabel.Equals(promoCode.Text.Trim())).FirstOrDefault().PromoCodeInfo.Equals(""))
                {
                    promoCodeInfo.Text = _promoCodeList.Where(c => c.PromoCodeLabel.Equals(promoCode.Text.Trim())).FirstOrDefault().PromoCodeInfo;
                }
            }

            return _isAppliedPromo;
        }

        /// <summary>
        /// Percentage bonus: amount times cc_offer percent, rounded up and capped at max_chips. For
        /// 500 at 10 percent it is 50; with a cap of 40 it becomes 40. The cap is checked against
        /// the rounded-up value.
        /// </summary>
        double perCalculate(double amount, AmountInfo bonus)
        {
            // Returns 0 if parsing throws, since retVal is still 0 when the catch is reached.
            double retVal = 0;
            double percentage;
            double _maxCap = 0;

            try
            {
                // TryParse leaves 0 when a field does not parse.
                double.TryParse(bonus.max_chips, NumberStyles.Float, CultureInfo.InvariantCulture, out _maxCap);
                double.TryParse(bonus.cc_offer, NumberStyles.Float, CultureInfo.InvariantCulture, out percentage);
                retVal = ((amount * percentage) / 100);

                // A max_chips that does not parse leaves the cap at 0, so the result is 0. For 255
                // at 10 percent with cap 25, the value 25.5 rounds up to 26, which is at least 25,
                // so 25 is returned.
                if (Math.Ceiling(retVal) >= _maxCap)
                {
                    retVal = _maxCap;
                }
            }
            catch (Exception)
            {
                                
            }
            // Rounding up also applies to a capped value, so a cap of 40.5 gives 41.
            return Math.Ceiling(retVal);
        }

        /// <summary>
        /// Shows the promo code list in the activity's full-screen popup holder. Rows are clickable
        /// only when the code list has been loaded.
        /// </summary>
        void PromoList_Click_PopUp(object sender, EventArgs e)
        {
            (mActivity as LobbyView).ClearPopup();
            // Hides the keyboard before the popup covers the screen.
            CloseKeyboard();
            // The popup is sized to fill the activity's full-screen holder.
            LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            View vi = mActivity.LayoutInflater.Inflate(Resource.Layout.PromoCode_PopUp, null);
            vi.LayoutParameters = param;
            (mActivity as LobbyView).FullPopUpHolder.AddView(vi);
            (mActivity as LobbyView).FullPopUpHolder.Visibility = ViewStates.Visible;
            lvpromoList = vi.FindViewById<ListView>(Resource.Id.promoList);
            ImageView imgClosePromoList = vi.FindViewById<ImageView>(Resource.Id.imgClosePromoList);
            // Closing first asks the view model to cancel its pending requests and then empties
            // the holder.
            imgClosePromoList.Click += (a, b) =>
            {
                _BuyChipsViewModel.CancelPendingRequests();
                (mActivity as LobbyView).ClearPopup();
            };
            if(_promoCodeList != null)
            {
                lvpromoList.Adapter = new PromoCodeListAdapter(mActivity, _promoCodeList);
                // Each opening creates a new list view, so this handler is attached once per list.
                lvpromoList.ItemClick += PromoList_ItemClick;
            }
        }

        /// <summary>
        /// Choosing a different code from the one applied first runs the empty-code path, resetting
        /// all bonuses and cards, and then puts the chosen label and its description in place.
        /// </summary>
        void PromoList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Case-insensitive match with the applied code: picking the applied code again only
            // shows the applied marker and keeps its bonuses.
            if (_promoCodeList[e.Position].PromoCodeLabel.ToUpper().Equals(appliedCode.ToUpper()))
            {
                llPromoApplied.Visibility = ViewStates.Visible;
            }
            else
            {
                promoCode.Text = string.Empty;
                // The empty-field path runs synchronously, resetting bonuses, cards and
                // checkPromoApplied before the chosen label is written below.
                BtnApply_Click(null, null);
                promoCodeInfo.Text = string.Empty;
                appliedCode = string.Empty;
            }
            // The chosen code is placed in the field uppercased; for a different code nothing
            // validates it here, so its bonuses count only after Apply.
            promoCode.Text = _promoCodeList[e.Position].PromoCodeLabel.ToUpper();
            promoCodeInfo.Text = _promoCodeList[e.Position].PromoCodeInfo;
            // Black text replaces the red empty-field message left by the reset above.
            promoCodeInfo.SetTextColor(Color.Black);
            promoCodeInfo.Visibility = ViewStates.Visible;
            (mActivity as LobbyView).ClearPopup();
        }
        /// <summary>
        /// Refreshes the bonus rows and totals for the chosen amount. Bonus rows are shown only
        /// while a code is applied and only for non-zero values.
        /// </summary>
        void AmountUpdate(double newAmt)
        {
            CloseKeyboard();
            
            // All bonus rows are hidden first so that values from an earlier amount or code do not
            // stay on screen.
            trUnclaimedBonus.Visibility = ViewStates.Gone;
            trRealCashBonus.Visibility = ViewStates.Gone;
            trFreerollBonus.Visibility = ViewStates.Gone;
            trTickets.Visibility = ViewStates.Gone;

            if (checkPromoApplied)
            {
                // Zero values keep their row hidden even with a code applied; non-zero values show
                // as, for example, "Rs 30".
                if (!lockedBonus.Equals(0))
                {
                    txtUnclaimedBonusvalue.Text = "Rs " + lockedBonus;
                    trUnclaimedBonus.Visibility = ViewStates.Visible;
                }
                if (!instantBonus.Equals(0))
                {
                    txtRealCashBonusvalue.Text = "Rs " + instantBonus;
                    trRealCashBonus.Visibility = ViewStates.Visible;
                }

                if (!freeroll.Equals(0))
                {
                    txtFreerollBonusvalue.Text = freeroll.ToString();
                    trFreerollBonus.Visibility = ViewStates.Visible;
                }
                if (!string.IsNullOrEmpty(tourneyTicket))
                {
                    // Drops the newline after the last ticket line so the ticket row has no
                    // trailing blank line.
                    tourneyTicket = tourneyTicket.Substring(0, tourneyTicket.LastIndexOf("\n"));
                    // For example "T(2)\nU(1)\n" is shown as two lines, "T(2)" and "U(1)".
                    txttourneyticketsvalue.Text = tourneyTicket;
                    trTickets.Visibility = ViewStates.Visible;
                }
            }
            // The total counts the instant bonus but not the locked bonus, freerolls or tickets:
            // 100 with instant 20 shows "Rs 120" to receive and "Rs 100" to pay.
            totalDepositValue.Text = "Rs " + (newAmt + instantBonus);
            // The pay line always shows the bare amount, whatever the bonuses.
            payAmountValue.Text = "Rs " + newAmt;   

            // Hides the loader shown by BtnApply_Click and GetPromoCodeList.
            rlLoaderAmount.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// With a code applied the code is validated again for the new amount, since every bonus
        /// depends on the amount; otherwise only the totals are redrawn. The selected card is
        /// swapped for its tick mark.
        /// </summary>
        void btnAmount1000_Click(object sender, EventArgs e)
        {
            // Resets all five cards and ticks before this one is marked.
            DisableAllButton();
            amount = 1000;
            if (checkPromoApplied)
            {
                // BtnApply_Click is async void and returns at its await, so the card swap below
                // happens while validation is still running.
                BtnApply_Click(sender, e);
            }
            else
            {
                AmountUpdate(amount);
            }
            // The selected card is hidden and its tick shown in its place until another amount is
            // chosen.
            rlamount1000.Visibility = ViewStates.Gone;
            imgtick1000.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Same steps as btnAmount1000_Click with 500 as the selected amount.
        /// </summary>
        void btnAmount500_Click(object sender, EventArgs e)
        {
            DisableAllButton();
            amount = 500;
            if (checkPromoApplied)
            {
                BtnApply_Click(sender, e);
            }
            else
            {
                AmountUpdate(amount);
            }
            rlamount500.Visibility = ViewStates.Gone;
            imgtick500.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Same steps as btnAmount1000_Click with 200 as the selected amount.
        /// </summary>
        void btnAmount200_Click(object sender, EventArgs e)
        {
            DisableAllButton();
            amount = 200;
            if (checkPromoApplied)
            {
                BtnApply_Click(sender, e);
            }
            else
            {
                AmountUpdate(amount);
            }
            rlamount200.Visibility = ViewStates.Gone;
            imgtick200.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Same steps with 100; GetPromoCodeList calls this with null arguments to make 100 the
        /// default selection.
        /// </summary>
        void btnAmount100_Click(object sender, EventArgs e)
        {
            DisableAllButton();
            amount = 100;
            if (checkPromoApplied)
            {
                BtnApply_Click(sender, e);
            }
            else
            {
                AmountUpdate(amount);
            }
            rlamount100.Visibility = ViewStates.Gone;
            imgtick100.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Same steps as btnAmount1000_Click with 50 as the selected amount.
        /// </summary>
        void btnAmount50_Click(object sender, EventArgs e)
        {
            DisableAllButton();
            amount = 50;
            if (checkPromoApplied)
            {
                BtnApply_Click(sender, e);
            }
            else
            {
                AmountUpdate(amount);
            }
            rlamount50.Visibility = ViewStates.Gone;
            imgtick50.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Shows all amount cards and hides all ticks so that the caller can mark exactly one as
        /// selected.
        /// </summary>
        void DisableAllButton()
        {
            rlamount50.Visibility = ViewStates.Visible;
            rlamount100.Visibility = ViewStates.Visible;
            rlamount200.Visibility = ViewStates.Visible;
            rlamount500.Visibility = ViewStates.Visible;
            rlamount1000.Visibility = ViewStates.Visible;

            imgtick50.Visibility = ViewStates.Gone;
            imgtick100.Visibility = ViewStates.Gone;
            imgtick200.Visibility = ViewStates.Gone;
            imgtick500.Visibility = ViewStates.Gone;
            imgtick1000.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Sets the error text whichever way the flag goes; the flag only decides whether the text
        /// is shown or removed from the layout.
        /// </summary>
        public void OnError(string message, bool isvisible)
        {
            errorTxt.Text = message;
            if (isvisible)
            {
                errorTxt.Visibility = ViewStates.Visible;
            }
            else
            {
                errorTxt.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Builds the terms popup in the activity's full-screen holder in the same way as the promo
        /// list popup.
        /// </summary>
        void txtBuyChipTermConditions_Click(object sender, EventArgs e)
        {
            (mActivity as LobbyView).ClearPopup();
            CloseKeyboard();
            LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            View vi = mActivity.LayoutInflater.Inflate(Resource.Layout.BuyChipTermsConditions_Popup, null);
            vi.LayoutParameters = param;
            (mActivity as LobbyView).FullPopUpHolder.AddView(vi);
            (mActivity as LobbyView).FullPopUpHolder.Visibility = ViewStates.Visible;
            txtTerms = vi.FindViewById<TextView>(Resource.Id.subtittletxt);
            txtTerms.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            TextView terms = vi.FindViewById<TextView>(Resource.Id.tittletxt);
            terms.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            // Tapping the popup title cancels the view model's pending requests and closes the
            // popup.
            terms.Click += (a, b) =>
            {
                _BuyChipsViewModel.CancelPendingRequests();
                (mActivity as LobbyView).ClearPopup();
            };
            // Starts blank so the popup shows only the spinner until the terms arrive.
            txtTerms.Text = string.Empty;
            pcTerms = vi.FindViewById<ProgressBar >(Resource.Id.pcTerms);
            GetBankingTermConditions();
        }

        /// <summary>
        /// Fills the terms popup from the view model; with an empty reply the text stays blank and
        /// the spinner still goes away.
        /// </summary>
        public async void GetBankingTermConditions()
        {
            pcTerms.Visibility = ViewStates.Visible;
            // Awaited on the UI thread, so the popup views can be updated once the text is back.
            string showTheTerms = await _BuyChipsViewModel.GetBankingTermConditions();
            if (!string.IsNullOrEmpty(showTheTerms))
            {
                // The terms arrive as HTML and are rendered as styled text.
                txtTerms.SetText(Html.FromHtml(showTheTerms), TextView.BufferType.Spannable);
            }
            pcTerms.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Hides the soft keyboard only while the promo field has focus, and then puts the
        /// full-screen flags back.
        /// </summary>
        protected void CloseKeyboard()
        {
            if(promoCode != null && promoCode.IsFocused)
            {
                // Asks the input method service to hide the keyboard for the promo field's window.
                InputMethodManager imm = (InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(promoCode.WindowToken, 0);
            }
            // Runs whether or not the keyboard was open, since showing the keyboard can clear the
            // full-screen flags.
            ImmersiveMode();
        }

        /// <summary>
        /// Applies the fonts loaded in OnCreateView; it needs BindInfo's lookups to have run, and
        /// codes and totals get the bold face while the rest use the medium one.
        /// </summary>
        void SetFonts()
        {
            txtchipsfor50.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            txtamount50.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            lb50value.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            txtextra50.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            // Two more labels for each amount group are looked up here by id instead of being
            // stored in fields.
            vw.FindViewById<TextView>(Resource.Id.textView36).SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            vw.FindViewById<TextView>(Resource.Id.textView37).SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);

            txtchipsfor100.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            txtamount100.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            lb100value.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            txtextra100.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            vw.FindViewById<TextView>(Resource.Id.textView38).SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            vw.FindViewById<TextView>(Resource.Id.textView39).SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);

            txtchipsfor200.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            txtamount200.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            lb200value.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            txtextra200.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            vw.FindViewById<TextView>(Resource.Id.textView40).SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            vw.FindViewById<TextView>(Resource.Id.textView41).SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);

            txtchipsfor500.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            txtamount500.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            lb500value.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            txtextra500.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            vw.FindViewById<TextView>(Resource.Id.textView42).SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            vw.FindViewById<TextView>(Resource.Id.textView43).SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);

            txtchipsfor1000.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            txtamount1000.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            lb1000value.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            txtextra1000.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            vw.FindViewById<TextView>(Resource.Id.textView44).SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            vw.FindViewById<TextView>(Resource.Id.textView45).SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);

            warningTxt.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            promoTxt.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            promoCode.SetTypeface(typefaceRobotoB, TypefaceStyle.Bold);
            
            btnApply.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            promoList.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            promoApplied.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            promoCodeInfo.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);

            txtFreerollBonuslabel.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            txtFreerollBonusvalue.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);

            txtRealCashBonuslabel.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            txtRealCashBonusvalue.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);

            txtUnclaimedBonuslabel.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            txtUnclaimedBonusvalue.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);

            txttourneyticketslabel.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            txttourneyticketsvalue.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);

            totalDepositTitle.SetTypeface(typefaceRobotoB, TypefaceStyle.Bold);
            totalDepositValue.SetTypeface(typefaceRobotoB, TypefaceStyle.Bold);

            payAmountTitle.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            payAmountValue.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);

            preTerms.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            termsConditions.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            errorTxt.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            payContinue.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
        }

        /// <summary>
        /// Loads the promo codes for the list popup and then selects 100 as the default amount. The
        /// default and the loader hiding happen whether or not the list comes back.
        /// </summary>
        async void GetPromoCodeList()
        {
            // Shown for the duration of the load and hidden below whether the load succeeds or
            // throws.
            rlLoaderAmount.Visibility = ViewStates.Visible;
            try
            {
                bonusCodeList = await _BuyChipsViewModel.GetBonusCodeList();
                // A fresh list replaces any earlier one, so a reload does not keep codes that have
                // since expired.
                _promoCodeList = new List<PromoCode>();
                if (bonusCodeList != null)
                {
                    foreach (var bonuscode in bonusCodeList)
                    {
                        // Keeps a code only when its first validity period ends today or later;
                        // only that first period is read.
                        if (Convert.ToDateTime(bonuscode.detail.validity[0].valid_to) >= DateTime.Now.Date)
                        {
                            // Labels are stored uppercased; PromoInfoUpdate matches typed codes
                            // against them case-sensitively.
                            string promoCodeLabel = bonuscode.detail.bonus_code.ToUpper();
                            string msg = bonuscode.detail.message;
                            // The expiry text gives the day, the full month name and the
                            // four-digit year of the first period's end.
                            string expiryInfo = "Expires: " + Convert.ToDateTime(bonuscode.detail.validity[0].valid_to).ToString("dd MMMM yyyy");
                            _promoCodeList.Add(new PromoCode(promoCodeLabel, msg, expiryInfo));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A throw while reading one code, such as an empty validity list, leaves the codes
                // already added; an empty list is created only when nothing was assigned yet, so
                // PromoInfoUpdate and the popup always find a list.
                if (_promoCodeList == null)
                {
                    _promoCodeList = new List<PromoCode>();
                }
            }
            rlLoaderAmount.Visibility = ViewStates.Gone;
            // Makes 100 the default selection; since checkPromoApplied starts true, this first
            // selection validates the code in the field through BtnApply_Click.
            btnAmount100_Click(null, null);
        }

        /// <summary>
        /// Adds full-screen, hidden-navigation and sticky immersive flags to those already set on
        /// the window.
        /// </summary>
        void ImmersiveMode()
        {
            var decorView = mActivity.Window.DecorView;
            // Starts from the flags already set on the window, so OR-ing below only adds flags and
            // never clears one.
            var uiOptions = (int)decorView.SystemUiVisibility;
            uiOptions |= (int)SystemUiFlags.Fullscreen;
            uiOptions |= (int)SystemUiFlags.ImmersiveSticky;
            uiOptions |= (int)SystemUiFlags.LayoutHideNavigation;
            uiOptions |= (int)SystemUiFlags.HideNavigation;
            uiOptions |= (int)SystemUiFlags.LayoutStable;
            uiOptions |= (int)SystemUiFlags.LayoutFullscreen;
            // Called from BindInfo and from every CloseKeyboard, so the full-screen flags are set
            // again after each keyboard or popup action.
            decorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
        }
    }
}
