/*
 * Shows the TDS history screen inside the lobby activity, which it casts to LobbyView. OnAttach
 * stores the activity before OnCreateView, which needs it to load fonts from the app assets.
 * BindInfo then finds the views, sets the fonts and immediately asks the lobby to fetch the
 * history while a loader is shown. OnDisplayTdsHistory takes a TdsHistoryEntity and shows either a
 * list backed by a new TdsHistoryAdapter or the empty-history panel. OnStart sets the navigation
 * header and the banking section and reapplies the immersive full-screen flags.
 */
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using MonoRummy.Global;
using MonoRummy.Messenger;
using MonoRummy.ViewModels;
using MonoRummy.ViewModels.Cashier;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Binding.Droid.BindingContext;
using MonoRummy.Model.Cashier;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.History
{
    public class TdsHistoryFragmentView : MvxFragment<TdsHistoryViewModel>
    {
        View vw;
        /// <summary>
        /// Set in OnAttach and set again in OnResume; it is used for fonts, the adapter, window
        /// flags and lobby calls.
        /// </summary>
        Activity mActivity;
        Typeface typefaceAvanti;
        Typeface typefacePaddington;
        Typeface typefaceAvantiBold;
        View vwHistory;
        ImageView imgTdsBack;
        ImageView imgTdsLobby;
        TextView txtTdsHeader;

        TextView txtTdsNoHistory;
        LinearLayout llTdsNoHistory;
        LinearLayout llSubPopUpHolder;
        ListView llTDSHistory;

        public TdsHistoryFragmentView() { }

        /// <summary>
        /// Fonts and views are set up only when inflation returns a view, and the fetch starts from
        /// here through BindInfo.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // Inflates through the MvvmCross binding context with no parent root.
            vw = this.BindingInflate(Resource.Layout.TdsHistoryLayout, null);
            if (vw != null)
            {
                // Depends on mActivity having been set by OnAttach, which runs before
                // OnCreateView.
                typefaceAvantiBold = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
                typefaceAvanti = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiPro_0.ttf");
                typefacePaddington = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");

                BindInfo();
            }
            return vw;
        }

        public override void OnResume()
        {
            base.OnResume();
            mActivity = this.Activity;
        }

        public override void OnStart()
        {
            base.OnStart();
            ((LobbyView)Activity).UpdateNavigationHeader("TDS HISTORY", "","");

            // The banking section is recorded only when a cashier model exists.
            if (GlobalApp.Current.CashierModel != null)
                GlobalApp.Current.CashierModel.bankingCurrentSection = BankingState.TDS_HISTORY;

            this.ImmersiveMode();
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }

        /// <summary>
        /// Only reapplies immersive mode.
        /// </summary>
        void CloseKeyboard()
        {
            this.ImmersiveMode();
        }

        public void ImmersiveMode()
        {
            // ORs the flags onto the current visibility so existing flags are kept;
            // ImmersiveSticky lets the system bars reappear briefly on a swipe and then hide
            // again.
            View decorView = mActivity.Window.DecorView;
            int uiOptions = (int)decorView.SystemUiVisibility;
            uiOptions |= (int)SystemUiFlags.LayoutStable;
            uiOptions |= (int)SystemUiFlags.LayoutHideNavigation;
            uiOptions |= (int)SystemUiFlags.LayoutFullscreen;
            uiOptions |= (int)SystemUiFlags.HideNavigation;
            uiOptions |= (int)SystemUiFlags.Fullscreen;
            uiOptions |= (int)SystemUiFlags.ImmersiveSticky;
            decorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
        }

        void BindInfo()
        {

            llTdsNoHistory = vw.FindViewById<LinearLayout>(Resource.Id.llTdsNoHistory);
            llTDSHistory = vw.FindViewById<ListView>(Resource.Id.llTDSHistory);
            txtTdsNoHistory = vw.FindViewById<TextView>(Resource.Id.txtTdsNoHistory);
            llSubPopUpHolder = vw.FindViewById<LinearLayout>(Resource.Id.llSubPopUpHolder);

            SetFonts();
            // Runs last, after the list and empty-history views are found, because
            // GetTDSHistoryInfo hides them.
            GetTDSHistoryInfo();
        }

        void SetFonts()
        {
            // Both faces must be loaded, although only the regular one is applied.
            if (typefaceAvanti != null && typefacePaddington != null)
            {
                txtTdsNoHistory.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            }
        }

        internal void OnDisplayTdsHistory(TdsHistoryEntity historyEntity)
        {
            // A null entity, a null summary list or an empty list all show the empty-history panel
            // instead of the list.
            if (historyEntity != null && historyEntity.tds_summary_list != null && historyEntity.tds_summary_list.Count > 0)
            {
                llTdsNoHistory.Visibility = ViewStates.Gone;
                llTDSHistory.Visibility = ViewStates.Visible;

                List<TdsSummaryList> recentHistories = historyEntity.tds_summary_list;
                // A new adapter is built on every call and replaces the ListView's previous one.
                TdsHistoryAdapter adapter = new TdsHistoryAdapter(mActivity, typefaceAvanti, typefaceAvantiBold);
                adapter.SetValues(recentHistories);

                llTDSHistory.Adapter = adapter;
            }
            else
            {
                llTdsNoHistory.Visibility = ViewStates.Visible;
                llTDSHistory.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Shows the loader and hides both the list and the empty panel, so neither stale rows nor
        /// the empty message show until OnDisplayTdsHistory decides which one to reveal.
        /// </summary>
        protected void GetTDSHistoryInfo()
        {
            ((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));
            llTDSHistory.Visibility = ViewStates.Gone;
            llTdsNoHistory.Visibility = ViewStates.Gone;
            ((LobbyView)mActivity).GetTDSHistoryInfo();
        }
    }
}
