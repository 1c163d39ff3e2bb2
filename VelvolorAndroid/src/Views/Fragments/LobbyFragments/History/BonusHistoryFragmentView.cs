/*
 * Shows a two-tab bonus history screen, one tab for deposit bonuses and one for other bonuses,
 * inside a host activity that must be a LobbyView. OnAttach stores the activity before
 * OnCreateView runs, so OnCreateView can load fonts from its assets, look up the views, wire the
 * tabs and open the deposit tab by default. A tab click hides every panel, restyles both tabs,
 * shows a loader and asks the LobbyView to fetch that history. The result is handed back through
 * DisplayDepositeBonusHistory or DisplayOtherBonusHistory. Each shows either a list backed by a
 * new adapter or the no-history panel.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.View;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using MonoRummy;
using MonoRummy.Global;
using MonoRummy.Messanger;
using MonoRummy.Messenger;

using MonoRummy.Model;
using MonoRummy.Model.Cashier;

using MonoRummy.ViewModels.Cashier;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using Velvolor.Android.Adapters;


using System;

using System.Collections.Generic;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.History
{
    public class BonusHistoryFragmentView : MvvmCross.Droid.Support.V4.MvxFragment<BonusHistoryViewModel>
    {
        private View vw;
        private Activity mActivity;
        private LinearLayout llBonusCodeNoHistory;
        private ListView llDepositeBonusHistory;
        private ListView llOtherBonusHistory;
        private Typeface typefaceAvanti;
        private Typeface typefacePaddington;
        private Typeface typefaceAvantiBold;
        private ImageView imgBonusBack;
        private ImageView imgBonusLobby;
        private TextView txtBonusHeader;
        private TextView txtBonusCodeNoHistory;
        private TextView tabDepositeBonus;
        private TextView tabOtherBonus;
        private LinearLayout llSubPopUpHolder;
        private ProgressBar pcBanking;

        /// <summary>
        /// Exposes the MvvmCross ViewModel under a shorter name, reading and writing the same
        /// underlying property.
        /// </summary>
        public BonusHistoryViewModel vm { get { return ViewModel; } set { ViewModel = value; } }
        public BonusHistoryFragmentView()
        {
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Inflates the bound layout without a parent, so nothing is attached here; the
            // fragment framework attaches the returned view.
            vw = this.BindingInflate(Resource.Layout.BonusHistory, null);
            if (vw != null)
            {
                // Uses mActivity, which OnAttach has already set, since attach comes before view
                // creation in the fragment lifecycle; the bold face is not used on this screen's
                // own views and only reaches the row adapters.
                typefaceAvantiBold = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
                typefaceAvanti = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiPro_0.ttf");
                typefacePaddington = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");
                // Must run after the typefaces are loaded, because BindInfo calls SetFonts, which
                // reads them.
                BindInfo();
            }
            return vw;
        }


        public override void OnResume()
        {
            base.OnResume();

            // Refreshes the stored activity on every resume so later casts to LobbyView use the
            // current host.
            mActivity = this.Activity;
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }
        public override void OnStart()
        {
            base.OnStart();
            ((LobbyView)this.Activity).UpdateNavigationHeader("Bonus History", "", "");
        }

        /// <summary>
        /// Looks up the views first, then subscribes the tab clicks, then applies fonts, and
        /// finally requests deposit history, which makes the deposit tab the one selected on first
        /// display.
        /// </summary>
        private void BindInfo()
        {
            this.txtBonusCodeNoHistory = vw.FindViewById<TextView>(Resource.Id.txt_BonusHistoryNoHistory);
            llBonusCodeNoHistory = vw.FindViewById<LinearLayout>(Resource.Id.ll_BonusCodeNoHistory);
            tabOtherBonus = vw.FindViewById<TextView>(Resource.Id.tab_otherBonus);
            tabDepositeBonus = vw.FindViewById<TextView>(Resource.Id.tab_depositeBonus);
            llDepositeBonusHistory = vw.FindViewById<ListView>(Resource.Id.ll_depositeBonusTable);
            llOtherBonusHistory = vw.FindViewById<ListView>(Resource.Id.ll_otherBonusTable);
            llSubPopUpHolder = vw.FindViewById<LinearLayout>(Resource.Id.ll_subpopupHolder);

            // These handlers are attached to the views of this inflation only; a new OnCreateView
            // inflates fresh views and subscribes them again.
            tabDepositeBonus.Click += tabDepositeBonus_Click;
            tabOtherBonus.Click += tabOtherBonus_Click;

            SetFonts();
            GetDepositBonusHistoryInfo();
        }
        void tabDepositeBonus_Click(object sender, EventArgs e)
        {
            GetDepositBonusHistoryInfo();
        }
        void tabOtherBonus_Click(object sender, EventArgs e)
        {
            GetOtherBonusHistoryInfo();
        }
        /// <summary>
        /// Clicking the tab that is already selected still hides the content and sends a new
        /// request.
        /// </summary>
        protected void GetDepositBonusHistoryInfo()
        {
            ((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));
            // All three panels are hidden while loading, so neither an old list nor the no-history
            // panel stays visible until a Display method chooses one.
            llBonusCodeNoHistory.Visibility = ViewStates.Gone;
            llDepositeBonusHistory.Visibility = ViewStates.Gone;
            llOtherBonusHistory.Visibility = ViewStates.Gone;
            // The selected tab gets the selected drawable with white text, and the other tab gets
            // the unselected drawable with black text.
            this.tabDepositeBonus.SetBackgroundResource(Resource.Drawable.btn_cashierTabSelected);
            this.tabDepositeBonus.SetTextColor(Color.ParseColor("#FFFFFF"));
            this.tabOtherBonus.SetBackgroundResource(Resource.Drawable.btn_cashierTabUnselected);
            this.tabOtherBonus.SetTextColor(Color.ParseColor("#000000"));
            ((LobbyView)mActivity).GetDepositBonusHistoryInfo();
        }

        /// <summary>
        /// Mirrors GetDepositBonusHistoryInfo with the two tab styles swapped, and asks the host
        /// for the other-bonus history.
        /// </summary>
        protected void GetOtherBonusHistoryInfo()
        {
            ((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));
            llBonusCodeNoHistory.Visibility = ViewStates.Gone;
            llDepositeBonusHistory.Visibility = ViewStates.Gone;
            llOtherBonusHistory.Visibility = ViewStates.Gone;
            this.tabDepositeBonus.SetBackgroundResource(Resource.Drawable.btn_cashierTabUnselected);
            this.tabDepositeBonus.SetTextColor(Color.ParseColor("#000000"));
            this.tabOtherBonus.SetBackgroundResource(Resource.Drawable.btn_cashierTabSelected);
            this.tabOtherBonus.SetTextColor(Color.ParseColor("#FFFFFF"));
            ((LobbyView)mActivity).GetOtherBonusHistoryInfo();
        }

        void SetFonts()
        {
            // Fonts are applied only when both Avanti and Paddington loaded; Paddington is checked
            // here but not set on any view.
            if (typefaceAvanti != null && typefacePaddington != null)
            {
                this.txtBonusCodeNoHistory.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                this.tabDepositeBonus.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                this.tabOtherBonus.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            }
        }
        /// <summary>
        /// Shows the list only when the entity, its transaction list and at least one entry are all
        /// present; for example, a non-null entity with an empty list shows the no-history panel.
        /// </summary>
        public void DisplayDepositeBonusHistory(DepositeBonusHistoryEntity historyEntity)
        {
            if (historyEntity != null && historyEntity.trans_details_list != null && historyEntity.trans_details_list.Count > 0)
            {
                llBonusCodeNoHistory.Visibility = ViewStates.Gone;
                llDepositeBonusHistory.Visibility = ViewStates.Visible;
                llOtherBonusHistory.Visibility = ViewStates.Gone;
                // A new adapter is built on every call and replaces any earlier one, so the list
                // always reflects only the latest result.
                DepositeBonusHistoryAdapter adpater = new DepositeBonusHistoryAdapter(mActivity, typefaceAvanti, typefaceAvantiBold);
                adpater.SetValues(historyEntity.trans_details_list);
                this.llDepositeBonusHistory.Adapter = adpater;

            }
            else
            {
                llBonusCodeNoHistory.Visibility = ViewStates.Visible;
                llDepositeBonusHistory.Visibility = ViewStates.Gone;
                llOtherBonusHistory.Visibility = ViewStates.Gone;
            }
        }
        /// <summary>
        /// Same selection rule as DisplayDepositeBonusHistory, applied to other_bonus_summary_list
        /// and the other-bonus ListView.
        /// </summary>
        public void DisplayOtherBonusHistory(OtherBonusHistoryEntity historyEntity)
        {
            if (historyEntity != null && historyEntity.other_bonus_summary_list != null && historyEntity.other_bonus_summary_list.Count > 0)
            {
                llBonusCodeNoHistory.Visibility = ViewStates.Gone;
                llDepositeBonusHistory.Visibility = ViewStates.Gone;
                llOtherBonusHistory.Visibility = ViewStates.Visible;
                OtherBonusHistoryAdapter adpater = new OtherBonusHistoryAdapter(mActivity, typefaceAvanti, typefaceAvantiBold);
                adpater.SetValues(historyEntity.other_bonus_summary_list);
                this.llOtherBonusHistory.Adapter = adpater;

            }
            else
            {
                llBonusCodeNoHistory.Visibility = ViewStates.Visible;
                llDepositeBonusHistory.Visibility = ViewStates.Gone;
                llOtherBonusHistory.Visibility = ViewStates.Gone;
            }
        }
    }
    /// <summary>
    /// Supplies deposit bonus rows to a ListView. items stays null until SetValues, and Count
    /// reports 0 for that case, so the ListView asks for no rows before data arrives.
    /// </summary>
    public class DepositeBonusHistoryAdapter : BaseAdapter<TransDetailsList>
    {
        List<TransDetailsList> items;
        Activity context;
        Typeface typefaceAvanti;
        Typeface typefaceAvantiBold;
        int ItemPosition = -1;

        public DepositeBonusHistoryAdapter(Activity context, Typeface avanti, Typeface avantiBold)
        {
            this.context = context;
            this.typefaceAvanti = avanti;
            this.typefaceAvantiBold = avantiBold;
        }

        /// <summary>
        /// Returns the same list instance given to SetValues, not a copy.
        /// </summary>
        public List<TransDetailsList> GetDepositeBonusHistoryList()
        {
            return items;
        }

        /// <summary>
        /// Keeps the caller's list by reference, so later changes to that list appear after the
        /// next data-changed notification; this call raises one immediately so the ListView
        /// redraws.
        /// </summary>
        public void SetValues(List<TransDetailsList> EntityList)
        {
            this.items = EntityList;
            NotifyDataSetChanged();
        }

        public override TransDetailsList this[int position]
        {
            get
            {
                if (items[position] != null)
                {
                    return items[position];
                }
                else
                {
                    return items[ItemPosition];
                }
            }

        }
        /// <summary>
        /// Returns 0 when no list has been set yet, otherwise the number of entries.
        /// </summary>
        public override int Count

        {

            get

            {

                if (items != null)

                {

                    return items.Count;

                }

                return 0;

            }

        }
        /// <summary>
        /// The row id is simply the row position.
        /// </summary>
        public override long GetItemId(int position)
        {
            try
            {
                return position;
            }
            catch (Exception ex)
            {
            }
            return position;
        }
        /// <summary>
        /// Reuses the recycled row view when the ListView passes one, otherwise inflates the row
        /// layout without a parent. The cells are then looked up and filled on every call. An
        /// exception while filling is caught, and the row is returned as far as it got.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.row_DepositeBonusHistory, null);
            }
            try
            {
                TransDetailsList ditem = items[position] == null ? items[ItemPosition] : items[position];
                // Lookups run on each call because the row view itself carries no cached
                // references to its cells.
                DepositeBonusHistoryHolder.lblDepositeBonusDate = view.FindViewById<TextView>(Resource.Id.lbl_depositeBonusDate);
                DepositeBonusHistoryHolder.txtDepositeBonusDate = view.FindViewById<TextView>(Resource.Id.txt_depositeBonusDate);
                DepositeBonusHistoryHolder.lblDepositeBonusAmount = view.FindViewById<TextView>(Resource.Id.lbl_depositeBonusAmount);
                DepositeBonusHistoryHolder.txtDepositeBonusAmount = view.FindViewById<TextView>(Resource.Id.txt_depositeBonusAmount);
                DepositeBonusHistoryHolder.lblDepositeBonusChips = view.FindViewById<TextView>(Resource.Id.lbl_depositeBonusChips);
                DepositeBonusHistoryHolder.txtDepositeBonusChips = view.FindViewById<TextView>(Resource.Id.txt_depositeBonusChips);
                DepositeBonusHistoryHolder.lblDepositeBonusCode = view.FindViewById<TextView>(Resource.Id.lbl_depositeBonusCode);
                DepositeBonusHistoryHolder.txtDepositeBonusCode = view.FindViewById<TextView>(Resource.Id.txt_depositeBonusCode);
                // Copies the item's string fields into the value cells; the labels keep their text
                // from the layout.
                DepositeBonusHistoryHolder.txtDepositeBonusDate.Text = ditem.date;
                DepositeBonusHistoryHolder.txtDepositeBonusAmount.Text = ditem.chips;
                DepositeBonusHistoryHolder.txtDepositeBonusChips.Text = ditem.bonus_amount;
                DepositeBonusHistoryHolder.txtDepositeBonusCode.Text = ditem.bonus_code;

                // Labels get the bold Avanti face with Bold style, and values get regular Avanti,
                // giving each row a label/value contrast.
                DepositeBonusHistoryHolder.lblDepositeBonusDate.SetTypeface(typefaceAvantiBold, TypefaceStyle.Bold);
                DepositeBonusHistoryHolder.txtDepositeBonusDate.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                DepositeBonusHistoryHolder.lblDepositeBonusAmount.SetTypeface(typefaceAvantiBold, TypefaceStyle.Bold);
                DepositeBonusHistoryHolder.txtDepositeBonusAmount.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                DepositeBonusHistoryHolder.lblDepositeBonusChips.SetTypeface(typefaceAvantiBold, TypefaceStyle.Bold);
                DepositeBonusHistoryHolder.txtDepositeBonusChips.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                DepositeBonusHistoryHolder.lblDepositeBonusCode.SetTypeface(typefaceAvantiBold, TypefaceStyle.Bold);
                DepositeBonusHistoryHolder.txtDepositeBonusCode.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
            }

            return view;
        }


        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();

        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
    /// <summary>
    /// Supplies other-bonus rows to a ListView. Apart from its row layout and the fields shown, it
    /// works exactly like DepositeBonusHistoryAdapter, including returning 0 rows before SetValues.
    /// </summary>
    public class OtherBonusHistoryAdapter : BaseAdapter<OtherBonusSummaryList>
    {
        List<OtherBonusSummaryList> items;
        Activity context;
        Typeface typefaceAvanti;
        Typeface typefaceAvantiBold;
        int ItemPosition = -1;

        public OtherBonusHistoryAdapter(Activity context, Typeface avanti, Typeface avantiBold)
        {
            this.context = context;
            this.typefaceAvanti = avanti;
            this.typefaceAvantiBold = avantiBold;
        }

        public List<OtherBonusSummaryList> GetOtherBonusHistoryList()
        {
            return items;
        }

        /// <summary>
        /// Stores the caller's list by reference and raises a data-changed notification so the
        /// ListView redraws.
        /// </summary>
        public void SetValues(List<OtherBonusSummaryList> EntityList)
        {
            this.items = EntityList;
            NotifyDataSetChanged();
        }

        public override OtherBonusSummaryList this[int position]
        {
            get
            {
                if (items[position] != null)
                {
                    return items[position];
                }
                else
                {
                    return items[ItemPosition];
                }
            }

        }
        public override int Count

        {

            get

            {

                if (items != null)

                {

                    return items.Count;

                }

                return 0;

            }

        }
        public override long GetItemId(int position)
        {
            try
            {
                return position;
            }
            catch (Exception ex)
            {
            }
            return position;
        }
        /// <summary>
        /// Reuses or inflates a row, then fills the date, chips, chip type and status cells; an
        /// exception is caught and the row is returned as far as it got.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.row_OtherBonusHistory, null);
            }
            try
            {
                OtherBonusSummaryList ditem = items[position] == null ? items[ItemPosition] : items[position];
                OtherBonusHistoryHolder.lblOtherBonusDate = view.FindViewById<TextView>(Resource.Id.lbl_otherBonusDate);
                OtherBonusHistoryHolder.txtOtherBonusDate = view.FindViewById<TextView>(Resource.Id.txt_otherBonusDate);
                OtherBonusHistoryHolder.lblOtherBonusChips = view.FindViewById<TextView>(Resource.Id.lbl_otherBonusChips);
                OtherBonusHistoryHolder.txtOtherBonusChips = view.FindViewById<TextView>(Resource.Id.txt_otherBonusChips);
                OtherBonusHistoryHolder.lblOtherBonusChipType = view.FindViewById<TextView>(Resource.Id.lbl_otherBonusChipType);
                OtherBonusHistoryHolder.txtOtherBonusChipType = view.FindViewById<TextView>(Resource.Id.txt_otherBonusChipType);
                OtherBonusHistoryHolder.lblOtherBonusStatus = view.FindViewById<TextView>(Resource.Id.lbl_otherBonusStatus);
                OtherBonusHistoryHolder.txtOtherBonusStatus = view.FindViewById<TextView>(Resource.Id.txt_otherBonusStatus);
                OtherBonusHistoryHolder.txtOtherBonusDate.Text = ditem.date;
                OtherBonusHistoryHolder.txtOtherBonusChips.Text = ditem.chips;
                // The chip type is compared after trimming and lower-casing, so " PROMO " shows
                // "Instant Bonus" while "cash" is shown unchanged; a null chip_type throws here,
                // and the catch below leaves the status cell unset.
                OtherBonusHistoryHolder.txtOtherBonusChipType.Text = ditem.chip_type.Trim().ToLower() == "promo"? "Instant Bonus": ditem.chip_type;
                OtherBonusHistoryHolder.txtOtherBonusStatus.Text = ditem.status;
                // Labels are set in bold Avanti and values in regular Avanti, the same styling as
                // deposit rows.
                OtherBonusHistoryHolder.lblOtherBonusDate.SetTypeface(typefaceAvantiBold, TypefaceStyle.Bold);
                OtherBonusHistoryHolder.txtOtherBonusDate.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                OtherBonusHistoryHolder.lblOtherBonusChips.SetTypeface(typefaceAvantiBold, TypefaceStyle.Bold);
                OtherBonusHistoryHolder.txtOtherBonusChips.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                OtherBonusHistoryHolder.lblOtherBonusChipType.SetTypeface(typefaceAvantiBold, TypefaceStyle.Bold);
                OtherBonusHistoryHolder.txtOtherBonusChipType.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                OtherBonusHistoryHolder.lblOtherBonusStatus.SetTypeface(typefaceAvantiBold, TypefaceStyle.Bold);
                OtherBonusHistoryHolder.txtOtherBonusStatus.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
            }

            return view;
        }


        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();

        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
