/*
 * Shows the outcome of a redeem request, using a cancelled layout or a pending layout chosen by a
 * constructor flag. The parameterless constructor leaves the flag false, the amount null and the
 * id 0, which gives the pending layout with the request id hidden. OnStart sets the header,
 * records the REDEEM_STATUS section in the global cashier model and applies immersive full-screen
 * flags. Either action button cancels the host LobbyView's pending requests, re-applies the
 * immersive flags and fetches redeem info again. If no server access token is held, it reports an
 * expired token instead.
 */
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.View;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MonoRummy;

using MonoRummy.Global;


using MonoRummy.Messanger;

using MonoRummy.Messenger;

using MonoRummy.Model;
using MonoRummy.Model.Cashier;
using MonoRummy.ViewModels.Cashier;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.Views;

using MvvmCross.Platform;
using Velvolor.Android.Adapters;


using System;
using System.Text;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.Redeem
{
    public class RedeemStatusFragmentView : MvvmCross.Droid.Support.V4.MvxFragment<RedeemStatusViewModel>
    {
        private View vw;
        private Activity mActivity;
        private Typeface typefaceAvanti;
        private Typeface typefacePaddington;
        private Typeface typefacePaddingtonBold;

        private ImageView imgReedemBack;
        private ImageView imgReedemLobby;
        private TextView txtReedemHeader;
        private TextView txtHeader;
        private TextView txtMsg;
        private TextView txtNote;
        private TextView btnRedeemAgain;
        private TextView btnRedeemMore;
        private TextView txtRedeemCancelRequestID;
        private LinearLayout llSubPopUpHolder;
        private long redeem_id;

        public LobbyViewModel _lobbyViewModel { get; set; }


        private bool isCancelled;
        private bool isFromHistory;
        private string redeemAmount;
        RedeemProfileInfoEntity currentBillingEntity;

        /// <summary>
        /// Stores the cancellation flag, the amount text shown in the pending message, and the
        /// request id, which is shown only when positive.
        /// </summary>
        public RedeemStatusFragmentView(bool isCancelled, string amount, long redeem_id)
        {
            this.isCancelled = isCancelled;
            this.redeemAmount = amount;
            this.redeem_id = redeem_id;
        }

        public RedeemStatusFragmentView()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // The layout is chosen before any lookup, and BindInfo and SetFonts then touch only
            // views that exist in the chosen layout; mActivity comes from OnAttach.
            if (isCancelled)
            {
                vw = this.mActivity.LayoutInflater.Inflate(Resource.Layout.RedeemStatus_Canceled, null);
            }
            else
            {
                vw = this.mActivity.LayoutInflater.Inflate(Resource.Layout.RedeemStatus_Pending, null);
            }
            if (vw != null)
            {
                typefaceAvanti = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
                typefacePaddington = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");
                BindInfo();
            }

            return vw;
        }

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

        public override void OnStart()
        {
            base.OnStart();
            ((LobbyView)this.Activity).UpdateNavigationHeader("REDEEM STATUS", "", "");

            // Records in global cashier state that the banking flow is now showing the redeem
            // status screen.
            GlobalApp.Current.CashierModel.bankingCurrentSection = BankingState.REDEEM_STATUS;
            ImmersiveMode();
        }
        /// <summary>
        /// ORs the flags into the current visibility value, so flags already set are kept. Sticky
        /// immersive mode lets a swipe reveal the bars briefly before they hide again. The layout
        /// flags lay out content as if the bars were hidden, so it does not shift when they appear.
        /// </summary>
        public void ImmersiveMode()
        {
            View DecorView = mActivity.Window.DecorView;
            var uiOptions = (int)DecorView.SystemUiVisibility;
            uiOptions |= (int)SystemUiFlags.Fullscreen;
            uiOptions |= (int)SystemUiFlags.HideNavigation;
            uiOptions |= (int)SystemUiFlags.ImmersiveSticky;
            uiOptions |= (int)SystemUiFlags.LayoutFullscreen;
            uiOptions |= (int)SystemUiFlags.LayoutHideNavigation;
            uiOptions |= (int)SystemUiFlags.LayoutStable;
            DecorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
        }
        public void BindInfo()
        {
            txtRedeemCancelRequestID = vw.FindViewById<TextView>(Resource.Id.txt_RedeemCancelRequestID);
            txtHeader = vw.FindViewById<TextView>(Resource.Id.txt_RedeemCancelStatusHeader);
            txtMsg = vw.FindViewById<TextView>(Resource.Id.txt_RedeemCancelStatusMsg);
            // For example, an id of 12345 shows "Request Id:12345"; 0 or a negative id hides the
            // line.
            if (redeem_id > 0)
            {
                txtRedeemCancelRequestID.Text = "Request Id:" + redeem_id.ToString();
            }
            else
            {
                txtRedeemCancelRequestID.Visibility = ViewStates.Gone;
            }
            // Only one of the two buttons exists in each layout, so only the one present is looked
            // up and wired.
            if (isCancelled)
            {
                btnRedeemAgain = vw.FindViewById<TextView>(Resource.Id.btn_RedeemCancelStatusOk);
                btnRedeemAgain.Click += btnRedeemAgain_Click;
            }
            else
            {
                txtNote = vw.FindViewById<TextView>(Resource.Id.txt_RedeemPendingStatusNote);
                btnRedeemMore = vw.FindViewById<TextView>(Resource.Id.btn_RedeemPendingMoreRedeem);
                btnRedeemMore.Click += btnRedeemMore_Click;
            }
            llSubPopUpHolder = vw.FindViewById<LinearLayout>(Resource.Id.ll_subpopupHolder);
            SetFonts();
            if (!isCancelled)
            {
                // Inserts redeemAmount into the pending-status resource string, then parses the
                // result as HTML so any markup in the resource is rendered as styled spans.
                var message = string.Format(mActivity.Resources.GetString(Resource.String.RedeemStatusPending), redeemAmount);

                this.txtMsg.SetText(Html.FromHtml(message), TextView.BufferType.Spannable);
                this.txtNote.SetText(Html.FromHtml(mActivity.Resources.GetString(Resource.String.RedeemStatusPendingNote)), TextView.BufferType.Spannable);
            }
        }

        /// <summary>
        /// The branch must match the one in BindInfo, because btnRedeemAgain, txtNote and
        /// btnRedeemMore are each assigned only in that case.
        /// </summary>
        void SetFonts()
        {
            if (typefaceAvanti != null && typefacePaddington != null)
            {
                txtHeader.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtRedeemCancelRequestID.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtMsg.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                if (isCancelled)
                {
                    btnRedeemAgain.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
                }
                else
                {
                    txtNote.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    btnRedeemMore.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
                }
            }
        }
        private void btnRedeemAgain_Click(object sender, EventArgs e)
        {
            ((LobbyView)mActivity).CancelPendingRequests();
            if (mActivity != null)
            {
                CloseKeyboard();
                GetRedeemInfo();
            }
        }
        private void btnRedeemMore_Click(object sender, EventArgs e)
        {
            ((LobbyView)mActivity).CancelPendingRequests();
            if (mActivity != null)
            {
                CloseKeyboard();
                GetRedeemInfo();
            }
        }
        /// <summary>
        /// Only re-applies the immersive system UI flags.
        /// </summary>
        private void CloseKeyboard()
        {
            ImmersiveMode();
        }
        /// <summary>
        /// The loader is shown before the token check, so it appears on both paths; the
        /// expired-token message carries an empty text and "RedeemStatus" as its tag.
        /// </summary>
        protected void GetRedeemInfo()
        {
            ((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));
            if (GlobalApp.Current.ServerAccessTokenModel != null)
            {
                ((LobbyView)mActivity).GetRedeemInfo();
            }
            else
            {
                ((LobbyView)mActivity).OnServerTokenExpired(new ServerTokenExpiredMessage(this, string.Empty, null, "RedeemStatus"));
            }
        }
    }
}
