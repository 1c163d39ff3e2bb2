/*
 * Fills in a receipt for a redeemed coupon from the ScratchCardEntity passed to the constructor.
 * OnAttach stores the activity before OnCreateView, which loads the fonts and calls BindInfo once
 * the layout is inflated. BindInfo looks up the views, wires the lobby button, applies fonts, then
 * fills the fields from the entity's transaction info, or with blanks and a zero balance when that
 * info is absent. OnStart sets the navigation header and hides the system bars.
 */
using System;
using System.Globalization;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using MonoRummy.Global;
using MonoRummy.ViewModels.Cashier;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;
using static Android.Views.View;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.ScratchCard
{
    /// <summary>
    /// Final step of redemption: a receipt with transaction id, user, amount, date and balance.
    /// </summary>
    public class ScratchCardSuccessFragmentView : MvxFragment<ScratchCardSuccessViewModel>
    {
        View vw;
        /// <summary>
        /// Holds the activity last passed to OnAttach or seen in OnResume; OnCreateView,
        /// ImmersiveMode and the lobby button all read it, so OnCreateView depends on OnAttach
        /// having run first.
        /// </summary>
        global::Android.App.Activity mActivity;

        Typeface typefaceAvanti, typefacePaddington, typefacePaddingtonBold;

        TextView txtScratchCardHeader;
        TextView txtTransactionMsg;
        TextView txtTransactionBalance;
        TextView lblTransId;
        TextView txtTransId;
        TextView lblUserName;
        TextView txtUserName;
        TextView lblTransAmount;
        TextView txtTransAmount;
        TextView lblTransDate;
        TextView txtTransDate;
        TextView lblTransTime;
        TextView txtTransTime;
        TextView btnGoToLobby;
        ImageView imgScratchCardBack;
        ImageView imgScratchCardLobby;
        LinearLayout llSubPopUpHolder;

        /// <summary>
        /// Null when the parameterless constructor was used, which sends BindInfo to the
        /// blank-receipt branch.
        /// </summary>
        MonoRummy.Model.Cashier.ScratchCardEntity currentScratchCardEntity;

        public ScratchCardSuccessFragmentView(MonoRummy.Model.Cashier.ScratchCardEntity ScratchCardEntity)
        {
            currentScratchCardEntity = ScratchCardEntity;
        }

        /// <summary>
        /// Leaves the entity null, so the receipt falls back to a zero balance and empty fields.
        /// </summary>
        public ScratchCardSuccessFragmentView()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Inflated without a parent, so only the layout root supplies its own layout params.
            vw = this.BindingInflate(Resource.Layout.fragment_scratch_card_success, null);
            if (vw != null)
            {
                // SetFonts applies styling only when both of these are non-null.
                typefaceAvanti = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
                typefacePaddington = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");
                // Runs only after inflation returned a view, so every lookup in BindInfo has a
                // non-null root.
                BindInfo();
            }
            return vw;
        }

        public override void OnResume()
        {
            base.OnResume();
            mActivity = Activity;
        }

        public override void OnAttach(global::Android.App.Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }

        public override void OnStart()
        {
            // Unlike the two earlier steps, this one sets only the header and immersive mode and
            // leaves the cashier's current section unchanged.
            base.OnStart();
            (Activity as LobbyView).UpdateNavigationHeader("SCRATCH CARD", "", "");
            ImmersiveMode();
        }

        public void ImmersiveMode()
        {

            // Starts from the current flags and ORs the new ones in, so bits already set on the
            // decor view are kept.
            int uiFlags = (int)mActivity.Window.DecorView.SystemUiVisibility;

            uiFlags |= (int)SystemUiFlags.Fullscreen;
            uiFlags |= (int)SystemUiFlags.HideNavigation;
            uiFlags |= (int)SystemUiFlags.ImmersiveSticky;
            uiFlags |= (int)SystemUiFlags.LayoutStable;
            uiFlags |= (int)SystemUiFlags.LayoutFullscreen;
            uiFlags |= (int)SystemUiFlags.LayoutHideNavigation;

            mActivity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)uiFlags;
        }

        public void BindInfo()
        {
            txtTransactionMsg = vw.FindViewById<TextView>(Resource.Id.txtTransactionMsg);
            txtTransactionBalance = vw.FindViewById<TextView>(Resource.Id.txtTransactionBalance);
            lblTransId = vw.FindViewById<TextView>(Resource.Id.lblTransId);
            txtTransId = vw.FindViewById<TextView>(Resource.Id.txtTransId);
            lblUserName = vw.FindViewById<TextView>(Resource.Id.lblUserName);
            txtUserName = vw.FindViewById<TextView>(Resource.Id.txtUserName);
            lblTransAmount = vw.FindViewById<TextView>(Resource.Id.lblTransAmount);
            txtTransAmount = vw.FindViewById<TextView>(Resource.Id.txtTransAmount);
            lblTransDate = vw.FindViewById<TextView>(Resource.Id.lblTransDate);
            txtTransDate = vw.FindViewById<TextView>(Resource.Id.txtTransDate);
            lblTransTime = vw.FindViewById<TextView>(Resource.Id.lblTransTime);
            txtTransTime = vw.FindViewById<TextView>(Resource.Id.txtTransTime);
            btnGoToLobby = vw.FindViewById<TextView>(Resource.Id.btnGoToLobby);

            // Subscribed once per BindInfo call; each call works on a freshly inflated button, so
            // handlers do not stack on one view.
            btnGoToLobby.Click += (a, b) => {
                (mActivity as LobbyView).MoveToLobby();
            };
            llSubPopUpHolder = vw.FindViewById<LinearLayout>(Resource.Id.llSubPopUpHolder);
            SetFonts();

            // Without transaction info the receipt shows a zero balance and blank fields instead
            // of failing.
            if (currentScratchCardEntity != null && currentScratchCardEntity.transaction_info != null)
            {
                // The balance goes into the HTML as the server sent it, with no number formatting;
                // FromHtml turns the b tag into bold text.
                txtTransactionBalance.SetText(
                    Html.FromHtml(string.Format("Your real chips balance is <b>₹ {0}</b>.", currentScratchCardEntity.balance)
                    ), TextView.BufferType.Spannable);
                // The transaction id is shown exactly as the server returned it.
                txtTransId.Text = currentScratchCardEntity.transaction_info.id;
                // The user name comes from the app-wide state, not from the redemption response.
                txtUserName.Text = GlobalApp.Current.Username;
                // Shown with two decimals in the current culture, e.g. "50" becomes "50.00"; a
                // non-numeric amount throws here.
                txtTransAmount.Text = System.Convert.ToDouble(currentScratchCardEntity.bonus_amount, CultureInfo.InvariantCulture).ToString("N2");
                // Server time is the fallback when modified_on is missing or not in the expected
                // format.
                var time = GlobalApp.Current.ServerDateTime;

                // Receives the parsed timestamp only if modified_on matches the pattern exactly;
                // otherwise time keeps the server-time fallback.
                DateTime parsedTime;
                // Parsed with a fixed culture so device locale cannot change how the server
                // timestamp is read.
                if (DateTime.TryParseExact(currentScratchCardEntity.transaction_info.modified_on, "yyyy-MM-dd HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US"), DateTimeStyles.None, out parsedTime))
                    time = parsedTime;

                // E.g. 2019-03-05 14:07:09 shows as "5 Mar,2019" and "2:07:09 PM"; these use the
                // device culture.
                txtTransDate.Text = time.ToString("d MMM,yyyy");
                txtTransTime.Text = time.ToString("h:mm:ss tt");
            }
            else
            {
                // A literal "0" stands in for the balance when there is no transaction info, so
                // the sentence still reads complete.
                txtTransactionBalance.SetText(
                    Html.FromHtml(string.Format("Your real chips balance is <b>₹ {0}</b>.", "0")
                    ), TextView.BufferType.Spannable);
                txtTransId.Text = string.Empty;
                // The user name is still filled in on the fallback path, since it does not depend
                // on the response.
                txtUserName.Text = GlobalApp.Current.Username;
                txtTransAmount.Text = string.Empty;
                txtTransDate.Text = string.Empty;
                txtTransTime.Text = string.Empty;
            }
        }

        /// <summary>
        /// Body text uses the regular face and the lobby button uses the bold display face; if
        /// either font is missing, nothing is styled.
        /// </summary>
        void SetFonts()
        {
            if (typefaceAvanti != null && typefacePaddington != null)
            {
                txtTransactionMsg.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtTransactionBalance.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblTransId.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtTransId.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblUserName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtUserName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblTransAmount.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtTransAmount.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblTransDate.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtTransDate.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblTransTime.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtTransTime.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                btnGoToLobby.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
            }
        }


    }
}
