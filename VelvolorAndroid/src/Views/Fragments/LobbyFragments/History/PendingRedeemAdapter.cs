/*
 * Binds a list of pending redeem requests to rows of the PendingRedeemRow layout for an Android
 * list view. SetValues swaps in the list and redraws, Count and the indexer read from it, and
 * GetView fills each row with a serial number, the date, the chip amount and a fixed "Pending"
 * status, plus hidden copies of those values for the edit panel. SetCancelable decides whether
 * rows show their edit and cancel icons, which carry the request id in their tags. SetCancelable
 * does not redraw by itself, so the flag only affects rows bound after it is set.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using MonoRummy.Model.Cashier;
using MonoRummy.ViewModels.Cashier;
using MonoRummy.Messenger;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.History
{
    public class PendingRedeemAdapter : BaseAdapter<PendingRedeemsList>
    {
        /// <summary>
        /// Holds the caller's list by reference; it stays null until SetValues runs.
        /// </summary>
        List<PendingRedeemsList> items;
        Activity context;
        Typeface typefaceAvanti;
        Typeface typefaceAvantiBold;
        /// <summary>
        /// Read for each row in GetView; false hides the edit and cancel panel.
        /// </summary>
        bool isCancelable = false;

        /// <summary>
        /// Index read instead of the requested position when that entry is null; it starts at -1.
        /// </summary>
        int ItemPosition = -1;

        public PendingRedeemAdapter(Activity context, Typeface anvanti, Typeface avantiBold)
        {
            this.context = context;
            this.typefaceAvanti = anvanti;
            this.typefaceAvantiBold = avantiBold;
        }

        public List<PendingRedeemsList> GetPendingRedeemList()
        {
            return this.items;
        }

        public void SetCancelable(bool isCancel)
        {
            this.isCancelable = isCancel;
        }

        /// <summary>
        /// Replaces the list reference and asks the attached list view to redraw; passing null
        /// makes Count report zero rows.
        /// </summary>
        public void SetValues(List<PendingRedeemsList> EntityList)
        {
            this.items = EntityList;
            this.NotifyDataSetChanged();
        }

        /// <summary>
        /// Returns the entry at position, or the entry at ItemPosition when that entry is null;
        /// unlike Count, it does not check for a null list.
        /// </summary>
        public override PendingRedeemsList this[int position]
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
                // A null list, before SetValues or after SetValues(null), reads as zero rows, so
                // the list view draws nothing.
                if (this.items != null) return this.items.Count;
                else return 0;
            }
        }

        /// <summary>
        /// The row id is the position itself, so an id names a slot rather than a particular
        /// request.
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
            // A recycled convertView is reused as is and only a null one is inflated, so every
            // value set below overwrites whatever the previous request left in the row.
            if (view == null) view = context.LayoutInflater.Inflate(Resource.Layout.PendingRedeemRow, null);
            // Any exception while binding is swallowed, and the view is still returned, possibly
            // only partly filled.
            try
            {
                PendingRedeemsList Item = items[position] == null ? items[ItemPosition] : items[position];
                // The holder fields are reassigned on every call, so they point at the views of
                // whichever row was bound last.
                PendingRedeemHolder.lblSNo = view.FindViewById<TextView>(Resource.Id.lblRedeemHistorySNo);
                PendingRedeemHolder.lblHistoryDate = view.FindViewById<TextView>(Resource.Id.lblRedeemHistoryDate);
                PendingRedeemHolder.txtHistoryDate = view.FindViewById<TextView>(Resource.Id.txtRedeemHistoryDate);
                PendingRedeemHolder.lblHistoryChips = view.FindViewById<TextView>(Resource.Id.lblRedeemHistoryChips);
                PendingRedeemHolder.txtHistoryChips = view.FindViewById<TextView>(Resource.Id.txtRedeemHistoryChips);
                PendingRedeemHolder.lblHistoryStatus = view.FindViewById<TextView>(Resource.Id.lblRedeemHistoryStatus);
                PendingRedeemHolder.txtHistoryStatus = view.FindViewById<TextView>(Resource.Id.txtRedeemHistoryStatus);
                PendingRedeemHolder.rlRedeemCancelPanel = view.FindViewById<RelativeLayout>(Resource.Id.rlRedeemCancelPanel);
                PendingRedeemHolder.imgRedeemEdit = view.FindViewById<ImageView>(Resource.Id.imgRedeemEdit);
                PendingRedeemHolder.imgRedeemCancel = view.FindViewById<ImageView>(Resource.Id.imgRedeemCancel);


                // Position 0 shows as "1." and position 4 as "5.".
                PendingRedeemHolder.lblSNo.Text = $"{position + 1}.";
                PendingRedeemHolder.txtHistoryDate.Text = Item.date;
                PendingRedeemHolder.txtHistoryChips.Text = Item.chips;
                // The status is fixed text, not a field of the item, since every row in this list
                // is pending.
                PendingRedeemHolder.txtHistoryStatus.Text = "Pending";
                // The edit panel copies the request from these fields of the row.
                view.FindViewById<TextView>(Resource.Id.txtPendingRedeemDate1).Text = Item.date;
                view.FindViewById<TextView>(Resource.Id.txtPendingRedeemType1).Text = Item.redeem_mode;
                view.FindViewById<TextView>(Resource.Id.txtPendingRedeemAmount1).Text = Item.chips;
                view.FindViewById<TextView>(Resource.Id.txtPendingRedeemStatus1).Text = PendingRedeemHolder.txtHistoryStatus.Text;
                // When rows are not cancelable the panel is hidden, and any tags left on a
                // recycled row are not cleared.
                if (!isCancelable)
                    PendingRedeemHolder.rlRedeemCancelPanel.Visibility = ViewStates.Gone;
                else
                {
                    PendingRedeemHolder.rlRedeemCancelPanel.Visibility = ViewStates.Visible;

                    // View.Tag holds a Java object, so the id string is wrapped in a
                    // Java.Lang.String; both icons carry the same id.
                    PendingRedeemHolder.imgRedeemEdit.Tag = new Java.Lang.String(Item.redeem_id);
                    PendingRedeemHolder.imgRedeemCancel.Tag = new Java.Lang.String(Item.redeem_id);
                }

                // Labels get the bold face and values get the regular one.
                PendingRedeemHolder.lblSNo.SetTypeface(this.typefaceAvantiBold, TypefaceStyle.Bold);

                PendingRedeemHolder.lblHistoryDate.SetTypeface(this.typefaceAvantiBold, TypefaceStyle.Bold);
                PendingRedeemHolder.txtHistoryDate.SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);

                PendingRedeemHolder.lblHistoryChips.SetTypeface(this.typefaceAvantiBold, TypefaceStyle.Bold);
                PendingRedeemHolder.txtHistoryChips.SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);

                PendingRedeemHolder.lblHistoryStatus.SetTypeface(this.typefaceAvantiBold, TypefaceStyle.Bold);
                PendingRedeemHolder.txtHistoryStatus.SetTypeface(this.typefaceAvanti, TypefaceStyle.Normal);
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
