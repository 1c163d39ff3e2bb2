/*
 * Shows the lobby's account and balance screen as an MvvmCross fragment. It reads account data
 * from LobbyViewModel into text views for chips, bonuses, loyalty level and points, and runs a
 * one-second timer that shows the server clock as HH:MM:SS. OnAttach must run before OnCreateView,
 * because font loading, the Cashier button and the timer all use the activity it stores. OnCreate
 * subscribes to UpdateLobbyAccount messages, which refresh the chip count. OnDestroy unsubscribes
 * and disposes the timer. In free-roll mode the four real-money and bonus rows are hidden.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using MonoRummy;
using System;
using System.Globalization;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Plugins.Messenger;
using MonoRummy.Global;
using MonoRummy.Messenger;
using rummy;
using MonoRummy.Helpers;
using MvvmCross.Platform;
using System.Timers;

using MvvmCross.Binding.Droid.BindingContext;

namespace Velvolor.Android.Views.Fragments.LobbyFragments
{
    public class AccountFragmentView : MvxFragment
    {
        /// <summary>
        /// Stays null until OnCreateView runs, so UpdateAccount checks it and ignores messages that
        /// arrive before the layout exists.
        /// </summary>
        View view;
        ImageView imgfreerollicon;
        Typeface CalibariRegular;
        Typeface CalibariBold;
        /// <summary>
        /// Set in OnAttach to the host cast as LobbyView. Used for assets, the Cashier menu call
        /// and RunOnUiThread.
        /// </summary>
        Activity mactitvity;
        /// <summary>
        /// Replaced each time BindAccountInfo runs and disposed in OnDestroy.
        /// </summary>
        public Timer ServerTimer;
        TextView txtServerTimer;

        IMvxMessenger _Messenger;
        /// <summary>
        /// Kept so OnDestroy can pass it to Unsubscribe.
        /// </summary>
        MvxSubscriptionToken UpdateLobbyAccountToken;
        LinearLayout ll_real_chips;
        LinearLayout ll_unclaimedbonus;
        LinearLayout ll_instantbonus;
        LinearLayout ll_lockedbonus;
        /// <summary>
        /// Casts the bound ViewModel. This throws InvalidCastException if a different view model
        /// type is attached.
        /// </summary>
        public LobbyViewModel _LobbyViewModel
        {
            get { return (LobbyViewModel)ViewModel; }
            set { base.ViewModel = value; }
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            global::MonoRummy.Helpers.Utility.GetServerTime();
            _Messenger = MvvmCross.Platform.Mvx.Resolve<IMvxMessenger>();
            // SubscribeOnMainThread lets UpdateAccount touch views directly. MvxReference.Strong
            // keeps the handler alive on its own, so the matching Unsubscribe in OnDestroy is what
            // ends delivery.
            UpdateLobbyAccountToken = _Messenger.SubscribeOnMainThread<UpdateLobbyAccount>(UpdateAccount, MvxReference.Strong);
            base.OnCreate(savedInstanceState);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Clears bindings left over from an earlier view before the layout is inflated again.
            this.ClearAllBindings();

            // Binding-aware inflation, so bindings declared in the layout attach to the ViewModel.
            view = this.BindingInflate(Resource.Layout.account_view, null);

            // mactitvity must already be set by OnAttach, or this line throws before any view is
            // filled.
            CalibariRegular = Typeface.CreateFromAsset(mactitvity.Assets, "fonts/AvantiPro_0.ttf");
            CalibariBold = Typeface.CreateFromAsset(mactitvity.Assets, "fonts/AvantiProB_0.otf");

            ll_real_chips = view.FindViewById<LinearLayout>(Resource.Id.ll_real_chips);
            ll_unclaimedbonus = view.FindViewById<LinearLayout>(Resource.Id.ll_unclaimedbonus);
            ll_instantbonus = view.FindViewById<LinearLayout>(Resource.Id.ll_instantbonus);
            ll_lockedbonus = view.FindViewById<LinearLayout>(Resource.Id.llLockedbonus);
                        
            // Free-roll players see no real chips, locked, instant or unclaimed bonus rows.
            if (MonoRummy.Global.GlobalApp.Current.IsFreeRoll)
            {
                ll_real_chips.Visibility = ViewStates.Gone;
                ll_lockedbonus.Visibility = ViewStates.Gone;
                ll_instantbonus.Visibility = ViewStates.Gone;
                ll_unclaimedbonus.Visibility = ViewStates.Gone;
               
            }
             
            BindAccountInfo(view);
            return view;
        }
        /// <summary>
        /// Sets the navigation header title each time the fragment starts. The cast assumes the
        /// host is a LobbyView.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            ((LobbyView)Activity).UpdateNavigationHeader("ACCOUNT & BALANCE", "", "");
        }
        /// <summary>
        /// The message payload is not read. The chip count is taken from the view model's
        /// accountEntity and shown as a whole number.
        /// </summary>
        void UpdateAccount(UpdateLobbyAccount obj)
        {
            if (view != null)
            {
                TextView txt_chips = view.FindViewById<TextView>(Resource.Id.txt_chips);
                if (_LobbyViewModel.accountEntity != null)
                {
                    txt_chips.Text = Convert.ToInt32(_LobbyViewModel.accountEntity.DummyChips).ToString();
                }
            }
        }
        void BindAccountInfo(View v)
        {
            // If info is null, the read of info.acc_info throws inside the try below and is
            // reported rather than crashing the screen.
            var info = _LobbyViewModel._accountInfoEntity;
            try 
            {
                if (info.acc_info != null)
                {
                    TextView txt_Username = v.FindViewById<TextView>(Resource.Id.txt_username);
                    TextView txt_realchips = v.FindViewById<TextView>(Resource.Id.txt_realchips);
                    TextView txt_chips = v.FindViewById<TextView>(Resource.Id.txt_chips);
                    TextView txt_Due_bonus_amount = v.FindViewById<TextView>(Resource.Id.txt_Due_bonus_amount);
                    TextView txt_cashbonus = v.FindViewById<TextView>(Resource.Id.txt_cashbonus);
                    TextView txt_lockedbonus = v.FindViewById<TextView>(Resource.Id.txt_lockedbonus);
                    TextView txt_loyaltypoints = v.FindViewById<TextView>(Resource.Id.txt_loyaltypoints);
                    ImageView imgloyalty = v.FindViewById<ImageView>(Resource.Id.imgloyalty);


                    // The level is trimmed and uppercased before matching, so " gold " gets the
                    // gold icon. An unknown, null or missing level falls back to the bronze icon.
                    if (info.loyalty != null && info.loyalty.level != null)
                    {
                        if (info.loyalty.level.Trim().ToUpper() == "BRONZE")
                        {
                            imgloyalty.SetImageResource(Resource.Drawable.bronze_icon);
                        }
                        else if (info.loyalty.level.Trim().ToUpper() == "SILVER")
                        {
                            imgloyalty.SetImageResource(Resource.Drawable.silver_icon);
                        }
                        else if (info.loyalty.level.Trim().ToUpper() == "GOLD")
                        {
                            imgloyalty.SetImageResource(Resource.Drawable.gold_icon);
                        }
                        else if (info.loyalty.level.Trim().ToUpper() == "PLATINUM")
                        {
                            imgloyalty.SetImageResource(Resource.Drawable.platinum_icon);
                        }
                        else if (info.loyalty.level.Trim().ToUpper() == "DIAMOND")
                        {
                            imgloyalty.SetImageResource(Resource.Drawable.diamond_icon);
                        }
                        else if (info.loyalty.level.Trim().ToUpper() == "ROYALE")
                        {
                            imgloyalty.SetImageResource(Resource.Drawable.royal_icon);
                        }
                        else
                        {
                            imgloyalty.SetImageResource(Resource.Drawable.bronze_icon);
                        }
                    }
                    else
                    {
                        imgloyalty.SetImageResource(Resource.Drawable.bronze_icon);
                    }


                    // The upgrade button opens the Cashier through LobbyView's menu handler.
                    Button btnUpgrade = v.FindViewById<Button>(Resource.Id.btnupgrade);
                    btnUpgrade.SetTypeface(CalibariRegular, TypefaceStyle.Normal);
                    TextView txtaccountlevel = v.FindViewById<TextView>(Resource.Id.txtaccountlevel);
                    // The label shows the level text as received, without trimming or case change.
                    // An empty level shows "Bronze".
                    if (info.loyalty != null && !String.IsNullOrEmpty(info.loyalty.level))
                    {
                        txtaccountlevel.Text = info.loyalty.level.ToString();
                    }
                    else {
                        txtaccountlevel.Text = "Bronze";
                    }

                    // A fresh lambda is added here. Each OnCreateView inflates a new button, so
                    // handlers do not pile up on one instance.
                    btnUpgrade.Click += (a, b) =>
                    {
                        ((LobbyView)mactitvity).OnMenuClick(new MenuClick(this, "Cashier"));
                    };
                    txtServerTimer = v.FindViewById<TextView>(Resource.Id.txt_Serverdatetime);
                    txtServerTimer.SetTypeface(CalibariRegular, TypefaceStyle.Normal);
                    TextView txt_total_realchips_and_depositedchips = v.FindViewById<TextView>(Resource.Id.txt_total_realchips_and_depositedchips); txt_total_realchips_and_depositedchips.SetTypeface(CalibariRegular, TypefaceStyle.Normal);
                    TextView txt_dummy_chips = v.FindViewById<TextView>(Resource.Id.txt_dummy_chips); txt_dummy_chips.SetTypeface(CalibariRegular, TypefaceStyle.Normal);
                    TextView txt_real_chips = v.FindViewById<TextView>(Resource.Id.txt_real_chips); txt_real_chips.SetTypeface(CalibariRegular, TypefaceStyle.Normal);
                    TextView txt_promo_chips = v.FindViewById<TextView>(Resource.Id.txt_promo_chips); txt_promo_chips.SetTypeface(CalibariRegular, TypefaceStyle.Normal);
                    TextView txt_RCB = v.FindViewById<TextView>(Resource.Id.txt_RCB); txt_RCB.SetTypeface(CalibariRegular, TypefaceStyle.Normal);



                    TextView txt_Known_chips = v.FindViewById<TextView>(Resource.Id.txt_Known_chips);
                    TextView txt_Bonus_Points_chips = v.FindViewById<TextView>(Resource.Id.txt_Bonus_Points_chips);

                    txt_Known_chips.SetTypeface(CalibariRegular, TypefaceStyle.Normal);
                    txt_Bonus_Points_chips.SetTypeface(CalibariRegular, TypefaceStyle.Normal);

                    imgfreerollicon = v.FindViewById<ImageView>(Resource.Id.imgfreerollicon);
                    // Removing before adding keeps a single click handler even if this method runs
                    // twice on the same view.
                    imgfreerollicon.Click -= Imgfreerollicon_Click;
                    imgfreerollicon.Click += Imgfreerollicon_Click;
                    

                    txt_Username.Text = GlobalApp.Current.Username + "!";
                    // Parsed with the invariant culture, so the decimal mark is a dot.
                    // Convert.ToInt32 rounds halves to even: "1250.5" gives 1250 and "1251.5"
                    // gives 1252. Non-numeric text throws a FormatException, caught below, which
                    // leaves the remaining fields unfilled.
                    string myFormattedUs = Convert.ToInt32(Convert.ToDouble(info.acc_info.dummy_chips, CultureInfo.InvariantCulture)).ToString();
                     txt_chips.Text = myFormattedUs.ToString();


                    // Uses the loyalty block's points string when present. Otherwise it falls back
                    // to accountEntity's LoyaltyPoints.
                    if (info.loyalty != null)
                    {
                        txt_loyaltypoints.Text = info.loyalty.current_loyalty_points;
                    }
                    else
                    {
                        txt_loyaltypoints.Text = _LobbyViewModel.accountEntity.LoyaltyPoints.ToString();
                    }

                    // Hidden by default and shown only outside free-roll mode.
                    btnUpgrade.Visibility = ViewStates.Gone;

                    if (!GlobalApp.Current.IsFreeRoll)
                    {
                        btnUpgrade.Visibility = ViewStates.Visible;
                        // The displayed real balance is deposit plus real chips. For example,
                        // "100.5" + "20.257" = 120.757, which shows as "120.76" with format
                        // "0.##"; 120.0 shows as "120". The decimal mark in the output follows the
                        // current culture.
                        double d = Convert.ToDouble(info.acc_info.deposite, CultureInfo.InvariantCulture);
                        double r = Convert.ToDouble(info.acc_info.real_chips, CultureInfo.InvariantCulture);
                        var temp = d + r;
                        txt_realchips.Text = temp.ToString("0.##");
                    }

                    // Shows the raw chips string, or "0" when the block or its value is missing.
                    if (info.rummy_rcb != null && !String.IsNullOrEmpty(info.rummy_rcb.chips))
                    {
                        txt_cashbonus.Text = info.rummy_rcb.chips;
                    }
                    else
                    {
                        txt_cashbonus.Text = "0";
                    }

                    // Shows the awarded promo chips string, or "0" when it is null or empty.
                    if (info.acc_info.promo_chips_awarded != null && (!String.IsNullOrEmpty(info.acc_info.promo_chips_awarded)))
                    {
                        txt_lockedbonus.Text = info.acc_info.promo_chips_awarded;
                    }
                    else
                    {
                        txt_lockedbonus.Text = "0";
                    }

                    txt_Username.SetTypeface(CalibariRegular, TypefaceStyle.Normal);
                    txt_realchips.SetTypeface(CalibariRegular, TypefaceStyle.Normal);
                    txt_chips.SetTypeface(CalibariRegular, TypefaceStyle.Normal);
                    txt_cashbonus.SetTypeface(CalibariRegular, TypefaceStyle.Normal);
                    txt_lockedbonus.SetTypeface(CalibariRegular, TypefaceStyle.Normal);
                    txt_loyaltypoints.SetTypeface(CalibariRegular, TypefaceStyle.Normal);
                    txtaccountlevel.SetTypeface(CalibariRegular, TypefaceStyle.Normal);

                    // The epoch is midnight, so the TimeSpan's Hours, Minutes and Seconds
                    // components are the server time of day. For example, 14:05:09 gives a
                    // duration whose Hours is 14, Minutes 5 and Seconds 9.
                    DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0);
                    var now_time = global::MonoRummy.Global.GlobalApp.Current.ServerDateTime;
                    var duration = MonoRummy.Global.GlobalApp.Current.ServerDateTime - epoch;
                    // A server time before 1970 gives a negative duration, and the label is then
                    // left unchanged.
                    if (duration.TotalSeconds >= 0)
                    {
                        // Each component is split into tens and units digits so single digits are
                        // zero-padded: Minutes 5 becomes "0" and "5", giving "14:05:09".
                        var hoursValue = duration.Hours / 10;
                        var hoursValue2 = duration.Hours % 10;
                        var MinutesValue = duration.Minutes / 10;
                        var MinutesValue2 = duration.Minutes % 10;
                        var SecondsValue = duration.Seconds / 10;
                        var SecondsValue2 = duration.Seconds % 10;

                        if (txtServerTimer != null)
                            txtServerTimer.Text = "" + hoursValue.ToString() + hoursValue2.ToString() + ":" + MinutesValue.ToString() + MinutesValue2.ToString() + ":" + SecondsValue.ToString() + SecondsValue2.ToString();

                    }


                    // Disposes any earlier timer so only one is ticking when the view is rebuilt.
                    if (ServerTimer != null)
                    {
                        ServerTimer.Dispose();
                        ServerTimer = null;
                    }
                    // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why the
                    // handler below hops to the UI thread. Enabled starts it, and it repeats every
                    // 1000 ms by default.
                    ServerTimer = new System.Timers.Timer();
                    ServerTimer.Interval = 1000;
                    ServerTimer.Enabled = true;
                    ServerTimer.Elapsed += (Object a, ElapsedEventArgs b) =>
                    {
                        mactitvity.RunOnUiThread(() =>
                        {
                            // Recomputes the same HH:MM:SS text from ServerDateTime as read on
                            // each tick. The label therefore shows whatever value that property
                            // holds at that moment; the timer does not advance it.
                            DateTime epoch1 = new System.DateTime(1970, 1, 1, 0, 0, 0);
                            var now_time1 = global::MonoRummy.Global.GlobalApp.Current.ServerDateTime;
                            var duration1 = global::MonoRummy.Global.GlobalApp.Current.ServerDateTime - epoch1;
                            if (duration1.TotalSeconds >= 0)
                            {
                                var hoursValue = duration1.Hours / 10;
                                var hoursValue2 = duration1.Hours % 10;
                                var MinutesValue = duration1.Minutes / 10;
                                var MinutesValue2 = duration1.Minutes % 10;
                                var SecondsValue = duration1.Seconds / 10;
                                var SecondsValue2 = duration1.Seconds % 10;

                                if (txtServerTimer != null)
                                    txtServerTimer.Text = "" + hoursValue.ToString() + hoursValue2.ToString() + ":" + MinutesValue.ToString() + MinutesValue2.ToString() + ":" + SecondsValue.ToString() + SecondsValue2.ToString();

                            }
                        });
                    };


                }
                AccountEntity curAccount = _LobbyViewModel.accountEntity;

            }
            catch (Exception ex)
            {
                // Any failure in binding is reported to Xamarin Insights as Critical, but only if
                // Insights is initialized; otherwise it is silently dropped. Views not yet filled
                // keep their layout defaults.
                if (Xamarin.Insights.IsInitialized)
                    Xamarin.Insights.Report(ex, Xamarin.Insights.Severity.Critical);
            }
        }

        /// <summary>
        /// Runs the view model's reload command with a null parameter.
        /// </summary>
        private void Imgfreerollicon_Click(object sender, EventArgs e)
        {
            _LobbyViewModel.SendReloadChips.Execute(null);
        }

        /// <summary>
        /// Stores the context before base.OnAttach. The cast throws if the host activity is not a
        /// LobbyView.
        /// </summary>
        public override void OnAttach(Context context)
        {
            mactitvity = (LobbyView)context;
            base.OnAttach(context);
        }
        /// <summary>
        /// Disposing the timer stops ticks that would otherwise keep writing to this fragment's
        /// views. Unsubscribing with the stored token ends message delivery.
        /// </summary>
        public override void OnDestroy()
        {
            if (ServerTimer != null)
            {
                ServerTimer.Dispose();
                ServerTimer = null;
            }

            _Messenger.Unsubscribe<UpdateLobbyAccount>(UpdateLobbyAccountToken);
            base.OnDestroy();
        }
    }
}
