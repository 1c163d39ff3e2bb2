/*
 * Drives a chip-purchase screen: an amount picker with fixed values and a free-entry option, a
 * promo code field, a terms checkbox and a list of bonus-code offers. OnAttach stores the host
 * activity, which OnCreateView uses to load fonts. BindInfo then looks up the controls, wires
 * their handlers, fills the spinner and starts the bonus-code fetch without awaiting it, and
 * GlobalApp's payment mode is cleared afterwards. The add-cash control validates the inputs in
 * order, shows the lobby loader and passes the amount and promo code to the view model's
 * ChipDetails command. The terms link opens a full-size popup on the LobbyView host and loads the
 * terms text through the view model.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Timers;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;

using Velvolor.Android.Adapters;
using MonoRummy;
using MonoRummy.Messenger;
using MonoRummy.Global;
using MonoRummy.Model.Cashier;
using MonoRummy.ViewModels.Cashier;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.Cashier
{
	public class BuyChipsFragmentView : MvxFragment
	{
		View vw;
		Typeface typefaceAvanti;
		Typeface typefacePaddington;
		Typeface typefacePaddingtonBold;

		TextView txtBuyChipBankingHeader;
		TextView lblPromoCode, btnAddCash, txtBuyChipTermConditions, txtError, lblBuyChipsMinAgeMsg,
		txtTerms;

		EditText txtChooseAnotherAmount, txtPromoCode;

		ImageView imgBuyChipBankingBack, imgBuyChipBankingLobby;
		CheckBox chbBuyChipTermConditions;
		ProgressBar pcTerms;

		Spinner spExistingAmount;
		List<string> amountList;

		Activity mActivity;
		public CancellationTokenSource tokenSource;

		LinearLayout llBonusCodes;
		ProgressBar pcBonusCodeInfo;

		/// <summary>
		/// Typed view over the untyped MvxFragment ViewModel; the cast throws if a view model of
		/// another type is bound.
		/// </summary>
		public BuyChipsViewModel _BuyChipsViewModel
		{
			get
			{
				return (BuyChipsViewModel)ViewModel;
			}
			set
			{
				ViewModel = value;
			}
		}
		public LobbyViewModel _lobbyViewModel { get; set; }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			vw = this.BindingInflate(Resource.Layout.fragment_lobby_cashier_buychips, null);
			if (vw != null)
			{
				typefaceAvanti = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
				typefacePaddington = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");
				BindInfo();
				GlobalApp.Current.PaymentMode = string.Empty;
			}
			return vw;
		}

		public override void OnResume()
		{
			base.OnResume();
			this.mActivity = this.Activity;
		}

		public override void OnAttach(Activity activity)
		{
			base.OnAttach(activity);
			this.mActivity = activity;
		}

		public override void OnStart()
		{
			// The cast below requires the hosting activity to be a LobbyView.
			base.OnStart();
			((LobbyView)Activity).UpdateNavigationHeader("CHOOSE AMOUNT", "", "");
		}

		public void BindInfo()
		{
			spExistingAmount = vw.FindViewById<Spinner>(Resource.Id.spExistingAmount);
			txtChooseAnotherAmount = vw.FindViewById<EditText>(Resource.Id.txtChooseAmount);
			txtPromoCode = vw.FindViewById<EditText>(Resource.Id.txtPromoCode);
			lblPromoCode = vw.FindViewById<TextView>(Resource.Id.lblPromoCode);
			chbBuyChipTermConditions = vw.FindViewById<CheckBox>(Resource.Id.chbBuyChipTermConditions);
			txtBuyChipTermConditions = vw.FindViewById<TextView>(Resource.Id.txtBuyChipTermConditions);
			txtError = vw.FindViewById<TextView>(Resource.Id.txtError);
			lblBuyChipsMinAgeMsg = vw.FindViewById<TextView>(Resource.Id.lblBuyChipsMinAgeMsg);
			pcBonusCodeInfo = vw.FindViewById<ProgressBar>(Resource.Id.pcBonusCodeInfo);
			llBonusCodes = vw.FindViewById<LinearLayout>(Resource.Id.llBonusCodes);
			btnAddCash = vw.FindViewById<TextView>(Resource.Id.btnAddCash);
			btnAddCash.Click += btnAddCash_Click;
			txtBuyChipTermConditions.Click += txtBuyChipTermConditions_Click;

			// Caps the free amount at eight characters, so at most 99999999 when every character
			// is a digit.
			txtChooseAnotherAmount.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(8) });
			txtChooseAnotherAmount.SetSingleLine(true);
			txtPromoCode.SetSingleLine(true);

			// Position 0 is a placeholder and the last entry opens the free-amount field; the
			// handlers test position 0 and the literal "Other Amount", so this text and order must
			// stay in step with them.
			amountList = new List<string>();
			amountList.Add("Select Amount");
			amountList.Add("50");
			amountList.Add("100");
			amountList.Add("200");
			amountList.Add("500");
			amountList.Add("1000");
			amountList.Add("Other Amount");

			CustomSpinnerAdapter adapter = new CustomSpinnerAdapter(mActivity, Resource.Layout.dropdown_row, amountList, typefaceAvanti);
			adapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown);
			spExistingAmount.Adapter = adapter;

			spExistingAmount.ItemSelected += spExistingAmount_ItemSelected;
			SetFonts();

			// Not awaited: the rest of the screen stays usable while the offers load.
			GetBonusCodesInfo();
		}

		/// <summary>
		/// Sets the text in both cases but shows it only when isvisible is true; otherwise the view
		/// is Gone and takes no space.
		/// </summary>
		public void OnError(string message, bool isvisible)
		{
			txtError.Text = message;
			if (isvisible)
			{
				txtError.Visibility = ViewStates.Visible;
			}
			else
			{
				txtError.Visibility = ViewStates.Gone;
			}
		}

		void spExistingAmount_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			string selectedAmount = amountList[e.Position];
			// Only "Other Amount" shows and enables the free-entry field; the placeholder and
			// fixed amounts hide it, though any text typed earlier stays in it.
			if (e.Position == 0)
			{
				txtChooseAnotherAmount.Visibility = ViewStates.Gone;
			}
			else
			{
				if (selectedAmount.Equals("Other Amount"))
				{
					txtChooseAnotherAmount.Enabled = true;
					txtChooseAnotherAmount.Visibility = ViewStates.Visible;
					txtChooseAnotherAmount.SetBackgroundResource(Resource.Drawable.BG_textbox_input_style);
					txtChooseAnotherAmount.SetTextColor(Color.ParseColor("#000000"));
				}
				else
				{
					txtChooseAnotherAmount.Visibility = ViewStates.Gone;
				}
			}
		}

		void btnAddCash_Click(object sender, EventArgs e)
		{
			CloseKeyboard();
			// Invisible rather than Gone keeps the error line's space reserved while the checks
			// run.
			txtError.Visibility = ViewStates.Invisible;

			// Checks run in order and stop at the first failure: placeholder selected, empty free
			// amount, unchecked terms, then a zero amount.
			if (spExistingAmount.SelectedItemPosition == 0)
			{
				txtError.Text = "Please select an amount.";
				txtError.Visibility = ViewStates.Visible;
				return;
			}
			if (amountList[spExistingAmount.SelectedItemPosition].Equals("Other Amount")
				&& String.IsNullOrEmpty(txtChooseAnotherAmount.Text.Trim()))
			{
				txtError.Text = "Please enter an amount.";
				txtError.Visibility = ViewStates.Visible;
				return;
			}
			if (!chbBuyChipTermConditions.Checked)
			{
				txtError.Text = "Please accept terms & conditions.";
				txtError.Visibility = ViewStates.Visible;
				return;
			}
			double amount;
			string promoCode = txtPromoCode.Text.Trim();
			// A fixed entry parses its own text, so position 3 gives 200; otherwise the typed text
			// is parsed. A failed TryParse leaves amount at 0, which the next check rejects, so
			// "abc" reports the same message as "0".
			if ((spExistingAmount.SelectedItemPosition > 0)
				&& (!amountList[spExistingAmount.SelectedItemPosition].Equals("Other Amount")))
			{
				double.TryParse(amountList[spExistingAmount.SelectedItemPosition], out amount);
			}
			else
			{
				double.TryParse(txtChooseAnotherAmount.Text.Trim(), out amount);
			}
			if (amount.Equals(0))
			{
				txtError.Text = "Please select or enter any valid amount.";
				txtError.Visibility = ViewStates.Visible;
				return;
			}
			((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));

			// Records the checkout start with AppsFlyer, with the amount as af_price, before the
			// purchase is handed to the view model.
			var tempAppsFlyerProperties = new System.Collections.Generic.Dictionary<string, Java.Lang.Object>();
			tempAppsFlyerProperties.Add("af_price", amount);
			Com.Appsflyer.AppsFlyerLib.Instance.TrackEvent(mActivity.ApplicationContext, "af_initiated_checkout", tempAppsFlyerProperties);

			// The command receives the amount first and the promo code second; the promo code may
			// be empty.
			List<string> chipsInfo = new List<string>();
			chipsInfo.Add(amount.ToString());
			chipsInfo.Add(promoCode);
			_BuyChipsViewModel.ChipDetails.Execute(chipsInfo);
		}

		void txtBuyChipTermConditions_Click(object sender, EventArgs e)
		{
			((LobbyView)mActivity).ClearPopup();
			CloseKeyboard();
			// The popup fills the host's FullPopUpHolder, which is then made visible over the
			// screen.
			LinearLayout.LayoutParams linearParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			View layout = mActivity.LayoutInflater.Inflate(Resource.Layout.popup_cashier_termcondition, null);
			layout.LayoutParameters = linearParams;
			((LobbyView)mActivity).FullPopUpHolder.AddView(layout);
			((LobbyView)mActivity).FullPopUpHolder.Visibility = ViewStates.Visible;

			txtTerms = layout.FindViewById<TextView>(Resource.Id.txtTerms);
			TextView txtClose = layout.FindViewById<TextView>(Resource.Id.txtClose);
			txtClose.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
			txtTerms.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
			txtClose.Click += (object ssender, EventArgs ee) =>
			{
				_BuyChipsViewModel.CancelPendingRequests();
				((LobbyView)mActivity).ClearPopup();
			};
			// GetBankingTermConditions reads txtTerms and pcTerms from these fields, so both must
			// be assigned before it is called.
			txtTerms.Text = string.Empty;
			pcTerms = layout.FindViewById<ProgressBar>(Resource.Id.pcTerms);
			GetBankingTermConditions();
		}

		public async void GetBankingTermConditions()
		{
			// Progress shows while waiting; if the returned text is null or empty, the body stays
			// blank and only the progress bar is hidden.
			pcTerms.Visibility = ViewStates.Visible;
			string strTermConditions = await _BuyChipsViewModel.GetBankingTermConditions();
			if (!String.IsNullOrEmpty(strTermConditions))
			{
				txtTerms.SetText(Html.FromHtml(strTermConditions), TextView.BufferType.Spannable);
			}
			pcTerms.Visibility = ViewStates.Gone;
		}

		protected void CloseKeyboard()
		{
			// Hides the soft keyboard only for whichever of the two fields has focus; the null
			// checks cover calls made before BindInfo has looked the fields up.
			if (txtChooseAnotherAmount != null && txtChooseAnotherAmount.IsFocused)
			{
				InputMethodManager imm = (InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
				imm.HideSoftInputFromWindow(txtChooseAnotherAmount.WindowToken, 0);
			}
			if (txtPromoCode != null && txtPromoCode.IsFocused)
			{
				InputMethodManager imm = (InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
				imm.HideSoftInputFromWindow(txtPromoCode.WindowToken, 0);
			}
		}

		private void SetFonts()
		{
			// Fonts apply only when both typefaces have loaded; otherwise every control keeps its
			// layout font.
			if (typefaceAvanti != null && typefacePaddington != null)
			{
				txtChooseAnotherAmount.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txtPromoCode.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				lblPromoCode.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				chbBuyChipTermConditions.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txtBuyChipTermConditions.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				lblBuyChipsMinAgeMsg.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txtError.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				btnAddCash.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
			}
		}

		public async void GetBonusCodesInfo()
		{
			// Shows progress, and hides and empties the list before the request, so rows from an
			// earlier call are cleared first.
			pcBonusCodeInfo.Visibility = ViewStates.Visible;
			llBonusCodes.Visibility = ViewStates.Gone;
			llBonusCodes.RemoveAllViews();
			BonusCodeInfo bonusCodeInfo = await _BuyChipsViewModel.GetBonusCodesInfo();
			try
			{
				// When res_get is set, the progress bar is hidden and the list is rebuilt from the
				// page description, and DisplayBonusCodeInfo makes the list visible again.
				// Otherwise only the progress bar is hidden and the list stays hidden.
				if (bonusCodeInfo.res_get)
				{
					pcBonusCodeInfo.Visibility = ViewStates.Gone;
					llBonusCodes.Visibility = ViewStates.Gone;
					llBonusCodes.RemoveAllViews();

					if (bonusCodeInfo != null && !String.IsNullOrEmpty(bonusCodeInfo.page_description))
					{
						DisplayBonusCodeInfo(GetBonusCodeInfo(bonusCodeInfo.page_description));
					}
				}
				else
				{
					pcBonusCodeInfo.Visibility = ViewStates.Gone;
				}
			}
			catch (Exception) { }
		}

		private void DisplayBonusCodeInfo(string[] infos)
		{
			// Each non-empty item becomes a gold check icon plus white text of popup_font_size
			// pixels; unlike the bonus-code fragment, this method sets no typeface on the text.
			int _marginTop = mActivity.Resources.GetDimensionPixelSize(Resource.Dimension.popup_margin_btm);

			int _fontSize = Convert.ToInt32(Activity.Resources.GetDimensionPixelSize(Resource.Dimension.popup_font_size));

			float scale = Activity.Resources.DisplayMetrics.Density;
			// The padding dimension is scaled by density and rounded: 8 px at density 3.0 gives 8
			// * 3.0 + 0.5 = 24.5, truncated to 24.
			int pixels = (int)(Activity.Resources.GetDimensionPixelSize(Resource.Dimension.popup_padding) * scale + 0.5f);


			// These parameter objects are shared by every row, so a change to one affects all of
			// them.
			LinearLayout.LayoutParams llLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			llLayoutParams.LeftMargin = 0;
			llLayoutParams.BottomMargin = _marginTop;
			llLayoutParams.TopMargin = 0;

			LinearLayout.LayoutParams llImageParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
			llImageParams.Gravity = GravityFlags.Top | GravityFlags.Center;

			LinearLayout.LayoutParams llTextParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
			llTextParams.Gravity = GravityFlags.Left | GravityFlags.Center;
			llTextParams.LeftMargin = pixels;

			llBonusCodes.Visibility = ViewStates.Visible;
			foreach (string strInfo in infos)
			{
				// Skips empty pieces, such as the trailing one left after the last closing item
				// tag.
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

					llRow.AddView(imgIcon);
					llRow.AddView(txtDis);
					llBonusCodes.AddView(llRow);
				}
			}
		}

		public string[] GetBonusCodeInfo(string info)
		{
			// Splits the same way as the bonus-code fragment: "<ul><li>X</li><li>Y</li></ul>"
			// yields "X", "Y" and a trailing empty string.
			info = info.Replace("<ul>", "").Replace("</ul>", "").Replace("<li>", "").Replace("\n", "").Trim();
			string[] splitParam = { @"</li>" };
			return info.Split(splitParam, System.StringSplitOptions.None);
		}
	}
}
