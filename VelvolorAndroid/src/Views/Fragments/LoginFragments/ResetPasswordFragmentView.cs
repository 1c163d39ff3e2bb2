/*
 * Collects and checks a new password after OTP recovery, asks LoginViewModel.PasswordResetRequest
 * to apply it, and reacts to the outcome through messenger events. The ShowErrorMessage and
 * ShowPassResetSuccess subscriptions are opened in OnCreateView and closed in OnDestroyView, so
 * they last only while a view exists. A failure tagged "RESET" hides the wait overlay and enables
 * the buttons again. Success shows an OK popup inside FullPopUpContentHolder. Dismissing that
 * popup removes stored login keys from shared preferences, fills in the user name from the earlier
 * OTP request and returns to login.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MonoRummy;
using MonoRummy.Messanger;
using MonoRummy.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;

namespace Velvolor.Android.Views.Fragments.LoginFragments
{
    public class ResetPasswordFragmentView : MvxFragment
    {
        View view;
        Typeface calibariRegular, calibariBold;
        Activity mActivity;
        LinearLayout llPleaseWaitRegister;
        ProgressBar registerProgressbar;
        static NetworkEntity networkEntity;
        TextView lblenterpass, lblconfirmpassword, txtresetpasserror;
        EditText txtresetpassword, txtconfirmpassword;
        Button btnforgotpasslogin, btnbackotp;
        public IMvxMessenger messenger;
        private MvxSubscriptionToken ShowErrorMsgToken;
        private MvxSubscriptionToken ShowPassResetSuccessToken;
        RelativeLayout FullPopUpContentHolder;
        /// <summary>
        /// Explicit cast; it throws InvalidCastException if another view model type is attached.
        /// </summary>
        public LoginViewModel _LoginViewModel
        {
            get { return (LoginViewModel)this.ViewModel; }
            set { this.ViewModel = value; }
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            // Resolved here because OnCreateView subscribes through it.
            messenger = Mvx.Resolve<IMvxMessenger>();
            base.OnCreate(savedInstanceState);

        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // The container supplies layout parameters, but attachToRoot is false because the
            // fragment manager adds the view itself.
            view = this.BindingInflate(Resource.Layout.reset_password, container, false);
            if (view != null)
            {
                // Bindings held by this fragment's binding context are cleared before the controls
                // are wired by hand below.
                this.ClearAllBindings();

                lblenterpass = view.FindViewById<TextView>(Resource.Id.lblenterpass);
                lblconfirmpassword = view.FindViewById<TextView>(Resource.Id.lblconfirmpassword);
                txtresetpassword = view.FindViewById<EditText>(Resource.Id.txtresetpassword);
                txtconfirmpassword = view.FindViewById<EditText>(Resource.Id.txtconfirmpassword);
                btnforgotpasslogin = view.FindViewById<Button>(Resource.Id.btnforgotpasslogin);
                btnbackotp = view.FindViewById<Button>(Resource.Id.btnbackotp);
                llPleaseWaitRegister = view.FindViewById<LinearLayout>(Resource.Id.llPleaseWaitRegister);
                registerProgressbar = view.FindViewById<ProgressBar>(Resource.Id.registerProgressbar);
                txtresetpasserror = view.FindViewById<TextView>(Resource.Id.txtresetpasserror);

                //change password action
                btnforgotpasslogin.Click -= Btnforgotpasslogin_Click;
                // Removing before adding keeps a single handler on this button instance.
                btnforgotpasslogin.Click += Btnforgotpasslogin_Click;

                btnbackotp.Click -= Btnbackotp_Click;
                btnbackotp.Click += Btnbackotp_Click;
                //font
                calibariRegular = Typeface.CreateFromAsset(mActivity.Assets, "fonts/AvantiProB_0.otf");
                //font
                calibariBold = Typeface.CreateFromAsset(mActivity.Assets, "fonts/PaddingtonSC_0.ttf");
                lblenterpass.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                lblconfirmpassword.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                txtresetpassword.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                txtconfirmpassword.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                btnforgotpasslogin.SetTypeface(calibariBold, TypefaceStyle.Bold);
                btnbackotp.SetTypeface(calibariBold, TypefaceStyle.Bold);

                FullPopUpContentHolder = view.FindViewById<RelativeLayout>(Resource.Id.FullPopUpContentHolder);
                //show failure error
                ShowErrorMsgToken = messenger.SubscribeOnMainThread<ShowErrorMessage>(ErrorMsgVisible, MvxReference.Strong);
                //show success
                ShowPassResetSuccessToken = messenger.SubscribeOnMainThread<ShowPassResetSuccess>(ShowPassChangeSucces, MvxReference.Strong);
            }
            return view;
        }

        void Btnbackotp_Click(object sender, EventArgs e)
        {
            _LoginViewModel.GoToLogin.Execute();
        }

        /// <summary>
        /// Hides the keyboard for whichever field has focus, checks the two entries, then submits
        /// the trimmed password.
        /// </summary>
        void Btnforgotpasslogin_Click(object sender, EventArgs e)
        {
            if (txtresetpassword != null)
            {
                if (txtresetpassword.IsFocused)
                {
                    mActivity.GetSystemService(Context.InputMethodService).JavaCast<global::Android.Views.InputMethods.InputMethodManager>().HideSoftInputFromWindow(txtresetpassword.WindowToken, global::Android.Views.InputMethods.HideSoftInputFlags.None);
                }
            }
            if (txtconfirmpassword != null)
            {
                if (txtconfirmpassword.IsFocused)
                {
                    mActivity.GetSystemService(Context.InputMethodService).JavaCast<global::Android.Views.InputMethods.InputMethodManager>().HideSoftInputFromWindow(txtconfirmpassword.WindowToken, global::Android.Views.InputMethods.HideSoftInputFlags.None);
                }
            }
            txtresetpasserror.Visibility = ViewStates.Invisible;
            string error = string.Empty;
            // Leading and trailing spaces are dropped, and the trimmed value is what gets
            // submitted.
            string pass = txtresetpassword.Text.Trim();
            string conpass = txtconfirmpassword.Text.Trim();
            // Blank checks come first. The length and match checks run only when both fields are
            // non-empty, and a mismatch overwrites a length message. Example: "abc" and "abd"
            // shows the mismatch text, while "abcdefgh" typed twice passes.
            if (string.IsNullOrEmpty(pass))
            {
                error = "New password can not be blank";
            }
            else if (string.IsNullOrEmpty(conpass))
            {
                error = "Confirm passwrod can not be blank";
            }
            else if (!string.IsNullOrEmpty(pass))
            {
                if (pass.Length < 8)
                {
                    error = "Passsword should have minimum eight character";
                }
                if (pass != conpass)
                {
                    error = "New  and confirm password does not match.";
                }
            }

            if (!string.IsNullOrEmpty(error))
            {
                this.txtresetpasserror.Text = error;
                this.txtresetpasserror.Visibility = ViewStates.Visible;
                return;
            }
            // The buttons stay disabled until a "RESET" error message or the success popup
            // follows.
            llPleaseWaitRegister.Visibility = ViewStates.Visible;
            btnforgotpasslogin.Enabled = false;
            btnbackotp.Enabled = false;
            _LoginViewModel.PasswordResetRequest.Execute(pass);
        }

        void ErrorMsgVisible(ShowErrorMessage obj)
        {
            if (obj == null) return;
            // Only errors tagged "RESET" belong to this screen; "FIRSTTIME" errors are handled by
            // the OTP send screen.
            if (obj.MessageFor == "RESET")
            {
                llPleaseWaitRegister.Visibility = ViewStates.Gone;
                txtresetpasserror.Text = obj.Msg;
                txtresetpasserror.Visibility = ViewStates.Visible;
                btnforgotpasslogin.Enabled = true;
                btnbackotp.Enabled = true;
            }
        }

        /// <summary>
        /// Builds the OK popup from popup_ok_payout and shows it full size. RemoveAllViews first
        /// keeps a single popup if the success event arrives more than once.
        /// </summary>
        void ShowPassChangeSucces(ShowPassResetSuccess obj)
        {
            mActivity.RunOnUiThread(() =>
            {
                RelativeLayout.LayoutParams _relativeLayoutPram = new RelativeLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                View tappableView = null;
                tappableView = (View)mActivity.LayoutInflater.Inflate(Resource.Layout.popup_ok_payout, null);
                tappableView.LayoutParameters = _relativeLayoutPram;
                TextView txtpopuptext = ((TextView)tappableView.FindViewById<TextView>(Resource.Id.txtpopuptext));
                txtpopuptext.Text = "Your password has been changed \r\n successfully.";
                Button btnpopup_ok = ((Button)tappableView.FindViewById<Button>(Resource.Id.btnpopup_ok));
                btnpopup_ok.Click += Btnpopup_ok_Click;
                this.FullPopUpContentHolder.RemoveAllViews();
                this.FullPopUpContentHolder.AddView(tappableView);
                this.FullPopUpContentHolder.Visibility = ViewStates.Visible;
            });
        }
        /// <summary>
        /// Dismisses the popup, removes saved credentials, prefills the user name and navigates
        /// back to login.
        /// </summary>
        void Btnpopup_ok_Click(object sender, EventArgs e)
        {
            if (FullPopUpContentHolder != null)
            {
                FullPopUpContentHolder.RemoveAllViews();
                FullPopUpContentHolder.Visibility = ViewStates.Gone;
                // Uses the LoginView's preferences and falls back to the default shared
                // preferences when they are null.
                var isoPrefs = ((LoginView)mActivity).prefs;
                if (isoPrefs != null)
                {
                    ISharedPreferencesEditor editor = isoPrefs.Edit();
                    // The three keys are removed only when a saved UserName exists. Commit writes
                    // them synchronously.
                    if (isoPrefs.Contains("UserName"))
                    {
                        editor.Remove("UserName");
                        editor.Remove("Password");
                        editor.Remove("RememberMe");
                        editor.Commit();
                    }
                }
                else
                {
                    isoPrefs = global::Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(mActivity);
                    ISharedPreferencesEditor editor = isoPrefs.Edit();
                    if (isoPrefs.Contains("UserName"))
                    {
                        editor.Remove("UserName");
                        editor.Remove("Password");
                        editor.Remove("RememberMe");
                        editor.Commit();
                    }
                }
                _LoginViewModel.IsRememberMe = false;
                _LoginViewModel.Pass = string.Empty;
                // Relies on OtpRequest having been filled by the OTP send screen earlier in this
                // flow.
                _LoginViewModel.UserName = _LoginViewModel.OtpRequest.OtpUserName;
                _LoginViewModel.GoToLogin.Execute();
            }
        }

        public override void OnAttach(Context context)
        {
            mActivity = (LoginView)context;
            base.OnAttach(context);
        }
        public override void OnDestroyView()
        {
            base.OnDestroyView();
            _LoginViewModel.SignUpError = string.Empty;
            _LoginViewModel.LoginError = string.Empty;
            // Pairs with the subscriptions made in OnCreateView, so a recreated view does not
            // receive events twice.
            messenger.Unsubscribe<ShowErrorMessage>(ShowErrorMsgToken);
            messenger.Unsubscribe<ShowPassResetSuccess>(ShowPassResetSuccessToken);
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
            // Clears SignUpError once more when the fragment itself is destroyed, not only its
            // view.
            _LoginViewModel.SignUpError = string.Empty;
        }
    }
}
