using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Graphics;

namespace Velvolor.Android
{
    /// <summary>
    /// Adapter over a caller-owned list of e-mail strings; the list is kept by reference, so
    /// changes to it show on the next GetView.
    /// </summary>
    public class EmailListAdapter : BaseAdapter<string>
    {
        List<string> _emails;
        Context _context;
        int position;
        Typeface calibariRegular;
        Typeface calibariBold;

        public EmailListAdapter(Context context, List<string> emails)
        {
            _context = context;
            _emails = emails;
            // Both typefaces load the same asset file; only calibariRegular is applied, with a
            // Bold style on top.
            calibariRegular = Typeface.CreateFromAsset(_context.Assets, "fonts/Ubuntu-Regular.ttf");
            calibariBold = Typeface.CreateFromAsset(_context.Assets, "fonts/Ubuntu-Regular.ttf");
        }

        public override int Count
        {
            get { return _emails.Count(); }
        }

        public override string this[int position]
        {
            get { return _emails[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            if (view == null)
            {
                // Inflated only when no recycled row is given, so a reused row keeps its earlier
                // text until it is overwritten below.
                view = LayoutInflater.From(_context).Inflate(Resource.Layout.NumberRowLayout, null);
            }
            // The text view is kept in a static field shared by every row, so it always refers to
            // the row bound last.
            EmailListViewHolder.txtemail = view.FindViewById<TextView>(Resource.Id.textViewEmail);
            var email = _emails.ElementAt(position);
            // Null or empty entries leave the row's previous text in place rather than clearing
            // it.
            if (!string.IsNullOrEmpty(email))
            {
                EmailListViewHolder.txtemail.SetTypeface(calibariRegular, TypefaceStyle.Bold);
                EmailListViewHolder.txtemail.Text = (email);
            }
            return view;
        }
        public override long GetItemId(int position)
        {
            // Ids are list positions, so they change when items are inserted or removed.
            return position;
        }
    }
}
