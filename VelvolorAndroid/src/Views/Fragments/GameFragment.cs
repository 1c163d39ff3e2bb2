/*
 * Hosts one card-game table per room: OnCreateView inflates a 2, 4 or 6 seat layout from the
 * room's player count, looks up its views, wires click handlers, applies fonts, tells the view
 * model the client is ready and then calls ShowGameState. The Android lifecycle drives the rest.
 * OnAttach stores the host activity and the vibrator, OnStart labels the next-hand checkbox by
 * game type and places the player's seat, OnPause forces garbage collection and stops glow
 * animations, OnDetach strips drawables from the layout, and OnDestroy releases the media player.
 * The view model holds the shared state, such as the auto-drop, sit-out and unbind flags. The
 * rebuy checkbox is changed both by user clicks and by messenger callbacks that are marshalled
 * onto the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Support.V4.Content;
using MonoRummy;
using MonoRummy.Global;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platform.Core;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Plugins.Messenger;
using System.Timers;
using MonoRummy.Services;
using MonoRummy.Model;
using System.Threading;
using Java.Lang;
using Android.Media;
using MvvmCross.Droid.Views;
using static MonoRummy.Global.GlobalApp;
using AlertDialog = Android.App.AlertDialog;

namespace Velvolor.Android.Views.Fragments
{
    [Register("velvolor.android.views.fragments.GameFragment")]
    public partial class GameFragment : MvxFragment
    {
        /// <summary>
        /// Inflated table layout; it stays null when there are no open games, no room data or an
        /// unsupported seat count, and OnDetach only unbinds drawables when it was set.
        /// </summary>
        View view;

        public Button BtnJoinSimilar, BtnLeftmenu;
        public string roomName;
        public Button btnAction, btnCardAction;
        public Button BtnGameInfo;
        public Button BtnTopUp;
        public Button rematchSplit, btnacceptsplit, btnnewoppsplit, btngotolobbysplit;
        public string currentsidemenutab;
        bool IsCutJokerPickable;
        ImageView imgdeckCard, imgexiticon, imgtopcardglow, imgdeckcardglow;
        public MvxFragmentActivity mActivity;
        Typeface oswald, ubuntu, times, calibari, paddington, typefaceRobotoB, typefaceRobotoR, typefaceRobotoM;
        GameFragmentViewModel gameViewModel;
        MvxSubscriptionToken _token;
        LinearLayout LLbtnExit, LLbtnLobby, LLbtnMenu, LLTop, llshowpoints;
        RelativeLayout LLBottom;
        RelativeLayout rlMenuPopUpHolder;
        RelativeLayout RLRootView;
        RelativeLayout rlFullPopUpHolder;
        RelativeLayout RLBuyInPopUpHolder;
        RelativeLayout RLTopPopUpHolder;
        RelativeLayout alertBoxPopUpHolder;
        RelativeLayout RLRebuyPopUpHolder;
        RelativeLayout NotificationHolderTop;
        FrameLayout flSettings;
        View vwMenu;
        System.Timers.Timer Starttimer, DeclareTimer, BuyInTimer, SitoutTimer, AutoActionDelayTimer, pointTimer, warningTimer, RebuyTimer, AdminMsgTimer, TurnTimer, meldinTimer;
        Animation _AlphaAnimation, _DiscardAnimation;
        ScrollView scrollViewDealer;
        TextView txt_arrangecardmsg, txt_warningmsg, lblexitroom, txtplayername1, txtplayermoney1, txtsettings, txtChips, txttopcard;
        TextView txtpointtimer, txtdealerchat;
        TextView txtsplittime;
        TextView txtsplittimermsg;
        TextView txtsplitopponentname;
        TextView txtsplitopponenttime;
        public List<CheckBox> chkEntryChipCheckBoxes;
        CheckBox chknexthand, chkrebuy, chkautodrop;
        Vibrator vibrator;
        GridView gvdiscardedcards;
        public List<ImageView> CardImages = new List<ImageView>();
        Button rematchButton;
        System.Timers.Timer rematchTimer, concedeTimer, splitTimer;
        RelativeLayout rLPlayAgainHolder, rlRematchWinnerHolder, rlSplitOptions, rlmyseat;
        LinearLayout llPleaseWaitRematch, llsplitTimerHolder, llsplittimer;
        MediaPlayer mediaPlayer;
        bool IsLastCard, IsCardGlow;
        AnimationDrawable glowanim;
        
        AnimationDrawable OtherPlayerGlowAnim;
        ImageView imgcardglow;


        /// <summary>
        /// Parameterless constructor; roomName stays null, so log lines built with it show only the
        /// event name.
        /// </summary>
        public GameFragment()
        {

        }

        /// <summary>
        /// roomName is appended to every lifecycle log line and passed to RemoveNullModelFragment
        /// when the view model is missing.
        /// </summary>
        public GameFragment(string roomName)
        {

            this.roomName = roomName;
        }

        /// <summary>
        /// Typed access to the base ViewModel; the getter's cast throws if the base ViewModel holds
        /// another type, and the setter writes straight through to this.ViewModel.
        /// </summary>
        public MonoRummy.GameFragmentViewModel GameFragmentViewModel
        {
            get
            {
                return (MonoRummy.GameFragmentViewModel)(base.ViewModel);
            }
            set { this.ViewModel = value; }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            App.Logger.WriteToFile(LogTags.USERFLOW.ToString(), "Oncreate " + roomName);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Reset first so that any path which inflates nothing returns a null view and skips
            // all the wiring below.
            view = null;
            // Inflation happens only while the global OpenGames list has at least one entry.
            if (MonoRummy.Global.GlobalApp.Current.OpenGames != null && MonoRummy.Global.GlobalApp.Current.OpenGames.Count > 0)
            {
                // Without a view model or room data there is nothing to draw, so the hosting
                // GameView is asked to remove the fragment for this room.
                if (GameFragmentViewModel != null && GameFragmentViewModel.GameRoomData != null)
                {
                    // The layout is chosen by seat count; for example Players == 4 inflates the
                    // four-player table, while a count such as 3 or 5 matches no branch and leaves
                    // view null.
                    if (GameFragmentViewModel.GameRoomData.Players == 2)
                    {
                        view = this.BindingInflate(Resource.Layout.gametableview_2playertable, null);
                    }
                    else if (GameFragmentViewModel.GameRoomData.Players == 4)
                    {
                        view = this.BindingInflate(Resource.Layout.gametableview_4playertable, null);
                    }
                    else if (GameFragmentViewModel.GameRoomData.Players == 6)
                    {
                        view = this.BindingInflate(Resource.Layout.gametableview_6playertable, null);
                    }
                }
                else
                {
                    (mActivity as GameView).RemoveNullModelFragment(roomName);
                }
            }

            if (view != null)
            {
                // A retained fragment survives activity recreation such as rotation, so fields
                // like roomName and mActivity persist and OnCreateView can run again on the same
                // instance.
                this.RetainInstance = true;
                llsplitTimerHolder = (LinearLayout)view.FindViewById(Resource.Id.llsplittimerholder);
                rlRematchWinnerHolder = (RelativeLayout)view.FindViewById(Resource.Id.rlrematchholder);
                rlMenuPopUpHolder = (RelativeLayout)view.FindViewById(Resource.Id.RLCGSidemenu);
                rlFullPopUpHolder = (RelativeLayout)view.FindViewById(Resource.Id.rlfullpopup);
                RLBuyInPopUpHolder = (RelativeLayout)view.FindViewById(Resource.Id.RLBuyInPopUp);

                rlFullPopUpHolder.Click += RlFullPopUpHolder_Click;

                RLTopPopUpHolder = (RelativeLayout)view.FindViewById(Resource.Id.RLTopPopUp);
                alertBoxPopUpHolder = (RelativeLayout)view.FindViewById(Resource.Id.RLAlertBox);
                RLRebuyPopUpHolder = (RelativeLayout)view.FindViewById(Resource.Id.RLRebuyPopUp);
                LLbtnExit = (LinearLayout)view.FindViewById(Resource.Id.LLbtnExit);
                LLbtnLobby = (LinearLayout)view.FindViewById(Resource.Id.LLbtnLobby);
                LLbtnMenu = (LinearLayout)view.FindViewById(Resource.Id.LLbtnMenu);
                RLRootView = (RelativeLayout)view.FindViewById(Resource.Id.RLRootView);
                chknexthand = view.FindViewById<CheckBox>(Resource.Id.chknexthand);
                BtnJoinSimilar = view.FindViewById<Button>(Resource.Id.btnjoinsimilar);
                chkrebuy = view.FindViewById<CheckBox>(Resource.Id.chkrebuy);
                chkautodrop = view.FindViewById<CheckBox>(Resource.Id.chkautodrop);
                rlmyseat = view.FindViewById<RelativeLayout>(Resource.Id.myseat);
                // Auto drop is hidden for deals and best-of-three games; this comparison
                // upper-cases GameType without trimming, unlike the tourney check below, which
                // trims first.
                if (GameFragmentViewModel.GameType.ToUpper() == "DEALSRUMMY" || GameFragmentViewModel.GameType.ToUpper() == "BESTOFTHREE")
                {
                    chkautodrop.Visibility = ViewStates.Invisible;
                }
                // Removing each handler before adding it keeps exactly one subscription when
                // OnCreateView runs again on the retained instance, so one tap fires the handler
                // once.
                chkautodrop.Click -= ChkAutoDrop_Click;
                chkautodrop.Click += ChkAutoDrop_Click;
                // Tournaments relabel the join button and are the only game type in which the
                // rebuy checkbox gets a click handler.
                if (GameFragmentViewModel.GameType.Trim().ToUpper() == "TOURNEY")
                {
                    BtnJoinSimilar.Text = "MTT";
                    chkrebuy.Click -= Chkrebuy_Click;
                    chkrebuy.Click += Chkrebuy_Click;
                }
                else
                {
                    // The CR-LF pair splits the label over two lines.
                    BtnJoinSimilar.Text = "Join+ \r\n Similar";
                }
                BtnLeftmenu = view.FindViewById<Button>(Resource.Id.btn_leftmenu);
                txttopcard = view.FindViewById<TextView>(Resource.Id.txttopcard);
                // The same view model seen through DataContext; it supplies the account request
                // and the seat count for RegisterSeatEvents, which matches the layout chosen
                // above.
                var viewmodel = (GameFragmentViewModel)this.DataContext;
                Binding();
                // The ready command runs only while IsClientReadySent is false, so a later
                // re-inflation skips it once that flag has been set.
                if (!GameFragmentViewModel.IsClientReadySent)
                {
                    GameFragmentViewModel.SendClientReady.Execute(null);
                }
                // The account request is sent on every successful inflation, with false as its
                // argument.
                viewmodel.SendAccountRequest(false);
                RegisterSeatEvents(viewmodel.GameRoomData.Players);

                chknexthand.Click -= Chknexthand_Click;
                BtnJoinSimilar.Click -= BtnJoinSimilar_Click;
                BtnLeftmenu.Click -= BtnLeftmenu_Click;

                chknexthand.Click += Chknexthand_Click;
                BtnJoinSimilar.Click += BtnJoinSimilar_Click;
                BtnLeftmenu.Click += BtnLeftmenu_Click;
                RelativeLayout LLDealeButton = view.FindViewById<RelativeLayout>(Resource.Id.RLDealeButton);
                LLDealeButton.Visibility = ViewStates.Visible;
                imgdeckCard = view.FindViewById<ImageView>(Resource.Id.imgdeckCard);
                imgdeckCard.Visibility = ViewStates.Visible;


                // Fonts are loaded from assets on each inflation; mActivity must already be set,
                // which OnAttach does before Android calls OnCreateView.
                oswald = Typeface.CreateFromAsset(mActivity.Assets, "fonts/Oswald.ttf");
                ubuntu = Typeface.CreateFromAsset(mActivity.Assets, "fonts/Ubuntu-Regular.ttf");
                calibari = Typeface.CreateFromAsset(mActivity.Assets, "fonts/Ubuntu-Regular.ttf");
                paddington = Typeface.CreateFromAsset(mActivity.Assets, "fonts/PaddingtonSC_0.ttf");
                typefaceRobotoB = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/Roboto-Bold.ttf");
                typefaceRobotoM = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/Roboto-Medium.ttf");
                typefaceRobotoR = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/Roboto-Regular.ttf");
                chknexthand.SetTypeface(calibari, TypefaceStyle.Normal);
                BtnJoinSimilar.SetTypeface(calibari, TypefaceStyle.Bold); 
                view.FindViewById<TextView>(Resource.Id.tvleavetable).SetTypeface(calibari, TypefaceStyle.Bold);
                view.FindViewById<TextView>(Resource.Id.tvlobby).SetTypeface(calibari, TypefaceStyle.Bold); 
                view.FindViewById<TextView>(Resource.Id.tvmenu).SetTypeface(calibari, TypefaceStyle.Bold);

                LLBottom = view.FindViewById<RelativeLayout>(Resource.Id.LLBottom);

                txt_warningmsg = view.FindViewById<TextView>(Resource.Id.txt_warningmsg);
                txt_arrangecardmsg = view.FindViewById<TextView>(Resource.Id.txt_arrangecardmsg);
                txtsplittime = view.FindViewById<TextView>(Resource.Id.txtsplittimer);
                txtsplittimermsg = view.FindViewById<TextView>(Resource.Id.txtsplitmsg);
                NotificationHolderTop = view.FindViewById<RelativeLayout>(Resource.Id.NotificationHolderTop);
                txt_warningmsg.SetTypeface(calibari, TypefaceStyle.Bold);
                txt_arrangecardmsg.SetTypeface(calibari, TypefaceStyle.Bold);
                imgexiticon = view.FindViewById<ImageView>(Resource.Id.imgexiticon);
                lblexitroom = view.FindViewById<TextView>(Resource.Id.tvleavetable);

                chkrebuy.SetTypeface(ubuntu, TypefaceStyle.Normal);
                chkautodrop.SetTypeface(ubuntu, TypefaceStyle.Normal);

                rLPlayAgainHolder = view.FindViewById<RelativeLayout>(Resource.Id.rlplayagain);
                rematchButton = view.FindViewById<Button>(Resource.Id.playagain);
                rematchButton.SetTypeface(calibari, TypefaceStyle.Bold);
                // The rematch button starts hidden, and its click handler is added here without a
                // prior removal.
                rematchButton.Visibility = ViewStates.Invisible;
                txtsplittime.SetTypeface(typefaceRobotoR, TypefaceStyle.Normal);
                txtsplittimermsg.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
                rematchButton.Click += rematchButton_Click;
                llPleaseWaitRematch = view.FindViewById<LinearLayout>(Resource.Id.llpleasewaitrematch);



                btnacceptsplit = view.FindViewById<Button>(Resource.Id.btnacceptsplit);
                btnnewoppsplit = view.FindViewById<Button>(Resource.Id.btnnewopp);
                btngotolobbysplit = view.FindViewById<Button>(Resource.Id.btngotolobbysplit);
                txtsplitopponentname = view.FindViewById<TextView>(Resource.Id.txtsplitopponentname);
                txtsplitopponenttime = view.FindViewById<TextView>(Resource.Id.txtsplitplayertimer);
                rlSplitOptions = view.FindViewById<RelativeLayout>(Resource.Id.rlsplitoptions);
                // The split-option buttons follow the same remove-then-add pattern, so
                // re-inflation does not stack handlers.
                btnacceptsplit.Click -= Btnacceptsplit_Click;
                btnnewoppsplit.Click -= Btnnewoppsplit_Click;
                btngotolobbysplit.Click -= Btngotolobbysplit_Click;
                btnacceptsplit.Click += Btnacceptsplit_Click;
                btnnewoppsplit.Click += Btnnewoppsplit_Click;
                btngotolobbysplit.Click += Btngotolobbysplit_Click;
                btnacceptsplit.SetTypeface(typefaceRobotoM, TypefaceStyle.Bold);
                btnnewoppsplit.SetTypeface(typefaceRobotoM, TypefaceStyle.Bold);
                btngotolobbysplit.SetTypeface(typefaceRobotoM, TypefaceStyle.Bold);
                txtsplitopponentname.SetTypeface(typefaceRobotoR, TypefaceStyle.Bold);
                txtsplitopponenttime.SetTypeface(typefaceRobotoR, TypefaceStyle.Bold);

                // ShowGameState is called last, after every view field above has been assigned.
                ShowGameState();
                App.Logger.WriteToFile(LogTags.USERFLOW.ToString(), "OncreateView " + roomName);
            }
            // May be null (see the checks above), in which case the fragment shows no UI.
            return view;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            App.Logger.WriteToFile(LogTags.USERFLOW.ToString(), "OnActivityCreated "+ roomName);
            base.OnActivityCreated(savedInstanceState);
        }

        public override void OnAttach(Activity activity)
        {
            App.Logger.WriteToFile(LogTags.USERFLOW.ToString(), "OnAttach " + roomName);
            base.OnAttach(activity);
            // The cast throws if the host activity is not an MvxFragmentActivity; the vibrator and
            // the converter's static context are captured here for later use.
            this.mActivity = (MvxFragmentActivity)activity;
            vibrator = (Vibrator)mActivity.GetSystemService(Context.VibratorService);
            CustomConverter._context = Application.Context;


        }

        public override void OnStart()
        {
            try
            {
                App.Logger.WriteToFile(LogTags.USERFLOW.ToString(), "Onstart" + roomName);
                // Marks the app as showing a table rather than the lobby.
                GlobalApp.Current.IsLobbyView = false;
                RegisterOpenTables();
                ChangeOpentTableText();
                BlinkOpenTables();
                RelativeLayout.LayoutParams relativeParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                int margins = 0;
                // Non-points games label the checkbox SitOut and key its ticked image on IsSitOut;
                // points games label it Leave Next Hand and key it on IsNextHandChecked. Only the
                // ticked image is set, so a false flag leaves the current image as it is.
                if (GameFragmentViewModel.GameRoomData.GameType.ToUpper() != "POINTS")
                {
                    if (GameFragmentViewModel.IsSitOut)
                    {
                        chknexthand.SetButtonDrawable(Resource.Drawable.checkboxV);
                    }
                    chknexthand.Text = "SitOut";
                }
                else
                {
                    if (GameFragmentViewModel.IsNextHandChecked)
                    {
                        chknexthand.SetButtonDrawable(Resource.Drawable.checkboxV);
                    }
                    chknexthand.Text = "Leave Next Hand";
                }
                // Places the player's seat to the right of the game menu with a zero left margin,
                // since margins is never changed from 0.
                relativeParams.AddRule(LayoutRules.RightOf, Resource.Id.rl_game_menus);
                relativeParams.SetMargins(margins, 0, 0, 0);
                rlmyseat.LayoutParameters = relativeParams;

            }
            catch (System.Exception ex)
            {
                // Any failure above is logged, and base.OnStart still runs afterwards.
                App.Logger.ReportException(ex, "GameFragment Onstart "+roomName);
            }
            base.OnStart();
        }

        public override void OnResume()
        {
            App.Logger.WriteToFile(LogTags.USERFLOW.ToString(), "OnResume "+roomName);
            base.OnResume();
            // Refreshes mActivity from the application's current game activity when there is one,
            // so later UI calls go to the activity now showing.
            if (GameApplication.Current.GameActivity != null)
            {
                mActivity = GameApplication.Current.GameActivity;
            }
                
            RegisterOpenTables();
        }

        public override void OnDetach()
        {
            try
            {
                App.Logger.WriteToFile(LogTags.USERFLOW.ToString(), "OnDetach "+roomName);
                // Drawables are stripped only if a layout was inflated; both the .NET and the Java
                // collectors are then asked to run.
                if (view != null)
                {
                    unbindDrawables(view);
                }
                System.GC.Collect();
                Java.Lang.Runtime.GetRuntime().Gc();
            }
            catch (global::Android.Util.NoSuchPropertyException)
            {
            }

            // Only NoSuchPropertyException is swallowed above; any other exception propagates
            // before base.OnDetach is reached.
            base.OnDetach();
        }

        /// <summary>
        /// Overridden with an empty body and no base call, so nothing is written to outState.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {

        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            App.Logger.WriteToFile(LogTags.USERFLOW.ToString(), "OnViewCreated " + roomName);
            base.OnViewCreated(view, savedInstanceState);
        }

        public override void OnStop()
        {
            App.Logger.WriteToFile(LogTags.USERFLOW.ToString(), "ONStop " + roomName);
            base.OnStop();
        }

        public override void OnDestroy()
        {
            try
            {
                App.Logger.WriteToFile(LogTags.USERFLOW.ToString(), "OnDestroy " + roomName);
                // The player is stopped and released, then nulled, so a second OnDestroy skips it.
                if (mediaPlayer != null)
                {
                    mediaPlayer.Stop();
                    mediaPlayer.Release();
                    mediaPlayer = null;
                }
            }
            catch (System.Exception ex)
            {
                App.Logger.ReportException(ex, "Gamefragment OnDestroy");
            }
            base.OnDestroy();
        }

        public override void OnLowMemory()
        {
            App.Logger.WriteToFile(LogTags.USERFLOW.ToString(), "OnLowMemory " + roomName);
            base.OnLowMemory();
        }

        public override void OnPause()
        {
            try
            {
                App.Logger.WriteToFile(LogTags.USERFLOW.ToString(), "OnPause " + roomName);
                // Requests collection in both runtimes before the glow check below.
                RunExplicitGC(); // forcing GC
                // Glow animations are removed only while IsUnbindDrawable is false;
                // unbindDrawables sets it to true once the layout has been stripped.
                if (!GameFragmentViewModel.IsUnbindDrawable)
                {
                    RemoveGlowAnimation(false, false);
                    GameFragmentViewModel.IsUnbindDrawable = false;
                }
            }
            catch (System.Exception ex)
            {
                App.Logger.ReportException(ex, "Game Fragment OnPause");
            }
            base.OnPause();
        }

        /// <summary>
        /// Toggles the view-model flag rather than reading the checkbox, then sets the checkbox
        /// image to match the new flag value.
        /// </summary>
        void ChkAutoDrop_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(LogTags.USERFLOW.ToString(), "ChkAutoDrop_Click "+roomName);
            GameFragmentViewModel.IsAutoDropChecked = !GameFragmentViewModel.IsAutoDropChecked;
            if (GameFragmentViewModel.IsAutoDropChecked)
            {
                chkautodrop.SetButtonDrawable(Resource.Drawable.checkboxV);
            }
            else
            {
                chkautodrop.SetButtonDrawable(Resource.Drawable.checkbox);
            }
        }

        /// <summary>
        /// Checked already reflects the toggle made by the click; checking sends the rebuy chip
        /// info, and unchecking resets the image, clears and hides the full popup, and sends a
        /// rebuy request.
        /// </summary>
        void Chkrebuy_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(LogTags.USERFLOW.ToString(), "ChkRebuy_Click "+roomName);
            if (chkrebuy.Checked)
            {
                chkrebuy.Checked = true;
                GameFragmentViewModel.SendRebuyChipInfo.Execute(null);

            }
            else
            {
                chkrebuy.Checked = false;
                chkrebuy.SetButtonDrawable(Resource.Drawable.checkbox);
                rlFullPopUpHolder.RemoveAllViews();
                rlFullPopUpHolder.Visibility = ViewStates.Gone;
                // The request comes from GetRequest(true, false, -1) and is sent only when it is
                // non-null.
                mtt.RebuyPreRequest request = GetRequest(true, false, -1);
                if (request != null)
                {
                    GameFragmentViewModel.SendRebuyRequest.Execute(request);
                }
            }
        }

        /// <summary>
        /// Runs the explicit garbage collection.
        /// </summary>
        public void RunExplicitGC()
        {
            // GC.MaxGeneration makes the collection cover every generation, and the Java runtime
            // is asked to collect as well; failures are logged, not thrown.
            try
            {
                App.Logger.WriteToFile(LogTags.USERFLOW.ToString(), "RunExplicitGC "+roomName);
                GC.Collect(GC.MaxGeneration);
                Java.Lang.Runtime.GetRuntime().Gc();
            }
            catch (System.Exception ex)
            {
                App.Logger.ReportException(ex, "Game Fragment RunExplicitGC");
            }
        }

        /// <summary>
        /// Releases all resources associated with the given View hierarchy.
        /// An application can call this method to free any resources associated with the GridView because it is no longer required.
        /// </summary>
        /// <param name="view">The hierarchy to unbind from any associated resource.</param>
        public void unbindDrawables(View view)
        {
            try
            {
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
                // AdapterView subclasses such as GridView do not support RemoveAllViews, so they
                // are neither recursed into nor cleared.
                if (view is ViewGroup && !(view is AdapterView))
                {
                    // Children are visited before RemoveAllViews, because afterwards ChildCount is
                    // zero and GetChildAt would find nothing.
                    for (int i = 0; i < ((ViewGroup)view).ChildCount; i++)
                    {
                        unbindDrawables(((ViewGroup)view).GetChildAt(i));
                    }
                    ((ViewGroup)view).RemoveAllViews();
                    view.SetBackgroundResource(0);
                }
                // The flag is set on success and also in the Java-exception path below, so OnPause
                // sees the layout as unbound either way.
                GameFragmentViewModel.IsUnbindDrawable = true;

            }
            catch (Java.Lang.Exception ex)
            {
                App.Logger.WriteToFile("UnbindDrawables Exception Raised!", ex.StackTrace);
                GameFragmentViewModel.IsUnbindDrawable = true;
            }
        }

        /// <summary>
        /// Messenger callback that marshals onto the UI thread; a null message is ignored,
        /// otherwise the rebuy checkbox's state and image follow IsChecked. Setting Checked from
        /// code does not raise Click, so Chkrebuy_Click is not run again.
        /// </summary>
        public void OnRebuyCheckUncheck(MonoRummy.Messenger.IsRebuyChecked obj)
        {
            ((Activity)mActivity).RunOnUiThread(() =>
            {
                try
                {
                    App.Logger.WriteToFile(LogTags.USERFLOW.ToString(), "OnRebuyCheckUnchekc "+roomName);
                    if (obj != null)
                    {
                        if (obj.IsChecked)
                        {
                            chkrebuy.Checked = true;
                            chkrebuy.SetButtonDrawable(Resource.Drawable.checkboxV);
                        }
                        else
                        {
                            chkrebuy.Checked = false;
                            chkrebuy.SetButtonDrawable(Resource.Drawable.checkbox);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    App.Logger.ReportException(ex, "GameFragment RebuyCheckUncheck");

                }
                return;
            });
        }
    }
}
