/*
 * Drives the lobby screen. OnCreateView inflates a bound layout, looks up its widgets, wires the
 * click handlers, and uses GlobalApp.Current.ChipType and GameType to choose between the room list
 * and the tournament layout. It then subscribes to four messenger messages whose handlers rebind
 * lists and toggle visibility; OnDestroyView releases those subscriptions. BindAllTourneyList
 * fills the tournament side in a set order: the flagship banner, then the joined-tourney rows
 * (collecting a ViewHolder per live row in lstHolders), then the full tourney list. A one-second
 * timer, restarted in OnStart, posts the runnable r so Run can refresh each holder's countdown
 * against server time.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

using MvvmCross.Binding.BindingContext;
using MonoRummy;
using MvvmCross.Plugins.Messenger;
using MonoRummy.Messenger;
using MvvmCross.Platform;
using MonoRummy.Global;
using Newtonsoft.Json;
using Square.Picasso;
using System.Collections.Generic;
using Android.Graphics;
using Android.Media;
using Velvolor.Android.Adapters;
using Velvolor.Android.Utility;
using System.Timers;
using System.Globalization;
using Android.Text;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;
using Android.Graphics.Drawables;
using static Android.Views.ViewTreeObserver;
using Android.Provider;
using Android.Content;


namespace Velvolor.Android.Views.Fragments.LobbyFragments
{
    public class LobbyFragmentView : MvxFragment
    {
        /// <summary>
        /// Root of the inflated layout, built in OnCreateView and returned to the framework; every
        /// widget field is looked up inside it.
        /// </summary>
        View view;
        Typeface calibariRegular, calibariBold;
        /// <summary>
        /// Set in OnAttach. Every LobbyView cast, row inflation and RunOnUiThread call goes through
        /// it, so those paths need the fragment to be attached.
        /// </summary>
        Activity mActivity;


        /// <summary>
        /// btn13card shows the selected game variant, and btnPool101 and btnPool201 show the two
        /// alternatives. ChangeText rotates the three labels among them.
        /// </summary>
        public Button btnPool101, btn13card, btnPool201, btnRegisterNw;
        public ImageView imgTourneyBanner, imgNext, ImgPrevious, imgFilterIcon;

        List<GameVariants> gameVariants;

        public MvxListView listItems;
        public MvxListView TourneyListView;
        /// <summary>
        /// llPleaseWaitRegister is the wait panel shown during a variant switch. ShowLobbyList,
        /// HideProgreeBar, BindTourneyList and BindJoinedTourneyList hide it.
        /// </summary>
        public LinearLayout llPleaseWaitRegister, lllistheader, llfilter, lltourneylist, llgridviewLayout, llmytourneyloader, llmytourneyloader2;
        public RelativeLayout rlTourneyListView;
        public FrameLayout fmTourneyBanner;
        private ProgressBar registerProgressbar;
        public IMvxMessenger messenger;
        /// <summary>
        /// The tokens are kept so UnregisterMessage can drop each subscription. All four are
        /// strong, so the messenger keeps calling this fragment until they are released.
        /// </summary>
        MvxSubscriptionToken HideLoaderToken;
        MvxSubscriptionToken ShowAllTourneyListToken;
        MvxSubscriptionToken ShowTourneyListToken;
        MvxSubscriptionToken ShowRoomListToken;

        public TextView txtpointvalue, txtmytourneys, txtnoflagshiptourney;
        Button btnPlay;
        /// <summary>
        /// Reassigned for every row in BindJoinedTourneyList, so after a bind they point at the
        /// last row's widgets; each row's own handlers use its ViewHolder instead.
        /// </summary>
        TextView txtTourneyName, txtTourneyPrize, txtTourneyStatus, txtTourneyStartDate, txtMoreInfo;
        private EditText txttourneysearch;

        /// <summary>
        /// Last list handed to BindJoinedTourneyList.
        /// </summary>
        private List<TourneyGame> _joinedGameList;
        /// <summary>
        /// Created in startUpdateTimer and disposed in StopUpdateTimer; a null value means no
        /// countdown ticks are scheduled.
        /// </summary>
        private System.Timers.Timer updateTimer;
        /// <summary>
        /// Handler() binds to the looper of the thread that constructs the fragment; the timer's
        /// tick posts r through it.
        /// </summary>
        private Handler mHandler = new Handler();

        /// <summary>
        /// Flagship tourney from the last BindFlagshipTourney call; the register button and banner
        /// click handlers read it when tapped.
        /// </summary>
        private TourneyGame FlagshipGame;
        /// <summary>
        /// Holders for joined rows whose status is JOIN or RUNNING; Run updates each one on every
        /// tick. BindAllTourneyList replaces it, BindJoinedTourneyList fills it, and it is also
        /// passed to TourneyListAdapter.
        /// </summary>
        private List<ViewHolder> lstHolders;
        /// <summary>
        /// Runnable wrapping Run, recreated together with lstHolders so the two always belong to
        /// the same bind.
        /// </summary>
        private Java.Lang.Runnable r;

        /// <summary>
        /// Typed access to the MvvmCross ViewModel; the getter's cast throws InvalidCastException
        /// if a different view model type is attached.
        /// </summary>
        public LobbyViewModel _LobbyViewModel
        {
            get { return (LobbyViewModel)ViewModel; }
            set { ViewModel = value; }
        }

        /// <summary>
        /// Besides the base call and a log entry, fills gameVariants with four variant/label pairs,
        /// the last of which has an empty variant.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            gameVariants = new List<GameVariants>();

            gameVariants.Add(new GameVariants() { GameVariant = "101", LabelName = "POOL 101" });
            gameVariants.Add(new GameVariants() { GameVariant = "POINTS", LabelName = "13 CARDS \n POINTS" });
            gameVariants.Add(new GameVariants() { GameVariant = "201", LabelName = "POOL 201" });
            gameVariants.Add(new GameVariants() { GameVariant = string.Empty, LabelName = "BESTOFTHREE"});
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "OnCreate");
        }

        /// <summary>
        /// Marks the lobby as the active view, shows the activity's lobby header and restarts the
        /// countdown timer. In TOURNEY chip mode it also shows the tourney list and both "my
        /// tourneys" loaders; the bind methods hide those loaders later.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            GlobalApp.Current.IsLobbyView = true;

            ((LobbyView)this.Activity).ShowLobyHeader();
            // startUpdateTimer overwrites updateTimer with a new Timer, so the old one is stopped
            // first; otherwise the earlier timer would keep firing with no field left to dispose
            // it.
            StopUpdateTimer();
            startUpdateTimer();
            if (GlobalApp.Current.ChipType == "TOURNEY")
            {
                lltourneylist.Visibility = ViewStates.Visible;
                llmytourneyloader.Visibility = ViewStates.Visible;
                llmytourneyloader2.Visibility = ViewStates.Visible;
            }
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "ONStart");
        }

        /// <summary>
        /// Only ChipType decides here, while OnCreateView and ShowLobbyList also compare GameType.
        /// With ChipType "TOURNEY" the room list is hidden whatever GameType holds.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            if (GlobalApp.Current.ChipType == "TOURNEY")
            {
                listItems.Visibility = ViewStates.Gone;
            }
            else
            {
                listItems.Visibility = ViewStates.Visible;
            }

            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "ONResume");
        }

        /// <summary>
        /// Passing false hides the activity-level loader when the fragment leaves the foreground,
        /// so a loader shown by OnCreateView or a pending bind does not stay on screen.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            ((LobbyView)this.Activity).OnShowLoader(new LobbyLoaderMessage(this, false, ""));

            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "OnPause");
        }

        /// <summary>
        /// Stops the timer before base.OnStop so no further ticks post Run while the fragment is
        /// stopped.
        /// </summary>
        public override void OnStop()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "OnStop");
            StopUpdateTimer();
            base.OnStop();
        }


        /// <summary>
        /// Builds the view and then, in this order: finds widgets, sets fonts, attaches click
        /// handlers, applies the room/tourney mode, binds the room list, and subscribes to
        /// messages. In tourney mode it also triggers LoadTourneys, whose results come back through
        /// the subscribed handlers.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // BindingInflate inflates through MvvmCross so bindings declared in the layout attach
            // to this fragment's binding context. The parent is null, so the layout is not
            // attached to the container here.
            view = this.BindingInflate(Resource.Layout.LobbyFragmentLayout, null);

            // The Picasso instance is kept on GameApplication.Current; BindFlagshipTourney later
            // loads the banner through it.
            GameApplication.Current.picasso = Picasso.With(mActivity);

            llmytourneyloader = view.FindViewById<LinearLayout>(Resource.Id.llmytourneyloader);
            llmytourneyloader2 = view.FindViewById<LinearLayout>(Resource.Id.llmytourneyloader2);

            btnPool101 = view.FindViewById<Button>(Resource.Id.btnPool101);
            btn13card = view.FindViewById<Button>(Resource.Id.btn13card);
            btnPool201 = view.FindViewById<Button>(Resource.Id.btnPool201);
            imgNext = view.FindViewById<ImageView>(Resource.Id.imgNext);
            ImgPrevious = view.FindViewById<ImageView>(Resource.Id.ImgPrevious);
            lllistheader = view.FindViewById<LinearLayout>(Resource.Id.lllistheader);
            lltourneylist = view.FindViewById<LinearLayout>(Resource.Id.lltourneylist);
            fmTourneyBanner = view.FindViewById<FrameLayout>(Resource.Id.fmTourneyBanner);
            imgTourneyBanner = view.FindViewById<ImageView>(Resource.Id.imgTourneyBanner);
            btnRegisterNw = view.FindViewById<Button>(Resource.Id.btnRegisterNw);
            rlTourneyListView = view.FindViewById<RelativeLayout>(Resource.Id.rlTourneyListView);
            llgridviewLayout = view.FindViewById<LinearLayout>(Resource.Id.llgridviewLayout);
            txttourneysearch = view.FindViewById<EditText>(Resource.Id.txttourneysearch);
            txtnoflagshiptourney = view.FindViewById<TextView>(Resource.Id.txtnoflagshiptourney);

            // Removing a handler before adding it keeps exactly one subscription per widget; on
            // freshly looked-up widgets the removal has no effect.
            imgNext.Click -= ImgNext_Click;
            ImgPrevious.Click -= ImgPrevious_Click;

            imgNext.Click += ImgNext_Click;
            ImgPrevious.Click += ImgPrevious_Click;


            listItems = view.FindViewById<MvxListView>(Resource.Id.LobbyList);
            TourneyListView = view.FindViewById<MvxListView>(Resource.Id.TourneyList);

            // Both lists start hidden, and the mode check further down decides which one becomes
            // visible.
            listItems.Visibility = ViewStates.Gone;
            lltourneylist.Visibility = ViewStates.Gone;

            txtpointvalue = view.FindViewById<TextView>(Resource.Id.txtpointvalue);
            txtmytourneys = view.FindViewById<TextView>(Resource.Id.txtmytourneys);

            calibariRegular = Typeface.CreateFromAsset(mActivity.Assets, "fonts/AvantiProB_0.otf");
            calibariBold = Typeface.CreateFromAsset(mActivity.Assets, "fonts/AvantiProB_0.otf");

            btnPool101.SetTypeface(calibariBold, TypefaceStyle.Normal);
            btn13card.SetTypeface(calibariBold, TypefaceStyle.Normal);
            btnPool201.SetTypeface(calibariBold, TypefaceStyle.Normal);

            view.FindViewById<TextView>(Resource.Id.txtpointvalue).SetTypeface(calibariRegular, TypefaceStyle.Normal);
            view.FindViewById<TextView>(Resource.Id.txt101).SetTypeface(calibariRegular, TypefaceStyle.Normal);
            view.FindViewById<TextView>(Resource.Id.txtpoint).SetTypeface(calibariRegular, TypefaceStyle.Normal);
            btnRegisterNw.SetTypeface(calibariRegular, TypefaceStyle.Normal);
            txtnoflagshiptourney.SetTypeface(calibariRegular, TypefaceStyle.Normal);
            txttourneysearch.SetTypeface(calibariRegular, TypefaceStyle.Normal);

            view.FindViewById<TextView>(Resource.Id.txtflagshiptourney).SetTypeface(calibariRegular, TypefaceStyle.Normal);
            view.FindViewById<TextView>(Resource.Id.txtal).SetTypeface(calibariBold, TypefaceStyle.Normal);
            view.FindViewById<TextView>(Resource.Id.lvtourneys).SetTypeface(calibariRegular, TypefaceStyle.Normal);
            view.FindViewById<TextView>(Resource.Id.txtmytourneys).SetTypeface(calibariRegular, TypefaceStyle.Normal);
            view.FindViewById<TextView>(Resource.Id.txtTourneyStartDate).SetTypeface(calibariBold, TypefaceStyle.Normal);


            // The label contains an embedded newline, and ChangeText has a case for exactly this
            // string.
            btn13card.Text = "13 CARDS \n POINTS";
            btnPool101.Click -= BtnPool101_Click;
            btnPool201.Click -= BtnPool201_Click;
            btn13card.Click -= Btn13card_Click;

            btnPool101.Click += BtnPool101_Click;
            btnPool201.Click += BtnPool201_Click;
            btn13card.Click += Btn13card_Click;

            llPleaseWaitRegister = view.FindViewById<LinearLayout>(Resource.Id.llPleaseWaitRegister);

            registerProgressbar = view.FindViewById<ProgressBar>(Resource.Id.registerProgressbar);


            imgFilterIcon = view.FindViewById<ImageView>(Resource.Id.imgFilterIcon);
            llfilter = view.FindViewById<LinearLayout>(Resource.Id.llfilter);
            llfilter.Visibility = ViewStates.Visible;

            // Both the filter row and the icon container below open the filter screen through
            // ImgFilterIcon_Click.
            llfilter.Click -= ImgFilterIcon_Click;
            llfilter.Click += ImgFilterIcon_Click;


            LinearLayout llimgfilter = view.FindViewById<LinearLayout>(Resource.Id.llimgfilter);
            llimgfilter.Click += ImgFilterIcon_Click;

            view.FindViewById<TextView>(Resource.Id.filter).SetTypeface(calibariRegular, TypefaceStyle.Normal);

            ((LobbyView)mActivity).SetDeafaultSelectedFooter();

            // Room-list mode needs ChipType other than "TOURNEY" and GameType other than
            // "Tourney"; tourney mode needs both to match. If only one matches, neither branch
            // runs and both lists stay hidden as set above.
            if (GlobalApp.Current.ChipType != "TOURNEY" && GlobalApp.Current.GameType != "Tourney")
            {
                listItems.Visibility = ViewStates.Visible;
                lltourneylist.Visibility = ViewStates.Gone;
            }
            else if ((GlobalApp.Current.ChipType == "TOURNEY" && GlobalApp.Current.GameType == "Tourney"))
            {
                listItems.Visibility = ViewStates.Gone;
                // Invisible rather than Gone keeps the tourney area's layout space;
                // BindTourneyList or ShowLobbyList makes it Visible once data arrives.
                lltourneylist.Visibility = ViewStates.Invisible;

                ((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, string.Empty));

                // The loader is shown just before this command so it covers the load; the handlers
                // for the resulting messages hide it.
                _LobbyViewModel.LoadTourneys.Execute();

                if (btn13card != null)
                {
                    // In tourney mode the centre button becomes a fixed, non-clickable "TOURNEY"
                    // label. The side buttons and arrows turn Invisible, so the header keeps its
                    // spacing.
                    btn13card.Text = "TOURNEY";
                    btn13card.Clickable = false;
                }

                if (btnPool101 != null)
                {
                    btnPool101.Visibility = ViewStates.Invisible;
                }

                if (btnPool201 != null)
                {
                    btnPool201.Visibility = ViewStates.Invisible;
                }

                if (imgNext != null)
                {
                    imgNext.Visibility = ViewStates.Invisible;
                }

                if (ImgPrevious != null)
                {
                    ImgPrevious.Visibility = ViewStates.Invisible;
                }

                if (lllistheader != null)
                {
                    lllistheader.Visibility = ViewStates.Gone;
                }

                // In this branch GameType is "Tourney", and C# string != is case-sensitive, so
                // "Tourney" != "TOURNEY" is true. The header therefore reads "Buy-In" exactly when
                // GameVariant is null or empty.
                if (!string.IsNullOrEmpty(GlobalApp.Current.GameType) && (GlobalApp.Current.GameType != "TOURNEY" && string.IsNullOrEmpty(GlobalApp.Current.GameVariant)))
                {
                    txtpointvalue.Text = "Buy-In";
                }

            }

            ((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, string.Empty));

            // Runs in both modes. BindLobbyList's two-second timer hides the loader shown just
            // above and also stops the countdown timer.
            BindLobbyList();

            // Subscriptions come after binding; their tokens are kept for UnregisterMessage in
            // OnDestroyView.
            RegisterMessage();

            // A disconnect flagged before this view existed is republished now, so a subscriber to
            // ShowDisconnectionMessage receives it.
            if (GlobalApp.Current.IsUserDisconnectComes)
            {
                messenger.Publish(new ShowDisconnectionMessage(this));
            }

            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "OnCreateView");

            return view;

        }

        public override void OnDestroy()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "OnDestroy");
            base.OnDestroy();
        }

        /// <summary>
        /// Stops the timer and releases the strong subscriptions before base.OnDestroyView;
        /// otherwise the messenger would keep invoking handlers that touch widgets of a destroyed
        /// view. It then requests a managed collection and a Java runtime collection, ignoring
        /// NoSuchPropertyException.
        /// </summary>
        public override void OnDestroyView()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "OnDestroyView");
            StopUpdateTimer();
            UnregisterMessage();

            System.Console.WriteLine("LobbyViewFragment OnDestroyView");
            try
            {

                System.GC.Collect();
                Java.Lang.Runtime.GetRuntime().Gc();
            }
            catch (global::Android.Util.NoSuchPropertyException)
            {

            }

            base.OnDestroyView();
        }

        public override void OnDetach()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "OnDeattach");
            base.OnDetach();
        }

        /// <summary>
        /// Recursively walks a view tree. For BitmapDrawable, ColorDrawable, AnimationDrawable and
        /// TransitionDrawable backgrounds it disposes the drawable; for any background it clears
        /// the drawable's callback. For every ViewGroup that is not an AdapterView it recurses into
        /// the children, removes them and clears its own background. A Java.Lang.Exception from
        /// anywhere in the walk is logged, and the rest of that subtree is skipped.
        /// </summary>
        public void unbindDrawables(View view)
        {
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "UnBindDrawable");

                // Only the four drawable types listed are disposed; any other background only gets
                // its callback cleared.
                if (view.Background != null)
                {
                    if (view.Background is BitmapDrawable)
                    {
                        ((BitmapDrawable)view.Background).Dispose();
                    }
                    else if (view.Background is ColorDrawable)
                    {
                        ((ColorDrawable)view.Background).Dispose();
                    }
                    else if (view.Background is AnimationDrawable)
                    {
                        ((AnimationDrawable)view.Background).Dispose();
                    }
                    else if (view.Background is TransitionDrawable)
                    {
                        ((TransitionDrawable)view.Background).Dispose();
                    }

                    view.Background.SetCallback(null);
                }

                bool isgroupView = view is ViewGroup;

                bool isAdapter = view is AdapterView;

                // AdapterView is excluded because Android's AdapterView throws
                // UnsupportedOperationException from RemoveAllViews; its children belong to its
                // adapter.
                if (isgroupView && !isAdapter)
                {
                    // Children are visited before RemoveAllViews, because after removal ChildCount
                    // is zero and the recursion would reach nothing.
                    for (int i = 0; i < ((ViewGroup)view).ChildCount; i++)
                    {
                        unbindDrawables(((ViewGroup)view).GetChildAt(i));
                    }

                    ((ViewGroup)view).RemoveAllViews();
                    // Resource id 0 sets no background, which drops the group's reference to its
                    // drawable.
                    view.SetBackgroundResource(0);
                }

            }
            catch (Java.Lang.Exception ex)
            {
                App.Logger.WriteToFile("UnbindDrawables Exception Raised!", ex.StackTrace);
            }
        }

        /// <summary>
        /// Resolves the messenger from the MvvmCross container. SubscribeOnMainThread delivers each
        /// message on the UI thread, so the handlers can touch widgets directly. Strong references
        /// keep the delegates, and through them this fragment, alive until UnregisterMessage runs.
        /// </summary>
        private void RegisterMessage()
        {
            messenger = Mvx.Resolve<IMvxMessenger>();
            HideLoaderToken = messenger.SubscribeOnMainThread<HideLoader>(HideProgreeBar, MvxReference.Strong);
            ShowAllTourneyListToken = messenger.SubscribeOnMainThread<ShowAllTourneyList>(BindAllTourneyList, MvxReference.Strong);
            ShowTourneyListToken = messenger.SubscribeOnMainThread<ShowTourneyList>(BindTourneyList, MvxReference.Strong);
            ShowRoomListToken = messenger.SubscribeOnMainThread<ShowRoomList>(ShowLobbyList, MvxReference.Strong);
        }

        /// <summary>
        /// Hands the filter tap to the view model's ShowFilterScreen command.
        /// </summary>
        private void ImgFilterIcon_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "ImgFilterClikck");
            _LobbyViewModel.ShowFilterScreen.Execute();
        }

        /// <summary>
        /// Handler for ShowRoomList. It uses the same two-mode split as OnCreateView, but in
        /// tourney mode it makes lltourneylist Visible, and in room mode it restores the side
        /// buttons, arrows and list header. It then hides the wait panel and, only when the global
        /// flag is set, the activity loader.
        /// </summary>
        private void ShowLobbyList(ShowRoomList obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "ShowLobbyList");

            if (GlobalApp.Current.ChipType != "TOURNEY" && GlobalApp.Current.GameType != "Tourney")
            {
                listItems.Visibility = ViewStates.Visible;

                btnPool101.Visibility = ViewStates.Visible;
                btnPool201.Visibility = ViewStates.Visible;
                imgNext.Visibility = ViewStates.Visible;
                ImgPrevious.Visibility = ViewStates.Visible;
                lllistheader.Visibility = ViewStates.Visible;

                lltourneylist.Visibility = ViewStates.Gone;
            }
            else if ((GlobalApp.Current.ChipType == "TOURNEY" && GlobalApp.Current.GameType == "Tourney"))
            {
                listItems.Visibility = ViewStates.Gone;
                lltourneylist.Visibility = ViewStates.Visible;

                if (btn13card != null)
                {
                    btn13card.Text = "TOURNEY";
                    btn13card.Clickable = false;
                }

                if (btnPool101 != null)
                {
                    btnPool101.Visibility = ViewStates.Invisible;
                }

                if (btnPool201 != null)
                {
                    btnPool201.Visibility = ViewStates.Invisible;
                }

                if (imgNext != null)
                {
                    imgNext.Visibility = ViewStates.Invisible;
                }

                if (ImgPrevious != null)
                {
                    ImgPrevious.Visibility = ViewStates.Invisible;
                }

                if (lllistheader != null)
                {
                    lllistheader.Visibility = ViewStates.Gone;
                }

            }

            if (llPleaseWaitRegister != null)
            {
                llPleaseWaitRegister.Visibility = ViewStates.Gone;
            }

            // The flag is cleared right after use, so the loader is hidden for one ShowRoomList
            // only, until something sets the flag again.
            if (GlobalApp.Current.IsLobbyHideLaoder)
            {
                ((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, false, string.Empty));
                GlobalApp.Current.IsLobbyHideLaoder = false;
            }

        }

        /// <summary>
        /// Must run after RegisterMessage, which assigns messenger and the four tokens; before that
        /// messenger is null.
        /// </summary>
        public void UnregisterMessage()
        {
            messenger.Unsubscribe<HideLoader>(HideLoaderToken);
            messenger.Unsubscribe<ShowAllTourneyList>(ShowAllTourneyListToken);
            messenger.Unsubscribe<ShowTourneyList>(ShowTourneyListToken);
            messenger.Unsubscribe<ShowRoomList>(ShowRoomListToken);

        }

        /// <summary>
        /// Handler for HideLoader; it hides only the wait panel and leaves the activity loader
        /// alone.
        /// </summary>
        private void HideProgreeBar(HideLoader obj)
        {
            if (llPleaseWaitRegister != null)
            {
                llPleaseWaitRegister.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// The left arrow acts like tapping btnPool101 and the right arrow like tapping btnPool201;
        /// the side button's current label becomes the selected variant.
        /// </summary>
        private void ImgPrevious_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "ImgPreviuosClikc");
            llPleaseWaitRegister.Visibility = ViewStates.Visible;
            registerProgressbar.Visibility = ViewStates.Visible;
            ChangeText(btnPool101.Text);
        }

        private void ImgNext_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "ImgNextClick");
            llPleaseWaitRegister.Visibility = ViewStates.Visible;
            registerProgressbar.Visibility = ViewStates.Visible;
            ChangeText(btnPool201.Text);
        }

        /// <summary>
        /// Android re-creates fragments through a public parameterless constructor, so this one
        /// must stay.
        /// </summary>
        public LobbyFragmentView()
        {

        }

        /// <summary>
        /// Runs on mHandler's thread each time the timer posts r, passing the global server time to
        /// every collected holder. lstHolders is created in BindAllTourneyList.
        /// </summary>
        private void Run()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "Run");
            foreach (ViewHolder h in lstHolders)
            {
                h.updateTimeRemaining(GlobalApp.Current.ServerDateTime);
            }
        }

        /// <summary>
        /// Shows both loaders; BindJoinedTourneyList hides llmytourneyloader and
        /// BindFlagshipTourney hides llmytourneyloader2.
        /// </summary>
        public void ShowMyTournamentLoader()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "ShowMyTournamentLoader");
            llmytourneyloader.Visibility = ViewStates.Visible;
            llmytourneyloader2.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread every 1000 ms, repeating
        /// because AutoReset defaults to true. The handler first hops to the UI thread and then
        /// posts r to mHandler, so Run executes on mHandler's looper.
        /// </summary>
        private void startUpdateTimer()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "StartUpdateTimer");
            updateTimer = new System.Timers.Timer(1000);
            updateTimer.Enabled = true;
            updateTimer.Elapsed += (a, b) =>
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "UpdateTimerElpased");
                mActivity.RunOnUiThread(() =>
                {
                    mHandler.Post(r);
                });
            };
        }

        /// <summary>
        /// Handler for ShowAllTourneyList, run on the UI thread. The order matters: lstHolders must
        /// exist before BindJoinedTourneyList adds row holders to it and before BindTourneyList
        /// hands it to TourneyListAdapter.
        /// </summary>
        private void BindAllTourneyList(ShowAllTourneyList obj)
        {
            mActivity.RunOnUiThread(() =>
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "BindAllTourneys");
                // The search text is cleared before this call's watcher is added, so this reset is
                // not reported to the new watcher.
                txttourneysearch.Text = "";
                txttourneysearch.AddTextChangedListener(new TourneySearchTextWatcher(_LobbyViewModel));

                lstHolders = null;
                r = null;
                lstHolders = new List<ViewHolder>();
                r = new Java.Lang.Runnable(Run);

                // Binds the flagship banner, then the joined rows, then the full list through a
                // ShowTourneyList built locally.
                BindFlagshipTourney(obj._FlagshipTourney);
                BindJoinedTourneyList(obj.JoinedGame);

                BindTourneyList(new ShowTourneyList(this, false));
            });
        }

        /// <summary>
        /// Stores the flagship game and shows its banner, or a "no flagship" text when there is no
        /// game or no banner URL. Register Now is visible only when FSTourney, trimmed and
        /// lower-cased, equals "notjoined"; " NotJoined " qualifies. Any exception is reported and
        /// leaves llmytourneyloader2 visible.
        /// </summary>
        private void BindFlagshipTourney(TourneyGame _flagshipGame)
        {
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "BindFlagShipTourney");
                FlagshipGame = _flagshipGame;

                llmytourneyloader2.Visibility = ViewStates.Visible;
                listItems.Visibility = ViewStates.Gone;

                if (_flagshipGame != null && !string.IsNullOrEmpty(_flagshipGame.FSBannerApp))
                {
                    var val = _flagshipGame.FSBannerApp;
                    var _callback = new ImageLoadedCallback(imgTourneyBanner, txtnoflagshiptourney);
                    // Picasso loads the banner asynchronously; ImageLoadedCallback receives
                    // success or error together with the banner and fallback text views.
                    GameApplication.Current.picasso.Load(val).Into(imgTourneyBanner, _callback.OnSuccess, _callback.OnError);

                    if (!string.IsNullOrEmpty(_flagshipGame.FSTourney) && _flagshipGame.FSTourney.Trim().ToLower() == "notjoined")
                    {
                        btnRegisterNw.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        btnRegisterNw.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    imgTourneyBanner.Visibility = ViewStates.Gone;
                    txtnoflagshiptourney.Text = "No Flagship Tourney Available";

                    txtnoflagshiptourney.Visibility = ViewStates.Visible;
                }


                // Handlers are reattached on every call; removing first keeps one subscription per
                // widget across repeated binds.
                btnRegisterNw.Click -= BtnRegisterNw_Click;
                imgTourneyBanner.Click -= ImgTourneyBanner_Click;

                btnRegisterNw.Click += BtnRegisterNw_Click;
                imgTourneyBanner.Click += ImgTourneyBanner_Click;

                // This step is inside the try, so an earlier exception leaves this loader showing.
                llmytourneyloader2.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "LobbyFragmentView BindFlagShipTourney ");
            }
        }

        /// <summary>
        /// Registration needs a flagship game with a non-empty Id, while the banner click needs
        /// only a non-null game; both forward the game to TournySelectedItem.
        /// </summary>
        private void BtnRegisterNw_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "BtnRegisterNwClick");
            if (FlagshipGame != null && !string.IsNullOrEmpty(FlagshipGame.Id))
            {
                _LobbyViewModel.TournySelectedItem(FlagshipGame);
            }
        }

        private void ImgTourneyBanner_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "ImgTourneyBannerClick");
            if (FlagshipGame != null)
            {
                _LobbyViewModel.TournySelectedItem(FlagshipGame);
            }
        }


        /// <summary>
        /// Handler for ShowTourneyList; BindAllTourneyList also calls it directly. It binds
        /// ItemsSource and ItemClick, installs a TourneyListAdapter sharing lstHolders, and keeps
        /// the scroll position. The list is shown only once the adapter reports items, and both
        /// loaders are hidden on success.
        /// </summary>
        public void BindTourneyList(ShowTourneyList obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "BindTourneyList");
            listItems.Visibility = ViewStates.Gone;
            TourneyListView.Visibility = ViewStates.Invisible;
            lltourneylist.Visibility = ViewStates.Visible;

            // Bindings added to this set take effect only at _set.Apply(), which comes after the
            // new adapter is assigned, so the bound source reaches the new adapter.
            var _set = this.CreateBindingSet<LobbyFragmentView, LobbyViewModel>();
            try
            {

                TourneyListView.DividerHeight = 0;
                TourneyListView.Divider = null;

                _set.Bind(TourneyListView).For(lv => lv.ItemsSource).To(vm => vm.TourneyGameEntity);

                TourneyListView.InvalidateViews();
                TourneyListAdapter _tourneyLIstAdapter = new TourneyListAdapter(this.Context, (IMvxAndroidBindingContext)BindingContext, lstHolders);
                // Saves the first visible index and that row's top offset before the adapter swap.
                // If row 5 is first and its top is 30 px above the list edge, i1 = 5 and y1 = -30,
                // and SetSelectionFromTop puts row 5 back at the same offset.
                int i1 = TourneyListView.FirstVisiblePosition;
                View v1 = TourneyListView.GetChildAt(0);
                int y1 = (v1 == null) ? 0 : v1.Top;
                TourneyListView.Adapter = _tourneyLIstAdapter;
                _tourneyLIstAdapter.NotifyDataSetInvalidated();
                _tourneyLIstAdapter.NotifyDataSetChanged();

                TourneyListView.ChoiceMode = ChoiceMode.Single;
                TourneyListView.SetSelectionFromTop(i1, y1);


                _set.Bind(TourneyListView).For("ItemClick").To(vm => vm.TourneyItemSelectedCommand);
                _set.Apply();

                if (llPleaseWaitRegister != null)
                {
                    llPleaseWaitRegister.Visibility = ViewStates.Gone;
                }

                ((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, false, string.Empty));

                // The list stays Invisible when the adapter is empty, so no empty list shows in
                // the tourney area.
                if (_tourneyLIstAdapter.Count > 0)
                {
                    TourneyListView.Visibility = ViewStates.Visible;
                }

            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "LobbyFragmentView BindTourneyList");
            }
        }

        /// <summary>
        /// Invoked by the Play button of a RUNNING row. It asks the server for the tourney's state,
        /// which arrives in GameConfigId. Active or Started opens the tourney; Completed turns the
        /// row into an ended row and alerts the user. It is async void, so the catch is the only
        /// place failures are seen.
        /// </summary>
        public async void GetTourneyStatus(TourneyGame game, ViewHolder _holder)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "GetTourneyStatus");
            // Replaced by the awaited result; it only gives the variable a value before the try.
            MonoRummy.GameConfigStatus _tourneyStatus = new MonoRummy.GameConfigStatus();

            try
            {
                _tourneyStatus = await ((IPhpService)new PHPService()).TourneyStatus(game.Id);

                if (_tourneyStatus != null)
                {
                    // GameConfigId is trimmed without a null check, so a status object with a null
                    // GameConfigId throws here; the catch below reports it.
                    if (_tourneyStatus.GameConfigId.Trim().Equals("Active") || _tourneyStatus.GameConfigId.Trim().Equals("Started"))
                    {
                        GlobalApp.Current.IsTourneyPlay = true;
                        _LobbyViewModel.TournySelectedItem(game);
                    }
                }

                if (_tourneyStatus != null && _tourneyStatus.GameConfigId.Trim().Equals("Completed"))
                {
                    _holder.status = "ENDED";

                    // Removing the holder stops Run from updating this row's countdown, and its
                    // status is now ENDED, so the next Play tap opens the results popup.
                    if (lstHolders.Contains(_holder))
                    {
                        lstHolders.Remove(_holder);
                    }

                    _holder.txtTourneyStatus.Text = "Ended at";
                    _holder.txtTourneyStartDate.Text = _tourneyStatus.MttEnd;
                    _holder.btnPlay.SetBackgroundResource(Resource.Drawable.RoundedOffWhiteButton);
                    _holder.btnPlay.Text = "RESULTS";

                    ((LobbyView)mActivity).OnShowAlertBox(new ShowAlertBox(this, "OK", "This Tourney has ended.", "tourneyended"));
                }
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "LobbyFragmentView GetTourneyStatus");
            }

        }

        /// <summary>
        /// Rebuilds the joined-tourney rows from scratch. Each game gets an inflated GridRowView, a
        /// ViewHolder, a status (JOIN, RUNNING or ENDED) and click handlers. JOIN and RUNNING rows
        /// get countdown data and join lstHolders; ENDED rows show their end time and a RESULTS
        /// button.
        /// </summary>
        public void BindJoinedTourneyList(List<TourneyGame> JoinedGames)
        {
            llmytourneyloader.Visibility = ViewStates.Visible;
            listItems.Visibility = ViewStates.Gone;

            // The row container stays hidden and txtmytourneys visible until the end; only a
            // non-empty JoinedGames reverses them, so with zero games txtmytourneys stays showing.
            llgridviewLayout.Visibility = ViewStates.Gone;
            txtmytourneys.Visibility = ViewStates.Visible;

            lltourneylist.Visibility = ViewStates.Visible;
            _joinedGameList = JoinedGames;
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "BindJoinedTourneyList");

                // The initial RelativeLayout is replaced by the first inflated row. Rows are
                // inflated with a null parent, so their root layout_ attributes are ignored and
                // AddView applies the container's default layout params.
                RelativeLayout tournamentLayout = new RelativeLayout(mActivity);
                int i = 0;
                // Clears the rows of any earlier bind before adding new ones.
                llgridviewLayout.RemoveAllViews();
                foreach (var game in _joinedGameList)
                {
                    i += 1;
                    tournamentLayout = (RelativeLayout)mActivity.LayoutInflater.Inflate(Resource.Layout.GridRowView, null);

                    ViewHolder _holder = new ViewHolder();

                    txtTourneyName = tournamentLayout.FindViewById<TextView>(Resource.Id.txtTourneyName);
                    txtTourneyPrize = tournamentLayout.FindViewById<TextView>(Resource.Id.txtTourneyPrize);
                    txtTourneyStatus = _holder.txtTourneyStatus = tournamentLayout.FindViewById<TextView>(Resource.Id.txtTourneyStatus);
                    txtTourneyStartDate = _holder.txtTourneyStartDate = tournamentLayout.FindViewById<TextView>(Resource.Id.txtTourneyStartDate);
                    btnPlay = _holder.btnPlay = tournamentLayout.FindViewById<Button>(Resource.Id.btnPlay);
                    txtMoreInfo = tournamentLayout.FindViewById<TextView>(Resource.Id.txtMoreInfo);

                    btnPlay.Tag = game.Id;

                    if (game != null)
                    {
                        DateTime d1 = DateTime.Now;
                        DateTime d2 = DateTime.Now;

                        // First attempt: StartDate with the current culture and RegEndDate as
                        // "MM/dd/yyyy HH:mm:ss" in en-US. If either throws, both are re-read as
                        // "dd MMM yyyy HH:mm tt". A failed TryParseExact sets its output to
                        // DateTime.MinValue, so the DateTime.Now defaults remain only when the
                        // first attempt succeeds.
                        try
                        {
                            d1 = DateTime.Parse(game.StartDate.Trim());
                            d2 = DateTime.ParseExact(game.RegEndDate.Trim(), "MM/dd/yyyy HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US"));
                        }

                        catch (Exception)
                        {
                            DateTime.TryParseExact(game.StartDate, "dd MMM yyyy HH:mm tt", CultureInfo.CreateSpecificCulture("en-US"), DateTimeStyles.None, out d1);
                            DateTime.TryParseExact(game.RegEndDate, "dd MMM yyyy HH:mm tt", CultureInfo.CreateSpecificCulture("en-US"), DateTimeStyles.None, out d2);
                        }

                        string stats = string.Empty;

                        // Status is trimmed and compared case-sensitively. Registering and
                        // Announced map to JOIN, Active and Started to RUNNING, Completed to
                        // ENDED, and any other value, including "completed", to JOIN.
                        if (game.MttStatus.Trim().Equals("Registering") || game.MttStatus.Trim().Equals("Announced"))
                        {
                            stats = _holder.status = "JOIN";
                        }
                        else if (game.MttStatus.Trim().Equals("Active") || game.MttStatus.Trim().Equals("Started"))
                        {
                            stats = _holder.status = "RUNNING";
                        }
                        else if (game.MttStatus.Trim().Equals("Completed"))
                        {
                            stats = _holder.status = "ENDED";
                        }
                        else
                        {
                            stats = _holder.status = "JOIN";
                        }

                        txtTourneyName.SetTypeface(calibariRegular, TypefaceStyle.Bold);
                        txtTourneyPrize.SetTypeface(calibariRegular, TypefaceStyle.Bold);
                        txtTourneyStatus.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                        txtTourneyStartDate.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                        txtMoreInfo.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                        btnPlay.SetTypeface(calibariRegular, TypefaceStyle.Normal);

                        // A null Remarks or Prize throws NullReferenceException. The outer catch
                        // reports it, keeping the rows added so far and skipping the remaining
                        // rows and the loader hiding.
                        txtTourneyName.Text = string.IsNullOrEmpty(game.Remarks.Trim()) ? string.Empty : game.Remarks.Trim();
                        txtTourneyPrize.Text = Convert.ToString((string.IsNullOrEmpty(game.Prize.Trim()) ? string.Empty : game.Prize.Trim()));

                        // Each lambda captures its own iteration's game and _holder. status is
                        // read at click time, so a change made later by GetTourneyStatus affects
                        // what the next tap does.
                        txtMoreInfo.Click += (a, b) =>
                        {
                            ShowResults_PopUp(game, "moreinfo", _holder.status);
                        };

                        // Play dispatches on the row's current status: ENDED opens the results
                        // popup, JOIN asks to confirm unregistering, and RUNNING checks the live
                        // server status.
                        btnPlay.Click += (a, b) =>
                        {
                            if (_holder.status == "ENDED")
                            {
                                ShowResults_PopUp(game, "results", _holder.status);
                            }
                            else if (_holder.status == "JOIN")
                            {
                                ((LobbyView)mActivity).ShowConfirmAlertBox("Are you sure you  want to unregister ?", game);
                            }
                            else if (_holder.status == "RUNNING")
                            {
                                GetTourneyStatus(game, _holder);
                            }
                            else
                            {
                                _LobbyViewModel.TournySelectedItem(game);
                            }
                        };

                        // setData receives the registration end first and the start second. Each
                        // holder in lstHolders then gets a countdown refresh on every timer tick.
                        if (stats == "JOIN")
                        {
                            if (_holder != null)
                            {
                                _holder.setData(d2, d1, stats);
                                lstHolders.Add(_holder);
                            }
                        }
                        else if (stats == "RUNNING")
                        {
                            if (_holder != null)
                            {
                                _holder.setData(d2, d1, stats);
                                lstHolders.Add(_holder);
                            }
                        }
                        else if (stats == "ENDED")
                        {

                            if (lstHolders.Contains(_holder))
                            {
                                lstHolders.Remove(_holder);
                            }

                            // Ended rows show the trimmed MttEnd time and a RESULTS button in
                            // place of the countdown.
                            txtTourneyStatus.Text = "Ended at";
                            txtTourneyStartDate.Text = game.MttEnd.Trim();
                            btnPlay.SetBackgroundResource(Resource.Drawable.RoundedOffWhiteButton);
                            btnPlay.Text = "RESULTS";
                        }
                    }

                    llgridviewLayout.AddView(tournamentLayout);
                }

                if (llPleaseWaitRegister != null)
                {
                    llPleaseWaitRegister.Visibility = ViewStates.Gone;
                }

                ((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, false, string.Empty));

                // Rows become visible only when at least one joined game exists.
                if (JoinedGames != null && JoinedGames.Count > 0)
                {
                    llgridviewLayout.Visibility = ViewStates.Visible;
                    txtmytourneys.Visibility = ViewStates.Gone;
                }
                llmytourneyloader.Visibility = ViewStates.Gone;

            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "LobbyFragmentView BindJoinedTourneyList");
            }
        }

        /// <summary>
        /// Replaces any popup in the activity's FullPopUpHolder with a full-size winner popup.
        /// "results" mode shows lvresults with at least eight rows. Any other value shows the
        /// details grid and lvwinners with at least four rows; in that case the winner header and
        /// divider appear only for an ENDED status. The inline loader stays up until the winner
        /// list arrives; a null list or an exception leaves it visible.
        /// </summary>
        private async void ShowResults_PopUp(TourneyGame _game, string isFrom, string _status)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "ShowResultsPopUp");
            ((LobbyView)mActivity).ClearPopup();

            var layoutParams = new RelativeLayout.LayoutParams(
                                                ViewGroup.LayoutParams.MatchParent,
                                                ViewGroup.LayoutParams.MatchParent
                                                );

            View _popup = mActivity.LayoutInflater.Inflate(Resource.Layout.WinnerPopUpLayout, null);
            _popup.LayoutParameters = layoutParams;
            ((LobbyView)mActivity).FullPopUpHolder.AddView(_popup);
            ((LobbyView)mActivity).FullPopUpHolder.Visibility = ViewStates.Visible;

            TextView txtFlagShipTourneyName = _popup.FindViewById<TextView>(Resource.Id.txtFlagShipTourneyName);

            ImageView imgClose = _popup.FindViewById<ImageView>(Resource.Id.imgClose);

            TextView txtWinnerDetailHeader = _popup.FindViewById<TextView>(Resource.Id.txtWinnerDetailHeader);

            ListView lvwinners = _popup.FindViewById<ListView>(Resource.Id.lvwinners);


            LinearLayout llGridView = _popup.FindViewById<LinearLayout>(Resource.Id.llGridView);
            TextView txtMaxPlayer = _popup.FindViewById<TextView>(Resource.Id.txtMaxPlayerValue);
            TextView txtStatusValue = _popup.FindViewById<TextView>(Resource.Id.txtStatusValue);
            TextView txtStartDate = _popup.FindViewById<TextView>(Resource.Id.txtStartDateValue);
            TextView txtTotalRegCountValue = _popup.FindViewById<TextView>(Resource.Id.txtTotalRegCountValue);
            RelativeLayout rlmoreinfoloader = _popup.FindViewById<RelativeLayout>(Resource.Id.rlmoreinfoloader);

            txtFlagShipTourneyName.SetTypeface(calibariRegular, TypefaceStyle.Normal);
            txtWinnerDetailHeader.SetTypeface(calibariRegular, TypefaceStyle.Normal);
            txtMaxPlayer.SetTypeface(calibariRegular, TypefaceStyle.Normal);
            txtStartDate.SetTypeface(calibariRegular, TypefaceStyle.Normal);
            txtStatusValue.SetTypeface(calibariRegular, TypefaceStyle.Normal);
            txtTotalRegCountValue.SetTypeface(calibariRegular, TypefaceStyle.Normal);

            _popup.FindViewById<TextView>(Resource.Id.RankKey).SetTypeface(calibariRegular, TypefaceStyle.Normal);
            _popup.FindViewById<TextView>(Resource.Id.NameKey).SetTypeface(calibariRegular, TypefaceStyle.Normal);

            _popup.FindViewById<TextView>(Resource.Id.txtMaxPlayer).SetTypeface(calibariRegular, TypefaceStyle.Normal);
            _popup.FindViewById<TextView>(Resource.Id.txtStartDate).SetTypeface(calibariRegular, TypefaceStyle.Normal);
            _popup.FindViewById<TextView>(Resource.Id.txtStatus).SetTypeface(calibariRegular, TypefaceStyle.Normal);
            _popup.FindViewById<TextView>(Resource.Id.txtTotalRegCount).SetTypeface(calibariRegular, TypefaceStyle.Normal);

            rlmoreinfoloader.Visibility = ViewStates.Visible;

            // Closing cancels the view model's pending requests before clearing the popup.
            imgClose.Click += (a, b) =>
            {
                _LobbyViewModel.CancelPendingRequests();
                ((LobbyView)mActivity).ClearPopup();
            };

            // Minimum number of list rows: the server list is padded with blank entries up to this
            // count, eight for results and four otherwise.
            int minListItems = 4;

            if (isFrom == "results")
            {
                lvwinners = _popup.FindViewById<ListView>(Resource.Id.lvresults);

                _popup.FindViewById<ListView>(Resource.Id.lvwinners).Visibility = ViewStates.Gone;
                llGridView.Visibility = ViewStates.Gone;

                lvwinners.Visibility = ViewStates.Visible;

                txtFlagShipTourneyName.Text = "Prize Summary";
                txtWinnerDetailHeader.Text = "PLAYER";

                minListItems = 8;
            }
            else
            {
                lvwinners = _popup.FindViewById<ListView>(Resource.Id.lvwinners);

                _popup.FindViewById<ListView>(Resource.Id.lvresults).Visibility = ViewStates.Gone;

                lvwinners.Visibility = ViewStates.Visible;

                llGridView.Visibility = ViewStates.Visible;

                // DateTime.TryParse uses the current culture, so a StartDate in another format
                // leaves the time out of the title.
                DateTime _startTime;
                // The title is the Remarks text, followed by " @ " and the time only when
                // StartDate parses.
                txtFlagShipTourneyName.Text = _game.Remarks + (DateTime.TryParse(_game.StartDate, out _startTime) ? " @ " + _startTime.ToString("HH:mm:ss tt") : string.Empty);


                txtWinnerDetailHeader.Text = "NAME";

                txtMaxPlayer.Text = _game.MaxPlayer;
                txtTotalRegCountValue.Text = _game.UserCount;
                txtStartDate.Text = _game.StartDate;

                string _temp = string.Empty;
                // Row status to popup text: ENDED becomes "Completed", RUNNING becomes "Running",
                // and JOIN or any other value leaves it empty.
                if (_status.Trim().ToUpper() == "ENDED")
                {
                    _temp = "Completed";
                }
                else if (_status.Trim().ToUpper() == "RUNNING")
                {
                    _temp = "Running";
                }
                else if (_status.Trim().ToUpper() == "JOIN")
                {
                    _temp = "";
                }

                txtStatusValue.Text = _temp;
                minListItems = 4;

                View Divider = _popup.FindViewById<View>(Resource.Id.Divider);

                if (_status.Trim().ToUpper() == "ENDED")
                {
                    Divider.Visibility = ViewStates.Visible;
                    txtWinnerDetailHeader.Visibility = ViewStates.Visible;
                }
                else
                {
                    Divider.Visibility = ViewStates.Gone;
                    txtWinnerDetailHeader.Visibility = ViewStates.Gone;
                }

            }

            try
            {
                List<WinnerList> lsttourney = await _LobbyViewModel.GetTourneyWinnerList(_game.Id);
                if (lsttourney != null)
                {
                    // With 3 winners in results mode, 8 - 3 = 5 blank WinnerList entries are
                    // appended, so the list shows 8 rows; with 10 winners nothing is added.
                    int _activerow = minListItems - lsttourney.Count;
                    if (_activerow > 0)
                    {
                        for (int i = 0; i < _activerow; i++)
                        {
                            lsttourney.Add(new WinnerList(string.Empty, string.Empty, string.Empty));
                        }
                    }
                    else
                    {
                        lvwinners.Adapter = new WinnerListAdapter(mActivity, lsttourney, _status);
                        rlmoreinfoloader.Visibility = ViewStates.Gone;
                    }

                    lvwinners.Adapter = new WinnerListAdapter(mActivity, lsttourney, _status);
                    rlmoreinfoloader.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "LobbyFragmentView ShowResultsPopUp");
            }
        }


        /// <summary>
        /// Does nothing if the fragment is not attached. The binding set is created on the calling
        /// thread and everything else runs on the UI thread. It binds the room list to GameEntity
        /// with a LobbyListAdapter, keeps the scroll position, and binds ItemClick. Two seconds
        /// later it hides the activity loader whether or not data has arrived, and it stops the
        /// countdown timer.
        /// </summary>
        public void BindLobbyList()
        {
            if (mActivity != null)
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "BindLobbyList");
                var _set = this.CreateBindingSet<LobbyFragmentView, LobbyViewModel>();
                mActivity.RunOnUiThread(() =>
                {
                    try
                    {

                        listItems.DividerHeight = 0;
                        listItems.Divider = null;

                        // Same scroll capture as BindTourneyList: the first visible index and its
                        // top offset are restored after the adapter is replaced.
                        int i1 = listItems.FirstVisiblePosition;
                        View v1 = listItems.GetChildAt(0);
                        int y1 = (v1 == null) ? 0 : v1.Top;

                        _set.Bind(listItems).For(lv => lv.ItemsSource).To(vm => vm.GameEntity);

                        LobbyListAdapter _lobbylistadapter = new LobbyListAdapter(this.Context, (IMvxAndroidBindingContext)BindingContext, _LobbyViewModel, mActivity);
                        this.listItems.Adapter = _lobbylistadapter;

                        listItems.ChoiceMode = ChoiceMode.Single;
                        listItems.SetSelectionFromTop(i1, y1);

                        _set.Bind(listItems).For("ItemClick").To(vm => vm.LobbyListItemClickCommand);
                        _set.Apply();

                        // A one-shot timer for hiding the loader. With AutoReset left true,
                        // Elapsed can fire again before the UI-thread callback disables it; the
                        // captured variable is set to null on the first run, so a later callback
                        // skips the disposal.
                        var loaderTimer = new System.Timers.Timer(2000);
                        loaderTimer.Enabled = true;

                        loaderTimer.Elapsed += (a, b) =>
                        {
                            mActivity.RunOnUiThread(() =>
                            {
                                ((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, false, string.Empty));
                                if (loaderTimer != null)
                                {
                                    loaderTimer.Enabled = false;
                                    loaderTimer.Dispose();
                                    loaderTimer = null;
                                }
                            });
                        };

                        StopUpdateTimer();
                    }
                    catch (Exception ex)
                    {
                        App.Logger.ReportException(ex, "LobbyFragmentView BindLobbyList");
                    }
                });
            }

        }

        /// <summary>
        /// Safe to call repeatedly, and it is called from OnStart, OnStop, OnDestroyView and
        /// BindLobbyList. The null check skips work when no timer is running, and nulling the field
        /// marks it stopped.
        /// </summary>
        public void StopUpdateTimer()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "StopUpdateTimer");
            if (updateTimer != null)
            {
                updateTimer.Enabled = false;
                updateTimer.Dispose();
                updateTimer = null;
            }
        }

        /// <summary>
        /// The centre button shows the selected variant, so tapping it only writes a log entry.
        /// </summary>
        private void Btn13card_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "Btn13cardClick");
        }

        /// <summary>
        /// Shows the wait panel and selects whatever variant this side button currently displays.
        /// </summary>
        private void BtnPool201_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "BtnPool201Click");
            llPleaseWaitRegister.Visibility = ViewStates.Visible;
            registerProgressbar.Visibility = ViewStates.Visible;
            ChangeText(btnPool201.Text);
        }

        private void BtnPool101_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "BtnPool101Click");
            llPleaseWaitRegister.Visibility = ViewStates.Visible;
            registerProgressbar.Visibility = ViewStates.Visible;
            ChangeText(btnPool101.Text);
        }

        /// <summary>
        /// The tapped label becomes the centre label, and the side buttons get the other two of the
        /// three labels. GameVariant, GameType and the header text are updated, and then the
        /// variant's games are loaded. Matching uses ToUpper, and both the spaced and newline forms
        /// of the 13-card label are accepted.
        /// </summary>
        public void ChangeText(string textToDisplay)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "ChnageText " + textToDisplay);
            btn13card.Text = textToDisplay;
            btn13card.Enabled = true;

            string _gameVariant = string.Empty;

            // Example: centre "13 CARDS \n POINTS", left "POOL 101", right "POOL 201"; tapping
            // left gives centre "POOL 101", left "DEALS \n RUMMY", right "13 CARDS \n POINTS",
            // GameType "POOL" and an empty GameVariant. A label no case matches, such as
            // "TOURNEY", leaves _gameVariant empty.
            switch (textToDisplay.ToUpper())
            {
                case "POOL 101":
                    btnPool101.Text = "DEALS \n RUMMY";
                    btnPool201.Text = "13 CARDS \n POINTS";

                    _gameVariant = "101";
                    GlobalApp.Current.GameVariant = string.Empty;
                    GlobalApp.Current.GameType = "POOL";
                    if (txtpointvalue != null)
                    {
                        txtpointvalue.Text = "Buy-In";
                    }
                    break;
                case "POOL 201":
                    btnPool101.Text = "13 CARDS \n POINTS";
                    btnPool201.Text = "DEALS \n RUMMY";

                    _gameVariant = "201";
                    GlobalApp.Current.GameVariant = string.Empty;
                    GlobalApp.Current.GameType = "POOL";
                    if (txtpointvalue != null)
                    {
                        txtpointvalue.Text = "Buy-In";
                    }
                    break;
                case "13 CARDS POINTS":
                    btnPool101.Text = "POOL 101";
                    btnPool201.Text = "POOL 201";

                    _gameVariant = "POINTS";
                    GlobalApp.Current.GameVariant = "13card";
                    GlobalApp.Current.GameType = "POINTS";
                    if (txtpointvalue != null)
                    {
                        txtpointvalue.Text = "Points Value";
                    }
                    break;
                case "13 CARDS \n POINTS":
                    btnPool101.Text = "POOL 101";
                    btnPool201.Text = "POOL 201";

                    _gameVariant = "POINTS";
                    GlobalApp.Current.GameVariant = "13card";
                    GlobalApp.Current.GameType = "POINTS";
                    if (txtpointvalue != null)
                    {
                        txtpointvalue.Text = "Points Value";
                    }
                    break;
                case "DEALS \n RUMMY":
                    btnPool101.Text = "POOL 201";
                    btnPool201.Text = "POOL 101";

                    _gameVariant = "DEALSRUMMY";
                    GlobalApp.Current.GameVariant = "DEALSRUMMY";
                    GlobalApp.Current.GameType = "DEALSRUMMY";
                    if (txtpointvalue != null)
                    {
                        txtpointvalue.Text = "Buy-In";
                    }
                    break;
            }

            // The wait panel shown by the click handlers stays up until a ShowRoomList or
            // HideLoader message hides it.
            _LobbyViewModel.LoadVariantGames.Execute(_gameVariant);
        }

        /// <summary>
        /// OnAttach(Activity) runs before OnCreate and OnCreateView, so mActivity is set before any
        /// code that inflates or casts through it.
        /// </summary>
        public override void OnAttach(Activity activity)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.lobby.ToString(), "OnAttach");
            base.OnAttach(activity);
            mActivity = activity;
        }

        public enum AlertType
        {
            OK = 0,
            CONFIRM = 1,
        }
    }

}
