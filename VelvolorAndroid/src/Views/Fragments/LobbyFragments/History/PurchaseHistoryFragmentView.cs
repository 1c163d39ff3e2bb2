/*
 * Shows one purchase history inside a lobby fragment. The history entity comes through the
 * constructor, and OnCreateView inflates the bound layout, loads three typefaces from app assets
 * and calls BindInfo. BindInfo finds the views, sets the empty-state font, then either attaches a
 * PurchaseHistoryAdapter holding the summary list or shows the no-history panel. mActivity is set
 * in OnAttach, which Android runs before OnCreateView, so the asset and inflater calls there can
 * use it. OnStart sets the header title, records the purchase-history section in the shared
 * cashier model and reapplies immersive mode.
 */
using MvvmCross.Binding.BindingContext;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MonoRummy.Messenger;
using MonoRummy.Messanger;
using MonoRummy.Model.Cashier;
using MonoRummy.Global;
using Android.Views.InputMethods;
using Android.Graphics;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using MonoRummy.ViewModels.Cashier;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.History
{
    public class PurchaseHistoryFragmentView : MvxFragment<PurchaseHistoryViewModel>
    {
        private View vw;//fragment View
        private Activity mActivity;
        /// <summary>
        /// Stays null when the parameterless constructor is used, which sends BindInfo to the
        /// empty-state branch.
        /// </summary>
        private MonoRummy.Model.Cashier.PurchaseHistoryEntity historyEntity;
        private Typeface typefaceAvanti;
        private Typeface typefacePaddington;
        private Typeface typefaceAvantiBold;

        private TextView txtPurchaseNoHistory;
        private LinearLayout llPurchaseNoHistory;
        private LinearLayout llSubPopUpHolder;
        private ListView llPurchaseHistory;
        /// <summary>
        /// The history is fixed at construction; this fragment never fetches or replaces it
        /// afterwards.
        /// </summary>
        public PurchaseHistoryFragmentView(PurchaseHistoryEntity historyEntity)
        {
            this.historyEntity = historyEntity;
        }

        public PurchaseHistoryFragmentView()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Inflating through the binding context lets view-model bindings apply to this layout;
            // a null result skips font loading and BindInfo, and the method returns null.
            vw = this.BindingInflate(Resource.Layout.PurchaseHistoryFragment, null);
            if (vw != null)
            {
                //Typeface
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
            // Refreshed on every resume so later calls through mActivity use the activity the
            // fragment is currently attached to.
            mActivity = this.Activity;
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }

        public override void OnStart()
        {
            // The header and the cashier section are set on every start, not only on first
            // creation, so each return to this fragment sets them again.
            base.OnStart();
            ((LobbyView)Activity).UpdateNavigationHeader("PURCHASE HISTORY", "", "");
            // The section is recorded only when a cashier model exists; otherwise that step is
            // skipped.
            if (GlobalApp.Current.CashierModel != null)
            {
                GlobalApp.Current.CashierModel.bankingCurrentSection = BankingState.PURCHASE_HISTORY;
            }
            ImmersiveMode();

        }
        public void ImmersiveMode()
        {
            var decorView = mActivity.Window.DecorView;
            // Starts from the current flags and ORs six more into them, so bits already set are
            // kept and none are cleared.
            var uiOptions = (int)decorView.SystemUiVisibility;

            uiOptions |= (int)SystemUiFlags.HideNavigation;

            uiOptions |= (int)SystemUiFlags.Fullscreen;

            uiOptions |= (int)SystemUiFlags.ImmersiveSticky;

            uiOptions |= (int)SystemUiFlags.LayoutStable;

            uiOptions |= (int)SystemUiFlags.LayoutHideNavigation;

            uiOptions |= (int)SystemUiFlags.LayoutFullscreen;

            // The combined value is cast back to StatusBarVisibility because that is the setter's
            // type, though it carries SystemUiFlags bits.
            decorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
        }
        public void BindInfo()
        {
            llPurchaseNoHistory = vw.FindViewById<LinearLayout>(Resource.Id.llPurchaseNoHistory);
            txtPurchaseNoHistory = vw.FindViewById<TextView>(Resource.Id.txtPurchaseNoHistory);
            llPurchaseHistory = vw.FindViewById<ListView>(Resource.Id.llPurchaseHistory);
            llSubPopUpHolder = vw.FindViewById<LinearLayout>(Resource.Id.llSubPopUpHolder);
            // Must run after the typefaces are created in OnCreateView; otherwise SetFonts finds
            // them null and leaves the default font.
            SetFonts();
            // The checks short-circuit, so a null entity, a null list or an empty list all lead to
            // the no-history branch.
            if (historyEntity != null && historyEntity.purchase_summary_list != null && historyEntity.purchase_summary_list.Count > 0)
            {
                llPurchaseNoHistory.Visibility = ViewStates.Gone;
                txtPurchaseNoHistory.Visibility = ViewStates.Gone;
                llPurchaseHistory.Visibility = ViewStates.Visible;
                // A new adapter is built on each BindInfo call and receives the typefaces loaded
                // in OnCreateView.
                PurchaseHistoryAdapter adapter = new PurchaseHistoryAdapter(mActivity, typefaceAvanti, typefaceAvantiBold);
                adapter.SetValues(historyEntity.purchase_summary_list);
                llPurchaseHistory.Adapter = adapter;
            }
            else
            {
                llPurchaseNoHistory.Visibility = ViewStates.Visible;
                txtPurchaseNoHistory.Visibility = ViewStates.Visible;
                llPurchaseHistory.Visibility = ViewStates.Gone;
            }

        }

        private void SetFonts()
        {
            // The font is applied only when both the Avanti and Paddington faces loaded, although
            // only Avanti is used here.
            if (typefaceAvanti != null && typefacePaddington != null)
            {
                txtPurchaseNoHistory.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            }
        }
    }
}
