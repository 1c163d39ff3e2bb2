/*
 * Shows a password-recovery step where the user picks whether a reset OTP goes to the recovered
 * account's email or mobile number, then asks the shared LoginViewModel to send it. OnAttach must
 * run before OnCreateView because the fonts are loaded from the attached activity's assets. The
 * change handlers keep the two check boxes mutually exclusive. The send click fills
 * LoginViewModel.OtpRequest, shows the wait overlay and disables both buttons. In this class the
 * buttons are enabled again only when a ShowErrorMessage tagged "FIRSTTIME" arrives on the
 * subscription opened in OnCreate and closed in OnDestroy.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platform;
using MonoRummy;
using MonoRummy.ViewModels;
using MvvmCross.Plugins.Messenger;
using MonoRummy.Messanger;
using Android.Graphics;

namespace Velvolor.Android.Views.Fragments.LoginFragments
{
    public class ForgotPassSendOtpView : MvxFragment
    {
        View view;
        Typeface calibariRegular, calibariBold;
        Activity mActivity;
        LinearLayout llPleaseWaitRegister;
        ProgressBar registerProgressbar;
        static NetworkEntity networkEntity;
        TextView lblusernameotp, txtotperror;
        CheckBox chkotpemail, chkotpmobile;
        Button btnotpsend, btnbackotp;
        /// <summary>
        /// Filled by Btnotpsend_Click just before being copied into the request, so they hold the
        /// most recent choice.
        /// </summary>
        string otpRequest, otpUserName, otpValue;
        public IMvxMessenger messenger;
        private MvxSubscriptionToken ShowErrorMsgToken;
        /// <summary>
        /// Explicit cast of the MvvmCross ViewModel; it throws InvalidCastException if a different
        /// view model type is attached.
        /// </summary>
        public LoginViewModel _LoginViewModel
        {
            get { return (LoginViewModel)this.ViewModel; }
            set { this.ViewModel = value; }
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            messenger = Mvx.Resolve<IMvxMessenger>();
            // Main-thread delivery lets ErrorMsgVisible touch views directly, and the strong
            // reference keeps the subscription alive until OnDestroy unsubscribes it.
            ShowErrorMsgToken = messenger.SubscribeOnMainThread<ShowErrorMessage>(ErrorMsgVisible, MvxReference.Strong);
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Binding inflate with a null root, so the layout's root parameters are not resolved
            // against a parent here.
            view = this.BindingInflate(Resource.Layout.forgotpass_send_otp, null);
            if (view != null)
            {
                lblusernameotp = view.FindViewById<TextView>(Resource.Id.lblusernameotp);
                txtotperror = view.FindViewById<TextView>(Resource.Id.txtotperror);
                chkotpemail = view.FindViewById<CheckBox>(Resource.Id.chkotpemail);
                chkotpmobile = view.FindViewById<CheckBox>(Resource.Id.chkotpmobile);
                btnotpsend = view.FindViewById<Button>(Resource.Id.btnotpsend);
                btnbackotp = view.FindViewById<Button>(Resource.Id.btnbackotp);
                //font
                calibariRegular = Typeface.CreateFromAsset(mActivity.Assets, "fonts/AvantiPro_0.ttf");
                //font
                calibariBold = Typeface.CreateFromAsset(mActivity.Assets, "fonts/PaddingtonSC_0.ttf");

                //OTP data
                if (_LoginViewModel.UserRecoverInfo != null)
                {
                    // Only the label is filled here; when UserRecoverInfo is null it keeps its
                    // layout text.
                    lblusernameotp.Text = "Username: " + _LoginViewModel.UserRecoverInfo.UserName;
                }
                // When UserRecoverInfo is null both boxes stay visible with their layout text, and
                // the send button shows an error instead of sending.
                if (_LoginViewModel.UserRecoverInfo != null)
                {
                    // A null or empty address hides that option entirely, which later changes
                    // which box is checked by default.
                    if (!string.IsNullOrEmpty(_LoginViewModel.UserRecoverInfo.Email))
                    {
                        chkotpemail.Text = "Send Password reset OTP on:\n" + _LoginViewModel.UserRecoverInfo.Email;
                    }
                    else
                    {
                        chkotpemail.Visibility = ViewStates.Gone;
                    }
                    if (!string.IsNullOrEmpty(_LoginViewModel.UserRecoverInfo.MobileNo))
                    {
                        chkotpmobile.Text = "Send Password reset OTP on:\n" + _LoginViewModel.UserRecoverInfo.MobileNo;
                    }
                    else
                    {
                        chkotpmobile.Visibility = ViewStates.Gone;
                    }
                }
                // Handlers are attached before the default selection below, so setting Checked
                // fires them. Example: both boxes visible, email set to true, its handler sets
                // mobile false, mobile's handler then sets email to true again, which is no
                // change, so no further event fires.
                chkotpemail.CheckedChange += chkotpemail_CheckedChange;
                chkotpmobile.CheckedChange += chkotpmobile_CheckedChange;
                // Email is preferred when shown; otherwise mobile is checked, even when mobile is
                // hidden too because both values were empty.
                if (chkotpemail.Visibility == ViewStates.Visible)
                {
                    chkotpemail.Checked = true;
                    chkotpemail.SetButtonDrawable(Resource.Drawable.checkbox_selected);
                }
                else
                {
                    chkotpmobile.Checked = true;
                    chkotpemail.SetButtonDrawable(Resource.Drawable.checkbox_selected);
                }

                //OTP Action
                btnotpsend.Click -= Btnotpsend_Click;
                // Removing before adding leaves exactly one handler on this button instance even
                // if this code runs again.
                btnotpsend.Click += Btnotpsend_Click;

                btnbackotp.Click -= Btnbackotp_Click;
                btnbackotp.Click += Btnbackotp_Click;
                llPleaseWaitRegister = view.FindViewById<LinearLayout>(Resource.Id.llPleaseWaitRegister);
                registerProgressbar = view.FindViewById<ProgressBar>(Resource.Id.registerProgressbar);
                lblusernameotp.SetTypeface(calibariRegular, TypefaceStyle.Bold);
                chkotpemail.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                chkotpmobile.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                btnotpsend.SetTypeface(calibariBold, TypefaceStyle.Bold);
                btnbackotp.SetTypeface(calibariBold, TypefaceStyle.Bold);
            }
            return view;
        }

        /// <summary>
        /// Mirrors the email state onto mobile only when mobile is shown, so with both visible one
        /// box is always checked. Example: unchecking email checks mobile. With email alone
        /// visible, unchecking it leaves nothing checked, which the send click rejects.
        /// </summary>
        private void chkotpemail_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (chkotpmobile.Visibility == ViewStates.Visible)
            {
                chkotpmobile.Checked = !chkotpemail.Checked;
            }
            // Images follow each box's checked state.
            chkotpmobile.SetButtonDrawable(chkotpmobile.Checked ? Resource.Drawable.checkbox_selected : Resource.Drawable.checkbox);
            chkotpemail.SetButtonDrawable(chkotpemail.Checked ? Resource.Drawable.checkbox_selected : Resource.Drawable.checkbox);
        }

        /// <summary>
        /// Same pairing from the mobile side. The chained events stop because a box raises
        /// CheckedChange only when its state actually changes.
        /// </summary>
        private void chkotpmobile_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (chkotpemail.Visibility == ViewStates.Visible)
            {
                chkotpemail.Checked = !chkotpmobile.Checked;
            }
            chkotpemail.SetButtonDrawable(chkotpemail.Checked ? Resource.Drawable.checkbox_selected : Resource.Drawable.checkbox);
            chkotpmobile.SetButtonDrawable(chkotpmobile.Checked ? Resource.Drawable.checkbox_selected : Resource.Drawable.checkbox);
        }

        void Btnbackotp_Click(object sender, EventArgs e)
        {
            _LoginViewModel.GoToLogin.Execute();
        }

        /// <summary>
        /// Reads the two boxes, builds a new OtpRequest and executes RequestForOtp. The fragment
        /// then waits with disabled buttons for a reply message.
        /// </summary>
        void Btnotpsend_Click(object sender, EventArgs e)
        {
            txtotperror.Visibility = ViewStates.Invisible;
            if (!chkotpemail.Checked && chkotpmobile.Visibility == ViewStates.Gone)
            {
                txtotperror.Text = "Please select any checkboxes .";
                txtotperror.Visibility = ViewStates.Visible;
            }
            else if (!chkotpmobile.Checked && chkotpemail.Visibility == ViewStates.Gone)
            {
                txtotperror.Text = "Please select any checkboxes .";
                txtotperror.Visibility = ViewStates.Visible;
            }
            // This check returns for every case where nothing is selected. Example: only email
            // shown and unchecked gives both false, so the message shows and nothing is sent.
            if (!chkotpemail.Checked && !chkotpmobile.Checked)
            {
                txtotperror.Text = "Please select any checkboxes .";
                txtotperror.Visibility = ViewStates.Visible;
                return;
            }
            // Without recovered account data there is no user name, email or number to send.
            if (_LoginViewModel.UserRecoverInfo == null)
            {
                txtotperror.Text = "Unable to send OTP. Please try again.";
                txtotperror.Visibility = ViewStates.Visible;
                return;
            }
            _LoginViewModel.OtpRequest = new OtpRequesEntity();
            llPleaseWaitRegister.Visibility = ViewStates.Visible;
            btnotpsend.Enabled = false;
            btnbackotp.Enabled = false;
            otpUserName = _LoginViewModel.UserRecoverInfo.UserName;
            // Email wins when checked; otherwise mobile is used, because the check above ensures
            // at least one box is checked.
            if (chkotpemail.Checked)
            {
                otpRequest = "email";
                otpValue = _LoginViewModel.UserRecoverInfo.Email;
            }
            else
            {
                otpRequest = "mobile";
                otpValue = _LoginViewModel.UserRecoverInfo.MobileNo;
            }
            _LoginViewModel.OtpRequest.OtpUserName = this.otpUserName;
            _LoginViewModel.OtpRequest.OtpRequestFor = this.otpRequest;
            _LoginViewModel.OtpRequest.OtpValue = this.otpValue;
            // Tag matching the "FIRSTTIME" filter in ErrorMsgVisible, so only replies to this
            // request re-enable the screen.
            _LoginViewModel.OtpRequest.RequestFor = "FIRSTTIME";
            _LoginViewModel.RequestForOtp.Execute(_LoginViewModel.OtpRequest);
        }

        void ErrorMsgVisible(ShowErrorMessage obj)
        {
            if (obj == null) return;
            // Messages with other tags, such as "RESET" from the reset screen, are ignored here.
            if (obj.MessageFor == "FIRSTTIME")
            {
                llPleaseWaitRegister.Visibility = ViewStates.Gone;
                txtotperror.Text = obj.Msg;
                txtotperror.Visibility = ViewStates.Visible;
                btnotpsend.Enabled = true;
                btnbackotp.Enabled = true;
            }
        }

        public override void OnAttach(Context context)
        {
            // Throws InvalidCastException unless the host activity is a LoginView.
            mActivity = (LoginView)context;
            base.OnAttach(context);
        }
        public override void OnDestroy()
        {
            // Pairs with the subscription made in OnCreate.
            messenger.Unsubscribe<ShowErrorMessage>(ShowErrorMsgToken);
            _LoginViewModel.SignUpError = string.Empty;
            base.OnDestroy();
        }
        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // Clears view-model error text each time the view is torn down, also on back-stack
            // transitions.
            _LoginViewModel.SignUpError = string.Empty;
            _LoginViewModel.LoginError = string.Empty;
        }
    }
}
