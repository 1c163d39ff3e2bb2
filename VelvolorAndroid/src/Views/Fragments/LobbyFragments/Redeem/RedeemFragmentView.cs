/*
 * Drives the Android redeem screen: it shows the player's balance, RCB and total from a
 * RedeemProfileInfoEntity, checks a typed redeem amount, and passes valid requests to the host
 * LobbyView. OnAttach stores the activity. OnCreateView inflates the bound layout, loads fonts
 * through that activity and calls BindInfo, which looks up every child view, wires the click
 * handlers and fills in the balances. OnStart marks the cashier section, updates the header and
 * applies immersive mode. A tap on online or cheque goes through ProcessRedeem and then
 * GetRedeemModeInfo. The policy link opens a full-screen popup whose text the view model loads
 * asynchronously.
 */
using System;
using System.Globalization;
using System.Net.Http;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Text;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Binding.Droid.BindingContext;

using Newtonsoft.Json;
using MonoRummy.Messenger;
using MonoRummy.ViewModels.Cashier;
using MonoRummy.Model;
using MonoRummy.Global;
using MonoRummy.Messanger;
using MonoRummy.Model.Cashier;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.Redeem
{
    public class RedeemFragmentView : MvxFragment<RedeemViewModel>
    {
        /// <summary>
        /// Root view inflated in OnCreateView; BindInfo finds every child control through it, so it
        /// must be set before BindInfo runs.
        /// </summary>
        View vw;
        /// <summary>
        /// Created from asset fonts in OnCreateView and applied by SetFonts and the terms popup.
        /// </summary>
        Typeface typefaceAvanti;
        Typeface typefacePaddington;
        Typeface typefacePaddingtonBold;

        TextView lblReedemWelcome;
        TextView lblReedemUserName;
        TextView lblReedemAccountBal;
        TextView lblReedemAccountBalSep;
        TextView txtReedemAccountBal; 

        TextView lblReedemAccountRCB;
        TextView lblReedemAccountRCBSep;
        TextView txtReedemAccountRCB;
        
        TextView lblReedemAccountTotal;
        TextView lblReedemAccountTotalSep;
        TextView txtReedemAccountTotal;

        TextView txtRedeemOnline;
        TextView txtRedeemCheque;
        TextView erRedeemAnotherAmount;
        TextView txtRedeemMsg;
        TextView txtRedeemPolicy;
        TextView txtRedeemViewHistory;

        EditText txtRedeemAnotherAmount;
        ImageView imgReedemAvatar;

        RelativeLayout rlRedeemOnline;
        RelativeLayout rlRedeemCheque;
        RelativeLayout rlRedeemViewHistory;

        /// <summary>
        /// Host activity, set in OnAttach and refreshed in OnResume; used for assets, the window,
        /// system services and the LobbyView calls.
        /// </summary>
        Activity mActivity;

        /// <summary>
        /// Profile data whose user_acc_info supplies the balances; BindInfo dereferences it, so it
        /// must be non-null by the time OnCreateView runs.
        /// </summary>
        RedeemProfileInfoEntity currentBillingEntity;

        /// <summary>
        /// Redeemable balance, always deposit + realChips; rcb (promo chips) is shown on its own
        /// and never added to it or to the total.
        /// </summary>
        double currentAccountBalance;
        double deposit;
        double realChips;
        double rcb;

        /// <summary>
        /// Stores the entity that BindInfo renders once the view is created.
        /// </summary>
        public RedeemFragmentView(RedeemProfileInfoEntity billingEntity)
        {
            currentBillingEntity = billingEntity;

        }

        /// <summary>
        /// Leaves currentBillingEntity null.
        /// </summary>
        public RedeemFragmentView()
        {
        }

        /// <summary>
        /// Typed shorthand for the bound view model, used to load the terms and to cancel their
        /// request.
        /// </summary>
        public new RedeemViewModel vm
        {
            get { return base.ViewModel; }
            set { base.ViewModel = value; }
        }

        /// <summary>
        /// Android calls OnAttach before OnCreateView, so mActivity is already set when the
        /// typefaces are loaded here; if inflation returns null, nothing is bound and null is
        /// returned.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            vw = this.BindingInflate(Resource.Layout.reedempoint_main, null);

            if (vw != null)
            {
                typefaceAvanti = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
                typefacePaddington = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");

                BindInfo(currentBillingEntity);
            }

            return vw;
        }


        /// <summary>
        /// Keeps mActivity pointing at the current host after the fragment resumes.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            mActivity = this.Activity;
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);

            mActivity = activity;
        }

        /// <summary>
        /// Runs on every start, so the cashier section and the "REDEEM" header are restored when
        /// returning to this screen; the cast requires the host to be a LobbyView.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();

            if (GlobalApp.Current.CashierModel != null)
            {
                GlobalApp.Current.CashierModel.bankingCurrentSection = MonoRummy.Model.Cashier.BankingState.REDEEM_HOME;
            }
            (this.Activity as LobbyView).UpdateNavigationHeader("REDEEM", "", "");

            ImmersiveMode();
        }

        /// <summary>
        /// ORs the flags onto the existing visibility so earlier flags are kept; together they hide
        /// the status and navigation bars, and ImmersiveSticky lets swiped-in bars hide again on
        /// their own.
        /// </summary>
        public void ImmersiveMode()
        {
            View decorView = mActivity.Window.DecorView;
            int uiOptions = (int)decorView.SystemUiVisibility;
            uiOptions |= (int)(SystemUiFlags.LayoutStable);
            uiOptions |= (int)(SystemUiFlags.LayoutHideNavigation);
            uiOptions |= (int)(SystemUiFlags.LayoutFullscreen);
            uiOptions |= (int)(SystemUiFlags.HideNavigation);
            uiOptions |= (int)(SystemUiFlags.Fullscreen);
            uiOptions |= (int)(SystemUiFlags.ImmersiveSticky);
            decorView.SystemUiVisibility = (StatusBarVisibility)(uiOptions);
        }

        /// <summary>
        /// Updates the amount error label only when the PAN message is hidden or shows different
        /// text, ignoring case and surrounding spaces; for example, with "PAN required" visible,
        /// the message " pan required " changes nothing.
        /// </summary>
        public void OnError(string message, bool isVisible)
        {
            if ((txtRedeemMsg.Visibility == ViewStates.Visible && !message.Trim().ToLower().Equals(txtRedeemMsg.Text.Trim().ToLower())) || txtRedeemMsg.Visibility == ViewStates.Gone)
            {
                if (isVisible)
                {
                    erRedeemAnotherAmount.Visibility = ViewStates.Visible;
                }
                else
                {
                    erRedeemAnotherAmount.Visibility = ViewStates.Gone;
                }

                erRedeemAnotherAmount.Text = message;
            }

        }

        /// <summary>
        /// Looks up all controls, attaches handlers, sets fonts and texts, then fills the balances;
        /// it needs vw to be inflated first.
        /// </summary>
        public void BindInfo(RedeemProfileInfoEntity billingEntity)
        {
            currentBillingEntity = billingEntity;

            txtRedeemMsg = vw.FindViewById<TextView>(Resource.Id.txtRedeemMsg);
            erRedeemAnotherAmount = vw.FindViewById<TextView>(Resource.Id.erRedeemAnotherAmount);

            imgReedemAvatar = vw.FindViewById<ImageView>(Resource.Id.imgReedemAvatar);
            lblReedemWelcome = vw.FindViewById<TextView>(Resource.Id.lblReedemWelcome);
            lblReedemUserName = vw.FindViewById<TextView>(Resource.Id.lblReedemUserName);

            lblReedemAccountBal = vw.FindViewById<TextView>(Resource.Id.lblReedemAccountBal);
            lblReedemAccountBalSep = vw.FindViewById<TextView>(Resource.Id.lblReedemAccountBalSep);
            txtReedemAccountBal = vw.FindViewById<TextView>(Resource.Id.txtReedemAccountBal);

            lblReedemAccountRCB = vw.FindViewById<TextView>(Resource.Id.lblReedemAccountRCB);
            lblReedemAccountRCBSep = vw.FindViewById<TextView>(Resource.Id.lblReedemAccountRCBSep);
            txtReedemAccountRCB = vw.FindViewById<TextView>(Resource.Id.txtReedemAccountRCB);

            lblReedemAccountTotal = vw.FindViewById<TextView>(Resource.Id.lblReedemAccountTotal);
            lblReedemAccountTotalSep = vw.FindViewById<TextView>(Resource.Id.lblReedemAccountTotalSep);
            txtReedemAccountTotal = vw.FindViewById<TextView>(Resource.Id.txtReedemAccountTotal);

            txtRedeemAnotherAmount = vw.FindViewById<EditText>(Resource.Id.txtRedeemAnotherAmount);
            erRedeemAnotherAmount = vw.FindViewById<TextView>(Resource.Id.erRedeemAnotherAmount);
            txtRedeemMsg = vw.FindViewById<TextView>(Resource.Id.txtRedeemMsg);
            txtRedeemPolicy = vw.FindViewById<TextView>(Resource.Id.txtRedeemPolicy);

            txtRedeemOnline = vw.FindViewById<TextView>(Resource.Id.txtRedeemOnline);
            rlRedeemOnline = vw.FindViewById<RelativeLayout>(Resource.Id.rlRedeemOnline);

            rlRedeemCheque = vw.FindViewById<RelativeLayout>(Resource.Id.rlRedeemCheque);
            rlRedeemViewHistory = vw.FindViewById<RelativeLayout>(Resource.Id.rlRedeemViewHistory);

            txtRedeemCheque = vw.FindViewById<TextView>(Resource.Id.txtRedeemCheque);
            txtRedeemViewHistory = vw.FindViewById<TextView>(Resource.Id.txtRedeemViewHistory);

            txtRedeemPolicy.Click += txtRedeemPolicy_Click;

            rlRedeemCheque.Click += rlRedeemCheque_Click;
            rlRedeemOnline.Click += rlRedeemOnline_Click;

            rlRedeemViewHistory.Click += rlRedeemViewHistory_Click;

            // The avatar is always hidden on this screen.
            imgReedemAvatar.Visibility = ViewStates.Gone;

            SetFonts();

            lblReedemUserName.Text = GlobalApp.Current.Username + " !";

            // Invisible keeps the error label's space in the layout, while Gone collapses the
            // message row until a PAN message is shown.
            erRedeemAnotherAmount.Visibility = ViewStates.Invisible;
            txtRedeemMsg.Visibility = ViewStates.Gone;

            txtRedeemPolicy.SetText(global::Android.Text.Html.FromHtml("<u>Redeem Policy</u>"), TextView.BufferType.Spannable);

            // Without user_acc_info the balance texts keep their layout defaults and the redeem
            // buttons stay active.
            if (currentBillingEntity.user_acc_info != null)
            {
                // Invariant culture makes "1234.50" parse the same on any device locale; a failed
                // parse leaves that field at 0.
                double.TryParse(currentBillingEntity.user_acc_info.deposite, NumberStyles.Float, CultureInfo.InvariantCulture, out deposit);
                double.TryParse(currentBillingEntity.user_acc_info.real_chips, NumberStyles.Float, CultureInfo.InvariantCulture, out realChips);
                double.TryParse(currentBillingEntity.user_acc_info.promo_chips, NumberStyles.Float, CultureInfo.InvariantCulture, out rcb);

                // For example, deposite "500" and real_chips "250.5" give 750.5, shown as ₹
                // 750.50; promo_chips "40" shows as 40.00 and does not change the total.
                currentAccountBalance = deposit + realChips ;

                // N2 adds group separators and two decimals using the current culture, e.g. 1234.5
                // gives "1,234.50" in an English culture.
                txtReedemAccountBal.SetText(global::Android.Text.Html.FromHtml(string.Format("<b>₹ {0}</b>", currentAccountBalance.ToString("N2"))), TextView.BufferType.Spannable);
                txtReedemAccountRCB.SetText(global::Android.Text.Html.FromHtml(string.Format("<b>{0}</b>", rcb.ToString("N2"))), TextView.BufferType.Spannable);
                txtReedemAccountTotal.SetText(global::Android.Text.Html.FromHtml(string.Format("<b>₹ {0}</b>", currentAccountBalance.ToString("N2"))), TextView.BufferType.Spannable);

                // A non-empty pan_required string from the server is shown as the screen message.
                if (!string.IsNullOrEmpty(currentBillingEntity.pan_required))
                {
                    txtRedeemMsg.Text = currentBillingEntity.pan_required;
                    txtRedeemMsg.Visibility = ViewStates.Visible;
                }

                // With zero balance the online and cheque handlers are removed, so those taps do
                // nothing, while the history and policy links still work.
                if (currentAccountBalance == 0)
                {
                    rlRedeemCheque.Click -= rlRedeemCheque_Click;
                    rlRedeemOnline.Click -= rlRedeemOnline_Click;

                    erRedeemAnotherAmount.Text = "You have 0 balance in your account. Please purchase some chips for redemption.";
                    erRedeemAnotherAmount.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// Hides the soft keyboard only when the amount field has focus, then reapplies the
        /// immersive flags in every case.
        /// </summary>
        private void CloseKeyboard()
        {
            if (txtRedeemAnotherAmount != null)
            {
                if (txtRedeemAnotherAmount.IsFocused)
                {
                    InputMethodManager imm = (InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
                    imm.HideSoftInputFromWindow(txtRedeemAnotherAmount.WindowToken, global::Android.Views.InputMethods.HideSoftInputFlags.None);
                }

            }
            ImmersiveMode();
        }

        /// <summary>
        /// The mode strings "online" and "cheque" are passed unchanged through ProcessRedeem to
        /// LobbyView.GetRedeemModeInfo.
        /// </summary>
        void rlRedeemOnline_Click(object sender, EventArgs e)
        {
            ProcessRedeem("online");
        }

        void rlRedeemCheque_Click(object sender, EventArgs e)
        {
            ProcessRedeem("cheque");
        }

        /// <summary>
        /// Navigates to the history screen through the host; a tap is ignored while mActivity is
        /// null.
        /// </summary>
        void rlRedeemViewHistory_Click(object sender, EventArgs e)
        {
            if (mActivity != null)
            {
                OnGoToRedeemHistoryScreenMessage message = new OnGoToRedeemHistoryScreenMessage(this, true);
                (mActivity as LobbyView).OnGoToRedeemHistoryScreen(message);
            }
        }

        /// <summary>
        /// Checks run in order: empty, below 100, above balance, and the first failure shows its
        /// message and stops. Parsing uses the current culture, and text that does not parse
        /// becomes 0, which fails the minimum check. With a balance of 750.5, "800" gives "Amount
        /// should be less than or equal to 750.5." and "99.99" gives the minimum message.
        /// </summary>
        public void ProcessRedeem(string mode)
        {

            CloseKeyboard();
            erRedeemAnotherAmount.Visibility = ViewStates.Invisible;

            bool isValidated = true;
            if (string.IsNullOrEmpty(txtRedeemAnotherAmount.Text.Trim()))
            {
                isValidated = false;
                erRedeemAnotherAmount.Text = "Please enter redeem amount.";
                erRedeemAnotherAmount.Visibility = ViewStates.Visible;
                return;
            }

            double x = 0;
            double.TryParse(txtRedeemAnotherAmount.Text.Trim(), out x);
            if (x < 100)
            {
                isValidated = false;
                erRedeemAnotherAmount.Text = "Amount should be greater than or equal to 100.";
                erRedeemAnotherAmount.Visibility = ViewStates.Visible;
                return;
            }

            if (x > currentAccountBalance)
            {
                isValidated = false;
                erRedeemAnotherAmount.Text = "Amount should be less than or equal to " + currentAccountBalance + ".";
                erRedeemAnotherAmount.Visibility = ViewStates.Visible;
                return;
            }

            if (!isValidated)
            {
                return;
            }

            // The trimmed text is sent, not the parsed number.
            GetRedeemModeInfo(mode, txtRedeemAnotherAmount.Text.Trim());
        }

        /// <summary>
        /// Shows the "Please Wait..." loader before asking LobbyView to fetch the details for the
        /// chosen mode and amount.
        /// </summary>
        public void GetRedeemModeInfo(string mode, string amount)
        {
            LobbyLoaderMessage message = new LobbyLoaderMessage(this, true, "Please Wait...");
            (mActivity as LobbyView).OnShowLoader(message);

            (mActivity as LobbyView).GetRedeemModeInfo(mode, amount);
        }

        /// <summary>
        /// Controls of the currently open terms popup, reassigned each time it opens and filled
        /// once the terms download finishes.
        /// </summary>
        TextView txtTerms;
        ProgressBar pcTerms;

        /// <summary>
        /// Clears any open popup first so only one is shown, then inflates the terms layout at full
        /// size into the host's popup holder and starts loading the text.
        /// </summary>
        void txtRedeemPolicy_Click(object sender, EventArgs e)
        {
            (mActivity as LobbyView).ClearPopup();
            CloseKeyboard();

            LinearLayout.LayoutParams layout = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            // Inflating with a null parent skips the holder's layout rules, so match-parent
            // parameters are set explicitly before the view is added.
            View convertView = mActivity.LayoutInflater.Inflate(Resource.Layout.redeemterms_main, null);
            convertView.LayoutParameters = layout;

            (mActivity as LobbyView).FullPopUpHolder.AddView(convertView);
            (mActivity as LobbyView).FullPopUpHolder.Visibility = ViewStates.Visible;

            txtTerms = convertView.FindViewById<TextView>(Resource.Id.txtTerms);
            TextView btnTermsClose = convertView.FindViewById<TextView>(Resource.Id.btnTermsClose);

            btnTermsClose.Click += BtnTermClose_Click;
            txtTerms.Text = string.Empty;

            pcTerms = convertView.FindViewById<ProgressBar>(Resource.Id.pcLoadTerms);

            txtTerms.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            btnTermsClose.SetTypeface(typefacePaddington, TypefaceStyle.Bold);

            GetRedeemTermConditions();

        }

        /// <summary>
        /// Cancels the view model's pending requests so an unfinished terms download does not
        /// continue after the popup closes, then removes the popup.
        /// </summary>
        void BtnTermClose_Click(object sender, EventArgs e)
        {
            vm.CancelPendingRequests();
            (mActivity as LobbyView).ClearPopup();
        }

        /// <summary>
        /// Shows the spinner, awaits the terms text, then renders it on the fields that were
        /// current when the await resumes; as async void, the caller cannot await it or catch its
        /// exceptions.
        /// </summary>
        public async void GetRedeemTermConditions()
        {
            pcTerms.Visibility = ViewStates.Visible;
            string text = await vm.GetRedeemTerms();
            DisplayRedeemTerms(text);
        }

        /// <summary>
        /// The terms are rendered as HTML; null or empty text leaves the field blank, and the
        /// spinner is hidden in every case.
        /// </summary>
        public void DisplayRedeemTerms(string rules)
        {
            if (!string.IsNullOrEmpty(rules))
            {
                txtTerms.SetText(global::Android.Text.Html.FromHtml(rules), TextView.BufferType.Spannable);
            }
            pcTerms.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Applies fonts only when both typefaces loaded, and must run after BindInfo has found
        /// every control it touches.
        /// </summary>
        private void SetFonts()
        {
            if (typefaceAvanti != null && typefacePaddington != null)
            {
                lblReedemWelcome.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblReedemUserName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblReedemAccountBal.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblReedemAccountBalSep.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtReedemAccountBal.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

                lblReedemAccountRCB.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblReedemAccountRCBSep.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtReedemAccountRCB.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

                lblReedemAccountTotal.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblReedemAccountTotalSep.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtReedemAccountTotal.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

                txtRedeemOnline.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtRedeemCheque.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtRedeemViewHistory.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                erRedeemAnotherAmount.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtRedeemMsg.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtRedeemAnotherAmount.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtRedeemPolicy.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            }
        }
    }
}
