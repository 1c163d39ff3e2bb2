/*
 * Turns a bonus-code record's page description into a list of rows, one per HTML list item, each a
 * gold check icon beside the item's text. Android calls OnAttach before OnCreateView, so mActivity
 * is set when OnCreateView inflates the bound layout, loads the fonts from assets and calls
 * BindInfo. BindInfo clears the list holder and, when a description is present, splits it with
 * GetBonusCodeInfo and builds the rows with DisplayBonusCodeInfo.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platform;
using MonoRummy.ViewModels.Cashier;
using MonoRummy.Model.Cashier;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.Cashier
{
	/// <summary>
	/// Lists the bonus-code offers from an HTML list, the page description of the BonusCodeInfo it
	/// is made with. Made without one, BindInfo leaves the list empty.
	/// </summary>
	public class BonusCodeFragmentView : MvxFragment<BonusCodeViewModel>
	{
		View vw;
		private Activity mActivity;
		Typeface typefaceAvanti;
		Typeface typefacePaddington;
		Typeface typefacePaddingtonBold;

		View vwBonusCodes;
		TextView txtBonusCodeHeader;

		ImageView imgBonusCodeBack, imgBonusCodeLobby;

		LinearLayout llSubPopUpHolder;
		LinearLayout llBonusCodes;
		BonusCodeInfo currentBonusCodeInfo;

		public BonusCodeFragmentView()
		{
		}

		public BonusCodeFragmentView(BonusCodeInfo bonusCodeInfo)
		{
			currentBonusCodeInfo = bonusCodeInfo;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			// The layout is inflated with no parent, so container is never used; the font loading
			// below dereferences mActivity, which OnAttach has already set.
			vw = this.BindingInflate(Resource.Layout.fragment_lobby_bonuscode, null);
            if (vw != null)
            {
				typefaceAvanti = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
				typefacePaddington = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");
				BindInfo();
            }
            return vw;
		}

		public override void OnResume()
		{
			base.OnResume();
			// Re-reads the host so later calls use the activity the fragment is resumed under.
			this.mActivity = this.Activity;
		}

		public override void OnAttach(Activity activity)
		{
			base.OnAttach(activity);
			this.mActivity = activity;
		}

		public override void OnStart()
		{
			base.OnStart();
			((LobbyView)Activity).UpdateNavigationHeader("Bonus Codes Info", "", "");
		}

		public void BindInfo()
		{
			llBonusCodes = vw.FindViewById<LinearLayout>(Resource.Id.llBankingServices);
			llSubPopUpHolder = vw.FindViewById<LinearLayout>(Resource.Id.llSubPopUpHolder);

			// Clearing first means a repeated BindInfo replaces the rows instead of adding a
			// second copy of them.
			llBonusCodes.RemoveAllViews();
			if (currentBonusCodeInfo != null && !String.IsNullOrEmpty(currentBonusCodeInfo.page_description))
			{
				DisplayBonusCodeInfo(GetBonusCodeInfo(currentBonusCodeInfo.page_description));
			}
		}

		public string[] GetBonusCodeInfo(string info)
		{
			// Strips list tags and newlines, then splits on closing item tags:
			// "<ul><li>A</li>\n<li>B</li></ul>" becomes "A</li>B</li>", which splits into "A", "B"
			// and a trailing empty entry that DisplayBonusCodeInfo skips. Other markup inside an
			// item is kept for Html.FromHtml.
			info = info.Replace("<ul>", "").Replace("</ul>", "").Replace("<li>", "").Replace("\n", "").Trim();
			string[] splitParam = { @"</li>" };
			return info.Split(splitParam, System.StringSplitOptions.None);
		}

		public void DisplayBonusCodeInfo(string[] infos)
		{
			int _marginTop = mActivity.Resources.GetDimensionPixelSize(Resource.Dimension.popup_margin_btm);

			int _fontSize = Convert.ToInt32(Activity.Resources.GetDimensionPixelSize(Resource.Dimension.popup_font_size));

			float scale = Activity.Resources.DisplayMetrics.Density;
			// The padding dimension is scaled by density and rounded: 10 px at density 2.0 gives
			// 10 * 2.0 + 0.5 = 20.5, truncated to 20.
			int pixels = (int)(Activity.Resources.GetDimensionPixelSize(Resource.Dimension.popup_padding) * scale + 0.5f);


			// These three parameter objects are shared by every row built below, so changing one
			// changes all rows.
			LinearLayout.LayoutParams llLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			llLayoutParams.LeftMargin = 0;
			llLayoutParams.BottomMargin = _marginTop;
			llLayoutParams.TopMargin = 0;

			LinearLayout.LayoutParams llImageParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
			llImageParams.Gravity = GravityFlags.Top | GravityFlags.Center;

			LinearLayout.LayoutParams llTextParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
			llTextParams.Gravity = GravityFlags.Left | GravityFlags.Center;
			llTextParams.LeftMargin = pixels;

			foreach (string strInfo in infos)
			{
				// Skips empty pieces, such as the one after the final closing tag.
				if (!String.IsNullOrEmpty(strInfo))
				{
					LinearLayout llRow = new LinearLayout(mActivity);
					llRow.LayoutParameters = llLayoutParams;

					ImageView imgIcon = new ImageView(mActivity);
					imgIcon.SetImageResource(Resource.Drawable.gold_check);
					imgIcon.LayoutParameters = llImageParams;

					TextView txtDis = new TextView(mActivity);
					txtDis.LayoutParameters = llTextParams;
					txtDis.SetTextSize(ComplexUnitType.Px, _fontSize);
					txtDis.SetTextColor(Color.White);
					// A Spannable buffer keeps the styling Html.FromHtml produces for markup left
					// inside the item.
					txtDis.SetText(Html.FromHtml(strInfo), TextView.BufferType.Spannable);
					txtDis.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

					llRow.AddView(imgIcon);
					llRow.AddView(txtDis);           
					llBonusCodes.AddView(llRow);
				}
			}
		}
	}
}
