/*
 * Shows a confirmation screen for a scratch-card code that has already been looked up. The entity
 * given to the constructor supplies the bonus amount shown in the label and the bonus_code sent
 * when the user taps Continue. The host activity is stored in OnAttach and refreshed in OnResume,
 * and it provides the fonts, the navigation header, the loader and the confirm request, so the
 * fragment expects to be hosted by a LobbyView. OnStart records SCRATCH_CARD_CONFIRM as the
 * cashier's current banking section and hides the system bars.
 */
using System;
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
    public class ScratchCardConfirmFragmentView : MvxFragment<ScratchCardConfirmViewModel>
    {
        View vw;
        global::Android.App.Activity mActivity;

        Typeface typefaceAvanti, typefacePaddington, typefacePaddingtonBold;

        TextView txtScratchCardHeader;
        TextView lblScratchCard;
        TextView btnScratchCardCodeContinue;
        ImageView imgScratchCardBack;
        ImageView imgScratchCardLobby;
        LinearLayout llSubPopUpHolder;

        public System.Threading.CancellationTokenSource tokenSource;
        /// <summary>
        /// Null when the fragment is built with the parameterless constructor; the label then keeps
        /// its layout text and Continue does nothing.
        /// </summary>
        MonoRummy.Model.Cashier.ScratchCardEntity currentScratchCardEntity;

        public ScratchCardConfirmFragmentView(MonoRummy.Model.Cashier.ScratchCardEntity ScratchCardEntity)
        {
            currentScratchCardEntity = ScratchCardEntity;
        }

        public ScratchCardConfirmFragmentView()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // The layout is inflated with a null parent, so the container's layout parameters are
            // not applied; if inflation returns null, fonts and views are left unbound and null is
            // returned.
            vw = this.BindingInflate(Resource.Layout.fragment_scratch_card_confirm, null);
            if (vw != null)
            {
                // mActivity must already be set here; Android calls OnAttach before OnCreateView,
                // and that is where it is first assigned.
                typefaceAvanti = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
                typefacePaddington = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");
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
            base.OnStart();
            (Activity as LobbyView).UpdateNavigationHeader("SCRATCH CARD", "", "");
            // Marks the cashier as being on the confirm step so that other cashier code can tell
            // which banking screen is showing.
            GlobalApp.Current.CashierModel.bankingCurrentSection = MonoRummy.Model.Cashier.BankingState.SCRATCH_CARD_CONFIRM;
            ImmersiveMode();
        }

        public void BindInfo()
        {
            lblScratchCard = vw.FindViewById<TextView>(Resource.Id.lblScratchCard);
            btnScratchCardCodeContinue = vw.FindViewById<TextView>(Resource.Id.btnScratchCardCodeContinue);
            llSubPopUpHolder = vw.FindViewById<LinearLayout>(Resource.Id.llSubPopUpHolder);

            btnScratchCardCodeContinue.Click += btnScratchCardCodeContinue_Click;
            SetFonts();

            if (currentScratchCardEntity != null)
            {
                // For a bonus_amount of 50 the label reads "For this Scratch Coupon Code you will
                // get 50 instant bonus."; the string passes through Html.FromHtml before it is
                // displayed.
                lblScratchCard.SetText(
                    Html.FromHtml(string.Format("For this Scratch Coupon Code you will get {0} instant bonus.", currentScratchCardEntity.bonus_amount)
                    ), TextView.BufferType.Spannable);
            }
        }

        void SetFonts()
        {
            // Fonts are applied only when both typefaces loaded; otherwise the layout's own fonts
            // remain.
            if (typefaceAvanti != null && typefacePaddington != null)
            {
                lblScratchCard.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                btnScratchCardCodeContinue.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
            }
        }

        //call this method to hide status bar and navigation bar//
        public void ImmersiveMode()
        {

            // The immersive flags are ORed into the flags already set rather than replacing them,
            // then written back to the decor view; ImmersiveSticky lets the bars appear briefly on
            // a swipe and hide again.
            int uiFlags = (int)mActivity.Window.DecorView.SystemUiVisibility;

            uiFlags |= (int)SystemUiFlags.Fullscreen;
            uiFlags |= (int)SystemUiFlags.HideNavigation;
            uiFlags |= (int)SystemUiFlags.ImmersiveSticky;
            uiFlags |= (int)SystemUiFlags.LayoutStable;
            uiFlags |= (int)SystemUiFlags.LayoutFullscreen;
            uiFlags |= (int)SystemUiFlags.LayoutHideNavigation;

            mActivity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)uiFlags;
        }

        private void btnScratchCardCodeContinue_Click(object sender, EventArgs e)
        {
            // Without an entity there is no bonus code to confirm, so the tap is ignored;
            // otherwise the "Please Wait..." loader is shown before bonus_code is handed to
            // LobbyView.
            if (currentScratchCardEntity == null)
                return;
            (mActivity as LobbyView).OnShowLoader(new MonoRummy.Messenger.LobbyLoaderMessage(this, true, "Please Wait..."));
            (mActivity as LobbyView).ConfirmScratchCardDetails(currentScratchCardEntity.bonus_code);
        }

    }
}
