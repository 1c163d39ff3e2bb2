/*
 * Takes a scratch-card code from the user and drives its lookup through the hosting LobbyView.
 * Submit hides the keyboard and rejects a code that is blank after trimming with an inline error.
 * Otherwise it shows a loader and asks the activity to fetch the card details, or raises a
 * token-expired message when no access token model exists. Results come back through
 * OnScratchCardRequest, which hides the loader and then either opens the confirm screen, sends an
 * invalid web token into the token-expiry flow, or shows the server's message.
 * OnScratchCardDetailsServerTokenResponse sends the lookup again. The activity stored in OnAttach
 * must be present before OnCreateView loads the fonts.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MonoRummy.Global;
using MonoRummy.Messanger;
using MonoRummy.ViewModels.Cashier;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;
using Newtonsoft.Json;
using static Android.Views.View;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.ScratchCard
{
    public class ScratchCardFragmentView : MvxFragment<ScratchCardViewModel>
    {
        View vw;
        global::Android.App.Activity mActivity;
        /// <summary>
        /// Gives the MvvmCross ViewModel a shorter name; get and set go straight to the base
        /// property.
        /// </summary>
        public ScratchCardViewModel vm { get { return base.ViewModel; } set { base.ViewModel = value; } }
        
        Typeface typefaceAvanti, typefacePaddington, typefacePaddingtonBold;

        TextView txtScratchCardHeader;
        TextView txtScratchCardError;
        TextView btnScratchCardCodeSubmit;
        TextView lblScratchCard;
        EditText txtScratchCardCode;

        ImageView imgScratchCardBack;
        ImageView imgScratchCardLobby;
        LinearLayout llSubPopUpHolder;

        public ScratchCardFragmentView()
        {
            
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // A null inflation result skips font loading and BindInfo, which leaves every view
            // field null.
            vw = this.BindingInflate(Resource.Layout.fragment_scratch_card, null);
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
            // Replaces the reference stored in OnAttach with the current Activity, so later host
            // calls reach the activity showing the fragment.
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
            // CashierModel is checked for null before SCRATCH_CARD_HOME is recorded as the current
            // banking section.
            if (GlobalApp.Current.CashierModel != null)
                GlobalApp.Current.CashierModel.bankingCurrentSection = MonoRummy.Model.Cashier.BankingState.SCRATCH_CARD_HOME;
            base.OnStart();
            ImmersiveMode();
        }

        public void ImmersiveMode()
        {

            // The immersive flags are ORed into the existing visibility flags and written back, so
            // flags already set are kept.
            int uiFlags = (int)mActivity.Window.DecorView.SystemUiVisibility;

            uiFlags |= (int)SystemUiFlags.Fullscreen;
            uiFlags |= (int)SystemUiFlags.HideNavigation;
            uiFlags |= (int)SystemUiFlags.ImmersiveSticky;
            uiFlags |= (int)SystemUiFlags.LayoutStable;
            uiFlags |= (int)SystemUiFlags.LayoutFullscreen;
            uiFlags |= (int)SystemUiFlags.LayoutHideNavigation;

            mActivity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)uiFlags;
        }

        void BindInfo()
        {
            txtScratchCardCode = vw.FindViewById<EditText>(Resource.Id.txtScratchCardCode);
            txtScratchCardError = vw.FindViewById<TextView>(Resource.Id.txtScratchCardError);
            lblScratchCard = vw.FindViewById<TextView>(Resource.Id.lblScratchCard);
            btnScratchCardCodeSubmit = vw.FindViewById<TextView>(Resource.Id.btnScratchCardCodeSubmit);
            llSubPopUpHolder = vw.FindViewById<LinearLayout>(Resource.Id.llSubPopUpHolder);
            btnScratchCardCodeSubmit.Click += btnScratchCardCodeSubmit_Click;
            SetFonts();
            // The error label starts Invisible rather than Gone, so its space stays reserved and
            // showing it later does not shift the layout.
            txtScratchCardError.Visibility = ViewStates.Invisible;
        }

        void CloseKeyboard()
        {
            // The soft keyboard is hidden only when the code field has focus, but immersive mode
            // is applied again in every case.
            if (this.txtScratchCardCode != null && txtScratchCardCode.IsFocused)
            {
                InputMethodManager manager = (InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
                manager.HideSoftInputFromWindow(this.txtScratchCardCode.WindowToken, 0);
            }
            ImmersiveMode();
        }

        private void btnScratchCardCodeSubmit_Click(object sender, EventArgs e)
        {
            CloseKeyboard();
            // Any earlier error is hidden first. A code of "   " trims to empty and shows "Please
            // enter code." without contacting the server.
            txtScratchCardError.Visibility = ViewStates.Invisible;
            bool validation = true;
            if (string.IsNullOrEmpty(txtScratchCardCode.Text.Trim()))
            {
                validation = false;
                txtScratchCardError.Text = "Please enter code.";
                txtScratchCardError.Visibility = ViewStates.Visible;
                return;
            }

            if (!validation)
                return;

            // The trimmed code is sent, so " AB12 " is looked up as "AB12".
            GetScratchCardDetails(txtScratchCardCode.Text.Trim());
        }

        public void GetScratchCardDetails(string code)
        {
            (mActivity as LobbyView).OnShowLoader(new MonoRummy.Messenger.LobbyLoaderMessage(this, true, "Please Wait..."));
            // With no access token model the lookup is not attempted; the token-expired message
            // carries an empty URL, null content and the "ScratchCard" tag instead.
            if (GlobalApp.Current.ServerAccessTokenModel != null)
                (mActivity as LobbyView).GetScratchCardDetails(code, "");
            else
                (mActivity as LobbyView).OnServerTokenExpired(new MonoRummy.Messanger.ServerTokenExpiredMessage(this, string.Empty, null, "ScratchCard"));


        }

        void SetFonts()
        {
            // Fonts are applied only when both typefaces loaded; otherwise the layout's fonts
            // remain.
            if (typefaceAvanti != null && typefacePaddington != null)
            {
                txtScratchCardCode.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtScratchCardError.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblScratchCard.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                btnScratchCardCodeSubmit.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
            }
        }

        public void OnScratchCardDetailsServerTokenResponse()
        {
            // Reads the code box again, so the repeated lookup uses whatever it holds now,
            // trimmed, and goes through the same access-token check.
            GetScratchCardDetails(txtScratchCardCode.Text.Trim());
        }

        public void OnScratchCardRequest(MonoRummy.Model.Cashier.ScratchCardEntity response, string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
        {
            // A null response, or one with res_get false, counts as a failed call: the loader is
            // hidden and a generic "try again" alert is shown.
            if (response != null && response.res_get)
            {
                try
                {
                    (mActivity as LobbyView).OnShowLoader(new MonoRummy.Messenger.LobbyLoaderMessage(this, false, ""));

                    // Status is compared without regard to case, so "True" and "TRUE" both pass. A
                    // null status throws inside the try and is swallowed after the loader has been
                    // hidden. On an invalidwebtoken error, the original requestUrl and
                    // contentKeyValues go into the token-expired message.
                    if (response.status.ToLower().Equals("true"))
                    {
                        (mActivity as LobbyView).OnGoToScratchCardConfirmScreen(new OnGoToScratchCardConfirmScreenMessage(this, response));
                    }
                    else if (!string.IsNullOrEmpty(response.error) && response.error.ToLower().Equals("invalidwebtoken"))
                    {
                        (mActivity as LobbyView).OnServerTokenExpired(new MonoRummy.Messanger.ServerTokenExpiredMessage(this, requestUrl, contentKeyValues, "ScratchCard"));
                    }
                    else if (!string.IsNullOrEmpty(response.msg))
                    {
                        // Reached only when status is not true and the error is not
                        // invalidwebtoken; if msg is empty as well, nothing is shown beyond hiding
                        // the loader.
                        txtScratchCardError.Text = response.msg;
                        txtScratchCardError.Visibility = ViewStates.Visible;
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // Exceptions from the host calls are swallowed in both branches, so a failure here
                // shows no alert and is not logged.
                try
                {
                    (mActivity as LobbyView).OnShowLoader(new MonoRummy.Messenger.LobbyLoaderMessage(this, false, ""));
                    (mActivity as LobbyView).OnBankingAlertMessage(
                        new BankingAlertMessages(this, "INFO", "Please try again after some time .", "ok"));
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
