/*
 * Shows the player's banking profile as a form, locks every field that already holds a value, lets
 * the user verify email and mobile by one-time password, and submits the fields that are still
 * editable. OnAttach and OnResume store the host activity, and OnCreateView loads fonts and calls
 * BindProfile, which finds the views, fills them from the ProfileEntity given to the constructor
 * and wires every handler. The verify buttons store the request kind, user name and target in
 * shared fields. SendOTPRequest then asks the view model for a code, and ShowOtpPanel opens a
 * popup whose countdown timer and Resend, OK and Cancel handlers read those same fields. The
 * submit handler validates the form in a fixed order and stops at the first failure with an alert.
 * Otherwise it passes only the enabled fields to UpdateUserProfile, which hands them to the view
 * model.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.OS;
using Android.Text;
using Java.Lang;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Plugins.Messenger;
using MonoRummy.Global;
using MonoRummy.Messenger;
using MonoRummy.Messanger;
using MonoRummy.Model.Cashier;
using MonoRummy.ViewModels.Cashier;
using Velvolor.Android.Adapters;
using Android.Views.Animations;
using System.Text.RegularExpressions;
using MonoRummy;
using System.Timers;
using Java.Util.Regex;



namespace Velvolor.Android.Views.Fragments.LobbyFragments.Cashier
{
    /// <summary>
    /// MvvmCross fragment bound to BankingProfileViewModel. Every server call goes through that
    /// view model, and all loaders, alerts and full-screen popups go through the host activity cast
    /// to LobbyView, so the fragment expects to be hosted by that activity.
    /// </summary>
    public class BankingProfileFragmentView : MvxFragment<BankingProfileViewModel>
    {
        IMvxMessenger messenger;
        /// <summary>
        /// Profile shown in the form. BindProfile reads every initial value, verification status,
        /// state list and preferred-number flag from it, and the submit handler looks up state ids
        /// in its state_list.
        /// </summary>
        ProfileEntity currentProfileEntity;
        View vw;
        /// <summary>
        /// Host activity, set in OnAttach and refreshed in OnResume. It is used for fonts,
        /// inflation, dialogs, the soft keyboard and posting timer updates to the UI thread.
        /// </summary>
        Activity mActivity;
        TextView txtBankingProfileHeader,txtpanerror, lblFirstName, lblLastName, lblEmail, btnEmailVerify, txtEmailMsg, lblGender, lblBirthDay, lblMobileNo,
        btnMobileNoVerify, txtMobileNoMsg, lblAlternateMobileNo, lblPanNumber, lblGoodTime, lblGoodTimeMsg, lblAddress, lblCity, lblPinCode, lblState, lblCountry, btnSubmitProfile;
        EditText txtBillingFirstName, txtLastName, txtEmail, txtBirthDay, txtMobileNo, txtAlternateMobileNo, txtPanNumber, txtGoodTime1, txtGoodTime2, txtAddress, txtCity, txtPinCode, txtCountry;
        ImageView imgverifiedemail, imgverifiedmobile, imgverifiedpan;
        Spinner spGenderBillingProfile, spStateBillingProfile;
        List<string> genderList;
        ArrayAdapter stateAdapter, genderAdapter;
        CheckBox chbMobileNoPrefer, chbAlternateMobileNoPrefer;
        TextView txtMobileNoPrefer, txtAlternateMobileNoPrefer;
        LinearLayout trMobileNoPrefer, trAlternateMobileNoPrefer, trGoodTime, bankingotploader;
        RelativeLayout trEmail, trMobileNo, trPanCard, OtpPopupContentHolder;
        /// <summary>
        /// Tells UpdateBirthDay which time field receives the value from the shared
        /// TimePickerCallback. It is true after the first time field is tapped and false after the
        /// second.
        /// </summary>
        bool isGoodTime1Picker = false;
        /// <summary>
        /// Countdown for the OTP popup. It ticks every second and raises Elapsed on a thread-pool
        /// thread. Only InitiateVerifyOTPTimer creates it, and ClearVerifyOTPTimer unsubscribes it,
        /// disposes it and sets it to null.
        /// </summary>
        public Timer verifyOTPTimer;
        /// <summary>
        /// Server-clock moment at which the OTP expires: four minutes after the popup opens or
        /// after a resend succeeds.
        /// </summary>
        private DateTime verifyOTPTimeoutTime;
        /// <summary>
        /// Shared state of one OTP flow. otpVerifyRequest is "email" or "mobile", otpVerifyUserName
        /// is the logged-in user, and otpVerifyValue is the address or number, which ShowOtpPanel
        /// overwrites with its masked form. The verify click handlers set all three again before
        /// each request.
        /// </summary>
        string otpVerifyRequest, otpVerifyUserName, otpVerifyValue;
        TextView txtBankingErrorMsg, txtBankingTimerOtp, btnBankingOTPOk, btnBankingResend, btnBankingOTPCancel;
        EditText edtBankingOTPCode;
        /// <summary>
        /// Date the birthday picker opens on. txtBirthDay_Click sets it and HandleDateSet replaces
        /// it with the picked date.
        /// </summary>
        private DateTime currentDate;
        /// <summary>
        /// Hour and minute handed to the time picker and written back by TimePickerCallback. Both
        /// call-time fields share these values.
        /// </summary>
        int hour, minute;
        private Typeface typefaceAvanti, typefacePaddington, typefacePaddingtonBold, calibariRegular;

        /// <summary>
        /// Keeps the profile for OnCreateView, which binds it once the layout is inflated.
        /// </summary>
        public BankingProfileFragmentView(ProfileEntity profileEntity)
        {
            currentProfileEntity = profileEntity;
        }

        /// <summary>
        /// Leaves the profile null. BindProfile reads currentProfileEntity, so a profile has to be
        /// present before the view is created.
        /// </summary>
        public BankingProfileFragmentView()
        {
        }

        /// <summary>
        /// Typed alias over the MvvmCross ViewModel, used for the OTP calls and the profile update.
        /// </summary>
        private BankingProfileViewModel _BankingProfileViewModel
        {
            get { return ViewModel; }
            set { ViewModel = value; }
        }

        /// <summary>
        /// Inflates the bound layout and, when inflation returns a view, loads three fonts from
        /// assets and binds the profile. The fonts have to exist before BindProfile, which applies
        /// them to the fields. mActivity is already set here because OnAttach runs before
        /// OnCreateView in the fragment lifecycle.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // BindingInflate connects the layout to the view model's bindings. A null parent is
            // passed, and the fragment framework attaches the returned view.
            vw = this.BindingInflate(Resource.Layout.BankingProfile, null);
            if (vw != null)
            {
                this.typefaceAvanti = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
                this.typefacePaddington = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");
                // calibariRegular is the font handed to the spinner adapters when BindProfile
                // first fills the gender and state lists.
                this.calibariRegular = Typeface.CreateFromAsset(mActivity.Assets, "fonts/AvantiPro_0.ttf");
                BindProfile(currentProfileEntity);
                // AdjustResize lets the form shrink above the soft keyboard, and StateVisible asks
                // for the keyboard when the window gains focus.
                mActivity.Window.SetSoftInputMode(SoftInput.AdjustResize | SoftInput.StateVisible);
            }
            return vw;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Refreshes the stored activity each time the fragment resumes.
            mActivity = Activity;
        }

        /// <summary>
        /// Stores the activity as soon as the fragment attaches, which is before OnCreateView needs
        /// it for fonts and inflation.
        /// </summary>
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }

        public override void OnStart()
        {
            // Records that the cashier is on the banking profile section, but only when a cashier
            // model exists. The navigation header is updated in either case.
            if(GlobalApp.Current.CashierModel != null)
            {
                GlobalApp.Current.CashierModel.bankingCurrentSection = BankingState.BANKING_PROFILE;
            }
            (Activity as LobbyView).UpdateNavigationHeader("MY PROFILE", "", "");
            base.OnStart();
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
        }
        #region OTP Popup
        /// <summary>
        /// Opens the full-screen OTP popup. It clears any earlier LobbyView popup, inflates a fresh
        /// layout, masks the target shown to the user, wires the buttons and starts a new
        /// four-minute countdown. Resend starts disabled and becomes clickable only through the
        /// Stay button of the timeout notice.
        /// </summary>
        private void ShowOtpPanel()
        {
            var lParam = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            var returnView = mActivity.LayoutInflater.Inflate(Resource.Layout.layout_banking_verifyOTP, null);
            returnView.LayoutParameters = lParam;

            (mActivity as LobbyView).ClearPopup();
            (mActivity as LobbyView).FullPopUpHolder.AddView(returnView);
            (mActivity as LobbyView).FullPopUpHolder.Visibility = ViewStates.Visible;

            // Kept in a field so the OK handler can hide this inline loader after each
            // verification attempt.
            bankingotploader = returnView.FindViewById<LinearLayout>(Resource.Id.bankingotploader);

            // A value that parses as a long is treated as a mobile number, and anything else as an
            // email. The masked result replaces otpVerifyValue, which the verify handlers set
            // again before the next request.
            long mobileOrEmailValidator;
            if (long.TryParse(otpVerifyValue, out mobileOrEmailValidator))
                otpVerifyValue = MaskOutMobileNo(otpVerifyValue);
            else
                otpVerifyValue = MaskOutEmailId(otpVerifyValue);

            returnView.FindViewById<TextView>(Resource.Id.txtOtpVerifyMsg).Text = "An OTP has been sent to " + otpVerifyValue;
            returnView.FindViewById<TextView>(Resource.Id.txtOtpVerifyMsg).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

            // Holds the timeout notice on top of the OTP form. ShowOtpTimeOutPopUp fills it, and
            // the Resend, Stay and Leave handlers empty it.
            OtpPopupContentHolder = returnView.FindViewById<RelativeLayout>(Resource.Id.OtpPopupContentHolder);
            txtBankingErrorMsg = returnView.FindViewById<TextView>(Resource.Id.txtBankingErrorMsg);
            TextView label1 = returnView.FindViewById<TextView>(Resource.Id.label1);
            txtBankingTimerOtp = returnView.FindViewById<TextView>(Resource.Id.txtBankingTimerOtp);

            edtBankingOTPCode = returnView.FindViewById<EditText>(Resource.Id.edtOTPCode);

            txtBankingErrorMsg.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            label1.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            txtBankingTimerOtp.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            edtBankingOTPCode.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

            returnView.FindViewById<TextView>(Resource.Id.txtOtpHeader).SetTypeface(typefaceAvanti, TypefaceStyle.Bold);

            btnBankingOTPOk = returnView.FindViewById<TextView>(Resource.Id.btnOk);
            btnBankingResend = returnView.FindViewById<TextView>(Resource.Id.btnReSend);
            btnBankingResend.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            btnBankingOTPCancel = returnView.FindViewById<TextView>(Resource.Id.btnCancel);

            btnBankingOTPOk.SetTypeface(typefacePaddington, TypefaceStyle.Normal);
            btnBankingOTPCancel.SetTypeface(typefacePaddington, TypefaceStyle.Normal);

            // The buttons come from the layout inflated just above, so each popup has its own set
            // of handlers.
            btnBankingOTPOk.Click += btnOkVerifyOtp_Click;
            btnBankingResend.Click -= btnResendVerifyOtp_Click;
            btnBankingResend.Click += btnResendVerifyOtp_Click;
            btnBankingOTPCancel.Click += btnCancelVerifyOtp_Click;

            // InitiateVerifyOTPTimer also clears any running timer, so at most one countdown is
            // active.
            ClearVerifyOTPTimer();
            InitiateVerifyOTPTimer();

            // The message line starts empty in the neutral colour, and the error paths later
            // switch it to red.
            txtBankingErrorMsg.Visibility = ViewStates.Visible;
            txtBankingErrorMsg.Text = "";
            txtBankingErrorMsg.SetTextColor(Color.ParseColor("#333333"));

            // Resend is shown in the neutral colour and disabled until the countdown expires and
            // the user chooses Stay.
            btnBankingResend.SetText(Html.FromHtml("Click on <b><font color='#333333'>\"<u>Resend</u>\"</font></b>"), TextView.BufferType.Normal);
            btnBankingResend.Enabled = false;
        }

        /// <summary>
        /// Keeps only the last two characters, so "9876543210" becomes "********10". The value
        /// needs at least two characters for Substring.
        /// </summary>
        private string MaskOutMobileNo(string mobileno)
        {
            return "********" + mobileno.Substring(mobileno.Length - 2);
        }

        private string MaskOutEmailId(string emailid)
        {
            return Regex.Replace(emailid, @"(?<=[\w]{1})[\w-\._\+%]*(?=[\w]{1}@)", m => new string('*', m.Length));
        }
        /// <summary>
        /// Closes the popup without a server call. The timer is cleared first so that no later tick
        /// writes to the removed views.
        /// </summary>
        protected void btnCancelVerifyOtp_Click(object sender, EventArgs e)
        {
            HideVerifyOTPKeyboard();
            ClearVerifyOTPTimer();
            (mActivity as LobbyView).ClearPopup();
        }

        /// <summary>
        /// Asks the view model to send a new code for the stored user and request kind. OK and
        /// Cancel stay disabled while the call runs. On "Fail" with a message, the message is shown
        /// in red and no countdown is restarted. Otherwise the countdown restarts at four minutes
        /// and Resend is disabled again.
        /// </summary>
        private async void btnResendVerifyOtp_Click(object sender, EventArgs e)
        {
            HideVerifyOTPKeyboard();
            btnBankingOTPOk.Enabled = false;
            btnBankingOTPCancel.Enabled = false;
            (mActivity as LobbyView).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));

            UserRecoverAccountInfo responseModel = await _BankingProfileViewModel.ResendVerifyOTP(otpVerifyUserName, otpVerifyRequest);


            (mActivity as LobbyView).OnShowLoader(new LobbyLoaderMessage(this, false, ""));

            // A "Fail" status with an empty message is handled like success.
            if (responseModel.status == "Fail" && !string.IsNullOrEmpty(responseModel.message))
            {
                txtBankingErrorMsg.Text = responseModel.message;
                txtBankingErrorMsg.SetTextColor(Color.ParseColor("#be2222"));

                btnBankingOTPOk.Enabled = true;
                btnBankingOTPCancel.Enabled = true;
            }
            else
            {
                // The fresh deadline is taken from the server clock at this moment, giving the
                // user a full four minutes again.
                ClearVerifyOTPTimer();
                txtBankingErrorMsg.Text = "";
                txtBankingErrorMsg.SetTextColor(Color.ParseColor("#333333"));

                btnBankingOTPOk.Enabled = true;
                btnBankingOTPCancel.Enabled = true;

                InitiateVerifyOTPTimer();

                btnBankingResend.SetText(Html.FromHtml("Click on <b><font color='#333333'>\"<u>Resend</u>\"</font></b>"), TextView.BufferType.Normal);
                btnBankingResend.Enabled = false;
            }

            // Removes the timeout notice on either outcome so that the OTP form underneath can be
            // used again.
            if (OtpPopupContentHolder != null)
            {
                OtpPopupContentHolder.RemoveAllViews();
                OtpPopupContentHolder.Visibility = ViewStates.Gone;
            }
        }
        /// <summary>
        /// Submits the typed code. An empty field only shows a red prompt. Otherwise the view model
        /// verifies the code for the stored user and request kind. A null response asks the user to
        /// try later, and a "Fail" with a message shows that message. Success marks the email or
        /// mobile as verified on the form, closes the popup and shows a confirmation alert.
        /// </summary>
        protected async void btnOkVerifyOtp_Click(object sender, EventArgs e)
        {
            HideVerifyOTPKeyboard();

            if (string.IsNullOrEmpty(edtBankingOTPCode.Text))
            {
                txtBankingErrorMsg.Text = "Please enter OTP ";
                txtBankingErrorMsg.SetTextColor(Color.ParseColor("#be2222"));
            }
            else
            {
                (mActivity as LobbyView).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));

                btnBankingOTPOk.Enabled = false;
                btnBankingOTPCancel.Enabled = false;

                UserRecoverAccountInfo responseModel = await _BankingProfileViewModel.VerifyOTPForEmailMobile(otpVerifyUserName, otpVerifyRequest, edtBankingOTPCode.Text);


                (mActivity as LobbyView).OnShowLoader(new LobbyLoaderMessage(this, false, ""));

                if (responseModel == null)
                {
                    txtBankingErrorMsg.Text = "Please try after some time";
                    txtBankingErrorMsg.SetTextColor(Color.ParseColor("#be2222"));
                }
                else if (responseModel.status == "Fail" && !string.IsNullOrEmpty(responseModel.message))
                {
                    // The server text "Incorrect otp" is shown as "Incorrect OTP.", and other
                    // messages are shown unchanged.
                    if (responseModel.message == "Incorrect otp")
                        txtBankingErrorMsg.Text = "Incorrect OTP.";
                    else
                        txtBankingErrorMsg.Text = responseModel.message;
                    txtBankingErrorMsg.SetTextColor(Color.ParseColor("#be2222"));
                }
                else
                {
                    BankingAlertMessages bankingAlert = null;
                    // otpVerifyRequest decides which row is updated: "email" updates the email row
                    // and any other value updates the mobile row. The row gets the same look that
                    // BindProfile gives an already verified field.
                    if (otpVerifyRequest.Equals("email"))
                    {
                        bankingAlert = new BankingAlertMessages(this, "INFO", "Your email has been verified successfully.", "profileok");
                        btnEmailVerify.Visibility = ViewStates.Gone;
                        txtEmailMsg.Visibility = ViewStates.Gone;
                        imgverifiedemail.Visibility = ViewStates.Visible;
                        txtEmail.SetBackgroundResource(Resource.Drawable.boxidebcmw53_shape);
                        txtEmail.SetTextColor(Color.ParseColor("#40FFFFFF"));
                    }
                    else
                    {
                        bankingAlert = new BankingAlertMessages(this, "INFO", "Your mobile number has been verified successfully.", "profileok");
                        btnMobileNoVerify.Visibility = ViewStates.Gone;
                        txtMobileNoMsg.Visibility = ViewStates.Gone;
                        imgverifiedmobile.Visibility = ViewStates.Visible;
                        txtMobileNo.SetTextColor(Color.ParseColor("#40FFFFFF"));
                        txtMobileNo.SetBackgroundResource(Resource.Drawable.boxidebcmw53_shape);
                    }
                    (mActivity as LobbyView).ClearPopup();
                    (mActivity as LobbyView).OnBankingAlertMessage(bankingAlert);
                }

                (mActivity as LobbyView).OnShowLoader(new LobbyLoaderMessage(this, false, ""));
                // The buttons are re-enabled and the inline loader hidden after every attempt,
                // including a success that has already cleared the popup.
                btnBankingOTPOk.Enabled = true;
                btnBankingOTPCancel.Enabled = true;

                bankingotploader.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Unsubscribes, disposes and nulls the timer. It does nothing when no timer exists, so
        /// every exit path can call it.
        /// </summary>
        private void ClearVerifyOTPTimer()
        {
            if (verifyOTPTimer != null)
            {
                verifyOTPTimer.Elapsed -= VerifyOTPTimer_Elapsed;
                verifyOTPTimer.Dispose();
                verifyOTPTimer = null;
            }
        }
        /// <summary>
        /// The deadline uses GlobalApp.Current.ServerDateTime rather than the device clock, and
        /// every tick compares against the same source.
        /// </summary>
        protected void InitiateVerifyOTPTimer()
        {
            ClearVerifyOTPTimer();

            verifyOTPTimeoutTime = GlobalApp.Current.ServerDateTime.AddMinutes(4);
            verifyOTPTimer = new Timer(1000);
            verifyOTPTimer.Elapsed += VerifyOTPTimer_Elapsed;
            verifyOTPTimer.Enabled = true;
        }

        /// <summary>
        /// Runs every second off the UI thread, so every view change is posted through
        /// RunOnUiThread. While the server time is at or before the deadline, it shows the
        /// remaining time as mm:ss; with 2 minutes 5 seconds left the text is "02:05". After the
        /// deadline it blanks the message, shows "00:00", stops the timer and opens the timeout
        /// notice.
        /// </summary>
        protected void VerifyOTPTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (DateTime.Compare(GlobalApp.Current.ServerDateTime, verifyOTPTimeoutTime) <= 0)
            {
                // Only Minutes and Seconds are shown; the four-minute window keeps the remaining
                // time under an hour.
                TimeSpan ts = verifyOTPTimeoutTime - GlobalApp.Current.ServerDateTime;
                mActivity.RunOnUiThread(() =>
                {
                    txtBankingTimerOtp.Text = ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
                });
            }
            else
            {
                mActivity.RunOnUiThread(() =>
                {
                    txtBankingErrorMsg.Text = "";
                    txtBankingTimerOtp.Text = "00:00";
                    // The timer is stopped inside the same UI-thread block that raises the timeout
                    // notice.
                    ClearVerifyOTPTimer();
                    this.ShowOtpTimeOutPopUp();
                });
            }
        }

        /// <summary>
        /// Shows the expiry notice inside OtpPopupContentHolder, over the OTP form. Stay hides the
        /// notice and enables Resend with highlighted text. Leave stops the timer, closes the
        /// keyboard and empties LobbyView's full popup holder, which closes the OTP popup too. It
        /// relies on the OtpPopupContentHolder found by ShowOtpPanel.
        /// </summary>
        public async void ShowOtpTimeOutPopUp()
        {
            var lParam = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            View returnView = null;
            returnView = mActivity.LayoutInflater.Inflate(Resource.Layout.adtimeoutpopup, null);
            returnView.LayoutParameters = lParam;

            Button btnStay = returnView.FindViewById<Button>(Resource.Id.txtStay);
            TextView txttimeout = returnView.FindViewById<TextView>(Resource.Id.txttimeout);
            TextView txttimeoutCont = returnView.FindViewById<TextView>(Resource.Id.txttimeoutcont);

            txttimeout.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
            txttimeoutCont.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

            btnStay.Click += (object sender, EventArgs e) =>
            {
                OtpPopupContentHolder.RemoveAllViews();
                OtpPopupContentHolder.Visibility = ViewStates.Gone;
                // Resend switches to the highlight colour and becomes clickable. This is the only
                // place in the class that enables it.
                btnBankingResend.SetText(Html.FromHtml("Click on \"<b><font color='#F6C123'><u>Resend</u></font></b>\""), TextView.BufferType.Normal);
                btnBankingResend.Enabled = true;
            };

            returnView.FindViewById<Button>(Resource.Id.txtLeave).Click += (object sender, EventArgs e) =>
            {
                OtpPopupContentHolder.RemoveAllViews();
                OtpPopupContentHolder.Visibility = ViewStates.Gone;
                ClearVerifyOTPTimer();
                (mActivity as LobbyView).CloseKeyBoard();
                if ((mActivity as LobbyView).FullPopUpHolder != null)
                {
                    (mActivity as LobbyView).FullPopUpHolder.RemoveAllViews();
                    (mActivity as LobbyView).FullPopUpHolder.Visibility = ViewStates.Gone;
                }
            };

            // Replaces any earlier notice. Marking the holder clickable keeps taps from reaching
            // the OTP form underneath.
            OtpPopupContentHolder.RemoveAllViews();
            OtpPopupContentHolder.AddView(returnView);
            OtpPopupContentHolder.Clickable = true;
            OtpPopupContentHolder.Visibility = ViewStates.Visible;
        }
        /// <summary>
        /// Hides the keyboard only when the OTP field has focus, and reapplies full-screen mode in
        /// every case.
        /// </summary>
        private void HideVerifyOTPKeyboard()
        {
            if (edtBankingOTPCode != null && edtBankingOTPCode.IsFocused)
            {
                InputMethodManager immg = (InputMethodManager)this.mActivity.GetSystemService(Context.InputMethodService);
                immg.HideSoftInputFromWindow(edtBankingOTPCode.WindowToken, 0);
            }

            ImmersiveMode();
        }
        #endregion


        /// <summary>
        /// Binds the form. It finds every view, applies fonts, hides the optional rows, limits
        /// field lengths, sets the spinner adapters and rewires the handlers. It then copies the
        /// profile values in, locks each field that received a value and shows the verification
        /// marks. Handlers are removed before being added, so a second call does not attach them
        /// twice. The lock matters for submit, which sends an empty string for every disabled
        /// field.
        /// </summary>
        public void BindProfile(ProfileEntity profileEntity)
        {
            currentProfileEntity = profileEntity;

            txtpanerror = vw.FindViewById<TextView>(Resource.Id.txtpanerror) as TextView;
            lblFirstName = vw.FindViewById<TextView>(Resource.Id.lblFirstName) as TextView;
            txtBillingFirstName = vw.FindViewById<EditText>(Resource.Id.txtFirstName) as EditText;
            lblLastName = vw.FindViewById<TextView>(Resource.Id.lblLastName) as TextView;
            txtLastName = vw.FindViewById<EditText>(Resource.Id.txtLastName) as EditText;
            lblEmail = vw.FindViewById<TextView>(Resource.Id.lblEmail) as TextView;
            txtEmail = vw.FindViewById<EditText>(Resource.Id.txtEmail) as EditText;
            btnEmailVerify = vw.FindViewById<TextView>(Resource.Id.btnEmailVerify) as TextView;
            txtEmailMsg = vw.FindViewById<TextView>(Resource.Id.txtEmailMsg) as TextView;
            imgverifiedemail = vw.FindViewById<ImageView>(Resource.Id.imgverifiedemail) as ImageView;
            lblGender = vw.FindViewById<TextView>(Resource.Id.lblGender) as TextView;
            spGenderBillingProfile = vw.FindViewById<Spinner>(Resource.Id.spGender) as Spinner;
            lblBirthDay = vw.FindViewById<TextView>(Resource.Id.lblBirthday) as TextView;
            txtBirthDay = vw.FindViewById<EditText>(Resource.Id.txtBirthDay) as EditText;
            lblMobileNo = vw.FindViewById<TextView>(Resource.Id.lblMobileNo) as TextView;
            txtMobileNo = vw.FindViewById<EditText>(Resource.Id.txtMobileNo) as EditText;
            btnMobileNoVerify = vw.FindViewById<TextView>(Resource.Id.btnMobileNoVerify) as TextView;
            txtMobileNoMsg = vw.FindViewById<TextView>(Resource.Id.txtMobileNoMsg) as TextView;
            imgverifiedmobile = vw.FindViewById<ImageView>(Resource.Id.imgverifiedmobile) as ImageView;
            chbMobileNoPrefer = vw.FindViewById<CheckBox>(Resource.Id.chbMobileNoPrefer) as CheckBox;
            txtMobileNoPrefer = vw.FindViewById<TextView>(Resource.Id.txtMobileNoPrefer) as TextView;
            lblAlternateMobileNo = vw.FindViewById<TextView>(Resource.Id.lblAlternateMobileNo) as TextView;
            txtAlternateMobileNo = vw.FindViewById<EditText>(Resource.Id.txtAlternateMobileNo) as EditText;
            chbAlternateMobileNoPrefer = vw.FindViewById<CheckBox>(Resource.Id.chbAlternateMobileNoPrefer) as CheckBox;
            txtAlternateMobileNoPrefer = vw.FindViewById<TextView>(Resource.Id.txtAlternateMobileNoPrefer) as TextView;
            lblPanNumber = vw.FindViewById<TextView>(Resource.Id.lblPanNumber) as TextView;
            txtPanNumber = vw.FindViewById<EditText>(Resource.Id.txtPanNumber) as EditText;
            imgverifiedpan = vw.FindViewById<ImageView>(Resource.Id.imgverifiedpan) as ImageView;
            lblGoodTime = vw.FindViewById<TextView>(Resource.Id.lblGoodTime) as TextView;
            txtGoodTime1 = vw.FindViewById<EditText>(Resource.Id.txtGoodTime1) as EditText;
            txtGoodTime2 = vw.FindViewById<EditText>(Resource.Id.txtGoodTime2) as EditText;
            lblGoodTimeMsg = vw.FindViewById<TextView>(Resource.Id.lblGoodTimeMsg) as TextView;
            lblAddress = vw.FindViewById<TextView>(Resource.Id.lblAddress) as TextView;
            txtAddress = vw.FindViewById<EditText>(Resource.Id.txtAddress) as EditText;
            lblCity = vw.FindViewById<TextView>(Resource.Id.lblCity) as TextView;
            txtCity = vw.FindViewById<EditText>(Resource.Id.txtCity) as EditText;
            lblPinCode = vw.FindViewById<TextView>(Resource.Id.lblPinCode) as TextView;
            txtPinCode = vw.FindViewById<EditText>(Resource.Id.txtPinCode) as EditText;
            lblState = vw.FindViewById<TextView>(Resource.Id.lblState) as TextView;
            spStateBillingProfile = vw.FindViewById<Spinner>(Resource.Id.spState) as Spinner;
            lblCountry = vw.FindViewById<TextView>(Resource.Id.lblCountry) as TextView;
            txtCountry = vw.FindViewById<EditText>(Resource.Id.txtCountry) as EditText;
            btnSubmitProfile = vw.FindViewById<TextView>(Resource.Id.btnSubmitProfile) as TextView;

            trEmail = vw.FindViewById<RelativeLayout>(Resource.Id.trEmail) as RelativeLayout;
            trMobileNo = vw.FindViewById<RelativeLayout>(Resource.Id.trMobileNo) as RelativeLayout;
            trMobileNoPrefer = vw.FindViewById<LinearLayout>(Resource.Id.trMobileNoPrefer) as LinearLayout;
            trAlternateMobileNoPrefer = vw.FindViewById<LinearLayout>(Resource.Id.trAlternateMobileNoPrefer) as LinearLayout;
            trPanCard = vw.FindViewById<RelativeLayout>(Resource.Id.trPanCard) as RelativeLayout;
            trGoodTime = vw.FindViewById<LinearLayout>(Resource.Id.trGoodTime) as LinearLayout;

            txtBillingFirstName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            txtLastName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            txtEmail.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            txtBirthDay.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            txtMobileNo.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            txtAlternateMobileNo.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            txtPanNumber.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            txtGoodTime1.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            txtGoodTime2.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            txtAddress.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            txtCity.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            txtPinCode.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            txtCountry.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

            // Optional rows start hidden, and later steps show the ones the profile needs.
            trGoodTime.Visibility = ViewStates.Gone;
            trPanCard.Visibility = ViewStates.Gone;

            trMobileNoPrefer.Visibility = ViewStates.Gone;
            trAlternateMobileNoPrefer.Visibility = ViewStates.Gone;
            chbMobileNoPrefer.Visibility = ViewStates.Gone;
            txtMobileNoPrefer.Visibility = ViewStates.Gone;
            chbAlternateMobileNoPrefer.Visibility = ViewStates.Gone;
            txtAlternateMobileNoPrefer.Visibility = ViewStates.Gone;

            txtMobileNoPrefer.SetTextColor(Color.ParseColor("#FFFFFF"));
            txtAlternateMobileNoPrefer.SetTextColor(Color.ParseColor("#FFFFFF"));

            btnEmailVerify.Visibility = ViewStates.Gone;
            txtEmailMsg.Visibility = ViewStates.Gone;
            imgverifiedemail.Visibility = ViewStates.Gone;
            btnMobileNoVerify.Visibility = ViewStates.Gone;
            txtMobileNoMsg.Visibility = ViewStates.Gone;
            imgverifiedmobile.Visibility = ViewStates.Gone;

            // Length filters stop typing past 10 characters for the phone and PAN fields, 6 for
            // the pin code and 30 for the city. Submit still checks the exact lengths.
            txtMobileNo.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(10) });
            txtAlternateMobileNo.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(10) });
            txtPanNumber.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(10) });
            txtPinCode.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(6) });
            txtCity.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(30) });

            // Index 0 is a placeholder in both spinner lists, so position 0 means "nothing chosen"
            // in every check below.
            genderList = new List<string>() { "Select Gender", "Male", "Female" };

            spGenderBillingProfile.Adapter = new CustomSpinnerAdapter(mActivity, Resource.Layout.spinner_layout_profile, genderList, calibariRegular);
            spStateBillingProfile.Adapter = new CustomSpinnerAdapter(mActivity, Resource.Layout.spinner_layout_profile, GetStateList(), calibariRegular);

            // Both spinners share one handler, which only reapplies full-screen mode.
            spGenderBillingProfile.ItemSelected -= spGenderBillingProfile_ItemSelected;
            spStateBillingProfile.ItemSelected -= spGenderBillingProfile_ItemSelected;

            txtBirthDay.Click -= txtBirthDay_Click;
            txtGoodTime1.Click -= txtGoodTime1_Click;
            txtGoodTime2.Click -= txtGoodTime2_Click;
            chbMobileNoPrefer.CheckedChange -= chbMobileNoPrefer_CheckedChange;
            chbAlternateMobileNoPrefer.CheckedChange -= chbAlternateMobileNoPrefer_CheckedChange;

            btnSubmitProfile.Click -= btnSubmitProfile_Click;
            btnEmailVerify.Click -= btnBillingEmailVerify_Click;
            btnMobileNoVerify.Click -= btnBillingMobileNumberVerify_Click;

            spGenderBillingProfile.ItemSelected += spGenderBillingProfile_ItemSelected;
            spStateBillingProfile.ItemSelected += spGenderBillingProfile_ItemSelected;

            txtBirthDay.Click += txtBirthDay_Click;
            txtGoodTime1.Click += txtGoodTime1_Click;
            txtGoodTime2.Click += txtGoodTime2_Click;
            chbMobileNoPrefer.CheckedChange += chbMobileNoPrefer_CheckedChange;
            chbAlternateMobileNoPrefer.CheckedChange += chbAlternateMobileNoPrefer_CheckedChange;

            btnSubmitProfile.Click += btnSubmitProfile_Click;
            btnEmailVerify.Click += btnBillingEmailVerify_Click;
            btnMobileNoVerify.Click += btnBillingMobileNumberVerify_Click;

            //Basic Profile
            txtBillingFirstName.Text = string.IsNullOrEmpty(currentProfileEntity.firstname) ? string.Empty : currentProfileEntity.firstname;
            // Null or empty profile values become empty text, which leaves those fields editable
            // in the lock step.
            txtLastName.Text = string.IsNullOrEmpty(currentProfileEntity.lastname) ? string.Empty : currentProfileEntity.lastname;
            txtEmail.Text = string.IsNullOrEmpty(currentProfileEntity.email) ? string.Empty : currentProfileEntity.email;
            // Gender matching ignores case and surrounding spaces, so "male " selects "Male" at
            // position 1. Position 0 is never selected here, so a stored value equal to the
            // placeholder leaves the spinner unchanged.
            if (!string.IsNullOrEmpty(currentProfileEntity.gender) && genderList.Any(c => c.ToLower().Equals(currentProfileEntity.gender.Trim().ToLower())))
            {
                string gender = genderList.Where(c => c.ToLower().Equals(currentProfileEntity.gender.Trim().ToLower())).FirstOrDefault();
                if (!string.IsNullOrEmpty(gender))
                {
                    int genderPosition = genderList.LastIndexOf(gender);
                    if (genderPosition > 0)
                    {
                        spGenderBillingProfile.SetSelection(genderPosition, false);
                    }
                }
            }
            // "0000-00-00" counts as no birthday. A stored yyyy-MM-dd value is shown in the d MMM,
            // yyyy form, with no leading zero on the day and a short month name.
            if (!string.IsNullOrEmpty(currentProfileEntity.dob) && !currentProfileEntity.dob.Trim().Equals("0000-00-00"))
            {
                DateTime birthDay = GlobalApp.Current.ServerDateTime;
                DateTime.TryParseExact(currentProfileEntity.dob, "yyyy-MM-dd", CultureInfo.CreateSpecificCulture("en-US"), DateTimeStyles.None, out birthDay);
                txtBirthDay.Text = birthDay.ToString("d MMM, yyyy");
            }
            else
            {
                txtBirthDay.Text = string.Empty;
            }
            txtMobileNo.Text = string.IsNullOrEmpty(currentProfileEntity.mobile) ? string.Empty : currentProfileEntity.mobile;
            txtAlternateMobileNo.Text = string.IsNullOrEmpty(currentProfileEntity.alternate_number) ? string.Empty : currentProfileEntity.alternate_number;
            txtPanNumber.Text = string.IsNullOrEmpty(currentProfileEntity.pan_number) ? string.Empty : currentProfileEntity.pan_number;
            txtGoodTime1.Text = string.IsNullOrEmpty(currentProfileEntity.callfrom) ? string.Empty : currentProfileEntity.callfrom;
            txtGoodTime2.Text = string.IsNullOrEmpty(currentProfileEntity.callto) ? string.Empty : currentProfileEntity.callto;
            txtAddress.Text = string.IsNullOrEmpty(currentProfileEntity.address) ? string.Empty : currentProfileEntity.address;
            txtCity.Text = string.IsNullOrEmpty(currentProfileEntity.city) ? string.Empty : currentProfileEntity.city;
            // A pin code of "0" counts as empty.
            txtPinCode.Text = string.IsNullOrEmpty(currentProfileEntity.pincode) || currentProfileEntity.pincode.Trim().Equals("0") ? string.Empty : currentProfileEntity.pincode;
            // State matching works like gender matching. Each GetStateList call builds the list
            // anew with the placeholder first, so list position n is state_list entry n−1.
            if (!string.IsNullOrEmpty(currentProfileEntity.state) && GetStateList().Any(c => c.ToLower().Equals(currentProfileEntity.state.Trim().ToLower())))
            {
                string state = GetStateList().Where(c => c.ToLower().Equals(currentProfileEntity.state.Trim().ToLower())).FirstOrDefault();
                if (!string.IsNullOrEmpty(state))
                {
                    int stateId = GetStateList().LastIndexOf(state);
                    if (stateId > 0)
                    {
                        spStateBillingProfile.SetSelection(stateId, false);
                    }
                }
            }

            // Country defaults to "India" when empty, so the lock step below always locks the
            // country field.
            txtCountry.Text = string.IsNullOrEmpty(currentProfileEntity.country) ? "India" : currentProfileEntity.country;
            // A preferred_number of "1" or "2" shows only that number's row, checked and disabled.
            // An empty value shows both rows with editable checkboxes. Any other value leaves both
            // rows hidden.
            if (!string.IsNullOrEmpty(currentProfileEntity.preferred_number))
            {
                if (currentProfileEntity.preferred_number.Equals("1"))
                {
                    trMobileNoPrefer.Visibility = ViewStates.Visible;
                    chbMobileNoPrefer.Visibility = ViewStates.Visible;
                    // The handler attached above fires here and unchecks the alternate box.
                    chbMobileNoPrefer.Checked = true;
                    chbMobileNoPrefer.Enabled = false;
                    txtMobileNoPrefer.Visibility = ViewStates.Visible;
                }
                else if (currentProfileEntity.preferred_number.Equals("2"))
                {
                    trAlternateMobileNoPrefer.Visibility = ViewStates.Visible;
                    chbAlternateMobileNoPrefer.Visibility = ViewStates.Visible;
                    chbAlternateMobileNoPrefer.Checked = true;
                    chbAlternateMobileNoPrefer.Enabled = false;
                    txtAlternateMobileNoPrefer.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                trMobileNoPrefer.Visibility = ViewStates.Visible;
                trAlternateMobileNoPrefer.Visibility = ViewStates.Visible;
                chbMobileNoPrefer.Visibility = ViewStates.Visible;
                txtMobileNoPrefer.Visibility = ViewStates.Visible;
                chbAlternateMobileNoPrefer.Visibility = ViewStates.Visible;
                txtAlternateMobileNoPrefer.Visibility = ViewStates.Visible;
            }
            //checkbox and preffered number code End

            #region Min Char for disabled fields with transparent
            if (!string.IsNullOrEmpty(txtBillingFirstName.Text))
            {
                // Every non-empty field gets the same lock: the locked text colour, disabled, not
                // focusable, and the boxidebcmw53_shape background. Submit then sends nothing for
                // it.
                txtBillingFirstName.SetTextColor(Color.ParseColor("#40FFFFFF"));
                txtBillingFirstName.Enabled = false;
                txtBillingFirstName.Focusable = false;

                txtBillingFirstName.SetSingleLine(false);
                txtBillingFirstName.SetBackgroundResource(Resource.Drawable.boxidebcmw53_shape);
            }
            if (!string.IsNullOrEmpty(txtLastName.Text))
            {
                txtLastName.SetTextColor(Color.ParseColor("#40FFFFFF"));
                txtLastName.Enabled = false;
                txtLastName.Focusable = false;

                txtLastName.SetSingleLine(false);
                txtLastName.SetBackgroundResource(Resource.Drawable.boxidebcmw53_shape);
            }
            // A gender loaded from the profile locks the spinner. Its adapter is swapped for the
            // row layout with typefaceAvanti, so the selected position is saved first and set
            // again after the swap.
            if (spGenderBillingProfile.SelectedItemPosition != 0)
            {
                int genderPosition = spGenderBillingProfile.SelectedItemPosition;
                genderAdapter = new CustomSpinnerAdapter(mActivity, Resource.Layout.spinner_layout_row_profile, genderList, typefaceAvanti);
                spGenderBillingProfile.Adapter = genderAdapter;
                spGenderBillingProfile.Enabled = false;
                spGenderBillingProfile.Focusable = false;
                spGenderBillingProfile.SetSelection(genderPosition, false);
                spGenderBillingProfile.SetBackgroundResource(Resource.Drawable.boxidebcmw53_shape);
                genderAdapter.SetDropDownViewResource(Resource.Layout.spinner_layout_row_dropdown);
            }
            if (!string.IsNullOrEmpty(txtBirthDay.Text))
            {
                txtBirthDay.SetTextColor(Color.ParseColor("#40FFFFFF"));
                txtBirthDay.Enabled = false;
                txtBirthDay.Focusable = false;
                txtBirthDay.Clickable = false;
                txtBirthDay.SetBackgroundResource(Resource.Drawable.boxidebcmw53_shape);
            }
            // The mobile field is only disabled here. The colour and background change come only
            // with verification further down.
            if (!string.IsNullOrEmpty(txtMobileNo.Text))
            {
                txtMobileNo.Enabled = false;
                txtMobileNo.Focusable = false;
            }
            if (!string.IsNullOrEmpty(txtAlternateMobileNo.Text))
            {
                txtAlternateMobileNo.SetTextColor(Color.ParseColor("#40FFFFFF"));
                txtAlternateMobileNo.Enabled = false;
                txtAlternateMobileNo.Focusable = false;
                txtAlternateMobileNo.SetBackgroundResource(Resource.Drawable.boxidebcmw53_shape);
            }
            if (!string.IsNullOrEmpty(txtPanNumber.Text))
            {
                txtPanNumber.SetTextColor(Color.ParseColor("#40FFFFFF"));
                txtPanNumber.Enabled = false;
                txtPanNumber.Focusable = false;
                txtPanNumber.SetBackgroundResource(Resource.Drawable.boxidebcmw53_shape);
            }
            if (!string.IsNullOrEmpty(txtGoodTime1.Text))
            {
                txtGoodTime1.SetTextColor(Color.ParseColor("#40FFFFFF"));
                txtGoodTime1.Enabled = false;
                txtGoodTime1.Focusable = false;
                txtGoodTime1.Clickable = false;
                txtGoodTime1.SetBackgroundResource(Resource.Drawable.boxidebcmw53_shape);
            }
            if (!string.IsNullOrEmpty(txtGoodTime2.Text))
            {
                txtGoodTime2.SetTextColor(Color.ParseColor("#40FFFFFF"));
                txtGoodTime2.Enabled = false;
                txtGoodTime2.Focusable = false;
                txtGoodTime2.Clickable = false;
                txtGoodTime2.SetBackgroundResource(Resource.Drawable.boxidebcmw53_shape);
            }
            if (!string.IsNullOrEmpty(txtAddress.Text))
            {
                txtAddress.SetTextColor(Color.ParseColor("#40FFFFFF"));
                txtAddress.Enabled = false;
                txtAddress.Focusable = false;

                txtAddress.SetSingleLine(false);
                txtAddress.SetBackgroundResource(Resource.Drawable.boxidebcmw53_shape);
                // A locked address wraps over four lines and ends with an ellipsis when it is
                // longer.
                txtAddress.Ellipsize = TextUtils.TruncateAt.End;

                txtAddress.SetLines(4);
            }
            if (!string.IsNullOrEmpty(txtCity.Text))
            {
                txtCity.SetTextColor(Color.ParseColor("#40FFFFFF"));
                txtCity.Enabled = false;
                txtCity.Focusable = false;

                txtCity.SetSingleLine(false);
                txtCity.SetBackgroundResource(Resource.Drawable.boxidebcmw53_shape);
            }
            if (!string.IsNullOrEmpty(txtPinCode.Text))
            {
                txtPinCode.SetTextColor(Color.ParseColor("#40FFFFFF"));
                txtPinCode.Enabled = false;
                txtPinCode.Focusable = false;
                txtPinCode.SetBackgroundResource(Resource.Drawable.boxidebcmw53_shape);
            }
            // Same lock as for gender, with the state list rebuilt for the new adapter.
            if (spStateBillingProfile.SelectedItemPosition != 0)
            {
                int statePosition = spStateBillingProfile.SelectedItemPosition;
                stateAdapter = new CustomSpinnerAdapter(mActivity, Resource.Layout.spinner_layout_row_profile, GetStateList(), typefaceAvanti);
                spStateBillingProfile.Adapter = stateAdapter;
                spStateBillingProfile.Enabled = false;
                spStateBillingProfile.Focusable = false;
                spStateBillingProfile.SetSelection(statePosition, false);
                spStateBillingProfile.SetBackgroundResource(Resource.Drawable.boxidebcmw53_shape);
                stateAdapter.SetDropDownViewResource(Resource.Layout.spinner_layout_row_dropdown);
            }

            if (!string.IsNullOrEmpty(txtCountry.Text))
            {
                txtCountry.SetTextColor(Color.ParseColor("#40FFFFFF"));
                txtCountry.Enabled = false;
                txtCountry.Focusable = false;
                txtCountry.SetBackgroundResource(Resource.Drawable.boxidebcmw53_shape);
            }
            #endregion

            //Check if email verified
            txtEmail.Enabled = false;
            // Email is never editable on this form, whether or not it has a value, so submit
            // always sends an empty email. The colour set here is replaced below when the address
            // is verified.
            txtEmail.Focusable = false;
            txtEmail.SetTextColor(Color.ParseColor("#000000"));
            // An email_status of "active", in any letter case, counts as verified. Any other value
            // shows the verify button and its message.
            if (!string.IsNullOrEmpty(currentProfileEntity.email_status) && currentProfileEntity.email_status.ToLower().Equals("active"))
            {
                btnEmailVerify.Visibility = ViewStates.Gone;
                txtEmailMsg.Visibility = ViewStates.Gone;
                imgverifiedemail.Visibility = ViewStates.Visible;
                txtEmail.SetBackgroundResource(Resource.Drawable.boxidebcmw53_shape);
                txtEmail.SetTextColor(Color.ParseColor("#40FFFFFF"));
            }
            else
            {
                btnEmailVerify.Visibility = ViewStates.Visible;
                txtEmailMsg.Visibility = ViewStates.Visible;
                imgverifiedemail.Visibility = ViewStates.Gone;
            }
            // end

            //Check if mobileno verified
            if (string.IsNullOrEmpty(currentProfileEntity.mobile_verification) || currentProfileEntity.mobile_verification.Equals("0"))
            {
                // An empty or "0" mobile_verification means the number is unverified.
                btnMobileNoVerify.Visibility = ViewStates.Visible;
                txtMobileNoMsg.Visibility = ViewStates.Visible;
                imgverifiedmobile.Visibility = ViewStates.Gone;
            }
            else
            {
                btnMobileNoVerify.Visibility = ViewStates.Gone;
                txtMobileNoMsg.Visibility = ViewStates.Gone;
                imgverifiedmobile.Visibility = ViewStates.Visible;
                txtMobileNo.SetTextColor(Color.ParseColor("#40FFFFFF"));
                txtMobileNo.SetBackgroundResource(Resource.Drawable.boxidebcmw53_shape);
            }

            // Without a mobile number the whole row is hidden, which overrides the verification
            // state set just above.
            if (string.IsNullOrEmpty(txtMobileNo.Text))
            {
                trMobileNo.Visibility = ViewStates.Gone;
                btnMobileNoVerify.Visibility = ViewStates.Gone;
                txtMobileNoMsg.Visibility = ViewStates.Gone;
                imgverifiedmobile.Visibility = ViewStates.Gone;


            }
            //end

            //Check if pancard verified
            if (txtPanNumber.Enabled == false && !string.IsNullOrEmpty(currentProfileEntity.pan_verification))
            {
                // The PAN row is shown only when the PAN field was locked because it had a value
                // and pan_verification is set. A value of "0" shows the verified image, and any
                // other value shows the "Non-Verified" text.
                trPanCard.Visibility = ViewStates.Visible;
                imgverifiedpan.Visibility = ViewStates.Visible;
                if (currentProfileEntity.pan_verification.Equals("0"))
                {
                    imgverifiedpan.Visibility = ViewStates.Visible;
                    txtpanerror.Visibility = ViewStates.Gone;
                }
                else
                {
                    txtpanerror.Text = "Non-Verified";
                    txtpanerror.Visibility = ViewStates.Visible;
                    imgverifiedpan.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                trPanCard.Visibility = ViewStates.Gone;

            }
            //end

            if (!txtGoodTime1.Enabled && !txtGoodTime2.Enabled)
            {
                // The call-time row stays visible while either time field is still editable.
                trGoodTime.Visibility = ViewStates.Gone;
            }
            else
            {
                trGoodTime.Visibility = ViewStates.Visible;
            }

            SetFonts();
            // The gender spinner is enabled again after the lock step, so its selection stays
            // changeable and submit includes it.
            spGenderBillingProfile.Enabled = true;
        }
        /// <summary>
        /// Applies fonts to labels and fields only when both loaded typefaces exist. The submit
        /// button alone uses Paddington in bold.
        /// </summary>
        private void SetFonts()
        {
            if (typefaceAvanti != null && typefacePaddington != null)
            {
                lblFirstName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtBillingFirstName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblLastName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtLastName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblEmail.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtEmail.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                btnEmailVerify.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtEmailMsg.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblGender.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtBirthDay.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblBirthDay.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblMobileNo.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtMobileNo.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                btnMobileNoVerify.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtMobileNoMsg.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtMobileNoPrefer.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblAlternateMobileNo.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtAlternateMobileNo.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtAlternateMobileNoPrefer.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblPanNumber.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtPanNumber.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblGoodTime.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtGoodTime1.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtGoodTime2.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblGoodTimeMsg.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblAddress.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtAddress.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblCity.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtCity.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblPinCode.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtPinCode.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblState.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblCountry.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtCountry.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                btnSubmitProfile.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
            }
        }

        /// <summary>
        /// Builds a new list on every call: "Select State" at index 0, then the state names in
        /// state_list order. Without a profile or state list it returns only the placeholder.
        /// </summary>
        public List<string> GetStateList()
        {
            List<string> stateList = new List<string>();
            stateList.Add("Select State");

            if (currentProfileEntity != null && currentProfileEntity.state_list != null)
            {
                foreach (StateList obj in currentProfileEntity.state_list)
                {
                    stateList.Add(obj.state_name);
                }
            }

            return stateList;
        }

        void spGenderBillingProfile_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            ImmersiveMode();
        }

        /// <summary>
        /// ORs the layout-stable, hide-navigation, fullscreen and sticky-immersive flags into the
        /// flags the window already has. Existing bits are kept and nothing is cleared.
        /// </summary>
        public void ImmersiveMode()
        {
            View decor = mActivity.Window.DecorView;
            var uiOptions = (int)decor.SystemUiVisibility;

            uiOptions |= (int)SystemUiFlags.LayoutStable;
            uiOptions |= (int)SystemUiFlags.LayoutHideNavigation;
            uiOptions |= (int)SystemUiFlags.LayoutFullscreen;
            uiOptions |= (int)SystemUiFlags.HideNavigation;
            uiOptions |= (int)SystemUiFlags.Fullscreen;
            uiOptions |= (int)SystemUiFlags.ImmersiveSticky;

            decor.SystemUiVisibility = (StatusBarVisibility)uiOptions;
        }

        /// <summary>
        /// Opens a date picker capped at 18 years before the server date. It opens on that cap, or
        /// on the typed date when the text parses as dd-MM-yyyy, the format HandleDateSet writes.
        /// </summary>
        private void txtBirthDay_Click(object sender, System.EventArgs e)
        {
            DateTime minblackoutDateToday = GlobalApp.Current.ServerDateTime.AddYears(-18);
            currentDate = GlobalApp.Current.ServerDateTime.AddYears(-18);
            if (!string.IsNullOrEmpty(txtBirthDay.Text.Trim()))
            {
                DateTime.TryParseExact(txtBirthDay.Text.Trim(), "dd-MM-yyyy", CultureInfo.CreateSpecificCulture("en-US"), DateTimeStyles.None, out currentDate);
            }

            // Android date pickers count months from zero, hence Month − 1.
            DatePickerDialog dpd = new DatePickerDialog(this.mActivity, HandleDateSet, currentDate.Year, (currentDate.Month - 1), currentDate.Day);
            dpd.DatePicker.MaxDate = SetMaxDate(minblackoutDateToday);
            dpd.SetTitle("Set Birth Date");
            dpd.Show();
        }
        /// <summary>
        /// Stores the picked date and writes it as dd-MM-yyyy, the format that the click handler
        /// and the submit age check parse.
        /// </summary>
        void HandleDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            currentDate = e.Date;
            txtBirthDay.Text = currentDate.ToString("dd-MM-yyyy");
        }

        /// <summary>
        /// Converts a date to milliseconds since the Unix epoch for DatePicker.MaxDate, counting
        /// whole days only so the time of day is dropped. For example, a span of 365 days and 10
        /// hours gives 365 × 86,400,000 = 31,536,000,000.
        /// </summary>
        public long SetMaxDate(DateTime _dt_now)
        {
            DateTime dt_1970 = new DateTime(1970, 1, 1);
            TimeSpan span = _dt_now - dt_1970;
            return (long)(TimeSpan.FromDays(span.Days).TotalMilliseconds);
        }
        /// <summary>
        /// Opens a 24-hour time picker for the first call time, starting at the server time or at
        /// the hour and minute already in the field. Existing text is expected to contain ':' as
        /// written by UpdateBirthDay. The flag routes the result back to this field.
        /// </summary>
        private void txtGoodTime1_Click(object sender, EventArgs e)
        {
            hour = GlobalApp.Current.ServerDateTime.Hour;
            minute = GlobalApp.Current.ServerDateTime.Minute;
            isGoodTime1Picker = true;
            if (!string.IsNullOrEmpty(txtGoodTime1.Text.Trim()))
            {
                var timeToParse = txtGoodTime1.Text.Trim().Split(':');
                int.TryParse(timeToParse[0], out hour);
                int.TryParse(timeToParse[1], out minute);
            }
            TimePickerDialog timePickerDialog = new TimePickerDialog(mActivity, TimePickerCallback, hour, minute, true);
            timePickerDialog.SetTitle("Set Time");
            timePickerDialog.Show();
        }

        /// <summary>
        /// Shared by both time pickers. It writes the result back through UpdateBirthDay, which
        /// chooses the field by isGoodTime1Picker.
        /// </summary>
        private void TimePickerCallback(object sender, TimePickerDialog.TimeSetEventArgs e)
        {
            hour = e.HourOfDay;
            minute = e.Minute;
            UpdateBirthDay();
        }

        /// <summary>
        /// Formats the hour unpadded and the minute padded to two digits. For example, 9 and 5 give
        /// "9:05", and 14 and 30 give "14:30".
        /// </summary>
        private void UpdateBirthDay()
        {
            string strTime = string.Format("{0}:{1}", hour, minute.ToString().PadLeft(2, '0'));
            if (isGoodTime1Picker)
                this.txtGoodTime1.Text = strTime;
            else
                this.txtGoodTime2.Text = strTime;
        }

        /// <summary>
        /// Same as the first picker, but routes the result to the second time field.
        /// </summary>
        private void txtGoodTime2_Click(object sender, EventArgs e)
        {
            hour = GlobalApp.Current.ServerDateTime.Hour;
            minute = GlobalApp.Current.ServerDateTime.Minute;
            isGoodTime1Picker = false;
            if (!string.IsNullOrEmpty(txtGoodTime2.Text.Trim()))
            {
                var timeToParse = txtGoodTime2.Text.Trim().Split(':');
                int.TryParse(timeToParse[0], out hour);
                int.TryParse(timeToParse[1], out minute);
            }
            TimePickerDialog timePickerDialog = new TimePickerDialog(mActivity, TimePickerCallback, hour, minute, true);
            timePickerDialog.SetTitle("Set Time");
            timePickerDialog.Show();
        }

        /// <summary>
        /// Keeps the two preferred-number boxes opposite. Setting the other box fires its handler,
        /// which writes back the value this box already has, so no further change event follows and
        /// the pair settles.
        /// </summary>
        private void chbMobileNoPrefer_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            chbAlternateMobileNoPrefer.Checked = !chbMobileNoPrefer.Checked;
        }

        private void chbAlternateMobileNoPrefer_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            chbMobileNoPrefer.Checked = !chbAlternateMobileNoPrefer.Checked;
        }

        /// <summary>
        /// Mobile verification requires a verified email first, because the email verify button
        /// stays visible while the email is unverified.
        /// </summary>
        private void btnBillingMobileNumberVerify_Click(object sender, EventArgs e)
        {
            if (btnEmailVerify.Visibility == ViewStates.Visible)
            {
                string errMsg = "Please verify email address first .";
                (mActivity as LobbyView).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", errMsg, "ok"));
            }
            else
            {
                otpVerifyUserName = GlobalApp.Current.Username;
                otpVerifyRequest = "mobile";
                otpVerifyValue = txtMobileNo.Text.Trim();
                SendOTPRequest();
            }
        }

        /// <summary>
        /// Starts an email OTP for the logged-in user with the address in the field.
        /// </summary>
        private void btnBillingEmailVerify_Click(object sender, EventArgs e)
        {
            otpVerifyUserName = GlobalApp.Current.Username;
            otpVerifyRequest = "email";
            otpVerifyValue = txtEmail.Text.Trim();
            SendOTPRequest();
        }

        /// <summary>
        /// Requests an OTP for the stored user and request kind while a loader is shown. A null
        /// response, or a "Fail" with a message, ends in an alert. Any other response, including a
        /// "Fail" with no message, opens the OTP popup.
        /// </summary>
        private async void SendOTPRequest()
        {
            (mActivity as LobbyView).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));
            UserRecoverAccountInfo responseModel = await _BankingProfileViewModel.SendOTPRequest(otpVerifyUserName, otpVerifyRequest);
            (mActivity as LobbyView).OnShowLoader(new LobbyLoaderMessage(this, false, ""));
            if (responseModel == null)
            {
                (mActivity as LobbyView).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please try after some time", "ok"));
            }
            else if (responseModel.status == "Fail" && !string.IsNullOrEmpty(responseModel.message))
            {
                (mActivity as LobbyView).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", responseModel.message, "ok"));
            }
            else
            {
                ShowOtpPanel();
            }
        }

        /// <summary>
        /// Validates in this order: first name, last name, email, mobile, alternate mobile, mobile
        /// against alternate, pin code, PAN and birthday. It shows an alert and returns at the
        /// first failure. The name checks run only for editable fields, while the other checks run
        /// on the field text even when the field is locked. When all checks pass, it resolves the
        /// gender, state id and preferred number and sends each disabled field as an empty string.
        /// </summary>
        private void btnSubmitProfile_Click(object sender, EventArgs e)
        {
            CloseKeyboard();
            string errMsg = string.Empty;
            #region Validate Required Fields
            // Names allow only ASCII letters and spaces, up to 20 characters after trimming. For
            // example, "Anna Maria" passes and "Anna-Maria" fails.
            if (!string.IsNullOrEmpty(txtBillingFirstName.Text.Trim()) && txtBillingFirstName.Enabled)
            {
                Regex nameRegex = new Regex(@"^[a-zA-Z ]*$");
                int countOfSpecialChar = Regex.Matches(txtBillingFirstName.Text.Trim(), @"[~!@₹#$%^&*()_+{}:\x22<>?]").Count;
                if (!nameRegex.IsMatch(txtBillingFirstName.Text.Trim()) || txtBillingFirstName.Text.Trim().Length > 20)
                {
                    string errMssg = "The first name field may only contain characters and length should have maximum 20 characters.";
                    (mActivity as LobbyView).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", errMssg, "ok"));
                    return;
                }
                else if (countOfSpecialChar > 0)
                {
                    string errMssg = "No special characters allowed in first name!";
                    (mActivity as LobbyView).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", errMssg, "ok"));
                    return;
                }
            }
            if (!string.IsNullOrEmpty(txtLastName.Text.Trim()) && txtLastName.Enabled)
            {
                Regex nameRegex = new Regex(@"^[a-zA-Z ]*$");
                int countOfSpecialChar = Regex.Matches(txtLastName.Text.Trim(), @"[~!@₹#$%^&*()_+{}:\x22<>?]").Count;
                if (!nameRegex.IsMatch(txtLastName.Text.Trim()) || txtLastName.Text.Trim().Length > 20)
                {
                    string errMssg = "The last name field may only contain characters and length should have maximum 20 characters.";
                    (mActivity as LobbyView).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", errMssg, "ok"));
                    return;
                }
                else if (countOfSpecialChar > 0)
                {
                    string errMssg = "No special characters allowed in last name!";
                    (mActivity as LobbyView).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", errMssg, "ok"));
                    return;
                }
            }
            // The email check runs on the field whatever its state; emailValidator holds the
            // pattern.
            if (!string.IsNullOrEmpty(txtEmail.Text.Trim()) && !emailValidator(txtEmail.Text.Trim()))
            {
                errMsg = "Invalid email.";
                (mActivity as LobbyView).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", errMsg, "ok"));
                return;
            }
            // Any non-empty mobile number must be exactly 10 characters after trimming, so "98765"
            // fails.
            if (!string.IsNullOrEmpty(txtMobileNo.Text.Trim()))
                if (txtMobileNo.Text.Trim().Length < 10 || txtMobileNo.Text.Trim().Length > 10)
                {
                    errMsg = "Mobile number should have maximum 10 character.";
                    (mActivity as LobbyView).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", errMsg, "ok"));
                    return;
                }
            if (!string.IsNullOrEmpty(txtAlternateMobileNo.Text.Trim()))
                if (txtAlternateMobileNo.Text.Trim().Length < 10 || txtAlternateMobileNo.Text.Trim().Length > 10)
                {
                    errMsg = "Alternate mobile number should have maximum 10 character.";
                    (mActivity as LobbyView).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", errMsg, "ok"));
                    return;
                }

            // When at least one number is given, the two must differ. An empty alternate never
            // equals a filled mobile, so only two equal non-empty numbers fail here.
            if (!string.IsNullOrEmpty(txtMobileNo.Text.Trim()) || !string.IsNullOrEmpty(txtAlternateMobileNo.Text.Trim()))
                if (txtAlternateMobileNo.Text.Trim().Equals(txtMobileNo.Text.Trim()))
                {
                    errMsg = "Alternate mobile number and mobile number cannot be same.";
                    (mActivity as LobbyView).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", errMsg, "ok"));
                    return;
                }
            // A pin code, when given, must be exactly 6 characters.
            if (!string.IsNullOrEmpty(txtPinCode.Text.Trim()) && txtPinCode.Text.Trim().Length != 6)
            {
                errMsg = "Please enter 6 digits pincode number.";
                (mActivity as LobbyView).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", errMsg, "ok"));
                return;
            }
            // A PAN must be five letters, then four digits, then one letter, ten characters in
            // all; for example, "ABCDE1234F" passes. The pattern runs on the untrimmed text, and
            // the value is upper-cased only when it is sent.
            if (!string.IsNullOrEmpty(txtPanNumber.Text))
            {
                if (txtPanNumber.Text.Trim().Length > 10)
                {
                    errMsg = "Pan no should not be more than 10 digits.";
                    (mActivity as LobbyView).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", errMsg, "ok"));
                    return;
                }
                else
                {
                    Regex panRegex = new Regex(@"^([a-zA-Z]){5}([0-9]){4}([a-zA-Z]){1}?$");
                    if (!panRegex.IsMatch(txtPanNumber.Text))
                    {
                        errMsg = "Invalid Pan No.";
                        (mActivity as LobbyView).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", errMsg, "ok"));
                        return;
                    }
                }
            }

            // Only an editable birthday is checked. A birthday on the day 18 years before the
            // server date passes, and one on the day after fails.
            if (txtBirthDay.Enabled && !string.IsNullOrEmpty(txtBirthDay.Text))
            {
                DateTime currentedDate = GlobalApp.Current.ServerDateTime;
                DateTime minblackoutDateToday = GlobalApp.Current.ServerDateTime.AddYears(-18);
                DateTime.TryParseExact(txtBirthDay.Text.Trim(), "dd-MM-yyyy", CultureInfo.CreateSpecificCulture("en-US"), DateTimeStyles.None, out currentedDate);
                if (currentedDate > minblackoutDateToday)
                {
                    errMsg = "Your age should be equal or more than 18.";
                    (mActivity as LobbyView).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", errMsg, "ok"));
                    return;
                }
            }
            #endregion

            #region proceed with update
            // An empty string is sent for anything that is not chosen.
            string gender = string.Empty;
            string state = string.Empty;
            string state_id = string.Empty;
            string prefer = string.Empty;
            // Gender is sent in lower case, as "male" or "female".
            if (spGenderBillingProfile.SelectedItemPosition != 0)
                gender = genderList[spGenderBillingProfile.SelectedItemPosition].ToLower();
            // The chosen state is matched back to state_list by its lower-cased, trimmed name to
            // find its state_id. The id is sent, not the name.
            if (spStateBillingProfile.SelectedItemPosition != 0)
            {
                if (currentProfileEntity.state_list != null)
                {
                    state = GetStateList()[spStateBillingProfile.SelectedItemPosition].ToLower();
                    state_id = currentProfileEntity.state_list.Where(s => s.state_name.Trim().ToLower().Equals(state)).FirstOrDefault().state_id;
                }
            }
            // Only a preference set on a visible, editable, checked box is sent: "1" for mobile,
            // "2" for alternate. A preference loaded from the profile is disabled, so it sends an
            // empty string.
            if (chbMobileNoPrefer.Visibility == ViewStates.Visible && chbMobileNoPrefer.Checked && chbMobileNoPrefer.Enabled)
                prefer = "1";
            else if (chbAlternateMobileNoPrefer.Visibility == ViewStates.Visible && chbAlternateMobileNoPrefer.Checked && chbAlternateMobileNoPrefer.Enabled)
                prefer = "2";

            // Each field is sent only while it is enabled. Locked fields, including the
            // always-locked email, go as empty strings, so the update carries only values the user
            // could edit.
            UpdateUserProfile(
                txtBillingFirstName.Enabled ? txtBillingFirstName.Text.Trim() : string.Empty,
                txtLastName.Enabled ? txtLastName.Text.Trim() : string.Empty,
                txtEmail.Enabled ? txtEmail.Text.Trim() : string.Empty,
                spGenderBillingProfile.Enabled ? gender : string.Empty,
                txtBirthDay.Enabled ? txtBirthDay.Text.Trim() : string.Empty,
                txtMobileNo.Enabled ? txtMobileNo.Text.Trim() : string.Empty,
                txtAlternateMobileNo.Enabled ? txtAlternateMobileNo.Text.Trim() : string.Empty,
                txtPanNumber.Enabled ? txtPanNumber.Text.Trim().ToUpper() : string.Empty,
                txtGoodTime1.Enabled ? txtGoodTime1.Text.Trim() : string.Empty,
                txtGoodTime2.Enabled ? txtGoodTime2.Text.Trim() : string.Empty,
                txtAddress.Enabled ? txtAddress.Text.Trim() : string.Empty,
                txtCity.Enabled ? txtCity.Text.Trim() : string.Empty,
                spStateBillingProfile.Enabled ? state_id : string.Empty,
                txtPinCode.Enabled ? txtPinCode.Text.Trim() : string.Empty,
                txtCountry.Enabled ? txtCountry.Text.Trim() : string.Empty, prefer
            );
            #endregion
        }
        /// <summary>
        /// Copies the sixteen values into a UserDataEntity and hands it to the view model. It shows
        /// the loader but does not hide it, and the view model call is not awaited here.
        /// </summary>
        protected void UpdateUserProfile(string firstName, string lastName, string email, string gender, string birthdate, string mobileNo, string alternateMobileNo,
            string pan_number, string goodTime1, string goodTime2, string address, string city, string stateId, string pincode, string country, string prefer)
        {
            (mActivity as LobbyView).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));

            UserDataEntity regData = new UserDataEntity();
            regData.firstName = firstName;
            regData.lastName = lastName;
            regData.email = email;
            regData.gender = gender;
            regData.birthdate = birthdate;
            regData.mobileNo = mobileNo;
            regData.alternateMobileNo = alternateMobileNo;
            regData.pan_number = pan_number;
            regData.goodTime1 = goodTime1;
            regData.goodTime2 = goodTime2;
            regData.address = address;
            regData.city = city;
            regData.stateId = stateId;
            regData.pincode = pincode;
            regData.country = country;
            regData.prefer = prefer;
            _BankingProfileViewModel.UpdateUserProfile(regData);
        }

        /// <summary>
        /// Hides the keyboard for whichever text field has focus, then reapplies full-screen mode.
        /// With no focused field, only the full-screen step runs.
        /// </summary>
        private void CloseKeyboard()
        {
            if (txtBillingFirstName != null && txtBillingFirstName.IsFocused)
            {
                InputMethodManager imgm = (InputMethodManager)this.mActivity.GetSystemService(Context.InputMethodService);
                imgm.HideSoftInputFromWindow(txtBillingFirstName.WindowToken, 0);
            }
            if (txtLastName != null && txtLastName.IsFocused)
            {
                InputMethodManager imgm = (InputMethodManager)this.mActivity.GetSystemService(Context.InputMethodService);
                imgm.HideSoftInputFromWindow(txtLastName.WindowToken, 0);
            }
            if (txtEmail != null && txtEmail.IsFocused)
            {
                InputMethodManager imgm = (InputMethodManager)this.mActivity.GetSystemService(Context.InputMethodService);
                imgm.HideSoftInputFromWindow(txtEmail.WindowToken, 0);
            }
            if (txtMobileNo != null && txtMobileNo.IsFocused)
            {
                InputMethodManager imgm = (InputMethodManager)this.mActivity.GetSystemService(Context.InputMethodService);
                imgm.HideSoftInputFromWindow(txtMobileNo.WindowToken, 0);
            }
            if (txtAlternateMobileNo != null && txtAlternateMobileNo.IsFocused)
            {
                InputMethodManager imgm = (InputMethodManager)this.mActivity.GetSystemService(Context.InputMethodService);
                imgm.HideSoftInputFromWindow(txtAlternateMobileNo.WindowToken, 0);
            }
            if (txtPanNumber != null && txtPanNumber.IsFocused)
            {
                InputMethodManager imgm = (InputMethodManager)this.mActivity.GetSystemService(Context.InputMethodService);
                imgm.HideSoftInputFromWindow(txtPanNumber.WindowToken, 0);
            }
            if (txtAddress != null && txtAddress.IsFocused)
            {
                InputMethodManager imgm = (InputMethodManager)this.mActivity.GetSystemService(Context.InputMethodService);
                imgm.HideSoftInputFromWindow(txtAddress.WindowToken, 0);
            }
            if (txtCity != null && txtCity.IsFocused)
            {
                InputMethodManager imgm = (InputMethodManager)this.mActivity.GetSystemService(Context.InputMethodService);
                imgm.HideSoftInputFromWindow(txtCity.WindowToken, 0);
            }
            if (txtPinCode != null && txtPinCode.IsFocused)
            {
                InputMethodManager imgm = (InputMethodManager)this.mActivity.GetSystemService(Context.InputMethodService);
                imgm.HideSoftInputFromWindow(txtPinCode.WindowToken, 0);
            }
            if (txtCountry != null && txtCountry.IsFocused)
            {
                InputMethodManager imgm = (InputMethodManager)this.mActivity.GetSystemService(Context.InputMethodService);
                imgm.HideSoftInputFromWindow(txtCountry.WindowToken, 0);
            }

            ImmersiveMode();
        }

        private bool emailValidator(string mailAddress)
        {
            string match = "^([a-zA-Z0-9_\\-\\.]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([a-zA-Z0-9\\-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$";
            Pattern pattern = Pattern.Compile(match);
            Matcher matcher = pattern.Matcher(mailAddress);
            return matcher.Matches();
        }
    }
}
