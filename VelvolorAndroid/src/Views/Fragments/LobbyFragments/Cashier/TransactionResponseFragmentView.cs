/*
 * Shows the outcome of an add-cash payment from a TransactionResponseEntity passed to the
 * constructor. OnCreateView picks a success or failure layout from the response's reg_status and
 * status, updates the lobby header, loads fonts and calls BindInfo. On success, BindInfo logs an
 * AppsFlyer purchase event, asks the view model for account info, and fills in the transaction
 * details along with bonus and ticket rows that appear only when the response carries them. On
 * failure, it wires a try-again button that returns to purchase history. mActivity must be set by
 * OnAttach before OnCreateView runs, because font loading reads its assets.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Com.Appsflyer;
using MonoRummy.Global;
using MonoRummy.Model.Cashier;
using MonoRummy.ViewModels.Cashier;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.Cashier {
	public class TransactionResponseFragmentView : MvxFragment {
		/// <summary>
		/// Casts the MvvmCross ViewModel to the cashier type, so the getter throws
		/// InvalidCastException if a different view model type is bound.
		/// </summary>
		public TransactionResponseViewModel _TransactionViewModel {
			get {
				return (TransactionResponseViewModel)base.ViewModel;
			}

			set {
				base.ViewModel = value;
			}
		}

		private View vw;
		private Activity mActivity;
		/// <summary>
		/// Starts as Failed, so any path that does not see both statuses as SUCCESS renders and
		/// binds as a failure.
		/// </summary>
		private TransactionStatus currentStatus = TransactionStatus.Failed;
		/// <summary>
		/// Null when the parameterless constructor is used, in which case OnCreateView shows the
		/// failure layout.
		/// </summary>
		private TransactionResponseEntity pgResponse;

		Typeface typefaceAvanti;
		Typeface typefacePaddington;
		Typeface typefacePaddingtonBold;

		TextView txtThanks;
		TextView txtTransactionMsg;
		TextView txtTransactionDetails;

		TextView txtResponse;

		TextView btnTryAgain;
		TextView btnGoToLobby;

		TableRow trUnclaimedBonus;
		TableRow trRealCashBonus;

		TableRow tr13UnclaimedBonus;
		TableRow tr13RealCashBonus;

		TableRow tr21UnclaimedBonus;
		TableRow tr21RealCashBonus;

		TableRow trFreerollBonus;
		TableRow trTickets;

		TextView lblUnclaimedBonus;
		TextView txtUnclaimedBonus;
		TextView lblRealCashBonus;
		TextView txtRealCashBonus;

		TextView lbl13UnclaimedBonus;
		TextView txt13UnclaimedBonus;
		TextView lbl13RealCashBonus;
		TextView txt13RealCashBonus;

		TextView lbl21UnclaimedBonus;
		TextView txt21UnclaimedBonus;
		TextView lbl21RealCashBonus;
		TextView txt21RealCashBonus;

		TextView lblFreerollBonus;
		TextView txtFreerollBonus;

		TextView lblTickets;
		TextView txtTickets;

		public TransactionResponseFragmentView () {
		}

		public TransactionResponseFragmentView (TransactionResponseEntity response) {
			pgResponse = response;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
			base.OnCreateView (inflater, container, savedInstanceState);

			// Both reg_status and status are compared upper-cased, so success and Success also
			// match. Example: reg_status SUCCESS with status pending gives Failed and the failure
			// layout.
			if (pgResponse != null && pgResponse.reg_status.ToUpper ().Equals ("SUCCESS")) {
				if (pgResponse.status.ToUpper ().Equals ("SUCCESS")) {
					currentStatus = TransactionStatus.Success;
				} else {
					currentStatus = TransactionStatus.Failed;
				}

				if (currentStatus.Equals (TransactionStatus.Success)) {
					vw = this.BindingInflate (Resource.Layout.fragment_add_cash_success, null);
				} else {
					vw = this.BindingInflate (Resource.Layout.fragment_add_cash_failure, null);
				}

			} else {
				vw = this.BindingInflate (Resource.Layout.fragment_add_cash_failure, null);
			}

			// The header text follows currentStatus, which is still Failed whenever the failure
			// branch was taken.
			if (currentStatus == TransactionStatus.Success) {
				((LobbyView)(Activity)).UpdateNavigationHeader ("DEPOSIT SUCCESS", "", "");
			} else {
				((LobbyView)(Activity)).UpdateNavigationHeader ("DEPOSIT FAILURE", "", "");
			}

			if (vw != null) {
				// mActivity comes from OnAttach, which runs before OnCreateView; OnResume later
				// refreshes it.
				typefaceAvanti = Typeface.CreateFromAsset (mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
				typefacePaddington = Typeface.CreateFromAsset (mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");

				BindInfo ();

				// Marks in global app state that this fragment has built its view; nothing in this
				// class resets the flag.
				GlobalApp.Current.IsTransactionResponseFragment = true;
			}

			return vw;
		}

		public override void OnResume () {
			base.OnResume ();
			// Re-reads Activity so that later calls such as ImmersiveMode and the try-again
			// handler use the current host.
			mActivity = Activity;
		}

		public override void OnAttach (Activity activity) {
			base.OnAttach (activity);
			mActivity = activity;
		}

		public override void OnStart () {
			base.OnStart ();
			// Reapplies the full-screen flags each time the fragment starts, not only after
			// binding.
			ImmersiveMode ();
		}

		/// <summary>
		/// Must run after vw is inflated and currentStatus is set, since it looks up views by the
		/// layout's ids and picks its branch from the status. Any exception is caught and dropped,
		/// so the steps after a failing lookup or parse are skipped and the screen keeps whatever
		/// was already set.
		/// </summary>
		public void BindInfo () {
			try {
				txtThanks = vw.FindViewById<TextView> (Resource.Id.txtThanks);
				txtTransactionMsg = vw.FindViewById<TextView> (Resource.Id.txtTransactionMsg);
				txtTransactionDetails = vw.FindViewById<TextView> (Resource.Id.txtTransactionDetails);

				if (currentStatus.Equals (TransactionStatus.Success)) {
					// The purchase event sends amount as revenue in INR and uses the transaction
					// id as both the order id and the receipt id.
					Dictionary<string, Java.Lang.Object> trackingProperties = new Dictionary<string, Java.Lang.Object> () {
						   { "af_revenue", pgResponse.amount },
						   { "af_currency", "INR" },
						   { "order_id", pgResponse.txnid },
						   { "af_receipt_id", pgResponse.txnid }
					};
					AppsFlyerLib.Instance.TrackEvent (mActivity.ApplicationContext, "af_purchase", trackingProperties);

					txtResponse = vw.FindViewById<TextView> (Resource.Id.txtResponse);

					btnGoToLobby = vw.FindViewById<TextView> (Resource.Id.btnGoToLobby);

					trUnclaimedBonus = vw.FindViewById<TableRow> (Resource.Id.trUnclaimedBonus);
					lblUnclaimedBonus = vw.FindViewById<TextView> (Resource.Id.lblUnclaimedBonus);
					txtUnclaimedBonus = vw.FindViewById<TextView> (Resource.Id.txtUnclaimedBonus);

					tr13UnclaimedBonus = vw.FindViewById<TableRow> (Resource.Id.tr13UnclaimedBonus);
					lbl13UnclaimedBonus = vw.FindViewById<TextView> (Resource.Id.lbl13UnclaimedBonus);
					txt13UnclaimedBonus = vw.FindViewById<TextView> (Resource.Id.txt13UnclaimedBonus);

					tr21UnclaimedBonus = vw.FindViewById<TableRow> (Resource.Id.tr21UnclaimedBonus);
					lbl21UnclaimedBonus = vw.FindViewById<TextView> (Resource.Id.lbl21UnclaimedBonus);
					txt21UnclaimedBonus = vw.FindViewById<TextView> (Resource.Id.txt21UnclaimedBonus);

					trRealCashBonus = vw.FindViewById<TableRow> (Resource.Id.trRealCashBonus);
					lblRealCashBonus = vw.FindViewById<TextView> (Resource.Id.lblRealCashBonus);
					txtRealCashBonus = vw.FindViewById<TextView> (Resource.Id.txtRealCashBonus);

					tr13RealCashBonus = vw.FindViewById<TableRow> (Resource.Id.tr13RealCashBonus);
					lbl13RealCashBonus = vw.FindViewById<TextView> (Resource.Id.lbl13RealCashBonus);
					txt13RealCashBonus = vw.FindViewById<TextView> (Resource.Id.txt13RealCashBonus);

					tr21RealCashBonus = vw.FindViewById<TableRow> (Resource.Id.tr21RealCashBonus);
					lbl21RealCashBonus = vw.FindViewById<TextView> (Resource.Id.lbl21RealCashBonus);
					txt21RealCashBonus = vw.FindViewById<TextView> (Resource.Id.txt21RealCashBonus);

					trFreerollBonus = vw.FindViewById<TableRow> (Resource.Id.trFreerollBonus);
					lblFreerollBonus = vw.FindViewById<TextView> (Resource.Id.lblFreerollBonus);
					txtFreerollBonus = vw.FindViewById<TextView> (Resource.Id.txtFreerollBonus);

					trTickets = vw.FindViewById<TableRow> (Resource.Id.trTickets);
					lblTickets = vw.FindViewById<TextView> (Resource.Id.lblTickets);
					txtTickets = vw.FindViewById<TextView> (Resource.Id.txtTickets);

					// Requests account info through the view model once the success views have
					// been found.
					_TransactionViewModel.SendAccountInfoRequest ();
				} else {
					// Only the failure branch looks up btnTryAgain; its click handler leads back
					// to purchase history.
					btnTryAgain = vw.FindViewById<TextView> (Resource.Id.btnTryAgain);
					btnTryAgain.Click += btnTryAgain_Click;
				}

				// Called after the lookups above because SetFonts uses the fields they fill.
				SetFonts ();

				if (currentStatus.Equals (TransactionStatus.Success)) {
					// balance is inserted into HTML unchanged, so any markup it contains is
					// rendered; the value itself is shown in bold.
					vw.FindViewById<TextView> (Resource.Id.txtResponse).SetText (Html.FromHtml (string.Format ("Your Real Chips Balance : <b>₹ {0}</b>", pgResponse.balance)), TextView.BufferType.Spannable);
					vw.FindViewById<TextView> (Resource.Id.txtTransactionId).Text = pgResponse.txnid;
					vw.FindViewById<TextView> (Resource.Id.txtUserName).Text = GlobalApp.Current.Username;
					// The amount string is parsed with invariant culture, so 1500.5 is read with a
					// dot as the decimal mark, then shown with two decimals in the current
					// culture, for example 1,500.50 under en-US.
					vw.FindViewById<TextView> (Resource.Id.txtTransactionAmt).Text = Convert.ToDouble (pgResponse.amount, CultureInfo.InvariantCulture).ToString ("N2");
					vw.FindViewById<TextView> (Resource.Id.txtTransactionDate).Text = pgResponse.txndate;
					vw.FindViewById<TextView> (Resource.Id.txtTransactionTime).Text = pgResponse.txntime;

					// Every bonus and ticket row starts hidden, and each is shown below only when
					// its response field has content; the 13 and 21 rows are never shown by this
					// method.
					trUnclaimedBonus.Visibility = ViewStates.Gone;
					tr13UnclaimedBonus.Visibility = ViewStates.Gone;
					tr21UnclaimedBonus.Visibility = ViewStates.Gone;
					trRealCashBonus.Visibility = ViewStates.Gone;
					tr13RealCashBonus.Visibility = ViewStates.Gone;
					tr21RealCashBonus.Visibility = ViewStates.Gone;
					trFreerollBonus.Visibility = ViewStates.Gone;
					trTickets.Visibility = ViewStates.Gone;

					// promo fills the RealCashBonus row and promo_awarded fills the UnclaimedBonus
					// row.
					if (!string.IsNullOrEmpty (pgResponse.promo)) {
						txtRealCashBonus.SetText (Html.FromHtml (string.Format ("{0}", pgResponse.promo)), TextView.BufferType.Spannable);
						trRealCashBonus.Visibility = ViewStates.Visible;
					}

					if (!string.IsNullOrEmpty (pgResponse.promo_awarded)) {
						txtUnclaimedBonus.SetText (Html.FromHtml (string.Format ("{0}", pgResponse.promo_awarded)), TextView.BufferType.Spannable);
						trUnclaimedBonus.Visibility = ViewStates.Visible;
					}

					if (!string.IsNullOrEmpty (pgResponse.freeroll)) {
						txtFreerollBonus.SetText (Html.FromHtml (string.Format ("{0}", pgResponse.freeroll)), TextView.BufferType.Spannable);
						trFreerollBonus.Visibility = ViewStates.Visible;
					}

					// Builds one line per ticket as name(amount). Example: tickets A with 10 and B
					// with 5 give A(10)<br/>B(5)<br/>, and the trailing break is cut so the text
					// ends at B(5). An empty list leaves the string empty and the row hidden.
					if (pgResponse.tkt != null) {
						string tktHTML = string.Empty;
						foreach (Tkt tkt in pgResponse.tkt) {
							tktHTML += tkt.name + "(" + tkt.amount + ")<br/>";
						}
						if (!string.IsNullOrEmpty (tktHTML)) {
							tktHTML = tktHTML.Substring (0, tktHTML.LastIndexOf ("<br/>"));
							txtTickets.SetText (Html.FromHtml (tktHTML ?? ""), TextView.BufferType.Spannable);
							trTickets.Visibility = ViewStates.Visible;
						}
					}

				}

				// Applied after binding as well as in OnStart.
				ImmersiveMode ();
			} catch (Exception) {

			}
		}

		/// <summary>
		/// Skips every font change when either typeface is null, leaving the layout's fonts in
		/// place. In the success branch it uses views fetched in BindInfo, so it must not run
		/// before those lookups.
		/// </summary>
		void SetFonts () {
			if (typefaceAvanti != null && typefacePaddington != null) {
				txtThanks.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
				txtTransactionMsg.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
				txtTransactionDetails.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);

				if (currentStatus.Equals (TransactionStatus.Success)) {
					txtResponse.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);

					// Buttons use the Paddington face in bold; all other text uses Avanti.
					btnGoToLobby.SetTypeface (typefacePaddington, TypefaceStyle.Bold);

					vw.FindViewById<TextView> (Resource.Id.lblTransactionId).SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					vw.FindViewById<TextView> (Resource.Id.txtTransactionId).SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					vw.FindViewById<TextView> (Resource.Id.lblUserName).SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					vw.FindViewById<TextView> (Resource.Id.txtUserName).SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					vw.FindViewById<TextView> (Resource.Id.lblTransactionAmt).SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					vw.FindViewById<TextView> (Resource.Id.txtTransactionAmt).SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					vw.FindViewById<TextView> (Resource.Id.lblTransactionDate).SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					vw.FindViewById<TextView> (Resource.Id.txtTransactionDate).SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					vw.FindViewById<TextView> (Resource.Id.lblTransactionTime).SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					vw.FindViewById<TextView> (Resource.Id.txtTransactionTime).SetTypeface (typefaceAvanti, TypefaceStyle.Normal);

					lblUnclaimedBonus.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					txtUnclaimedBonus.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					lblRealCashBonus.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					txtRealCashBonus.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);

					lbl13UnclaimedBonus.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					txt13UnclaimedBonus.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					lbl13RealCashBonus.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					txt13RealCashBonus.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);

					lbl21UnclaimedBonus.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					txt21UnclaimedBonus.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					lbl21RealCashBonus.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					txt21RealCashBonus.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);

					lblFreerollBonus.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					txtFreerollBonus.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);

					lblTickets.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
					txtTickets.SetTypeface (typefaceAvanti, TypefaceStyle.Normal);
				} else {
					btnTryAgain.SetTypeface (typefacePaddington, TypefaceStyle.Bold);
				}
			}
		}

		private void ImmersiveMode () {
			// ORs the immersive full-screen flags onto the decor view's current flags, so any
			// flags already set stay on. ImmersiveSticky lets bars that are swiped into view hide
			// again on their own.
			View decorView = mActivity.Window.DecorView;
			int uiVisibilityFlags = (int)decorView.SystemUiVisibility;

			uiVisibilityFlags |= (int)SystemUiFlags.LayoutStable;
			uiVisibilityFlags |= (int)SystemUiFlags.LayoutHideNavigation;
			uiVisibilityFlags |= (int)SystemUiFlags.LayoutFullscreen;
			uiVisibilityFlags |= (int)SystemUiFlags.HideNavigation;
			uiVisibilityFlags |= (int)SystemUiFlags.Fullscreen;
			uiVisibilityFlags |= (int)SystemUiFlags.ImmersiveSticky;

			decorView.SystemUiVisibility = (StatusBarVisibility)uiVisibilityFlags;
		}

		void btnTryAgain_Click (object sender, EventArgs e) {
			// Removes this fragment through the presenter, then dismisses to the purchase-history
			// state; a null mActivity makes the click do nothing.
			if (mActivity != null) {
				((LobbyView)(mActivity)).presenter.RemoveLastFragment ();
				((LobbyView)(mActivity)).DismissFragment (BankingState.PURCHASE_HISTORY);
			}
		}
	}
}
