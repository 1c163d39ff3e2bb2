/*
 * Supplies a spinner with string items, inflating one layout resource per row and applying the
 * stored text and typeface, with identical rendering for the closed spinner and its open dropdown
 * list.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.Cashier
{
	// This adapter is needed for styling a spinner(dropdown list)
	public class BankingSpinnerAdapter : BaseAdapter<string>
	{
		List<string> _listitems;
		Typeface _font;
		global::Android.App.Activity _context;
		int _resource;

		public BankingSpinnerAdapter(global::Android.App.Activity context, int resource, List<string> items, Typeface font)
		{
			_listitems = items;
			_font = font;
			_context = context;
			_resource = resource;
		}

		public override long GetItemId(int position)
		{
			// The id is the position itself, so ids follow positions rather than items when the
			// list changes.
			return position;
		}

		public override string this[int position]
		{
			get { return _listitems[position]; }
		}

		public override int Count
		{
			get { return _listitems.Count; }
		}

		public override View GetView(int position, View convertView, global::Android.Views.ViewGroup parent)
		{
			string name = _listitems[position];
			View view = convertView;
			// A recycled convertView is reused; only when none is passed is the layout inflated,
			// without a parent.
			if (view == null) view = _context.LayoutInflater.Inflate(_resource, null);
			// The layout must contain a TextView with id txtitem, or setting its text fails.
			TextView textView = (TextView)view.FindViewById(Resource.Id.txtitem);

			textView.Text = name;
			textView.SetTypeface(_font, TypefaceStyle.Normal);

			return view;
		}
		public override View GetDropDownView(int position, View convertView, ViewGroup parent)
		{
			string name = _listitems[position];
			View view = convertView;
			// Same steps as GetView, so dropdown rows match the selected item.
			if (view == null) view = _context.LayoutInflater.Inflate(_resource, null);
			TextView textView = (TextView)view.FindViewById(Resource.Id.txtitem);

			textView.Text = name;
			textView.SetTypeface(_font, TypefaceStyle.Normal);

			return view;
		}
	}
}
