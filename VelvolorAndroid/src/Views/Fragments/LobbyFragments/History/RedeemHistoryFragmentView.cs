/*
 * Shows redeem records in two tabs, completed history and pending requests, and lets a pending
 * request be updated or cancelled. BindInfo wires the tabs and opens pending when the constructor
 * flag is set, else history. Opening a tab shows the loader, hides every list, styles the tabs and
 * asks the hosting LobbyView for data. DisplayRedeemHistory and DisplayPendingRedeem then fill one
 * list or show the empty panel. Update and cancel store the chosen request id and amount in
 * fields, ask for confirmation through LobbyView, and the process methods send the stored values.
 */
using System;
using System.Collections.Generic;

using MvvmCross.Binding.BindingContext;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MonoRummy.Messenger;
using MonoRummy.Messanger;
using MonoRummy.Model.Cashier;
using MonoRummy.Global;
using Android.Views.InputMethods;
using Android.Graphics;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using MonoRummy.ViewModels.Cashier;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.History
{
    public class RedeemHistoryFragmentView : MvxFragment<RedeemHistoryViewModel>
    {
        private View vw;//fragment View
        private Activity mActivity;

        private Typeface typefaceAvanti;
        private Typeface typefaceAvantiBold;
        private Typeface typefacePaddington;
        private Typeface typefacePaddingtonBold;

        //Redeem HIstory Header
        private View vwHistory;
        private ImageView imgReedemBack;
        private ImageView imgReedemLobby;
        private TextView txtReedemHeader;

        private TextView txtRedeemNoHistory;
        private TextView tabRedeemHistory;
        private TextView tabPendingHistory;
        private LinearLayout llRedeemNoHistory;
        private LinearLayout llSubPopUpHolder;
        private LinearLayout llRedeemPopUpHolder;
        private ListView llRedeemHistory;
        private ListView llPendingRedeemHistory;
        /// <summary>
        /// Chooses the tab that BindInfo opens first; false when the parameterless constructor is
        /// used.
        /// </summary>
        private bool isFromRedeemScreen;

        private EditText txtRedeemUpdateChips;
        private TextView txtRedeemError;

        /// <summary>
        /// Zero means no pending request is selected; the update and cancel flows refuse to
        /// continue while it is zero.
        /// </summary>
        private long currentRedeemRequestId = 0;
        /// <summary>
        /// Exposes the fragment's ViewModel under a short name; reads and writes go straight
        /// through to ViewModel.
        /// </summary>
        public RedeemHistoryViewModel vm { get => ViewModel; set => ViewModel = value; }
        /// <summary>
        /// Holds the amount shown when the update panel opens, and after a valid edit the new
        /// amount that processUpdateRedeemRequest sends.
        /// </summary>
        private string redeemAmount = string.Empty;
        public RedeemHistoryFragmentView(bool IsFromRedeemScreen)
        {
            isFromRedeemScreen = IsFromRedeemScreen;
        }
        public RedeemHistoryFragmentView()
        {
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // A null inflation result skips font loading and BindInfo, so none of the view fields
            // get assigned.
            vw = this.BindingInflate(Resource.Layout.RedeemHistoryFragment, null);
            if (vw != null)
            {
                //Typeface
                typefaceAvantiBold = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
                typefaceAvanti = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiPro_0.ttf");
                typefacePaddington = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");

                BindInfo();
            }
            return vw;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Refreshed on each resume because every LobbyView call in this class goes through
            // mActivity.
            mActivity = this.Activity;
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }

        public override void OnStart()
        {
            base.OnStart();
            ((LobbyView)Activity).UpdateNavigationHeader("REDEEM HISTORY", "", "");
            if (GlobalApp.Current.CashierModel != null)
            {
                // The redeem-history section is recorded only when a cashier model exists.
                GlobalApp.Current.CashierModel.bankingCurrentSection = BankingState.REDEEM_HISTORY;
            }
            ImmersiveMode();
        }
        private void BindInfo()
        {
            llRedeemNoHistory = vw.FindViewById<LinearLayout>(Resource.Id.llRedeemNoHistory);
            llRedeemHistory = vw.FindViewById<ListView>(Resource.Id.llRedeemHistory);
            llPendingRedeemHistory = vw.FindViewById<ListView>(Resource.Id.llPendingRedeemHistory);
            txtRedeemNoHistory = vw.FindViewById<TextView>(Resource.Id.txtRedeemNoHistory);
            tabRedeemHistory = vw.FindViewById<TextView>(Resource.Id.tabRedeemHistory);
            tabPendingHistory = vw.FindViewById<TextView>(Resource.Id.tabPendingHistory);
            llSubPopUpHolder = vw.FindViewById<LinearLayout>(Resource.Id.llSubPopUpHolder);
            llRedeemPopUpHolder = vw.FindViewById<LinearLayout>(Resource.Id.llRedeemPopUpHolder);


            // Handlers are added each time BindInfo runs; the tab views come from the layout
            // inflated just before, so they start with no handlers.
            tabRedeemHistory.Click += tabRedeemHistory_Click;
            tabPendingHistory.Click += tabPendingHistory_Click;
            SetFonts();
            // Only the first tab is chosen here; after that the tab clicks switch between the two
            // views.
            if (isFromRedeemScreen)
            {
                GetPendingRedeemInfo();
            }
            else
            {
                GetRedeemHistoryInfo();
            }
        }

        private void GetPendingRedeemInfo()
        {
            ((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));
            // All three panels are hidden until a display method turns exactly one of them on.
            llRedeemNoHistory.Visibility = ViewStates.Gone;
            llRedeemHistory.Visibility = ViewStates.Gone;
            llPendingRedeemHistory.Visibility = ViewStates.Gone;
            // The selected tab gets the open background with white text and the other gets the
            // closed background with black text; GetRedeemHistoryInfo uses the reverse.
            tabRedeemHistory.SetBackgroundResource(Resource.Drawable.info_close);
            tabRedeemHistory.SetTextColor(Color.ParseColor("#000000"));
            tabPendingHistory.SetBackgroundResource(Resource.Drawable.info_open);
            tabPendingHistory.SetTextColor(Color.ParseColor("#FFFFFF"));
            ((LobbyView)mActivity).SendRedeemPendingRequest();
        }
        private void GetRedeemHistoryInfo()
        {
            ((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));
            llRedeemNoHistory.Visibility = ViewStates.Gone;
            llRedeemHistory.Visibility = ViewStates.Gone;
            llPendingRedeemHistory.Visibility = ViewStates.Gone;
            tabRedeemHistory.SetBackgroundResource(Resource.Drawable.info_open);
            tabRedeemHistory.SetTextColor(Color.ParseColor("#FFFFFF"));
            tabPendingHistory.SetBackgroundResource(Resource.Drawable.info_close);
            tabPendingHistory.SetTextColor(Color.ParseColor("#000000"));
            ((LobbyView)mActivity).GetRedeemHistoryInfo();
        }
        /// <summary>
        /// Clears the request id and amount kept in GlobalApp before reloading, so a selection made
        /// earlier is not carried into the freshly loaded tab.
        /// </summary>
        private void tabRedeemHistory_Click(object sender, EventArgs e)
        {
            GlobalApp.Current.CurrentRedeemRequestId = 0;
            GlobalApp.Current.RedeemAmount = string.Empty;
            GetRedeemHistoryInfo();
        }
        private void tabPendingHistory_Click(object sender, EventArgs e)
        {
            GlobalApp.Current.CurrentRedeemRequestId = 0;
            GlobalApp.Current.RedeemAmount = string.Empty;
            GetPendingRedeemInfo();
        }
        private void SetFonts()
        {
            // Fonts are applied only when both Avanti and Paddington loaded; the bold and
            // Paddington-bold fields are not used here.
            if (typefaceAvanti != null && typefacePaddington != null)
            {
                txtRedeemNoHistory.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                tabRedeemHistory.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                tabPendingHistory.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            }
        }
       
        public void ImmersiveMode()
        {
            var decorView = mActivity.Window.DecorView;
            // Current flags are kept and six are ORred in; CloseKeyboard calls this again once the
            // keyboard is hidden.
            var uiOptions = (int)decorView.SystemUiVisibility;

            uiOptions |= (int)SystemUiFlags.HideNavigation;

            uiOptions |= (int)SystemUiFlags.Fullscreen;

            uiOptions |= (int)SystemUiFlags.ImmersiveSticky;

            uiOptions |= (int)SystemUiFlags.LayoutStable;

            uiOptions |= (int)SystemUiFlags.LayoutHideNavigation;

            uiOptions |= (int)SystemUiFlags.LayoutFullscreen;

            decorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
        }
        public void DisplayRedeemHistory(RedeemHistoryEntity historyEntity)
        {
            // A null entity, a null list or an empty list all show the no-history panel; otherwise
            // only the history list is visible, backed by a new adapter.
            if (historyEntity != null && historyEntity.redeem_summary_list != null && historyEntity.redeem_summary_list.Count > 0)
            {
                llRedeemNoHistory.Visibility = ViewStates.Gone;
                llRedeemHistory.Visibility = ViewStates.Visible;
                llPendingRedeemHistory.Visibility = ViewStates.Gone;

                RedeemHistoryAdapter adapter = new RedeemHistoryAdapter(mActivity, typefaceAvanti, typefaceAvantiBold);
                adapter.SetValues(historyEntity.redeem_summary_list);
                llRedeemHistory.Adapter = adapter;
            }
            else
            {
                llRedeemNoHistory.Visibility = ViewStates.Visible;
                llRedeemHistory.Visibility = ViewStates.Gone;
                llPendingRedeemHistory.Visibility = ViewStates.Gone;
            }
        }

        internal void DisplayPendingRedeem(PendingRedeemEntity historyEntity)
        {
            if (historyEntity != null && historyEntity.pending_redeems_list != null && historyEntity.pending_redeems_list.Count > 0)
            {
                llRedeemNoHistory.Visibility = ViewStates.Gone;
                llRedeemHistory.Visibility = ViewStates.Gone;
                llPendingRedeemHistory.Visibility = ViewStates.Visible;

                PendingRedeemAdapter adapter = new PendingRedeemAdapter(mActivity, typefaceAvanti, typefaceAvantiBold);
                // Rows are cancelable unless redeem_block_status equals "block" in any letter
                // case: "BLOCK" gives false, while null, an empty string or "active" give true.
                adapter.SetCancelable(!string.IsNullOrEmpty(historyEntity.redeem_block_status) ? (historyEntity.redeem_block_status.ToLower().Equals("block") ? false : true) : true);
                adapter.SetValues(historyEntity.pending_redeems_list);
                llPendingRedeemHistory.Adapter = adapter;
            }
            else
            {
                llRedeemNoHistory.Visibility = ViewStates.Visible;
                llRedeemHistory.Visibility = ViewStates.Gone;
                llPendingRedeemHistory.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Handles the server reply to a cancel request; requestUrl and contentKeyValues are the
        /// original request's URL and form values, passed on to the token-expiry handler.
        /// </summary>
        public void OnRedeemCancelRequest(CancelRedeemEntity response, long redeem_id, string requestUrl, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> contentKeyValues)
        {
            // A null response, or one whose res_get is false, goes to the generic retry alert
            // below.
            if (response != null && response.res_get)
            {
                try
                {
                    ((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, false, ""));
                    // Status is compared in lower case, so "True" and "TRUE" both count; a status
                    // other than true or false only hides the loader.
                    if (response.status.ToLower().Equals("true"))
                    {
                        ((LobbyView)mActivity).OnGoToRedeemStatusScreen(new GoToRedeemStatusScreenMessage(this, true, string.Empty, redeem_id));
                    }
                    else if (response.status.ToLower().Equals("false"))
                    {
                        // Errors are checked in order: an expired web token goes to the token
                        // handler, a redeem block shows a fixed message, any other non-empty error
                        // is shown as sent, and an empty error gets the generic retry text.
                        if (!string.IsNullOrEmpty(response.error) && response.error.ToLower().Equals("invalidwebtoken"))
                        {
                            ((LobbyView)mActivity).OnRedeemCancelServerTokenExpired(requestUrl, contentKeyValues);
                        }
                        else if (!string.IsNullOrEmpty(response.error) && response.error.ToLower().Equals("redeemblocked"))
                        {
                            ((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Your are not able to edit any redeem request untill your redeem request is blocked.", "ok"));
                        }
                        else if (!string.IsNullOrEmpty(response.error))
                        {
                            ((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", response.error, "ok"));

                        }
                        else
                        {
                            ((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please try again after some time .", "ok"));
                        }
                    }
                }
                catch (Exception) { }
            }
            else
            {
                try
                {
                    ((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, false, ""));
                    ((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please try again after some time .", "ok"));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Puts the screen into the loading pending-tab state, like GetPendingRedeemInfo, but sends
        /// no request of its own.
        /// </summary>
        internal void OnPendingRedeemInfo()
        {
            ((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));
            llRedeemNoHistory.Visibility = ViewStates.Gone;
            llRedeemHistory.Visibility = ViewStates.Gone;
            llPendingRedeemHistory.Visibility = ViewStates.Gone;
            tabRedeemHistory.SetBackgroundResource(Resource.Drawable.info_close);
            tabRedeemHistory.SetTextColor(Color.ParseColor("#000000"));
            tabPendingHistory.SetBackgroundResource(Resource.Drawable.info_open);
            tabPendingHistory.SetTextColor(Color.ParseColor("#FFFFFF"));
        }
        #region RedeemCancel Redeem Update Cancel
        /// <summary>
        /// Called with the button from a pending row. Its Tag must hold the numeric request id,
        /// since Convert.ToInt64 rejects non-numeric text.
        /// </summary>
        public void displayRedeemUpdatePanel(View imgBtn)
        {
            // State is cleared first, so a call that fails the checks below leaves no request
            // selected.
            redeemAmount = string.Empty;
            currentRedeemRequestId = 0;
            string txt1 = string.Empty;
            string txt2 = string.Empty;
            string txt3 = string.Empty;
            string txt4 = string.Empty;
            if (imgBtn != null)
            {
                if (imgBtn.Tag != null)
                {
                    currentRedeemRequestId = Convert.ToInt64(imgBtn.Tag.ToString());

                    // The row block is expected two levels above the button; its four texts are
                    // read only when that block is the LinearLayout with id llPendingBlock1.
                    var item1 = imgBtn.Parent.Parent;
                    if (item1 != null && item1 is LinearLayout)
                    {
                        LinearLayout objPendingRedeem = (LinearLayout)item1;
                        if (objPendingRedeem.Id == Resource.Id.llPendingBlock1)
                        {
                            txt1 = objPendingRedeem.FindViewById<TextView>(Resource.Id.txtPendingRedeemDate1).Text;
                            txt2 = objPendingRedeem.FindViewById<TextView>(Resource.Id.txtPendingRedeemType1).Text;
                            txt3 = objPendingRedeem.FindViewById<TextView>(Resource.Id.txtPendingRedeemAmount1).Text;
                            txt4 = objPendingRedeem.FindViewById<TextView>(Resource.Id.txtPendingRedeemStatus1).Text;
                        }
                    }
                }
            }
            // The panel opens only when a non-zero id and all four texts were found; any missing
            // value leaves the screen unchanged.
            if (currentRedeemRequestId != 0 && !string.IsNullOrEmpty(txt1) && !string.IsNullOrEmpty(txt2) && !string.IsNullOrEmpty(txt3) && !string.IsNullOrEmpty(txt4))
            {

                LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                     ViewGroup.LayoutParams.MatchParent);



                // The panel is inflated fresh on each call, so its two click handlers are attached
                // once to new views.
                View v = mActivity.LayoutInflater.Inflate(Resource.Layout.RedeemUpdateAlertBox, null);

                TextView txtUpdate = v.FindViewById<TextView>(Resource.Id.txtRedeemUpdate);
                TextView txtCancel = v.FindViewById<TextView>(Resource.Id.txtRedeemCancel);

                txtCancel.Click += imgRedeemCancel_Click;
                txtUpdate.Click += imgRedeemUpdate_Click;


                v.LayoutParameters = layoutParams;
                // The amount field is kept in a field so the update click and CloseKeyboard can
                // reach it after this method returns.
                txtRedeemUpdateChips = v.FindViewById<EditText>(Resource.Id.txtPendingRedeemAmount1);
                txtRedeemError = v.FindViewById<TextView>(Resource.Id.txtRedeemError);


                v.FindViewById<TextView>(Resource.Id.txtPendingRedeemDate1).Text = txt1;
                v.FindViewById<TextView>(Resource.Id.txtPendingRedeemType1).Text = txt2;
                txtRedeemUpdateChips.Text = txt3;
                v.FindViewById<TextView>(Resource.Id.txtPendingRedeemStatus1).Text = txt4;

                // The shown amount is remembered so the update click can reject an unchanged
                // value.
                redeemAmount = txt3;

                // Any previous panel is removed before the new one is added, so the holder shows
                // one panel at a time.
                llRedeemPopUpHolder.RemoveAllViews();
                llRedeemPopUpHolder.AddView(v);
                llRedeemPopUpHolder.Visibility = ViewStates.Visible;

                txtRedeemUpdateChips.RequestFocus();
                // After focusing the amount field, the soft keyboard is requested for it so the
                // amount can be edited at once.
                InputMethodManager inputMethodManager = (InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
                inputMethodManager.ShowSoftInput(txtRedeemUpdateChips, ShowFlags.Implicit);
            }
        }
        private void imgRedeemCancel_Click(object sender, EventArgs e)
        {
            // Dropping the id and amount means a later confirmation cannot act on the closed
            // panel's request.
            redeemAmount = string.Empty;
            currentRedeemRequestId = 0;
            CloseKeyboard();
            if (llRedeemPopUpHolder != null)
            {
                llRedeemPopUpHolder.RemoveAllViews();
                llRedeemPopUpHolder.Visibility = ViewStates.Gone;
            }
        }
        private void imgRedeemUpdate_Click(object sender, EventArgs e)
        {
            CloseKeyboard();
            txtRedeemError.Visibility = ViewStates.Invisible;
            // The local shadows the field of the same name; the field is reached through
            // this.redeemAmount below.
            double redeemAmount = 0;
            // TryParse leaves the value at 0 when the text is not a number, so "abc" and "0" both
            // hit the zero check.
            Double.TryParse(txtRedeemUpdateChips.Text.Trim(), out redeemAmount);
            if (redeemAmount == 0)
            {

                txtRedeemError.Text = "Please any valid amount.";
                txtRedeemError.Visibility = ViewStates.Visible;
                return;
            }
            // Compares trimmed text, not numbers: unchanged "500" is rejected, but "500.0" against
            // "500" passes on to confirmation.
            if (txtRedeemUpdateChips.Text.Trim().Equals(this.redeemAmount.Trim()))
            {
                txtRedeemError.Text = "Requested amount is same as previous redeem amount.";
                txtRedeemError.Visibility = ViewStates.Visible;
                return;
            }
            // The stored amount becomes the parsed number's string form, so "500.0" is kept as
            // "500" for processUpdateRedeemRequest.
            this.redeemAmount = redeemAmount.ToString();
            // The confirmation shows only while a request is selected, and the tag
            // "updateRedeemConfirm" identifies which action the box is confirming.
            if (currentRedeemRequestId != 0 && !string.IsNullOrEmpty(this.redeemAmount))
            {

                BankingConfirmAlertBox confirmBox = null;
                confirmBox = new BankingConfirmAlertBox(
                                this,
                                                "CONFIRM",
                                                "Are you sure you want to update this redeem request?After this updation your redeem request date will change.",
                                                "updateRedeemConfirm", "REDEEMHISTORY");
                ((LobbyView)mActivity).ShowBankingConfirmBox(confirmBox);
            }
        }
        /// <summary>
        /// The button's Tag must hold the numeric request id; if the Tag is null the id stays 0 and
        /// no confirmation appears.
        /// </summary>
        public void cancelRedeemRequest(View imgBtn)
        {
            redeemAmount = string.Empty;
            currentRedeemRequestId = 0;
            if (imgBtn.Tag != null)
            {
                currentRedeemRequestId = Convert.ToInt64(imgBtn.Tag.ToString());
            }
            if (currentRedeemRequestId != 0)
            {
                BankingConfirmAlertBox confirmBox = null;
                // The tag "cancelRedeemConfirm" identifies which action the box is confirming; the
                // cancel itself waits for processCancelRedeemRequest.
                confirmBox = new BankingConfirmAlertBox(
                                this,
                                                "CONFIRM",
                                                "Are you sure you want to cancel this redeem request?",
                                                "cancelRedeemConfirm", "REDEEMHISTORY");
                ((LobbyView)mActivity).ShowBankingConfirmBox(confirmBox);
            }
        }
        public void RemoveRdeemPopUp()
        {
            if (llRedeemPopUpHolder != null)
            {
                llRedeemPopUpHolder.RemoveAllViews();
                llRedeemPopUpHolder.Visibility = ViewStates.Gone;
            }
        }
        /// <summary>
        /// Sends the id and amount kept from the update panel, so it must follow a confirmed
        /// imgRedeemUpdate_Click with no other selection in between.
        /// </summary>
        public void processUpdateRedeemRequest()
        {
            ((LobbyView)mActivity).ProcessRedeemUpdate(currentRedeemRequestId, this.redeemAmount);
        }
        /// <summary>
        /// Uses the id set by the last cancelRedeemRequest or update panel; each of those resets it
        /// first, so the latest selection wins.
        /// </summary>
        public void processCancelRedeemRequest()
        {
            ((LobbyView)mActivity).processCancelRedeemRequest(currentRedeemRequestId);
        }
        private void CloseKeyboard()
        {
            // The keyboard is hidden only when the amount field has focus; immersive mode is
            // reapplied either way.
            if (txtRedeemUpdateChips != null && txtRedeemUpdateChips.IsFocused)
            {
                InputMethodManager imm = (InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(txtRedeemUpdateChips.WindowToken, 0);
            }
            ImmersiveMode();
        }
        #endregion
    }
}
