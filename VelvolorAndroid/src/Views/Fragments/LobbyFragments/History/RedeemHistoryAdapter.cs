/*
 * Binds a list of past redeem summaries to rows of the RedeemHistoryRow layout. SetValues stores
 * the list and redraws, Count and the indexer read it, and GetView fills each row's date, chip
 * text, redeem mode and status and sets the label and value fonts. When a requested amount is
 * present, the chip text shows the requested amount and any deducted amount. Otherwise it shows
 * the plain chips field.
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
    public class RedeemHistoryAdapter : BaseAdapter<RedeemSummaryList>
    {
        /// <summary>
        /// Holds the caller's list by reference; it stays null until SetValues runs.
        /// </summary>
        List<RedeemSummaryList> items;
        Activity context;
        Typeface typefaceAvanti;
        Typeface typefaceAvantiBold;
        /// <summary>
        /// Index read instead of the requested position when that entry is null; it starts at -1.
        /// </summary>
        int ItemPosition = -1;

        public RedeemHistoryAdapter(Activity context, Typeface avanti, Typeface avantiBold)
        {
            this.context = context;
            this.typefaceAvanti = avanti;
            this.typefaceAvantiBold = avantiBold;
        }

        public List<RedeemSummaryList> GetRedeemHistoryList()
        {
            return items;
        }

        /// <summary>
        /// Replaces the list and asks the attached list view to redraw; a null list shows as zero
        /// rows.
        /// </summary>
        public void SetValues(List<RedeemSummaryList> EntityList)
        {
            items = EntityList;
            this.NotifyDataSetChanged();
        }

        /// <summary>
        /// Returns the entry at position, or the entry at ItemPosition when that entry is null; it
        /// does not check for a null list.
        /// </summary>
        public override RedeemSummaryList this[int position]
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
            // Only a null convertView is inflated, so every text below must be set on each call to
            // overwrite a recycled row.
            if (view == null) view = context.LayoutInflater.Inflate(Resource.Layout.RedeemHistoryRow, null);
            // Exceptions while binding are swallowed and the view is returned as far as it was
            // filled.
            try
            {
                // The holder fields are static-style assignments, refreshed on each call to point
                // at the current row's views.
                RedeemSummaryList item = items[position] == null ? items[ItemPosition] : items[position];
                RedeemHistoryHolder.lblRedeemHistoryDate = view.FindViewById<TextView>(Resource.Id.lblRedeemHistoryDate);
                RedeemHistoryHolder.txtRedeemHistoryDate = view.FindViewById<TextView>(Resource.Id.txtRedeemHistoryDate);
                RedeemHistoryHolder.lblRedeemHistoryChips = view.FindViewById<TextView>(Resource.Id.lblRedeemHistoryChips);
                RedeemHistoryHolder.txtRedeemHistoryChips = view.FindViewById<TextView>(Resource.Id.txtRedeemHistoryChips);
                RedeemHistoryHolder.lblRedeemHistoryMode = view.FindViewById<TextView>(Resource.Id.lblRedeemHistoryMode);
                RedeemHistoryHolder.txtRedeemHistoryMode = view.FindViewById<TextView>(Resource.Id.txtRedeemHistoryMode);
                RedeemHistoryHolder.lblRedeemHistoryStatus = view.FindViewById<TextView>(Resource.Id.lblRedeemHistoryStatus);
                RedeemHistoryHolder.txtRedeemHistoryStatus = view.FindViewById<TextView>(Resource.Id.txtRedeemHistoryStatus);

                RedeemHistoryHolder.txtRedeemHistoryDate.Text = item.date;
                // A non-empty requested value switches to the labelled form: requested "500" with
                // deducted "450" gives "Requested: 500\nDeducted: 450", and an empty deducted
                // gives just "Requested: 500".
                if(!(string.IsNullOrEmpty(item.requested)))
                {
                    string requestChipsStr = string.Empty;

                    if (!string.IsNullOrEmpty(item.deducted))
                    {
                        requestChipsStr = $"Requested: {item.requested}\nDeducted: {item.deducted}";
                    }
                    else
                    {
                        requestChipsStr = $"Requested: {item.requested}";
                    }

                    RedeemHistoryHolder.txtRedeemHistoryChips.Text = requestChipsStr;
                }
                else
                {
                    // Without a requested amount, the chips field is shown unchanged.
                    RedeemHistoryHolder.txtRedeemHistoryChips.Text = item.chips;
                }
                RedeemHistoryHolder.txtRedeemHistoryMode.Text = item.redeem_mode;
                // Unlike pending rows, the status text comes from the item.
                RedeemHistoryHolder.txtRedeemHistoryStatus.Text = item.status;

                // Labels use the bold face with bold style and values use the regular face.
                RedeemHistoryHolder.lblRedeemHistoryDate.SetTypeface(this.typefaceAvantiBold, TypefaceStyle.Bold);
                RedeemHistoryHolder.txtRedeemHistoryDate.SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);

                RedeemHistoryHolder.lblRedeemHistoryChips.SetTypeface(this.typefaceAvantiBold, TypefaceStyle.Bold);
                RedeemHistoryHolder.txtRedeemHistoryChips.SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);

                RedeemHistoryHolder.lblRedeemHistoryMode.SetTypeface(this.typefaceAvantiBold, TypefaceStyle.Bold);
                RedeemHistoryHolder.txtRedeemHistoryMode.SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);

                RedeemHistoryHolder.lblRedeemHistoryStatus.SetTypeface(this.typefaceAvantiBold, TypefaceStyle.Bold);
                RedeemHistoryHolder.txtRedeemHistoryStatus.SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);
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
