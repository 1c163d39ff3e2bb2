/*
 * Lets the player choose how to pay for the chip purchase held in
 * GlobalApp.Current.CashierModel.currentBuyChipModel: credit card, debit card, net banking or
 * online wallet. OnCreateView inflates the bound layout and loads fonts. BindInfo then looks up
 * the views, builds the spinner adapters, wires the handlers and preselects the last used method,
 * and SetDefaultTabToOpen opens one panel chosen by GlobalApp.Current.PaymentMode. The panels
 * behave as an accordion: opening one collapses the others and recomputes the bonus rows through
 * BonusCodeDetails and CalculateValue for that mode. Each Continue button checks its spinner
 * choice and an amount limit, then GetPaymentMethod shows a loader and hands the request to the
 * view model.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Runtime;
using MvvmCross.Binding.BindingContext;
using MonoRummy.ViewModels.Cashier;
using Velvolor.Android.Adapters;
using MonoRummy.Messanger;
using MvvmCross.Binding.Droid.BindingContext;
using MonoRummy.Global;
using Velvolor.Android.Utility;
using MonoRummy.Model.Cashier;
using static Android.Widget.AdapterView;
using MonoRummy.Messenger;
using MvvmCross.Droid.Support.V4;


namespace Velvolor.Android.Views.Fragments.LobbyFragments.Cashier
{
	/// <summary>
	/// MvvmCross supplies the view model through the ViewModel property. Alerts, the loader and the
	/// header all cast the host activity to LobbyView, so the fragment only works inside that
	/// activity.
	/// </summary>
	public class PaymentMethodsFragmentView : MvxFragment
    {
        /// <summary>
        /// Root view returned by BindingInflate. Every FindViewById in BindInfo searches inside it,
        /// so it must be set before BindInfo runs.
        /// </summary>
        View vw;
        /// <summary>
        /// Set in OnAttach and refreshed in OnResume. Font loading, the adapters, alerts and
        /// ImmersiveMode all read it, and OnCreateView depends on OnAttach having run first.
        /// </summary>
        Activity mActivity;

		Typeface typefaceAvanti;
        Typeface typefacePaddington;
        Typeface typefacePaddingtonBold;

        ImageView imgCreditCard;
        ImageView imgNetBanking;
        ImageView imgDebitCard;
        ImageView imgOnlineWallet; 
        ImageView imgBonusCodeDetails;

		TextView txttotalpayableamountlabel;
		TextView txttotalpayableamountvalue;

		TextView txtUnclaimedBonuslabel;
		TextView txtUnclaimedBonusvalue;
		TextView txtRealCashBonuslabel;
		TextView txtRealCashBonusvalue;
		TextView txtFreerollBonuslabel;
		TextView txtFreerollBonusvalue;
		TextView txttourneyticketslabel;
		TextView txttourneyticketsvalue;


        TextView txtCreditCard;
		TextView txtDebitCard;
        TextView txtNetBanking;
		TextView txtBonusCodeDetails;
        TextView txtOnlineWallet;

        RelativeLayout rlCreditCard;
		RelativeLayout rlDebitCard;
		RelativeLayout rlNetBanking;
        RelativeLayout rlOnlineWallet;

        TextView btnCreditCardContinue;
		TextView btnDebitCardContinue;
        TextView btnNetBankingContinue;
        TextView btnOnlineWalletContinue;

        Spinner spCreditCard;
        Spinner spDebitCard;
		Spinner spNetBanking;
        Spinner spOnlineWallet;

        ArrayAdapter creditCardAdapter;
		ArrayAdapter debitCardAdapter; 
        ArrayAdapter netBankingAdapter;
        ArrayAdapter onlineWalletAdapter;

		TableRow trUnclaimedBonus;
		TableRow trRealCashBonus;
		TableRow tr13UnclaimedBonus;
		TableRow tr13RealCashBonus;
		TableRow tr21UnclaimedBonus;
		TableRow tr21RealCashBonus;
		TableRow trFreerollBonus;
		TableRow trTickets;
		TableLayout tblBonusCodedetails;

		LinearLayout pnlCreditCard;
		LinearLayout pnlDebitCard;
		LinearLayout pnlNetBanking;
		LinearLayout llBonusCodeDetails;
        LinearLayout pnlOnlineWallet;

        /// <summary>
        /// Wallets returned by the view model. It stays null until GetOnlineList's await finishes,
        /// and until then GetOnlineWalletList yields only its placeholder.
        /// </summary>
        List<ImagesList> walletList;

		/// <summary>
		/// Typed access to the MvvmCross ViewModel. The cast throws if a different view model type
		/// was bound.
		/// </summary>
		public PaymentMethodsViewModel vm
		{
			get { return (PaymentMethodsViewModel)ViewModel; }
			set { ViewModel = value; }
		}
       

        /// <summary>
        /// Fonts are loaded before BindInfo because the spinner adapters and SetFonts take
        /// typefaceAvanti. SetDefaultTabToOpen runs after BindInfo, so the panel visibility it sets
        /// comes after the preselection made from last_payment_mode.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // BindingInflate inflates the layout and applies its MvvmCross bindings against this
            // fragment's binding context. The null parent means the view is not attached to
            // container here.
            vw = this.BindingInflate(Resource.Layout.payment_methods_layout, null);

            if (vw != null)
            {
				typefaceAvanti = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
                typefacePaddington = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");

                BindInfo();
                SetDefaultTabToOpen();
            }
            return vw;
        }
        public override void OnResume()
        {
            base.OnResume();
            // The reference is taken again here so it follows the current host activity after the
            // fragment resumes.
            mActivity = Activity;
        }
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }

        /// <summary>
        /// Updates the lobby header each time the fragment starts. It uses Activity directly, so
        /// the host must be a LobbyView or the cast throws.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            ((LobbyView)Activity).UpdateNavigationHeader("CHOOSE PAYMENT METHOD", "", "");            
        }
        /// <summary>
        /// Wires the whole screen in a fixed order. Each panel starts Gone, so the first click on
        /// its header expands it. Adapters whose item lists are fixed are attached at once, while
        /// the net banking list needs the buy-chip model and the wallet list arrives
        /// asynchronously. When a buy-chip model exists, the bonus table, the payable amount and
        /// the last used payment method are restored.
        /// </summary>
        private void BindInfo()
        {
            // Starts the wallet fetch without waiting for it. The wallet adapter is attached
            // later, when the view model's task completes.
            GetOnlineList();
            llBonusCodeDetails = vw.FindViewById<LinearLayout>(Resource.Id.bonuscodelayout);
            txtBonusCodeDetails = vw.FindViewById<TextView>(Resource.Id.txtBonusCode);
            tblBonusCodedetails = vw.FindViewById<TableLayout>(Resource.Id.tblBonusCodedetails);

            txttotalpayableamountlabel = vw.FindViewById<TextView>(Resource.Id.txttotalpayableamountlabel);
            txttotalpayableamountvalue = vw.FindViewById<TextView>(Resource.Id.txttotalpayableamountvalue);

            txtUnclaimedBonuslabel = vw.FindViewById<TextView>(Resource.Id.txtUnclaimedBonuslabel);
            txtUnclaimedBonusvalue = vw.FindViewById<TextView>(Resource.Id.txtUnclaimedBonusvalue);
            txtRealCashBonuslabel = vw.FindViewById<TextView>(Resource.Id.txtRealCashBonuslabel);
            txtRealCashBonusvalue = vw.FindViewById<TextView>(Resource.Id.txtRealCashBonusvalue);
            txtFreerollBonuslabel = vw.FindViewById<TextView>(Resource.Id.txtFreerollBonuslabel);
            txtFreerollBonusvalue = vw.FindViewById<TextView>(Resource.Id.txtFreerollBonusvalue);

            trUnclaimedBonus = vw.FindViewById<TableRow>(Resource.Id.trUnclaimedBonus);
            trRealCashBonus = vw.FindViewById<TableRow>(Resource.Id.trRealCashBonus);

            tr13UnclaimedBonus = vw.FindViewById<TableRow>(Resource.Id.tr13UnclaimedBonus);
            tr13RealCashBonus = vw.FindViewById<TableRow>(Resource.Id.tr13RealCashBonus);

            tr21UnclaimedBonus = vw.FindViewById<TableRow>(Resource.Id.tr21UnclaimedBonus);
            tr21RealCashBonus = vw.FindViewById<TableRow>(Resource.Id.tr21RealCashBonus);

            trFreerollBonus = vw.FindViewById<TableRow>(Resource.Id.trFreerollBonus);
            trTickets = vw.FindViewById<TableRow>(Resource.Id.trTickets);
            txttourneyticketslabel = vw.FindViewById<TextView>(Resource.Id.txttourneyticketslabel);
            txttourneyticketsvalue = vw.FindViewById<TextView>(Resource.Id.txttourneyticketsvalue);

            rlCreditCard = vw.FindViewById<RelativeLayout>(Resource.Id.rlCreditCard);
            txtCreditCard = vw.FindViewById<TextView>(Resource.Id.txtCreditCard);
            imgCreditCard = vw.FindViewById<ImageView>(Resource.Id.imgCreditCard);
            pnlCreditCard = vw.FindViewById<LinearLayout>(Resource.Id.pnlCreditCard);
            spCreditCard = vw.FindViewById<Spinner>(Resource.Id.spCreditCard);
            btnCreditCardContinue = vw.FindViewById<TextView>(Resource.Id.btnCreditCardContinue);

            rlDebitCard = vw.FindViewById<RelativeLayout>(Resource.Id.rlDebitCard);
            txtDebitCard = vw.FindViewById<TextView>(Resource.Id.txtDebitCard);
            imgDebitCard = vw.FindViewById<ImageView>(Resource.Id.imgDebitCard);
            pnlDebitCard = vw.FindViewById<LinearLayout>(Resource.Id.pnlDebitCard);
            spDebitCard = vw.FindViewById<Spinner>(Resource.Id.spDebitCard);
            btnDebitCardContinue = vw.FindViewById<TextView>(Resource.Id.btnDebitCardContinue);

            rlNetBanking = vw.FindViewById<RelativeLayout>(Resource.Id.rlNetBanking);
            txtNetBanking = vw.FindViewById<TextView>(Resource.Id.txtNetBanking);
            imgNetBanking = vw.FindViewById<ImageView>(Resource.Id.imgNetBanking);
            pnlNetBanking = vw.FindViewById<LinearLayout>(Resource.Id.pnlNetBanking);
            spNetBanking = vw.FindViewById<Spinner>(Resource.Id.spNetBanking);
            btnNetBankingContinue = vw.FindViewById<TextView>(Resource.Id.btnNetBankingContinue);

            rlOnlineWallet = vw.FindViewById<RelativeLayout>(Resource.Id.rlOnlineWallet);
            txtOnlineWallet = vw.FindViewById<TextView>(Resource.Id.txtOnlineWallet);
            imgOnlineWallet = vw.FindViewById<ImageView>(Resource.Id.imgOnlineWallet);
            pnlOnlineWallet = vw.FindViewById<LinearLayout>(Resource.Id.pnlOnlineWallet);
            spOnlineWallet = vw.FindViewById<Spinner>(Resource.Id.spOnlineWallet);
            btnOnlineWalletContinue = vw.FindViewById<TextView>(Resource.Id.btnOnlineWalletContinue);

            imgBonusCodeDetails= vw.FindViewById<ImageView>(Resource.Id.imgBonusCode);
			// The label and its enclosing layout share one handler, so a tap on either toggles the
			// bonus table.
			txtBonusCodeDetails.Click += txtBonusCodeDetails_Click;
			llBonusCodeDetails.Click += txtBonusCodeDetails_Click;

			// Starting hidden matters because rlCreditCard_Click expands only when it finds the
			// panel Gone.
			pnlCreditCard.Visibility = ViewStates.Gone;

            // Position 0 of the list is the "Select Credit Card" placeholder. The Continue
            // handlers treat position 0 as no choice and index into a fresh copy of this same
            // list.
            creditCardAdapter = new CustomSpinnerAdapter(mActivity, Resource.Layout.phone_control_country_spinner_item, GetCreditCardList(), typefaceAvanti);
            creditCardAdapter.SetDropDownViewResource(Resource.Layout.phone_countries_spinner_dropdown_item);

            spCreditCard.Adapter = creditCardAdapter;
            spCreditCard.ItemSelected += spCreditCard_ItemSelected;           

            btnCreditCardContinue.Click += btnCreditCardContinue_Click;
			rlCreditCard.Click += rlCreditCard_Click;

			pnlDebitCard.Visibility = ViewStates.Gone;

            debitCardAdapter = new CustomSpinnerAdapter(mActivity, Resource.Layout.phone_control_country_spinner_item, GetDebitCardList(), typefaceAvanti);
            debitCardAdapter.SetDropDownViewResource(Resource.Layout.phone_countries_spinner_dropdown_item);

            spDebitCard.Adapter = debitCardAdapter;
			spDebitCard.ItemSelected += spDebitCard_ItemSelected;

			btnDebitCardContinue.Click += btnDebitCardContinue_Click;
			rlDebitCard.Click += rlDebitCard_Click;

			// No net banking adapter is attached yet. It is built further down only when a
			// buy-chip model exists, because GetNetBankingList reads
			// currentBuyChipModel.bank_list.
			pnlNetBanking.Visibility = ViewStates.Gone;
            spNetBanking.ItemSelected += spNetBanking_ItemSelected;			
			btnNetBankingContinue.Click += btnNetBankingContinue_Click;
            rlNetBanking.Click += rlNetBanking_Click;


            pnlOnlineWallet.Visibility = ViewStates.Gone;
            spOnlineWallet.ItemSelected += spOnlineWallet_ItemSelected;            
            btnOnlineWalletContinue.Click += btnOnlineWalletContinue_Click;
            rlOnlineWallet.Click += rlOnlineWallet_Click;

            SetFonts();

            // The bonus table stays hidden when there is no pending purchase. Otherwise it is
            // shown and may be narrowed by the bonus code check below.
            tblBonusCodedetails.Visibility = ViewStates.Gone;
			if (GlobalApp.Current.CashierModel.currentBuyChipModel != null)
			{
                tblBonusCodedetails.Visibility = ViewStates.Visible;
                // The amount string is inserted as given, in bold with the rupee sign. For
                // example, amount "500" renders as a bold "₹ 500".
                txttotalpayableamountvalue.SetText(Html.FromHtml("<b>₹ " + GlobalApp.Current.CashierModel.currentBuyChipModel.amount + "</b>"),TextView.BufferType.Spannable);
				txttotalpayableamountvalue.Visibility = ViewStates.Visible;
                TableRow totalpayableamount = vw.FindViewById<TableRow>(Resource.Id.totalpayableamountrow);
                totalpayableamount.Visibility = ViewStates.Visible;				

				// With a bonus code, the details section is shown already expanded with an up
				// arrow, matching the visible table. Without one, the whole section is hidden.
				if (!string.IsNullOrEmpty(GlobalApp.Current.CashierModel.currentBuyChipModel.bonuscode))
				{
					llBonusCodeDetails.Visibility = ViewStates.Visible;                    
					tblBonusCodedetails.Visibility = ViewStates.Visible;
					imgBonusCodeDetails.SetBackgroundResource(Resource.Drawable.arrow_up);
				}
				else
				{
					llBonusCodeDetails.Visibility = ViewStates.Gone;
				}
				netBankingAdapter = new CustomSpinnerAdapter(mActivity, Resource.Layout.phone_control_country_spinner_item, GetNetBankingList(), typefaceAvanti);
				netBankingAdapter.SetDropDownViewResource(Resource.Layout.phone_countries_spinner_dropdown_item);

				spNetBanking.Adapter = netBankingAdapter;

				//set default payment method
				if (!string.IsNullOrEmpty(GlobalApp.Current.CashierModel.currentBuyChipModel.last_payment_mode))
				{
					// last_payment_mode is trimmed and lowercased before the comparison, so "
					// Net_Banking " still selects the net banking branch.
					if (GlobalApp.Current.CashierModel.currentBuyChipModel.last_payment_mode.Trim().ToLower().Equals("net_banking"))
					{
						// The click handlers ignore sender and args, so passing null simply reuses
						// the toggle. The panel was Gone, so the call expands it and computes its
						// bonus rows.
						rlNetBanking_Click(null, null);
						if (GlobalApp.Current.CashierModel.currentBuyChipModel.bank_list != null)
						{
							// The bank is looked up by bank_id. The spinner position is then found
							// in bank_list sorted by bank_name, the same order that
							// GetNetBankingList uses.
							if (GlobalApp.Current.CashierModel.currentBuyChipModel.bank_list.Any(b => b.bank_id.Equals(GlobalApp.Current.CashierModel.currentBuyChipModel.last_bank_id)))
							{
								var bank = GlobalApp.Current.CashierModel.currentBuyChipModel.bank_list.Where(b => b.bank_id.Equals(GlobalApp.Current.CashierModel.currentBuyChipModel.last_bank_id)).FirstOrDefault();

								if (bank != null)
								{
									// The +1 skips the "Select Bank" placeholder. Example: sorted
									// banks [A, B, C] with last_bank_id matching B give index 1
									// and spinner position 2. Passing false selects the item
									// without animating.
									int index = GlobalApp.Current.CashierModel.currentBuyChipModel.bank_list.OrderBy(b => b.bank_name).ToList().LastIndexOf(bank);
									if (index >= 0)
									{
										spNetBanking.SetSelection(index + 1, false);
									}
								}
							}
						}
					}
					else if (GlobalApp.Current.CashierModel.currentBuyChipModel.last_payment_mode.Trim().ToLower().Equals("credit_card"))
					{
						rlCreditCard_Click(null, null);
						if (!string.IsNullOrEmpty(GlobalApp.Current.CashierModel.currentBuyChipModel.last_card_type))
						{
							// Card types match case-insensitively against the fixed list. Example:
							// last_card_type " visa " finds "VISA" at index 1, and the index > 0
							// check keeps the placeholder from ever being selected.
							if (GetCreditCardList().Any(c => c.ToLower().Equals(GlobalApp.Current.CashierModel.currentBuyChipModel.last_card_type.Trim().ToLower())))
							{
								string card_type = GetCreditCardList().Where(c => c.ToLower().Equals(GlobalApp.Current.CashierModel.currentBuyChipModel.last_card_type.Trim().ToLower())).FirstOrDefault();
								if (!string.IsNullOrEmpty(card_type))
								{
									int index = GetCreditCardList().LastIndexOf(card_type);
									if (index > 0)
									{
										spCreditCard.SetSelection(index, false);
									}
								}
							}
						}
					}
					else if (GlobalApp.Current.CashierModel.currentBuyChipModel.last_payment_mode.Trim().ToLower().Equals("debit_card"))
					{
						rlDebitCard_Click(null, null);
						if (!string.IsNullOrEmpty(GlobalApp.Current.CashierModel.currentBuyChipModel.last_card_type))
						{
							// Same matching as for credit cards, over the longer debit list.
							// Example: "rupay" finds "RUPAY" at index 4.
							if (GetDebitCardList().Any(c => c.ToLower().Equals(GlobalApp.Current.CashierModel.currentBuyChipModel.last_card_type.Trim().ToLower())))
							{
								string card_type = GetDebitCardList().Where(c => c.ToLower().Equals(GlobalApp.Current.CashierModel.currentBuyChipModel.last_card_type.Trim().ToLower())).FirstOrDefault();
								if (!string.IsNullOrEmpty(card_type))
								{
									int index = GetDebitCardList().LastIndexOf(card_type);
									if (index > 0)
									{
										spDebitCard.SetSelection(index, false);
									}
								}
							}
						}
					}
                    else if (GlobalApp.Current.CashierModel.currentBuyChipModel.last_payment_mode.Trim().ToLower().Equals("wallet"))
                    {
                        // The wallet panel is only opened here; no wallet item is preselected.
                        rlOnlineWallet_Click(null, null);
                    }
                    else
					{
						// An unrecognised last_payment_mode falls back to the credit card panel.
						rlCreditCard_Click(null, null);
					}
				}
				else
				{
					// A missing last_payment_mode also opens the credit card panel.
					rlCreditCard_Click(null, null);
				}
			}
			ImmersiveMode();
		}
        /// <summary>
        /// Because the method is async void, BindInfo carries on at once and cannot await it. When
        /// the list arrives, GetOnlineWalletList turns it into sorted names behind a placeholder,
        /// and that list becomes the wallet spinner's adapter.
        /// </summary>
        public async void GetOnlineList()
        {
            walletList = await vm.GetOnlineWalletList();

            onlineWalletAdapter = new CustomSpinnerAdapter(mActivity, Resource.Layout.phone_control_country_spinner_item, GetOnlineWalletList(), typefaceAvanti);
            onlineWalletAdapter.SetDropDownViewResource(Resource.Layout.phone_countries_spinner_dropdown_item);

            spOnlineWallet.Adapter = onlineWalletAdapter;
        }

        /// <summary>
        /// Collapses every panel and then opens exactly one, chosen by
        /// GlobalApp.Current.PaymentMode. This sets visibility directly, with no animation, and
        /// then refreshes the bonus rows for the open panel when a buy-chip model exists.
        /// </summary>
        private void SetDefaultTabToOpen()
		{
			pnlCreditCard.Visibility = ViewStates.Gone;
			pnlDebitCard.Visibility = ViewStates.Gone;
			pnlNetBanking.Visibility = ViewStates.Gone;
            pnlOnlineWallet.Visibility = ViewStates.Gone;

            imgCreditCard.SetImageResource(Resource.Drawable.arrow_down);
			imgDebitCard.SetImageResource(Resource.Drawable.arrow_down);
			imgNetBanking.SetImageResource(Resource.Drawable.arrow_down);
            imgOnlineWallet.SetImageResource(Resource.Drawable.arrow_down);

            // PaymentMode is compared exactly, so case matters here, unlike the trimmed and
            // lowercased last_payment_mode. A null or unknown value reaches the default case and
            // opens credit card.
            switch (GlobalApp.Current.PaymentMode)
			{
				case "credit_card":
					{
                        pnlCreditCard.Visibility = ViewStates.Visible;
						imgCreditCard.SetImageResource(Resource.Drawable.arrow_up);
						break;
					}
				case "debit_card":
					{
                        pnlDebitCard.Visibility = ViewStates.Visible;
						imgDebitCard.SetImageResource(Resource.Drawable.arrow_up);
						break;
					}
				case "net_banking":
					{
                        pnlNetBanking.Visibility = ViewStates.Visible;
						imgNetBanking.SetImageResource(Resource.Drawable.arrow_up);
						break;
					}
                case "wallet":
                    {
                        pnlOnlineWallet.Visibility = ViewStates.Visible;
                        imgOnlineWallet.SetImageResource(Resource.Drawable.arrow_up);
                        break;
                    }
                default:
					{
                        pnlCreditCard.Visibility = ViewStates.Visible;
						imgCreditCard.SetImageResource(Resource.Drawable.arrow_up);
						break;
					}
			}
			if (GlobalApp.Current.CashierModel.currentBuyChipModel != null)
			{
				// After the switch exactly one panel is visible. The nested conditional checks
				// debit, then net banking, then wallet, and falls back to credit card, so the mode
				// passed always matches the open panel.
				BonusCodeDetails(pnlDebitCard.Visibility == ViewStates.Visible ? "debit_card" : pnlNetBanking.Visibility == ViewStates.Visible ? "net_banking" : pnlOnlineWallet.Visibility == ViewStates.Visible ? "wallet" : "credit_card");
			}
		}
        /// <summary>
        /// Accordion toggle: the other three panels are hidden without animation, and this one
        /// expands or collapses. Bonus rows are recomputed only on expand, so a collapse leaves the
        /// rows from the last calculation on screen.
        /// </summary>
        private void rlOnlineWallet_Click(object sender, EventArgs e)
        {
            ImmersiveMode();

            pnlCreditCard.Visibility = ViewStates.Gone;
            imgCreditCard.SetImageResource(Resource.Drawable.arrow_down);

            pnlDebitCard.Visibility = ViewStates.Gone;
            imgDebitCard.SetImageResource(Resource.Drawable.arrow_down);

            pnlNetBanking.Visibility = ViewStates.Gone;
            imgNetBanking.SetImageResource(Resource.Drawable.arrow_down);

            if (pnlOnlineWallet.Visibility == ViewStates.Gone)
            {
                imgOnlineWallet.SetImageResource(Resource.Drawable.arrow_up);
                AnimationUtility.Expand(pnlOnlineWallet);
                BonusCodeDetails("wallet");
            }
            else
            {
                imgOnlineWallet.SetImageResource(Resource.Drawable.arrow_down);
                AnimationUtility.Collapse(pnlOnlineWallet);
            }
        }

        private void btnOnlineWalletContinue_Click(object sender, EventArgs e)
        {
            string walletType = string.Empty;
            // Using <= 0 also rejects -1, the position reported when nothing is selected, for
            // example before the wallet adapter has been attached.
            if (spOnlineWallet.SelectedItemPosition <= 0)
            {
                ((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please select one online wallet.", "ok"));
                return;
            }
            if (GlobalApp.Current.CashierModel.currentBuyChipModel != null)
            {
                // The position indexes a freshly built list. It lines up with the adapter because
                // both come from walletList sorted by name.
                walletType = GetOnlineWalletList()[spOnlineWallet.SelectedItemPosition].ToLower();
                if (!string.IsNullOrEmpty(walletType) && !string.IsNullOrEmpty(GlobalApp.Current.CashierModel.currentBuyChipModel.amount))
                {
                    // The limit is checked only when noncard_limit is present; an unparseable
                    // value leaves 0. Example: amount "2500" with limit "2000" shows "Amount
                    // should be less than or equal to 2000." and stops.
                    if (!string.IsNullOrEmpty(GlobalApp.Current.CashierModel.currentBuyChipModel.noncard_limit))
                    {
                        double amount = 0, noncard_limit = 0;
                        double.TryParse(GlobalApp.Current.CashierModel.currentBuyChipModel.amount, NumberStyles.Float, CultureInfo.InvariantCulture, out amount);
                        double.TryParse(GlobalApp.Current.CashierModel.currentBuyChipModel.noncard_limit, NumberStyles.Float, CultureInfo.InvariantCulture, out noncard_limit);
                        if (amount > noncard_limit)
                        {
                            ((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Amount should be less than or equal to " + noncard_limit + ".", "ok"));
                            return;
                        }
                    }
                    // A wallet payment sends empty card type and bank code, and puts the
                    // lowercased wallet name in walletType.
                    GetPaymentMethod(GlobalApp.Current.CashierModel.currentBuyChipModel.transaction_history_id.ToString(), "wallet","","",walletType);

                }
            }
        }
        /// <summary>
        /// A different wallet can change the wallet offer in CalculateValue, so the bonus rows are
        /// recalculated on each selection while the wallet panel is open.
        /// </summary>
        private void spOnlineWallet_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (pnlOnlineWallet.Visibility == ViewStates.Visible && GlobalApp.Current.CashierModel.currentBuyChipModel != null)
            {
                BonusCodeDetails("wallet");
            }
            ImmersiveMode();
        }

        /// <summary>
        /// Same accordion toggle as the wallet header, with the credit card panel as the one that
        /// expands or collapses.
        /// </summary>
        private void rlCreditCard_Click(object sender, EventArgs e)
		{
			ImmersiveMode();

			pnlDebitCard.Visibility = ViewStates.Gone;
			imgDebitCard.SetImageResource(Resource.Drawable.arrow_down);

			pnlNetBanking.Visibility = ViewStates.Gone;
			imgNetBanking.SetImageResource(Resource.Drawable.arrow_down);

            pnlOnlineWallet.Visibility = ViewStates.Gone;
            imgOnlineWallet.SetImageResource(Resource.Drawable.arrow_down);

            if (pnlCreditCard.Visibility == ViewStates.Gone)
			{
				imgCreditCard.SetImageResource(Resource.Drawable.arrow_up);
				AnimationUtility.Expand(pnlCreditCard);
				BonusCodeDetails("credit_card");
			}
			else
			{
				imgCreditCard.SetImageResource(Resource.Drawable.arrow_down);
                AnimationUtility.Collapse(pnlCreditCard);
            }
        }
        /// <summary>
        /// Rebuilds the bonus summary for one payment mode from the buy-chip model. Every row is
        /// hidden first, so rows from an earlier mode do not linger, and rows are shown again only
        /// for positive totals or a non-empty ticket list. The method reads currentBuyChipModel
        /// without a null check, so callers check for it first.
        /// </summary>
        private void BonusCodeDetails(string payment_mode)
        {
			#region Visibility False
			trUnclaimedBonus.Visibility = ViewStates.Gone;
			trRealCashBonus.Visibility = ViewStates.Gone;

			tr13UnclaimedBonus.Visibility = ViewStates.Gone;
			tr13RealCashBonus.Visibility = ViewStates.Gone;

			tr21UnclaimedBonus.Visibility = ViewStates.Gone;
			tr21RealCashBonus.Visibility = ViewStates.Gone;

			trFreerollBonus.Visibility = ViewStates.Gone;
			trTickets.Visibility = ViewStates.Gone;

			#endregion

			// Totals are summed across all bonus code and promo code entries before any row is
			// shown.
			double unclaimedBonus = 0, realCashBonus = 0, freerollBonus = 0;
			string tickets = string.Empty;

			if (GlobalApp.Current.CashierModel.currentBuyChipModel.bonuscode_details != null)
			{
				foreach (BonuscodeDetail item in GlobalApp.Current.CashierModel.currentBuyChipModel.bonuscode_details)
				{					
					// chip_type picks the bucket. "freeroll" adds to freerollBonus.
					// "promo_awarded" adds to the unclaimed total, labelled Locked Bonus. "promo"
					// adds to the real cash total, labelled Instant Bonus. Any other type is
					// listed as a tournament ticket.
					if (item.chip_type.ToLower().Equals("freeroll"))
					{
						if (item.offer_type.ToLower().Equals("flat"))
						{
							freerollBonus += Convert.ToDouble(item.chips, CultureInfo.InvariantCulture);
						}
						else
						{
							freerollBonus += CalculateValue(GlobalApp.Current.CashierModel.currentBuyChipModel.amount, item, payment_mode);
						}
					}
					else if (item.chip_type.ToLower().Equals("promo_awarded"))
					{
						if (item.offer_type.ToLower().Equals("flat"))
						{
							unclaimedBonus += Convert.ToDouble(item.chips, CultureInfo.InvariantCulture);
						}
						else
						{
							unclaimedBonus += CalculateValue(GlobalApp.Current.CashierModel.currentBuyChipModel.amount, item, payment_mode);
						}
						txtUnclaimedBonuslabel.Text = "Locked Bonus";

					}
					else if (item.chip_type.ToLower().Equals("promo"))
					{
						if (item.offer_type.ToLower().Equals("flat"))
						{
							realCashBonus += Convert.ToDouble(item.chips, CultureInfo.InvariantCulture);
						}
						else
						{
							realCashBonus += CalculateValue(GlobalApp.Current.CashierModel.currentBuyChipModel.amount, item, payment_mode);
						}
						txtRealCashBonuslabel.Text = "Instant Bonus";
					}
					else
					{
						// Only flat offers are listed as tickets; other offer types of unknown
						// chip types add nothing.
						if (item.offer_type.ToLower().Equals("flat"))
						{
							// Each ticket is appended as "name(chips)<br/>". Two tickets produce
							// "Gold(1)<br/>Silver(2)<br/>".
							tickets += item.chip_type + "(" + item.chips + ")<br/>";
						}
					}
				}
			}

			// Promo code entries add ucb_awarded to the unclaimed total and amount to the real
			// cash total. A value that does not parse, or is not positive, adds nothing.
			if (GlobalApp.Current.CashierModel.currentBuyChipModel.promocode_details != null)
            {
                foreach (PromocodeDetail item in GlobalApp.Current.CashierModel.currentBuyChipModel.promocode_details)
                {
                    double ucb = 0, bonusinperc = 0;

                    double.TryParse(item.amount, NumberStyles.Float, CultureInfo.InvariantCulture, out bonusinperc);
                    double.TryParse(item.ucb_awarded, NumberStyles.Float, CultureInfo.InvariantCulture, out ucb);

                    if (ucb > 0)
                    {
                        unclaimedBonus += ucb;                        
                    }
                    if (bonusinperc > 0)
                    {
                        realCashBonus += bonusinperc;                        
                    }
                }
            }

            // Each total is written in bold with the rupee sign, and its row is shown only when
            // the total is above zero.
            if (unclaimedBonus > 0)
			{
                txtUnclaimedBonusvalue.SetText(Html.FromHtml("<b>₹ " + unclaimedBonus + "</b>"), TextView.BufferType.Spannable);
                trUnclaimedBonus.Visibility = ViewStates.Visible;
			}
			if (realCashBonus > 0)
			{
                txtRealCashBonusvalue.SetText(Html.FromHtml("<b>₹ " + realCashBonus + "</b>"), TextView.BufferType.Spannable);
                trRealCashBonus.Visibility = ViewStates.Visible;
			}
			if (freerollBonus > 0)
			{
                txtFreerollBonusvalue.SetText(Html.FromHtml("<b>₹ " + freerollBonus + "</b>"), TextView.BufferType.Spannable);
                trFreerollBonus.Visibility = ViewStates.Visible;
			}
			if (!string.IsNullOrEmpty(tickets))
			{
				// Cuts the trailing separator, so "Gold(1)<br/>Silver(2)<br/>" becomes
				// "Gold(1)<br/>Silver(2)".
				tickets = tickets.Substring(0, tickets.LastIndexOf("<br/>"));
                txttourneyticketsvalue.SetText(Html.FromHtml("<b>" + tickets + "</b>"), TextView.BufferType.Spannable);
                trTickets.Visibility = ViewStates.Visible;
			}
		}

		/// <summary>
		/// Returns a percentage of the buy-chip amount, capped at max_chips and rounded up. The
		/// percentage comes from cc_offer, dc_offer or net_offer by mode, or from wallet_offer for
		/// a matching wallet. Example: amount 1000, cc_offer 15, max_chips 100 gives 150, which is
		/// capped to 100. With amount 333, offer 10 and max 100, the result 33.3 is kept and
		/// returned as 34.
		/// </summary>
		private double CalculateValue(string currentAmount, BonuscodeDetail bonus, string payment_mode)
		{
			double result = 0, amount = 0, perncase = 0;
			double maxchips = 0, wallet_offer = 0;
			int wallet_id = 0;

			OnlineWalletType onlineWalletType = default(OnlineWalletType);
			// Any exception inside the try is swallowed, and result is returned as it stood. A
			// failed wallet lookup happens before result is set, so it returns 0.
			try
			{
				double.TryParse(GlobalApp.Current.CashierModel.currentBuyChipModel.amount, NumberStyles.Float, CultureInfo.InvariantCulture, out amount);
				double.TryParse(bonus.max_chips, NumberStyles.Float, CultureInfo.InvariantCulture, out maxchips);

				if (payment_mode.Equals("credit_card"))
				{
					double.TryParse(bonus.cc_offer, NumberStyles.Float, CultureInfo.InvariantCulture, out perncase);
				}
				else if (payment_mode.Equals("debit_card"))
				{
					double.TryParse(bonus.dc_offer, NumberStyles.Float, CultureInfo.InvariantCulture, out perncase);
				}
				else if (payment_mode.Equals("net_banking"))
				{
					double.TryParse(bonus.net_offer, NumberStyles.Float, CultureInfo.InvariantCulture, out perncase);

				}

                // The wallet offer depends on which wallet is selected in the spinner. The name is
                // lowercased and matched by substring to an OnlineWalletType, and stays at the
                // default value when neither name appears.
                if (payment_mode.Equals("wallet"))
                {
                    double.TryParse(bonus.wallet_offer, NumberStyles.Float, CultureInfo.InvariantCulture, out wallet_offer);
                    int.TryParse(bonus.wallet_id, out wallet_id);
                    string walletName = GetOnlineWalletList()[spOnlineWallet.SelectedItemPosition].ToLower();
                    if (walletName.Contains("payu"))
                    {
                        onlineWalletType = OnlineWalletType.PayU;
                    }
                    else if (walletName.Contains("citrus"))
                    {
                        onlineWalletType = OnlineWalletType.Citrus;
                    }
                    // The offer applies only when wallet_id and wallet_offer are positive and
                    // wallet_id is either OnlineWalletType.All or the type matched from the
                    // selected name.
                    if (wallet_id > 0 && wallet_offer > 0 && (wallet_id == (int)OnlineWalletType.All || wallet_id == (int)onlineWalletType))
                    {                        
                        result = (amount * wallet_offer) / 100;
                        // The cap compares the rounded-up value, so 99.2 against max_chips 99 is
                        // capped to 99.
                        if (Math.Ceiling(result) >= maxchips)
						{
							result = maxchips;
						}
                    }
                }
                else
				{
					// An unknown mode leaves perncase at 0, so this branch leaves result at 0.
					if (amount > 0 && perncase > 0)
					{
						result = (amount * perncase) / 100;
						if (Math.Ceiling(result) >= maxchips)
						{
							result = maxchips;
						}
					}
				}
			}
			catch (Exception)
			{
			}
			// Rounding up means any fractional bonus counts as a whole chip.
			return Math.Ceiling(result);
		}
		/// <summary>
		/// Same accordion toggle, for the debit card panel.
		/// </summary>
		private void rlDebitCard_Click(object sender, EventArgs e)
		{
			ImmersiveMode();

			pnlCreditCard.Visibility = ViewStates.Gone;
			imgCreditCard.SetImageResource(Resource.Drawable.arrow_down);

			pnlNetBanking.Visibility = ViewStates.Gone;
			imgNetBanking.SetImageResource(Resource.Drawable.arrow_down);

            pnlOnlineWallet.Visibility = ViewStates.Gone;
            imgOnlineWallet.SetImageResource(Resource.Drawable.arrow_down);

            if (pnlDebitCard.Visibility == ViewStates.Gone)
			{
				imgDebitCard.SetImageResource(Resource.Drawable.arrow_up);
				AnimationUtility.Expand(pnlDebitCard);
				BonusCodeDetails("debit_card");
			}
			else
			{
				imgDebitCard.SetImageResource(Resource.Drawable.arrow_down);
                AnimationUtility.Collapse(pnlDebitCard);
            }
        }
        /// <summary>
        /// Only position 0 is rejected here, unlike the wallet check, which also rejects -1.
        /// </summary>
        private void btnNetBankingContinue_Click(object sender, EventArgs e)
        {
            string bankId = string.Empty;
			string bankName = string.Empty;
            if (spNetBanking.SelectedItemPosition == 0)
            {
				((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please select one bank.", "ok"));
				return;
			}
            if (GlobalApp.Current.CashierModel.currentBuyChipModel != null)
            {
                // The spinner position indexes a rebuilt bank list in the same sorted order as the
                // adapter. The name is then matched case-insensitively back to bank_list to find
                // its bank_id.
                bankName = GetNetBankingList()[spNetBanking.SelectedItemPosition].ToLower();

				if (GlobalApp.Current.CashierModel.currentBuyChipModel.bank_list != null && GlobalApp.Current.CashierModel.currentBuyChipModel.bank_list.Any(c => c.bank_name.ToLower().Equals(bankName.Trim().ToLower())))
				{
					// When no bank name matches, bankId stays empty and the request is still sent
					// with an empty bank code.
					bankId = GlobalApp.Current.CashierModel.currentBuyChipModel.bank_list.Where(c => c.bank_name.ToLower().Equals(bankName.Trim().ToLower())).FirstOrDefault().bank_id;
				}

                if (!string.IsNullOrEmpty(GlobalApp.Current.CashierModel.currentBuyChipModel.amount))
                {

                    double amount = 0, noncard_limit = 0;
                    double.TryParse(GlobalApp.Current.CashierModel.currentBuyChipModel.amount, NumberStyles.Float, CultureInfo.InvariantCulture, out amount);
                    double.TryParse(GlobalApp.Current.CashierModel.currentBuyChipModel.noncard_limit, NumberStyles.Float, CultureInfo.InvariantCulture, out noncard_limit);
                    // Net banking uses noncard_limit, like wallets. Cards use card_limit instead.
                    if (amount > noncard_limit)
                    {
                        ((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Amount should be less than or equal to " + noncard_limit + ".", "ok"));
                        return;
                    }
                    // Net banking sends the bank id as the bank code and leaves card type empty.
                    GetPaymentMethod(GlobalApp.Current.CashierModel.currentBuyChipModel.transaction_history_id.ToString(), "net_banking","",bankId);
				}
            }
        }
		private void rlNetBanking_Click(object sender, EventArgs e)
		{
			ImmersiveMode();

            pnlCreditCard.Visibility = ViewStates.Gone;
			imgCreditCard.SetImageResource(Resource.Drawable.arrow_down);

			pnlDebitCard.Visibility = ViewStates.Gone;
			imgDebitCard.SetImageResource(Resource.Drawable.arrow_down);

            pnlOnlineWallet.Visibility = ViewStates.Gone;
            imgOnlineWallet.SetImageResource(Resource.Drawable.arrow_down);

            if (pnlNetBanking.Visibility == ViewStates.Gone)
			{
				imgNetBanking.SetImageResource(Resource.Drawable.arrow_up);
                AnimationUtility.Expand(pnlNetBanking);
                BonusCodeDetails("net_banking");
            }
			else
			{
				imgNetBanking.SetImageResource(Resource.Drawable.arrow_down);
                AnimationUtility.Collapse(pnlNetBanking);
            }
        }
        /// <summary>
        /// Selecting a bank changes no bonus value here; the handler only reapplies the fullscreen
        /// flags.
        /// </summary>
        private void spNetBanking_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            ImmersiveMode();
        }

        /// <summary>
        /// Checks the debit card choice and card_limit, then sends the lowercased card name, for
        /// example "maestro", as the card type.
        /// </summary>
        private void btnDebitCardContinue_Click(object sender, EventArgs e)
		{
			string debitCard = string.Empty;
			if (spDebitCard.SelectedItemPosition == 0)
			{
				((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please select one debit card.", "ok"));
				return;
			}
			if (GlobalApp.Current.CashierModel.currentBuyChipModel != null)
			{
				debitCard = GetDebitCardList()[spDebitCard.SelectedItemPosition].ToLower();

                if (!string.IsNullOrEmpty(GlobalApp.Current.CashierModel.currentBuyChipModel.amount))
                {
                    double amount = 0, card_limit = 0;
                    double.TryParse(GlobalApp.Current.CashierModel.currentBuyChipModel.amount, NumberStyles.Float, CultureInfo.InvariantCulture, out amount);
                    double.TryParse(GlobalApp.Current.CashierModel.currentBuyChipModel.card_limit, NumberStyles.Float, CultureInfo.InvariantCulture, out card_limit);
                    if (amount > card_limit)
                    {
                        ((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Amount should be less than or equal to " + card_limit + ".", "ok"));
                        return;
                    }
                    GetPaymentMethod(GlobalApp.Current.CashierModel.currentBuyChipModel.transaction_history_id.ToString(), "debit_card", debitCard);                    
				}
			}
		}
		private void spDebitCard_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			ImmersiveMode();
		}
        /// <summary>
        /// Same flow as the debit card handler, over the credit card list. Both card types share
        /// card_limit.
        /// </summary>
        private void btnCreditCardContinue_Click(object sender, EventArgs e)
        {
            string creditCard = string.Empty;
            if (spCreditCard.SelectedItemPosition == 0)
            {
                ((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please select one credit card.", "ok"));
                return;
            }
            if (GlobalApp.Current.CashierModel.currentBuyChipModel != null)
            {
                creditCard = GetCreditCardList()[spCreditCard.SelectedItemPosition].ToLower();

                if (!string.IsNullOrEmpty(GlobalApp.Current.CashierModel.currentBuyChipModel.amount))
                {
                    double amount = 0, card_limit = 0;
                    double.TryParse(GlobalApp.Current.CashierModel.currentBuyChipModel.amount, NumberStyles.Float, CultureInfo.InvariantCulture, out amount);
                    double.TryParse(GlobalApp.Current.CashierModel.currentBuyChipModel.card_limit, NumberStyles.Float, CultureInfo.InvariantCulture, out card_limit);
                    if (amount > card_limit)
                    {
                        string strMsg = "Amount should be less than or equal to " + card_limit + ".";
                        ((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", strMsg, "ok"));
                        return;
                    }
                    GetPaymentMethod(GlobalApp.Current.CashierModel.currentBuyChipModel.transaction_history_id.ToString(), "credit_card", creditCard);                    
                }
            }
        }
        /// <summary>
        /// The loader is shown before the view model call, so it is already visible while the
        /// request runs. Defaults let each caller fill only the field its mode uses.
        /// </summary>
        protected void GetPaymentMethod(string txn_id, string payment_mode, string cardtype = "", string bankcode = "",string walletType="")
        {
            ((LobbyView)mActivity).OnShowLoader(new MonoRummy.Messenger.LobbyLoaderMessage(this, true, "Please Wait..."));
            vm.GetPaymentMethod(txn_id, payment_mode, cardtype, bankcode, walletType, "");
        }
		private void spCreditCard_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            ImmersiveMode();
        }

        /// <summary>
        /// A new list is built on each call. Position 0 is always the placeholder, so spinner
        /// positions from the adapter index straight into it.
        /// </summary>
        public List<string> GetCreditCardList()
        {
            List<string> cardList = new List<string>();
            cardList.Add("Select Credit Card");
            cardList.Add("VISA");
            cardList.Add("MASTER");
            return cardList;
        }
        public List<string> GetDebitCardList()
        {
            List<string> cardList = new List<string>();
            cardList.Add("Select Debit Card");
            cardList.Add("VISA");
            cardList.Add("MASTER");
            cardList.Add("MAESTRO");
            cardList.Add("RUPAY");
            return cardList;
        }
        /// <summary>
        /// Placeholder first, then wallet names sorted by name. With walletList null or empty, only
        /// the placeholder is returned.
        /// </summary>
        public List<string> GetOnlineWalletList()
        {
            List<string> onlinewalletList = new List<string>();
            onlinewalletList.Add("Select Wallet");
           
            if (walletList != null && walletList.Count > 0)
            {
                foreach (var walletname in walletList.OrderBy(a => a.name))
                {
                    onlinewalletList.Add(walletname.name);
                }
            }
			return onlinewalletList;
        }
        /// <summary>
        /// Reads currentBuyChipModel.bank_list directly, so the buy-chip model must not be null
        /// when this is called. Names are sorted to match the preselection in BindInfo.
        /// </summary>
        public List<string> GetNetBankingList()
        {
            List<string> banklist = new List<string>();
            banklist.Add("Select Bank");
			if (GlobalApp.Current.CashierModel.currentBuyChipModel.bank_list != null)
			{
				foreach (var item in GlobalApp.Current.CashierModel.currentBuyChipModel.bank_list.OrderBy(b => b.bank_name))
				{
					banklist.Add(item.bank_name);
				}
			}
            return banklist;
        }
        /// <summary>
        /// ORs the flags onto the decor view's current value, so flags already set are kept. Most
        /// handlers call it so the fullscreen state is set again after each tap or selection.
        /// </summary>
        public void ImmersiveMode()
        {
            var decorView = mActivity.Window.DecorView;
            var uiOptions = (int)decorView.SystemUiVisibility;
            uiOptions |= 0x00000100; // SYSTEM_UI_FLAG_LAYOUT_STABLE
            uiOptions |= 0x00000200; // SYSTEM_UI_FLAG_LAYOUT_HIDE_NAVIGATION
            uiOptions |= 0x00000400; // SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN
            uiOptions |= 0x00000002; // SYSTEM_UI_FLAG_HIDE_NAVIGATION
            uiOptions |= 0x00000004; // SYSTEM_UI_FLAG_FULLSCREEN
            uiOptions |= 0x00001000; // SYSTEM_UI_FLAG_IMMERSIVE_STICKY
            decorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
        }
        /// <summary>
        /// Fonts are applied only when both typefaces loaded. Labels and values use the Avanti
        /// face, while the four Continue buttons use the Paddington face in bold.
        /// </summary>
        private void SetFonts()
        {
            if (typefaceAvanti != null && typefacePaddington != null)
            {
                txttotalpayableamountlabel.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txttotalpayableamountvalue.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

                txtUnclaimedBonuslabel.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtUnclaimedBonusvalue.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtRealCashBonuslabel.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtRealCashBonusvalue.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtFreerollBonuslabel.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtFreerollBonusvalue.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txttourneyticketslabel.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txttourneyticketsvalue.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

                txtBonusCodeDetails.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtCreditCard.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtDebitCard.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtNetBanking.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtOnlineWallet.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);

                btnCreditCardContinue.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
                btnDebitCardContinue.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
                btnNetBankingContinue.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
                btnOnlineWalletContinue.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
            }
        }

		/// <summary>
		/// Toggles the bonus table with the same expand and collapse animation as the panels. Its
		/// arrow is set as a background resource, unlike the panel arrows, which use
		/// SetImageResource.
		/// </summary>
		private void txtBonusCodeDetails_Click(object sender, EventArgs e)
		{
			ImmersiveMode();

			if (tblBonusCodedetails.Visibility == ViewStates.Gone)
			{
                AnimationUtility.Expand(tblBonusCodedetails);
                imgBonusCodeDetails.SetBackgroundResource(Resource.Drawable.arrow_up);
			}
			else
			{
				imgBonusCodeDetails.SetBackgroundResource(Resource.Drawable.arrow_down);
				AnimationUtility.Collapse(tblBonusCodedetails);
			}
		}
	}
}
