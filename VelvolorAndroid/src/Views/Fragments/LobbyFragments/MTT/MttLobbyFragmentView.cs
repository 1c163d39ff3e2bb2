/*
 * Drives a tournament lobby fragment made of a content area that shows one screen at a time, a
 * five-slot tab bar, and a single register button whose text doubles as its state. OnAttach stores
 * the LobbyView host, then OnCreateView inflates the views, loads fonts and calls
 * SetDefaultTourneyStatus, which runs through AddDefaultHeader into SetRegistrationButtonLabel and
 * CommonContentScreen; header taps go through LoadContentScreen back into CommonContentScreen. The
 * tab order lives in the application-wide GlobalApp.Current.navbarItemlist, which
 * CommonContentScreen clears and AddElementsInNavBarList refills so the selected screen sits at
 * entry 2. Button state comes from view-model flags, two one-second timers and six messenger
 * subscriptions, and all of them funnel into ShowButtonLabel. OnDestroyView must release the
 * subscriptions and timers that OnCreateView and the status code create.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Timers;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;

using Java.Lang;
using Java.Util;
using Java.Util.Regex;

using MonoRummy;
using MonoRummy.Global;
using MonoRummy.Messanger;
using MonoRummy.Services;
using MonoRummy.ViewModels;

using mtt;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.ExtensionMethods;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.MTT
{
    /// <summary>
    /// Fragment view for TourneyLobbyViewModel. It casts its host to LobbyView in many places,
    /// reading FullPopUpHolder, MttPopupHolder, chkEntryChipCheckBoxes and _LobbyViewModel from it,
    /// so it works only inside that activity. Fields that hold views are filled in OnCreateView and
    /// are meaningful only until OnDestroyView. The timers and subscriptions created in between
    /// post work that touches those views.
    /// </summary>
    public class MttLobbyFragmentView : MvxFragment<TourneyLobbyViewModel>
    {
        /// <summary>
        /// Selects the layout that ShowAlertBox builds. OK inflates view_tourney_alertdialog with
        /// one dismiss button. CONFIRM inflates view_tourney_confirm with two buttons, one of which
        /// runs the action named by msgFor before closing.
        /// </summary>
        public enum AlertType
        {
            OK,
            CONFIRM
        }
        /// <summary>
        /// Root of the lobby layout inflated in OnCreateView and returned to the framework.
        /// ShowLoyalityPopUp, ShowRegistrationPopUp, ShowAlertBox and the rebuy click handler each
        /// declare a local also named view, which hides this field inside them, so none of them
        /// touch the lobby root.
        /// </summary>
        public View view;
        /// <summary>
        /// Host activity, stored in OnAttach before OnCreateView runs. It is used to inflate every
        /// screen and popup, read font assets and dimensions, resolve drawable ids by name, and
        /// post timer and message work with RunOnUiThread.
        /// </summary>
        Activity mActivity;

        /// <summary>
        /// Four side tab buttons plus the centre icon. The screen a side button opens is not fixed:
        /// it is whatever label sits at list index 0, 1, 3 or 4 after the last CommonContentScreen
        /// call.
        /// </summary>
        ImageView btnHeader1, btnHeader2, btnHeader3, btnHeader4, imgHeaderSelected;
        /// <summary>
        /// The Text, enabled state, background and Click handler of this button hold the
        /// registration state for the whole class. Apart from the starting text set in
        /// OnCreateView, only ShowButtonLabel changes them. The click handler, the registration
        /// popup OK and several message handlers read Text back to decide what to do.
        /// </summary>
        Button btnTourneyRegister;
        TextView txtSelectedText, txtTourneyRunningMsg;
        /// <summary>
        /// Points at the registered-player value of the most recently built Registration Info
        /// screen. It is null until that screen has been built once, which is why
        /// UpdateRegisteredUserCount checks it.
        /// </summary>
        TextView txtregplayersvalue;
        /// <summary>
        /// Label constants compared with the button Text. REG, UNREG, JOIN and KNOWMORE are
        /// compared with ==, so the button must carry exactly these strings. ShowButtonLabel writes
        /// them unchanged, except that it may add a countdown to LATEREG.
        /// </summary>
        public string REG = "REGISTER NOW";
        public string UNREG = "UNREGISTER NOW";
        public string JOIN = "JOIN YOUR TABLE";
        /// <summary>
        /// Matched with Contains rather than == because an enabled late-registration label can
        /// carry a countdown suffix, for example "LATE REGISTRATION 00:17:55".
        /// </summary>
        public string LATEREG = "LATE REGISTRATION";
        public string RENTER = "RE-ENTER";
        /// <summary>
        /// Label shown whenever notEligible is true. A tap on it reopens the ineligibility popup
        /// through ShowLoyalityPopUp with the stored message.
        /// </summary>
        public string KNOWMORE = "KNOW MORE";
        /// <summary>
        /// Countdown text in hh:mm:ss form. MttLateRegTimer_Elapsed writes it each second and
        /// ShowButtonLabel reads it. It is set back to empty once late registration has closed, so
        /// later LATEREG labels show no time.
        /// </summary>
        string LateRegisterTimer = string.Empty;
        LinearLayout llTourneyContainer;
        RelativeLayout FullPopUpContentHolder;
        /// <summary>
        /// Message for the ineligibility popup. ShowLoyalityPopUp overwrites it with the message it
        /// is given, so the KNOW MORE tap repeats the latest message rather than this initial text.
        /// </summary>
        string clubTourneyMsg = "This account is not eligible for this tournament.";
        /// <summary>
        /// Assigned from LobbyView's list inside the registration popup OK handler.
        /// ShowRegistrationPopUp fills the list on LobbyView itself, and this field only picks it
        /// up at tap time.
        /// </summary>
        public List<CheckBox> chkEntryChipCheckBoxes;
        /// <summary>
        /// Fonts created from assets in OnCreateView. Every screen builder, popup and row here
        /// applies them, so none of those builders can run before OnCreateView.
        /// </summary>
        Typeface typefaceAvanti;
        Typeface typefacePaddington;
        Typeface typefacePaddingtonBold;
        /// <summary>
        /// Eligibility switch. It is set to true only in ShowLoyalityPopUp and is not reset
        /// anywhere in this class. SetRegistrationButtonLabel, EnableDisableLateReg,
        /// OnSetRegistrationButtonLabel, OnEnableDisableRegistration and
        /// EnableDisableRegisterButton each test it first and show KNOW MORE instead of any other
        /// label.
        /// </summary>
        public bool notEligible = false;
        /// <summary>
        /// Late-registration countdown timer. InitiateLateRegTimer creates it, and ClearMttTimer or
        /// OnDestroyView releases it. It is null whenever no countdown exists, which is the
        /// condition every release path tests.
        /// </summary>
        public System.Timers.Timer MttLateRegTimer;
        /// <summary>
        /// Timer that refreshes the running-time message. It is created only in the RUNNING branch
        /// of SetDefaultTourneyStatus. It is disposed when a new one replaces it, by its own tick
        /// when the start is still ahead, by the COMPLETE branches, or by OnDestroyView.
        /// </summary>
        public System.Timers.Timer TourneyRunningTimer;
        /// <summary>
        /// Messenger resolved in OnCreateView. OnDestroyView uses it to unsubscribe, so it is
        /// needed for the whole view lifetime.
        /// </summary>
        private IMvxMessenger _Messenger;
        /// <summary>
        /// Subscription tokens, kept so OnDestroyView can hand each one back to Unsubscribe for its
        /// own message type.
        /// </summary>
        MvxSubscriptionToken ShowRegistrationMsgToken;
        MvxSubscriptionToken EnableDisableRegistrationToken;
        MvxSubscriptionToken SetRegistrationButtonLabelToken;
        MvxSubscriptionToken MttDisableRegButtonToken;
        MvxSubscriptionToken DisableLateRegistrationToken;
        MvxSubscriptionToken UpdateRegisteredUserToken;
        MvxSubscriptionToken TourneyClubResponseToken;
        /// <summary>
        /// Typed alias over the MvvmCross ViewModel property. Setting it swaps the bound view
        /// model, and every status, flag and data read in this class goes through this property.
        /// </summary>
        public TourneyLobbyViewModel _TourneyViewModel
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
		/// <summary>
		/// Only logs and calls the base. No view, timer or subscription exists yet; those are
		/// created in OnCreateView.
		/// </summary>
		public override void OnCreate(Bundle savedInstanceState)
		{
			Console.WriteLine("MttLobbyFragmentView OnCreate " + DateTime.Now.TimeOfDay);
			base.OnCreate(savedInstanceState);
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "Oncreate");
		}

		/// <summary>
		/// Builds the lobby for one view lifetime. It inflates the layout, wires the header
		/// buttons, applies fonts, draws the initial status and subscribes six message handlers. It
		/// runs again each time the fragment's view is recreated, which is why OnDestroyView
		/// releases the same subscriptions and timers.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
			// Resolved before base.OnCreateView and before any Subscribe call below.
			_Messenger = Mvx.Resolve<IMvxMessenger>();
			// The value returned by the base call is not used. The view returned below is the one
			// inflated with BindingInflate, so MvvmCross bindings declared in view_mtt_lobby are
			// attached to it.
			base.OnCreateView(inflater, container, savedInstanceState);

            // attachToRoot is false, so the framework adds the returned view to the container
            // itself.
            view = this.BindingInflate(Resource.Layout.view_mtt_lobby, container, false);

            // FindViewById returns null for an id missing from view_mtt_lobby, and the Click
            // subscriptions just below would then throw a NullReferenceException.
            btnHeader1 = view.FindViewById<ImageView>(Resource.Id.imgHeader1mtt);
            btnHeader2 = view.FindViewById<ImageView>(Resource.Id.imgHeader2mtt);
            btnHeader3 = view.FindViewById<ImageView>(Resource.Id.imgHeader3mtt);
            btnHeader4 = view.FindViewById<ImageView>(Resource.Id.imgHeader4mtt);
            imgHeaderSelected = view.FindViewById<ImageView>(Resource.Id.imgHeaderSelectedMtt);
            txtSelectedText = view.FindViewById<TextView>(Resource.Id.tvcategory);
            llTourneyContainer = view.FindViewById<LinearLayout>(Resource.Id.llTourneyContainer);
            btnHeader1.Click += BtnHeader1_Click;
            btnHeader2.Click += BtnHeader2_Click;
            btnHeader3.Click += BtnHeader3_Click;
            btnHeader4.Click += BtnHeader4_Click;
            btnTourneyRegister = view.FindViewById<Button>(Resource.Id.btnTourneyRegister);
            // Starting text, equal to REG. No Click handler is attached yet; the button becomes
            // tappable only when ShowButtonLabel runs with IsEnabled true. When the
            // closed-registration branch of SetRegistrationButtonLabel runs on the first pass, it
            // finds this text and greys REGISTER NOW.
            btnTourneyRegister.Text = "REGISTER NOW";
            txtTourneyRunningMsg = view.FindViewById<TextView>(Resource.Id.txtTourneyRunningMsg);
            FullPopUpContentHolder = view.FindViewById<RelativeLayout>(Resource.Id.FullPopUpHolder);
            // mActivity is set in OnAttach, which runs before OnCreateView, so the assets are
            // reachable here.
            typefaceAvanti = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
            typefacePaddington = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");

            txtSelectedText.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
            btnTourneyRegister.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
            txtTourneyRunningMsg.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
            // Must come after every view lookup and typeface above. It builds the content and the
            // button state from those fields.
            SetDefaultTourneyStatus();
            #region Subscribers
            // These three are delivered on the publishing thread, so their handlers post to the UI
            // thread themselves. The three below use SubscribeOnMainThread and touch views
            // directly.
            ShowRegistrationMsgToken = _Messenger.Subscribe<ShowRegistrationMsg>(OnRegistrationMessage, MvxReference.Strong);
            EnableDisableRegistrationToken = _Messenger.Subscribe<EnableDisableRegistration>(OnEnableDisableRegistration, MvxReference.Strong);
            SetRegistrationButtonLabelToken = _Messenger.Subscribe<SetRegistrationButtonLabel>(OnSetRegistrationButtonLabel, MvxReference.Strong);

            // Strong references keep this fragment alive as long as the messenger holds the token.
            // Each token must be unsubscribed in OnDestroyView, or messages would reach a fragment
            // whose views are gone.
            MttDisableRegButtonToken = _Messenger.SubscribeOnMainThread<MttDisableRegButton>(EnableDisableRegisterButton, MvxReference.Strong);
            DisableLateRegistrationToken = _Messenger.SubscribeOnMainThread<DisableLateRegistration>(LevelChangeDisableLateRegistration, MvxReference.Strong);
            UpdateRegisteredUserToken = _Messenger.SubscribeOnMainThread<UpdateRegisteredUser>(UpdateRegisteredUserCount, MvxReference.Strong);
            #endregion
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "OncreateView");
			return view;

		}

        /// <summary>
        /// Public entry point for the ineligibility popup, also called by the KNOW MORE tap. It
        /// stores the message, sets notEligible and shows the popup in the host's FullPopUpHolder.
        /// It does not relabel the button itself; KNOW MORE appears on the next call to any of the
        /// label paths.
        /// </summary>
        public void ShowLoyalityPopUp(string msg, string roomName)
        {
			clubTourneyMsg = msg;
            // Marking the account ineligible is sticky for this fragment. Every later label update
            // shows KNOW MORE instead.
            notEligible = true;
            // This popup uses FullPopUpHolder, while alerts and the registration popup use
            // MttPopupHolder, so the two kinds can be open together.
            RelativeLayout  FullPopUpHolder = ((LobbyView)this.mActivity).FullPopUpHolder;
            RelativeLayout.LayoutParams rp = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            // This local hides the fragment's view field; only the popup layout is built here.
            View view = null;
            view = mActivity.LayoutInflater.Inflate(Resource.Layout.view_mtt_custompopup, null);
            view.LayoutParameters = rp;

            // The custom popup layout has a text area and a late-registration action area. This
            // popup shows the text area and removes the action area.
            view.FindViewById<LinearLayout>(Resource.Id.llCustomPopupTextholder).Visibility = ViewStates.Visible;
            view.FindViewById<RelativeLayout>(Resource.Id.rlLateRegCustomPopupActionHolder).Visibility = ViewStates.Gone;

            Button btn = view.FindViewById<Button>(Resource.Id.btnCustomPopupOk);
            ImageView btnClose = view.FindViewById<ImageView>(Resource.Id.btnCustomPopupClose);
            TextView txtknowmore = view.FindViewById<TextView>(Resource.Id.txtknowmore);

            TextView t = view.FindViewById<TextView>(Resource.Id.txtCustomPopupHeaderText);
            TextView t1 = view.FindViewById<TextView>(Resource.Id.txtCustomPopupMsg);
            // The header reads INFO here, unlike ShowAlertBox, which writes Alert into the same
            // header id.
            t.Text = "INFO";
            t1.Text = clubTourneyMsg;

            // The underline comes from the HTML u tag, and the Spannable buffer keeps that span on
            // the text.
            txtknowmore.SetText(Html.FromHtml("<u>Know more</u>"), TextView.BufferType.Spannable);
            // Both the Know more link and OK close this popup and open KnowMorePopUp. The bool
            // passed tells it which control was used.
            txtknowmore.Click += (a, b) =>
            {
                FullPopUpHolder.RemoveAllViews();
                FullPopUpHolder.Visibility = ViewStates.Gone;
                ((LobbyView)this.mActivity).KnowMorePopUp(roomName, true);
               

            };
            btn.Click += (a, b) =>
            {
                FullPopUpHolder.RemoveAllViews();
                FullPopUpHolder.Visibility = ViewStates.Gone;
                ((LobbyView)this.mActivity).KnowMorePopUp(roomName, false);

            };
            // Close only hides the popup and does not open KnowMorePopUp. notEligible stays set
            // whichever control is used.
            btnClose.Click += (a, b) =>
            {
                FullPopUpHolder.RemoveAllViews();
                FullPopUpHolder.Visibility = ViewStates.Gone;
            };

            btn.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
            txtknowmore.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
            t.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
            t1.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);

            // Anything already in FullPopUpHolder, such as an earlier copy of this popup or the
            // rebuy details, is removed first, so that holder shows one popup at a time.
            FullPopUpHolder.RemoveAllViews();
            FullPopUpHolder.AddView(view);
            FullPopUpHolder.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// First lifecycle call that receives the host. The cast to LobbyView throws
        /// InvalidCastException for any other host, so a wrong host fails here rather than at the
        /// first popup.
        /// </summary>
        public override void OnAttach(Context context)
        {
			Console.WriteLine("MttLobbyFragmentView OnAttach" + DateTime.Now.TimeOfDay);
			App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "OnAttach");
            // The fragment is only ever hosted by LobbyView. The code later casts mActivity to
            // LobbyView for its popup holders and check box list.
            mActivity = (LobbyView)context;
            base.OnAttach(context);
        }

        public override void OnStart()
        {
			base.OnStart();
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "OnStart");
        }

        public override void OnDestroy()
        {
			App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "OnDestroy");
			base.OnDestroy();
        }

        /// <summary>
        /// Undoes the subscriptions made in OnCreateView and stops both timers. Both timer fields
        /// are set back to null, matching the null tests that ClearMttTimer and
        /// SetDefaultTourneyStatus use.
        /// </summary>
        public override void OnDestroyView()
        {
			App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "OnDestroyView");
            #region Unsubscribers
            // Must mirror the six subscriptions in OnCreateView. A subscription added there
            // without an unsubscribe here keeps the destroyed view's handlers firing.
            _Messenger.Unsubscribe<ShowRegistrationMsg>(ShowRegistrationMsgToken);
            _Messenger.Unsubscribe<EnableDisableRegistration>(EnableDisableRegistrationToken);
            _Messenger.Unsubscribe<SetRegistrationButtonLabel>(SetRegistrationButtonLabelToken);

            _Messenger.Unsubscribe<MttDisableRegButton>(MttDisableRegButtonToken);
            _Messenger.Unsubscribe<DisableLateRegistration>(DisableLateRegistrationToken);
            _Messenger.Unsubscribe<UpdateRegisteredUser>(UpdateRegisteredUserToken);
            #endregion
            // Timers are disposed with the view because their callbacks write to views that are
            // about to be released.
            if (TourneyRunningTimer != null)
            {
                TourneyRunningTimer.Dispose();
                TourneyRunningTimer = null;
            }
            if (MttLateRegTimer != null)
            {
                MttLateRegTimer.Dispose();
                MttLateRegTimer = null;
            }
            base.OnDestroyView();
        }

        public override void OnStop()
        {
			try
			{
                App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "OnStop");
				// Both the managed and the Java collectors are asked to run when the fragment
				// stops. Only NoSuchPropertyException is swallowed.
				System.GC.Collect();
				// Runtime here is java.lang.Runtime from the Java.Lang import, so Gc asks the Java
				// side of the Android runtime to collect.
				Runtime.GetRuntime().Gc();
			}
			catch (NoSuchPropertyException)
			{
			}
			// Reached after the collections, including when NoSuchPropertyException was caught.
			base.OnStop();

		}

        #region TourneyStatus
        /// <summary>
        /// Redraws the lobby from the view model. It sets up the running-time message for
        /// TourneyStatus REG, RUNNING or COMPLETE, refreshes the host's navigation header, and then
        /// calls AddDefaultHeader(true), which sets the button and rebuilds Registration Info. A
        /// status other than those three leaves the running message as it was. The method is
        /// public, so it can be called again after a status change.
        /// </summary>
        public void SetDefaultTourneyStatus()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "SEtDefaultTourneyStatus");

            /*Show status messages in Text Box so that later on we can show timers as well*/
            if (_TourneyViewModel.TourneyStatus == "REG")
            {
                // Invisible rather than Gone keeps the message's space in the layout, so the
                // content below it does not shift.
                txtTourneyRunningMsg.Visibility = ViewStates.Invisible;
            }
            else if (_TourneyViewModel.TourneyStatus == "RUNNING")
            {
                // Any earlier running timer is disposed before a new one is made, so only one
                // ticks at a time.
                if (TourneyRunningTimer != null)
                {
                    TourneyRunningTimer.Dispose();
                    TourneyRunningTimer = null;
                }
                // The timer starts immediately, with an interval of 1000 ms, so the first tick
                // arrives after one second.
                TourneyRunningTimer = new System.Timers.Timer(1000);
                TourneyRunningTimer.Enabled = true;
                // This runs on a thread-pool thread once per second, so the body is posted to the
                // UI thread before any TextView is touched.
                TourneyRunningTimer.Elapsed += (a, b) =>
                {
                    ((Activity)mActivity).RunOnUiThread(() =>
                    {
                        // Shown on every tick before the comparison; the else branch below hides
                        // it again when the start is still ahead.
                        txtTourneyRunningMsg.Visibility = ViewStates.Visible;
                        // DateTime.Compare returns a negative, zero or positive int. For a start
                        // of 14:00:00 and a server time of 13:59:59 it is negative, so the else
                        // branch runs. At 14:00:00 it is zero, and the running time 00:00:00 is
                        // shown.
                        int comparedResult = DateTime.Compare(GlobalApp.Current.ServerDateTime, GetTourneyStartDate());
                        Console.WriteLine("server date time " +GlobalApp.Current.ServerDateTime + " mtt strat time " + GetTourneyStartDate() + " compare result " + comparedResult);
                        // Server time at or after the scheduled start shows elapsed running time.
                        // For example, start 14:00:00 and server 15:03:07 gives "01:03:07". Server
                        // time before the start hides the message and stops this timer.
                        if(comparedResult >= 0)
                        {
                            // The difference is computed from fresh reads of ServerDateTime and
                            // the start, so it can be a moment later than the instant just
                            // compared.
                            TimeSpan timeDifference = GlobalApp.Current.ServerDateTime - GetTourneyStartDate();
                            if (timeDifference.TotalSeconds >= 0)
                            {
                                // As with the late-registration countdown, Hours drops whole days.
                                // A tournament running 25 h 0 min 3 s shows "01:00:03".
                                int hours = timeDifference.Hours;
                                int minutes = timeDifference.Minutes;
                                int seconds = timeDifference.Seconds;

                                // Hours is 0 to 23 and minutes and seconds are 0 to 59, so each
                                // tens and units split gives exactly two digits. For example, 3
                                // hours gives "0" + "3".
                                string tensHoursPlace = (hours / 10).ToString();
                                string singleHoursPlace = (hours % 10).ToString();

                                string tensMinutesPlace = (minutes / 10).ToString();
                                string singleMinutesPlace = (minutes % 10).ToString();

                                string tensSecondsPlace = (seconds / 10).ToString();
                                string singleSecondsPlace = (seconds % 10).ToString();

                                // The message text is rewritten once per second for as long as
                                // this timer lives.
                                txtTourneyRunningMsg.Text = "(Tournament is running for the last : " + tensHoursPlace + singleHoursPlace + ":" + tensMinutesPlace + singleMinutesPlace + ":" + tensSecondsPlace + singleSecondsPlace + " )";
                            }
                        }
                        else
                        {
                            // A start still in the future both hides the message and ends this
                            // timer. Nothing here restarts it; it comes back only when
                            // SetDefaultTourneyStatus runs again with RUNNING.
                            txtTourneyRunningMsg.Visibility = ViewStates.Invisible;
                            if (TourneyRunningTimer != null)
                            {
                                TourneyRunningTimer.Dispose();
                                TourneyRunningTimer = null;
                            }
                        }
                        
                    });
                };
            }
            else if (_TourneyViewModel.TourneyStatus == "COMPLETE")
            {
                // A finished tournament hides the message and stops any running timer.
                // AddElementsInNavBarList does the same again for COMPLETE.
                txtTourneyRunningMsg.Visibility = ViewStates.Invisible;
                if (TourneyRunningTimer != null)
                {
                    TourneyRunningTimer.Dispose();
                    TourneyRunningTimer = null;
                }
            }

            ((LobbyView)base.Activity).UpdateNavigationHeader(_TourneyViewModel.HeaderText, _TourneyViewModel.TourneyName, "");

            // Passing true first clears the content container and detaches the header clicks. When
            // a view model is present, the rebuild ends on Registration Info.
            AddDefaultHeader(true);
        }

        /// <summary>
        /// Each header handler only logs and passes its button to LoadContentScreen, which looks up
        /// the matching nav list entry.
        /// </summary>
        private void BtnHeader4_Click(object sender, System.EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "BtnHeader4Click");
            LoadContentScreen(MttNavBar.Mttbuttons.btnheader4);
        }
        

        private void BtnHeader3_Click(object sender, System.EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "BtnHeader3Click");
            LoadContentScreen(MttNavBar.Mttbuttons.btnheader3);
        }

        private void BtnHeader2_Click(object sender, System.EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "btnHeader2Click");
            LoadContentScreen(MttNavBar.Mttbuttons.btnheader2);
        }

        private void BtnHeader1_Click(object sender, System.EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "BtnHeader1Click");
            LoadContentScreen(MttNavBar.Mttbuttons.btnheader1);
        }
        #endregion

        /// <summary>
        /// Maps the raw MttStatus.Status to a status key, sets the register button, and rebuilds
        /// the Registration Info screen and tab bar. It then starts the late-registration countdown
        /// when late registration is on and mtst is present, and applies the hands-based level
        /// check. With a null view model it only empties the shared nav list. With the default
        /// false the content and clicks are not cleared first, but CommonContentScreen clears both
        /// anyway.
        /// </summary>
        public void AddDefaultHeader(bool IsFromMttStatus = false)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "AddDefaultHeader from " + IsFromMttStatus);
            if (IsFromMttStatus)
            {
                RemoveClickEvents();
                RemoveContentView();
            }

            // GlobalApp.Current.navbarItemlist is application-wide state shared with other
            // readers. It is emptied here and then rebuilt by CommonContentScreen("Registration
            // Info") below.
            GlobalApp.Current.navbarItemlist.Clear();
            string tourneyStatus = string.Empty;
            if (_TourneyViewModel != null)
            {
                // Server status strings are compared trimmed and upper-cased. ANNOUNCED,
                // REGISTERING and ACTIVE map to REG; STARTED to RUNNING; COMPLETED and CANCELED to
                // COMPLETE. Any other status leaves tourneyStatus empty, and
                // AddElementsInNavBarList then adds nothing.
                if (_TourneyViewModel.MttStatus.Status.Trim().ToUpper() == "ANNOUNCED" || _TourneyViewModel.MttStatus.Status.Trim().ToUpper() == "REGISTERING"
                    || _TourneyViewModel.MttStatus.Status.Trim().ToUpper() == "ACTIVE")
                {
                    tourneyStatus = "REG";
                }
                else if (_TourneyViewModel.MttStatus.Status.Trim().ToUpper() == "STARTED")
                {
                    tourneyStatus = "RUNNING";
                }
                else if (_TourneyViewModel.MttStatus.Status.Trim().ToUpper() == "COMPLETED" || _TourneyViewModel.MttStatus.Status.Trim().ToUpper() == "CANCELED")
                {
                    tourneyStatus = "COMPLETE";
                }

                /*call for button visibility and update 0n nv bar*/
                SetRegistrationButtonLabel();
                AddElementsInNavBarList(tourneyStatus.Trim().ToUpper());

                // Registration Info is the screen shown after every call that reaches here,
                // whatever tab was open before. CommonContentScreen clears the shared list again
                // and refills it for this screen.
                CommonContentScreen("Registration Info");

                // The late-registration countdown starts only when late registration is on and a
                // start time exists. The timer body parses mtst every second.
                if (_TourneyViewModel.MttInfo.mttInfo.isLateReg && !string.IsNullOrEmpty(_TourneyViewModel.MttInfo.mttInfo.mtst))
                {
                    ClearMttTimer();
                    // The first tick comes one second after this. Until then the button keeps the
                    // label SetRegistrationButtonLabel chose, without a countdown.
                    InitiateLateRegTimer();
                }
                /*check diable late register here for level change*/
                if (_TourneyViewModel.TourneyFormat == "HANDS_BASED" && _TourneyViewModel.MttInfo.mttInfo.tourneyLevel > 1)
                {
                    DisableLateRegisterLevelChange();
                }
            }
        }
        /// <summary>
        /// Chooses the button label from view-model state in this order: ineligible, seated in a
        /// running tournament, complete, registration open, registration closed. It never shows an
        /// enabled LATE REGISTRATION; that label comes from the countdown timer through
        /// EnableDisableLateReg.
        /// </summary>
        private void SetRegistrationButtonLabel()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "SetRegistrationButtonLabel");
            // An ineligible account overrides every other state. The button stays on KNOW MORE and
            // the rest of the label logic is skipped. The same check opens each message handler.
            if (notEligible)
            {
                ShowButtonLabel(KNOWMORE, true);
                return;
            }
            // JOIN needs a running tournament and the player found on a table. The table name is
            // stored in the button Tag, which the JOIN click reads back with Convert.ToString.
            if (_TourneyViewModel.TourneyStatus == "RUNNING" && IsMePlaying() >= 0 && !string.IsNullOrEmpty(MyplayingRoomName()))
            {
                btnTourneyRegister.Tag = MyplayingRoomName();
                ShowButtonLabel(JOIN,true);
            }
            else if (_TourneyViewModel.TourneyStatus == "COMPLETE")
            {
                // A finished tournament shows a greyed REGISTER NOW. ShowButtonLabel also detaches
                // the click handler, so taps do nothing.
                ShowButtonLabel(REG,false);
            }
                /*check for Registered players*/
                else if (_TourneyViewModel.enableDisableRegistrationFlag)
                {
                    if (_TourneyViewModel.IsAlreadyRegistered)
                    {
                        ShowButtonLabel(UNREG,true);
                    }
                    else
                    {
                        ShowButtonLabel(REG, true);
                    }
                }
                else
                {
                    // When registration is closed the current label is kept but greyed out. An
                    // empty label falls back to a disabled REGISTER NOW. A label not matching any
                    // of the three cases is left unchanged.
                    if(string.IsNullOrEmpty(btnTourneyRegister.Text))
                    {
                        ShowButtonLabel(REG, false);
                    }
                    else
                    {
                        if (btnTourneyRegister.Text == REG)
                        {
                            ShowButtonLabel(REG, false);
                        }
                        else if (btnTourneyRegister.Text == UNREG)
                        {
                            ShowButtonLabel(UNREG, false);
                        }
                        else if (btnTourneyRegister.Text.Contains(LATEREG))
                        {
                            ShowButtonLabel(LATEREG, false);
                        }
                    }
                }
        }

        #region Navbar methods
        /// <summary>
        /// Drops the current screen's views from the content container. The null test covers a call
        /// made before OnCreateView has looked up the container.
        /// </summary>
        private void RemoveContentView()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "RemoveContentView");
            if (llTourneyContainer != null)
            {
                llTourneyContainer.RemoveAllViews();
            }
        }

        private void RemoveClickEvents()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "RemoveClickEvents");
            // Header clicks are detached before the content is rebuilt and reattached at the end
            // of CommonContentScreen. OnCreateView has already attached them once, so
            // AddDefaultHeader(true) must call this first or every tab tap would load the screen
            // twice or more.
            btnHeader1.Click -= BtnHeader1_Click;
            btnHeader2.Click -= BtnHeader2_Click;
            btnHeader3.Click -= BtnHeader3_Click;
            btnHeader4.Click -= BtnHeader4_Click;
        }

        /// <summary>
        /// Appends the tab entries for a status key and the screen to show, arranged so that screen
        /// sits at index 2 with its borderless icon. For REG and COMPLETE the five entries form one
        /// fixed ring, rotated around the chosen screen. For REG that ring is Rules, then Point
        /// Threshold or Level Info, then Registration Info, Player Registered and Prize Structure.
        /// An unknown screen gets the ring centred on Registration Info, and an unknown status adds
        /// nothing. The method only appends, so callers clear the list first.
        /// </summary>
        public void AddElementsInNavBarList(string status,string screen="")
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "AddElementsInNavBarList status "+status + " screen " + screen);
            if (status == "REG")
            {
                // This list is the same as the final else, so an empty or unmatched screen name
                // produces the same order through the else.
                if (screen == "Registration Info")
                {
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon" });
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_icon" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon" });
                    }
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "ragistration_icon_without_border" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Player Registered", imgicon = "ranking_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_structureicon" });
                }
                else if (screen == "Player Registered")
                {
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_icon" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon" });
                    }
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "registration_lobby_info_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Player Registered", imgicon = "current_ranking_without_border" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_structureicon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon" });
                }
                else if (screen == "Prize Structure")
                {
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "registration_lobby_info_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Player Registered", imgicon = "ranking_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_strucureicon_without_border"});
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon"});
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_icon" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon" });
                    }
                }
                else if (screen == "Tourney Rules")
                {
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Player Registered", imgicon = "ranking_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_structureicon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon_without_border" });
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_icon" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon" });
                    }
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "registration_lobby_info_icon" });
                }
                else if (screen == "Level Info")
                {
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_structureicon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon" });
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_without_border" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon_without_border" });
                    }
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "registration_lobby_info_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Player Registered", imgicon = "ranking_icon" });
                }
                else if (screen == "Point Threshold")
                {
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_structureicon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon" });
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_without_border" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon_without_border" });
                    }
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "registration_lobby_info_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Player Registered", imgicon = "ranking_icon" });
                }
                else
                {
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon"});
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_icon" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon" });
                    }
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "ragistration_icon_without_border" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Player Registered", imgicon = "ranking_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_structureicon" });
                }
            }
            else if (status == "RUNNING")
            {
                if (screen == "Registration Info")
                {
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon" });
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_icon" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon" });
                    }
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "ragistration_icon_without_border" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Current Ranking", imgicon = "ranking_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_structureicon" });
                }
                else if (screen == "Current Ranking")
                {
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_icon" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon" });
                    }
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "registration_lobby_info_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Current Ranking", imgicon = "current_ranking_without_border" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_structureicon" });
                     
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Game Room List", imgicon = "gameroom_list_icon"});
                }
                else if (screen == "Prize Structure")
                {
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "registration_lobby_info_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Current Ranking", imgicon = "ranking_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_strucureicon_without_border"});
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Game Room List", imgicon = "gameroom_list_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon" });
                }
                else if (screen == "Tourney Rules")
                {
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_structureicon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Game Room List", imgicon = "gameroom_list_icon"});
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon_without_border" });
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_icon" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon" });
                    }
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "registration_lobby_info_icon" });
                }
                else if (screen == "Level Info")
                {
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_structureicon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon" });
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_without_border" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon_without_border" });
                    }
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "registration_lobby_info_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Current Ranking", imgicon = "ranking_icon" });
                    
                }
                else if (screen == "Point Threshold")
                {
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_structureicon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon" });
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_without_border" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon_without_border" });
                    }
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "registration_lobby_info_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Current Ranking", imgicon = "ranking_icon" });
                    
                }
                else if (screen == "Game Room List")
                {
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "registration_lobby_info_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Current Ranking", imgicon = "ranking_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Game Room List", imgicon = "gameroom_list_icon_without_border"});
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon" });
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_icon" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon" });
                    }
                }
                else
                {
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon" });
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_icon" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon" });
                    }
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "ragistration_icon_without_border" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Current Ranking", imgicon = "ranking_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_structureicon" });
                }
            }
            else if (status == "COMPLETE")
            {
                if (screen == "Registration Info")
                {
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon" });
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_icon" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon" });
                    }
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "ragistration_icon_without_border" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_structureicon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Summary", imgicon = "prizestrucure_icon" });
                }
                else if (screen == "Prize Structure")
                {
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_icon" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon" });
                    }
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "registration_lobby_info_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_strucureicon_without_border"});
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Summary", imgicon = "prizestrucure_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon" });
                }
                else if (screen == "Prize Summary")
                {
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "registration_lobby_info_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_structureicon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Summary", imgicon = "prize_structure_without_border"});
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon" });
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_icon" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon" });
                    }
                }
                else if (screen == "Tourney Rules")
                {
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_structureicon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Summary", imgicon = "prizestrucure_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon_without_border" });
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_icon" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon" });
                    }
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "registration_lobby_info_icon" });
                }
                else if (screen == "Level Info")
                {
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Summary", imgicon = "prizestrucure_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon" });
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_without_border" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon_without_border" });
                    }
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "registration_lobby_info_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_structureicon" });
                }
                else if (screen == "Point Threshold")
                {
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Summary", imgicon = "prizestrucure_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon" });
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_without_border" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon_without_border" });
                    }
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "registration_lobby_info_icon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_structureicon" });
                }
                else
                {
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Tourney Rules", imgicon = "rules_icon" });
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Point Threshold", imgicon = "point_threshhold_icon" });
                    }
                    else if(_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Level Info", imgicon = "level_info_icon" });
                    }
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Registration Info", imgicon = "ragistration_icon_without_border" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Structure", imgicon = "prize_structureicon" });
                    GlobalApp.Current.navbarItemlist.Add(new MttNavBar() { label = "Prize Summary", imgicon = "prizestrucure_icon" });
                }
                // For a finished tournament the running message is hidden and its timer disposed,
                // whatever screen was chosen.
                txtTourneyRunningMsg.Visibility = ViewStates.Invisible;
                if (TourneyRunningTimer != null)
                {
                    TourneyRunningTimer.Dispose();
                    TourneyRunningTimer = null;
                }
            }
        }
        #endregion

        #region content drawer methods
        /// <summary>
        /// Maps a header button to a nav list index and rebuilds the content for that entry's
        /// label. Any exception is reported, and the four header handlers are restored.
        /// </summary>
        private void LoadContentScreen(MttNavBar.Mttbuttons buttonclicked)
        {
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "LoadContentScreen");
                RemoveClickEvents();
                switch (buttonclicked)
                {
                    case MttNavBar.Mttbuttons.btnheader1:
                        if (GlobalApp.Current.navbarItemlist.ElementAtOrDefault(0) != null)
                        {
                            CommonContentScreen(GlobalApp.Current.navbarItemlist[0].label);
                        }
                        break;

                    case MttNavBar.Mttbuttons.btnheader2:
                        if (GlobalApp.Current.navbarItemlist.ElementAtOrDefault(1) != null)
                        {
                            CommonContentScreen(GlobalApp.Current.navbarItemlist[1].label);
                        }
                        break;

                    case MttNavBar.Mttbuttons.btnheader3:
                        // Button3 reads index 3, not 2, because index 2 is the screen now shown in
                        // the centre. Buttons 1 to 4 map to list indexes 0, 1, 3 and 4, matching
                        // the icon order set at the end of CommonContentScreen.
                        if (GlobalApp.Current.navbarItemlist.ElementAtOrDefault(3) != null)
                        {
                            CommonContentScreen(GlobalApp.Current.navbarItemlist[3].label);
                        }
                        break;

                    case MttNavBar.Mttbuttons.btnheader4:
                        if (GlobalApp.Current.navbarItemlist.ElementAtOrDefault(4) != null)
                        {
                            CommonContentScreen(GlobalApp.Current.navbarItemlist[4].label);
                        }
                        break;

                }

            }
            catch (System.Exception ex)
            {
                App.Logger.ReportException(ex,"MttFragmentView LoadContentScreen");
                // Removing first and then adding leaves each header button with exactly one
                // handler, whether or not CommonContentScreen reached its own reattach before
                // failing.
                RemoveClickEvents();
                btnHeader1.Click += BtnHeader1_Click;
                btnHeader2.Click += BtnHeader2_Click;
                btnHeader3.Click += BtnHeader3_Click;
                btnHeader4.Click += BtnHeader4_Click;
            }
        }

        /// <summary>
        /// Rebuilds the content area for one screen. It clears the container and the shared nav
        /// list, and refills the list for TourneyStatus and this screen. It then inflates that
        /// screen's layout into llTourneyContainer and fills it from the view model. Finally it
        /// reattaches the header clicks and repaints the tab bar from entries 0 to 4. The name must
        /// match a case label exactly; an unmatched name leaves the container empty but still
        /// repaints the bar.
        /// </summary>
        private void CommonContentScreen(string screenName)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "CommonContentScreen name " + screenName);
            RemoveContentView();
            RemoveClickEvents();
            // The shared list is cleared before refilling, because AddElementsInNavBarList only
            // appends. Without the clear the list would grow on each tab change, and indexes 0 to
            // 4 would point at stale entries.
            GlobalApp.Current.navbarItemlist.Clear();
            // TourneyStatus is trimmed and upper-cased before it is matched against the REG,
            // RUNNING and COMPLETE keys, so a null status throws here.
            AddElementsInNavBarList(_TourneyViewModel.TourneyStatus.Trim().ToUpper(), screenName);
            LinearLayout.LayoutParams rowLayout = new LinearLayout.LayoutParams(
                          LinearLayout.LayoutParams.MatchParent,
                         LinearLayout.LayoutParams.MatchParent);


            ScrollView svCommon = new ScrollView(mActivity)
            {
                LayoutParameters = rowLayout,
                HorizontalScrollBarEnabled = false,
                VerticalScrollBarEnabled = true,
            };
            svCommon.RemoveAllViews();
            switch (screenName)
            {
                // Registration Info fills the tournament type, player count, three formatted
                // times, entry fee, late registration and rebuy labels, and attaches the rebuy
                // details popup.
                case "Registration Info":
                    string rebuyEntryFees = string.Empty;
                    string txtFooter = string.Empty;
                    View v = mActivity.LayoutInflater.Inflate(Resource.Layout.view_mtt_registration, null);
                    llTourneyContainer.AddView(v);
                    TextView txtTournyType = v.FindViewById<TextView>(Resource.Id.txtTournyTypeValue);
                    // Kept as a field, unlike the other labels here, so the UpdateRegisteredUser
                    // subscriber can update this count after the screen is built. It still points
                    // at the old view after the user switches tabs.
                    txtregplayersvalue = v.FindViewById<TextView>(Resource.Id.txtRegplayersValue);
                    TextView txtScheduled = v.FindViewById<TextView>(Resource.Id.txtScheduledValue);
                    TextView txtBreakTime = v.FindViewById<TextView>(Resource.Id.txtBreakTimeValue);
                    TextView txtSpeedLabel = v.FindViewById<TextView>(Resource.Id.txtSpeedLabel);
                    TextView txtEntryFeeValue = v.FindViewById<TextView>(Resource.Id.txtEntryFeeValue);
                    TextView txtLateregValue = v.FindViewById<TextView>(Resource.Id.txtLateregValue);
                    TextView txtTourneyrebuyValue = v.FindViewById<TextView>(Resource.Id.txttourneyrebuyValue);
                    txtTournyType.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                    txtregplayersvalue.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                    txtScheduled.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                    txtBreakTime.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                    txtSpeedLabel.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                    txtEntryFeeValue.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                    txtLateregValue.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                    txtTourneyrebuyValue.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                    v.FindViewById<TextView>(Resource.Id.txtTournyType).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    v.FindViewById<TextView>(Resource.Id.txtRegplayers).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    v.FindViewById<TextView>(Resource.Id.txtScheduled).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    v.FindViewById<TextView>(Resource.Id.txtBreakTime).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    v.FindViewById<TextView>(Resource.Id.txtSpeed).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    v.FindViewById<TextView>(Resource.Id.txtEntryFee).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    v.FindViewById<TextView>(Resource.Id.txtLatereg).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    v.FindViewById<TextView>(Resource.Id.txttourneyrebuy).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

                    // A format other than these two leaves the layout's own text in this label.
                    if (_TourneyViewModel.TourneyFormat == "TIME_BASED")
                    {
                        txtTournyType.Text = "Time Based Tourney";
                    }
                    else if (_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        txtTournyType.Text = "Hands Tourney";
                    }

                    // Registered-player count comes from the rank list when one has arrived.
                    // Otherwise mxp from the tournament info is shown. UpdateRegisteredUserCount
                    // later overwrites this label live through txtregplayersvalue.
                    if (_TourneyViewModel.MttRankInfo != null
                            && _TourneyViewModel.MttRankInfo.mttRankinfo != null
                            && _TourneyViewModel.MttRankInfo.mttRankinfo.mttRanks != null)
                        txtregplayersvalue.Text = _TourneyViewModel.MttRankInfo.mttRankinfo.mttRanks.Count().ToString();
                    else
                        txtregplayersvalue.Text = _TourneyViewModel.MttInfo.mttInfo.mxp.ToString();

                    DateTime startTime = DateTime.Now;
                    // If parsing fails, TryParseExact sets the out value to DateTime.MinValue,
                    // overwriting the DateTime.Now default assigned just above. The label then
                    // shows that minimum date rather than the current time.
                    DateTime.TryParseExact(_TourneyViewModel.MttInfo.mttInfo.mtst, "MMM d, yyyy HH:mm:ss",
                        System.Globalization.CultureInfo.CreateSpecificCulture("en-US"),
                        DateTimeStyles.None, out startTime);
                    string ending = string.Empty;
                    // English ordinal suffix from the day of month: 1, 21 and 31 give "st"; 2 and
                    // 22 give "nd"; 3 and 23 give "rd". The teens 11, 12 and 13 and all other days
                    // give "th". The suffix is rendered as superscript by the <sup> tag passed to
                    // Html.FromHtml.
                    ending = ((startTime.Day % 10 == 1) && (startTime.Day != 11)) ? "st" : ((startTime.Day % 10 == 2) && (startTime.Day != 12)) ? "nd" : ((startTime.Day % 10 == 3) && (startTime.Day != 13)) ? "rd" : "th";
                    // "dd" keeps a leading zero and "hh:mm tt" is a 12-hour clock with AM/PM. For
                    // example, the 5th at 14:30 renders as "05" with superscript "th", then the
                    // month, then ", 02:30 PM".
                    txtScheduled.SetText(Html.FromHtml(string.Format("{0:dd}<sup>{1}</sup> {0:MMM} , {0:hh:mm tt}", startTime, ending)), TextView.BufferType.Spannable);

                    // Same parse, ordinal suffix and display format as the scheduled time, applied
                    // to rgst and shown in txtBreakTime. A failed parse again leaves
                    // DateTime.MinValue.
                    DateTime breakTime = DateTime.Now;
                    DateTime.TryParseExact(_TourneyViewModel.MttInfo.mttInfo.rgst, "MMM d, yyyy HH:mm:ss",
                        System.Globalization.CultureInfo.CreateSpecificCulture("en-US"),
                        DateTimeStyles.None, out breakTime);
                    string ending1 = string.Empty;
                    ending1 = ((breakTime.Day % 10 == 1) && (breakTime.Day != 11)) ? "st" : ((breakTime.Day % 10 == 2) && (breakTime.Day != 12)) ? "nd" : ((breakTime.Day % 10 == 3) && (breakTime.Day != 13)) ? "rd" : "th";
                    txtBreakTime.SetText(Html.FromHtml(string.Format("{0:dd}<sup>{1}</sup> {0:MMM} , {0:hh:mm tt}", breakTime, ending1)), TextView.BufferType.Spannable);

                    // Same treatment for rget, shown in txtSpeedLabel.
                    DateTime lateregEndtime = DateTime.Now;
                    DateTime.TryParseExact(_TourneyViewModel.MttInfo.mttInfo.rget, "MMM d, yyyy HH:mm:ss",
                        System.Globalization.CultureInfo.CreateSpecificCulture("en-US"),
                        DateTimeStyles.None, out lateregEndtime);
                    string ending2 = string.Empty;
                    ending2 = ((lateregEndtime.Day % 10 == 1) && (lateregEndtime.Day != 11)) ? "st" : ((lateregEndtime.Day % 10 == 2) && (lateregEndtime.Day != 12)) ? "nd" : ((lateregEndtime.Day % 10 == 3) && (lateregEndtime.Day != 13)) ? "rd" : "th";
                    txtSpeedLabel.SetText(Html.FromHtml(string.Format("{0:dd}<sup>{1}</sup> {0:MMM} , {0:hh:mm tt}", lateregEndtime, ending2)), TextView.BufferType.Spannable);

                    // lateregtime is shown as a count of minutes; GetMttLateRegEndTime adds the
                    // same value to the parsed mtst.
                    if (_TourneyViewModel.MttInfo.mttInfo.isLateReg)
                    {
                        txtLateregValue.Text = "Allowed for " + _TourneyViewModel.MttInfo.mttInfo.lateregtime + " minutes";
                    }
                    else
                    {
                        txtLateregValue.Text = "Not Allowed";
                    }

                    // Stays empty unless both ltyst and ltyet are non-null. In that case loyalty
                    // fee items end with the bare type followed by a space and a comma.
                    string rebuyLevelRange = string.Empty;
                    if (_TourneyViewModel.MttInfo.mttInfo.isRebuy)
                    {
                        txtTourneyrebuyValue.SetText(Html.FromHtml("<b><u>Allowed</u></b>"), TextView.BufferType.Spannable);
                        // The rebuy label is tappable only when rebuys are allowed. The click
                        // handler below is attached in both cases, and Enabled controls whether it
                        // can fire.
                        txtTourneyrebuyValue.Enabled = true;
                    }
                    else
                    {
                        txtTourneyrebuyValue.Text = "Not Allowed";
                        txtTourneyrebuyValue.Enabled = false;
                    }
                    // Tapping the rebuy label inflates a fresh details popup into FullPopUpHolder
                    // each time, replacing whatever was there. The handler is attached to the
                    // label of this build of the screen, so each label carries one handler.
                    txtTourneyrebuyValue.Click+=(a,b)=>{
                        RelativeLayout.LayoutParams rp = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                        View view = mActivity.LayoutInflater.Inflate(Resource.Layout.view_mtt_rebuy_info, null);
                        Button btn = view.FindViewById<Button>(Resource.Id.btnRebuyOk);
                        
                        // Fixed to Yes because the label is enabled only when isRebuy is true.
                        view.FindViewById<TextView>(Resource.Id.tbRebuy).Text = "Yes";
                        view.FindViewById<TextView>(Resource.Id.txtRebuyUptoLevel).Text = _TourneyViewModel.MttInfo.mttInfo.rebuyUpToLevel.ToString();
                        view.FindViewById<TextView>(Resource.Id.txtAllowedRebuy).Text = _TourneyViewModel.MttInfo.mttInfo.noOfRebuy.ToString();
                        view.FindViewById<TextView>(Resource.Id.txtTourneyRebuyChips).Text = _TourneyViewModel.MttInfo.mttInfo.rebuyChips.ToString();
                        view.FindViewById<TextView>(Resource.Id.txtTourneyRebuyThreshold).Text = _TourneyViewModel.MttInfo.mttInfo.reBuyThreshold.ToString();
                        if (_TourneyViewModel.MttInfo.mttInfo.finalReBuyAllowed)
                        {
                            view.FindViewById<TextView>(Resource.Id.txtTourneyFinalRebuyAllowed).Text = "Yes";
                            // The final rebuy level is shown as one past the last ordinary rebuy
                            // level. For example, rebuyUpToLevel 4 displays 5.
                            view.FindViewById<TextView>(Resource.Id.txtTourneyFinalRebuyUptoLevel).Text = (_TourneyViewModel.MttInfo.mttInfo.rebuyUpToLevel + 1).ToString();
                            view.FindViewById<TextView>(Resource.Id.txtTourneyFinalRebuyChips).Text = _TourneyViewModel.MttInfo.mttInfo.finalRebuyChips.ToString();
                        }
                        else
                        {
                            view.FindViewById<TextView>(Resource.Id.txtTourneyFinalRebuyAllowed).Text = "No";
                            view.FindViewById<TextView>(Resource.Id.txtTourneyFinalRebuyUptoLevel).Text = "NA";
                            view.FindViewById<TextView>(Resource.Id.txtTourneyFinalRebuyChips).Text = "NA";
                        }
                        // rebuyEntryFees is a captured local that is filled only further down this
                        // case, after this handler is attached. Because the lambda reads the
                        // variable when the label is clicked, the popup shows the fully built fee
                        // list rather than the empty string it held at this point.
                        view.FindViewById<TextView>(Resource.Id.txtRebuyFees).Text = rebuyEntryFees;
                        // OK only closes the popup and sends nothing.
                        btn.Click += (m, o) =>
                        {
                            ((LobbyView)this.mActivity).FullPopUpHolder.RemoveAllViews();
                            ((LobbyView)this.mActivity).FullPopUpHolder.Visibility = ViewStates.Gone;
                        };
                        view.LayoutParameters = rp;
                        view.FindViewById<TextView>(Resource.Id.tbRebuy).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                        view.FindViewById<TextView>(Resource.Id.txtRebuyUptoLevel).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                        view.FindViewById<TextView>(Resource.Id.txtAllowedRebuy).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                        view.FindViewById<TextView>(Resource.Id.txtTourneyRebuyChips).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                        view.FindViewById<TextView>(Resource.Id.txtTourneyRebuyThreshold).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                        view.FindViewById<TextView>(Resource.Id.txtTourneyFinalRebuyAllowed).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                        view.FindViewById<TextView>(Resource.Id.txtTourneyFinalRebuyUptoLevel).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                        view.FindViewById<TextView>(Resource.Id.txtTourneyFinalRebuyChips).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                        view.FindViewById<TextView>(Resource.Id.txtRebuyFees).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

                        btn.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
                        view.FindViewById<TextView>(Resource.Id.txtTourneyRebuyHeader).SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                        view.FindViewById<TextView>(Resource.Id.tbRebuyHeader).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                        view.FindViewById<TextView>(Resource.Id.txtRebuyUptoLevelHeader).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                        view.FindViewById<TextView>(Resource.Id.txtAllowedRebuyHeader).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                        view.FindViewById<TextView>(Resource.Id.txtTourneyRebuyChipsHeader).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                        view.FindViewById<TextView>(Resource.Id.txtTourneyRebuyThresholdHeader).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                        view.FindViewById<TextView>(Resource.Id.txtTourneyFinalRebuyAllowedHeader).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                        view.FindViewById<TextView>(Resource.Id.txtTourneyFinalRebuyUptoLevelHeader).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                        view.FindViewById<TextView>(Resource.Id.txtTourneyFinalRebuyChipsHeader).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                        view.FindViewById<TextView>(Resource.Id.txtRebuyFeesHeader).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

                        ((LobbyView)this.mActivity).FullPopUpHolder.RemoveAllViews();
                        ((LobbyView)this.mActivity).FullPopUpHolder.AddView(view);
                        ((LobbyView)this.mActivity).FullPopUpHolder.Visibility = ViewStates.Visible;

                    };
                    if (_TourneyViewModel.MttInfo.mttInfo.ltyet != null && _TourneyViewModel.MttInfo.mttInfo.ltyst != null)
                    {
                        string rebuyPostdateStart = string.Empty;
                        string rebuyPostdateEnd = string.Empty;
                        int rebuyPostMonthStart = 1;
                        int rebuyPostMonthEnd = 1;
                        try
                        {
                            // Both strings are split as "month/day": element 0 is the month number
                            // and element 1 the day. For example, "3/15" gives month 3 and day
                            // "15", which renders below as "15Mar".
                            string[] post = _TourneyViewModel.MttInfo.mttInfo.ltyst.Split('/');
                            string[] pos = _TourneyViewModel.MttInfo.mttInfo.ltyet.Split('/');
                            rebuyPostdateStart = post[1];
                            // Any split or number failure is swallowed, leaving the defaults:
                            // month 1 and an empty day, which renders as "Jan". The month array
                            // lookup below needs a month from 1 to 12; any other value throws
                            // outside this try.
                            rebuyPostMonthStart = Convert.ToInt32(post[0]);
                            rebuyPostdateEnd = pos[1];
                            rebuyPostMonthEnd = Convert.ToInt32(pos[0]);
                        }
                        catch (System.Exception)
                        {
                        }
                        string[] rebuyPostMonths = new string[] { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
                        // Range text shaped as day plus month, a dash, then day plus month. For
                        // example, start "3/15" and end "4/2" give "15Mar-2Apr". It is appended
                        // only to loyalty fee items.
                        rebuyLevelRange = rebuyPostdateStart + rebuyPostMonths[rebuyPostMonthStart - 1] + "-" + rebuyPostdateEnd + rebuyPostMonths[rebuyPostMonthEnd - 1];
                    }

                    // Builds the fee text that the rebuy popup shows, from rebuyChipInfo, using
                    // the same item formats as the entry fee footer below. An empty rebuy list
                    // leaves rebuyEntryFees empty, so the popup shows no fees.
                    if (_TourneyViewModel.MttInfo.mttInfo.rebuyChipInfo.entryChips.Count() > 0)
                    {
                        for (int j = 0; j < _TourneyViewModel.MttInfo.mttInfo.rebuyChipInfo.entryChips.Count(); j++)
                        {
                            EntryChip entryChips = (EntryChip)_TourneyViewModel.MttInfo.mttInfo.rebuyChipInfo.entryChips.ElementAt(j);
                            string typeValue = entryChips.type.Trim();

                            // A chip type of "dummy", in any case, is shown to the player as
                            // "Practice".
                            if (typeValue.ToLower() == "dummy")
                            {
                                typeValue = "Practice";
                            }
                            if (typeValue.ToLower() == "loyalty")
                            {
                                // Loyalty items end with "," and no trailing space, unlike the " ,
                                // " used by other types. The separator format is not uniform
                                // across item types.
                                rebuyEntryFees = rebuyEntryFees + "# " + entryChips.amt + "  " + typeValue + " " + rebuyLevelRange + ",";
                            }
                            else if (typeValue.Trim().ToUpper() == "REAL")
                            {
                                rebuyEntryFees = rebuyEntryFees + "# " + entryChips.amt + "  (Real) , ";
                            }
                            else
                            {
                                rebuyEntryFees = rebuyEntryFees + "# " + entryChips.amt + "  " + typeValue + " , ";
                            }
                        }
                        // Cuts the string at the last comma to drop the trailing separator. For
                        // example, "# 100  (Real) , # 50  Practice , " becomes "# 100  (Real) , #
                        // 50  Practice ". LastIndexOf is never -1 here because every item appends
                        // a comma and the list has at least one entry.
                        rebuyEntryFees = rebuyEntryFees.Substring(0, rebuyEntryFees.LastIndexOf(","));
                    }
                    // Same item format built from entryChipInfo and written to txtEntryFeeValue.
                    // With no entry chips the label keeps its layout text.
                    if (_TourneyViewModel.MttInfo.mttInfo.entryChipInfo.entryChips.Count() > 0)
                    {
                        for (int j = 0; j < _TourneyViewModel.MttInfo.mttInfo.entryChipInfo.entryChips.Count(); j++)
                        {
                            EntryChip entryChips = (EntryChip)_TourneyViewModel.MttInfo.mttInfo.entryChipInfo.entryChips.ElementAt(j);
                            string typeValue = entryChips.type.Trim();

                            if (typeValue.ToLower() == "dummy")
                            {
                                typeValue = "Practice";
                            }
                            if (typeValue.ToLower() == "loyalty")
                            {
                                txtFooter = txtFooter + "# " + entryChips.amt + "  " + typeValue + " " + rebuyLevelRange + ",";
                            }
                            else if (typeValue.Trim().ToUpper() == "REAL")
                            {
                                txtFooter = txtFooter + "# " + entryChips.amt + "  (Real) , ";
                            }
                            else
                            {
                                txtFooter = txtFooter + "# " + entryChips.amt + "  " + typeValue + " , ";
                            }
                        }
                        // Same trailing-separator trim as the rebuy list. Every entry appends a
                        // comma, so with at least one chip LastIndexOf always finds one.
                        txtFooter = txtFooter.Substring(0, txtFooter.LastIndexOf(","));
                        txtEntryFeeValue.Text = txtFooter;
                    }
                    break;
                #region Prize Structure
                // Prize Structure shows the pool per chip type, the prize type, the winner count
                // and, when at least three players are ranked, one row per prize. Nothing is
                // filled when mttPrizeinfo is null, and both sections stay invisible.
                case "Prize Structure":
                    View vApps = mActivity.LayoutInflater.Inflate(Resource.Layout.view_mtt_prize_structure, null);
                    llTourneyContainer.AddView(vApps);
                    TableLayout tableLayout = vApps.FindViewById<TableLayout>(Resource.Id.prizeTable);
                    TextView tvPrizePool = vApps.FindViewById<TextView>(Resource.Id.tvPrizePool);
                    TextView tvPrizeType = vApps.FindViewById<TextView>(Resource.Id.tvPrizeType);
                    TextView tvWinners = vApps.FindViewById<TextView>(Resource.Id.tvWinners);
                    TextView tvTotalPrize = vApps.FindViewById<TextView>(Resource.Id.tvTotalPrize);
                    TextView tvRank = vApps.FindViewById<TextView>(Resource.Id.tvRank);
                    LinearLayout llPrizeStructure = vApps.FindViewById<LinearLayout>(Resource.Id.llPrizeStructure);
                    LinearLayout llPrizePool = vApps.FindViewById<LinearLayout>(Resource.Id.llPrizePool);
                    // Both sections start invisible; only the three-ranked-player branch below
                    // reveals them.
                    llPrizeStructure.Visibility = ViewStates.Invisible;
                    llPrizePool.Visibility = ViewStates.Invisible;
                    tvPrizePool.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                    tvPrizeType.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                    tvWinners.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                    tvTotalPrize.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                    tvRank.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);

                    vApps.FindViewById<TextView>(Resource.Id.reward).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    vApps.FindViewById<TextView>(Resource.Id.winners).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

                    // The rank header is hidden on this screen in every case.
                    tvRank.Visibility = ViewStates.Invisible;
                    /*Calculate Current PrizePool*/
                    Dictionary<string, int> currentPrizePoolToShow = new Dictionary<string, int>();
                    if (_TourneyViewModel.MttPrizeinfo.mttPrizeinfo != null)
                    {

                        // Cast<MttPrize> throws InvalidCastException if any element is not an
                        // MttPrize.
                        List<MttPrize> listTourneyPrize = _TourneyViewModel.MttPrizeinfo.mttPrizeinfo.mttPrizes.Cast<MttPrize>().ToList();
                        for (int i = 0; i < listTourneyPrize.Count; i++)
                        {
                            MttPrize prize = (MttPrize)listTourneyPrize[i];
                            // Sums prizes per chip type. For example, prizes 500 Real, 300 Real
                            // and 100 promo give {Real: 800, promo: 100}. Dictionary order is
                            // insertion order in practice but not guaranteed by contract, so the
                            // joined text's order follows it.
                            if (currentPrizePoolToShow.ContainsKey(prize.chipType))
                            {
                                int amount = currentPrizePoolToShow[prize.chipType] + (int)prize.prize;
                                currentPrizePoolToShow[prize.chipType] = amount;
                            }
                            else
                            {
                                currentPrizePoolToShow.Add(prize.chipType, prize.prize);
                            }
                        }

                        string currentPrize = string.Empty;
                        foreach (KeyValuePair<string, int> pair in currentPrizePoolToShow)
                        {
                            // Entries are joined with " , ". The trailing one is cut at line 1235
                            // by LastIndexOf(","), so the text for the example above reads "800
                            // Real , 100 promo" before the promo replacement.
                            currentPrize = currentPrize + pair.Value + " " + pair.Key + " , ";
                        }
                    

                        tvTotalPrize.Text = "TOTAL PRIZE POOL";
                        // The prize type heading shows IB for promo in any case after trimming;
                        // other types are shown as stored.
                        if(_TourneyViewModel.MttPrizeinfo.mttPrizeinfo.chipType.Trim().ToLower() == "promo")
                        {
                            tvPrizeType.Text = "IB";
                        }
                        else
                        {
                            tvPrizeType.Text = _TourneyViewModel.MttPrizeinfo.mttPrizeinfo.chipType;

                        }

                        MttPrize toBeTransferedPrize = new MttPrize();
                        string[] rankEnding = new string[5];
                        rankEnding[0] = string.Empty;
                        rankEnding[1] = "st";
                        rankEnding[2] = "nd";
                        rankEnding[3] = "rd";
                        rankEnding[4] = "th";
                        // Summed only inside the three-ranked-player branch below, so it stays 0
                        // when fewer players are ranked. It feeds only the fallback pool text.
                        int currentPrizeAmtToDisplay = 0;

                        int rankCount = 0;
                        // The per-rank prize table and the pool header are revealed only when at
                        // least three ranked players exist. With fewer, both layouts stay
                        // invisible, though the pool and winner texts are still filled below.
                        if((_TourneyViewModel.MttRankInfo.mttRankinfo!=null) && (_TourneyViewModel.MttRankInfo.mttRankinfo.mttRanks.Count() > 0))
                        {
                            rankCount = _TourneyViewModel.MttRankInfo.mttRankinfo.mttRanks.Count();
                        }

                        if (rankCount >= 3)
                        {
                            llPrizeStructure.Visibility = ViewStates.Visible;
                            llPrizePool.Visibility = ViewStates.Visible;
                            // One row per prize entry, in list order; rows are not sorted by rank
                            // here.
                            for (int i = 0; i < _TourneyViewModel.MttPrizeinfo.mttPrizeinfo.mttPrizes.Count(); i++)
                            {
                                toBeTransferedPrize = (MttPrize)_TourneyViewModel.MttPrizeinfo.mttPrizeinfo.mttPrizes.ElementAt(i);
                                // rankEnding is indexed by rank for ranks up to 3: rank 1 gives
                                // "st", 2 "nd", 3 "rd", and rank 0 gives the empty entry. Every
                                // rank above 3 gets "th", so rank 22 shows "22th". A negative rank
                                // would index out of range.
                                string end = toBeTransferedPrize.rnk <= 3 ? ((object)rankEnding[toBeTransferedPrize.rnk]).ToString() : ((object)rankEnding[4]).ToString();
                                currentPrizeAmtToDisplay += toBeTransferedPrize.prize;
                                LinearLayout llRoot = (LinearLayout)mActivity.LayoutInflater.Inflate(Resource.Layout.RowOfPrizeStructure, null);

                                TextView tbRank = llRoot.FindViewById<TextView>(Resource.Id.txtRank);
                                TextView tbAmount = llRoot.FindViewById<TextView>(Resource.Id.txtAmount);
                                tbRank.Text = toBeTransferedPrize.rnk + end;
                                string promoCheckWinAmt = string.Empty;
                                // Each row's chip label shows IB for promo in any case after
                                // trimming, and the row's own chipType otherwise.
                                if(toBeTransferedPrize.chipType.Trim().ToLower()=="promo")
                                {
                                    promoCheckWinAmt = "IB";
                                }
                                else
                                {
                                    promoCheckWinAmt = toBeTransferedPrize.chipType;
                                }

                                int checkInt = 0;
                                if (int.TryParse(toBeTransferedPrize.prize.ToString(), out checkInt))
                                {
                                    // "n0" adds group separators and no decimals per the current
                                    // culture. For example, 12500 prints as "12,500" under an
                                    // en-US culture.
                                    tbAmount.Text = toBeTransferedPrize.prize.ToString("n0") + " " + promoCheckWinAmt;
                                }
                                else
                                {
                                    tbAmount.Text = toBeTransferedPrize.prize.ToString() + " " + promoCheckWinAmt;
                                }

                                tbRank.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                                tbAmount.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                                // Rows are appended to the table in this freshly inflated layout,
                                // so they never pile up across rebuilds.
                                tableLayout.AddView(llRoot);

                            }

                        }

                        if (!string.IsNullOrEmpty(currentPrize))
                        {
                            // Replaces three spellings of "promo" with "IB" after trimming the
                            // trailing separator. A mixed form such as "pRomo" is left as is.
                            tvPrizePool.Text = currentPrize.Substring(0, currentPrize.LastIndexOf(",")).Trim().Replace("promo", "IB").Replace("Promo", "IB").Replace("PROMO", "IB");
                        }
                        else
                        {
                            // Fallback when the per-type text is empty, which happens only when
                            // there are no prize entries. currentPrizeAmtToDisplay is then 0, so
                            // this shows "0" plus the pool's chip type, with "promo" shown as
                            // "IB".
                            tvPrizePool.Text = currentPrizeAmtToDisplay.ToString("n0") + " " + (_TourneyViewModel.MttPrizeinfo.mttPrizeinfo.chipType.Trim().ToLower() == "promo" ? "IB" :  _TourneyViewModel.MttPrizeinfo.mttPrizeinfo.chipType);
                        }
                        // The winner count is the number of prize entries in the list.
                        tvWinners.Text = _TourneyViewModel.MttPrizeinfo.mttPrizeinfo.mttPrizes.Count().ToString();
                    }

                    break;
                #endregion
                #region Tourney Rules
                // Chooses one of two fixed rule texts by format. HANDS_BASED gets the first, and
                // every other format, TIME_BASED included, gets the second.
                case "Tourney Rules":
                    View viewTourneyRules = mActivity.LayoutInflater.Inflate(Resource.Layout.view_mtt_tourney_rules, null);
                    llTourneyContainer.AddView(viewTourneyRules);
                    string rulesText = string.Empty;
                    if (_TourneyViewModel.TourneyFormat == "HANDS_BASED")
                    {
                        rulesText = "1. Click on Register to join the tournament. \n\n2. Players will be automatically seated on random tables. \n\n3. Minimum threshold and bet multiplier increases after specified number of hands get completed. \n\n4. To qualify for next level players must play specified number of hands & tournament will go on pause unless hands are completed on all tables. \n\n5. To qualify for next level players must have equal or more than threshold points specified for all levels. \n\n6. In all paid tournaments, players will be allowed unlimited time to join the table, Including in case of Disconnection. \n\n7. For Practice tournaments, players who do not join in the first 5 mins will be automatically ejected from their seats. \n\n8. In all Paid tournaments where the individual winning amount is above Rs 10000, TDS @30% will be liable as per Govt of India Regulations. Players will be issued Form 16 after submitting their PAN Card number. \n\n9. Multiple players from the same IP address are not allowed to participate in the same tournament. We hold no liability in case players from same IP address are thrown out of the tournament after it starts. \n\n";
                    }
                    else
                    {
                        rulesText = "1. To start playing, click Register. \n\n2. Tick on the type of chip with which you want to register. \n\n3. Players will be automatically seated on random tables.\n\n4. No rebuys allowed.\n\n5. Tables will merge automatically and winners will continue to play.\n\n6. Prize will be automatically credited to Talrodor account.\n\n7. In case of disconnection you can join back the table within 5mins.\n\n";
                    }
                    TextView txtRules = viewTourneyRules.FindViewById<TextView>(Resource.Id.txtTourneyRules);
                    txtRules.Text = rulesText;
                    txtRules.VerticalScrollBarEnabled = true;
                    // ScrollingMovementMethod lets the long rules text scroll inside its own
                    // TextView.
                    txtRules.MovementMethod = new ScrollingMovementMethod();
                    txtRules.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    viewTourneyRules.FindViewById<TextView>(Resource.Id.txtTourneyRulesHeader).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    break;
                #endregion
                #region Prize Summary
                // Prize Summary reuses the view_mtt_player_registered layout. It shows the pool
                // per chip type, one row per prize entry with rnk, usr and amount, and the user's
                // rank row when CurrentRank is positive.
                case "Prize Summary":
                    View vPrize = mActivity.LayoutInflater.Inflate(Resource.Layout.view_mtt_player_registered, null);
                    llTourneyContainer.AddView(vPrize);
                    TableLayout tlPlayers = vPrize.FindViewById<TableLayout>(Resource.Id.prizeSummaryTable);
                    TextView tvPool = vPrize.FindViewById<TextView>(Resource.Id.tvPrizePool);
                    LinearLayout llCurrentRanking = vPrize.FindViewById<LinearLayout>(Resource.Id.llPrizeSummaryRank);
                    TextView tvCurrentRank = vPrize.FindViewById<TextView>(Resource.Id.tvRankValue);
                    tvPool.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                    tvCurrentRank.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                    vPrize.FindViewById<TextView>(Resource.Id.tvTotalPrize).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    vPrize.FindViewById<TextView>(Resource.Id.tvPlayers).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    vPrize.FindViewById<TextView>(Resource.Id.tvPlayerName).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    vPrize.FindViewById<TextView>(Resource.Id.tvAmount).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    vPrize.FindViewById<TextView>(Resource.Id.tvRankValue).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);


                    Dictionary<string, int> currentPrizePoolToShow1 = new Dictionary<string, int>();
                    if (_TourneyViewModel.MttPrizeinfo.mttPrizeinfo != null)
                    {
                        #region Calculate Prize Pool
                        // Total of all non-null prizes, used only as the fallback text when the
                        // per-type breakdown is empty.
                        int currentPrize = 0;
                        for (int i = 0; i < _TourneyViewModel.MttPrizeinfo.mttPrizeinfo.mttPrizes.Count(); i++)
                        {
                            MttPrize prize = (MttPrize)_TourneyViewModel.MttPrizeinfo.mttPrizeinfo.mttPrizes.ElementAt(i);
                            if(prize!=null)
                                currentPrize = currentPrize + prize.prize;

                        }
                        #endregion

                        #region Calculate Prize
                        List<MttPrize> listTourneyPrize1 = _TourneyViewModel.MttPrizeinfo.mttPrizeinfo.mttPrizes.Cast<MttPrize>().ToList();
                        for (int i = 0; i < listTourneyPrize1.Count; i++)
                        {
                            MttPrize prize = (MttPrize)listTourneyPrize1[i];
                            if (currentPrizePoolToShow1.ContainsKey(prize.chipType))
                            {
                                int amount = currentPrizePoolToShow1[prize.chipType] + (int)prize.prize;
                                currentPrizePoolToShow1[prize.chipType] = amount;
                            }
                            else
                            {
                                currentPrizePoolToShow1.Add(prize.chipType, prize.prize);
                            }
                        }

                        string currentPrize1 = string.Empty;
                        foreach (KeyValuePair<string, int> pair in currentPrizePoolToShow1)
                        {
                            // Joined with "," and no spaces, unlike the " , " of Prize Structure.
                            // For example, {Real: 800, promo: 100} gives "800 real,100 IB" after
                            // the trim, lowercasing and replacement.
                            currentPrize1 = currentPrize1 + pair.Value + " " + pair.Key + ",";
                        }

                        if (!string.IsNullOrEmpty(currentPrize1))
                        {
                            // The whole string is lowercased before "promo" becomes "IB". Chip
                            // types therefore appear in lower case here, unlike the Prize
                            // Structure screen, which keeps their case.
                            tvPool.Text = currentPrize1.Substring(0, currentPrize1.LastIndexOf(",")).Trim().ToLower().Replace("promo","IB");
                        }
                        else
                        {
                            tvPool.Text = currentPrize.ToString("n0") + " " + (_TourneyViewModel.MttPrizeinfo.mttPrizeinfo.chipType.Trim().ToLower() == "promo" ? "IB" : _TourneyViewModel.MttPrizeinfo.mttPrizeinfo.chipType);
                        }


                        #endregion
                    }

                    // Rows come from the prize entries, not from the ranked players; each shows
                    // rnk, usr and the prize amount.
                    if (_TourneyViewModel.MttPrizeinfo.mttPrizeinfo != null)
                    {
                        List<MttRank> mttRankList = new List<MttRank>();
                        if (_TourneyViewModel.MttRankInfo.mttRankinfo != null && _TourneyViewModel.MttRankInfo.mttRankinfo.mttRanks.Count() > 0)
                        {
                            foreach (MttRank r in _TourneyViewModel.MttRankInfo.mttRankinfo.mttRanks)
                            {
                                mttRankList.Add(r);
                            }
                        }
                        MttPrize playerPrize = new MttPrize();
                        for (int j = 0; j < _TourneyViewModel.MttPrizeinfo.mttPrizeinfo.mttPrizes.Count(); j++)
                        {
                            // Each iteration takes the next prize entry; the MttPrize created
                            // above is only an initial value.
                            playerPrize = (MttPrize)_TourneyViewModel.MttPrizeinfo.mttPrizeinfo.mttPrizes.ElementAt(j);
                            LinearLayout playersRoot = (LinearLayout)mActivity.LayoutInflater.Inflate(Resource.Layout.RowOfPrizeDailog, null);
                            TextView tvPlayerRank = playersRoot.FindViewById<TextView>(Resource.Id.txtRank);
                            TextView tvName = playersRoot.FindViewById<TextView>(Resource.Id.txtName);
                            TextView tvPlayerPrize = playersRoot.FindViewById<TextView>(Resource.Id.txtWinnings);
                            // The rank is shown as a bare number, without the ordinal suffix that
                            // Prize Structure adds.
                            tvPlayerRank.Text = playerPrize.rnk.ToString();
                            tvName.Text = playerPrize.usr;
                            var checkInt = 0;
                            if (int.TryParse(playerPrize.prize.ToString(), out checkInt))
                            {
                                tvPlayerPrize.Text = playerPrize.prize.ToString("n0");
                            }
                            else
                            {
                                tvPlayerPrize.Text = playerPrize.prize.ToString();
                            }

                            // Rows for the signed-in user are tinted #ab791d and all others white.
                            // The name match ignores case, and GlobalApp.Current.Username must be
                            // non-null.
                            if (tvName.Text.ToLower() != GlobalApp.Current.Username.ToLower())
                            {
                                tvPlayerRank.SetTextColor(Color.ParseColor("#FFFFFF"));
                                tvName.SetTextColor(Color.ParseColor("#FFFFFF"));
                                tvPlayerPrize.SetTextColor(Color.ParseColor("#FFFFFF"));
                            }
                            else
                            {
                                tvPlayerRank.SetTextColor(Color.ParseColor("#ab791d"));
                                tvName.SetTextColor(Color.ParseColor("#ab791d"));
                                tvPlayerPrize.SetTextColor(Color.ParseColor("#ab791d"));
                            }
                            tvName.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            tvPlayerRank.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            tvPlayerPrize.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            tlPlayers.AddView(playersRoot);


                        }

                    }

                    // Rank 0 or below means the user has no current rank, so the rank row is
                    // hidden. The value is still written into the hidden label.
                    if (_TourneyViewModel.CurrentRank > 0)
                    {
                        llCurrentRanking.Visibility = ViewStates.Visible;

                    }
                    else
                    {
                        llCurrentRanking.Visibility = ViewStates.Invisible;
                    }
                    tvCurrentRank.Text = _TourneyViewModel.CurrentRank.ToString();
                    break;

                #endregion
                #region Game Room List
                // Game Room List shows one tappable row per table and the table count, with the
                // user's own table highlighted.
                case "Game Room List":
                    View viewGameRoomList = mActivity.LayoutInflater.Inflate(Resource.Layout.view_mtt_game_room_list, null);
                    llTourneyContainer.AddView(viewGameRoomList);
                    // An empty list is used when mttTableinto has not arrived yet; the null check
                    // a few lines below then hides the listing.
                    List<MttTable> gameRoomsList = _TourneyViewModel.MttTableInfo.mttTableinto != null ? _TourneyViewModel.MttTableInfo.mttTableinto.mttTables.Cast<MttTable>().ToList() : new List<MttTable>();
                    string myRoomId = GetMyRoomId(gameRoomsList);
                    TableLayout tableLayoutGameRoom = viewGameRoomList.FindViewById<TableLayout>(Resource.Id.gameRoomTable);
                    TextView tvTotalTables = viewGameRoomList.FindViewById<TextView>(Resource.Id.tvTablesValue);
                    TextView tvTblNo = viewGameRoomList.FindViewById<TextView>(Resource.Id.tvTablesText);
                    TextView tvHands = viewGameRoomList.FindViewById<TextView>(Resource.Id.txtHands);
                    TextView tvPlayers = viewGameRoomList.FindViewById<TextView>(Resource.Id.tvPlayers);
                    TextView tvAmountGameRoom = viewGameRoomList.FindViewById<TextView>(Resource.Id.tvAmount);
                    TextView tvStatus = viewGameRoomList.FindViewById<TextView>(Resource.Id.tvStatus);
                    TextView tvLevel = viewGameRoomList.FindViewById<TextView>(Resource.Id.tvLevel);
                    tvTblNo.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    tvHands.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    tvAmountGameRoom.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    tvLevel.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    tvPlayers.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    tvStatus.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    tvTotalTables.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);

                    if (_TourneyViewModel.MttTableInfo.mttTableinto != null && _TourneyViewModel.MttTableInfo.mttTableinto.mttTables.Count() > 0)
                    {
                        for (int i = 0; i < _TourneyViewModel.MttTableInfo.mttTableinto.mttTables.Count(); i++)
                        {
                            // table is declared inside the loop body, so each click lambda below
                            // captures its own table, and a row always joins the table it
                            // displays.
                            MttTable table = (MttTable)_TourneyViewModel.MttTableInfo.mttTableinto.mttTables.ElementAt(i);
                            LinearLayout gameRoomRoot = (LinearLayout)mActivity.LayoutInflater.Inflate(Resource.Layout.RowOfGameRoomList, null);
                            TextView gameRoomName = gameRoomRoot.FindViewById<TextView>(Resource.Id.txtGameRoom);
                            TextView handsPlayed = gameRoomRoot.FindViewById<TextView>(Resource.Id.txtHandPlayed);
                            TextView playerCount = gameRoomRoot.FindViewById<TextView>(Resource.Id.txtPlayers);
                            TextView roomStatus = gameRoomRoot.FindViewById<TextView>(Resource.Id.txtStatus);
                            TextView roomLevel = gameRoomRoot.FindViewById<TextView>(Resource.Id.txtLevel);
                            // Each row joins its table by name. A table already open can always be
                            // re-entered, and a new one is allowed only while fewer than 3 games
                            // are open. The same rule is repeated in the JOIN branch of
                            // BtnTourneyRegister_Click; keep the two in step.
                            gameRoomRoot.Click += ( a, b) =>
                            {
                                var smartFoxService = Mvx.Resolve<ISmartfoxService>();
                                // Outcomes for a tap: with OpenGames null, or with an open game
                                // already named table.tbl, the join happens at once. With that
                                // room not open, the join still happens while up to two other
                                // games are open. Three or more other open games show the limit
                                // alert instead.
                                if (GlobalApp.Current.OpenGames != null)
                                {
                                    if (GlobalApp.Current.OpenGames.Exists(d => d.RoomName == table.tbl))
                                    {
                                        smartFoxService.joinRoom(table.tbl);
                                    }
                                    else if (!GlobalApp.Current.OpenGames.Exists(e => e.RoomName == table.tbl) &&
                                             GlobalApp.Current.OpenGames.Count < 3)
                                    {
                                        smartFoxService.joinRoom(table.tbl);
                                    }
                                    else
                                    {
                                        ShowAlertBox(AlertType.OK, "INFO", "You have already joined maximum allowed rooms. Leave other rooms and try again.");
                                    }
                                }
                                else if (GlobalApp.Current.OpenGames == null || GlobalApp.Current.OpenGames.Count <= 0)
                                {
                                    smartFoxService.joinRoom(table.tbl);
                                }
                            };
                            // Shows only the trailing digits of the table name when there are any.
                            // For example, "Tourney#42" shows "42". Names without trailing digits
                            // are shown whole.
                            string gameRoomNumber = getTableIdAsString(table.tbl);
                            if (gameRoomNumber == "-1")
                            {
                                gameRoomName.Text = table.tbl;
                            }
                            else
                            {
                                gameRoomName.Text = gameRoomNumber;
                            }
                            playerCount.Text = table.pl.ToString();
                            roomStatus.Text = table.st.ToString();
                            roomLevel.Text = table.lt.ToString();
                            // Hands are shown as numHands over totalNumHands, for example "12/20".
                            handsPlayed.Text = table.numHands + "/" + table.totalNumHands;
                            // Highlights the user's own table. myRoomId is the first table listing
                            // MyPlayerId, and it is empty when the user is on none.
                            if (!string.IsNullOrEmpty(myRoomId) && myRoomId == table.tbl)
                            {
                                gameRoomName.SetTextColor(Color.ParseColor("#ab791d"));
                                playerCount.SetTextColor(Color.ParseColor("#ab791d"));
                                roomStatus.SetTextColor(Color.ParseColor("#ab791d"));
                                roomLevel.SetTextColor(Color.ParseColor("#ab791d"));
                                handsPlayed.SetTextColor(Color.ParseColor("#ab791d"));
                            }else {
                                gameRoomName.SetTextColor(Color.ParseColor("#FFFFFF"));
                                playerCount.SetTextColor(Color.ParseColor("#FFFFFF"));
                                roomStatus.SetTextColor(Color.ParseColor("#FFFFFF"));
                                roomLevel.SetTextColor(Color.ParseColor("#FFFFFF"));
                                handsPlayed.SetTextColor(Color.ParseColor("#FFFFFF"));
                            }
                            gameRoomName.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            playerCount.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            roomStatus.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            roomLevel.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            handsPlayed.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            tableLayoutGameRoom.AddView(gameRoomRoot);
                        }
                        viewGameRoomList.FindViewById<LinearLayout>(Resource.Id.llGameRoomListingView).Visibility = ViewStates.Visible;
                        // The table count is the list length, set only when at least one table
                        // exists.
                        tvTotalTables.Text = (_TourneyViewModel.MttTableInfo.mttTableinto.mttTables.Count()).ToString();
                    }
                    else
                    {
                        // With no tables the whole listing is hidden, and tvTotalTables keeps its
                        // layout text.
                        viewGameRoomList.FindViewById<LinearLayout>(Resource.Id.llGameRoomListingView).Visibility = ViewStates.Invisible;
                    }
                    break;

                #endregion
                #region Current Ranking
                // Current Ranking lists every ranked entry in list order, showing Eliminated in
                // place of a zero ch and highlighting the user. The rank row and the
                // remaining-over-total count apply only while RUNNING.
                case "Current Ranking":
                    View viewCurrentRanking = mActivity.LayoutInflater.Inflate(Resource.Layout.view_mtt_current_ranking, null);
                    llTourneyContainer.AddView(viewCurrentRanking);
                    TableLayout tlPlayersCurrentRanking = viewCurrentRanking.FindViewById<TableLayout>(Resource.Id.prizeTable);
                    LinearLayout llCurrentRankingCr = viewCurrentRanking.FindViewById<LinearLayout>(Resource.Id.llCurrentRank);
                    TextView tvCurrentRankingMlt = viewCurrentRanking.FindViewById<TextView>(Resource.Id.tvPlayers);
                    TextView tvCurrentRankCr = viewCurrentRanking.FindViewById<TextView>(Resource.Id.tvcurrentRanking);
                    TextView tvAmountCr = viewCurrentRanking.FindViewById<TextView>(Resource.Id.tvAmount);
                    TextView tvCurrentRankKt = viewCurrentRanking.FindViewById<TextView>(Resource.Id.tvRankValue);
                    tvCurrentRankingMlt.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    tvCurrentRankCr.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    tvAmountCr.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    tvCurrentRankKt.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    // This second SetTypeface call replaces the Normal style set just above, so
                    // this label ends up bold.
                    tvCurrentRankingMlt.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);

                    if (_TourneyViewModel.MttRankInfo.mttRankinfo != null && _TourneyViewModel.MttRankInfo.mttRankinfo.mttRanks.Count() > 0)
                    {
                        for (int i = 0; i < _TourneyViewModel.MttRankInfo.mttRankinfo.mttRanks.Count(); i++)
                        {
                            LinearLayout playersRootCurrentRanking = (LinearLayout)((Activity)mActivity).LayoutInflater.Inflate(Resource.Layout.RowOfCurrentRanking, (ViewGroup)null);
                            MttRank mttRank = (MttRank)_TourneyViewModel.MttRankInfo.mttRankinfo.mttRanks.ElementAt(i);
                            TextView tbRank = playersRootCurrentRanking.FindViewById<TextView>(Resource.Id.tvRank);
                            TextView tbName = playersRootCurrentRanking.FindViewById<TextView>(Resource.Id.tvName);
                            TextView tbAmount = playersRootCurrentRanking.FindViewById<TextView>(Resource.Id.tvAmount);
                            tbRank.Text = mttRank.rnk.ToString();
                            tbName.Text = mttRank.usr.ToString();
                            
                            // A chip count of "0" after ToString and Trim marks an eliminated
                            // player, and that text replaces the number.
                            if (mttRank.ch.ToString().Trim() == "0")
                            {
                                tbAmount.Text = "Eliminated";
                            }
                            else
                            {
                                tbAmount.Text = mttRank.ch.ToString();
                            }
                            if (tbName.Text.ToLower() != GlobalApp.Current.Username.ToLower())
                            {
                                tbRank.SetTextColor(Color.ParseColor("#FFFFFF"));
                                tbName.SetTextColor(Color.ParseColor("#FFFFFF"));
                                tbAmount.SetTextColor(Color.ParseColor("#FFFFFF"));
                            }
                            else
                            {
                                tbRank.SetTextColor(Color.ParseColor("#ab791d"));
                                tbName.SetTextColor(Color.ParseColor("#ab791d"));
                                tbAmount.SetTextColor(Color.ParseColor("#ab791d"));
                            }

                            tbName.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            tbRank.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            tbAmount.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            tlPlayersCurrentRanking.AddView(playersRootCurrentRanking);
                        }
                    }

                    if (_TourneyViewModel.TourneyStatus == "RUNNING")
                    {
                        if (_TourneyViewModel.CurrentRank > 0)
                        {
                            llCurrentRankingCr.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            llCurrentRankingCr.Visibility = ViewStates.Invisible;
                        }
                        // Players left over total. For example, 10 ranked entries with 3 holding
                        // "0" chips shows "7/10". Like the loop above it, this skips a null
                        // mttRankinfo.
                        if (_TourneyViewModel.MttRankInfo.mttRankinfo != null)
                            tvCurrentRankingMlt.Text = _TourneyViewModel.MttRankInfo.mttRankinfo.mttRanks.Cast<MttRank>().ToList().Count(a => a.ch.ToString().Trim()!="0") + "/" + _TourneyViewModel.MttRankInfo.mttRankinfo.mttRanks.Cast<MttRank>().ToList().Count();
                       }
                    else
                        llCurrentRankingCr.Visibility = ViewStates.Invisible;

                    break;

                #endregion
                #region Player Registered
                // Player Registered lists each ranked entry with rnk, usr and ch as given, with
                // the user highlighted. With no rank info the table holds only its header.
                case "Player Registered":
                    View viewPlayerRegistered = mActivity.LayoutInflater.Inflate(Resource.Layout.view_mtt_registered_players, null);
                    llTourneyContainer.AddView(viewPlayerRegistered);
                    TableLayout tablePlayersList = viewPlayerRegistered.FindViewById<TableLayout>(Resource.Id.playersTable);
                    TextView tvRankPlayers = viewPlayerRegistered.FindViewById<TextView>(Resource.Id.tvRank);
                    TextView tvPlayerName = viewPlayerRegistered.FindViewById<TextView>(Resource.Id.tvName);
                    TextView tvPlayerStatus = viewPlayerRegistered.FindViewById<TextView>(Resource.Id.tvAmount);
                    tvRankPlayers.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    tvPlayerName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    tvPlayerStatus.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

                    if (_TourneyViewModel.MttRankInfo.mttRankinfo != null && _TourneyViewModel.MttRankInfo.mttRankinfo.mttRanks.Count() > 0)
                    {
                        for (int i = 0; i < _TourneyViewModel.MttRankInfo.mttRankinfo.mttRanks.Count(); i++)
                        {
                            LinearLayout playersRoot = (LinearLayout)mActivity.LayoutInflater.Inflate(Resource.Layout.RowOfRegisteredPlayers, null);
                            MttRank mttRank = (MttRank)_TourneyViewModel.MttRankInfo.mttRankinfo.mttRanks.ElementAt(i);
                            TextView tbRank = playersRoot.FindViewById<TextView>(Resource.Id.txtRank);
                            TextView tbName = playersRoot.FindViewById<TextView>(Resource.Id.txtName);
                            TextView tbAmount = playersRoot.FindViewById<TextView>(Resource.Id.txtAmount);
                            tbRank.Text = mttRank.rnk.ToString();
                            tbName.Text = mttRank.usr.ToString();
                            tbAmount.Text = mttRank.ch.ToString();

                            if (tbName.Text.ToLower() != GlobalApp.Current.Username.ToLower())
                            {
                                tbRank.SetTextColor(Color.ParseColor("#FFFFFF"));
                                tbName.SetTextColor(Color.ParseColor("#FFFFFF"));
                                tbAmount.SetTextColor(Color.ParseColor("#FFFFFF"));
                            }
                            else
                            {
                                tbRank.SetTextColor(Color.ParseColor("#ab791d"));
                                tbName.SetTextColor(Color.ParseColor("#ab791d"));
                                tbAmount.SetTextColor(Color.ParseColor("#ab791d"));
                            }
                            tbName.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            tbRank.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            tbAmount.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);

                            tablePlayersList.AddView(playersRoot);
                        }
                    }
                    break;
                #endregion
                #region Level Info
                // Rows come from PointsLevel in list order; a null or empty list leaves only the
                // header.
                case "Level Info":
                    View viewLevelInfo = mActivity.LayoutInflater.Inflate(Resource.Layout.view_mtt_level_info, null);
                    llTourneyContainer.AddView(viewLevelInfo);
                    TableLayout tableLayoutLevelInfo = viewLevelInfo.FindViewById<TableLayout>(Resource.Id.levelInfoTable);
                    TextView tvLevelInfo = viewLevelInfo.FindViewById<TextView>(Resource.Id.tvLevel);
                    TextView tvThreshold = viewLevelInfo.FindViewById<TextView>(Resource.Id.tvThreshold);
                    TextView tvMultiplier = viewLevelInfo.FindViewById<TextView>(Resource.Id.tvMultiplier);
                    TextView tvHandsLevel = viewLevelInfo.FindViewById<TextView>(Resource.Id.tvHands);
                    tvLevelInfo.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    tvThreshold.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    tvMultiplier.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    tvHandsLevel.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    // Level Info and Point Threshold render the same PointsLevel data; Point
                    // Threshold simply omits the hands column.
                    if (_TourneyViewModel.PointsLevel != null && _TourneyViewModel.PointsLevel.Count > 0)
                    {
                        for (int i = 0; i < _TourneyViewModel.PointsLevel.Count; i++)
                        {
                            LinearLayout gameRoomRoot = (LinearLayout)mActivity.LayoutInflater.Inflate(Resource.Layout.RowOfLevelInfo, null);
                            TourneyLevelPointInfo pointInfo = _TourneyViewModel.PointsLevel.ElementAt(i);
                            TextView level = gameRoomRoot.FindViewById<TextView>(Resource.Id.txtLevel);
                            TextView threshold = gameRoomRoot.FindViewById<TextView>(Resource.Id.txtThreshold);
                            TextView multiplier = gameRoomRoot.FindViewById<TextView>(Resource.Id.txtMultiplier);
                            TextView tbHands = gameRoomRoot.FindViewById<TextView>(Resource.Id.txtHands);
                            level.Text = pointInfo.Level.ToString();
                            threshold.Text = pointInfo.Threshold.ToString();
                            multiplier.Text = pointInfo.Multiplier.ToString();
                            tbHands.Text = pointInfo.Hands.ToString();
                            level.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            threshold.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            multiplier.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            tbHands.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            tableLayoutLevelInfo.AddView(gameRoomRoot);
                        }
                    }
                    break;
                #endregion
                #region Point Threshold
                // Same PointsLevel rows as Level Info, using a three-column row layout.
                case "Point Threshold":
                    View viewPointThreshold = mActivity.LayoutInflater.Inflate(Resource.Layout.view_mtt_point_threshold, null);
                    llTourneyContainer.AddView(viewPointThreshold);
                    TableLayout tablePointThreshold = viewPointThreshold.FindViewById<TableLayout>(Resource.Id.pointThresholdTable);
                    TextView tvLevelPointThreshold = viewPointThreshold.FindViewById<TextView>(Resource.Id.tvLevel);
                    TextView tvThresholdPointThreshold = viewPointThreshold.FindViewById<TextView>(Resource.Id.tvThreshold);
                    TextView tvMultiplierPointThreshold = viewPointThreshold.FindViewById<TextView>(Resource.Id.tvMultiplier);
                    tvLevelPointThreshold.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    tvThresholdPointThreshold.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    tvMultiplierPointThreshold.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                    if (_TourneyViewModel.PointsLevel != null && _TourneyViewModel.PointsLevel.Count > 0)
                    {
                        for (int i = 0; i < _TourneyViewModel.PointsLevel.Count; i++)
                        {
                            LinearLayout gameRoomRoot = (LinearLayout)mActivity.LayoutInflater.Inflate(Resource.Layout.RowOfPointThreshold, null);
                            TourneyLevelPointInfo pointInfo = _TourneyViewModel.PointsLevel.ElementAt(i);
                            TextView level = gameRoomRoot.FindViewById<TextView>(Resource.Id.txtLevel);
                            TextView threshold = gameRoomRoot.FindViewById<TextView>(Resource.Id.txtThreshold);
                            TextView multiplier = gameRoomRoot.FindViewById<TextView>(Resource.Id.txtMultiplier);
                            level.Text = pointInfo.Level.ToString();
                            threshold.Text = pointInfo.Threshold.ToString();
                            multiplier.Text = pointInfo.Multiplier.ToString();
                            level.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            threshold.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            multiplier.SetTypeface(typefaceAvanti, TypefaceStyle.Bold);
                            tablePointThreshold.AddView(gameRoomRoot);
                        }
                    }
                    break;
                    #endregion
            }
            // Reattached only after the new content and nav list exist. A tap therefore never
            // reads a half-built navbarItemlist, and RemoveClickEvents at the top of this method
            // keeps the count at exactly one handler each.
            btnHeader1.Click += BtnHeader1_Click;
            btnHeader2.Click += BtnHeader2_Click;
            btnHeader3.Click += BtnHeader3_Click;
            btnHeader4.Click += BtnHeader4_Click;

            // The tab bar always reads five entries. Index 2 is the current screen: its icon goes
            // to imgHeaderSelected and its label to txtSelectedText. Indexes 0, 1, 3 and 4 fill
            // the four side buttons in that order. Every branch of AddElementsInNavBarList places
            // the chosen screen third, so it lands on index 2. That holds only when TourneyFormat
            // is TIME_BASED or HANDS_BASED, since those branches supply one of the five entries.
            int button1Icon = mActivity.Resources.GetIdentifier(GlobalApp.Current.navbarItemlist[0].imgicon, "drawable", mActivity.PackageName);
            int button2Icon = mActivity.Resources.GetIdentifier(GlobalApp.Current.navbarItemlist[1].imgicon, "drawable", mActivity.PackageName);
            int button3Icon = mActivity.Resources.GetIdentifier(GlobalApp.Current.navbarItemlist[2].imgicon, "drawable", mActivity.PackageName);
            int button4Icon = mActivity.Resources.GetIdentifier(GlobalApp.Current.navbarItemlist[3].imgicon, "drawable", mActivity.PackageName);
            int button5Icon = mActivity.Resources.GetIdentifier(GlobalApp.Current.navbarItemlist[4].imgicon, "drawable", mActivity.PackageName);
            btnHeader1.SetImageResource(button1Icon);
            btnHeader2.SetImageResource(button2Icon);
            // btnHeader3 takes entry 3 and btnHeader4 takes entry 4, skipping entry 2, which is
            // the selected screen. This must stay in step with the index mapping in
            // LoadContentScreen.
            btnHeader3.SetImageResource(button4Icon);
            btnHeader4.SetImageResource(button5Icon);
            imgHeaderSelected.SetImageResource(button3Icon);
            // The centre label is the label of list entry 2, so it names the screen just built
            // whenever the format supplies the full five entries.
            txtSelectedText.Text = GlobalApp.Current.navbarItemlist[2].label;
        }
        #endregion

        #region Timer Methods

        /// <summary>
        /// Starts a one-second countdown. Each tick recomputes the remaining time from
        /// ServerDateTime and the parsed start, so the label follows server clock updates rather
        /// than counting down locally.
        /// </summary>
        private void InitiateLateRegTimer()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "InitiateLateRegTimer");
            // Any earlier timer is disposed and its handler detached first. Otherwise two timers
            // would both tick and update the button.
            ClearMttTimer();
            MttLateRegTimer = new System.Timers.Timer(1000);
            // Enabled is set before Elapsed is attached. The first tick is a second away, so the
            // handler is in place before it fires.
            MttLateRegTimer.Enabled = true;
            MttLateRegTimer.Elapsed += MttLateRegTimer_Elapsed;
        }

        /// <summary>
        /// Runs on the main thread through SubscribeOnMainThread, so it writes the label directly.
        /// The message's PlayerRegistered replaces the count that Registration Info computed from
        /// ranks or mxp.
        /// </summary>
        private void UpdateRegisteredUserCount(UpdateRegisteredUser obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "UpdateRegisteredUserCount");
            // A null message is ignored. The count is written only if the Registration Info screen
            // has been built at least once.
            if (obj == null)
                return;
            if (txtregplayersvalue != null)
            {
                txtregplayersvalue.Text = obj.PlayerRegistered.ToString();
            }
        }

        /// <summary>
        /// On each tick, compares server time with the late-registration end, updates
        /// LateRegisterTimer and the view-model flags, and then relabels the button.
        /// </summary>
        private void MttLateRegTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "MttLateRegTimerElapsed");
            // System.Timers.Timer raises Elapsed on a thread-pool thread. All view and view-model
            // updates must be marshalled to the UI thread here, or Android throws on touching the
            // button.
            mActivity.RunOnUiThread(() =>
            {
                int comparedResult = DateTime.Compare(GlobalApp.Current.ServerDateTime, GetMttLateRegEndTime());
                Console.WriteLine("server time " + GlobalApp.Current.ServerDateTime + " late reg end time " + GetMttLateRegEndTime() + "late regi time elapsed " + comparedResult);
                // Time left until late registration closes, computed before the comparison so both
                // branches see the same instant of ServerDateTime.
                TimeSpan timeDifference = GetMttLateRegEndTime() - GlobalApp.Current.ServerDateTime;
                // A result of zero or less means server time is at or before the close time, so
                // registration is still open at the exact end second. Once past it, the countdown
                // is cleared, DisableLateReg is set, and the timer disposes itself so no further
                // ticks arrive.
                if (comparedResult <= 0)
                {
                    // TimeSpan.Hours excludes whole days. A gap of 1 day 2 h 5 min 9 s therefore
                    // shows as "02:05:09", not 26 hours.
                    int hours = timeDifference.Hours;
                    int minutes = timeDifference.Minutes;
                    int seconds = timeDifference.Seconds;

                    // Each field is split into tens and units digits to force two-digit output.
                    // For example, 7 minutes gives "0" + "7" = "07", and 45 seconds gives "4" +
                    // "5" = "45". Hours of 100 or more would give three characters from the tens
                    // part.
                    string tensHoursPlace = (hours / 10).ToString();
                    string singleHoursPlace = (hours % 10).ToString();

                    string tensMinutesPlace = (minutes / 10).ToString();
                    string singleMinutesPlace = (minutes % 10).ToString();

                    string tensSecondsPlace = (seconds / 10).ToString();
                    string singleSecondsPlace = (seconds % 10).ToString();

                    LateRegisterTimer = tensHoursPlace + singleHoursPlace + ":" + tensMinutesPlace + singleMinutesPlace + ":" + tensSecondsPlace + singleSecondsPlace;
                    // IsLateRegActive true is what lets EnableDisableLateReg choose the enabled
                    // LATE REGISTRATION label with this countdown.
                    _TourneyViewModel.IsLateRegActive = true;
                }
                else
                {
                    LateRegisterTimer = string.Empty;
                    _TourneyViewModel.IsLateRegActive = false;
                    _TourneyViewModel.DisableLateReg = true;
                    ClearMttTimer();
                }
                // Called in both branches, so the button is relabelled once a second while the
                // countdown runs, and once more after it stops.
                EnableDisableLateReg();
            });
        }
        private DateTime GetTourneyStartDate()
        {
            /*This Method returns Tournement Start Date*/
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "GetTourneyStartDate");
            // Uses ParseExact, unlike the display code, which uses TryParseExact. A malformed mtst
            // throws here rather than falling back.
            return DateTime.ParseExact(_TourneyViewModel.MttInfo.mttInfo.mtst.Trim(), "MMM d, yyyy HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US"));
        }

        public DateTime GetMttLateRegEndTime()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "GetMttLateRegEndTime");
            DateTime dt = DateTime.ParseExact(_TourneyViewModel.MttInfo.mttInfo.mtst.Trim(), "MMM d, yyyy HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US"));
			// Late registration closes lateregtime minutes after the scheduled start. For example,
			// a start of 14:00:00 with lateregtime 30 gives 14:30:00. ParseExact throws if mtst is
			// missing or not in the "MMM d, yyyy HH:mm:ss" en-US form, and this runs on every
			// timer tick.
			return dt.AddMinutes(_TourneyViewModel.MttInfo.mttInfo.lateregtime);
        }

        /// <summary>
        /// An empty table list returns an empty string without scanning.
        /// </summary>
        private string GetMyRoomId(List<MttTable> gameRoomsList)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "GetMyRoomId");
            for (int i = 0; i < gameRoomsList.Count; i++)
            {
                var players = gameRoomsList[i];
                for (int j = 0; j < players.players.Count(); j++)
                {
                    // Returns the first table whose player list contains MyPlayerId. Player
                    // entries are converted with Convert.ToInt64, so each element must hold
                    // something numeric or convertible; anything else throws here.
                    if (_TourneyViewModel.MyPlayerId == Convert.ToInt64(players.players.ElementAt(j)))
                    {
                        return players.tbl;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Does nothing when no countdown exists, so callers can clear unconditionally, both before
        /// starting a new countdown and when late registration closes.
        /// </summary>
        private void ClearMttTimer()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "ClearmttTimer");

            if (MttLateRegTimer != null)
            {
                // The handler is detached before disposing. A tick already queued cannot then
                // reach MttLateRegTimer_Elapsed through this instance.
                MttLateRegTimer.Elapsed -= MttLateRegTimer_Elapsed;
                MttLateRegTimer.Dispose();
                MttLateRegTimer = null;
            }
        }
        #endregion

        /// <summary>
        /// Every branch sits inside the RUNNING check, so nothing changes the button while the
        /// status is REG or COMPLETE. The inner COMPLETE and non-REG tests are evaluated only with
        /// the status RUNNING.
        /// </summary>
        private void EnableDisableLateReg(bool reg = false)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "EnableDisableLateReg");
            if (notEligible)
            {
                ShowButtonLabel(KNOWMORE, true);
                return;
            }
            if (_TourneyViewModel.TourneyStatus == "RUNNING")
            {
                /*Running MTT  - a. Check for play possibility. return.*/
                if (IsMePlaying() >= 0 && !string.IsNullOrEmpty(MyplayingRoomName()))
                {
                    btnTourneyRegister.Tag = MyplayingRoomName();
                    ShowButtonLabel(JOIN,true);
                    return;
                }
                else if (_TourneyViewModel.TourneyStatus == "COMPLETE")
                {
                    ShowButtonLabel(REG, false);
                }
                else if (_TourneyViewModel.DisableLateReg)
                {
                    ShowButtonLabel(LATEREG, false);
                    ClearMttTimer();
                    _TourneyViewModel.IsLateRegActive = false;
                }
                else if (_TourneyViewModel.TourneyStatus != "REG")
                {
                    // A registered account makes no change in this branch, so whatever label it
                    // has stays.
                    if (!_TourneyViewModel.IsAlreadyRegistered)
                    {
                        if (_TourneyViewModel.enableDisableRegistrationFlag)
                        {
                            if (_TourneyViewModel.IsLateRegActive)
                            {
                                ShowButtonLabel(REG,false);
                            }
                            else
                            {
                                ShowButtonLabel(UNREG,false);
                            }
                        }
                        else if (!_TourneyViewModel.enableDisableRegistrationFlag)
                        {
                            if (_TourneyViewModel.IsLateRegActive)
                            {
                                // The one enabled outcome here: the account is not registered, the
                                // registration flag is off and late registration is active.
                                // ShowButtonLabel then appends the countdown.
                                ShowButtonLabel(LATEREG);
                            }
                            else if(_TourneyViewModel.TourneyStatus == "RUNNING")
                            {
                                ShowButtonLabel(REG,false);
                            }
                            else 
                            {
                                ShowButtonLabel(REG);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Apart from the starting text in OnCreateView, every change to the button's text, enabled
        /// state, background and click handler goes through here, so the four stay consistent.
        /// IsEnabled defaults to true.
        /// </summary>
        private void ShowButtonLabel(string btnText, bool IsEnabled=true)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "ShowButtonLabel " + btnText);
            // Only an enabled late-registration label carries the countdown, and only once the
            // timer has produced a value. A disabled LATEREG always shows the bare text.
            if (IsEnabled && btnText == LATEREG)
                {
                     // With LateRegisterTimer set to "00:17:55" the text becomes "LATE
                     // REGISTRATION 00:17:55"; before the first tick it is the bare label.
                     if (!string.IsNullOrEmpty(LateRegisterTimer))
                     {
                         btnTourneyRegister.Text = btnText + " " + LateRegisterTimer;
                     }
                else
                {
                    btnTourneyRegister.Text = btnText;
                }
            }
            else
            {
                btnTourneyRegister.Text = btnText;
            }
            btnTourneyRegister.Enabled = IsEnabled;
            // The handler is removed before it may be added again. Every call therefore leaves at
            // most one Click subscription, however often the label is refreshed by timers and
            // messages. Without this, each refresh would stack another handler and a single tap
            // would fire several requests.
            btnTourneyRegister.Click -= BtnTourneyRegister_Click;
            if (IsEnabled)
            {
                btnTourneyRegister.SetBackgroundResource(Resource.Drawable.bg_btn_green);
                btnTourneyRegister.Click += BtnTourneyRegister_Click;
            }
            else
            {
                btnTourneyRegister.SetBackgroundResource(Resource.Drawable.bg_darkgray_btn);
                // A second removal is harmless: removing a handler that is not attached does
                // nothing. A disabled button is left with no handler at all.
                btnTourneyRegister.Click -= BtnTourneyRegister_Click;
            }
        }

        private void BtnTourneyRegister_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "BtnTourneyRegisterClick " + btnTourneyRegister.Text);
            // The button's text is the state machine. REG, UNREG, JOIN and KNOWMORE are matched
            // exactly, while late registration is matched with Contains. Any change to these label
            // strings or to how ShowButtonLabel composes them changes which branch runs.
            if (btnTourneyRegister.Text == REG)
            {
                ShowRegistrationPopUp();
            }
            else if (btnTourneyRegister.Text == UNREG)
            {
                    // A registered user is asked to confirm first. Otherwise the unregister
                    // request is sent at once with an empty EntryChip.
                    if (_TourneyViewModel.IsAlreadyRegistered)
                    {
                        ShowAlertBox(AlertType.CONFIRM, "INFO", "Are you sure you  want to unregister ?", "UNREG");
                    }
                    else
                    {
                        // The empty EntryChip carries no amount or type; IsUnreg alone marks the
                        // request.
                        EntryChip entryChip = new EntryChip();
                        TourneyRegisterRequest request = new TourneyRegisterRequest();
                        request.entryChip = entryChip;
                        request.IsUnreg = true;
                        _TourneyViewModel.SendRegistrationRequest.Execute(request);
                    }
            }
            else if (btnTourneyRegister.Text.Contains(LATEREG))
            {
                ShowRegistrationPopUp();
            }
            else if (btnTourneyRegister.Text == JOIN)
            {
                // Tag holds the table name stored when JOIN was chosen; Convert.ToString gives an
                // empty string for a null Tag.
                var roomName = Convert.ToString(btnTourneyRegister.Tag);
                var smartFoxService = Mvx.Resolve<ISmartfoxService>();
                if (GlobalApp.Current.OpenGames != null)
                {
                    if (GlobalApp.Current.OpenGames.Exists(a => a.RoomName == roomName))
                    {
                        smartFoxService.joinRoom(roomName);
                    }
                    else if (!GlobalApp.Current.OpenGames.Exists(a => a.RoomName == roomName) &&
                             GlobalApp.Current.OpenGames.Count < 3)
                    {
                        smartFoxService.joinRoom(roomName);
                    }
                    else
                    {
                        ShowAlertBox(AlertType.OK, "INFO", "You have already joined maximum allowed rooms. Leave other rooms and try again.");
                    }
                }
                else if (GlobalApp.Current.OpenGames == null || GlobalApp.Current.OpenGames.Count <= 0)
                {
                    smartFoxService.joinRoom(roomName);
                }
            }
            else if (btnTourneyRegister.Text == KNOWMORE)
            {
                ShowLoyalityPopUp(clubTourneyMsg,_TourneyViewModel.RoomName);
            }
        }

        #region Register PopUp Methods
        /// <summary>
        /// Builds the entry-fee chooser in MttPopupHolder: one checkbox row per non-null entry
        /// chip, an OK that sends a registration request for the first checked chip and then asks
        /// the lobby for account info, and a Cancel that closes. It replaces any alert already
        /// shown in that holder.
        /// </summary>
        private void ShowRegistrationPopUp()
        {
			App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "ShowRegistrationPopUp");
            RelativeLayout MttPopupHolder = ((LobbyView)this.mActivity).MttPopupHolder;
            RelativeLayout.LayoutParams rp = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            View view = null;
                view = mActivity.LayoutInflater.Inflate(Resource.Layout.view_registration_popup, null);
            view.LayoutParameters = rp;

            if (MttPopupHolder != null)
            {
                MttPopupHolder.RemoveAllViews();
                MttPopupHolder.AddView(view);
                MttPopupHolder.Visibility = ViewStates.Visible;
            }

            view.FindViewById<LinearLayout>(Resource.Id.rlCompactModePlayers).Visibility = ViewStates.Gone;
            
            Button btnOk = view.FindViewById<Button>(Resource.Id.llMttRegButton);
            Button btnCancel = view.FindViewById<Button>(Resource.Id.llMttRegButtonCancel);

            btnOk.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
            btnCancel.SetTypeface(typefacePaddington, TypefaceStyle.Bold);

            btnOk.Click += (a, b) =>
            {
                EntryChip entryChip = new EntryChip();
                // Reads the list that LobbyView holds, which this method refilled while building
                // the popup, so it contains this popup's boxes.
                chkEntryChipCheckBoxes = ((LobbyView)this.mActivity).chkEntryChipCheckBoxes;
                int selectedItemIndex = -1;
                // The first checked box wins; its Tag holds the index into entryChips set when the
                // popup was built. No box checked shows an alert and sends nothing.
                if (chkEntryChipCheckBoxes.Where(i => i.Checked).Any())
                {
                    selectedItemIndex = (int)chkEntryChipCheckBoxes.Find(m => m.Checked).Tag;
                }
                if (selectedItemIndex == -1)
                {
                    // This alert goes into the same MttPopupHolder, so it replaces the
                    // registration popup; after dismissing it, the user reopens the popup from the
                    // button.
                    ShowAlertBox(AlertType.OK, "INFO", "Please select a checkbox");
                    return;
                }
                
                // The Tag index maps back to the entryChips element that produced the checked box.
                entryChip = (EntryChip)_TourneyViewModel.MttInfo.mttInfo.entryChipInfo.entryChips.ElementAt(selectedItemIndex);
                TourneyRegisterRequest request = new TourneyRegisterRequest();
                request.entryChip = entryChip;
                // The request type is taken from the main button label at the moment of the tap. A
                // label that changes while the popup is open changes what is sent.
                if (btnTourneyRegister.Text == REG)
                {
                    request.IsReg = true;
                }
                else if (btnTourneyRegister.Text.Contains(LATEREG))
                {
                    request.IsLateReg = true;
                }
                _TourneyViewModel.SendRegistrationRequest.Execute(request);
                MttPopupHolder.RemoveAllViews();
                MttPopupHolder.Visibility = ViewStates.Gone;
                ((LobbyView)this.mActivity)._LobbyViewModel.SendAccountInfoRequest();
            };
            btnCancel.Click += (a, b) =>
            {
                MttPopupHolder.RemoveAllViews();
                MttPopupHolder.Visibility = ViewStates.Gone;
            };

            EntryChip entryChips = new EntryChip();
            // Dimension resources are read in pixels, so the sizes below are already scaled for
            // screen density.
            int layoutHeight30=Resources.GetDimensionPixelSize(Resource.Dimension.layout_dimen_30dp);
            int layoutHeight15 = Resources.GetDimensionPixelSize(Resource.Dimension.layout_height_15dp);
            int layoutWidth20 = Resources.GetDimensionPixelSize(Resource.Dimension.chkbox_width_20dp);
            int padding10 = Resources.GetDimensionPixelSize(Resource.Dimension.new_padding_10dp);
            // Pixel size of a 15sp dimension, used as the text size for both the fee label and the
            // checkbox.
            int _textHeight75 = Resources.GetDimensionPixelSize(Resource.Dimension.lable_text_size_15sp);
           
            ((LobbyView)this.mActivity).chkEntryChipCheckBoxes = new List<CheckBox>();
            LinearLayout llEntryChipsHolder = view.FindViewById<LinearLayout>(Resource.Id.llEntryChipsHolder);

            LinearLayout.LayoutParams entryLayout;
            LinearLayout.LayoutParams checkLayout;

            // entryLayout gives each row full width and equal margins from layout_dimen_30dp.
            // checkLayout gives the fee label a fixed width from chkbox_width_20dp and a left
            // margin of new_padding_10dp. Each of these objects is shared by every row.
            entryLayout = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            ((ViewGroup.MarginLayoutParams)entryLayout).SetMargins(layoutHeight30, layoutHeight30, layoutHeight30, layoutHeight30);
            checkLayout = new LinearLayout.LayoutParams(layoutWidth20, ViewGroup.LayoutParams.WrapContent);
            ((ViewGroup.MarginLayoutParams)checkLayout).SetMargins(padding10, 0, 0, 0);

            // Applied to each checkbox: a left margin, plus right and vertically centred gravity
            // within its row.
            LinearLayout.LayoutParams rightMargin = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                ((ViewGroup.MarginLayoutParams)rightMargin).SetMargins(layoutHeight30, 0, 0, 0);
                rightMargin.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
                for (int i = 0; i < _TourneyViewModel.MttInfo.mttInfo.entryChipInfo.entryChips.Count(); i++)
                {
                    entryChips = (EntryChip)_TourneyViewModel.MttInfo.mttInfo.entryChipInfo.entryChips.ElementAt(i);
                    if (entryChips != null)
                    {
                        LinearLayout linear = new LinearLayout(mActivity);
                        linear.Orientation = Orientation.Horizontal;
                        linear.LayoutParameters = entryLayout;
                        TextView text = new TextView(mActivity);
                        text.LayoutParameters = checkLayout;
                        text.SetPadding(padding10, padding10, padding10, padding10);
                        text.SetBackgroundResource(Resource.Drawable.tounament_blank_background);
                        text.SetSingleLine(true);
                        string typeValue = string.Empty;
                        text.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

                            // REAL chips, in any case, show as "amount (Real)". "dummy" shows as
                            // Practice, and any other type shows its raw, untrimmed name.
                            if (entryChips.type.Trim().ToUpper() == "REAL")
                            {
                                // Shows amt, a space and "(Real)", for example "100 (Real)"; the
                                // entry fee footer on Registration Info uses two spaces there
                                // instead.
                                text.Text = entryChips.amt + " (Real)";
                            }
                            else
                            {
                                typeValue = entryChips.type.Trim();

                                if (typeValue.ToLower() == "dummy")
                                {
                                    typeValue = "Practice";
                                }
                                else
                                {
                                    typeValue = entryChips.type;
                                }
                                string entryfee = string.Empty;
                                // For example, amt 50 with type dummy gives "50 Practice".
                                entryfee = entryChips.amt.ToString() + " " + typeValue;
                                text.Text = entryfee;
                            }
                        
                        text.SetTextColor(Color.ParseColor("#000000"));
                        // Pixel units are needed because the size comes from
                        // GetDimensionPixelSize, which already converted sp to px.
                        text.SetTextSize(ComplexUnitType.Px, _textHeight75);
                        CheckBox chk = new CheckBox(mActivity);
                        chk.SetButtonDrawable(Resource.Drawable.custom_radiobutton2);
                        chk.SetTextSize(ComplexUnitType.Px, _textHeight75);
                        chk.Gravity = GravityFlags.CenterVertical;
                        // The Tag is the index in the full entryChips list, not the position among
                        // boxes. Null chips get no box, so indexes can skip numbers and still
                        // resolve correctly at line 1999.
                        chk.Tag = i;

                        chk.LayoutParameters = rightMargin;
                        // Each listener gets the LobbyView, which holds the shared box list,
                        // presumably so checking one box can affect the others.
                        chk.SetOnCheckedChangeListener(new EntryFeeCheckedChangeListener((LobbyView)this.mActivity));
                        ((LobbyView)this.mActivity).chkEntryChipCheckBoxes.Add(chk);
                        // The checkbox is added before the label, so the box sits to the left of
                        // its fee text.
                        linear.AddView(chk);
                        linear.AddView(text);
                        llEntryChipsHolder.AddView(linear);
                    }
                }
        }

        #endregion

        #region Subsribers

        /// <summary>
        /// Posted to the UI thread because this subscription delivers on the publishing thread.
        /// Unlike SetRegistrationButtonLabel it ignores TourneyStatus and the seat check, so it can
        /// set UNREGISTER NOW or REGISTER NOW even in a running tournament, until the next relabel.
        /// </summary>
        private void OnSetRegistrationButtonLabel(SetRegistrationButtonLabel obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "OnSetRegistrationButtonLabel");
            mActivity.RunOnUiThread(() =>
            {
                if (notEligible)
                {
                    ShowButtonLabel(KNOWMORE);
                    return;
                }
                if (obj.IsReg)
                {
                    if (_TourneyViewModel.enableDisableRegistrationFlag)
                    {
                        ShowButtonLabel(UNREG);
                    }
                    else
                    {
                        ShowButtonLabel(UNREG,false);
                    }
                }
                else
                {
                    // An unregister result re-allows late registration. When the account is still
                    // marked registered, REGISTER NOW is shown disabled.
                    _TourneyViewModel.DisableLateReg = false;
                    if (!_TourneyViewModel.IsAlreadyRegistered)
                    {
                        ShowButtonLabel(REG);
                    }
                    else
                    {
                        ShowButtonLabel(REG, false);
                    }
                }

            });
        }

        /// <summary>
        /// Posted to the UI thread like the handler above. Apart from the JOIN case for a seated
        /// player in a running tournament, the outcome depends on the label currently shown, so the
        /// same message can give different results depending on what the button showed last.
        /// </summary>
        private void OnEnableDisableRegistration(EnableDisableRegistration obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "OnEnableDisableRegistration");
            mActivity.RunOnUiThread(() =>
            {
                if (notEligible)
                {
                    ShowButtonLabel(KNOWMORE);
                    return;
                }
                if (_TourneyViewModel.TourneyStatus == "RUNNING")
                {
                    if (IsMePlaying() >= 0 && !string.IsNullOrEmpty(MyplayingRoomName()))
                    {
                        btnTourneyRegister.Tag = MyplayingRoomName();
                        ShowButtonLabel(JOIN);
                        return;
                    }
                }
               // IsReg true greys the button, flipping the label between REGISTER and UNREGISTER.
               // IsReg false re-enables it, keeping REGISTER NOW if shown and otherwise showing
               // UNREGISTER NOW.
               if (obj.IsReg)
                {
                    if (btnTourneyRegister.Text == UNREG)
                    {
                        ShowButtonLabel(REG, false);
                    }
                    else
                    {
                        ShowButtonLabel(UNREG, false);
                    }
                }
                else
                {
                    if (btnTourneyRegister.Text == REG)
                    {
                        ShowButtonLabel(REG,true);
                    }
                    else
                    {
                       
                        ShowButtonLabel(UNREG, true);
                    }
                }

            });
        }

        /// <summary>
        /// Reacts to a registration result code. Codes 200 and 533 also send the table add action,
        /// and 205 only shows an alert. Code 533 sets DisableLateReg, silently during late
        /// registration and after an alert otherwise. Other codes only show their message. The
        /// button is not relabelled here; the next countdown tick or label message does that.
        /// </summary>
        private void OnRegistrationMessage(ShowRegistrationMsg obj)
        {
            mActivity.RunOnUiThread(() =>
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "ONRegistrationMessage");
                // Codes 200 and 533 both report the table action "add". The room name must contain
                // '#', because the part after the first '#' is taken as the table id.
                if (obj.Code == 200 || obj.Code == 533)
                {
                    PHPService phpService = new PHPService();
                    // Split('#')[1] is the text between the first and second '#', so a room name
                    // "A#15#2" gives "15".
                    var tableId = _TourneyViewModel.RoomName.Split('#')[1];
                    ((IPhpService)phpService).TourneyAction(_TourneyViewModel.MyPlayerId.ToString(), tableId, "add");
                }
				// Code 205 only shows its message and makes no late-registration change.
				if (obj.Code == 205)
				{
					ShowAlertBox(AlertType.OK, "INFO", obj.Message);
					return;
				}
				// During late registration, code 533 closes late registration silently with no
				// alert. Outside late registration it shows the message and then closes it.
				if (_TourneyViewModel.IsLateRegActive)
                {
                    if (obj.Code == 533)
                    {
                        _TourneyViewModel.DisableLateReg = true;

                        return;
                    }
                    else
                    {
                        // Codes other than 533 during late registration show the message but leave
                        // late registration open.
                        ShowAlertBox(AlertType.OK, "INFO", obj.Message);
                    }
                }
                else
                {
                    ShowAlertBox(AlertType.OK, "INFO", obj.Message);
                    if (obj.Code == 533)
                    {
                        _TourneyViewModel.DisableLateReg = true;
                    }
                }

            });
        }

        /// <summary>
        /// Subscribed on the main thread. The message content is not read; the level check simply
        /// runs again.
        /// </summary>
        private void LevelChangeDisableLateRegistration(DisableLateRegistration obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "LevelChangeDisableLateRegistration");
            DisableLateRegisterLevelChange();
        }
        /// <summary>
        /// Closes late registration once the tournament is past level 1, going by either the live
        /// level or the level in the tournament info. Nothing happens when mttInfo is null or late
        /// registration is off. When both sources are above 1, the same steps run twice with the
        /// same result.
        /// </summary>
        public void DisableLateRegisterLevelChange()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "DisableLateRegistrationLevelChange");
            // Two sources can report a level above 1: the live MttTourneyLevel update and the
            // level in the tournament info. Either one closes late registration, stops the
            // countdown and greys the button.
            if (_TourneyViewModel.MttInfo.mttInfo != null && _TourneyViewModel.MttInfo.mttInfo.isLateReg)
            {
                if (_TourneyViewModel.MttTourneyLevel != null && _TourneyViewModel.MttTourneyLevel.TourneyLevel > 1)
                {
                    _TourneyViewModel.DisableLateReg = true;
                    ClearMttTimer();
                    _TourneyViewModel.IsLateRegActive = false;
                    if (notEligible)
                    {
                        ShowButtonLabel(KNOWMORE);
                    }
                    else
                    {
                        ShowButtonLabel(LATEREG, false);
                    }


                }
                if ( _TourneyViewModel.MttInfo.mttInfo.tourneyLevel > 1)
                {
                    _TourneyViewModel.DisableLateReg = true;
                    ClearMttTimer();
                    _TourneyViewModel.IsLateRegActive = false;
                    if (notEligible)
                    {
                        ShowButtonLabel(KNOWMORE);
                        return;
                    }
                    else
                    {
                        ShowButtonLabel(LATEREG, false);
                    }
                    
                    
                }
            }
        }
        /// <summary>
        /// Main-thread subscriber that switches REGISTER NOW between enabled and greyed according
        /// to IsDisable.
        /// </summary>
        private void EnableDisableRegisterButton(MttDisableRegButton obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "EnableDisableRegisterButton");
            if (notEligible)
            {
                ShowButtonLabel(KNOWMORE);
                return;
            }
            // Only a REGISTER NOW label is ever changed here. Other labels such as UNREGISTER NOW
            // or JOIN are left untouched by this message.
            if (obj.IsDisable && btnTourneyRegister.Text == REG)
            {
                ShowButtonLabel(REG, false);
            }
            else
            {
                if (btnTourneyRegister.Text == REG)
                {
                    ShowButtonLabel(REG);
                }
            }
        }

        #endregion

        #region AlertDialog

        /*AlertDialog*/
        private void ShowAlertBox(AlertType alertType, string title, string msg, string msgFor="")
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "ShowAlertBox ");
			RelativeLayout MttPopupHolder = ((LobbyView)this.mActivity).MttPopupHolder;
            RelativeLayout.LayoutParams rp = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            View view = null;
            if (alertType == AlertType.OK)
            {
                view = mActivity.LayoutInflater.Inflate(Resource.Layout.view_tourney_alertdialog, null);
                view.LayoutParameters = rp;

                Button btnOk = view.FindViewById<Button>(Resource.Id.btnAlertViewOk);
                btnOk.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
                btnOk.Click += (a, b) =>
                {
                    MttPopupHolder.RemoveAllViews();
                    MttPopupHolder.Visibility = ViewStates.Gone;
                };
            }
            else if (alertType == AlertType.CONFIRM)
            {
                view = mActivity.LayoutInflater.Inflate(Resource.Layout.view_tourney_confirm, null);
                view.LayoutParameters = rp;
                // The variable names are crossed over from the ids. btnOk holds
                // btnConfirmViewCancel and only closes the popup, while btnCancel holds
                // btnConfirmViewOk and carries out the msgFor action.
                Button btnOk = view.FindViewById<Button>(Resource.Id.btnConfirmViewCancel);
                Button btnCancel = view.FindViewById<Button>(Resource.Id.btnConfirmViewOk);

                ImageView btnClose = view.FindViewById<ImageView>(Resource.Id.btnCustomPopupClose);
                // The confirm layout's close icon is hidden, leaving only the two buttons to
                // dismiss it.
                btnClose.Visibility = ViewStates.Gone;

                btnOk.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
                btnCancel.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
                btnCancel.Click += (a, b) =>
                {
                    // Only the "UNREG" action is handled. Any other msgFor just closes the popup.
                    switch (msgFor)
                    {
                        case "UNREG":
                            EntryChip entryChip = new EntryChip();
                            TourneyRegisterRequest request = new TourneyRegisterRequest();
                            request.entryChip = entryChip;
                            request.IsUnreg = true;
                            _TourneyViewModel.SendRegistrationRequest.Execute(request);
                            break;
                             
                    }
                    MttPopupHolder.RemoveAllViews();
                    MttPopupHolder.Visibility = ViewStates.Gone;
                };
                btnOk.Click += (a, b) =>
                {
                    MttPopupHolder.RemoveAllViews();
                    MttPopupHolder.Visibility = ViewStates.Gone;
                };
            }
            // Both alert layouts must contain these two text ids. The title argument is not used,
            // and every alert heading reads "Alert".
            view.FindViewById<TextView>(Resource.Id.txtCustomPopupHeaderText).Text = "Alert";
            view.FindViewById<TextView>(Resource.Id.txtCustomPopupMsg).Text = msg;

            view.FindViewById<TextView>(Resource.Id.txtCustomPopupHeaderText).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            view.FindViewById<TextView>(Resource.Id.txtCustomPopupMsg).SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

            // Any popup already in MttPopupHolder is replaced, so only one alert or registration
            // popup shows at a time.
            MttPopupHolder.RemoveAllViews();
                MttPopupHolder.AddView(view);
                MttPopupHolder.Visibility = ViewStates.Visible;

        }


		#endregion

		/// <summary>
		/// Returns the name of the table seating MyPlayerId, taken from the same index as
		/// IsMePlaying, or an empty string when the player is not seated.
		/// </summary>
		private string MyplayingRoomName()
		{
            string mTableID = string.Empty;
			int mid = _TourneyViewModel.MyPlayerId;
			// A MyPlayerId of 0 or below is treated as no player and yields an empty name. Callers
			// test both IsMePlaying() >= 0 and a non-empty name before showing JOIN.
			if (mid > 0 && _TourneyViewModel.MttTableInfo != null && _TourneyViewModel.MttTableInfo.mttTableinto != null)
			{
				// The tables are copied into a List so that GetIndexForPlayButton and ElementAt
				// can index them.
				List<MttTable> gameRoomList = _TourneyViewModel.MttTableInfo.mttTableinto.mttTables.Cast<MttTable>().ToList();
				int index = -1;

				index = GetIndexForPlayButton(gameRoomList, mid);


				if (index >= 0)
				{
					mTableID = gameRoomList.ElementAt(index).tbl;
				}
			}
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "MyplayingRoomname " + mTableID);
			return mTableID;
		}

		private int IsMePlaying()
		{
            int index = -1;
			int mid = -1;

			mid = _TourneyViewModel.MyPlayerId;
			// Returns -1 when the player id is unset or no table info has arrived. Otherwise it
			// returns the index from GetIndexForPlayButton, where -1 means not seated.
			if (mid > 0 && _TourneyViewModel.MttTableInfo != null && _TourneyViewModel.MttTableInfo.mttTableinto != null)
			{
				List<MttTable> gameRoomList = _TourneyViewModel.MttTableInfo.mttTableinto.mttTables.Cast<MttTable>().ToList();

				index = GetIndexForPlayButton(gameRoomList, mid);
			}
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "Ismeplaying " + index);
			// Callers test this result and then call MyplayingRoomName, which repeats the same
			// table scan to fetch the name.
			return index;
		}

		private int GetIndexForPlayButton(List<MttTable> gameRoomList, int playerID)
		{
            int index = -1;
			for (int i = 0; i < gameRoomList.Count; i++)
			{
				var players = gameRoomList[i];
				for (int j = 0; j < players.players.Count(); j++)
				{
					// Each entry goes through Convert.ToInt64 and is compared with the int id
					// widened to long. For example, players [7, 12] on table 0 and [12] on table
					// 2, with id 12, give index 2.
					if (playerID == Convert.ToInt64(players.players.ElementAt(j)))
					{
						// The break leaves only the inner loop, so the scan goes on through later
						// tables. If the player id appears on more than one table, the last
						// matching table index is returned. GetMyRoomId returns the first match
						// instead, so the two can disagree in that case.
						index = i;
						break;
					}
				}
			}
            App.Logger.WriteToFile(GlobalApp.LogTags.MTTFRAGMENT.ToString(), "GetIndexForPlayButton " + index);
			return index;
		}

		/// <summary>
		/// Returns the trailing number of a table name as text, or "-1" when the name is empty or
		/// does not end in digits.
		/// </summary>
		public string getTableIdAsString(string tableName)
        {
			if (string.IsNullOrEmpty(tableName))
			{
				return "-1";
			}
			// Scanner and Pattern are the Java classes from the Java.Util imports, not .NET regex
			// types.
			var scanner = new Scanner(tableName);

			// The pattern is anchored with $, so only digits at the very end count. For example,
			// "T12#7" yields "7" and "T12#" yields nothing. "-1" is the sentinel the caller checks
			// for both null input and no match.
			var pattern = Pattern.Compile("[0-9]+$");
			// FindInLine searches up to the next line separator and returns null when the pattern
			// is not found there.
			var tableId = scanner.FindInLine(pattern);

			if (tableId == null)
				return "-1";
			else
				return tableId;
		}

    }
}
