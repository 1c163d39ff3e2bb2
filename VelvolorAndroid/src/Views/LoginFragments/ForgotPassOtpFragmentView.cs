/*
 * Second step of password recovery: the user enters the OTP sent for the account, can request a
 * new one, or goes back to login. Verify and resend both run commands on the shared LoginViewModel
 * with its OtpRequest. Both disable the buttons and show a please-wait layout until a
 * ShowErrorMessage arrives through the messenger. ErrorMsgVisible treats a "SECONDTIME" message as
 * a completed resend and restarts the countdown; it shows any other message as an error. A
 * System.Timers.Timer counts down four minutes of GlobalApp server time, updating a mm:ss label
 * once a second. When the time runs out it opens a timeout popup and enables the resend link. The
 * timer and the subscription are released in OnDestroyView so neither outlives the views they
 * touch.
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
    public class ForgotPassOtpFragmentView : MvxFragment
    {
        View view;
        global::Android.Graphics.Typeface calibariRegular, calibariBold;
        Activity mActivity;
        LinearLayout llPleaseWaitRegister;
        ProgressBar registerProgressbar;
        /// <summary>
        /// Static, so every instance shares the last network result stored in it.
        /// </summary>
        static NetworkEntity networkEntity;
        TextView txtError, lblrecievemsg, lblotp, lblnotreceive;
        TextView lblresendotp, lblotptimer, lblResult;
        System.Timers.Timer OtpTimer;
        /// <summary>
        /// Deadline on the GlobalApp.Current.ServerDateTime clock, not device time; set by
        /// InitiateOtpTimer.
        /// </summary>
        DateTime otpTimeoutTime;
        public IMvxMessenger messenger;
        MvxSubscriptionToken ShowErrorMsgToken;
        EditText edtotp;
        Button btnotpok, btnbackotrecieve;
        RelativeLayout OtpPopupContentHolder;
        public LoginViewModel _LoginViewModel
        {
            get { return (LoginViewModel)base.ViewModel; }
            set => base.ViewModel = value;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            // Resolved in OnCreate, before OnCreateView subscribes with it.
            messenger = Mvx.Resolve<IMvxMessenger>();
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            view = this.BindingInflate(Resource.Layout.forgotpassotp_layout, null);
            if (view != null)
            {
                this.ClearAllBindings();
                var set = this.CreateBindingSet<ForgotPassOtpFragmentView, LoginViewModel>();

                calibariRegular = Typeface.CreateFromAsset(mActivity.Assets, "fonts/AvantiPro_0.ttf");
                calibariBold = Typeface.CreateFromAsset(mActivity.Assets, "fonts/PaddingtonSC_0.ttf");

                lblrecievemsg = view.FindViewById<TextView>(Resource.Id.lblrecievemsg);
                lblotp = view.FindViewById<TextView>(Resource.Id.lblotp);
                lblnotreceive = view.FindViewById<TextView>(Resource.Id.lblnotreceive);
                lblresendotp = view.FindViewById<TextView>(Resource.Id.lblresendotp);
                lblotptimer = view.FindViewById<TextView>(Resource.Id.lblotptimer);
                lblResult = view.FindViewById<TextView>(Resource.Id.lblResult);
                edtotp = view.FindViewById<EditText>(Resource.Id.edtotp);
                btnotpok = view.FindViewById<Button>(Resource.Id.btnotpok);
                btnbackotrecieve = view.FindViewById<Button>(Resource.Id.btnbackotrecieve);

                edtotp.SetImeActionLabel("Done", ImeAction.Done);

                // Removing before the later += keeps each handler attached at most once per
                // button, even if this code runs again on the same view.
                btnotpok.Click -= Btnotpok_Click;
                btnbackotrecieve.Click -= Btnbackotrecieve_Click;

                llPleaseWaitRegister = view.FindViewById<LinearLayout>(Resource.Id.LinearLayoutPleaseWaitregister);
                registerProgressbar = view.FindViewById<ProgressBar>(Resource.Id.progressbarForgotPass);
                OtpPopupContentHolder = view.FindViewById<RelativeLayout>(Resource.Id.OtpPopupContentHolder);

                btnotpok.Click += Btnotpok_Click;
                btnbackotrecieve.Click += Btnbackotrecieve_Click;

                lblrecievemsg.SetTypeface(calibariRegular, TypefaceStyle.Bold);
                lblotp.SetTypeface(calibariRegular, TypefaceStyle.Bold);
                lblnotreceive.SetTypeface(calibariRegular, TypefaceStyle.Bold);
                lblresendotp.SetTypeface(calibariRegular, TypefaceStyle.Bold);
                lblotp.SetTypeface(calibariRegular, TypefaceStyle.Bold);
                lblotptimer.SetTypeface(calibariRegular, TypefaceStyle.Bold);
                btnotpok.SetTypeface(calibariBold, TypefaceStyle.Normal);
                btnbackotrecieve.SetTypeface(calibariBold, TypefaceStyle.Normal);
                lblResult.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                edtotp.SetTypeface(calibariRegular, TypefaceStyle.Normal);

                lblresendotp.Click -= Lblresendotp_Click;
                lblresendotp.Click += Lblresendotp_Click;
                // The countdown only starts when UserRecoverInfo is set. It starts with the resend
                // link greyed (#333333) and disabled until time runs out or the popup is
                // dismissed.
                if (_LoginViewModel.UserRecoverInfo != null)
                {
                    lblotptimer.Text = "00:00";
                    // Shows OtpRequest.OtpValue as the destination of the OTP; it throws if
                    // OtpRequest is null while UserRecoverInfo is set.
                    lblrecievemsg.Text = $"An OTP has been sent to \n\n {_LoginViewModel.OtpRequest.OtpValue}";
                    lblresendotp.SetText(global::Android.Text.Html.FromHtml("Click on <b><font color='#333333'>\"<u>Resend</u>\"</font></b>"), TextView.BufferType.Spannable);
                    lblResult.Visibility = ViewStates.Invisible;
                    // Stops any previous timer before starting a new one, so two timers never
                    // write the label at once.
                    ClearOtpTimer();
                    InitiateOtpTimer();
                    lblresendotp.Enabled = false;
                }

                // A strong reference keeps this handler alive without the token being held, so the
                // Unsubscribe in OnDestroyView is what stops it.
                ShowErrorMsgToken = messenger.SubscribeOnMainThread<ShowErrorMessage>(ErrorMsgVisible, MvxReference.Strong);
                System.Console.WriteLine("forgot pass on create view works");
            }
            return view;
        }

        /// <summary>
        /// Marks the request "SECONDTIME" so the reply is routed to the resend branch of
        /// ErrorMsgVisible. Both buttons stay disabled until that reply arrives. If OtpRequest is
        /// null, nothing is sent and the overlay and disabled buttons stay as they are.
        /// </summary>
        private void Lblresendotp_Click(object sender, EventArgs e)
        {
            HideKeyboard();
            lblResult.Visibility = ViewStates.Invisible;
            llPleaseWaitRegister.Visibility = ViewStates.Visible;
            edtotp.Text = string.Empty;
            btnotpok.Enabled = false;
            btnbackotrecieve.Enabled = false;
            if (_LoginViewModel.OtpRequest != null)
            {
                _LoginViewModel.OtpRequest.RequestFor = "SECONDTIME";
                _LoginViewModel.RequestForOtp.Execute(_LoginViewModel.OtpRequest);
            }
        }

        /// <summary>
        /// Stops the countdown before leaving, so its Elapsed handler no longer updates labels once
        /// the screen is gone.
        /// </summary>
        private void Btnbackotrecieve_Click(object sender, EventArgs e)
        {
            ClearOtpTimer();
            ((LoginView)mActivity).CloseKeyBoard();
            _LoginViewModel.GoToLogin.Execute(null);
        }

        /// <summary>
        /// A blank or all-space entry only shows an inline message. Otherwise the trimmed OTP is
        /// stored on OtpRequest and sent to VarifyOtp. The buttons are re-enabled only when
        /// ErrorMsgVisible receives the result.
        /// </summary>
        private void Btnotpok_Click(object sender, EventArgs e)
        {
            HideKeyboard();
            lblResult.Visibility = ViewStates.Invisible;

            if (string.IsNullOrEmpty(edtotp.Text.Trim()))
            {
                lblResult.Text = "Please enter OTP";
                lblResult.Visibility = ViewStates.Visible;
                return;
            }
            llPleaseWaitRegister.Visibility = ViewStates.Visible;
            btnotpok.Enabled = false;
            btnbackotrecieve.Enabled = false;
            _LoginViewModel.OtpRequest.OTPText = edtotp.Text.Trim();
            _LoginViewModel.VarifyOtp.Execute(_LoginViewModel.OtpRequest);
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        #region "Timer Logic"

        /// <summary>
        /// Unhooks Elapsed before Dispose, so a tick already queued cannot reach the handler.
        /// Nulling the field makes a repeated call a no-op.
        /// </summary>
        private void ClearOtpTimer()
        {
            if (OtpTimer != null)
            {
                OtpTimer.Elapsed -= OtpTimer_Elapsed;
                OtpTimer.Dispose();
                OtpTimer = null;
            }
        }
        private void InitiateOtpTimer()
        {
            otpTimeoutTime = GlobalApp.Current.ServerDateTime.AddMinutes(4);
            // The interval is in milliseconds: one tick per second.
            OtpTimer = new System.Timers.Timer(1000);
            OtpTimer.Elapsed += OtpTimer_Elapsed;
            OtpTimer.Enabled = true;
        }
        /// <summary>
        /// Elapsed runs on a thread-pool thread, so every view change is posted through
        /// RunOnUiThread. Example: with server time 2 min 5 s before otpTimeoutTime, ts is 00:02:05
        /// and the label reads "02:05". At exactly the deadline, Compare returns 0 and the label
        /// shows "00:00" one last time. The next tick falls through to the timeout branch.
        /// </summary>
        private void OtpTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            var serverTime = GlobalApp.Current.ServerDateTime;
            // The clock is read again here and in the next statement, so serverTime, the
            // comparison and ts can each see a slightly different moment.
            if (DateTime.Compare(GlobalApp.Current.ServerDateTime, otpTimeoutTime) <= 0)
            {
                TimeSpan ts = otpTimeoutTime - GlobalApp.Current.ServerDateTime;
                Console.WriteLine("server date time " + serverTime.ToLongDateString() + serverTime.ToLongTimeString() + " timeout value " + otpTimeoutTime + " time span " + ts.ToString());
                mActivity.RunOnUiThread(() =>
                {
                    lblotptimer.Text = ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
                });
                return;
            }
            mActivity.RunOnUiThread(() =>
            {
                lblResult.Visibility = ViewStates.Visible;
                lblResult.Text = "";
                lblotptimer.Text = "00:00";
                // Stops the timer inside the posted action so the timeout popup is opened only
                // once. Ticks already queued before this runs can still reach the handler.
                ClearOtpTimer();
                ShowOtpTimeOutPopUp();
                // Switches the link to the highlighted (#F6C123) form and enables it, the opposite
                // of the disabled state set at start and after a resend.
                lblresendotp.SetText(global::Android.Text.Html.FromHtml("Click on \"<b><font color='#F6C123'><u>Resend</u></font></b>\""), TextView.BufferType.Spannable);
                lblresendotp.Enabled = true;
            });
        }

        #endregion

        /// <summary>
        /// Inflates the timeout layout to fill OtpPopupContentHolder. The popup offers dismiss,
        /// which re-enables resend and stays on this screen, or going back to login.
        /// </summary>
        private void ShowOtpTimeOutPopUp()
        {
            RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
            View v = null;
            v = mActivity.LayoutInflater.Inflate(Resource.Layout.OtpTimeOutPopUp, null);
            v.LayoutParameters = lp;
            // Searched within the popup view v, so this is the popup's own button, not the
            // btnotpok found in OnCreateView.
            var btndismiss = v.FindViewById<Button>(Resource.Id.btnotpok);
            v.FindViewById<TextView>(Resource.Id.otptimeouthead).SetTypeface(calibariBold, TypefaceStyle.Bold);
            v.FindViewById<TextView>(Resource.Id.otptimeoutmsg).SetTypeface(calibariRegular, TypefaceStyle.Normal);
            v.FindViewById<TextView>(Resource.Id.btnotpok).SetTypeface(calibariRegular, TypefaceStyle.Normal);
            btndismiss.Click += (a, b) =>
            {
                HideKeyboard();
                OtpPopupContentHolder.RemoveAllViews();
                OtpPopupContentHolder.Visibility = ViewStates.Gone;
                lblresendotp.SetText(global::Android.Text.Html.FromHtml("Click on \"<b><font color='#F6C123'><u>Resend</u></font></b>\""), TextView.BufferType.Spannable);
                lblresendotp.Enabled = true;
            };
            v.FindViewById<Button>(Resource.Id.btngotologinpage).Click += (a, b) =>
            {
                OtpPopupContentHolder.RemoveAllViews();
                OtpPopupContentHolder.Visibility = ViewStates.Gone;
                ClearOtpTimer();
                ((LoginView)mActivity).CloseKeyBoard();
                _LoginViewModel.GoToLogin.Execute(null);
            };

            // Clearing the holder first keeps only one popup in it at a time.
            OtpPopupContentHolder.RemoveAllViews();
            OtpPopupContentHolder.AddView(v);
            // A clickable holder consumes the touches over it, so the controls beneath the popup
            // cannot be tapped while it shows.
            OtpPopupContentHolder.Clickable = true;
            OtpPopupContentHolder.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Completes whatever Lblresendotp_Click or Btnotpok_Click started: both branches hide the
        /// overlay and re-enable the buttons. The "SECONDTIME" branch also greys out resend again
        /// and restarts the four-minute countdown from the current server time.
        /// </summary>
        private void ErrorMsgVisible(ShowErrorMessage obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj.MessageFor == "SECONDTIME")
            {
                llPleaseWaitRegister.Visibility = ViewStates.Gone;
                lblResult.Visibility = ViewStates.Visible;
                lblresendotp.SetText(global::Android.Text.Html.FromHtml("Click on <b><font color='#333333'>\"<u>Resend</u>\"</font></b>"), TextView.BufferType.Spannable);
                lblresendotp.Enabled = false;
                lblResult.Text = "";
                btnotpok.Enabled = true;
                btnbackotrecieve.Enabled = true;
                ClearOtpTimer();
                InitiateOtpTimer();
            }
            else
            {
                llPleaseWaitRegister.Visibility = ViewStates.Gone;
                lblResult.Visibility = ViewStates.Visible;

                lblResult.Text = obj.Msg;
                btnotpok.Enabled = true;
                btnbackotrecieve.Enabled = true;
            }
        }
        public override void OnAttach(Context context)
        {
            mActivity = (Activity)context;
            base.OnAttach(context);
        }
        public override void OnDestroy()
        {
            _LoginViewModel.SignUpError = string.Empty;
            base.OnDestroy();
        }
        public override void OnDestroyView()
        {
            base.OnDestroyView();
            messenger.Unsubscribe<ShowErrorMessage>(ShowErrorMsgToken);
            _LoginViewModel.SignUpError = string.Empty;
            _LoginViewModel.LoginError = string.Empty;
            ClearOtpTimer();
        }
        /// <summary>
        /// Acts only when edtotp has focus; otherwise the keyboard is left as it is.
        /// </summary>
        private void HideKeyboard()
        {
            if (edtotp != null && edtotp.IsFocused)
            {
                // "input_method" is the value of Context.InputMethodService.
                var im = (InputMethodManager)mActivity.GetSystemService("input_method");
                im.HideSoftInputFromWindow(edtotp.WindowToken, HideSoftInputFlags.None);
            }
        }
    }
}
