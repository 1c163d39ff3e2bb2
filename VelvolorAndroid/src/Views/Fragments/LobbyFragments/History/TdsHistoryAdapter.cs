/*
 * Binds a list of TDS summaries to rows of the TdsHistoryRow layout, showing a serial number, a
 * date and an amount for each row. SetValues stores the list and redraws, Count reports zero for a
 * null list, and GetView reuses or inflates a row and fills it. TdsHistoryFragmentView builds a
 * new instance of this adapter for each result it displays.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using MonoRummy.Model.Cashier;
using System.Collections.Generic;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.History
{
    public class TdsHistoryAdapter : BaseAdapter<TdsSummaryList>
    {
        /// <summary>
        /// Holds the caller's list by reference; it stays null until SetValues runs.
        /// </summary>
        List<TdsSummaryList> items;
        Activity context;
        Typeface typefaceAvanti;
        Typeface typefaceAvantiBold;
        /// <summary>
        /// Index read instead of the requested position when that entry is null; it starts at -1.
        /// </summary>
        int ItemPosition = -1;

        public TdsHistoryAdapter(Activity context, Typeface avanti, Typeface avantiBold)
        {
            this.context = context;
            this.typefaceAvanti = avanti;
            this.typefaceAvantiBold = avantiBold;
        }

        public List<TdsSummaryList> GetTdsHistoryList()
        {
            return items;
        }

        /// <summary>
        /// Replaces the list and asks the attached list view to redraw.
        /// </summary>
        public void SetValues(List<TdsSummaryList> EntityList)
        {
            items = EntityList;
            this.NotifyDataSetChanged();
        }

        /// <summary>
        /// Falls back to the entry at ItemPosition when the entry at position is null.
        /// </summary>
        public override TdsSummaryList this[int position]
        {
            get
            {
                if (items[position] != null) return items[position];
                else return items[ItemPosition];
            }
        }

        public override int Count
        {
            get
            {
                if (items != null) return items.Count;
                else return 0;
            }
        }

        /// <summary>
        /// The row id is just the position.
        /// </summary>
        public override long GetItemId(int position)
        {
            try { return position; }
            catch (Exception ex) { }
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // Only a null convertView is inflated; a recycled row has all three texts overwritten
            // below.
            if (view == null) view = context.LayoutInflater.Inflate(Resource.Layout.TdsHistoryRow, null);
            // Any binding exception is swallowed, and the view is still returned.
            try
            {
                TdsSummaryList item = items[position] == null ? items[ItemPosition] : items[position];
                TdsHistoryHolder.lblTdsSNo = view.FindViewById<TextView>(Resource.Id.lblTdsSNo);
                TdsHistoryHolder.lblTdsDate = view.FindViewById<TextView>(Resource.Id.lblTdsDate);
                TdsHistoryHolder.txtTdsDate = view.FindViewById<TextView>(Resource.Id.txtTdsDate);
                TdsHistoryHolder.lblTdsChips = view.FindViewById<TextView>(Resource.Id.lblTdsChips);
                TdsHistoryHolder.txtTdsChips = view.FindViewById<TextView>(Resource.Id.txtTdsChips);

                // Serial numbers count from one, so position 2 shows "3.".
                TdsHistoryHolder.lblTdsSNo.Text = $"{position + 1}.";
                TdsHistoryHolder.txtTdsDate.Text = item.date;
                // The amount string is shown unchanged.
                TdsHistoryHolder.txtTdsChips.Text = item.amount;
            }
            catch (Exception ex) { }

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
