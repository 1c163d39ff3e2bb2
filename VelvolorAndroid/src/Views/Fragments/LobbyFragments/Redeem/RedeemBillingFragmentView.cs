/*
 * Runs a redeem step that collects a first name, last name and mobile number, prefilled from a
 * profile entity, and can verify the mobile number with a one-time password. OnCreateView inflates
 * and binds the layout. Continue validates the fields and passes the trimmed values to the hosting
 * LobbyView, which owns the loader, the alerts and the full-screen popup holder. Verification asks
 * the view model to send an OTP, then shows a popup with a four-minute countdown driven by a
 * System.Timers.Timer, where the user can submit, resend or cancel. The activity reference, the
 * timer and the popup's views are shared fields, so the popup must be built before its timer and
 * button handlers run.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MonoRummy;
using MonoRummy.Messanger;
using MonoRummy.Messenger;
using MonoRummy.Model.Cashier;
using MonoRummy.ViewModels;
using MonoRummy.ViewModels.Cashier;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platform;
using Android.Graphics;
using MonoRummy.Global;
using Android.Support.V4.App;
using Android.Support.V7.App;
using System.Threading;
using System.Text.RegularExpressions;
using MvvmCross.Binding.Droid.BindingContext;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.Redeem
{
    /// <summary>
    /// Fragment bound to RedeemBillingViewModel through MvvmCross. Its host must be a LobbyView,
    /// because many calls cast mActivity or Activity to that type.
    /// </summary>
    public class RedeemBillingFragmentView : MvxFragment<RedeemBillingViewModel>
    {
        View vw;
        Activity mActivity;
        /// <summary>
        /// Fonts are loaded in OnCreateView. SetFonts applies them to the form only when both the
        /// Avanti and Paddington faces are non-null.
        /// </summary>
        Typeface typefaceAvanti, typefacePaddington, typefacePaddingtonBold;

        View vwRedeem;

        EditText txtRedeemFirstName;
        EditText txtRedeemLastName;
        EditText txtRedeemMobileNumber;
        TextView txtReedemHeader;
        TextView txtRedeemBillingSubHeading;

        TextView erRedeemFirstName;
        TextView erRedeemLastName;
        TextView erRedeemMobileNumber;
        TextView btnRedeemBillingContinue;
        TextView txtverifymobile;
        ImageView imgmobileverifiedicon;

        // New Transaction
        Typeface calibariRegular, calibariBold;
        /// <summary>
        /// Source of the prefilled values. BindInfo reads its user_profile, and when user_profile
        /// is null all three fields start empty and editable.
        /// </summary>
        private RedeemProfileInfoEntity currentBillingEntity;

        // Verify OTP Code
        public System.Timers.Timer verifyOTPTimer = null;
        /// <summary>
        /// Deadline for the current OTP. It is set four minutes past GlobalApp's server time each
        /// time the timer starts, and every tick compares the same server time against it.
        /// </summary>
        DateTime verifyOTPTimeoutTime;
        /// <summary>
        /// Set by txtverifymobile_Click before any OTP call. The user name and request kind go to
        /// the view model, while otpVerifyValue holds the number and is later overwritten with its
        /// masked form for display.
        /// </summary>
        private string otpVerifyRequest, otpVerifyUserName, otpVerifyValue;

        /// <summary>
        /// Views of the OTP popup, assigned only in ShowVerifyOTPPanel, so they always point at the
        /// most recently inflated popup.
        /// </summary>
        TextView txtBankingErrorMsg, txtBankingTimerOtp, btnBankingOTPOk, btnBankingResend, btnBankingOTPCancel;
        EditText edtBankingOTPCode;
        /// <summary>
        /// Region inside the OTP popup that hosts the timeout notice. The resend handler checks it
        /// for null before clearing it.
        /// </summary>
        RelativeLayout OtpPopupContentHolder = null;

        /// <summary>
        /// Typed access to the MvvmCross ViewModel. The OTP handlers call SendOTPRequest and
        /// VerifyOTPForEmailAndMobile through it.
        /// </summary>
        public RedeemBillingViewModel vm
        {
            get { return (RedeemBillingViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }

        /// <summary>
        /// Keeps the profile entity whose user_profile BindInfo later uses to prefill and lock the
        /// fields.
        /// </summary>
        public RedeemBillingFragmentView(RedeemProfileInfoEntity billingEntity)
        {
            currentBillingEntity = billingEntity;
        }

        public RedeemBillingFragmentView()
        {
        }

        /// <summary>
        /// Inflates the layout through MvvmCross binding, loads the fonts and binds the views. It
        /// reads assets through mActivity, which OnAttach sets earlier in the Android fragment
        /// lifecycle.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // A null parent is passed, so the view is not attached here; the fragment returns it
            // for the framework to place.
            vwRedeem = this.BindingInflate(Resource.Layout.view_Transaction_redeem_billing, null);

            if (vwRedeem != null)
            {
                // Old Transaction
                typefaceAvanti = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
                // Both faces come from the application's asset folder. The form's fonts are
                // applied later in SetFonts, and the OTP popup uses them as well.
                typefacePaddington = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");

                // New Transaction
                calibariRegular = Typeface.CreateFromAsset(mActivity.Assets, "fonts/AvantiPro_0.ttf");
                // calibariRegular styles the OTP popup's Cancel button.
                calibariBold = Typeface.CreateFromAsset(mActivity.Assets, "fonts/PaddingtonSC_0.ttf");

                // BindInfo needs vwRedeem and the fonts loaded above, so it runs last.
                BindInfo();
            }
            return vwRedeem;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Refreshes mActivity from the fragment's current activity each time the fragment
            // resumes.
            mActivity = this.Activity;
        }

        public override void OnStart()
        {
            base.OnStart();


            // Records on the shared cashier model that the banking flow is at the redeem billing
            // step. This happens only when such a model exists.
            if (GlobalApp.Current.CashierModel != null)
            {
                GlobalApp.Current.CashierModel.bankingCurrentSection = BankingState.REDEEM_BILLING;
            }
            // Reapplies full-screen mode and sets the lobby header title. The cast means the host
            // must be a LobbyView.
            ImmersiveMode();
            ((LobbyView)this.Activity).UpdateNavigationHeader("PROFILE INFORMATION", String.Empty, String.Empty);

        }



        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            // First assignment of mActivity. OnCreateView reads the activity's assets through it.
            mActivity = activity;
        }

        /// <summary>
        /// Looks up the form views, wires Continue and Verify, applies fonts and prefills from
        /// currentBillingEntity.user_profile. Each prefilled non-empty field is dimmed and disabled
        /// so it cannot be edited, and the Verify link and verified icon are chosen from the
        /// profile.
        /// </summary>
        private void BindInfo()
        {
            txtRedeemBillingSubHeading = vwRedeem.FindViewById<TextView>(Resource.Id.txtRedeemBillingSubHeading);
            txtRedeemFirstName = vwRedeem.FindViewById<EditText>(Resource.Id.txtRedeemFirstName);
            txtRedeemLastName = vwRedeem.FindViewById<EditText>(Resource.Id.txtRedeemLastName);
            txtRedeemMobileNumber = vwRedeem.FindViewById<EditText>(Resource.Id.txtRedeemMobileNumber);

            erRedeemFirstName = vwRedeem.FindViewById<TextView>(Resource.Id.erRedeemFirstName);
            erRedeemLastName = vwRedeem.FindViewById<TextView>(Resource.Id.erRedeemLastName);
            erRedeemMobileNumber = vwRedeem.FindViewById<TextView>(Resource.Id.erRedeemMobileNumber);

            btnRedeemBillingContinue = vwRedeem.FindViewById<TextView>(Resource.Id.btnRedeemBillingContinue);
            txtverifymobile = vwRedeem.FindViewById<TextView>(Resource.Id.txtverifymobile);
            imgmobileverifiedicon = vwRedeem.FindViewById<ImageView>(Resource.Id.imgmobileverifiedicon);

            // Caps mobile input at 10 characters, so in Continue's length check only shorter
            // entries can fail.
            this.txtRedeemMobileNumber.SetFilters(new global::Android.Text.IInputFilter[] { new global::Android.Text.InputFilterLengthFilter(10) });


            // Invisible rather than Gone keeps the space for the error labels, so the layout does
            // not shift when an error appears.
            erRedeemFirstName.Visibility = ViewStates.Invisible;
            erRedeemLastName.Visibility = ViewStates.Invisible;
            erRedeemMobileNumber.Visibility = ViewStates.Invisible;

            // Only for the time being, to remove verify feature
            txtverifymobile.Visibility = ViewStates.Gone;

            // Handlers are added once per BindInfo call, which runs once for each inflated view.
            btnRedeemBillingContinue.Click += btnRedeemBillingContinue_Click;
            txtverifymobile.Click += txtverifymobile_Click;

            SetFonts();

            // Null or empty profile values become empty strings, so the emptiness tests below
            // decide which fields stay editable.
            if (currentBillingEntity.user_profile != null)
            {
                txtRedeemFirstName.Text = string.IsNullOrEmpty(currentBillingEntity.user_profile.firstname) ? string.Empty : currentBillingEntity.user_profile.firstname;
                txtRedeemLastName.Text = string.IsNullOrEmpty(currentBillingEntity.user_profile.lastname) ? string.Empty : currentBillingEntity.user_profile.lastname;
                txtRedeemMobileNumber.Text = string.IsNullOrEmpty(currentBillingEntity.user_profile.mobile) ? string.Empty : currentBillingEntity.user_profile.mobile;

                // For example, a stored first name fills the field, turns its text white at 0x40
                // alpha, removes focus and swaps in the disabled background. Continue then skips
                // the format checks for it, because Enabled is false.
                if (!string.IsNullOrEmpty(txtRedeemFirstName.Text))
                {
                    txtRedeemFirstName.SetTextColor(Color.ParseColor("#40FFFFFF"));
                    txtRedeemFirstName.Enabled = false;
                    txtRedeemFirstName.Focusable = false;
                    txtRedeemFirstName.SetSingleLine(false);
                    txtRedeemFirstName.SetBackgroundResource(Resource.Drawable.sharp_disabled);
                }
                if (!string.IsNullOrEmpty(txtRedeemLastName.Text))
                {
                    txtRedeemLastName.SetTextColor(Color.ParseColor("#40FFFFFF"));
                    txtRedeemLastName.Enabled = false;
                    txtRedeemLastName.Focusable = false;
                    txtRedeemLastName.SetSingleLine(false);
                    txtRedeemLastName.SetBackgroundResource(Resource.Drawable.sharp_disabled);
                }
                if (!string.IsNullOrEmpty(txtRedeemMobileNumber.Text))
                {
                    txtRedeemMobileNumber.SetTextColor(Color.ParseColor("#40FFFFFF"));
                    txtRedeemMobileNumber.Enabled = false;
                    txtRedeemMobileNumber.Focusable = false;
                    txtRedeemMobileNumber.SetSingleLine(false);
                    txtRedeemMobileNumber.SetBackgroundResource(Resource.Drawable.sharp_disabled);
                }

                // Verification state comes from mobile_verification. A null, empty or "0" value
                // shows the Verify link; any other value shows the verified icon. This overrides
                // the Gone set on the link a few lines earlier.
                if (string.IsNullOrEmpty(currentBillingEntity.user_profile.mobile_verification) || currentBillingEntity.user_profile.mobile_verification.Equals("0"))
                {
                    txtverifymobile.Visibility = ViewStates.Visible;
                    imgmobileverifiedicon.Visibility = ViewStates.Gone;
                }
                else
                {
                    txtverifymobile.Visibility = ViewStates.Gone;
                    imgmobileverifiedicon.Visibility = ViewStates.Visible;
                }
            }

            // With no mobile number there is nothing to verify, so both the link and the icon are
            // hidden, whatever the profile said.
            if (string.IsNullOrEmpty(this.txtRedeemMobileNumber.Text))
            {
                txtverifymobile.Visibility = ViewStates.Gone;
                imgmobileverifiedicon.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Validates the form and calls UpdateUserProfile with trimmed values only when every check
        /// passes. Each check writes its own field's error label, so a later failing check for the
        /// same field replaces an earlier message.
        /// </summary>
        private void btnRedeemBillingContinue_Click(object sender, EventArgs e)
        {
            CloseKeyboard();

            // Errors from an earlier press are hidden first, so only this press's failures are
            // shown.
            this.erRedeemFirstName.Visibility = ViewStates.Invisible;
            this.erRedeemLastName.Visibility = ViewStates.Invisible;
            this.erRedeemMobileNumber.Visibility = ViewStates.Invisible;

            bool isValid = true;

            //Spaces after the text is trimed and check the empty string
            if (string.IsNullOrEmpty(this.txtRedeemFirstName.Text.Trim()))
            {
                isValid = false;
                this.erRedeemFirstName.Text = "Please enter first name.";
                this.erRedeemFirstName.Visibility = ViewStates.Visible;
            }
            else
            {
                this.erRedeemFirstName.Text = "";
                this.erRedeemFirstName.Visibility = ViewStates.Invisible;
            }

            if (string.IsNullOrEmpty(this.txtRedeemLastName.Text.Trim()))
            {
                isValid = false;
                this.erRedeemLastName.Text = "Please enter last name.";
                this.erRedeemLastName.Visibility = ViewStates.Visible;
            }
            else
            {
                this.erRedeemLastName.Text = "";
                this.erRedeemLastName.Visibility = ViewStates.Invisible;
            }

            // A visible Verify link means the number is still unverified, so Continue stays
            // blocked until HideReedeemButtons, or profile data, hides the link.
            if (this.txtverifymobile.Visibility == ViewStates.Visible)
            {
                isValid = false;
                this.erRedeemMobileNumber.Text = "Please verify mobile number.";
                this.erRedeemMobileNumber.Visibility = ViewStates.Visible;
            }
            else
            {
                this.erRedeemMobileNumber.Text = "";
                this.erRedeemMobileNumber.Visibility = ViewStates.Invisible;
            }

            //Check the condition only the text box is not Enabled is false
            if (!string.IsNullOrEmpty(this.txtRedeemFirstName.Text.Trim()) && txtRedeemFirstName.Enabled == true)
            {
                //Only accepts(a-z,A-Z)
                Regex regularExpression = new Regex(@"^[a-zA-Z ]*$");
                int specialCharCount = Regex.Matches(this.txtRedeemFirstName.Text.Trim(), @"[~!@₹#$%^&*()_+{}:\""<>?]").Count;
                // Rejects anything other than ASCII letters and spaces, and any trimmed length
                // over 20. For example, "ab-cd" fails on the hyphen, and 21 letters fail on
                // length.
                if (!regularExpression.IsMatch(this.txtRedeemFirstName.Text.Trim()) || this.txtRedeemFirstName.Text.Trim().Length > 20)
                {
                    isValid = false;
                    this.erRedeemFirstName.Text = "The first name field may only contain characters and length should have maximum 20 characters.";
                    this.erRedeemFirstName.Visibility = ViewStates.Visible;
                }
                else if (specialCharCount > 0)
                {
                    isValid = false;
                    this.erRedeemFirstName.Text = "No special characters allowed in first name!";
                    this.erRedeemFirstName.Visibility = ViewStates.Visible;
                }
            }

            //Check the condition only the text box is not Enabled is false
            if (!string.IsNullOrEmpty(this.txtRedeemLastName.Text.Trim()) && txtRedeemLastName.Enabled == true)
            {
                //Only accepts(a-z,A-Z)
                Regex regularExpression = new Regex(@"^[a-zA-Z ]*$");
                int specialCharCount = Regex.Matches(this.txtRedeemLastName.Text.Trim(), @"[~!@₹#$%^&*()_+{}:\""<>?]").Count;
                // Same rules as the first name: only ASCII letters and spaces, and at most 20
                // characters after trimming.
                if (!regularExpression.IsMatch(this.txtRedeemLastName.Text.Trim()) || this.txtRedeemLastName.Text.Trim().Length > 20)
                {
                    isValid = false;
                    this.erRedeemLastName.Text = "The last name field may only contain characters and length should have maximum 20 characters.";
                    this.erRedeemLastName.Visibility = ViewStates.Visible;
                }
                else if (specialCharCount > 0)
                {
                    isValid = false;
                    this.erRedeemLastName.Text = "No special characters allowed in last name!";
                    this.erRedeemLastName.Visibility = ViewStates.Visible;
                }
            }

            //Check the Condition only the text box is enabled ==true
            if (this.txtRedeemMobileNumber.Enabled == true)
            {
                // Mobile checks apply only while the field is editable, which is the case when the
                // profile had no stored number.
                if (string.IsNullOrEmpty(this.txtRedeemMobileNumber.Text.Trim()))
                {
                    isValid = false;
                    this.erRedeemMobileNumber.Text = "Please enter mobile number.";
                    this.erRedeemMobileNumber.Visibility = ViewStates.Visible;
                }

                if (!string.IsNullOrEmpty(this.txtRedeemMobileNumber.Text.Trim()))
                {
                    // Requires exactly 10 characters after trimming, so a 9-character entry is
                    // rejected. The characters are not checked for being digits here.
                    if (this.txtRedeemMobileNumber.Text.Trim().Length < 10 || this.txtRedeemMobileNumber.Text.Trim().Length > 10)
                    {
                        isValid = false;
                        this.erRedeemMobileNumber.Text = "Mobile number should have maximum 10 character.";
                        this.erRedeemMobileNumber.Visibility = ViewStates.Visible;
                    }
                }
            }

            if (!isValid)
            {
                return;
            }
            else
            {
                //Spaces were trimmed.
                UpdateUserProfile(this.txtRedeemFirstName.Text.Trim(), this.txtRedeemLastName.Text.Trim(), this.txtRedeemMobileNumber.Text.Trim());
            }
        }

        /// <summary>
        /// Shows the lobby loader and passes the values to LobbyView.UpdateRedeemUserProfile in a
        /// new UserDataEntity. This method does not hide the loader itself.
        /// </summary>
        protected void UpdateUserProfile(string firstName, string lastName, string mobileNo)
        {
            ((LobbyView)this.mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));

            UserDataEntity profileData = new UserDataEntity();
            profileData.firstName = firstName;
            profileData.lastName = lastName;
            profileData.mobileNo = mobileNo;

            ((LobbyView)this.mActivity).UpdateRedeemUserProfile(profileData);
        }

        /// <summary>
        /// Starts mobile verification. It stores the user name, the request kind "mobile" and the
        /// trimmed number in the shared fields that SendOTPRequest, the popup and the OTP handlers
        /// read.
        /// </summary>
        private void txtverifymobile_Click(object sender, EventArgs e)
        {
            otpVerifyUserName = GlobalApp.Current.Username;
            otpVerifyRequest = "mobile";
            otpVerifyValue = this.txtRedeemMobileNumber.Text.Trim();
            SendOTPRequest();
        }

        /// <summary>
        /// Asks the view model to send an OTP. The popup opens unless the reply is null or a "Fail"
        /// with a message; a "Fail" with an empty message still opens it. The loader is hidden
        /// after each of the three outcomes.
        /// </summary>
        private async void SendOTPRequest()
        {
            ((LobbyView)this.mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));
            // Only the user name and request kind are sent; the number itself is not passed in
            // this call.
            var response = await this.vm.SendOTPRequest(otpVerifyUserName, otpVerifyRequest);
            if (response == null)
            {
                ((LobbyView)this.mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please try after some time", "ok"));
            }
            else if (response.status == "Fail" && !string.IsNullOrEmpty(response.message))
            {
                ((LobbyView)this.mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", response.message, "ok"));
            }
            else
            {
                ShowVerifyOTPPanel();
            }
            ((LobbyView)this.mActivity).OnShowLoader(new LobbyLoaderMessage(this, false, ""));
        }

        /// <summary>
        /// Builds the OTP popup in the lobby's full-screen holder after clearing the holder. It
        /// masks the target for display, wires OK, Resend and Cancel, and starts a fresh countdown.
        /// Resend stays disabled until OK on the timeout notice enables it.
        /// </summary>
        private void ShowVerifyOTPPanel()
        {
            LinearLayout.LayoutParams popUpContainer = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            // A new popup view is inflated on each call, so its buttons start with no handlers
            // attached.
            View verifyOTPPopUpView = mActivity.LayoutInflater.Inflate(Resource.Layout.view_Transaction_BuildingProc_OTPPopUp, null);
            verifyOTPPopUpView.LayoutParameters = popUpContainer;

            ((LobbyView)this.mActivity).ClearPopup();
            ((LobbyView)this.mActivity).FullPopUpHolder.AddView(verifyOTPPopUpView);
            ((LobbyView)this.mActivity).FullPopUpHolder.Visibility = ViewStates.Visible;

            long bmobileNo;
            // A value that parses as a long is masked as a phone number, showing only its last two
            // characters; anything else is masked as an email address.
            if (long.TryParse(this.otpVerifyValue, out bmobileNo))
            {
                // This overwrites otpVerifyValue, so once the popup opens the field holds the
                // masked text rather than the number.
                otpVerifyValue = MaskOutMobileNo(otpVerifyValue);
            }
            else
            {
                otpVerifyValue = MaskOutEmailId(otpVerifyValue);
            }
            verifyOTPPopUpView.FindViewById<TextView>(Resource.Id.txtBBankingMessage).Text = "An OTP has been sent to " + otpVerifyValue;

            verifyOTPPopUpView.FindViewById<TextView>(Resource.Id.txtBBankingMessage).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

            // The timeout notice is later placed in this holder, and its buttons and the resend
            // handler clear it.
            OtpPopupContentHolder = verifyOTPPopUpView.FindViewById<RelativeLayout>(Resource.Id.OtpPopupContentHolder);

            txtBankingErrorMsg = verifyOTPPopUpView.FindViewById<TextView>(Resource.Id.txtBankingErrorMsg);
            TextView txetBankingEnterOtp = verifyOTPPopUpView.FindViewById<TextView>(Resource.Id.txetBankingEnterOtp);

            txtBankingTimerOtp = verifyOTPPopUpView.FindViewById<TextView>(Resource.Id.txtBankingTimerOtp);

            edtBankingOTPCode = verifyOTPPopUpView.FindViewById<EditText>(Resource.Id.edtBankingOTPCode);
            txetBankingEnterOtp.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            txtBankingErrorMsg.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            txtBankingTimerOtp.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            this.edtBankingOTPCode.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            btnBankingOTPOk = verifyOTPPopUpView.FindViewById<TextView>(Resource.Id.btnBankingOTPOk);
            btnBankingResend = verifyOTPPopUpView.FindViewById<TextView>(Resource.Id.btnBankingResend);
            btnBankingOTPCancel = verifyOTPPopUpView.FindViewById<TextView>(Resource.Id.btnBankingOTPCancel);

            verifyOTPPopUpView.FindViewById<TextView>(Resource.Id.txtBankingHeading).SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
            btnBankingResend.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            btnBankingOTPOk.SetTypeface(typefacePaddington, TypefaceStyle.Normal);

            btnBankingOTPOk.Click += btnOkVerifyOtp_Click;
            btnBankingResend.Click -= btnResendVerifyOtp_Click;
            btnBankingResend.Click += btnResendVerifyOtp_Click;
            btnBankingOTPCancel.Click += btnCancelVerifyOtp_Click;
            btnBankingOTPCancel.SetTypeface(calibariRegular, TypefaceStyle.Normal);

            // Any timer left from an earlier popup is stopped before the new four-minute countdown
            // starts, so only one timer ticks.
            ClearVerifyOTPTimer();
            InitiateVerifyOTPTimer();

            // The error label starts visible but empty, in the neutral grey, ready for OK's
            // messages.
            this.txtBankingErrorMsg.Visibility = ViewStates.Visible;
            this.txtBankingErrorMsg.Text = "";
            this.txtBankingErrorMsg.SetTextColor(global::Android.Graphics.Color.ParseColor("#333333"));
            // Resend is disabled and drawn in grey for the whole countdown.
            this.btnBankingResend.Enabled = false;
            btnBankingResend.SetText(global::Android.Text.Html.FromHtml("Click on <b><font color='#333333'>\"<u>Resend</u>\"</font></b>"), TextView.BufferType.Spannable);
        }

        /// <summary>
        /// Returns eight asterisks followed by the last two characters. For example, "9876543210"
        /// gives "********10". The mask width stays eight whatever the input length.
        /// </summary>
        private string MaskOutMobileNo(string mobileno)
        {
            string maskpart = "".PadLeft(8, '*');

            return maskpart + mobileno.Substring(mobileno.Length - 2);
        }

        private string MaskOutEmailId(string emailid)
        {
            return Regex.Replace(emailid, @"(?<=[\w]{1})[\w-\._\+%]*(?=[\w]{1}@)", m => new string('*', m.Length));
        }

        // TIMERS **********************************************************************************
        protected void ClearVerifyOTPTimer()
        {
            // Unsubscribes, disposes and nulls the timer so that no later tick runs the handler.
            // When there is no timer, the call does nothing.
            if (this.verifyOTPTimer != null)
            {
                this.verifyOTPTimer.Elapsed -= VerifyOTPTimer_Elapsed;
                this.verifyOTPTimer.Dispose();
                this.verifyOTPTimer = null;
            }
        }

        protected void InitiateVerifyOTPTimer()
        {
            // The deadline uses GlobalApp's server clock, the same clock the tick handler reads,
            // so the remaining time is measured consistently.
            verifyOTPTimeoutTime = GlobalApp.Current.ServerDateTime.AddMinutes(4);

            // Each call creates a new timer and overwrites the field, which is why every caller
            // runs ClearVerifyOTPTimer first.
            this.verifyOTPTimer = new System.Timers.Timer();
            // Ticks every second, and setting Enabled to true starts it. Elapsed runs on a
            // thread-pool thread, so the handler posts UI work through RunOnUiThread.
            this.verifyOTPTimer.Interval = 1000; // 1 seconds
            this.verifyOTPTimer.Elapsed += VerifyOTPTimer_Elapsed;
            this.verifyOTPTimer.Enabled = true;
        }

        /// <summary>
        /// While server time is at or before the deadline, the handler shows the remaining time as
        /// mm:ss; for example, 3 minutes 5 seconds left shows "03:05". Once past the deadline it
        /// shows "00:00", stops the timer and opens the timeout notice.
        /// </summary>
        protected void VerifyOTPTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Update the Time label
            if (DateTime.Compare(GlobalApp.Current.ServerDateTime, verifyOTPTimeoutTime) <= 0)
            {
                // Inside Timer Window
                TimeSpan ts = verifyOTPTimeoutTime - GlobalApp.Current.ServerDateTime;
                mActivity.RunOnUiThread(() =>
                {
                    // Only Minutes and Seconds are printed, which is enough because the window
                    // never exceeds four minutes.
                    this.txtBankingTimerOtp.Text = ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
                }
                );
            }
            else
            {
                mActivity.RunOnUiThread(() =>
                {
                    this.txtBankingErrorMsg.Text = "";
                    this.txtBankingTimerOtp.Text = "00:00";
                    // The timer is cleared before the notice opens, so later ticks cannot open a
                    // second notice.
                    ClearVerifyOTPTimer();
                    ShowOtpTimeOutPopUp();
                }
                );
            }
        }

        /// <summary>
        /// Shows an expired-OTP notice inside OtpPopupContentHolder. OK closes the notice and
        /// enables Resend with highlighted text. Cancel closes the notice and the whole OTP popup
        /// through ClearSubPopup.
        /// </summary>
        private void ShowOtpTimeOutPopUp()
        {
            // Add your popup view to the Content holder
            RelativeLayout.LayoutParams popUpContainer = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            View popUpView = null;

            // The notice is inflated fresh on each timeout, so its two buttons get exactly one
            // handler each.
            popUpView = mActivity.LayoutInflater.Inflate(Resource.Layout.view_Transaction_BuildingProc_ConnectPopUp, null);
            popUpView.LayoutParameters = popUpContainer;

            Button btnPopUp0K = popUpView.FindViewById<Button>(Resource.Id.btnSessionExpired);

            popUpView.FindViewById<TextView>(Resource.Id.txtSessionExpiredHeader).SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
            popUpView.FindViewById<TextView>(Resource.Id.txtSessionExpiredMessage).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

            btnPopUp0K.Click += new EventHandler(delegate (System.Object o, EventArgs a)
            {
                this.OtpPopupContentHolder.RemoveAllViews();
                this.OtpPopupContentHolder.Visibility = ViewStates.Gone;
                // Enabling Resend here is the only place the countdown's lock on it is lifted.
                this.btnBankingResend.Enabled = true;
                btnBankingResend.SetText(global::Android.Text.Html.FromHtml("Click on \"<b><font color='#F6C123'><u>Resend</u></font></b>\""), TextView.BufferType.Spannable);
            }
            );

            Button btnPopUpCancel = popUpView.FindViewById<Button>(Resource.Id.btnSessionExpiredCancel);
            // Cancel also stops any timer and clears the lobby popup, ending the verification
            // attempt.
            btnPopUpCancel.Click += new EventHandler(delegate (System.Object o, EventArgs a)
            {
                this.OtpPopupContentHolder.RemoveAllViews();
                this.OtpPopupContentHolder.Visibility = ViewStates.Gone;
                ClearSubPopup();
            }
            );

            // Earlier content is removed so only one notice shows. Clickable makes the holder
            // handle taps itself instead of passing them to the OTP form underneath.
            this.OtpPopupContentHolder.RemoveAllViews();
            this.OtpPopupContentHolder.AddView(popUpView);
            this.OtpPopupContentHolder.Clickable = true;
            this.OtpPopupContentHolder.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Submits the typed OTP. Empty input shows a red prompt. Otherwise OK and Cancel are
        /// disabled during the view model call and re-enabled afterwards, whatever the outcome. On
        /// success the popup closes, a confirmation alert appears and HideReedeemButtons marks the
        /// number as verified.
        /// </summary>
        protected async void btnOkVerifyOtp_Click(object sender, EventArgs e)
        {
            // Remove the open keyboard if any
            HideVerifyOTPKeyboard();

            if (string.IsNullOrEmpty(this.edtBankingOTPCode.Text))
            {
                this.txtBankingErrorMsg.Text = "Please enter OTP" + " ";
                this.txtBankingErrorMsg.SetTextColor(global::Android.Graphics.Color.ParseColor("#be2222"));
            }
            else
            {
                this.btnBankingOTPOk.Enabled = false;
                this.btnBankingOTPCancel.Enabled = false;
                ((LobbyView)this.mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));
                // Verification uses the user name and request kind stored by
                // txtverifymobile_Click, plus the OTP text exactly as typed.
                var response = await this.vm.VerifyOTPForEmailAndMobile(otpVerifyUserName, otpVerifyRequest, this.edtBankingOTPCode.Text);

                ((LobbyView)this.mActivity).OnShowLoader(new LobbyLoaderMessage(this, false, ""));
                if (response == null)
                {
                    this.txtBankingErrorMsg.Text = "Please try after some time";
                    this.txtBankingErrorMsg.SetTextColor(global::Android.Graphics.Color.ParseColor("#be2222"));
                }
                else if (response.status == "Fail" && !string.IsNullOrEmpty(response.message))
                {
                    // The server's exact text "Incorrect otp" is shown as "Incorrect OTP."; any
                    // other failure message is shown as received.
                    if (response.message == "Incorrect otp")
                        this.txtBankingErrorMsg.Text = "Incorrect OTP.";
                    else
                        this.txtBankingErrorMsg.Text = response.message;
                    this.txtBankingErrorMsg.SetTextColor(global::Android.Graphics.Color.ParseColor("#be2222"));
                }
                else
                {
                    string msgverification = string.Empty;
                    // The request kind chooses the wording. In this class it is only ever set to
                    // "mobile", so the mobile message is used.
                    if (otpVerifyRequest.Equals("email"))
                        msgverification = "Your email has been verified successfully.";
                    else msgverification = "Your mobile number has been verified successfully.";
                    // Closing the popup stops the countdown before the alert is shown.
                    this.ClearSubPopup();
                    ((LobbyView)this.mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", msgverification, "ok"));
                    // Hiding the Verify link is what lets Continue's verification check pass on
                    // the next press.
                    HideReedeemButtons();
                }
                this.btnBankingOTPOk.Enabled = true;
                this.btnBankingOTPCancel.Enabled = true;
            }
        }

        /// <summary>
        /// Requests a new OTP. On failure it shows the error in red and re-enables OK and Cancel.
        /// On success it restarts the four-minute countdown and disables Resend again. In both
        /// cases any open timeout notice is closed and the loader is hidden.
        /// </summary>
        protected async void btnResendVerifyOtp_Click(object sender, EventArgs e)
        {
            // Disable the Send OTP button
            // Remove the open keyboard if any
            HideVerifyOTPKeyboard();

            ((LobbyView)this.mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));

            // OK and Cancel stay disabled while the request is in flight, so the popup cannot be
            // submitted or closed mid-request.
            this.btnBankingOTPOk.Enabled = false;
            this.btnBankingOTPCancel.Enabled = false;
            // Send the OTP entered by the user for Verification
            var response = await this.vm.SendOTPRequest(otpVerifyUserName, otpVerifyRequest);

            // A null reply or a "Fail" with a message counts as failure; a "Fail" with an empty
            // message takes the success path.
            if (response == null || (response.status == "Fail" && !string.IsNullOrEmpty(response.message)))
            {
                this.txtBankingErrorMsg.Text = response == null ? "Please try after some time" : response.message;
                this.txtBankingErrorMsg.SetTextColor(global::Android.Graphics.Color.ParseColor("#be2222"));
                this.btnBankingOTPOk.Enabled = true;
                this.btnBankingOTPCancel.Enabled = true;
            }
            else
            {
                // The old timer must be cleared before InitiateVerifyOTPTimer runs; otherwise the
                // field would be overwritten and the old timer would keep ticking.
                mActivity.RunOnUiThread(() =>
                                   {
                                       // Added here to clear the previous OTP Timeout Timer running in the backgound before resend
                                       ClearVerifyOTPTimer();
                                       this.txtBankingErrorMsg.Text = "";
                                       this.txtBankingErrorMsg.SetTextColor(global::Android.Graphics.Color.ParseColor("#333333"));
                                       this.btnBankingOTPOk.Enabled = true;
                                       this.btnBankingOTPCancel.Enabled = true;

                                       InitiateVerifyOTPTimer();
                                       this.btnBankingResend.Enabled = false;
                                       btnBankingResend.SetText(global::Android.Text.Html.FromHtml("Click on <b><font color='#333333'>\"<u>Resend</u>\"</font></b>"), TextView.BufferType.Spannable);

                                   }
                     );
            }
            // Closing the timeout notice here means a successful resend from the notice's state
            // leaves just the OTP form visible.
            if (OtpPopupContentHolder != null)
            {
                this.OtpPopupContentHolder.RemoveAllViews();
                this.OtpPopupContentHolder.Visibility = ViewStates.Gone;
            }
            ((LobbyView)this.mActivity).OnShowLoader(new LobbyLoaderMessage(this, false, ""));
        }

        protected void btnCancelVerifyOtp_Click(object sender, EventArgs e)
        {
            ClearSubPopup();
        }

        /// <summary>
        /// Closes the OTP popup. It hides the popup's keyboard and stops the countdown, so no tick
        /// reaches removed views, then clears the lobby's popup holder.
        /// </summary>
        public void ClearSubPopup()
        {
            HideVerifyOTPKeyboard();
            ClearVerifyOTPTimer();

            ((LobbyView)this.mActivity).ClearPopup();
        }

        // Close opened keyboard.
        private void CloseKeyboard()
        {
            // Hides the soft keyboard for whichever form field has focus, then reapplies
            // full-screen mode.
            if (this.txtRedeemFirstName != null && this.txtRedeemFirstName.IsFocused)
            {
                global::Android.Views.InputMethods.InputMethodManager imm = (global::Android.Views.InputMethods.InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(this.txtRedeemFirstName.WindowToken, global::Android.Views.InputMethods.HideSoftInputFlags.None);
            }
            if (this.txtRedeemLastName != null && this.txtRedeemLastName.IsFocused)
            {
                global::Android.Views.InputMethods.InputMethodManager imm = (global::Android.Views.InputMethods.InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(this.txtRedeemLastName.WindowToken, global::Android.Views.InputMethods.HideSoftInputFlags.None);
            }
            if (this.txtRedeemMobileNumber != null && this.txtRedeemMobileNumber.IsFocused)
            {
                global::Android.Views.InputMethods.InputMethodManager imm = (global::Android.Views.InputMethods.InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(this.txtRedeemMobileNumber.WindowToken, global::Android.Views.InputMethods.HideSoftInputFlags.None);
            }
            ImmersiveMode();
        }

        private void HideVerifyOTPKeyboard()
        {
            // Only the OTP field's keyboard is dismissed, and only when that field exists and has
            // focus.
            if (this.edtBankingOTPCode != null && this.edtBankingOTPCode.IsFocused)
            {
                global::Android.Views.InputMethods.InputMethodManager imm = (global::Android.Views.InputMethods.InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(this.edtBankingOTPCode.WindowToken, global::Android.Views.InputMethods.HideSoftInputFlags.None);
            }
            // Full-screen mode is reapplied even when no keyboard was open.
            ImmersiveMode();
        }

        private void SetFonts()
        {
            // The form keeps its layout fonts when either face failed to load.
            if (this.typefaceAvanti != null && this.typefacePaddington != null)
            {
                //New Transaction

                txtRedeemBillingSubHeading.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtRedeemFirstName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtRedeemLastName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtRedeemMobileNumber.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtverifymobile.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                erRedeemFirstName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                erRedeemLastName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                erRedeemMobileNumber.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                btnRedeemBillingContinue.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
            }
        }

        /// <summary>
        /// Hides the verify section from redeem
        /// </summary>
        public void HideReedeemButtons()
        {
            //Hide the verification button
            this.txtverifymobile.Visibility = ViewStates.Gone;
            //Show the verified icon
            this.imgmobileverifiedicon.Visibility = ViewStates.Visible;
            // Also hides any leftover validation errors, so the form shows no stale message after
            // verification.
            this.erRedeemFirstName.Visibility = ViewStates.Invisible;
            this.erRedeemLastName.Visibility = ViewStates.Invisible;
            this.erRedeemMobileNumber.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// Adds hide-navigation, full-screen, sticky immersive and the matching layout flags to the
        /// decor view's current flags. Flags already set are kept, because the new ones are ORed
        /// in.
        /// </summary>
        public void ImmersiveMode()
        {
            View decorView = mActivity.Window.DecorView;
            // Reading the current value first is what preserves flags set elsewhere.
            int uiOptions = (int)decorView.SystemUiVisibility;

            uiOptions |= (int)SystemUiFlags.HideNavigation;
            uiOptions |= (int)SystemUiFlags.Fullscreen;
            uiOptions |= (int)SystemUiFlags.ImmersiveSticky;
            uiOptions |= (int)SystemUiFlags.LayoutHideNavigation;
            uiOptions |= (int)SystemUiFlags.LayoutFullscreen;
            uiOptions |= (int)SystemUiFlags.LayoutStable;

            // Writing the combined value back applies all six flags in one assignment.
            decorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
        }
    }
}
