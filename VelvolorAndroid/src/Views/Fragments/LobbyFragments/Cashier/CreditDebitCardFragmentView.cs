/*
 * Collects card details for a chip purchase, checks them, and hands the payment to the gateway
 * chosen when the fragment was built. The constructor stores the gateway, the credit/debit mode
 * and the expected card type. OnAttach supplies the LobbyView host. OnCreateView inflates the
 * layout and calls BindInfo, which wires the views and attaches a CardNumberTextWatcher. The pay
 * click validates every field, then takes one of three routes. makePaymentByPayU fills a
 * BillEntity and opens the transaction screen. makePaymentByCitrus awaits the gateway and then
 * shows an alert or opens the redirect URL. makePaymentByTechProcess passes the work to the view
 * model. Amount and payment data come from GlobalApp.Current.CashierModel, which all three routes
 * share.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Java.Lang;
using Java.Util.Regex;
using MonoRummy.Messenger;
using MonoRummy.Model.Cashier;
using MonoRummy.PG;
using MonoRummy.PG.citrus;
using MonoRummy.PG.citrus.Entity;
using MonoRummy.PG.payu.Entity;
using MonoRummy.ViewModels.Cashier;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;
using MonoRummy.Global;
using MonoRummy.Messanger;
using static Android.Widget.TextView;
using Java.Util;
using System.Text.RegularExpressions;
using System.Linq;
using Android.Text;
using Android.Graphics.Drawables;
using System.Threading;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.Cashier
{
    /// <summary>
    /// Build it with the three-argument constructor: BindInfo and the pay handler read paymentSDK,
    /// paymentMode and cardType, and the parameterless constructor leaves them at their default
    /// values.
    /// </summary>
    public class CreditDebitCardFragmentView : MvxFragment<CreditDebitCardViewModel>
    {
        /// <summary>
        /// Hides the base property so callers get the typed view model; the getter casts ViewModel
        /// and the setter writes straight back to it.
        /// </summary>
        public new CreditDebitCardViewModel vm
        {
            get
            {
                return (CreditDebitCardViewModel)ViewModel;
            }
            set
            {
                ViewModel = value;
            }
        }

        /// <summary>
        /// Root view from OnCreateView; it is null until the layout has been inflated, and BindInfo
        /// looks up every child through it.
        /// </summary>
        View vw;
        /// <summary>
        /// Set in OnAttach and again in OnResume. It is always cast to LobbyView, so any other host
        /// activity throws InvalidCastException.
        /// </summary>
        Activity mActivity;
        /// <summary>
        /// Chooses the header, hint and gateway card mode: CREDIT takes one branch and every other
        /// value takes the debit branch.
        /// </summary>
        CardPaymentType paymentMode;
        PaymentSDK paymentSDK;
        /// <summary>
        /// The card brand this screen expects; the pay click rejects a number whose detected type
        /// differs, even when the number is otherwise valid.
        /// </summary>
        CardType cardType;

		/// <summary>
		/// Loaded from assets in OnCreateView; SetFonts applies them only when both Avanti and
		/// Paddington loaded.
		/// </summary>
		Typeface typefaceAvanti, typefacePaddington, typefacePaddingtonBold;

        View vwCreditCard;

        ImageView imgBankingBack, imgBankingLobby;
		/// <summary>
		/// The er* labels are error messages. They are hidden on bind and at the start of each pay
		/// click, then shown by whichever checks fail.
		/// </summary>
		TextView erCreditCardNumber, lblExpiryDate, erExpiryDate, lblCVV, erCVV, erCreditCardHolderName, btnCreditCardPay;
		EditText txtCreditCardNumber, txtMonth, txtYear, txtCVV, txtCreditCardHolderName;
		TextView lbltxtPayableAmount, txtPayableAmount;
        LinearLayout llSubPopUpHolder;

        //For Canceling Request
        public CancellationTokenSource tokenSource;

        public CreditDebitCardFragmentView():base()
        {
            //ctor
        }

        public CreditDebitCardFragmentView(PaymentSDK currentPaymentSDK, CardPaymentType currentPaymentMode, CardType currentCardType) : base()
        {
            paymentSDK = currentPaymentSDK;
            paymentMode = currentPaymentMode;
            cardType = currentCardType;
        }

        /// <summary>
        /// The fragment lifecycle runs OnAttach before this method, so mActivity is already set
        /// when its assets are read for the fonts. The fonts are reloaded every time the view is
        /// recreated.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Inflated with MvvmCross binding and no parent; the fragment manager attaches the
            // returned view itself.
            vw = this.BindingInflate(Resource.Layout.credit_debit_card_view, null);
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
            // Refreshes the host reference so later handlers use the current activity.
            mActivity = (LobbyView)Activity;
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = (LobbyView)activity;
        }

        public override void OnStart()
        {
            base.OnStart();
        }


        #region BindInfo
        /// <summary>
        /// Must run after vw is inflated: it finds every child first, because the handlers,
        /// SetFonts and the visibility changes below all dereference those fields.
        /// </summary>
        public void BindInfo()
        {
            txtCreditCardNumber = vw.FindViewById<EditText>(Resource.Id.edittextCreditCardNumber);
            txtMonth = vw.FindViewById<EditText>(Resource.Id.edittextMonth);
            txtYear = vw.FindViewById<EditText>(Resource.Id.edittextYear);
            txtCVV = vw.FindViewById<EditText>(Resource.Id.edittextCVV);
            txtCreditCardHolderName = vw.FindViewById<EditText>(Resource.Id.edittextCreditCardHolderName);

            erCreditCardNumber = vw.FindViewById<TextView>(Resource.Id.edittextCreditCardNumberErrorMessage);
            lblExpiryDate = vw.FindViewById<TextView>(Resource.Id.labelExpiryDate);
            erExpiryDate = vw.FindViewById<TextView>(Resource.Id.textviewExpiryDateErrorMessage);
            lblCVV = vw.FindViewById<TextView>(Resource.Id.labelCVV);
            erCVV = vw.FindViewById<TextView>(Resource.Id.edittextCVVErrorMessage);
            erCreditCardHolderName = vw.FindViewById<TextView>(Resource.Id.edittextCreditCardHolderNameErrorMessage);
            btnCreditCardPay = vw.FindViewById<TextView>(Resource.Id.btnCreditCardPay);
			lbltxtPayableAmount = vw.FindViewById<TextView>(Resource.Id.lbltxtPayableAmount);
            txtPayableAmount = vw.FindViewById<TextView>(Resource.Id.txtPayableAmount);
            llSubPopUpHolder = vw.FindViewById<LinearLayout>(Resource.Id.llSubPopUpHolder);


            btnCreditCardPay.Click += btnCreditCardPay_Click;
            // The host activity is passed as the Context so the watcher can look up card-brand
            // drawables from its resources.
            txtCreditCardNumber.AddTextChangedListener(new CardNumberTextWatcher(txtCreditCardNumber, mActivity));
			SetFonts();
            // StateAlwaysHidden keeps the keyboard closed when the window gains focus.
            mActivity.Window.SetSoftInputMode(global::Android.Views.SoftInput.StateAlwaysHidden);
            if (paymentMode.Equals(CardPaymentType.CREDIT))
            {
                ((LobbyView)Activity).UpdateNavigationHeader("Credit Card", "", "");
                txtCreditCardNumber.Hint = "Enter Credit Card No.";
            }
            else
            {
                ((LobbyView)Activity).UpdateNavigationHeader("Debit Card", "", "");
                txtCreditCardNumber.Hint = "Enter Debit Card No.";
            }
            // Invisible rather than Gone keeps each message's space in the layout, so the form
            // does not move when an error appears.
            erCreditCardHolderName.Visibility = ViewStates.Invisible;
            erCreditCardNumber.Visibility = ViewStates.Invisible;
            erExpiryDate.Visibility = ViewStates.Invisible;
            erCVV.Visibility = ViewStates.Invisible;

            // With no current buy-chip model, the amount label and button keep the text from the
            // layout.
            if (GlobalApp.Current.CashierModel.currentBuyChipModel != null)
            {
                txtPayableAmount.SetText(global::Android.Text.Html.FromHtml(string.Format("<b>\u20B9 {0}</b>", GlobalApp.Current.CashierModel.currentBuyChipModel.amount)), TextView.BufferType.Spannable);
                btnCreditCardPay.SetText(global::Android.Text.Html.FromHtml(string.Format("PAY \u20B9 {0} ", GlobalApp.Current.CashierModel.currentBuyChipModel.amount)), TextView.BufferType.Spannable);
            }

            ImmersiveMode();
        }

        /// <summary>
        /// ORs the flags into the current visibility so earlier flags are kept; the sticky
        /// immersive flags hide the status and navigation bars. CloseKeyboard calls this again
        /// after hiding the keyboard.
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
        /// Labels and inputs use Avanti; only the pay button uses Paddington, in bold.
        /// </summary>
        private void SetFonts()
        {
            if (typefaceAvanti != null && typefacePaddington != null)
            {
				lbltxtPayableAmount.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txtPayableAmount.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				txtCreditCardNumber.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtMonth.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtYear.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtCVV.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                txtCreditCardHolderName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                erCreditCardNumber.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblExpiryDate.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                erExpiryDate.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                lblCVV.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                erCVV.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
                erCreditCardHolderName.SetTypeface(typefaceAvanti, TypefaceStyle.Normal);
				btnCreditCardPay.SetTypeface(typefacePaddington, TypefaceStyle.Bold);
            }
		}

        #endregion

        #region Button Events

        /// <summary>
        /// Every check runs without stopping early, so all failing fields show their messages at
        /// once. A later check on the same field replaces that label's earlier text. Gateway
        /// dispatch happens only when every check passes and the detected type matches cardType.
        /// </summary>
        void btnCreditCardPay_Click(object sender, EventArgs e)
        {
            CloseKeyboard();
            erCreditCardHolderName.Visibility = ViewStates.Invisible;
            erCreditCardNumber.Visibility = ViewStates.Invisible;
            erExpiryDate.Visibility = ViewStates.Invisible;
            erCVV.Visibility = ViewStates.Invisible;
            bool isValidationSucess = true;
            if (string.IsNullOrEmpty(txtCreditCardHolderName.Text.Trim()))
            {
                isValidationSucess = false;
                erCreditCardHolderName.Text = "Please enter card holder name.";
                erCreditCardHolderName.Visibility = ViewStates.Visible;
            }
            if (string.IsNullOrEmpty(txtCreditCardNumber.Text.Trim()))
            {
                isValidationSucess = false;
                erCreditCardNumber.Text = "Please enter card number.";
                erCreditCardNumber.Visibility = ViewStates.Visible;
            }
            if (string.IsNullOrEmpty(txtCVV.Text.Trim()))
            {
                isValidationSucess = false;
                erCVV.Text = "Invalid CCV.";
                erCVV.Visibility = ViewStates.Visible;
            }
            if (string.IsNullOrEmpty(txtMonth.Text.Trim())
                || string.IsNullOrEmpty(txtYear.Text.Trim()))
            {
                isValidationSucess = false;
                erExpiryDate.Text = "Please enter expiry date.";
                erExpiryDate.Visibility = ViewStates.Visible;
            }
            string custName = txtCreditCardHolderName.Text.Trim();
            string cardNumber = txtCreditCardNumber.Text.Trim();
            string ccvVal = txtCVV.Text.Trim();
            // The year is passed through formatExpiryDate only when it is non-empty, and the
            // "month/year" string is parsed even if an earlier check failed; validateCardExpiry
            // then judges the result.
            string month, year = string.Empty;
            month = txtMonth.Text.Trim(); year = txtYear.Text.Trim();
            if (!string.IsNullOrEmpty(year))
            {
                year = CreditCardUtil.formatExpiryDate(year);
            }
            DateTime expDateVal = CreditCardUtil.cardExpiryVal(month + "/" + year);

            // The number must pass IsCardNumberValid and must also map to a known type once
            // normalised; either failure shows the same message.
            if (!MonoRummy.PG.CreditCardUtil.IsCardNumberValid(cardNumber) || CreditCardUtil.findCardType(CreditCardUtil.NormalizeCardNumber(cardNumber)) == CardType.Unknown)
            {
                isValidationSucess = false;
                erCreditCardNumber.Text = "Please enter valid card number.";
                erCreditCardNumber.Visibility = ViewStates.Visible;
            }
            if (!CreditCardUtil.validateCardExpiry(expDateVal))
            {
                isValidationSucess = false;
                erExpiryDate.Text = "Please enter valid expiry date.";
                erExpiryDate.Visibility = ViewStates.Visible;
            }
            // The CVV is checked against type-specific rules only for a known type; an unknown
            // type has already been flagged by the number check above.
            if (CreditCardUtil.findCardType(CreditCardUtil.NormalizeCardNumber(cardNumber)) != CardType.Unknown && !CreditCardUtil.validateCardCVC(ccvVal, CreditCardUtil.findCardType(CreditCardUtil.NormalizeCardNumber(cardNumber))))
            {
                isValidationSucess = false;
                erCVV.Text = "Invalid CCV.";
                erCVV.Visibility = ViewStates.Visible;
            }

            // Any failed check stops here, before the type comparison and before any gateway call.
            if (!isValidationSucess)
            {
                return;
            }

            //Card Type Validation
            if (CreditCardUtil.findCardType(CreditCardUtil.NormalizeCardNumber(cardNumber)) != cardType)
            {
                // A type mismatch shows a host alert instead of an inline error. The message uses
                // the lowercased enum name of the expected cardType.
                string statusMessage = string.Format("Please enter valid {0} card number.", cardType.ToString().ToLower());
                ((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", statusMessage, "ok"));
                return;
            }



            // Every route receives the normalised number. The Citrus route gets a joined
            // "month/year" string; the others get month and year separately. If paymentSDK matches
            // none of the three, the click does nothing further.
            if (paymentSDK.Equals(PaymentSDK.PayU))
            {
                makePaymentByPayU(CreditCardUtil.NormalizeCardNumber(cardNumber), custName, ccvVal, month, year);
            }
            else if (paymentSDK.Equals(PaymentSDK.Citrus))
            {
                makePaymentByCitrus(CreditCardUtil.NormalizeCardNumber(cardNumber), custName, ccvVal, month + "/" + year);
            }
            else if (paymentSDK.Equals(PaymentSDK.TechProcess))
            {
                makePaymentByTechProcess(CreditCardUtil.NormalizeCardNumber(cardNumber), custName, ccvVal, month, year);
            }
        }

        /// <summary>
        /// Hides the keyboard for whichever input has focus, using that field's window token, then
        /// reapplies immersive mode.
        /// </summary>
        void CloseKeyboard()
        {
            if (txtCreditCardHolderName != null && txtCreditCardHolderName.IsFocused)
            {
                ((InputMethodManager)this.mActivity.GetSystemService(global::Android.Content.Context.InputMethodService)).HideSoftInputFromWindow(txtCreditCardHolderName.WindowToken, 0);
            }
            if (txtCreditCardNumber != null && txtCreditCardNumber.IsFocused)
            {
                ((InputMethodManager)this.mActivity.GetSystemService(global::Android.Content.Context.InputMethodService)).HideSoftInputFromWindow(txtCreditCardNumber.WindowToken, 0);
            }
            if (txtMonth != null && txtMonth.IsFocused)
            {
                ((InputMethodManager)this.mActivity.GetSystemService(global::Android.Content.Context.InputMethodService)).HideSoftInputFromWindow(txtMonth.WindowToken, 0);
            }
            if (txtYear != null && txtYear.IsFocused)
            {
                ((InputMethodManager)this.mActivity.GetSystemService(global::Android.Content.Context.InputMethodService)).HideSoftInputFromWindow(txtYear.WindowToken, 0);
            }
            if (txtCVV != null && txtCVV.IsFocused)
            {
                ((InputMethodManager)this.mActivity.GetSystemService(global::Android.Content.Context.InputMethodService)).HideSoftInputFromWindow(txtCVV.WindowToken, 0);
            }

            ImmersiveMode();
        }

        #endregion

        /// <summary>
        /// Fills the object from BillEntity.getInstance() with the current payment model and the
        /// entered card data, then asks the host for the transaction screen with an empty URL.
        /// Nothing in this method sends the data anywhere.
        /// </summary>
        public void makePaymentByPayU(string ccnum, string ccname, string ccvv, string ccexpmon, string ccexpyear)
        {
            BillEntity billEntity = BillEntity.getInstance();

            billEntity.txnid = GlobalApp.Current.CashierModel.currentPaymentModel.txnid;
            billEntity.hash = GlobalApp.Current.CashierModel.currentPaymentModel.hash;
            billEntity.key = GlobalApp.Current.CashierModel.currentPaymentModel.key;
            billEntity.action = GlobalApp.Current.CashierModel.currentPaymentModel.action;
            billEntity.amount = GlobalApp.Current.CashierModel.currentPaymentModel.amount;
            billEntity.firstname = GlobalApp.Current.CashierModel.currentPaymentModel.firstname;
            billEntity.email = GlobalApp.Current.CashierModel.currentPaymentModel.email;
            billEntity.phone = GlobalApp.Current.CashierModel.currentPaymentModel.phone;
            billEntity.productinfo = GlobalApp.Current.CashierModel.currentPaymentModel.productinfo;
            billEntity.surl = GlobalApp.Current.CashierModel.currentPaymentModel.surl;
            billEntity.furl = GlobalApp.Current.CashierModel.currentPaymentModel.furl;
            billEntity.curl = GlobalApp.Current.CashierModel.currentPaymentModel.furl;
            // Fields that this form does not collect are set to empty strings rather than left
            // unset.
            billEntity.lastname = "";
            billEntity.address1 = "";
            billEntity.address2 = "";
            billEntity.city = "";
            billEntity.state = "";
            billEntity.country = "";
            billEntity.zipcode = "";
            billEntity.udf1 = "";
            billEntity.udf2 = "";
            billEntity.udf3 = "";
            billEntity.udf4 = "";
            billEntity.udf5 = "";
            //Card Payment Mode Option
            if (paymentMode.Equals(CardPaymentType.DEBIT))
            {
                // The DEBIT mode sends "DC" and every other mode sends "CC"; drop_category is the
                // same in both branches.
                billEntity.pg = "DC";
                billEntity.drop_category = "CASH,EMI,NB,COD"; //drop_category
            }
            else
            {
                billEntity.pg = "CC";
                billEntity.drop_category = "CASH,EMI,NB,COD";
            }            
            billEntity.ccnum = ccnum;
            billEntity.ccname = ccname;
            billEntity.ccvv = ccvv;
            billEntity.ccexpmon = ccexpmon;
            // The year is the value after formatExpiryDate, not the raw text that was typed.
            billEntity.ccexpyr = ccexpyear;
            billEntity.custom_note = "";
            billEntity.note_category = "";
            //enforce_paymethod
            billEntity.enforce_paymethod = "";//CC,TELEPHONIC,ENTERPRISE

            ((LobbyView)mActivity).OnGoToTransactionScreen(new OnGoToTransactionScreenMessage(this, PaymentSDK.PayU, string.Empty));
        }

        /// <summary>
        /// async void, so an exception thrown before or by the awaited call is not returned to the
        /// click handler. The loader is shown first and hidden in both result branches. Each call
        /// replaces tokenSource, which is public so the pending request can be cancelled from
        /// outside.
        /// </summary>
        async public void makePaymentByCitrus(string ccnum, string ccname, string ccvv, string expiryDate)
        {
            ((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));
            tokenSource = new CancellationTokenSource();
            CancellationToken ct = tokenSource.Token;
            // Obtains the gateway through its static factory, passing null.
            CitrusGateway gateway = CitrusGateway.GetGateway(null);
            PaymentModeEntity paymentModeEntity = new PaymentModeEntity();
            paymentModeEntity.mode = "card";
            paymentModeEntity.cardNumber = ccnum;
            paymentModeEntity.cardHolder = ccname;
            paymentModeEntity.cardExpiry = expiryDate;
            paymentModeEntity.cardCvv = ccvv;

            //Card Payment Mode Option
            if (paymentMode.Equals(CardPaymentType.DEBIT))
            {
                paymentModeEntity.cardType = "debit";
            }
            else
            {
                paymentModeEntity.cardType = "credit";
            }
            paymentModeEntity.bankCode = "";
            paymentModeEntity.bankName = "";

            //custom parameter key
            Dictionary<string, string> custParams = new Dictionary<string, string>();

            //cutom parameter
            if (GlobalApp.Current.CashierModel.currentPaymentModel.citrusCustomParamCount != 0)
            {
                // Custom parameters are added only when the count is non-zero, and then exactly
                // two pairs are added. If both names are equal, Dictionary.Add throws
                // ArgumentException.
                custParams.Add(GlobalApp.Current.CashierModel.currentPaymentModel.citrusCustomParamsName1, GlobalApp.Current.CashierModel.currentPaymentModel.citrusCustomParamsValue1);
                custParams.Add(GlobalApp.Current.CashierModel.currentPaymentModel.citrusCustomParamsName2, GlobalApp.Current.CashierModel.currentPaymentModel.citrusCustomParamsValue2);
            }


            //paymetn service call to generate url for payment
            var response = await gateway.makePayment(ct, GlobalApp.Current.CashierModel.currentPaymentModel, paymentModeEntity, custParams);
            // A null response or a non-empty error string counts as failure. Both branches hide
            // the loader before anything else.
            if (response == null || !string.IsNullOrEmpty(response.error))
            {
                mActivity.RunOnUiThread(() =>
                {
                    // Any exception in this block is caught and discarded rather than propagated.
                    try
                    {
                        ((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, false, ""));
                        // Joins the error and message with a hyphen; for example, error "E1" and
                        // message "Declined" give "E1-Declined".
                        string statusMessage = string.Format("{0}-{1}", response.error, response.message);
                        ((LobbyView)mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", statusMessage, "ok"));
                    }
                    catch (System.Exception)
                    {

                    }

                });


            }
            else
            {
                mActivity.RunOnUiThread(() =>
                {
                    try
                    {
                        ((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, false, ""));

                        // The host opens the redirect URL only when pgRespCode is 0 and the URL is
                        // non-empty. Otherwise the loader is hidden and the user sees nothing
                        // more.
                        if (response.pgRespCode == 0 && !string.IsNullOrEmpty(response.redirectUrl) && mActivity != null)
                        {
                            ((LobbyView)mActivity).OnGoToTransactionScreen(new OnGoToTransactionScreenMessage(this, PaymentSDK.Citrus, response.redirectUrl));
                        }
                    }
                    catch (System.Exception)
                    {

                    }

                });
            }
        }


        /// <summary>
        /// Shows the loader and hands the card data to the view model. This method does not hide
        /// the loader again.
        /// </summary>
        private void makePaymentByTechProcess(string ccnum, string ccname, string ccvv, string expiryMonth, string expiryYear)
        {
            ((LobbyView)mActivity).OnShowLoader(new LobbyLoaderMessage(this, true, "Please Wait..."));
            vm.makePaymentByTechProcess(ccnum, ccname, ccvv, expiryMonth, expiryYear);
        }


    }

    /// <summary>
    /// Derives from Java.Lang.Object so Android can call it as a text watcher. Android calls
    /// OnTextChanged before AfterTextChanged, so limit is updated from the current text before
    /// AfterTextChanged uses it to cut the formatted value.
    /// </summary>
    public class CardNumberTextWatcher : Java.Lang.Object, global::Android.Text.ITextWatcher, global::Android.Text.INoCopySpan
    {
        private EditText _edt;
        private Context _context;
        /// <summary>
        /// Maximum field length, separators included. It is 0 until the first OnTextChanged call
        /// and 20 while the type is unknown.
        /// </summary>
        int limit;

        /// <summary>
        /// Initializes a new instance of the <see cref="CardNumberTextWatcher"
        /// /> class.
        /// </summary>
        /// <param name="edt">Edt.</param>
        /// <param name="context">Context.</param>
        public CardNumberTextWatcher(EditText edt, Context context)
        {
            this._edt = edt;
            this._context = context;
        }

        /// <summary>
        /// After the text changed.
        /// </summary>
        /// <param name="s">S.</param>
        public void AfterTextChanged(IEditable s)
        {
            // Reformats only non-empty text that matches CODE_PATTERN. The text is normalised
            // first, then formatted by formatNumbersAsCode.
            if (s.Length() > 0 && System.Text.RegularExpressions.Regex.IsMatch(s.ToString(), CreditCardUtil.CODE_PATTERN))
            {

                string result = CreditCardUtil.formatNumbersAsCode(CreditCardUtil.NormalizeCardNumber(s.ToString()));
                // Setting Text fires this watcher again, so it is detached during the rewrite to
                // avoid recursion and attached again at the end.
                _edt.RemoveTextChangedListener(this);
                // A result longer than limit is cut to limit characters. In both branches the
                // cursor is placed at the end of the new text.
                if (result.Length > limit)
                {
                    _edt.Text = result.Substring(0, limit);
                    _edt.SetSelection(limit);
                }
                else
                {
                    _edt.Text = result;
                    _edt.SetSelection(result.Length);
                }
                _edt.AddTextChangedListener(this);
            }
        }

        /// <summary>
        /// Befores the text changed.
        /// </summary>
        /// <param name="arg0">Arg0.</param>
        /// <param name="start">Start.</param>
        /// <param name="count">Count.</param>
        /// <param name="after">After.</param>
        public void BeforeTextChanged(ICharSequence arg0, int start, int count, int after)
        {

        }

        /// <summary>
        /// Ons the text changed.
        /// </summary>
        /// <param name="s">S.</param>
        /// <param name="start">Start.</param>
        /// <param name="before">Before.</param>
        /// <param name="count">Count.</param>
        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            // Strips spaces so type detection sees digits only; "4111 1111" becomes "41111111".
            var data = "";
            if (s.ToString().Contains(" "))
            {
                data = s.ToString().Replace(" ", "");
            }
            else
            {
                data = s.ToString();
            }

            try
            {
                CardType cardType = CreditCardUtil.findCardType(data);
                if (cardType != CardType.Unknown)
                {
                    //get Card length
                    double codecount = System.Math.Ceiling((double)data.Length / 4);
                    var card = CreditCardUtil.cardFromType(cardType);
                    if (card != null && card.Count > 0)
                    {
                        // The limit is the largest Length among the entries for this type plus
                        // codecount; a largest Length of 16 with 9 digits typed gives 16 + 3 = 19.
                        limit = card.Select(r => r.Length).Max() + (int)codecount;
                        // SetFilters replaces all existing filters on the field with this single
                        // length filter.
                        _edt.SetFilters(new global::Android.Text.IInputFilter[] { new global::Android.Text.InputFilterLengthFilter(limit) });
                    }


                    // Looks up a drawable named after the lowercased type. An id of 0 means there
                    // is no such drawable, and the current icon is left unchanged.
                    int id = _context.Resources.GetIdentifier(cardType.ToString().ToLower(), "drawable", _context.PackageName);
                    if (id > 0)
                    {
                        _edt.SetCompoundDrawablesWithIntrinsicBounds(null, null, _context.Resources.GetDrawable(id), null);
                    }

                }
                else
                {
                    // An unknown type gets a fixed limit of 20 and a matching filter, and the
                    // brand icon is removed.
                    limit = 20;
                    _edt.SetFilters(new global::Android.Text.IInputFilter[] { new global::Android.Text.InputFilterLengthFilter(20) });
                    _edt.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
                }
            }
            catch (System.Exception ex)
            {
                // If anything above throws, only the icon is cleared; limit and the filters keep
                // whatever was last set.
                _edt.SetCompoundDrawables(null, null, null, null);
            }

        }
    }
}
