/*
 * Shows an online bank-transfer redeem form inside the lobby, prefills it from a RedeemUserEntity
 * and sends the redeem request through the hosting LobbyView. OnAttach stores the activity before
 * OnCreateView inflates the bound layout and calls BindInfo. BindInfo looks up the widgets, fills
 * two spinners, copies any saved banking details into the fields and locks every field that
 * already holds a value. The redeem button checks the fields in a fixed order, turns the spinner
 * positions into a bank id and an account-type keyword, then shows a loader and hands everything
 * to the activity. Immersive full-screen mode is re-applied on start, on spinner selection and
 * after the keyboard is hidden.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MvvmCross.Droid.Support.V4;
using MonoRummy.ViewModels.Cashier;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MonoRummy.Global;
using Velvolor.Android.Adapters;
using MonoRummy.Model.Cashier;
using MonoRummy.Messenger;
using Android.Content.PM;
using Android.Support.V7.App;
using MonoRummy.Messanger;
using Android.Text;
using Android.Graphics;
using MvvmCross.Binding.Droid.BindingContext;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.Redeem
{
	/// <summary>
	/// Expects to be hosted by a LobbyView, because OnStart, the validation alerts and
	/// SendRedeemRequest all cast the activity to that type.
	/// </summary>
	public class RedeemOnlineFragmentView : MvxFragment<RedeemOnlineViewModel>
	{
		View vw;
		private Activity mActivity;
		/// <summary>
		/// Loaded from assets in OnCreateView; SetFonts does nothing unless both Avanti and
		/// Paddington loaded.
		/// </summary>
		private Typeface typefaceAvanti, typefacePaddington, typefacePaddingtonBold;
		private View vwRedeem;
		private TextView txtReedemHeader, txtRedeemableAmount, btnRedeemOnline, lblOnlineAccountName, lblOnlineAccountNo, lblOnlineBankName, lblOnlineAccountType, lblOnlineBranchName, lblOnlineIFSICode;
		private EditText txtOnlineAccountName, txtOnlineBranchName, txOnlineAccountNo, txtOnlineIFSCCode;
		private ImageView imgReedemBack, imgReedemLobby;
		private Spinner spOnlineBankName, spOnlineAccountType;
		private LinearLayout llSubPopUpHolder;
		/// <summary>
		/// Index 0 is the placeholder that validation rejects; indexes 1 and 2 map to the "saving"
		/// and "current" keywords sent with the request.
		/// </summary>
		List<string> accountTypes;
		/// <summary>
		/// Source of the amount, the saved banking details and the bank list; when it is null,
		/// BindInfo leaves the form empty.
		/// </summary>
		private RedeemUserEntity currentRedeemUserEntity;
		/// <summary>
		/// Replaced by arrowless adapters when the matching spinner is locked to a prefilled value.
		/// </summary>
		private ArrayAdapter accountTypeAdapter, netBankingAdapter;

		/// <summary>
		/// Keeps the entity so that OnCreateView can pass it to BindInfo.
		/// </summary>
		public RedeemOnlineFragmentView(RedeemUserEntity redeemUserEntity)
		{
			currentRedeemUserEntity = redeemUserEntity;
		}

		/// <summary>
		/// Leaves the entity null, so the form shows without prefilled values.
		/// </summary>
		public RedeemOnlineFragmentView()
		{
		}

		/// <summary>
		/// Calls BindInfo only when inflation returned a view, since BindInfo looks up every widget
		/// on vwRedeem.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			// Inflates through the MvvmCross binding context so that layout bindings reach
			// RedeemOnlineViewModel.
			vwRedeem = this.BindingInflate(Resource.Layout.RedeemOnline, null);

			if (vwRedeem != null)
			{
				// Relies on mActivity having been set in OnAttach, which runs before OnCreateView.
				typefaceAvanti = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
				typefacePaddington = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");

				BindInfo(currentRedeemUserEntity);
			}

			return vwRedeem;
		}

		public override void OnResume()
		{
			base.OnResume();
			// Refreshes the stored activity reference used by ImmersiveMode, CloseKeyboard and the
			// alerts.
			mActivity = Activity;
		}

		public override void OnAttach(Activity activity)
		{
			base.OnAttach(activity);
			mActivity = activity;
		}

		public override void OnStart()
		{
			base.OnStart();

			((LobbyView)Activity).UpdateNavigationHeader("ONLINE BANK TRANSFER","","");
			// Records in the shared cashier model that the redeem-online section is showing.
			GlobalApp.Current.CashierModel.bankingCurrentSection = BankingState.REDEEM_ONLINE;
			ImmersiveMode();
		}

		/// <summary>
		/// ORs the immersive flags into the current decor-view flags, so bits already set stay set,
		/// hiding both the status and navigation bars while keeping the layout stable.
		/// </summary>
		public void ImmersiveMode()
		{
			var decorView = mActivity.Window.DecorView;
			var uiOptions = (int)decorView.SystemUiVisibility;
			uiOptions |= (int)SystemUiFlags.LayoutStable;
			uiOptions |= (int)SystemUiFlags.LayoutHideNavigation;
			uiOptions |= (int)SystemUiFlags.LayoutFullscreen;
			uiOptions |= (int)SystemUiFlags.HideNavigation;
			uiOptions |= (int)SystemUiFlags.Fullscreen;
			uiOptions |= (int)SystemUiFlags.ImmersiveSticky;
			decorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
		}

		/// <summary>
		/// Must run after vwRedeem is inflated. Event handlers are added here, so each extra call
		/// adds one more handler to the button and to both spinners.
		/// </summary>
		public void BindInfo(RedeemUserEntity currentRedeemEntity)
		{
			currentRedeemUserEntity = currentRedeemEntity;
			txtRedeemableAmount = vwRedeem.FindViewById<TextView>(Resource.Id.txtRedeemableAmount);

			lblOnlineAccountName = vwRedeem.FindViewById<TextView>(Resource.Id.lblOnlineAccountName);
			txtOnlineAccountName = vwRedeem.FindViewById<EditText>(Resource.Id.txtOnlineAccountName);

			lblOnlineBankName = vwRedeem.FindViewById<TextView>(Resource.Id.lblOnlineBankName);
			spOnlineBankName = vwRedeem.FindViewById<Spinner>(Resource.Id.spOnlineBankName);

			lblOnlineBranchName = vwRedeem.FindViewById<TextView>(Resource.Id.lblOnlineBranchName);
			txtOnlineBranchName = vwRedeem.FindViewById<EditText>(Resource.Id.txtOnlineBranchName);

			lblOnlineAccountNo = vwRedeem.FindViewById<TextView>(Resource.Id.lblOnlineAccountNo);
			txOnlineAccountNo = vwRedeem.FindViewById<EditText>(Resource.Id.txOnlineAccountNo);

			lblOnlineAccountType = vwRedeem.FindViewById<TextView>(Resource.Id.lblOnlineAccountType);
			spOnlineAccountType = vwRedeem.FindViewById<Spinner>(Resource.Id.spOnlineAccountType);

			lblOnlineIFSICode = vwRedeem.FindViewById<TextView>(Resource.Id.lblOnlineIFSICode);
			txtOnlineIFSCCode = vwRedeem.FindViewById<EditText>(Resource.Id.txtOnlineIFSCCode);
			btnRedeemOnline = vwRedeem.FindViewById<TextView>(Resource.Id.btnRedeemOnline);
			llSubPopUpHolder = vwRedeem.FindViewById<LinearLayout>(Resource.Id.llSubPopUpHolder);

			// SetFonts runs after this, as it needs every widget that has been looked up.
			btnRedeemOnline.Click += btnRedeemOnline_Click;

			SetFonts();

			// The spinner gets its arrow layouts first; they are swapped for arrowless ones
			// further down if a saved value locks it.
			accountTypes = new List<string>
		 {
			 "Select Account Type *",
			 "Saving Account",
			 "Current Account"
		 };

			accountTypeAdapter = new Velvolor.Android.Adapters.CustomSpinnerAdapter(mActivity, Resource.Layout.CustomSpinner, accountTypes, typefaceAvanti);
			accountTypeAdapter.SetDropDownViewResource(Resource.Layout.CustomSpinnerDropDown);
			spOnlineAccountType.Adapter = accountTypeAdapter;

			// Both spinners share one handler, which only re-applies immersive mode.
			spOnlineAccountType.ItemSelected += spOnlineAccountType_ItemSelected;
			spOnlineBankName.ItemSelected += spOnlineAccountType_ItemSelected;

			if (currentRedeemUserEntity != null)
			{
				double cashTransAmt = 0;
				// On a failed parse the amount stays 0; the original string, not this number, goes
				// to the request.
				double.TryParse(currentRedeemUserEntity.amount, NumberStyles.Float, CultureInfo.InvariantCulture, out cashTransAmt);

				// The double is formatted with the current culture, so "1500.50" shows as 1500.5
				// under a culture that uses a dot as the decimal separator.
				txtRedeemableAmount.SetText(Html.FromHtml(string.Format("Total Redeemable Amount : <b>₹ {0}</b>", cashTransAmt)), TextView.BufferType.Spannable);
				txtOnlineAccountName.Text = currentRedeemUserEntity.user_banking_info.first_name + " " + currentRedeemUserEntity.user_banking_info.last_name;
				txOnlineAccountNo.Text = string.IsNullOrEmpty(currentRedeemUserEntity.user_banking_info.account_number) ? string.Empty : currentRedeemUserEntity.user_banking_info.account_number;
				txtOnlineBranchName.Text = string.IsNullOrEmpty(currentRedeemUserEntity.user_banking_info.branch_name) ? string.Empty : currentRedeemUserEntity.user_banking_info.branch_name;
				txtOnlineIFSCCode.Text = string.IsNullOrEmpty(currentRedeemUserEntity.user_banking_info.IFSC) ? string.Empty : currentRedeemUserEntity.user_banking_info.IFSC;

				// Bank spinner items come from GetNetBankingList: "Select Bank" followed by the
				// names sorted alphabetically.
				netBankingAdapter = new Velvolor.Android.Adapters.CustomSpinnerAdapter(mActivity, Resource.Layout.CustomSpinner, GetNetBankingList(), typefaceAvanti);
				netBankingAdapter.SetDropDownViewResource(Resource.Layout.CustomSpinnerDropDown);
				spOnlineBankName.Adapter = netBankingAdapter;

				// The saved bank is found by comparing each entry's bank_id with the saved
				// bank_name field.
				if (currentRedeemUserEntity.bank_list != null && !string.IsNullOrEmpty(currentRedeemUserEntity.user_banking_info.bank_name))
				{
					if (currentRedeemUserEntity.bank_list.Any(b => b.bank_id.Equals(currentRedeemUserEntity.user_banking_info.bank_name)))
					{
						var selectedBank = currentRedeemUserEntity.bank_list.Where(b => b.bank_id.Equals(currentRedeemUserEntity.user_banking_info.bank_name)).FirstOrDefault();
						if (selectedBank != null)
						{
							// The position is taken in the same name-sorted order as the spinner
							// items, and 1 is added to skip the "Select Bank" placeholder. For
							// example, with the banks Zeta and Alpha and Zeta saved, the sorted
							// index is 1 and the spinner selects 2.
							var position = currentRedeemUserEntity.bank_list.OrderBy(b => b.bank_name).ToList().LastIndexOf(selectedBank);

							if (position >= 0)
							{
								spOnlineBankName.SetSelection(position + 1, false);
							}
						}
					}
				}

				// "saving" selects index 1; any other non-empty value selects "Current Account" at
				// index 2.
				if (!string.IsNullOrEmpty(currentRedeemUserEntity.user_banking_info.account_type))
				{
					if (currentRedeemUserEntity.user_banking_info.account_type.Equals("saving"))
					{
						spOnlineAccountType.SetSelection(1, false);
					}
					else
					{
						spOnlineAccountType.SetSelection(2, false);
					}
				}

				// A prefilled field is greyed with semi-transparent white, disabled and made
				// non-focusable. Disabling it also skips its format checks when the form is
				// submitted.
				if (!string.IsNullOrEmpty(txtOnlineAccountName.Text))
				{
					txtOnlineAccountName.SetTextColor(Color.ParseColor("#40FFFFFF"));
					txtOnlineAccountName.Enabled = false;
					txtOnlineAccountName.Focusable = false;
					txtOnlineAccountName.SetSingleLine(false);
                    txtOnlineAccountName.SetBackgroundResource(Resource.Drawable.txt_reset_password1);
				}

				if (!string.IsNullOrEmpty(txOnlineAccountNo.Text))
				{
					txOnlineAccountNo.SetTextColor(Color.ParseColor("#40FFFFFF"));
					txOnlineAccountNo.Enabled = false;
					txOnlineAccountNo.Focusable = false;
					txOnlineAccountNo.SetSingleLine(false);
                    txOnlineAccountNo.SetBackgroundResource(Resource.Drawable.txt_reset_password1);
				}

				if (!string.IsNullOrEmpty(txtOnlineBranchName.Text))
				{
					txtOnlineBranchName.SetTextColor(Color.ParseColor("#40FFFFFF"));
					txtOnlineBranchName.Enabled = false;
					txtOnlineBranchName.Focusable = false;
					txtOnlineBranchName.SetSingleLine(false);
                    txtOnlineBranchName.SetBackgroundResource(Resource.Drawable.txt_reset_password1);
				}

				if (!string.IsNullOrEmpty(txtOnlineIFSCCode.Text))
				{
					txtOnlineIFSCCode.SetTextColor(Color.ParseColor("#40FFFFFF"));
					txtOnlineIFSCCode.Enabled = false;
					txtOnlineIFSCCode.Focusable = false;
					txtOnlineIFSCCode.SetSingleLine(false);
                    txtOnlineIFSCCode.SetBackgroundResource(Resource.Drawable.txt_reset_password1);
				}

				// A spinner that has a saved value is locked. Its position is read before the
				// adapter is replaced and set again afterwards, so the selection survives the
				// adapter swap.
				if(spOnlineAccountType.SelectedItemPosition != 0)
				{
					var pos = spOnlineAccountType.SelectedItemPosition;
					accountTypeAdapter = new Velvolor.Android.Adapters.CustomSpinnerAdapter(mActivity, Resource.Layout.CustomSpinnerWithoutArrow, accountTypes, typefaceAvanti);
					accountTypeAdapter.SetDropDownViewResource(Resource.Layout.CustomSpinnerDropDownWithoutArrow);
					spOnlineAccountType.Adapter = accountTypeAdapter;
					spOnlineAccountType.Enabled = false;
					spOnlineAccountType.Focusable = false;

					spOnlineAccountType.SetSelection(pos, false);
					// Removes the spinner background, along with the arrowless layouts, so the
					// locked value reads as plain text.
					spOnlineAccountType.SetBackgroundResource(0);
				}

				if(spOnlineBankName.SelectedItemPosition != 0)
				{
					var pos = spOnlineBankName.SelectedItemPosition;
					netBankingAdapter = new Velvolor.Android.Adapters.CustomSpinnerAdapter(mActivity, Resource.Layout.CustomSpinnerWithoutArrow, GetNetBankingList(), typefaceAvanti);
					netBankingAdapter.SetDropDownViewResource(Resource.Layout.CustomSpinnerDropDownWithoutArrow);
					spOnlineBankName.Adapter = netBankingAdapter;
					spOnlineBankName.Enabled = false;
					spOnlineBankName.Focusable = false;

					spOnlineBankName.SetSelection(pos, false);
					spOnlineBankName.SetBackgroundResource(0);
				}
			}
		}

		/// <summary>
		/// All Avanti except the button, which uses Paddington in bold style.
		/// </summary>
		private void SetFonts()
		{
			if (typefaceAvanti != null && typefacePaddington != null)
			{
				txtRedeemableAmount.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				lblOnlineAccountName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txtOnlineAccountName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

				lblOnlineBranchName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txtOnlineBranchName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

				lblOnlineAccountNo.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txOnlineAccountNo.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

				lblOnlineIFSICode.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txtOnlineIFSCCode.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

				lblOnlineBankName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				lblOnlineAccountType.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				btnRedeemOnline.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
			}
		}

		/// <summary>
		/// Builds a new list on each call, with the placeholder at index 0, so list index equals
		/// spinner position. Both the spinner adapters and the bank lookup on submit depend on this
		/// order.
		/// </summary>
		public List<string> GetNetBankingList()
		{
			var NetBankingList = new List<string>();
			NetBankingList.Add("Select Bank");

			if (currentRedeemUserEntity.bank_list != null)
			{
				// Sorted by bank_name to match the position arithmetic in BindInfo and
				// btnRedeemOnline_Click.
				foreach(BankList list in currentRedeemUserEntity.bank_list.OrderBy(b => b.bank_name).ToList())
				{
					NetBankingList.Add(list.bank_name);
				}
			}

			return NetBankingList;
		}

		/// <summary>
		/// Hides the soft keyboard for whichever of the four edit fields has focus, then re-applies
		/// immersive mode.
		/// </summary>
		private void CloseKeyboard()
		{
			if (txOnlineAccountNo != null && txOnlineAccountNo.IsFocused)
			{
				var imm = (InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
				imm.HideSoftInputFromWindow(txOnlineAccountNo.WindowToken, HideSoftInputFlags.None);
			}

			if (txtOnlineBranchName != null && txtOnlineBranchName.IsFocused)
			{
				var imm = (InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
				imm.HideSoftInputFromWindow(txtOnlineBranchName.WindowToken, HideSoftInputFlags.None);
			}

			if (txtOnlineIFSCCode != null && txtOnlineIFSCCode.IsFocused)
			{
				var imm = (InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
				imm.HideSoftInputFromWindow(txtOnlineIFSCCode.WindowToken, HideSoftInputFlags.None);
			}

			if (txtOnlineAccountName != null && txtOnlineAccountName.IsFocused)
			{
				var imm = (InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
				imm.HideSoftInputFromWindow(txtOnlineAccountName.WindowToken, HideSoftInputFlags.None);
			}

			ImmersiveMode();
		}

		/// <summary>
		/// Attached to both spinners, so any selection re-hides the system bars.
		/// </summary>
		private void spOnlineAccountType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			ImmersiveMode();
		}

		/// <summary>
		/// Checks the fields in a fixed order and stops at the first failure, showing one INFO
		/// alert through the LobbyView.
		/// </summary>
		private void btnRedeemOnline_Click(object sender, EventArgs e)
		{
			CloseKeyboard();

			if (string.IsNullOrEmpty(txtOnlineAccountName.Text.Trim()))
			{
				((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please enter account name.", "ok"));
				return;
			}
			if (string.IsNullOrEmpty(txtOnlineBranchName.Text.Trim()))
			{
				((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please enter branch name.", "ok"));
				return;
			}
			if (string.IsNullOrEmpty(txOnlineAccountNo.Text.Trim()))
			{
				((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please enter account number.", "ok"));
				return;
			}

			// A trimmed account number of exactly "0" is rejected; values such as "00" pass this
			// check.
			if (!string.IsNullOrEmpty(txOnlineAccountNo.Text.Trim()) && txOnlineAccountNo.Text.Trim().Equals("0"))
			{
				((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please enter valid account number.", "ok"));
				return;
			}
			// Format checks run only on editable fields, so a number prefilled and locked by
			// BindInfo is not checked again.
			if (!string.IsNullOrEmpty(txOnlineAccountNo.Text.Trim()) && txOnlineAccountNo.Enabled)
			{
				Regex isValidAccountNum = new Regex("^[a-zA-Z0-9]*$");
				MatchCollection accMatches = Regex.Matches(txOnlineAccountNo.Text.Trim(), @"[~!@₹#$%^&*()_+{}:\x22<>?]");
				int accspecialCharCount = accMatches.Count;
				// Allows only ASCII letters and digits, with at most 30 characters; the empty
				// pattern is not a concern here because empty input was rejected above.
				if (!isValidAccountNum.IsMatch(txOnlineAccountNo.Text.Trim()) || txOnlineAccountNo.Text.Trim().Length > 30)
				{
					var errMsg = "The account number may only contain alphanumeric characters and length should be equal or less than 30 characters.";
					((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", errMsg, "ok"));
					return;
				}
				if (accspecialCharCount > 0)
				{
					((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "No special characters allowed in account number!", "ok"));
					return;
				}
			}
			if (string.IsNullOrEmpty(txtOnlineIFSCCode.Text.Trim()))
			{
				((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please enter IFSC code.", "ok"));
				return;
			}
			// Same character rules as the account number, but the trimmed IFSC code must be
			// exactly 11 characters long, and locked prefilled codes are skipped.
			if (!string.IsNullOrEmpty(txtOnlineIFSCCode.Text.Trim()) && txtOnlineIFSCCode.Enabled)
			{
				Regex isValidIFSC = new Regex("^[a-zA-Z0-9]*$");
				MatchCollection ifscMatches = Regex.Matches(txtOnlineIFSCCode.Text.Trim(), @"[~!@₹#$%^&*()_+{}:\x22<>?]");
				int ifscSpecialCharCount = ifscMatches.Count;
				if (!isValidIFSC.IsMatch(txtOnlineIFSCCode.Text.Trim()) || txtOnlineIFSCCode.Text.Trim().Length != 11)
				{
					var errMsg = "The IFSC code may only contain alphanumeric characters and length should have 11 characters.";
					((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", errMsg, "ok"));
					return;
				}
				if (ifscSpecialCharCount > 0)
				{
					((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "No special characters allowed in IFSC code!", "ok"));
					return;
				}
			}
			// The placeholder at position 0 counts as no selection for both spinners.
			if (spOnlineAccountType.SelectedItemPosition == 0)
			{
				((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please select account type .", "ok"));
				return;
			}
			if (spOnlineBankName.SelectedItemPosition == 0)
			{
				((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please select any bank .", "ok"));
				return;
			}

			var bankId = string.Empty;
			var accountType = string.Empty;

			// Rebuilds the sorted name list to read the selected bank name, then finds the entry
			// whose trimmed, lower-cased name matches it and takes its bank_id.
			if (spOnlineBankName.SelectedItemPosition != 0)
			{
				var bank = GetNetBankingList()[spOnlineBankName.SelectedItemPosition].Trim().ToLower();

				bankId = currentRedeemUserEntity.bank_list.Where(s => s.bank_name.Trim().ToLower().Equals(bank)).FirstOrDefault().bank_id;
			}

			// Position 1 sends "saving"; position 2 sends "current", because position 0 was
			// rejected above.
			if (spOnlineAccountType.SelectedItemPosition == 1)
			{
				accountType = "saving";
			}
			else
			{
				accountType = "current";
			}

			// Sends the amount string from the entity unchanged, together with the trimmed field
			// values.
			SendRedeemRequest(currentRedeemUserEntity.amount, txOnlineAccountNo.Text.Trim(), bankId, accountType, txtOnlineIFSCCode.Text.Trim(), txtOnlineBranchName.Text.Trim());
		}

		/// <summary>
		/// Shows the "Please Wait..." loader before handing the request and the entity to the
		/// LobbyView.
		/// </summary>
		protected void SendRedeemRequest(string amount, string accountNo, string bankId, string accountType, string ifsiCode, string branchName)
		{
			((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));

			((LobbyView)mActivity).SendRedeemRequest(amount, accountNo, bankId, accountType, ifsiCode, branchName ,currentRedeemUserEntity);
		}
	}
}
