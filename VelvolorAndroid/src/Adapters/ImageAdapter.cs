/*
 * Five adapters that turn in-memory lists into Android list or spinner rows. ImageAdapter and
 * WalletImageAdapter show each string as an image in the payment_bank_item layout, using the app's
 * shared Picasso instance, and can highlight row 0. OtherButtonListAdapter binds ImagesList items
 * to an icon and a name, and passes each tap to a payment-methods fragment according to its mode.
 * WinnerListAdapter formats ranks with ordinal suffixes and stripes its rows, and
 * CustomSpinnerAdapter applies one typeface to ArrayAdapter views. The BaseAdapter subclasses keep
 * a reference to the caller's list, return the position as the item ID, and reuse convertView when
 * the list supplies one.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Velvolor.Android.Utility;
using Android.Graphics;

namespace Velvolor.Android.Adapters
{
    /// <summary>
    /// Each string item goes straight to Picasso's Load as the image source, and the item's
    /// position is its only identity.
    /// </summary>
    public class ImageAdapter : BaseAdapter<String>
    {
        private List<String> _bankList;
        private Activity _activity;
        /// <summary>
        /// Stays false with the two-argument constructor, so no row gets the indicator background
        /// unless the caller passes true.
        /// </summary>
        private bool _fromList = false;

        public ImageAdapter(Activity activity, List<String> bankList)
        {
            _activity = activity;
            this._bankList = bankList;
        }

        public ImageAdapter(Activity activity, List<String> bankList, bool fromList)
        {
            _activity = activity;
            this._bankList = bankList;
            _fromList = fromList;
        }

        public override String this[int position]
        {
            get { return _bankList[position]; }
        }

        public override int Count
        {
            get { return _bankList.Count; }
        }

        /// <summary>
        /// The ID is the slot number, not a property of the item, so it follows position rather
        /// than content.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _bankList[position];
            // A recycled row is reused as it is. A new one is inflated with the parent so the
            // parent's layout params apply, and with attachToRoot false because the list view adds
            // the row itself.
            View row = convertView ?? this._activity.LayoutInflater.Inflate(Resource.Layout.payment_bank_item, parent, false);

            ImageView imgBank = row.FindViewById<ImageView>(Resource.Id.imgBank);
            // A fresh callback wraps this row's ImageView on every bind, and its OnSuccess and
            // OnError methods are handed to Into as delegates.
            ImageLoadedCallback imgBankIconCallback = new ImageLoadedCallback(imgBank);

            // Loading is asynchronous, so the image may appear after GetView has already returned
            // the row.
            GameApplication.Current.picasso.Load(item).Into(imgBank, imgBankIconCallback.OnSuccess, imgBankIconCallback.OnError);

            // The indicator is applied only when the adapter was built with fromList true, and
            // only to the first row.
            if (_fromList && position == 0)
                row.FindViewById<RelativeLayout>(Resource.Id.rlSelectBank).SetBackgroundResource(Resource.Drawable.roundrectrangle_indicator);

            return row;
        }
    }

    /// <summary>
    /// Binds the same way as ImageAdapter, reusing payment_bank_item and its imgBank and
    /// rlSelectBank IDs. The only difference is that the row-0 highlight is applied before the
    /// image load starts.
    /// </summary>
    public class WalletImageAdapter : BaseAdapter<String>
    {
        private List<String> _walletList;
        private Activity _activity;
        private bool _fromList = false;
        public WalletImageAdapter(Activity activity, List<String> walletList)
        {
            _activity = activity;

            this._walletList = walletList;
        }
        public WalletImageAdapter(Activity activity, List<String> walletList, bool fromList)
        {
            _activity = activity;
            this._walletList = walletList;
            _fromList = fromList;
        }

        public override String this[int position]
        {
            get
            {
                return _walletList[position];
            }
        }

        public override int Count
        {
            get { return _walletList.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _walletList[position];
            View row = convertView ?? this._activity.LayoutInflater.Inflate(Resource.Layout.payment_bank_item, parent, false);
            ImageView imgWallet = row.FindViewById<ImageView>(Resource.Id.imgBank);

            if (_fromList && position == 0)
                row.FindViewById<RelativeLayout>(Resource.Id.rlSelectBank).SetBackgroundResource(Resource.Drawable.roundrectrangle_indicator);

            ImageLoadedCallback imgWalletIconCallback = new ImageLoadedCallback(imgWallet);
            GameApplication.Current.picasso.Load(item).Into(imgWallet, imgWalletIconCallback.OnSuccess, imgWalletIconCallback.OnError);

            return row;
        }
    }

    /// <summary>
    /// Binds ImagesList items to a checkbox, an icon and a name, and routes each tap to one of two
    /// handlers on the fragment passed in.
    /// </summary>
    public class OtherButtonListAdapter : BaseAdapter<MonoRummy.Model.Cashier.ImagesList>
    {
        private List<MonoRummy.Model.Cashier.ImagesList> _otherBankList;
        private Activity _activity;
        private string _mode;
        private Views.Fragments.LobbyFragments.Cashier.PaymentMethodsFragmentViewNew _paymentMethod;
        private Typeface typefaceRobotoM;
        public OtherButtonListAdapter(Activity activity, List<MonoRummy.Model.Cashier.ImagesList> otherBankList, string mode, Views.Fragments.LobbyFragments.Cashier.PaymentMethodsFragmentViewNew paymentMethod, Typeface typefaceRobotoM)
        {
            this._otherBankList = otherBankList;
            _activity = activity;
            // Lower-casing once here makes the later comparison with "wallet" case-insensitive, so
            // "Wallet" and "WALLET" both go to the wallet handler. The mode must not be null.
            _mode = mode.ToLower();
            _paymentMethod = paymentMethod;
            this.typefaceRobotoM = typefaceRobotoM;
        }

        public override MonoRummy.Model.Cashier.ImagesList this[int position]
        {
            get { return _otherBankList[position]; }
        }
        public override int Count
        {
            get { return _otherBankList.Count; }
        }
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _otherBankList[position];
            // Captured before convertView is replaced. Recycled rows already carry a handler, and
            // adding another on each rebind would make one tap call the fragment several times.
            bool isNewRow = convertView == null;
            View row = convertView ?? this._activity.LayoutInflater.Inflate(Resource.Layout.other_payment_item, parent, false);
            CheckBox chkBank = row.FindViewById<CheckBox>(Resource.Id.cbOtherPayment);
            ImageView imgBank = row.FindViewById<ImageView>(Resource.Id.imgOtherPaymentIcon);
            TextView txtItemname = row.FindViewById<TextView>(Resource.Id.txtOtherPaymentName);
            var rl_other_payment_item = row.FindViewById<RelativeLayout>(Resource.Id.rl_other_payment_item);
            txtItemname.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            // Refreshed on every bind, so a row inflated for position 0 and later rebound for
            // position 7 reports 7 when tapped.
            rl_other_payment_item.Tag = position;
            // The handler is attached once per row and reads the current position from the tag.
            // Any mode other than "wallet" goes to the bank handler.
            if (isNewRow)
                rl_other_payment_item.Click += (sender, e) =>
                {
                    // The lambda closes over the views found when the row was first inflated. On
                    // reuse those are the same view objects, so chkBank and the tag still belong
                    // to the row that was tapped.
                    int tappedPosition = (int)rl_other_payment_item.Tag;
                    // Only the tapped row's checkbox drawable changes here; the checkboxes of
                    // other rows are left as they are.
                    chkBank.SetButtonDrawable(Resource.Drawable.round_blue);

                    if (_mode == "wallet")
                        _paymentMethod.OtherWalletBtnList_ItemClick(tappedPosition);
                    else
                        _paymentMethod.OtherBankBtnList_ItemClick(tappedPosition);
                };
            // Loaded without success or error callbacks, unlike the two image adapters above.
            GameApplication.Current.picasso.Load(item.image).Into(imgBank);

            txtItemname.Text = item.name;

            return row;
        }
    }


    /// <summary>
    /// The status string passed in decides, for every row at once, whether player names are shown.
    /// </summary>
    public class WinnerListAdapter : BaseAdapter<MonoRummy.WinnerList>
    {
        Activity activity;
        List<MonoRummy.WinnerList> winnerList;
        string status;
        Typeface calibariRegular, calibariBold;
        public WinnerListAdapter(Activity activity, List<MonoRummy.WinnerList> winnerList, string _status)
        {
            this.activity = activity;
            this.winnerList = winnerList;
            status = _status;
            // The typefaces are created once per adapter, so GetView does not read the font asset
            // for each row.
            calibariRegular = Typeface.CreateFromAsset(activity.Assets, "fonts/Ubuntu-Regular.ttf");
            calibariBold = Typeface.CreateFromAsset(activity.Assets, "fonts/Ubuntu-Regular.ttf");
        }

        public override MonoRummy.WinnerList this[int position]
        {
            get { return winnerList[position]; }
        }

        public override int Count
        {
            get { return winnerList.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = winnerList[position];
            View row = convertView ?? this.activity.LayoutInflater.Inflate(Resource.Layout.winneritemlayout, parent, false);
            LinearLayout llWinner = row.FindViewById<LinearLayout>(Resource.Id.llWinners);

            TextView txtRank = row.FindViewById<TextView>(Resource.Id.txtRank);
            TextView txtName = row.FindViewById<TextView>(Resource.Id.txtName);
            TextView txtPrize = row.FindViewById<TextView>(Resource.Id.txtPrize);

            // Only exact string matches get special suffixes. "1" becomes "1st", "3" becomes
            // "3rd", and "4" or "11" get "th". A null or empty rank gets no suffix, and a value
            // with spaces such as " 1" gets "th".
            var suffix = string.Empty;
            if (item.Rank == "1")
                suffix = "st";
            else if (item.Rank == "2")
                suffix = "nd";
            else if (item.Rank == "3")
                suffix = "rd";
            else if(!string.IsNullOrEmpty(item.Rank))
                suffix = "th";
            
            txtRank.Text = item.Rank + suffix;
            txtName.Text = item.Player;
            txtPrize.Text = item.Prize;
            // The status is trimmed and upper-cased before the comparison, so " ended " counts as
            // ENDED. The status must be non-null.
            if (status.Trim().ToUpper() == "ENDED")
                txtName.Visibility = ViewStates.Visible;
            else
                txtName.Visibility = ViewStates.Gone;

            // Set on every bind, so a recycled row always gets the stripe for its new position: 0,
            // 2 and 4 use #E7E8E9, and 1, 3 and 5 use #CECFD0.
            if (position % 2 == 0)
                llWinner.SetBackgroundColor(Color.ParseColor("#E7E8E9"));
            else
                llWinner.SetBackgroundColor(Color.ParseColor("#CECFD0"));

            txtRank.SetTypeface(calibariRegular, TypefaceStyle.Normal);
            txtName.SetTypeface(calibariRegular, TypefaceStyle.Normal);
            txtPrize.SetTypeface(calibariRegular, TypefaceStyle.Normal);

            return row;
        }
    }

    /// <summary>
    /// The casts in both overrides need the layout passed as textViewResourceId to inflate to a
    /// TextView.
    /// </summary>
    public class CustomSpinnerAdapter : ArrayAdapter<string>
    {
        private Typeface typefaceAvanti;
        public CustomSpinnerAdapter(Context context, int textViewResourceId, List<string> amountList, Typeface typefaceAvanti) : base(context, textViewResourceId, amountList)
        {
            this.typefaceAvanti = typefaceAvanti;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            TextView v = (TextView)base.GetView(position, convertView, parent);
            v.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            return v;

        }
        /// <summary>
        /// Applying the same typeface here makes the open drop-down list match the closed spinner.
        /// </summary>
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            TextView v = (TextView)base.GetDropDownView(position, convertView, parent);
            v.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
            return v;
        }
    }
}
