using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.Cashier
{
    /// <summary>
    /// A promo code offered in the buy chips list: its label, what it gives and until when.
    /// </summary>
    public class PromoCode
    {
        public PromoCode(string promoCodeLabel, string promoCodeInfo, string promoCodeExpiry)
        {
            PromoCodeLabel = promoCodeLabel;
            PromoCodeInfo = promoCodeInfo;
            PromoCodeExpiry = promoCodeExpiry;
        }

        public string PromoCodeLabel { get; private set; }

        public string PromoCodeInfo { get; private set; }

        public string PromoCodeExpiry { get; private set; }
    }

    /// <summary>
    /// The rows of the promo code popup: the code, its description and its expiry, one under the
    /// other.
    /// </summary>
    public class PromoCodeListAdapter : BaseAdapter<PromoCode>
    {
        private readonly Activity _activity;
        private readonly List<PromoCode> _promoCodes;

        public PromoCodeListAdapter(Activity activity, List<PromoCode> promoCodes)
        {
            _activity = activity;
            _promoCodes = promoCodes;
        }

        public override PromoCode this[int position]
        {
            get { return _promoCodes[position]; }
        }

        public override int Count
        {
            get { return _promoCodes.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var row = convertView as LinearLayout;
            if (row == null)
            {
                row = new LinearLayout(_activity);
                row.Orientation = global::Android.Widget.Orientation.Vertical;
                for (int i = 0; i < 3; i++)
                {
                    row.AddView(new TextView(_activity));
                }
            }
            var label = (TextView)row.GetChildAt(0);
            label.Text = _promoCodes[position].PromoCodeLabel;
            label.SetTypeface(label.Typeface, TypefaceStyle.Bold);
            ((TextView)row.GetChildAt(1)).Text = _promoCodes[position].PromoCodeInfo;
            ((TextView)row.GetChildAt(2)).Text = _promoCodes[position].PromoCodeExpiry;
            return row;
        }
    }
}
