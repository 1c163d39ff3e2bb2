/*
 * Shows the cashier billing form, fills it from a BillingEntity, and blocks moving on to buying
 * chips until the fields pass validation and email and mobile pass OTP verification. A Verify
 * click stores the channel, user name and target in shared fields and asks the view model to send
 * an OTP. On success it builds a full-screen OTP popup in the lobby activity, with a four-minute
 * countdown driven by a one-second timer. Entering the code asks the view model to verify it,
 * while Resend and the timeout overlay restart or end the countdown. Continue validates the form
 * and starts a profile update whose result comes back through OnUpdateUserProfile, which locks the
 * fields and may navigate to the buy-chips screen. Popups, loaders and alerts all go through the
 * hosting activity cast to LobbyView.
 */
using System;
using System.Timers;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MonoRummy.Global;
using MonoRummy.Messenger;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Binding.Droid.BindingContext;
using Velvolor.Android.Views;
using Android.Graphics;
using MonoRummy.ViewModels.Cashier;
using Android.Text;
using MonoRummy.Model.Cashier;
using System.Text.RegularExpressions;
using MonoRummy.Messanger;
using MonoRummy;
using Java.Util.Regex;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.Cashier
{
	public class BillingFragmentView: MvxFragment<BillingViewModel>
	{
		View vw;
		/// <summary>
		/// Prefilled billing data. BindInfo reads it without a null check, so it must be supplied
		/// through the one-argument constructor.
		/// </summary>
		BillingEntity currentBillingEntity;
		Typeface typefaceAvanti;
		Typeface typefacePaddington;
		Typeface typefacePaddingtonBold;
		/// <summary>
		/// Host activity, captured in OnAttach so it is set by the time OnCreateView runs, and
		/// refreshed in OnResume. It is used for fonts, popups, the input method service and
		/// UI-thread dispatch from the timer.
		/// </summary>
		Activity mActivity;
		/// <summary>
		/// Ticks once a second while an OTP countdown runs and is null when none is active, which
		/// ClearVerifyOTPTimer relies on.
		/// </summary>
		public System.Timers.Timer verifyOTPTimer;
		/// <summary>
		/// Deadline for the current OTP, compared with GlobalApp.Current.ServerDateTime rather than
		/// the device clock.
		/// </summary>
		DateTime verifyOTPTimeoutTime;
		/// <summary>
		/// Channel of the pending verification, "email" or "mobile". It and the next two fields are
		/// set by the Verify handlers and reused by the send, resend and verify calls.
		/// </summary>
		string otpVerifyRequest;
		string otpVerifyUserName;
		/// <summary>
		/// Email or mobile being verified. ShowVerifyOTPPanel overwrites it with the masked form
		/// used in the popup message.
		/// </summary>
		string otpVerifyValue;
		TextView txtBankingErrorMsg;
		TextView txtBankingTimerOtp;
		TextView btnBankingOTPOk;
		TextView btnBankingResend;
		TextView btnBankingOTPCancel;
		EditText edtBankingOTPCode;
		TextView erBillingFirstName;
		TextView erBillingLastName;
		TextView erBillingEmail;
		TextView txtBillingMobileNumberVerify;
		TextView erBillingMobileNumber;
		TextView btnBillingContinue;
		TextView erBillingInfoMsg;
		TextView txtBillingEmailVerify;
		EditText txtBillingFirstName;
		EditText txtBillingLastName;
		EditText txtBillingEmail;
		EditText txtBillingMobileNumber;
		ImageView imgverifiedemail;
		ImageView imgverifiedmobile;
		/// <summary>
		/// Overlay container inside the OTP popup where the timeout view is placed over the code
		/// entry.
		/// </summary>
		RelativeLayout OtpPopupContentHolder;
		public BillingFragmentView(BillingEntity billingEntity)
		{
			this.currentBillingEntity = billingEntity;
		}

		public BillingFragmentView()
		{
		}

		/// <summary>
		/// Typed alias for the MvvmCross ViewModel, used for every server call in this class.
		/// </summary>
		BillingViewModel _BillingViewModel
		{
			get
			{
				return this.ViewModel;
			}
			set
			{
				this.ViewModel = value;
			}
		}
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			// Inflates through MvvmCross so the layout's bindings are attached. BindInfo runs only
			// if inflation produced a view.
			vw = this.BindingInflate(Resource.Layout.FragmentCashierBillingInfo, null);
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
			// Refreshes the activity reference each time the fragment resumes.
			this.mActivity = Activity;
		}
		public override void OnAttach(Activity activity)
		{
			base.OnAttach(activity);
			this.mActivity = activity;
		}
		public override void OnStart()
		{
			
			if (GlobalApp.Current.CashierModel != null)
			{
				// Records that the cashier flow is on the billing step before the header is
				// updated.
				GlobalApp.Current.CashierModel.bankingCurrentSection = BankingState.BILLING_SCREEN;
			}
			((LobbyView)this.Activity).UpdateNavigationHeader("BILLING INFORMATION", "", "");
			base.OnStart();
		}
		#region Binding
		void BindInfo()
		{
			txtBillingFirstName = vw.FindViewById<EditText>(Resource.Id.txtBillingFirstName);
			txtBillingLastName = vw.FindViewById<EditText>(Resource.Id.txtBillingLastName);
			txtBillingEmail = vw.FindViewById<EditText>(Resource.Id.txtBillingEmail);
			txtBillingMobileNumber = vw.FindViewById<EditText>(Resource.Id.txtBillingMobileNumber);

			erBillingFirstName = vw.FindViewById<TextView>(Resource.Id.erBillingFirstName);
			erBillingLastName = vw.FindViewById<TextView>(Resource.Id.erBillingLastName);
			erBillingEmail = vw.FindViewById<TextView>(Resource.Id.erBillingEmail);
			erBillingMobileNumber = vw.FindViewById<TextView>(Resource.Id.erBillingMobileNumber);
			erBillingInfoMsg = vw.FindViewById<TextView>(Resource.Id.erBillingInfoMsg);
			btnBillingContinue = vw.FindViewById<TextView>(Resource.Id.btnBillingContinue);
			txtBillingEmailVerify = vw.FindViewById<TextView>(Resource.Id.txtBillingEmailVerify);
			txtBillingMobileNumberVerify = vw.FindViewById<TextView>(Resource.Id.txtBillingMobileNumberVerify);
			imgverifiedmobile = vw.FindViewById<ImageView>(Resource.Id.imgverifiedmobile);
			imgverifiedemail = vw.FindViewById<ImageView>(Resource.Id.imgverifiedemail);

			txtBillingFirstName.SetSingleLine(true);
			txtBillingLastName.SetSingleLine(true);
			txtBillingEmail.SetSingleLine(true);
			txtBillingMobileNumber.SetSingleLine(true);
			// The length filter stops typing past 10 characters, matching the exact-10 check in
			// btnBillingContinue_Click.
			txtBillingMobileNumber.SetFilters(new IInputFilter[] {new InputFilterLengthFilter(10)});

			// Error labels, ticks and Verify links all start hidden, and the checks below turn on
			// the ones that apply.
			erBillingFirstName.Visibility = ViewStates.Gone;
			erBillingLastName.Visibility = ViewStates.Gone;
			erBillingEmail.Visibility = ViewStates.Gone;
			erBillingMobileNumber.Visibility = ViewStates.Gone;
			erBillingInfoMsg.Visibility = ViewStates.Gone;
			imgverifiedemail.Visibility = ViewStates.Gone;
			imgverifiedmobile.Visibility = ViewStates.Gone;

			txtBillingEmailVerify.Visibility = ViewStates.Gone;
			txtBillingMobileNumberVerify.Visibility = ViewStates.Gone;

			btnBillingContinue.Click += btnBillingContinue_Click;

			txtBillingEmailVerify.Click += btnBillingEmailVerify_Click;

			txtBillingMobileNumberVerify.Click += btnBillingMobileNumberVerify_Click;

			SetFonts();

			txtBillingFirstName.Text = string.IsNullOrEmpty(currentBillingEntity.first_name)? string.Empty : currentBillingEntity.first_name;
			txtBillingLastName.Text = string.IsNullOrEmpty(currentBillingEntity.last_name)? string.Empty:currentBillingEntity.last_name;
			txtBillingEmail.Text = string.IsNullOrEmpty(currentBillingEntity.email)? string.Empty:currentBillingEntity.email;
			txtBillingMobileNumber.Text = string.IsNullOrEmpty(currentBillingEntity.mobile)?string.Empty:currentBillingEntity.mobile;

			// Email is never editable on this screen; it can only be verified.
			txtBillingEmail.Enabled = false;
			txtBillingEmail.SetBackgroundResource(Resource.Drawable.inputdisabled);
			txtBillingEmail.Focusable = false;
			txtBillingEmail.SetSingleLine(false);


			// A field that already has a stored value is locked, so only missing names or a
			// missing mobile can be typed in. SetSingleLine(false) lets a locked value wrap
			// instead of scrolling.
			if (!string.IsNullOrEmpty(txtBillingFirstName.Text))
			{
				txtBillingFirstName.Enabled = false;
				txtBillingFirstName.Focusable = false;
				txtBillingFirstName.SetBackgroundResource(Resource.Drawable.inputdisabled);
				txtBillingFirstName.SetSingleLine(false);
			}

			if (!string.IsNullOrEmpty(txtBillingLastName.Text))
			{
				txtBillingLastName.Enabled = false;
				txtBillingLastName.Focusable = false;
				txtBillingLastName.SetBackgroundResource(Resource.Drawable.inputdisabled);
				txtBillingLastName.SetSingleLine(false);
			}

			if (!string.IsNullOrEmpty(txtBillingMobileNumber.Text))
			{
				txtBillingMobileNumber.Enabled = false;
				txtBillingMobileNumber.Focusable = false;
				txtBillingMobileNumber.SetBackgroundResource(Resource.Drawable.inputdisabled);
				txtBillingMobileNumber.SetSingleLine(false);
			}
			// Compared case-insensitively, so "Active" or "ACTIVE" also count as verified and show
			// the tick instead of the Verify link.
			if(currentBillingEntity.email_status.ToLower().Equals("active"))
			{
				txtBillingEmailVerify.Visibility = ViewStates.Gone;
				imgverifiedemail.Visibility = ViewStates.Visible;
			}
			else
			{
				txtBillingEmailVerify.Visibility = ViewStates.Visible;
				imgverifiedemail.Visibility = ViewStates.Gone;
			}
			// An empty or "0" flag means unverified; any other value, such as "1", shows the tick.
			if(string.IsNullOrEmpty(currentBillingEntity.mobile_verification)||currentBillingEntity.mobile_verification.Equals("0"))
			{
				txtBillingMobileNumberVerify.Visibility = ViewStates.Visible;
				imgverifiedmobile.Visibility = ViewStates.Gone;
			}
			else
			{
				txtBillingMobileNumberVerify.Visibility = ViewStates.Gone;
				imgverifiedmobile.Visibility = ViewStates.Visible;
			}

			// With no mobile number there is nothing to verify yet, so both indicators are hidden
			// whatever the flag says. UpdatedUI reveals the Verify link once a number is saved.
			if(string.IsNullOrEmpty(txtBillingMobileNumber.Text))
			{
				txtBillingMobileNumberVerify.Visibility = ViewStates.Gone;
				imgverifiedmobile.Visibility = ViewStates.Gone;
			}
		}

		void btnBillingMobileNumberVerify_Click(object sender, EventArgs e)
		{
			// The visible email Verify link doubles as the "email unverified" flag, so mobile
			// verification is refused until the email step hides it.
			if(txtBillingEmailVerify.Visibility == ViewStates.Visible)
			{
				((LobbyView)this.mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please verify email address first .","billing_ok"));
				return;
			}
			otpVerifyUserName = GlobalApp.Current.Username;
			otpVerifyRequest = "mobile";
			otpVerifyValue = txtBillingMobileNumber.Text.Trim();
			SendOTPRequest();
		}
		void btnBillingEmailVerify_Click(object sender, EventArgs e)
		{
			otpVerifyUserName = GlobalApp.Current.Username;
			otpVerifyRequest = "email";
			otpVerifyValue = txtBillingEmail.Text.Trim();
			SendOTPRequest();
		}

		/// <summary>
		/// Only the user name and channel go to the view model, with the loader shown around the
		/// await. A null result means the request failed, and a "Fail" status with a message shows
		/// that message. Any other result opens the OTP panel, including "Fail" with an empty
		/// message.
		/// </summary>
		private async void SendOTPRequest()
		{
			((LobbyView)this.mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait ..."));
			UserRecoverAccountInfo result = await _BillingViewModel.SendOTPRequest(otpVerifyUserName, otpVerifyRequest);
			((LobbyView)this.mActivity).OnShowLoader(new LobbyLoaderMessage(this, false, ""));
			if (result == null)
			{
				((LobbyView)this.mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please try after some time","billing_ok"));
			}
			else
			{
				if (result.status == "Fail" && !string.IsNullOrEmpty(result.message))
				{
					((LobbyView)this.mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", result.message,"billing_ok"));
				}
				else
				{
					ShowVerifyOTPPanel();
				}
			}
		}

		void ShowVerifyOTPPanel()
		{
			LinearLayout.LayoutParams pParams
						= new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
			// The popup goes into the activity's full-screen holder after ClearPopup empties it,
			// so only one popup shows at a time.
			var vgPopUp = this.mActivity.LayoutInflater.Inflate(Resource.Layout.ProfileOtpVerification, null);
			vgPopUp.LayoutParameters = pParams;
			((LobbyView)this.mActivity).ClearPopup();
			((LobbyView)this.mActivity).FullPopUpHolder.AddView(vgPopUp);
			((LobbyView)this.mActivity).FullPopUpHolder.Visibility = ViewStates.Visible;
			long chk;
			// Digits-only values parse as a long and get the mobile mask; anything else, such as
			// an email, gets the email mask.
			if (long.TryParse(otpVerifyValue, out chk))
			{
				otpVerifyValue = MaskOutMobileNo(otpVerifyValue);
			}
			else
			{
				otpVerifyValue = MaskOutEmailId(otpVerifyValue);
			}
			vgPopUp.FindViewById<TextView>(Resource.Id.lblMessageOtpPopUp).Text =
				"An OTP has been sent to " + otpVerifyValue;
			vgPopUp.FindViewById<TextView>(Resource.Id.lblMessageOtpPopUp).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

			OtpPopupContentHolder = vgPopUp.FindViewById<RelativeLayout>(Resource.Id.OtpPopupContentHolder);
			txtBankingErrorMsg = vgPopUp.FindViewById<TextView>(Resource.Id.txtBankingErrorMsg);
			TextView lblOTPCode = vgPopUp.FindViewById<TextView>(Resource.Id.lblOTPCode);
			txtBankingTimerOtp = vgPopUp.FindViewById<TextView>(Resource.Id.txtBankingTimerOtp);
			edtBankingOTPCode = vgPopUp.FindViewById<EditText>(Resource.Id.edtBankingOTPCode);


			txtBankingErrorMsg.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
			lblOTPCode.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
			txtBankingTimerOtp.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
			edtBankingOTPCode.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

			btnBankingOTPOk = vgPopUp.FindViewById<TextView>(Resource.Id.btnBankingOTPOk);
			btnBankingResend = vgPopUp.FindViewById<TextView>(Resource.Id.btnBankingResend);

			vgPopUp.FindViewById<TextView>(Resource.Id.lblEnterOTPHDR).SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
			btnBankingResend.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

			btnBankingOTPCancel = vgPopUp.FindViewById<TextView>(Resource.Id.btnBankingOTPCancel);

			btnBankingOTPOk.SetTypeface(typefacePaddington, TypefaceStyle.Normal);
			btnBankingOTPCancel.SetTypeface(typefacePaddington, TypefaceStyle.Normal);

			btnBankingOTPOk.Click += btnOkVerifyOtp_Click;

			// Removing before adding keeps a single Resend subscription on this button across
			// repeated panels.
			btnBankingResend.Click -= btnResendVerifyOtp_Click;
			btnBankingResend.Click += btnResendVerifyOtp_Click;

			btnBankingOTPCancel.Click += btnCancelVerifyOtp_Click;

			// Stopping any running timer first means only one countdown updates the label.
			ClearVerifyOTPTimer();
			InitiateVerifyOTPTimer();


			txtBankingErrorMsg.Visibility = ViewStates.Visible;
			txtBankingErrorMsg.Text = "";
			txtBankingErrorMsg.SetTextColor(Color.ParseColor("#ffffff"));
			// Resend starts disabled and grey. Only the Resend button of the timeout overlay in
			// ShowOtpTimeOutPopUp enables it.
			btnBankingResend.Enabled = false;

			btnBankingResend.SetText(Html.FromHtml("Click on <b><font color='#333333'>\"<u>Resend</u>\"</font></b>"),
									 TextView.BufferType.Spannable);
		}
		/// <summary>
		/// Keeps the last two characters and replaces the rest with asterisks: "1234567890" gives
		/// "********90". The input needs at least two characters for Substring to succeed.
		/// </summary>
		protected string MaskOutMobileNo(string mobileno)
		{
			var length = mobileno.Length;
			var last2Num = mobileno.Substring(length - 2);
			var padding = "".PadLeft(length - 2, '*');
			return padding + last2Num;
		}
		protected string MaskOutEmailId(string emailid)
		{
			return Regex.Replace(emailid, @"(?<=[\w]{1})[\w-\._\+%]*(?=[\w]{1}@)",
								 m => new string('*', m.Length));
		}
		/// <summary>
		/// Marks the email verified on screen by closing the popup and swapping the Verify link for
		/// the tick. Hiding the link is what lets mobile verification and Continue proceed, because
		/// both test its visibility.
		/// </summary>
		public void imgAlertButtonEmailOTPOK_Click()
		{

			((LobbyView)this.mActivity).ClearPopup();
			txtBillingEmailVerify.Visibility = ViewStates.Gone;
			imgverifiedemail.Visibility = ViewStates.Visible;
			erBillingEmail.Visibility = ViewStates.Gone;
		}
		/// <summary>
		/// Mobile counterpart. It hides the mobile Verify link, which Continue checks when
		/// GlobalApp.Current.IsFirst is false, and restyles the field as disabled.
		/// </summary>
		public void imgAlertButtonMobileOTPOK_Click()
		{

			((LobbyView)this.mActivity).ClearPopup();
			txtBillingMobileNumberVerify.Visibility = ViewStates.Gone;
			imgverifiedmobile.Visibility = ViewStates.Visible;
			erBillingMobileNumber.Visibility = ViewStates.Gone;
			txtBillingMobileNumber.SetBackgroundResource(Resource.Drawable.inputdisabled);
		}


		/// <summary>
		/// Stopping the timer before closing the popup keeps later ticks from updating closed views
		/// or opening the timeout overlay.
		/// </summary>
		protected void btnCancelVerifyOtp_Click(object sender, EventArgs e)
		{
			HideVerifyOTPKeyboard();
			ClearVerifyOTPTimer();
			((LobbyView)this.mActivity).ClearPopup();
		}
		/// <summary>
		/// OK and Cancel are disabled while the request runs and re-enabled on every outcome. On
		/// success the countdown restarts for a fresh four minutes and Resend is disabled again
		/// until the next timeout. On failure the running countdown is left alone and the error
		/// shows in red.
		/// </summary>
		async void btnResendVerifyOtp_Click(object sender, EventArgs e)
		{
			HideVerifyOTPKeyboard();
			((LobbyView)this.mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait ..."));
			btnBankingOTPOk.Enabled = false;
			btnBankingOTPCancel.Enabled = false;
			UserRecoverAccountInfo result = await _BillingViewModel.ResendVerifyOTP(otpVerifyUserName,otpVerifyRequest);
			((LobbyView)this.mActivity).OnShowLoader(new LobbyLoaderMessage(this, false, ""));
			if (result == null)
			{
				txtBankingErrorMsg.Text = "Please try after some time";
				txtBankingErrorMsg.SetTextColor(Color.ParseColor("#be2222"));
				btnBankingOTPOk.Enabled = true;
				btnBankingOTPCancel.Enabled = true;
			}
			else if (result.status == "Fail" && !string.IsNullOrEmpty(result.message))
			{
				txtBankingErrorMsg.Text = result.message;
				txtBankingErrorMsg.SetTextColor(Color.ParseColor("#be2222"));
				btnBankingOTPOk.Enabled = true;
				btnBankingOTPCancel.Enabled = true;
			}
			else
			{
				ClearVerifyOTPTimer();
				txtBankingErrorMsg.Text = "";
				txtBankingErrorMsg.SetTextColor(Color.ParseColor("#333333"));
				btnBankingOTPOk.Enabled = true;
				btnBankingOTPCancel.Enabled = true;
				InitiateVerifyOTPTimer();
				btnBankingResend.Enabled = false;
				btnBankingResend.SetText(Html.FromHtml("Click on <b><font color='#333333'>\"<u>Resend</u>\"</font></b>"),
										 TextView.BufferType.Spannable);

			}
		}
		protected void InitiateVerifyOTPTimer()
		{
			// The deadline is four minutes after the current server time. Each tick recomputes the
			// remainder from the server clock instead of counting ticks.
			verifyOTPTimeoutTime = GlobalApp.Current.ServerDateTime.AddMinutes(4);
			verifyOTPTimer = new System.Timers.Timer(1000);
			verifyOTPTimer.Elapsed += VerifyOTPTimer_Elapsed;
			verifyOTPTimer.Enabled = true;
		}

		/// <summary>
		/// Runs on a thread-pool thread, so every view change is posted with RunOnUiThread. While
		/// server time is at or before the deadline it shows the remaining time as mm:ss; with 3
		/// minutes 5 seconds left it shows "03:05". Once past the deadline it zeroes the display,
		/// stops the timer and shows the timeout overlay.
		/// </summary>
		protected void VerifyOTPTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			if (DateTime.Compare(GlobalApp.Current.ServerDateTime, verifyOTPTimeoutTime) <= 0)
			{
				TimeSpan ts = verifyOTPTimeoutTime - GlobalApp.Current.ServerDateTime;
				mActivity.RunOnUiThread(() =>
				{
					txtBankingTimerOtp.Text = "" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
				});
			}
			else
			{
				mActivity.RunOnUiThread(() =>
				{
					this.txtBankingErrorMsg.Text = "";
					this.txtBankingTimerOtp.Text = "00:00";
					ClearVerifyOTPTimer();
					ShowOtpTimeOutPopUp();
				});
			}

		}

		/// <summary>
		/// Places the timeout view inside OtpPopupContentHolder over the OTP entry after clearing
		/// any earlier overlay. Making the holder clickable keeps taps from reaching the views
		/// beneath. Resend dismisses the overlay and enables the panel's Resend link in highlighted
		/// style. Close dismisses it and tears down the whole OTP popup.
		/// </summary>
		public async void ShowOtpTimeOutPopUp()
		{
			RelativeLayout.LayoutParams pParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
			View vgAlertViewholder = null;
			vgAlertViewholder = mActivity.LayoutInflater.Inflate(Resource.Layout.ProfileOtpTimeout, null);
			vgAlertViewholder.LayoutParameters = pParams;
			Button btnOTPResend = vgAlertViewholder.FindViewById<Button>(Resource.Id.btnOTPResend);
			vgAlertViewholder.FindViewById<TextView>(Resource.Id.lblOTPTimeoutHDR).SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
			vgAlertViewholder.FindViewById<TextView>(Resource.Id.lblOTPTimeoutMsg).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
			btnOTPResend.Click += (sender, e) =>
			{
				OtpPopupContentHolder.RemoveAllViews();
				OtpPopupContentHolder.Visibility = ViewStates.Gone;
				this.btnBankingResend.Enabled = true;
				this.btnBankingResend.SetText(Html.FromHtml("Click on \"<b><font color='#F6C123'><u>Resend</u></font></b>\""), TextView.BufferType.Spannable);
			};
			Button btnOTPClose = vgAlertViewholder.FindViewById<Button>(Resource.Id.btnOTPClose);
			btnOTPClose.Click += (sender, e) =>
			{
				OtpPopupContentHolder.RemoveAllViews();
				OtpPopupContentHolder.Visibility = ViewStates.Gone;
				ClearSubPopup();
			};
			OtpPopupContentHolder.RemoveAllViews();
			OtpPopupContentHolder.AddView(vgAlertViewholder);
			OtpPopupContentHolder.Clickable = true;
			OtpPopupContentHolder.Visibility = ViewStates.Visible;
		}
		/// <summary>
		/// Full teardown of the OTP flow: keyboard first, then the countdown, then the lobby popup.
		/// </summary>
		public void ClearSubPopup()
		{
			HideVerifyOTPKeyboard();
			ClearVerifyOTPTimer();
			((LobbyView)this.mActivity).ClearPopup();
		}
		/// <summary>
		/// Unhooks the handler, disposes the timer and nulls it. This makes repeated calls harmless
		/// and lets InitiateVerifyOTPTimer start from a clean state.
		/// </summary>
		void ClearVerifyOTPTimer()
		{
			if (verifyOTPTimer != null)
			{
				verifyOTPTimer.Elapsed -= VerifyOTPTimer_Elapsed;
				verifyOTPTimer.Dispose();
				verifyOTPTimer = null;
			}
		}
		/// <summary>
		/// Hides the soft keyboard only when the OTP box has focus, then always reapplies immersive
		/// mode.
		/// </summary>
		void HideVerifyOTPKeyboard()
		{
			if (edtBankingOTPCode != null)
			{
				if (edtBankingOTPCode.IsFocused)
				{
					InputMethodManager manager = (InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
					manager.HideSoftInputFromWindow(edtBankingOTPCode.WindowToken, 0);
				}
			}
			ImmersiveMode();
		}

		async void btnOkVerifyOtp_Click(object sender, EventArgs e)
		{
			HideVerifyOTPKeyboard();
			// An empty code is rejected locally, without a server call.
			if (string.IsNullOrEmpty(edtBankingOTPCode.Text))
			{
				txtBankingErrorMsg.Text = "Please enter OTP ";
				txtBankingErrorMsg.SetTextColor(Color.ParseColor("#be2222"));
				return;
			}
			else
			{
				((LobbyView)this.mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));
				btnBankingOTPOk.Enabled = false;
				btnBankingOTPCancel.Enabled = false;
				// The code is sent together with the stored user name and channel.
				UserRecoverAccountInfo result = await _BillingViewModel.VerifyOTPForEmailMobile(otpVerifyUserName,otpVerifyRequest,edtBankingOTPCode.Text);
				((LobbyView)this.mActivity).OnShowLoader(new LobbyLoaderMessage(this, false, ""));
				if (result == null)
				{
					txtBankingErrorMsg.Text = "Please try after some time";
					txtBankingErrorMsg.SetTextColor(Color.ParseColor("#be2222"));
				}
				else if (result.status == "Fail" && !string.IsNullOrEmpty(result.message))
				{
					// The server's "Incorrect otp" message is shown reworded; other failure
					// messages are shown as received.
					if(result.message=="Incorrect otp")
					{
						txtBankingErrorMsg.Text = "Incorrect OTP.";
					}else{
						txtBankingErrorMsg.Text = result.message;
					}
					
					txtBankingErrorMsg.SetTextColor(Color.ParseColor("#be2222"));
				}
				else
				{
					// Success is reported through an alert whose tag, "billing_emailok" or
					// "billing_mobileok", names the channel. This method does not close the OTP
					// popup itself.
					if(otpVerifyRequest.Equals("email"))
					{
						((LobbyView)this.mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Your email has been verified successfully.","billing_emailok"));
					}else{
						((LobbyView)this.mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Your mobile number has been verified successfully.","billing_mobileok"));
					}
					
				}
				// Every path past the empty-code check reaches these lines, so the buttons are not
				// left disabled.
				btnBankingOTPOk.Enabled = true;
				btnBankingOTPCancel.Enabled = true;
			}
		}

		void SetFonts()
		{
			// Fonts are applied only when both typefaces loaded.
			if (typefaceAvanti != null && typefacePaddington != null)
			{
				txtBillingFirstName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txtBillingLastName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txtBillingEmail.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txtBillingMobileNumber.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txtBillingEmailVerify.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txtBillingMobileNumberVerify.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				erBillingFirstName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				erBillingLastName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				erBillingEmail.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				erBillingMobileNumber.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				erBillingInfoMsg.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				btnBillingContinue.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
			}
		}

		/// <summary>
		/// Every error label is reset first, then each check adds its own message, so several
		/// errors can show at once.
		/// </summary>
		protected void btnBillingContinue_Click(object sender, System.EventArgs e)
		{
			CloseKeyboard();
			erBillingFirstName.Visibility = ViewStates.Gone;
			erBillingLastName.Visibility = ViewStates.Gone;
			erBillingEmail.Visibility = ViewStates.Gone;
			erBillingMobileNumber.Visibility = ViewStates.Gone;
			erBillingInfoMsg.Visibility = ViewStates.Gone;
			bool isvalid = true;

			if (string.IsNullOrEmpty(txtBillingFirstName.Text.Trim()))
			{
				isvalid = false;
				erBillingFirstName.Text = "Please enter first name.";
				erBillingFirstName.Visibility = ViewStates.Visible;
			}


			if (string.IsNullOrEmpty(txtBillingLastName.Text.Trim()))
			{
				isvalid = false;
				erBillingLastName.Text = "Please enter last name.";
				erBillingLastName.Visibility = ViewStates.Visible;
			}

			// Format checks run only on names that are still editable; locked, prefilled names are
			// accepted as they are. Only letters and spaces are allowed, at most 20 characters
			// after trimming, so "Mary Ann" passes and "Ann-Marie" fails.
			if (!string.IsNullOrEmpty(txtBillingFirstName.Text.Trim()))
			{
				if (txtBillingFirstName.Enabled)
				{
					Regex regex = new Regex(@"^[a-zA-Z ]*$");
					var matches = Regex.Matches(txtBillingFirstName.Text.Trim(), @"[~!@₹#$%^&*()_+{}:""<>?]");
					if (!regex.IsMatch(txtBillingFirstName.Text.Trim()) || txtBillingFirstName.Text.Trim().Length > 20)
					{
						isvalid = false;
						erBillingFirstName.Text = "The first name field may only contain characters and length should have maximum 20 characters.";
						erBillingFirstName.Visibility = ViewStates.Visible;
					}
					else if (matches.Count > 0)
					{
						isvalid = false;
						erBillingFirstName.Text = "No special characters allowed in first name!";
						erBillingFirstName.Visibility = ViewStates.Visible;
					}
				}

			}
			if (!string.IsNullOrEmpty(txtBillingLastName.Text.Trim()))
			{
				if (txtBillingLastName.Enabled)
				{
					Regex regex = new Regex(@"^[a-zA-Z ]*$");
					var matches = Regex.Matches(txtBillingLastName.Text.Trim(), @"[~!@₹#$%^&*()_+{}:""<>?]");
					if (!regex.IsMatch(txtBillingLastName.Text.Trim()) || txtBillingLastName.Text.Trim().Length > 20)
					{
						isvalid = false;
						erBillingLastName.Text = "The last name field may only contain characters and length should have maximum 20 characters.";
						erBillingLastName.Visibility = ViewStates.Visible;
					}
					else if (matches.Count > 0)
					{
						isvalid = false;
						erBillingLastName.Text = "No special characters allowed in last name!";
						erBillingLastName.Visibility = ViewStates.Visible;
					}
				}
			}

			if (string.IsNullOrEmpty(txtBillingEmail.Text.Trim()))
			{
				isvalid = false;
				erBillingEmail.Text = "Please enter email.";
				erBillingEmail.Visibility = ViewStates.Visible;
			}

			if (!string.IsNullOrEmpty(txtBillingEmail.Text.Trim()))
			{
				if (!emailValidator(txtBillingEmail.Text.Trim()))
				{
					isvalid = false;
					erBillingEmail.Text = "Invalid email.";
					erBillingEmail.Visibility = ViewStates.Visible;
				}
			}
			// An unverified email stops here, after the name and email checks but before the
			// mobile checks, so mobile errors are not shown in that case.
			if(txtBillingEmailVerify.Visibility == ViewStates.Visible)
			{
				erBillingInfoMsg.Text = "Please verify email address first .";
				erBillingInfoMsg.Visibility = ViewStates.Visible;
				return;
			}
			if (string.IsNullOrEmpty(txtBillingMobileNumber.Text.Trim()))
			{
				isvalid = false;
				erBillingMobileNumber.Text = "Please enter mobile number.";
				erBillingMobileNumber.Visibility = ViewStates.Visible;
			}

			if (!string.IsNullOrEmpty(txtBillingMobileNumber.Text.Trim()))
			{
				// The trimmed number must be exactly 10 characters long.
				if (txtBillingMobileNumber.Text.Trim().Length < 10
					|| txtBillingMobileNumber.Text.Trim().Length > 10)
				{
					isvalid = false;
					erBillingMobileNumber.Text = "Mobile number should have maximum 10 character.";
					erBillingMobileNumber.Visibility = ViewStates.Visible;
				}
			}
			// Mobile verification is required only when GlobalApp.Current.IsFirst is false.
			if(!GlobalApp.Current.IsFirst)
			{
				if (txtBillingMobileNumberVerify.Visibility == ViewStates.Visible)
				{
					erBillingInfoMsg.Text = "Please verify mobile number first .";
					erBillingInfoMsg.Visibility = ViewStates.Visible;
					return;
				}
			}
			

			// Any error collected above blocks the save.
			if (!isvalid)
				return;
			
			UpdateUserProfile(txtBillingFirstName.Text.Trim(), txtBillingLastName.Text.Trim(), txtBillingMobileNumber.Text.Trim());
		}
		/// <summary>
		/// Shows the loader and starts the save without awaiting it. OnUpdateUserProfile hides the
		/// loader when the result is handled.
		/// </summary>
		protected void UpdateUserProfile(string firstName, string lastName, string mobile)
		{
			((LobbyView)this.mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));
			_BillingViewModel.UpdateUserProfile(firstName, lastName, mobile);

		}

		public void OnUpdateUserProfile(UserProfileEntity response)
		{
			// A null response, or one with res_get false, shows a generic retry alert. Otherwise
			// status "true" locks the form through UpdatedUI. A "false" status with error
			// "invalidwebtoken" goes to the view model's token-expiry handling, and any other
			// "false" shows the server message under the form.
			if (response != null && response.res_get)
			{
				try
				{
					((LobbyView)this.mActivity).OnShowLoader(new LobbyLoaderMessage(this, false, ""));
					if (response.status.ToLower().Trim().Equals("true"))
					{
						
						UpdatedUI();
					}

					else if (response.status.ToLower().Equals("false"))
					{
						if (!string.IsNullOrEmpty(response.error) && response.error.ToLower().Equals("invalidwebtoken"))
						{
							this._BillingViewModel.OnServerTokenExpired();
						}
						else
						{
							erBillingInfoMsg.Text = response.msg;
							erBillingInfoMsg.Visibility = ViewStates.Visible;
						}
					}
				}
				catch (Exception)
				{
				}
			}
			else
			{
				try
				{
					((LobbyView)this.mActivity).OnShowLoader(new LobbyLoaderMessage(this, false, ""));
					((LobbyView)this.mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please try after some time .","billing_ok"));
				}
				catch (Exception ex)
				{
					App.Logger.ReportException(ex, "Billing fragment View OnUpdateUserProfile");
				}
			}
		}
		/// <summary>
		/// Locks both names, and the mobile field if it was still editable, revealing that field's
		/// Verify link because a newly saved number is unverified. Navigation to buy chips needs
		/// locked names and email plus a hidden email Verify link; the mobile field's state is not
		/// part of the test.
		/// </summary>
		public void UpdatedUI()
		{
			txtBillingFirstName.Enabled = false;
			txtBillingFirstName.Focusable = false;
			txtBillingLastName.Enabled = false;
			txtBillingLastName.Focusable = false;
			if(txtBillingMobileNumber.Enabled)
			{
				txtBillingMobileNumberVerify.Visibility = ViewStates.Visible;
				txtBillingMobileNumber.Enabled = false;
				txtBillingMobileNumber.Focusable = false;
			}

			//checking all fields are disabled or not
			if (!txtBillingFirstName.Enabled
				&& !txtBillingLastName.Enabled
				&& !txtBillingEmail.Enabled && txtBillingEmailVerify.Visibility==ViewStates.Gone && this.mActivity!=null)
			{
				((LobbyView)this.mActivity).OnGoToBuyChipsScreen(new OnGoToBuyChipsScreenMessage(this, true));
			}

		}
		/// <summary>
		/// Hides the keyboard for whichever form field has focus, then reapplies immersive mode.
		/// </summary>
		private void CloseKeyboard()
		{
			if (this.txtBillingFirstName != null && this.txtBillingFirstName.IsFocused)
			{
				InputMethodManager manager = (InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
				manager.HideSoftInputFromWindow(this.txtBillingFirstName.WindowToken, 0);
			}
			if (this.txtBillingLastName != null && this.txtBillingLastName.IsFocused)
			{
				InputMethodManager manager = (InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
				manager.HideSoftInputFromWindow(this.txtBillingLastName.WindowToken, 0);
			}
			if (this.txtBillingEmail != null && this.txtBillingEmail.IsFocused)
			{
				InputMethodManager manager = (InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
				manager.HideSoftInputFromWindow(this.txtBillingEmail.WindowToken, 0);
			}
			if (this.txtBillingMobileNumber != null && this.txtBillingMobileNumber.IsFocused)
			{
				InputMethodManager manager = (InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
				manager.HideSoftInputFromWindow(this.txtBillingMobileNumber.WindowToken, 0);
			}
			ImmersiveMode();
		}
		/// <summary>
		/// ORs the flags into the current visibility, so flags already set are kept.
		/// ImmersiveSticky lets system bars that were swiped into view hide again on their own.
		/// </summary>
		public void ImmersiveMode()
		{
			View decorView = mActivity.Window.DecorView;
			var uiOptions = (int)decorView.SystemUiVisibility;

			uiOptions |= (int)SystemUiFlags.LayoutStable;
			uiOptions |= (int)SystemUiFlags.LayoutHideNavigation;
			uiOptions |= (int)SystemUiFlags.LayoutFullscreen;
			uiOptions |= (int)SystemUiFlags.HideNavigation;
			uiOptions |= (int)SystemUiFlags.Fullscreen;
			uiOptions |= (int)SystemUiFlags.ImmersiveSticky;
			decorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
		}
		private static bool emailValidator(string mailAddress)
		{
			Pattern emailPattern = Pattern.Compile(
				"^([a-zA-Z0-9_\\-\\.]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([a-zA-Z0-9\\-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$");
			Java.Util.Regex.Matcher mathcer = emailPattern.Matcher(mailAddress);
			return mathcer.Matches();
		}
		#endregion
	}
}
