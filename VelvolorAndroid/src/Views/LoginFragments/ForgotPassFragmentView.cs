/*
 * A screen for recovering an account. It takes one entry in an email, mobile or user field and
 * hands it to the shared LoginViewModel's RecoverAccountInfo command. OnAttach stores the host
 * activity first, because OnCreateView needs it for font assets and the click handler casts it to
 * LoginView. Tapping recover checks the network and that the field is not blank, then shows a
 * please-wait layout. That layout stays up until the messenger delivers a HideViewLoader whose
 * ScreenName is "FORGOTFIRST". The error text is bound to the view model's SignUpError, which is
 * cleared again when the view and the fragment are torn down.
 */
using System;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Graphics;
using Android.Views.Animations;
using Android.Text;
using Android.Text.Method;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Plugins.Messenger;
using MonoRummy;
using MonoRummy.Global;
using MonoRummy.ViewModels;
using MonoRummy.Messanger;

namespace Velvolor.Android.Views.LoginFragments
{
    public class ForgotPassFragmentView : MvxFragment
    {
        View view;
        global::Android.Graphics.Typeface calibariRegular, calibariBold;
        Activity mActivity;
        LinearLayout llPleaseWaitRegister;
        ProgressBar registerProgressbar;
        static NetworkEntity networkEntity;
        TextView txtError;
        /// <summary>
        /// Typed view onto the MvxFragment's view model; the cast fails unless the fragment was
        /// given a LoginViewModel.
        /// </summary>
        public LoginViewModel _LoginViewModel
        {
            get { return (LoginViewModel)base.ViewModel; }
            set => base.ViewModel = value;
        }

        EditText txtEmailMobileUser;
        public IMvxMessenger messenger;
        /// <summary>
        /// The subscription lasts only while this token is held, and OnDestroyView hands it back to
        /// the messenger.
        /// </summary>
        MvxSubscriptionToken HideViewLoaderToken;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            view = this.BindingInflate(Resource.Layout.forgotpass_layout, null);
            if (view != null)
            {
                // Drops any bindings left from an earlier inflation, so the set below is the only
                // one driving this view.
                this.ClearAllBindings();
                var set = this.CreateBindingSet<ForgotPassFragmentView, LoginViewModel>();
                var btnBack = view.FindViewById<Button>(Resource.Id.btnback);
                var btnRecover = view.FindViewById<Button>(Resource.Id.btnrecover);
                txtError = view.FindViewById<TextView>(Resource.Id.textviewsignupsignin);

                set.Bind(btnBack).For("Click").To(vm => vm.GoToLogin);
                // SignUpError drives txtError from the view model, while BtnRecover_Click also
                // writes the same label directly for the blank-input case.
                set.Bind(txtError).For("Text").To(vm => vm.SignUpError);
                set.Apply();
                btnRecover.Click += BtnRecover_Click;

                // mActivity is set in OnAttach, which runs before OnCreateView, so the asset
                // manager is already available here.
                calibariRegular = Typeface.CreateFromAsset(mActivity.Assets, "fonts/AvantiPro_0.ttf");
                calibariBold = Typeface.CreateFromAsset(mActivity.Assets, "fonts/PaddingtonSC_0.ttf");
                view.FindViewById<TextView>(Resource.Id.textViewForgotPassHeading).SetTypeface(calibariRegular, TypefaceStyle.Bold);
                btnRecover.SetTypeface(calibariRegular, TypefaceStyle.Bold);
                btnBack.SetTypeface(calibariBold, TypefaceStyle.Bold);
                txtError.SetTypeface(calibariRegular, TypefaceStyle.Normal);

                llPleaseWaitRegister = view.FindViewById<LinearLayout>(Resource.Id.LinearLayoutPleaseWaitregister);
                registerProgressbar = view.FindViewById<ProgressBar>(Resource.Id.progressbarForgotPass);
                txtEmailMobileUser = view.FindViewById<EditText>(Resource.Id.edittextotpnum);
                 txtEmailMobileUser.SetTypeface(calibariRegular, TypefaceStyle.Bold);
                txtEmailMobileUser.RequestFocus();

                messenger = Mvx.Resolve<IMvxMessenger>();
                // SubscribeOnMainThread lets the handler touch views without marshalling to the UI
                // thread itself.
                HideViewLoaderToken = messenger.SubscribeOnMainThread<HideViewLoader>(HideProgressLoader);
            }
            return view;
        }

        /// <summary>
        /// Hides the please-wait layout that BtnRecover_Click shows. A message for any other screen
        /// name leaves it showing.
        /// </summary>
        private void HideProgressLoader(HideViewLoader obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj.ScreenName == "FORGOTFIRST")
            {
                llPleaseWaitRegister.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Order matters: network first, then the blank check, and only then the overlay and the
        /// command, so a rejected tap never leaves the overlay up.
        /// </summary>
        private void BtnRecover_Click(object sender, EventArgs e)
        {
            networkEntity = AppManager.GetDeviceNetwork(mActivity);
            if (networkEntity.IsNetworkAvailable)
            {
                // Trim makes an all-spaces entry count as empty, though the command below receives
                // the text as typed, untrimmed.
                if (String.IsNullOrEmpty(txtEmailMobileUser.Text.Trim()))
                {
                    txtError.Visibility = ViewStates.Visible;
                    txtError.Text = "Please fill required information.";
                    return;
                }
                llPleaseWaitRegister.Visibility = ViewStates.Visible;
                ((LoginView) mActivity).CloseKeyBoard();
                _LoginViewModel.RecoverAccountInfo.Execute(txtEmailMobileUser.Text);
            }
            else
            {
                mActivity.RunOnUiThread(() =>
                {
                    Toast.MakeText(mActivity, "No Internet connection detected.\n Please connect and try again.", ToastLength.Short).Show();
                });
            }
        }

        static bool emailValidator(string mailAddress)
        {
            string matchEmailPattern = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" +
                  @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" +
                  @".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
            Java.Util.Regex.Pattern matchEmailRegex = Java.Util.Regex.Pattern.Compile(matchEmailPattern);
            var matcher = matchEmailRegex.Matcher(mailAddress);
            return matcher.Matches();
        }

        public override void OnAttach(Context context)
        {
            mActivity = (Activity)context;
            base.OnAttach(context);
        }

        /// <summary>
        /// Clears SignUpError so a view model shared with other login screens does not carry this
        /// screen's message over.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            _LoginViewModel.SignUpError = string.Empty;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            _LoginViewModel.SignUpError = string.Empty;
            _LoginViewModel.LoginError = string.Empty;
            // Without this, each new OnCreateView would add another HideViewLoader subscription.
            messenger.Unsubscribe<HideViewLoader>(HideViewLoaderToken);
        }
    }
}
