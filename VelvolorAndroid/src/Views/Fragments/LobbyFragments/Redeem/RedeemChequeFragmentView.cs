/*
 * Shows a cheque redemption form: the redeemable amount and the user's saved name, mobile,
 * address, city, pincode and state, read from a RedeemUserEntity. That entity is passed to the
 * constructor, kept in currentRedeemUserEntity, and written into the inflated layout by BindInfo
 * during OnCreateView. Pressing the redeem button shows a loader and hands the displayed field
 * values to the hosting LobbyView, which sends the request. OnRetryRedeemCheque takes the server's
 * answer, hides the loader, and moves to the status screen, a token-expiry flow or an alert. Every
 * call into the host casts it to LobbyView, so the fragment only works inside that activity.
 */
using System;
using System.Globalization;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;
using MonoRummy.ViewModels.Cashier;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System.Linq;
using MonoRummy.Model.Cashier;
using MonoRummy.Global;
using MonoRummy.Messenger;
using MonoRummy.Messanger;


namespace Velvolor.Android.Views.Fragments.LobbyFragments.Redeem
{

	/// <summary>
	/// The MvvmCross base class supplies the RedeemChequeViewModel, but the form's text is set by
	/// hand from the entity rather than through bindings.
	/// </summary>
	public class RedeemChequeFragmentView : MvxFragment<RedeemChequeViewModel>
	{
		RedeemUserEntity redeemUserEntity;
		View vw;
		/// <summary>
		/// Host activity, set in OnAttach and set again in OnResume; OnCreateView, ImmersiveMode
		/// and every LobbyView call read it.
		/// </summary>
		Activity mActivity;
		/// <summary>
		/// Source of every value shown and sent; null when the parameterless constructor was used,
		/// and then the text fields stay empty.
		/// </summary>
		RedeemUserEntity currentRedeemUserEntity;
		Typeface typefaceAvanti;
		Typeface typefacePaddington;
		Typeface typefacePaddingtonBold;
		TextView txtReedemHeader;
		TextView txtRedeemableAmount;
		TextView btnRedeemCheque;
		TextView lblChequeAccountName;
		TextView lblChequeAccountNameSep;
		TextView lblChequeMobile;
		TextView lblChequeMobileSep;
		TextView lblChequeAddress;
		TextView lblChequeAddressSep;
		TextView lblChequeCity;
		TextView lblChequeCitySep;
		TextView lblChequePincode;
		TextView lblChequePincodeSep;
		TextView lblChequeState;
		TextView lblChequeStateSep;
		TextView txtChequeAccountName;
		TextView txtChequeMobile;
		TextView txtChequeAddress;
		TextView txtChequeCity;
		TextView txtChequePincode;
		TextView txtChequeState;
		ImageView imgReedemBack;
		ImageView imgReedemLobby;
		LinearLayout llSubPopUpHolder;

		public RedeemChequeFragmentView(RedeemUserEntity RedeemUserEntity)
        {
			currentRedeemUserEntity = RedeemUserEntity;
        }

		public RedeemChequeFragmentView()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			// Inflating with a null root means the layout's root layout parameters are not
			// resolved against the container.
			vw = this.BindingInflate(Resource.Layout.redeem_cheque,null);
			if (vw != null)
			{
				// mActivity is already set here because Android calls OnAttach before
				// OnCreateView; if loading a font throws, the whole view creation fails.
				typefaceAvanti = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
				typefacePaddington = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");
				// BindInfo must run after vw is assigned, because it looks up every child view
				// through vw.
				BindInfo(currentRedeemUserEntity);
			}
			return vw;
		}
		public override void OnResume()
		{
			base.OnResume();
			mActivity = Activity;
		}
		public override void OnAttach(Activity activity)
		{
			base.OnAttach(activity);
			mActivity = activity;
		}

		/// <summary>
		/// Runs each time the fragment becomes visible, so the cashier section, the immersive flags
		/// and the CHEQUE header are applied again after returning from another screen.
		/// </summary>
		public override void OnStart()
		{
			base.OnStart();
			GlobalApp.Current.CashierModel.bankingCurrentSection = BankingState.REDEEM_CHEQUE;
			ImmersiveMode();
			((LobbyView)Activity).UpdateNavigationHeader("CHEQUE", "", "");
		}

		/// <summary>
		/// Only reapplies the immersive flags, because the system bars can come back when the user
		/// interacts with the screen.
		/// </summary>
		void CloseKeyboard()
		{
			ImmersiveMode();
		}

		public void ImmersiveMode()
		{
			var _decorView = mActivity.Window.DecorView;
			// The flags are ORed onto the current visibility bits, so flags already set by other
			// code stay set.
			var uiOptions = (int)_decorView.SystemUiVisibility;
			uiOptions |= (int)SystemUiFlags.LayoutStable;
			uiOptions |= (int)SystemUiFlags.LayoutHideNavigation;
			uiOptions |= (int)SystemUiFlags.LayoutFullscreen;
			uiOptions |= (int)SystemUiFlags.HideNavigation;
			uiOptions |= (int)SystemUiFlags.Fullscreen;
			uiOptions |= (int)SystemUiFlags.ImmersiveSticky;
			_decorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
		}

		/// <summary>
		/// Handles the cheque redeem result; requestUrl and contentKeyValues are only used when the
		/// token has expired, so that the request can be sent again under the tag
		/// RedeemChequeRequest.
		/// </summary>
		internal void OnRetryRedeemCheque(RedeemChequeEntity response, string requestUrl, List<KeyValuePair<string, string>> contentKeyValues)
		{
			if (response != null && response.res_get)
			{   			
				// Both branches hide the loader first, which closes the one shown by
				// SendRedeemRequest; any exception thrown by the host calls is caught here and
				// goes no further.
				try
				{
					((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, false, ""));
					// Success needs status to be "true" in any casing; a null status throws and is
					// caught, so the user sees nothing beyond the hidden loader.
					if (response.status.ToLower().Equals("true"))
					{
						((LobbyView)mActivity).OnGoToRedeemStatusScreen(new GoToRedeemStatusScreenMessage(this, false, currentRedeemUserEntity.amount,0));
					}
					else
					{
						// The error is compared without regard to case, so "InvalidWebToken" also
						// starts the token-expiry flow; when status is not true and error is
						// empty, only the loader is hidden.
						if (!string.IsNullOrEmpty(response.error) && response.error.ToLower().Equals("invalidwebtoken"))
						{
							((LobbyView)mActivity).OnServerTokenExpired(new ServerTokenExpiredMessage(this, requestUrl, contentKeyValues, "RedeemChequeRequest"));
						}
						else if (!string.IsNullOrEmpty(response.error))
						{
							((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", response.error, "ok"));
						}
					}
				}
				catch (Exception)
				{
				}
			}
			else
			{
				// Reached when there is no response or res_get is false, and shows a generic
				// try-again alert.
				try
				{
					((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, false, ""));
					((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please try again after some time .", "ok"));
				}
				catch (Exception)
				{
				}
			}

		}

		/// <summary>
		/// Looks up the views, hooks the button, applies fonts and fills the fields; SetFonts needs
		/// the lookups above it to have run first.
		/// </summary>
		public void BindInfo(RedeemUserEntity RedeemEntity)
		{
			currentRedeemUserEntity = RedeemEntity;

			txtRedeemableAmount = vw.FindViewById<TextView>(Resource.Id.txtRedeemableAmount);
			lblChequeAccountName = vw.FindViewById<TextView>(Resource.Id.lblChequeAccountName);
			lblChequeAccountNameSep = vw.FindViewById<TextView>(Resource.Id.lblChequeAccountNameSep);
			txtChequeAccountName = vw.FindViewById<TextView>(Resource.Id.txtChequeAccountName);
			lblChequeMobile = vw.FindViewById<TextView>(Resource.Id.lblChequeMobile);
			lblChequeMobileSep = vw.FindViewById<TextView>(Resource.Id.lblChequeMobileSep);
			txtChequeMobile = vw.FindViewById<TextView>(Resource.Id.txtChequeMobile);
			lblChequeAddress = vw.FindViewById<TextView>(Resource.Id.lblChequeAddress);
			lblChequeAddressSep = vw.FindViewById<TextView>(Resource.Id.lblChequeAddressSep);
			txtChequeAddress = vw.FindViewById<TextView>(Resource.Id.txtChequeAddress);
			lblChequeCity = vw.FindViewById<TextView>(Resource.Id.lblChequeCity);
			lblChequeCitySep = vw.FindViewById<TextView>(Resource.Id.lblChequeCitySep);
			txtChequeCity = vw.FindViewById<TextView>(Resource.Id.txtChequeCity);
			lblChequePincode = vw.FindViewById<TextView>(Resource.Id.lblChequePincode);
			lblChequePincodeSep = vw.FindViewById<TextView>(Resource.Id.lblChequePincodeSep);
			txtChequePincode = vw.FindViewById<TextView>(Resource.Id.txtChequePincode);
			lblChequeState = vw.FindViewById<TextView>(Resource.Id.lblChequeState);
			lblChequeStateSep = vw.FindViewById<TextView>(Resource.Id.lblChequeStateSep);
			txtChequeState = vw.FindViewById<TextView>(Resource.Id.txtChequeState);
			btnRedeemCheque = vw.FindViewById<TextView>(Resource.Id.btnRedeemCheque);
			llSubPopUpHolder = vw.FindViewById<LinearLayout>(Resource.Id.llSubPopUpHolder);

			btnRedeemCheque.Click += btnRedeemCheque_Click;
			SetFonts();

			txtChequeAccountName.Text = string.Empty;
			txtChequeMobile.Text = string.Empty;
			txtChequeAddress.Text = string.Empty;
			txtChequeCity.Text = string.Empty;
			txtChequePincode.Text = string.Empty;

			if (currentRedeemUserEntity != null)
			{
				double amount = 0;
				// The amount is parsed with the invariant culture, so "1500.50" becomes 1500.5;
				// text that does not parse leaves amount at 0, and the label then shows ₹ 0.
				double.TryParse(currentRedeemUserEntity.amount, NumberStyles.Float, CultureInfo.InvariantCulture, out amount);
				// string.Format writes the double in the current culture, so 1500.5 may show a
				// comma as the decimal separator on some devices; Html.FromHtml turns the b tags
				// into bold text.
				txtRedeemableAmount.SetText(Html.FromHtml(string.Format("Total Redeemable Amount : <b>₹ {0}</b>",amount)),TextView.BufferType.Spannable);
				txtChequeAccountName.Text = currentRedeemUserEntity.user_banking_info.first_name + " " + currentRedeemUserEntity.user_banking_info.last_name;
			    txtChequeMobile.Text = currentRedeemUserEntity.user_banking_info.mobile;
				txtChequeAddress.Text = currentRedeemUserEntity.user_banking_info.address;
				txtChequeCity.Text = currentRedeemUserEntity.user_banking_info.city;
				txtChequePincode.Text = currentRedeemUserEntity.user_banking_info.pincode;
				txtChequeState.Text = "";
				// The user's state_id is trimmed and lowercased, then compared exactly with each
				// list entry: " AB " matches an entry whose id is "ab" but not one whose id is
				// "AB". The Any check ensures the FirstOrDefault below finds an entry.
				if (!string.IsNullOrEmpty(currentRedeemUserEntity.user_banking_info.state_id) && currentRedeemUserEntity.state_list != null && currentRedeemUserEntity.state_list.Any(s => s.state_id.Equals(currentRedeemUserEntity.user_banking_info.state_id.Trim().ToLower())))
				{
					txtChequeState.Text = currentRedeemUserEntity.state_list.Where(s => s.state_id.Equals(currentRedeemUserEntity.user_banking_info.state_id.Trim().ToLower())).FirstOrDefault().state_name;
				}
				txtChequeAccountName.SetTextColor(global::Android.Graphics.Color.ParseColor("#FFFFFF"));
				txtChequeMobile.SetTextColor(global::Android.Graphics.Color.ParseColor("#FFFFFF"));
				txtChequeAddress.SetTextColor(global::Android.Graphics.Color.ParseColor("#FFFFFF"));
				txtChequeCity.SetTextColor(global::Android.Graphics.Color.ParseColor("#FFFFFF"));
				txtChequePincode.SetTextColor(global::Android.Graphics.Color.ParseColor("#FFFFFF"));
				txtChequeState.SetTextColor(global::Android.Graphics.Color.ParseColor("#FFFFFF"));
			}
		}

		/// <summary>
		/// The amount and state_id come straight from the entity, and the other values from the
		/// trimmed text views; the account name is not sent.
		/// </summary>
		void btnRedeemCheque_Click(object sender, EventArgs e)
		{
			CloseKeyboard();
			SendRedeemRequest(currentRedeemUserEntity.amount, txtChequeMobile.Text.Trim(), txtChequeAddress.Text.Trim(), txtChequeCity.Text.Trim(),
				txtChequePincode.Text.Trim(), currentRedeemUserEntity.user_banking_info.state_id);
		}

		/// <summary>
		/// Shows a "Please Wait..." loader before passing the request to LobbyView, and that loader
		/// stays up until a result hides it.
		/// </summary>
		protected void SendRedeemRequest(string amount,string mobileno,string address,string city,string pincode,string state)
		{
			((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));
			((LobbyView)mActivity).SendRedeemChequeRequest( amount, mobileno, address, city, pincode,state);
		}
		void SetFonts()
		{

			// If either font failed to load, no typeface is applied, so all the views keep the
			// layout's fonts.
			if (typefaceAvanti != null && typefacePaddington != null)
			{

				txtRedeemableAmount.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				lblChequeAccountName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				lblChequeAccountNameSep.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txtChequeAccountName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				lblChequeMobile.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				lblChequeMobileSep.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txtChequeMobile.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				lblChequeAddress.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				lblChequeAddressSep.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txtChequeAddress.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				lblChequeCity.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				lblChequeCitySep.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txtChequeCity.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				lblChequePincode.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				lblChequePincodeSep.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txtChequePincode.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				lblChequeState.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				lblChequeStateSep.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txtChequeState.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

				// Only the button uses the Paddington font, in bold style; every label and value
				// uses Avanti in normal style.
				btnRedeemCheque.SetTypeface(typefacePaddington, TypefaceStyle.Bold);

			}
		}
	}
}
