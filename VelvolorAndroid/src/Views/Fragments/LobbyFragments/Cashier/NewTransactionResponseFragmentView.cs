/*
 * Shows the outcome of a deposit from a TransactionResponseEntity passed to the constructor; with
 * no response, or a reg_status other than SUCCESS, the failure screen appears. OnAttach stores the
 * activity before OnCreateView runs. OnCreateView then picks the success or failure layout from
 * status, sets the lobby header, loads two typefaces from assets and calls BindInfo. BindInfo
 * looks up the views of whichever layout was inflated, fills them from the response and wires the
 * button, then calls SetFonts and ImmersiveMode, which rely on the view fields and typefaces set
 * earlier. The buttons hand control back to the LobbyView activity, either moving to the lobby or
 * dismissing this page.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;

using Android.OS;
using Android.Views;
using Android.Widget;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;

using MonoRummy.ViewModels.Cashier;

using Android.Content;

using Android.Graphics;
using MonoRummy.Model.Cashier;
using Com.Appsflyer;
using Java.Lang;
using static MonoRummy.App;
using MonoRummy.Global;
using Android.Text;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.Cashier
{
    public class NewTransactionResponseFragmentView : MvvmCross.Droid.Support.V4.MvxFragment
    {
        /// <summary>
        /// Root view inflated in OnCreateView; BindInfo and SetFonts find every child through it,
        /// so it must be set before either runs.
        /// </summary>
        private global::Android.Views.View vw = null;
        /// <summary>
        /// Starts as Failed, so any path that does not find both statuses successful gets the
        /// failure layout and header.
        /// </summary>
        private TransactionStatus currentStatus = TransactionStatus.Failed;
        /// <summary>
        /// Set in OnAttach and refreshed in OnResume. OnCreateView, BindInfo and ImmersiveMode read
        /// it, and Android calls OnAttach before OnCreateView, so it is available there.
        /// </summary>
        private global::Android.App.Activity mActivity = null;
        /// <summary>
        /// Stays null when the parameterless constructor is used.
        /// </summary>
        private TransactionResponseEntity pgResponse = null;

        private Typeface typefaceAvanti = null;
        private Typeface typefacePaddington = null;
        private Typeface typefacePaddingtonBold = null;

        /// <summary>
        /// These view fields are filled by BindInfo only on the success path and stay null on the
        /// failure path.
        /// </summary>
        private TextView lblcongrates = null;
        private TextView lblcongratesmsg = null;

        private TextView lblrealchip = null;
        private TextView txtrealchip = null;

        private TextView lblamountdeposit = null;
        private TextView txtamountdeposited = null;

        private TextView lbllockedbonus = null;
        private TextView txtlockedbonus = null;

        private TextView lbltransactionid = null;
        private TextView txttransactionid = null;

        private TextView lbltransactiondate = null;
        private TextView txttransactiondate = null;

        private TextView lbltransactiontime = null;
        private TextView txttransactiontime = null;

        /// <summary>
        /// Filled only on the failure path.
        /// </summary>
        TextView lblohsnap = null;
        TextView lblsnapmsg = null;

        /// <summary>
        /// Each row wraps a bonus label and value pair; BindInfo hides every row and shows one
        /// again only when its response field has content.
        /// </summary>
        LinearLayout trUnclaimedBonus = null;
        LinearLayout trRealCashBonus = null;
        LinearLayout tr13UnclaimedBonus = null;
        LinearLayout tr13RealCashBonus = null;
        LinearLayout tr21UnclaimedBonus = null;
        LinearLayout tr21RealCashBonus = null;
        LinearLayout trFreerollBonus = null;
        LinearLayout trTickets = null;

        TextView lblUnclaimedBonus = null;
        TextView txtUnclaimedBonus = null;

        TextView lblRealCashBonus = null;
        TextView txtRealCashBonus = null;

        TextView lbl13UnclaimedBonus = null;
        TextView txt13UnclaimedBonus = null;

        TextView lbl13RealCashBonus = null;
        TextView txt13RealCashBonus = null;

        TextView lbl21UnclaimedBonus = null;
        TextView txt21UnclaimedBonus = null;

        TextView lbl21RealCashBonus = null;
        TextView txt21RealCashBonus = null;

        TextView lblFreerollBonus = null;
        TextView txtFreerollBonus = null;

        TextView lblTickets = null;
        TextView txtTickets = null;

        /// <summary>
        /// btnplaynow exists only in the success layout and btnretrypayment only in the failure
        /// layout; each stays null in the other state.
        /// </summary>
        Button btnplaynow = null;
        Button btnretrypayment = null;

        /// <summary>
        /// Casts the MvvmCross ViewModel to the transaction view model; the setter writes straight
        /// through to the base property.
        /// </summary>
        public TransactionResponseViewModel _TransactionViewModel
        {
            get { return (TransactionResponseViewModel) base.ViewModel; }
            set { base.ViewModel = value; }
        }

        public NewTransactionResponseFragmentView(TransactionResponseEntity response)
        {
            this.pgResponse = response;
        }

        /// <summary>
        /// Leaves pgResponse null, which always leads to the failure layout and the failure header.
        /// </summary>
        public NewTransactionResponseFragmentView()
        {
        }

        public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // Both reg_status and status must read SUCCESS; they are compared after ToUpper, so
            // "success" also matches. A reg_status of SUCCESS with any other status still gives
            // the failure layout.
            if (pgResponse != null && pgResponse.reg_status.ToUpper().Equals("SUCCESS"))
            {
                if (pgResponse.status.ToUpper().Equals("SUCCESS"))
                {
                    currentStatus = TransactionStatus.Success;
                }
                else
                {
                    currentStatus = TransactionStatus.Failed;
                }

                if (currentStatus.Equals(TransactionStatus.Success))
                {
                    vw = this.BindingInflate(Resource.Layout.view_new_transaction_result_online_rummy, null);
                }
                else
                {
                    vw = this.BindingInflate(Resource.Layout.view_new_transaction_in_progress_or_failure, null);
                }
            }
            else
            {
                vw = this.BindingInflate(Resource.Layout.view_new_transaction_in_progress_or_failure, null);
            }

            // The header text and colour follow currentStatus; the cast requires the hosting
            // activity to be a LobbyView.
            if (currentStatus == TransactionStatus.Success)
            {
                ((LobbyView)Activity).UpdateNavigationHeader("DEPOSIT COMPLETED", "", "#00B847");
            }
            else
            {
                ((LobbyView)Activity).UpdateNavigationHeader("DEPOSIT FAILURE", "", "#D71E26");
            }

            // Fonts, binding and the global flag are handled only when inflation produced a view;
            // nothing in this class resets that flag afterwards.
            if (vw != null)
            {
                // Both typefaces are read from the application's asset folder through mActivity,
                // which is why OnAttach must have run first.
                this.typefaceAvanti = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
                this.typefacePaddington = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");

                this.BindInfo();
                GlobalApp.Current.IsTransactionResponseFragment = true;
            }

            return vw;
        }

        /// <summary>
        /// Refreshes the activity reference each time the fragment resumes.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            this.mActivity = Activity;
        }

        public override void OnAttach(global::Android.App.Activity activity)
        {
            base.OnAttach(activity);
            this.mActivity = activity;
        }

        /// <summary>
        /// Reapplies the fullscreen flags each time the fragment starts, in addition to the call at
        /// the end of BindInfo.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();

            this.ImmersiveMode();
        }

        /// <summary>
        /// Called from OnCreateView. The branch follows currentStatus, which matches the layout
        /// inflated there, so the ids looked up in each branch belong to the view in vw.
        /// </summary>
        public void BindInfo()
        {
            try
            {
                if (currentStatus.Equals(TransactionStatus.Success))
                {
                    // The same dictionary feeds both AppsFlyer events: amount as revenue, txnid as
                    // both order and receipt id, and a fixed INR currency. The first-deposit event
                    // is sent only when GlobalApp.Current.IsFirst is set.
                    var dict = new System.Collections.Generic.Dictionary<string, Java.Lang.Object>();
                    dict.Add("af_revenue", pgResponse.amount);
                    dict.Add("af_currency", "INR");
                    dict.Add("order_id", pgResponse.txnid);
                    dict.Add("af_receipt_id", pgResponse.txnid);

                    AppsFlyerLib.Instance.TrackEvent(mActivity.ApplicationContext, "af_purchase", dict);
                    if (GlobalApp.Current.IsFirst)
                    {
                        AppsFlyerLib.Instance.TrackEvent(mActivity.ApplicationContext, "a52r_first_deposit", dict);
                    }

                    lblcongrates = vw.FindViewById<TextView>(Resource.Id.lblcongrates);
                    lblcongratesmsg = vw.FindViewById<TextView>(Resource.Id.lblcongratesmsg);

                    lblrealchip = vw.FindViewById<TextView>(Resource.Id.lblrealchip);
                    txtrealchip = vw.FindViewById<TextView>(Resource.Id.txtrealchip);

                    lblamountdeposit = vw.FindViewById<TextView>(Resource.Id.lblamountdeposit);
                    txtamountdeposited = vw.FindViewById<TextView>(Resource.Id.txtamountdeposited);

                    lbltransactionid = vw.FindViewById<TextView>(Resource.Id.lbltransactionid);
                    lbltransactiondate = vw.FindViewById<TextView>(Resource.Id.lbltransactiondate);
                    txttransactionid = vw.FindViewById<TextView>(Resource.Id.txttransactionid);
                    txttransactiondate = vw.FindViewById<TextView>(Resource.Id.txttransactiondate);
                    lbltransactiontime = vw.FindViewById<TextView>(Resource.Id.lbltransactiontime);
                    txttransactiontime = vw.FindViewById<TextView>(Resource.Id.txttransactiontime);

                    trUnclaimedBonus = vw.FindViewById<LinearLayout>(Resource.Id.trUnclaimedBonus);
                    lblUnclaimedBonus = vw.FindViewById<TextView>(Resource.Id.lblUnclaimedBonus);
                    txtUnclaimedBonus = vw.FindViewById<TextView>(Resource.Id.txtUnclaimedBonus);

                    tr13UnclaimedBonus = vw.FindViewById<LinearLayout>(Resource.Id.tr13UnclaimedBonus);
                    lbl13UnclaimedBonus = vw.FindViewById<TextView>(Resource.Id.lbl13UnclaimedBonus);
                    txt13UnclaimedBonus = vw.FindViewById<TextView>(Resource.Id.txt13UnclaimedBonus);

                    tr21UnclaimedBonus = vw.FindViewById<LinearLayout>(Resource.Id.tr21UnclaimedBonus);
                    lbl21UnclaimedBonus = vw.FindViewById<TextView>(Resource.Id.lbl21UnclaimedBonus);
                    txt21UnclaimedBonus = vw.FindViewById<TextView>(Resource.Id.txt21UnclaimedBonus);

                    trRealCashBonus = vw.FindViewById<LinearLayout>(Resource.Id.trRealCashBonus);
                    lblRealCashBonus = vw.FindViewById<TextView>(Resource.Id.lblRealCashBonus);
                    txtRealCashBonus = vw.FindViewById<TextView>(Resource.Id.txtRealCashBonus);

                    tr13RealCashBonus = vw.FindViewById<LinearLayout>(Resource.Id.tr13RealCashBonus);
                    lbl13RealCashBonus = vw.FindViewById<TextView>(Resource.Id.lbl13RealCashBonus);
                    txt13RealCashBonus = vw.FindViewById<TextView>(Resource.Id.txt13RealCashBonus);

                    tr21RealCashBonus = vw.FindViewById<LinearLayout>(Resource.Id.tr21RealCashBonus);
                    lbl21RealCashBonus = vw.FindViewById<TextView>(Resource.Id.lbl21RealCashBonus);
                    txt21RealCashBonus = vw.FindViewById<TextView>(Resource.Id.txt21RealCashBonus);

                    trFreerollBonus = vw.FindViewById<LinearLayout>(Resource.Id.trFreerollBonus);
                    lblFreerollBonus = vw.FindViewById<TextView>(Resource.Id.lblFreerollBonus);
                    txtFreerollBonus = vw.FindViewById<TextView>(Resource.Id.txtFreerollBonus);

                    trTickets = vw.FindViewById<LinearLayout>(Resource.Id.trTickets);
                    lblTickets = vw.FindViewById<TextView>(Resource.Id.lblTickets);
                    txtTickets = vw.FindViewById<TextView>(Resource.Id.txtTickets);

                    btnplaynow = vw.FindViewById<Button>(Resource.Id.btnplaynow);
                    // The handler is subscribed each time BindInfo runs on the success path.
                    btnplaynow.Click += this.Btnplaynow_Click;

                    //balance
                    txtrealchip.Text = pgResponse.balance;
                    // The amount is parsed with the invariant culture, so "." is read as the
                    // decimal point on any device, then shown with two decimals and group
                    // separators of the current culture. For example, "1500" becomes "1,500.00"
                    // under an English locale.
                    txtamountdeposited.Text = System.Convert.ToDouble(pgResponse.amount, CultureInfo.InvariantCulture).ToString("N2");

                    txttransactionid.Text = pgResponse.txnid;
                    txttransactiondate.Text = pgResponse.txndate;
                    txttransactiontime.Text = pgResponse.txntime;

                    // Every bonus row is hidden first. The 13 and 21 rows are never made visible
                    // again in this method; the others reappear only when their field has content.
                    trUnclaimedBonus.Visibility = ViewStates.Gone;

                    tr13UnclaimedBonus.Visibility = ViewStates.Gone;
                    tr21UnclaimedBonus.Visibility = ViewStates.Gone;

                    trRealCashBonus.Visibility = ViewStates.Gone;
                    tr13RealCashBonus.Visibility = ViewStates.Gone;
                    tr21RealCashBonus.Visibility = ViewStates.Gone;

                    trFreerollBonus.Visibility = ViewStates.Gone;
                    trTickets.Visibility = ViewStates.Gone;

                    // promotions
                    if (!System.String.IsNullOrEmpty(pgResponse.promo))
                    {
                        // string.Format("{0}", x) yields x unchanged, and Html.FromHtml renders
                        // any markup in it. The promo field feeds the real cash row, and
                        // promo_awarded feeds the unclaimed row below.
                        txtRealCashBonus.SetText(Html.FromHtml(string.Format("{0}", pgResponse.promo)), TextView.BufferType.Spannable);
                        trRealCashBonus.Visibility = ViewStates.Visible;
                    }

                    if (!System.String.IsNullOrEmpty(pgResponse.promo_awarded))
                    {
                        txtUnclaimedBonus.SetText(Html.FromHtml(string.Format("{0}", pgResponse.promo_awarded)), TextView.BufferType.Spannable);
                        trUnclaimedBonus.Visibility = ViewStates.Visible;
                    }

                    if (!System.String.IsNullOrEmpty(pgResponse.freeroll))
                    {
                        txtFreerollBonus.SetText(Html.FromHtml(string.Format("{0}", pgResponse.freeroll)), TextView.BufferType.Spannable);
                        trFreerollBonus.Visibility = ViewStates.Visible;
                    }

                    if (pgResponse.tkt != null)
                    {
                        string tktinfo = string.Empty;
                        // Each ticket becomes name(amount) followed by a line break. For example,
                        // tickets A with 10 and B with 20 give "A(10)<br/>B(20)<br/>" before the
                        // trailing break is cut.
                        foreach (var item in pgResponse.tkt)
                        {
                            tktinfo += item.name + "(" + item.amount + ")" + "<br/>";
                        }

                        if (!System.String.IsNullOrEmpty(tktinfo))
                        {
                            // Removes the trailing separator. An empty ticket list leaves tktinfo
                            // empty, so the row stays hidden.
                            tktinfo = tktinfo.Substring(0, tktinfo.LastIndexOf("<br/>"));
                            this.txtTickets.SetText(Html.FromHtml(tktinfo ?? ""), TextView.BufferType.Spannable);
                            trTickets.Visibility = ViewStates.Visible;
                        }
                    }

                    // Runs last on the success path; an exception anywhere above inside the try
                    // skips it.
                    _TransactionViewModel.SendAccountInfoRequest();
                }
                else
                {
                    lblohsnap = vw.FindViewById<TextView>(Resource.Id.lblohsnap);
                    lblsnapmsg = vw.FindViewById<TextView>(Resource.Id.lblsnapmsg);
                    btnretrypayment = vw.FindViewById<Button>(Resource.Id.btnretrypayment);
                    btnretrypayment.Click += this.btnTryAgain_Click;

                    // The message is HTML with an inline coloured span, rendered through
                    // Html.FromHtml into a spannable.
                    string errorMsg = "<p>Sorry your transaction has failed. Please call our customer care support <span style = \"color:#0080DE;\">(1800-0000-0000)</span> in case the Amount has been deducted from your account.</p>";
                    lblsnapmsg.SetText(Html.FromHtml(errorMsg), TextView.BufferType.Spannable);
                }

                // Runs for both branches, after the lookups above; SetFonts reads btnretrypayment
                // on the failure path, so it must follow the assignment made there.
                this.SetFonts();
                this.ImmersiveMode();
            }
            catch (System.Exception e)
            {
                // Any exception from binding, font setting or the immersive call ends up here; it
                // is reported, and the screen keeps whatever had been bound so far.
                Logger.ReportException(e, "Logger Exception");
            }
        }

        /// <summary>
        /// Does nothing when either typeface is null. Each view is looked up again by id instead of
        /// through the fields, so every id listed must exist in the inflated layout; a failure here
        /// is caught by BindInfo's handler.
        /// </summary>
        private void SetFonts()
        {
            if (this.typefaceAvanti != null && this.typefacePaddington != null)
            {
                if (currentStatus.Equals(TransactionStatus.Success))
                {
                    vw.FindViewById<TextView>(Resource.Id.lblcongrates).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);
                    vw.FindViewById<TextView>(Resource.Id.lblcongratesmsg).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);

                    vw.FindViewById<TextView>(Resource.Id.lblrealchip).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);
                    vw.FindViewById<TextView>(Resource.Id.txtrealchip).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);

                    vw.FindViewById<TextView>(Resource.Id.lblamountdeposit).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);
                    vw.FindViewById<TextView>(Resource.Id.txtamountdeposited).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);

                    vw.FindViewById<TextView>(Resource.Id.lbltransactionid).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);
                    vw.FindViewById<TextView>(Resource.Id.lbltransactiondate).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);

                    vw.FindViewById<TextView>(Resource.Id.txttransactionid).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);
                    vw.FindViewById<TextView>(Resource.Id.txttransactiondate).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);

                    vw.FindViewById<TextView>(Resource.Id.lbltransactiontime).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);
                    vw.FindViewById<TextView>(Resource.Id.txttransactiontime).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);

                    // Buttons use the Paddington face in bold; every text label uses Avanti in
                    // normal style.
                    vw.FindViewById<Button>(Resource.Id.btnplaynow).SetTypeface(this.typefacePaddington, TypefaceStyle.Bold);

                    vw.FindViewById<TextView>(Resource.Id.lblUnclaimedBonus).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);
                    vw.FindViewById<TextView>(Resource.Id.txtUnclaimedBonus).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);

                    vw.FindViewById<TextView>(Resource.Id.lbl13UnclaimedBonus).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);
                    vw.FindViewById<TextView>(Resource.Id.txt13UnclaimedBonus).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);

                    vw.FindViewById<TextView>(Resource.Id.lbl21UnclaimedBonus).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);
                    vw.FindViewById<TextView>(Resource.Id.txt21UnclaimedBonus).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);

                    vw.FindViewById<TextView>(Resource.Id.lblRealCashBonus).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);
                    vw.FindViewById<TextView>(Resource.Id.txtRealCashBonus).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);

                    vw.FindViewById<TextView>(Resource.Id.lbl13RealCashBonus).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);
                    vw.FindViewById<TextView>(Resource.Id.txt13RealCashBonus).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);

                    vw.FindViewById<TextView>(Resource.Id.lbl21RealCashBonus).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);
                    vw.FindViewById<TextView>(Resource.Id.txt21RealCashBonus).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);

                    vw.FindViewById<TextView>(Resource.Id.lblFreerollBonus).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);
                    vw.FindViewById<TextView>(Resource.Id.txtFreerollBonus).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);

                    vw.FindViewById<TextView>(Resource.Id.lblTickets).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);
                    vw.FindViewById<TextView>(Resource.Id.txtTickets).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);
                }
                else
                {
                    // Failure Fonts
                    vw.FindViewById<TextView>(Resource.Id.lblohsnap).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);
                    vw.FindViewById<TextView>(Resource.Id.lblsnapmsg).SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);
                    this.btnretrypayment.SetTypeface(this.typefacePaddington, TypefaceStyle.Bold);
                }
            }
        }

        /// <summary>
        /// ORs the flags onto the current visibility, so flags already set are kept. The layout
        /// flags make content lay out as if the bars were hidden, so it does not shift; Fullscreen
        /// and HideNavigation hide the bars; ImmersiveSticky lets a swipe show them briefly before
        /// they hide again.
        /// </summary>
        private void ImmersiveMode()
        {
            var decorView = mActivity.Window.DecorView;
            var uiOptions = (int)decorView.SystemUiVisibility;

            uiOptions |= (int)SystemUiFlags.LayoutStable;
            uiOptions |= (int)SystemUiFlags.LayoutHideNavigation;
            uiOptions |= (int)SystemUiFlags.LayoutFullscreen;

            uiOptions |= (int)SystemUiFlags.Fullscreen;
            uiOptions |= (int)SystemUiFlags.HideNavigation;
            uiOptions |= (int)SystemUiFlags.ImmersiveSticky;

            decorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
        }

        /// <summary>
        /// Hands control to the hosting LobbyView to return to the lobby.
        /// </summary>
        private void Btnplaynow_Click(object sender, System.EventArgs e)
        {
            ((LobbyView)mActivity).MoveToLobby();
        }

        private void btnTryAgain_Click(object sender, System.EventArgs e)
        {
            // Removes this page from the presenter's stack and dismisses it by its banking state;
            // skipped when no activity reference has been stored.
            if (mActivity != null)
            {
                ((LobbyView)mActivity).presenter.RemoveLastFragment();
                ((LobbyView)mActivity).DismissFragment(BankingState.TRANSACTION_RESPONSE_PAGE);
            }
        }
    }
}
