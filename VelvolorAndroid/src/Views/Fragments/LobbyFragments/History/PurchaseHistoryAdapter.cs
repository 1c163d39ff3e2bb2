/*
 * Supplies list rows for purchase summaries. The caller passes an activity and two typefaces to
 * the constructor, then hands over the data through SetValues, which stores the list and triggers
 * a refresh. Count reports zero until a list is set, so an attached list view asks for no rows
 * before then. GetView inflates a row or reuses one, finds its eight text views, fills the four
 * value fields from the item's date, chips, payment mode and status, and styles labels bold and
 * values regular.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MonoRummy.Model.Cashier;
using Android.Graphics;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.History
{
    public class PurchaseHistoryAdapter : BaseAdapter<PurchaseSummaryList>
    {
        /// <summary>
        /// Null until SetValues runs, which Count treats as an empty list.
        /// </summary>
        private List<PurchaseSummaryList> items;
        private Activity context;
        private int ItemPosition = -1;
        private Typeface typefaceAvanti;
        private Typeface typefaceAvantiBold;
        public PurchaseHistoryAdapter(Activity context, Typeface avanti, Typeface avantiBold)
        {
            this.context = context;
            typefaceAvanti = avanti;
            typefaceAvantiBold = avantiBold;
        }
        /// <summary>
        /// Returns the list instance last passed to SetValues, or null if none was set.
        /// </summary>
        public List<PurchaseSummaryList> GetPurchaseHistoryList()
        {
            return items;
        }
        public void SetValues(List<PurchaseSummaryList> EntityList)
        {
            // Keeps the caller's list reference rather than a copy, so later edits to that list
            // appear after the next refresh.
            items = EntityList;
            // Makes any attached list view ask Count and GetView again, so a list assigned after
            // the adapter is attached still shows.
            NotifyDataSetChanged();
        }
        public override PurchaseSummaryList this[int position]
        {
            get
            {
                // The item at the given position is returned directly when it is not null.
                if (items[position] != null)
                {
                    return items[position];
                }
                return items[ItemPosition];
            }
        }
        public override int Count
        {
            get
            {
                // A missing list counts as zero rows instead of failing on the first layout pass.
                if (items != null)
                {
                    return items.Count;
                }
                return 0;
            }
        }
        /// <summary>
        /// The row id is the position itself, so an id belongs to a slot rather than to a purchase
        /// and shifts if the list is reordered.
        /// </summary>
        public override long GetItemId(int position)
        {
            try
            {
                return position;
            }
            catch (Exception) { }
            return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView; // re-use an existing view, if one is available

            // A null convertView means the list has no spare row to recycle, so a fresh one is
            // inflated from the row layout.
            if (view == null)
            {
                //no row defined, inflate one
                view = context.LayoutInflater.Inflate(Resource.Layout.PurchaseHistoryListAdapter, null);
            }

            try
            {
                PurchaseSummaryList item = items[position] != null ? items[position] : items[ItemPosition];
                //declare control variables
                PurchaseHistoryHolder.lblDate = view.FindViewById<TextView>(Resource.Id.lblDate);
                // The holder members are reached through the type name, so each call overwrites
                // the same shared references with this row's views before writing to them.
                PurchaseHistoryHolder.txtDate = view.FindViewById<TextView>(Resource.Id.txtDate);
                PurchaseHistoryHolder.lblChips = view.FindViewById<TextView>(Resource.Id.lblChips);
                PurchaseHistoryHolder.txtChips = view.FindViewById<TextView>(Resource.Id.txtChips);
                PurchaseHistoryHolder.lblPaymentMode = view.FindViewById<TextView>(Resource.Id.lblPaymentMode);
                PurchaseHistoryHolder.txtPaymentMode = view.FindViewById<TextView>(Resource.Id.txtPaymentMode);
                PurchaseHistoryHolder.lblStatus = view.FindViewById<TextView>(Resource.Id.lblStatus);
                PurchaseHistoryHolder.txtStatus = view.FindViewById<TextView>(Resource.Id.txtStatus);

                // Values are shown as the strings the item holds, with no formatting or
                // conversion.
                PurchaseHistoryHolder.txtDate.Text = item.date;
                PurchaseHistoryHolder.txtChips.Text = item.chips;
                PurchaseHistoryHolder.txtPaymentMode.Text = item.payment_mode;
                PurchaseHistoryHolder.txtStatus.Text = item.status;

                // Styling is applied on every call, so a recycled row gets the same bold-label and
                // regular-value faces as a newly inflated one.
                PurchaseHistoryHolder.lblDate.SetTypeface(typefaceAvantiBold, TypefaceStyle.Bold);
                PurchaseHistoryHolder.txtDate.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

                PurchaseHistoryHolder.lblChips.SetTypeface(typefaceAvantiBold, TypefaceStyle.Bold);
                PurchaseHistoryHolder.txtChips.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

                PurchaseHistoryHolder.lblPaymentMode.SetTypeface(typefaceAvantiBold, TypefaceStyle.Bold);
                PurchaseHistoryHolder.txtPaymentMode.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

                PurchaseHistoryHolder.lblStatus.SetTypeface(typefaceAvantiBold, TypefaceStyle.Bold);
                PurchaseHistoryHolder.txtStatus.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

            }
            catch (Exception) { }
            return view;
        }

        /// <summary>
        /// Only forwards to the base notification; SetValues relies on it to refresh the list.
        /// </summary>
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
