/*
 * Runs the cashier screen where the player picks how to pay for a chip purchase: card details, a
 * UPI address, a paged grid of banks or a paged grid of wallets. OnAttach stores the host
 * activity, OnCreateView inflates the bound layout and loads fonts, and BindInfo finds the
 * widgets, wires handlers and starts the async load of the bank and wallet lists into
 * Paginator-backed grids. The chosen method is held in paymentMethodSelected together with bankId
 * and walletId, and each selection handler clears the other grid's highlight and id. Pay Now first
 * settles conflicting input through a yes/no popup, then validates the chosen method and passes
 * the transaction id and method details to the view model through GetPaymentMethod.
 * makePaymentByPayU later copies the shared payment model and the stored card fields into the
 * BillEntity instance and asks the lobby activity to open the transaction screen.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MonoRummy.Messanger;
using MonoRummy.Messenger;
using MonoRummy.Model.Cashier;
using MonoRummy.PG.payu.Entity;
using MonoRummy.PG;
using MonoRummy.ViewModels.Cashier;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;
using Velvolor.Android.Adapters;
using Square.Picasso;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using System.Threading;
using MonoRummy.Global;
using Android.Content;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.Cashier
{
    public class PaymentMethodsFragmentViewNew : MvxFragment
    {
        /// <summary>
        /// Root of the inflated layout. BindInfo and SetFonts do all their widget lookups through
        /// it, so it must be set before either of them runs.
        /// </summary>
        private View vw;
        /// <summary>
        /// Host activity, stored by OnAttach and refreshed in OnResume. It supplies font assets,
        /// the layout inflater and system services, and it is cast to LobbyView for popups, alerts,
        /// the loader and navigation.
        /// </summary>
        private Activity mActivity;
        #region FONTTYPE
        /// <summary>
        /// Bold, medium and regular faces, loaded in OnCreateView before BindInfo. SetFonts applies
        /// them only when all three are non-null.
        /// </summary>
        private Typeface typefaceRobotoB, typefaceRobotoM, typefaceRobotoR;
        #endregion

        private TextView amtPayTitle, amtPayValue, titleCreditCard, errorCardNumber, errorCardName,
            errorMonthYear, errorCvv, txtNetBanking, txtOtherBank, txtWallet, txtOtherWallet;
        private EditText cardNumber, cardName, editMonthYear, editCvv, edtvpa;
        private ImageView netLeftArrow, netRightArrow, walletLeftArrow, walletRightArrow, cardTypeImage, imgknowmore;
        private Button paymentPayNow;
        private GridView gvNetBanking, gvWallet;
        private RelativeLayout rlOtherBankBtn, rlOtherWalletBtn, rlNetMiddle, rlWalletMiddle, rlLoaderPayment;
        private LinearLayout llNetBanking, llWallet, llCreditDebit, llPaymentMethods, llNetTop, llNetBottom, llWalletTop, llWalletBottom;

        /// <summary>
        /// Card values read from the inputs on the most recent card Pay Now attempt. The
        /// parameterless makePaymentByPayU reads them later, so they must be filled before it is
        /// called. month and year change only when the expiry text is non-empty.
        /// </summary>
        private string _cardNumber, cardCVV, cardHolderName, month, year;
        private ProgressBar pcPaymentScreen;
        /// <summary>
        /// Casts the MvvmCross ViewModel to PaymentMethodsViewModel. This class loads the bank and
        /// wallet lists and sends payment requests through it.
        /// </summary>
        public PaymentMethodsViewModel vm
        {
            get { return (PaymentMethodsViewModel)ViewModel; }
            set { ViewModel = value; }
        }

        /// <summary>
        /// Reads and writes the same ViewModel property as vm, but under a different type. The
        /// explicit cast throws if the bound object is not a CreditDebitCardViewModel.
        /// </summary>
        public CreditDebitCardViewModel vmcd
        {
            get { return (CreditDebitCardViewModel)ViewModel; }
            set { ViewModel = value; }
        }

        /// <summary>
        /// Banks in display order. Grid positions map into this list through the page offset, and a
        /// pick from the popup rebuilds it so the picked bank comes first.
        /// </summary>
        private List<ImagesList> bankList = null;
        private List<ImagesList> walletList = null;
        /// <summary>
        /// p pages bankList and p1 pages walletList. Both are replaced whenever a popup pick
        /// reorders their list.
        /// </summary>
        private Paginator p;
        private Paginator p1;
        /// <summary>
        /// Zero-based page indexes. toggleButtons compares them with Paginator.LastPage and 0 to
        /// enable or disable the arrows.
        /// </summary>
        private int currentPage = 0;
        private int walletCurrentPage = 0;
        /// <summary>
        /// Index of the highlighted tile among the grid's current children, not among the whole
        /// list. -1 means nothing has been highlighted yet.
        /// </summary>
        private int previousSelectedPositionBank = -1;
        private int previousSelectedPositionWallet = -1;
        /// <summary>
        /// Holds one of "credit_card", "upi", "wallet" or "net_banking", and Pay Now branches on
        /// it. Starts as card, so typing only card details needs no click to select the method.
        /// </summary>
        private string paymentMethodSelected = "credit_card";
        /// <summary>
        /// Read only by makePaymentByPayU, where DEBIT selects the "DC" gateway code and any other
        /// value selects "CC".
        /// </summary>
        private CardPaymentType paymentMode;
        /// <summary>
        /// Id of the chosen bank or wallet. An empty string means none is chosen, and both the
        /// conflict check and the per-method checks in Pay Now test for that.
        /// </summary>
        public string bankId = string.Empty;
        public string walletId = string.Empty;
        private CardType payCardType = CardType.Unknown;
        /// <summary>
        /// Set to PayU, and the card branch of Pay Now sends its request only while this stays
        /// PayU.
        /// </summary>
        private PaymentSDK paymentSDK = PaymentSDK.PayU;
        public CancellationTokenSource tokenSource = null;
        public IBuyChipEntity buyChipModel;
        private ListView lvOtherBankBtnList;
        private ListView lvOtherWalletBtnList;
        /// <summary>
        /// Set while the bank or the wallet list popup is open, since both use this one flag. The
        /// popup's close button and a list pick clear it.
        /// </summary>
        public bool IsOtherBankPopupVisible;

        /// <summary>
        /// MvvmCross binding inflate, then fonts, then BindInfo. mActivity comes from OnAttach,
        /// which Android calls before OnCreateView, so the asset lookups below can use it.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Passing a null parent inflates the view without attaching it; the fragment manager
            // attaches the returned view.
            vw = this.BindingInflate(Resource.Layout.LayoutPaymentMethods, null);
            if (vw != null)
            {
                typefaceRobotoB = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/Roboto-Bold.ttf");
                typefaceRobotoM = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/Roboto-Medium.ttf");
                typefaceRobotoR = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/Roboto-Regular.ttf");

                BindInfo();
            }
            return vw;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Refreshes the stored activity each time the fragment resumes, so later popups and
            // service lookups use the current host.
            mActivity = this.Activity;
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }

        public override void OnStart()
        {
            // Pushes the screen title and header colour into the lobby activity each time the
            // fragment starts. The cast assumes the host is a LobbyView.
            base.OnStart();
            ((LobbyView)this.Activity).UpdateNavigationHeader("CHOOSE PAYMENT METHOD", "", "#1E8BF1");
        }

        #region CheckPaymentMethods
        /// <summary>
        /// Order matters here. Every widget must be found before GetOnlineList runs, because it
        /// touches rlLoaderPayment and the grids before its first await. It must also happen before
        /// SetFonts and the handler wiring.
        /// </summary>
        private void BindInfo()
        {
            // Puts a Picasso instance for this activity on the shared GameApplication object
            // before any grid adapter is created.
            GameApplication.Current.picasso = Picasso.With(mActivity);
            amtPayTitle = vw.FindViewById<TextView>(Resource.Id.amtPayTitle);
            amtPayValue = vw.FindViewById<TextView>(Resource.Id.amtPayValue);
            llPaymentMethods = vw.FindViewById<LinearLayout>(Resource.Id.llPaymentMethods);
            imgknowmore = vw.FindViewById<ImageView>(Resource.Id.imgknowmore);
            edtvpa = vw.FindViewById<EditText>(Resource.Id.edtvpa);
            llCreditDebit = vw.FindViewById<LinearLayout>(Resource.Id.llCreditDebit);
            titleCreditCard = vw.FindViewById<TextView>(Resource.Id.titleCreditCard);
            cardNumber = vw.FindViewById<EditText>(Resource.Id.cardNumber);
            errorCardNumber = vw.FindViewById<TextView>(Resource.Id.errorCardNumber);
            cardName = vw.FindViewById<EditText>(Resource.Id.cardName);
            errorCardName = vw.FindViewById<TextView>(Resource.Id.errorCardName);
            editMonthYear = vw.FindViewById<EditText>(Resource.Id.editMonthYear);
            errorMonthYear = vw.FindViewById<TextView>(Resource.Id.errorMonthYear);
            editCvv = vw.FindViewById<EditText>(Resource.Id.editCvv);
            errorCvv = vw.FindViewById<TextView>(Resource.Id.errorCvv);
            cardTypeImage = vw.FindViewById<ImageView>(Resource.Id.cardTypeImage);
            llNetBanking = vw.FindViewById<LinearLayout>(Resource.Id.llNetBanking);
            llNetTop = vw.FindViewById<LinearLayout>(Resource.Id.llNetTop);
            rlNetMiddle = vw.FindViewById<RelativeLayout>(Resource.Id.rlNetMiddle);
            llNetBottom = vw.FindViewById<LinearLayout>(Resource.Id.llNetBottom);
            txtNetBanking = vw.FindViewById<TextView>(Resource.Id.txtNetBanking);
            netLeftArrow = vw.FindViewById<ImageView>(Resource.Id.netLeftArrow);
            netRightArrow = vw.FindViewById<ImageView>(Resource.Id.netRightArrow);
            txtOtherBank = vw.FindViewById<TextView>(Resource.Id.txtOtherBank);
            rlOtherBankBtn = vw.FindViewById<RelativeLayout>(Resource.Id.rlOtherBankBtn);
            gvNetBanking = vw.FindViewById<GridView>(Resource.Id.gvNetBanking);
            llWallet = vw.FindViewById<LinearLayout>(Resource.Id.llWallet);
            llWalletTop = vw.FindViewById<LinearLayout>(Resource.Id.llWalletTop);
            rlWalletMiddle = vw.FindViewById<RelativeLayout>(Resource.Id.rlWalletMiddle);
            llWalletBottom = vw.FindViewById<LinearLayout>(Resource.Id.llWalletBottom);
            txtWallet = vw.FindViewById<TextView>(Resource.Id.txtWallet);
            walletLeftArrow = vw.FindViewById<ImageView>(Resource.Id.walletLeftArrow);
            walletRightArrow = vw.FindViewById<ImageView>(Resource.Id.walletRightArrow);
            txtOtherWallet = vw.FindViewById<TextView>(Resource.Id.txtOtherWallet);
            rlOtherWalletBtn = vw.FindViewById<RelativeLayout>(Resource.Id.rlOtherWalletBtn);
            gvWallet = vw.FindViewById<GridView>(Resource.Id.gvWallet);
            paymentPayNow = vw.FindViewById<Button>(Resource.Id.paymentPayNow);
            pcPaymentScreen = vw.FindViewById<ProgressBar>(Resource.Id.PaymentMethodprogressbar);
            rlLoaderPayment = vw.FindViewById<RelativeLayout>(Resource.Id.RLloadingPaymentMethod);

            // GetOnlineList is async void. It runs synchronously up to its first await and then
            // returns, so the wiring below continues while the bank and wallet lists are still
            // loading.
            GetOnlineList();

            // A tap on the container background hides the soft keyboard for whichever card field
            // has focus.
            llPaymentMethods.Click += (a, b) => { CloseKeyboard(); };

            imgknowmore.Click += Imgknowmore_Click;

            editMonthYear.SetSingleLine(true);

            // Each card input gets its own watcher, tagged with a label that names the field and
            // given the activity.
            cardNumber.AddTextChangedListener(new CreditCardTextWatcher(cardNumber, "Card Number", mActivity));
            cardName.AddTextChangedListener(new CreditCardTextWatcher(cardName, "Card Name", mActivity));
            editMonthYear.AddTextChangedListener(new CreditCardTextWatcher(editMonthYear, "Expiry", mActivity));
            editCvv.AddTextChangedListener(new CreditCardTextWatcher(editCvv, "Cvv", mActivity));

            netLeftArrow.Click += NetLeftArrow_Click;
            netRightArrow.Click += NetRightArrow_Click;
            // Paging starts on page 0, so the left arrows begin disabled until toggleButtons
            // updates them after a page change.
            this.netLeftArrow.Enabled = false;
            rlOtherBankBtn.Click += OtherBankBtn_Click_Popup;

            walletLeftArrow.Click += WalletLeftArrow_Click;
            walletRightArrow.Click += WalletRightArrow_Click;
            this.walletLeftArrow.Enabled = false;
            rlOtherWalletBtn.Click += OtherWalletBtn_Click_Popup;

            paymentPayNow.Click += PaymentPayNow_Click;
            paymentPayNow.Enabled = true;

            SetFonts();

            // IsFirst decides which buy-chip model from the cashier model is used.
            // GetPaymentMethod checks the same flag to choose the view-model call, so the two
            // choices stay in step.
            if (GlobalApp.Current.IsFirst)
            {
                buyChipModel = GlobalApp.Current.CashierModel.currentNewBuyChipModel;
            }
            else
            {
                buyChipModel = GlobalApp.Current.CashierModel.currentBuyChipModel;
            }

            // Shows the amount as "Rs {amount}" through Html.FromHtml. If there is no model, the
            // label keeps its layout text, and the Pay Now branches that read buyChipModel would
            // then have no model to use.
            if (buyChipModel != null)
            {
                amtPayValue.SetText(Html.FromHtml(string.Format("Rs {0}", buyChipModel.amount)), TextView.BufferType.Spannable);
            }
        }

        // credit card selected
        public void llCreditDebit_Click()
        {
            // Chooses card: removes the highlight from both grids, empties the UPI field and its
            // error, and clears both ids. The typed card fields are left as they are.
            disablePreviousClicked(gvNetBanking);
            disablePreviousClicked(gvWallet);
            edtvpa.Text = "";
            edtvpa.Error = null;
            paymentMethodSelected = "credit_card";
            bankId = string.Empty;
            walletId = string.Empty;
        }
        // upi selected
        public void llUpiVpa_Click()
        {
            // Chooses UPI: removes both grid highlights, empties all four card inputs and their
            // errors, and clears both ids. The UPI text itself is kept.
            disablePreviousClicked(gvNetBanking);
            disablePreviousClicked(gvWallet);
            editCvv.Text = "";
            editCvv.Error = null;
            editMonthYear.Text = "";
            editMonthYear.Error = null;
            cardName.Text = "";
            cardName.Error = null;
            cardNumber.Text = "";
            cardNumber.Error = null;
            paymentMethodSelected = "upi";
            bankId = string.Empty;
            walletId = string.Empty;
        }
        //wallet selected or clicked
        private void llWallet_Click(object sender, EventArgs e)
        {
            // Chooses wallet: only the bank grid highlight and bankId are cleared. Any card or UPI
            // text is left in place, so Pay Now's conflict check can still find it.
            paymentMethodSelected = "wallet";
            CloseKeyboard();
            disablePreviousClicked(gvNetBanking);
            bankId = string.Empty;
        }
        //net banking selected or clicked
        private void llNetBanking_Click(object sender, EventArgs e)
        {
            // Chooses net banking: only the wallet grid highlight and walletId are cleared. Card
            // and UPI text stay for the conflict check.
            paymentMethodSelected = "net_banking";
            CloseKeyboard();
            disablePreviousClicked(gvWallet);
            walletId = string.Empty;
        }

        /// <summary>
        /// GetChildAt indexes the grid's current child views and returns null for -1 or an
        /// out-of-range index, and the null checks absorb that. For example, with no earlier pick
        /// (-1) nothing is changed. Any grid other than gvNetBanking is treated as the wallet grid.
        /// </summary>
        private void disablePreviousClicked(GridView gridView)
        {
            if (gridView == gvNetBanking)
            {
                var relativeLayout = (RelativeLayout)gridView.GetChildAt(previousSelectedPositionBank);
                if (relativeLayout != null)
                    relativeLayout.SetBackgroundResource(Resource.Drawable.UserPhotoOutLine);
            }
            else
            {
                var relativeLayout = (RelativeLayout)gridView.GetChildAt(previousSelectedPositionWallet);
                if (relativeLayout != null)
                    relativeLayout.SetBackgroundResource(Resource.Drawable.UserPhotoOutLine);
            }
        }
        #region NetBankingMethods

        /// <summary>
        /// Maps the tapped tile to its place in the full list by adding the page offset. If
        /// ItemsPerPage were 6, position 1 on page 2 would give bankList[1 + 6 * 2] = bankList[13].
        /// </summary>
        void gvNetBanking_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Runs the net-banking selection first, which clears the wallet grid's highlight and
            // walletId before bankId is set.
            this.llNetBanking_Click(sender, e);
            this.bankId = bankList[e.Position + (p.ItemsPerPage * currentPage)].id;
            // The new tile is highlighted before the old one is reset. Tapping the same position
            // again skips the reset, so the highlight stays on.
            e.View.SetBackgroundResource(Resource.Drawable.UserPhotoOutLineSelected);
            if (previousSelectedPositionBank != -1 && previousSelectedPositionBank != e.Position)
            {
                disablePreviousClicked(gvNetBanking);
            }
            previousSelectedPositionBank = e.Position;
        }

        /// <summary>
        /// Moves to the next page by giving the grid a new ImageAdapter for that page, then
        /// toggleButtons updates the arrows for the new index. It also switches the method to net
        /// banking.
        /// </summary>
        private void NetRightArrow_Click(object sender, EventArgs e)
        {
            this.llNetBanking_Click(sender, e);
            currentPage += 1;
            gvNetBanking.Adapter = new ImageAdapter(mActivity, p.generatePage(currentPage));
            toggleButtons("net_bank", false);
        }

        /// <summary>
        /// Same as the right arrow but one page back. The arrow states stop it from going below
        /// page 0 or above LastPage.
        /// </summary>
        private void NetLeftArrow_Click(object sender, EventArgs e)
        {
            this.llNetBanking_Click(sender, e);
            currentPage -= 1;
            gvNetBanking.Adapter = new ImageAdapter(mActivity, p.generatePage(currentPage));
            toggleButtons("net_bank", false);
        }

        /// <summary>
        /// Opens the full bank list as a popup in the lobby's FullPopUpHolder. It clears any
        /// earlier popup, selects net banking and hides the keyboard first. Any exception while
        /// building the popup is caught and ignored.
        /// </summary>
        private void OtherBankBtn_Click_Popup(object sender, EventArgs e)
        {
            try
            {
                ((LobbyView)this.mActivity).ClearPopup();
                this.llNetBanking_Click(sender, e);
                this.IsOtherBankPopupVisible = true;
                this.CloseKeyboard();
                LinearLayout.LayoutParams ll = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                View view = mActivity.LayoutInflater.Inflate(Resource.Layout.OtherBankOptionPopUpPopUp, null);
                view.LayoutParameters = ll;
                ((LobbyView)this.mActivity).FullPopUpHolder.AddView(view);
                ((LobbyView)this.mActivity).FullPopUpHolder.Visibility = ViewStates.Visible;
                this.lvOtherBankBtnList = view.FindViewById<ListView>(Resource.Id.lvOtherBankBtn);
                ImageView closePopup = view.FindViewById<ImageView>(Resource.Id.closeBtn);

                // The close button only drops the popup flag and clears the popup; the bank choice
                // is left unchanged.
                closePopup.Click += (a, b) =>
                {
                    IsOtherBankPopupVisible = false;
                    ((LobbyView)this.mActivity).ClearPopup();
                };

                // The adapter gets the whole bankList, the "netbank" tag, this fragment and the
                // medium face.
                OtherButtonListAdapter otherbtnlistadapter = new OtherButtonListAdapter(mActivity, this.bankList, "netbank", this, typefaceRobotoM);
                this.lvOtherBankBtnList.Adapter = otherbtnlistadapter;
                this.lvOtherBankBtnList.RequestFocus();
                this.lvOtherBankBtnList.ItemClick += (a, b) =>
                {
                };
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Moves the bank picked in the popup to the front and keeps the rest in their original
        /// order, comparing by reference. For example, [A, B, C, D] with listId 2 becomes [C, A, B,
        /// D]. Paging is reset to page 0 with a new Paginator, so the picked bank is tile 0 and
        /// previousSelectedPositionBank is set to 0 to match.
        /// </summary>
        public void OtherBankBtnList_ItemClick(int listId)
        {
            this.bankId = this.bankList[listId].id;
            List<ImagesList> bankListTemp = new List<ImagesList>();
            bankListTemp.Add(this.bankList[listId]);
            for (int i = 0; i < this.bankList.Count;i++)
            {
                if(this.bankList[i] != this.bankList[listId])
                {
                    bankListTemp.Add(this.bankList[i]);
                }
            }
            // The page index is reset before the new paginator and list are used, so that
            // toggleButtons and later offset lookups start from page 0 of the reordered list.
            this.currentPage = 0;
            this.p = new Paginator(bankListTemp);
            this.bankList = bankListTemp;
            gvNetBanking.Adapter = new ImageAdapter(mActivity, p.generatePage(currentPage), true);
            toggleButtons("net_bank", false);
            var relativeLayout = (RelativeLayout)gvNetBanking.GetChildAt(0);

            this.previousSelectedPositionBank = 0;
            // Re-enables Pay Now, drops the popup flag and removes the popup, so the user returns
            // to the grid with the picked bank first.
            this.paymentPayNow.Enabled = true;
            IsOtherBankPopupVisible = false;
            ((LobbyView)this.mActivity).ClearPopup();
        }

        #endregion

        #region WalletMethods

        /// <summary>
        /// Wallet version of the bank tap handler. It uses p1 and walletCurrentPage for the offset,
        /// so position 2 on page 1 with 6 per page gives walletList[8].
        /// </summary>
        private void gvWallet_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            this.llWallet_Click(sender, e);
            this.walletId = walletList[e.Position + (p1.ItemsPerPage * walletCurrentPage)].id;
            e.View.SetBackgroundResource(Resource.Drawable.UserPhotoOutLineSelected);
            if (previousSelectedPositionWallet != -1 && previousSelectedPositionWallet != e.Position)
            {
                disablePreviousClicked(gvWallet);
            }
            previousSelectedPositionWallet = e.Position;
        }

        /// <summary>
        /// Moves one wallet page back with a new WalletImageAdapter and updates the arrows. It also
        /// selects wallet as the method.
        /// </summary>
        private void WalletLeftArrow_Click(object sender, EventArgs e)
        {
            this.llWallet_Click(sender, e);
            walletCurrentPage -= 1;
            gvWallet.Adapter = new WalletImageAdapter(mActivity, p1.generatePage(walletCurrentPage));
            toggleButtons("wallet", false);
        }

        /// <summary>
        /// Moves one wallet page forward. toggleButtons disables the right arrow once
        /// walletCurrentPage reaches p1.LastPage.
        /// </summary>
        private void WalletRightArrow_Click(object sender, EventArgs e)
        {
            this.llWallet_Click(sender, e);
            walletCurrentPage += 1;
            gvWallet.Adapter = new WalletImageAdapter(mActivity, p1.generatePage(walletCurrentPage));
            toggleButtons("wallet", false);
        }

        /// <summary>
        /// Opens the wallet list popup using the same popup layout and list id as the bank popup,
        /// and the same visibility flag. Unlike the bank version, it has no try/catch.
        /// </summary>
        private void OtherWalletBtn_Click_Popup(object sender, EventArgs e)
        {
            ((LobbyView)this.mActivity).ClearPopup();
            this.llWallet_Click(sender, e);
            this.IsOtherBankPopupVisible = true;
            this.CloseKeyboard();
            LinearLayout.LayoutParams ll = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            View view = mActivity.LayoutInflater.Inflate(Resource.Layout.OtherBankOptionPopUpPopUp, null);
            view.LayoutParameters = ll;
            ((LobbyView)this.mActivity).FullPopUpHolder.AddView(view);
            ((LobbyView)this.mActivity).FullPopUpHolder.Visibility = ViewStates.Visible;
            this.lvOtherWalletBtnList = view.FindViewById<ListView>(Resource.Id.lvOtherBankBtn);
            TextView title = view.FindViewById<TextView>(Resource.Id.otherbankpopUp_title);
            ImageView closePopup = view.FindViewById<ImageView>(Resource.Id.closeBtn);

            closePopup.Click += (a, b) =>
            {
                IsOtherBankPopupVisible = false;
                ((LobbyView)this.mActivity).ClearPopup();
            };

            // The adapter gets walletList with the "wallet" tag, so the same adapter class serves
            // both popups.
            OtherButtonListAdapter otherbtnlistadapter = new OtherButtonListAdapter(mActivity, this.walletList, "wallet", this, typefaceRobotoM);
            this.lvOtherWalletBtnList.Adapter = otherbtnlistadapter;
            this.lvOtherWalletBtnList.RequestFocus();
        }


        /// <summary>
        /// Wallet version of the popup pick: the picked wallet goes to the front of walletList,
        /// paging resets to page 0 with a new p1, and tile 0 is recorded as the highlighted one.
        /// For example, [W1, W2, W3] with listId 1 becomes [W2, W1, W3].
        /// </summary>
        public void OtherWalletBtnList_ItemClick(int listId)
        {
            this.walletId = this.walletList[listId].id;
            List<ImagesList> walletListTemp = new List<ImagesList>();
            walletListTemp.Add(this.walletList[listId]);
            for (int i = 0; i < this.walletList.Count; i++)
            {
                if (this.walletList[i] != this.walletList[listId])
                {
                    walletListTemp.Add(this.walletList[i]);
                }
            }
            this.walletCurrentPage = 0;
            this.p1 = new Paginator(walletListTemp);
            this.walletList = walletListTemp;
            gvWallet.Adapter = new WalletImageAdapter(mActivity, p1.generatePage(walletCurrentPage),true);
            gvWallet.ItemClick += gvWallet_ItemClick;
            toggleButtons("wallet", false);
            var relativeLayout = (RelativeLayout)gvWallet.GetChildAt(0);

            this.previousSelectedPositionWallet = 0;
            // Re-enables Pay Now, drops the popup flag and removes the popup.
            this.paymentPayNow.Enabled = true;
            IsOtherBankPopupVisible = false;
            ((LobbyView)this.mActivity).ClearPopup();
        }

        #endregion

        #region CommonMethods 

        /// <summary>
        /// Picks the arrows, LastPage and current index for the mode. "net_bank" is matched without
        /// regard to case, but "wallet" must match exactly, and any other mode changes nothing.
        /// With LastPage 2: page 0 disables left and enables right, page 1 enables both, and page 2
        /// enables left and disables right.
        /// </summary>
        private void toggleButtons(string pay_mode, bool isEmpty = false)
        {
            int maxPages = 0;
            int currentPageT = 0;
            ImageView leftarrow = null, rightarrow = null;
            if (pay_mode.ToLower() == "net_bank")
            {
                leftarrow = netLeftArrow;
                rightarrow = netRightArrow;
                maxPages = p.LastPage;
                currentPageT = currentPage;
            }
            else if (pay_mode == "wallet")
            {
                leftarrow = walletLeftArrow;
                rightarrow = walletRightArrow;
                maxPages = p1.LastPage;
                currentPageT = walletCurrentPage;
            }

            if (leftarrow != null && rightarrow != null)
            {
                // isEmpty only hides both arrows and does not return, so the Enabled flags below
                // are still set.
                if (isEmpty)
                {
                    rightarrow.Visibility = ViewStates.Invisible;
                    leftarrow.Visibility = ViewStates.Invisible;
                }

                // This check runs before the page-0 check. When LastPage is 0 and the page is 0,
                // this branch wins: right is disabled and left is enabled.
                if (currentPageT == maxPages)
                {
                    rightarrow.Enabled = false;
                    leftarrow.Enabled = true;
                }
                else if (currentPageT == 0)
                {
                    leftarrow.Enabled = false;
                    rightarrow.Enabled = true;
                }
                else if (currentPageT >= 1 && currentPageT < maxPages)
                {
                    rightarrow.Enabled = true;
                    leftarrow.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Shows the clear-or-keep choice. For UPI, "yes" clears the UPI address and "no" switches
        /// to UPI and clears the card fields. For cards, "yes" clears the card fields and "no"
        /// switches to card and clears the UPI address and any bank or wallet choice.
        /// </summary>
        private void ErrorPopup(string msg, bool isUPI = false)
        {
            ((LobbyView)this.mActivity).ClearPopup();
            // Hides the card-field keyboard before the popup covers the screen, so the soft
            // keyboard does not stay over it.
            CloseKeyboard();
            LinearLayout.LayoutParams ll = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            // A fresh alert view is inflated on every call, so the handlers below are attached to
            // new buttons each time and never pile up on one button. Every button clears the popup
            // after doing its action.
            View view = mActivity.LayoutInflater.Inflate(Resource.Layout.AlertPopUp, null);
            view.LayoutParameters = ll;
            ((LobbyView)this.mActivity).FullPopUpHolder.AddView(view);
            ((LobbyView)this.mActivity).FullPopUpHolder.Visibility = ViewStates.Visible;
            TextView popUpheader = view.FindViewById<TextView>(Resource.Id.alertPopUpHeader);
            TextView headingText = view.FindViewById<TextView>(Resource.Id.alert_message);
            Button yesButton = view.FindViewById<Button>(Resource.Id.btnYes);
            Button noButton = view.FindViewById<Button>(Resource.Id.btnNo);
            yesButton.SetTypeface(this.typefaceRobotoB, TypefaceStyle.Bold);
            noButton.SetTypeface(this.typefaceRobotoB, TypefaceStyle.Bold);
            headingText.SetTypeface(this.typefaceRobotoB, TypefaceStyle.Normal);
            popUpheader.SetTypeface(this.typefaceRobotoB, TypefaceStyle.Bold);
            popUpheader.Text = "Payment Method Info";
            headingText.Text = msg;
            // With isUPI, "yes" keeps the bank or wallet choice and empties the UPI field. "No"
            // switches to UPI, which empties the card fields and both ids.
            if (isUPI)
            {
                yesButton.Click += (a, b) =>
                {
                    edtvpa.Text = "";
                    edtvpa.Error = null;
                    ((LobbyView)this.mActivity).ClearPopup();
                };

                noButton.Click += (a, b) =>
                {
                    this.llUpiVpa_Click();
                    ((LobbyView)this.mActivity).ClearPopup();
                };
            }
            else
            {
                // For the card case, "yes" empties all card inputs and their errors and keeps the
                // other method. "No" switches to card and empties the UPI field and both ids.
                yesButton.Click += (a, b) =>
                {
                    editCvv.Text = "";
                    editCvv.Error = null;
                    editMonthYear.Text = "";
                    editMonthYear.Error = null;
                    cardName.Text = "";
                    cardName.Error = null;
                    cardNumber.Text = "";
                    cardNumber.Error = null;
                    ((LobbyView)this.mActivity).ClearPopup();
                };

                noButton.Click += (a, b) =>
                {
                    this.llCreditDebit_Click();
                    ((LobbyView)this.mActivity).ClearPopup();
                };
            }
        }
        #endregion

        #region payNow
        /// <summary>
        /// Works in three phases: settle conflicting input, which may show a popup and stop;
        /// validate the chosen method; then send the request. A tap that shows a popup does nothing
        /// else, so the user taps Pay Now again after answering it.
        /// </summary>
        private void PaymentPayNow_Click(object sender, EventArgs e)
        {
            bool isafterclear = false;
            // The card conflict applies when any card field has text and either another method is
            // selected or a UPI address is typed. The message names the wallet first, then the
            // bank, then UPI. For example, typing a card number and then tapping a bank tile gives
            // "...because you have selected one bank."
            if (!string.IsNullOrEmpty(this.cardName.Text.Trim())
                || !string.IsNullOrEmpty(this.cardNumber.Text.Trim())
                || !string.IsNullOrEmpty(this.editCvv.Text.Trim())
                || !string.IsNullOrEmpty(this.editMonthYear.Text.Trim()))
            {
                if (this.paymentMethodSelected.ToLower() != "credit_card" || !string.IsNullOrEmpty(this.edtvpa.Text.Trim()))
                {
                    isafterclear = true;

                    if (!string.IsNullOrEmpty(this.walletId))
                    {
                        string msg = "Do you want to clear the card details because you have selected one";
                        if (!string.IsNullOrEmpty(this.edtvpa.Text.Trim()))
                            msg = msg + " online wallet and entered UPI credentials.";
                        else msg = msg + " online wallet.";
                        this.ErrorPopup(msg);
                    }
                    else if (!string.IsNullOrEmpty(this.bankId))
                    {
                        string msg = "Do you want to clear the card details because you have selected one";
                        if (!string.IsNullOrEmpty(this.edtvpa.Text.Trim()))
                            msg = msg + " bank and entered UPI credentials.";
                        else msg = msg + " bank.";
                        this.ErrorPopup(msg);
                    }
                    else if (!string.IsNullOrEmpty(this.edtvpa.Text.Trim()))
                        this.ErrorPopup("Do you want to clear the card details because you have entered UPI credentials.");
                    else
                    {
                        // Card text is present but there is no wallet, bank or UPI to conflict
                        // with, for example when wallet was selected but no tile was picked. Card
                        // is then forced as the method and the tap goes on to validation.
                        isafterclear = false;
                        this.paymentMethodSelected = "credit_card";
                    }
                }
            }
            else if (!string.IsNullOrEmpty(this.edtvpa.Text.Trim()) && this.paymentMethodSelected.ToLower() != "upi")
            {
                if (!string.IsNullOrEmpty(this.walletId))
                {
                    string msg = "Do you want to clear the UPI credentials because you have selected one online wallet.";
                    this.ErrorPopup(msg, true);
                    isafterclear = true;
                }
                else if (!string.IsNullOrEmpty(this.bankId))
                {
                    string msg = "Do you want to clear the UPI credentials because you have selected one bank.";
                    this.ErrorPopup(msg, true);
                    isafterclear = true;
                }
                else
                {
                    isafterclear = false;
                    this.paymentMethodSelected = "upi";
                }
            }

            if (isafterclear)
                return;

            // The card values are stored in fields before validation so that makePaymentByPayU can
            // use them later. Each check below sets its error and focus and keeps going, so all
            // failing fields are marked in one pass.
            if (this.paymentMethodSelected.ToLower() == "credit_card")
            {
                cardHolderName = cardName.Text.Trim();
                _cardNumber = cardNumber.Text.Trim();
                cardCVV = editCvv.Text.Trim();
                string monthyear = editMonthYear.Text.Trim();
                if (!string.IsNullOrEmpty(monthyear))
                {
                    // The expiry text is read as MM/YY by position: the first two characters are
                    // the month and everything from index 3 on is the year. For example, "07/26"
                    // gives month "07" and formatExpiryDate("26") for the year. Shorter text is
                    // reported as an invalid expiry date.
                    if (monthyear.Length < 3)
                    {
                        this.editMonthYear.Error = "Please enter valid expiry date.";
                        this.editMonthYear.RequestFocus();
                        return;
                    }
                    month = monthyear.Substring(0, 2);
                    year = CreditCardUtil.formatExpiryDate(monthyear.Substring(3));
                }
                // When the expiry text is empty, month and year keep their earlier values (null on
                // a first attempt). The empty-text check below reports the error either way.
                DateTime selectedExpiry = CreditCardUtil.cardExpiryVal(month + "/" + year);
                bool isSuccessful = true;

                // CVV is checked first and the card number last. Because each failure calls
                // RequestFocus, the last failing field in this order ends up with focus; for
                // example, a bad CVV and a bad number leave focus on the number.
                if (string.IsNullOrEmpty(this.editCvv.Text.Trim()))
                {
                    isSuccessful = false;
                    this.editCvv.Error = "Please enter CCV.";
                    this.editCvv.RequestFocus();
                }
                else if (CreditCardUtil.findCardType(CreditCardUtil.NormalizeCardNumber(this._cardNumber)) != CardType.Unknown)
                {
                    if (!CreditCardUtil.validateCardCVC(this.cardCVV, CreditCardUtil.findCardType(CreditCardUtil.NormalizeCardNumber(this._cardNumber))))
                    {
                        isSuccessful = false;
                        this.editCvv.Error = "Invalid CVV.";
                        this.editCvv.RequestFocus();
                    }
                }

                CardType cardtype = CreditCardUtil.findCardType(CreditCardUtil.NormalizeCardNumber(this._cardNumber));
                if (string.IsNullOrEmpty(this.editMonthYear.Text.Trim()))
                {
                    isSuccessful = false;
                    this.editMonthYear.Error = "Please enter expiry date.";
                    this.editMonthYear.RequestFocus();
                }
                else if (!CreditCardUtil.validateCardExpiry(selectedExpiry))
                {
                    isSuccessful = false;
                    this.editMonthYear.Error = "Please enter valid expiry date.";
                    this.editMonthYear.RequestFocus();
                }

                if (string.IsNullOrEmpty(this.cardName.Text.Trim()))
                {
                    isSuccessful = false;
                    this.cardName.Error = "Please enter card name.";
                    this.cardName.RequestFocus();
                }

                if (string.IsNullOrEmpty(this.cardNumber.Text.Trim()))
                {
                    isSuccessful = false;
                    this.cardNumber.Error = "Please enter card number.";
                    this.cardNumber.RequestFocus();
                }
                else if (!CreditCardUtil.IsCardNumberValid(this._cardNumber) || (cardtype != CardType.maestro && cardtype != CardType.MasterCard && cardtype != CardType.VISA && cardtype != CardType.Discover))
                {
                    isSuccessful = false;
                    this.cardNumber.Error = "Please enter valid card number.";
                    this.cardNumber.RequestFocus();
                }

                if (!isSuccessful)
                    return;

                string cardType = null;
                // The type sent to the gateway is "MASTER" for MasterCard and the enum name for
                // the others, and it is lowercased when passed on. So VISA becomes "visa" and
                // MasterCard becomes "master".
                payCardType = CreditCardUtil.findCardType(CreditCardUtil.NormalizeCardNumber(this.cardNumber.Text.Trim()));
                if (payCardType == CardType.MasterCard)
                    cardType = "MASTER";
                else
                    cardType = payCardType.ToString();

                if (paymentSDK.Equals(PaymentSDK.PayU))
                {
                    this.GetPaymentMethod(buyChipModel.transaction_history_id.ToString(), "credit_card",
                        cardType.ToLower());
                }
            }
            else if (this.paymentMethodSelected.ToLower() == "upi")
            {
                // The address is trimmed and lowercased before UpiUtil.ValidateVpa checks it, and
                // that lowercased value is what gets sent.
                var vpacode = this.edtvpa.Text.Trim().ToLower();
                bool isSuccessful = true;

                if (string.IsNullOrEmpty(vpacode))
                {
                    isSuccessful = false;
                    this.edtvpa.Error = "Please enter UPI Virtual Payment Address.";
                    this.edtvpa.RequestFocus();
                }
                else if (!UpiUtil.ValidateVpa(vpacode))
                {
                    isSuccessful = false;
                    this.edtvpa.Error = "Please enter a valid UPI Virtual Payment Address.";
                    this.edtvpa.RequestFocus();
                }

                if (!isSuccessful)
                    return;

                this.GetPaymentMethod(buyChipModel.transaction_history_id.ToString(), "upi",
                    "", "", "", vpacode);
            }
            else if (this.paymentMethodSelected.ToLower() == "wallet")
            {
                this.gvWallet.RequestFocus();
                string wallettype = String.Empty;

                // The wallet branch sends nothing until a wallet tile or popup entry has set
                // walletId; otherwise it shows an info alert through the lobby.
                if (walletId == String.Empty)
                {
                    ((LobbyView)this.mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please select one online wallet.", "ok"));
                    return;
                }

                if (walletList != null)
                {
                    // The wallet type sent is the lowercased name of the list entry whose id
                    // equals walletId.
                    wallettype = walletList.Where<ImagesList>(b => b.id == walletId).FirstOrDefault<ImagesList>().name.ToLower();

                    if (!string.IsNullOrEmpty(buyChipModel.amount))
                    {
                        if (!string.IsNullOrEmpty(buyChipModel.noncard_limit))
                        {
                            double buyChipModelamount = 0;
                            double buyChipModelnoncardLimit = 0;
                            // Both values are parsed with the invariant culture, and a value that
                            // fails to parse counts as 0. For example, amount "2500" with
                            // noncard_limit "2000" shows "Amount should be less than or equal to
                            // 2000." and sends nothing. An empty noncard_limit skips the limit
                            // check.
                            bool cond1 = double.TryParse(buyChipModel.amount, NumberStyles.Float, CultureInfo.InvariantCulture, out buyChipModelamount);
                            bool cond2 = double.TryParse(buyChipModel.noncard_limit, NumberStyles.Float, CultureInfo.InvariantCulture, out buyChipModelnoncardLimit);
                            if (buyChipModelamount > buyChipModelnoncardLimit)
                            {
                                ((LobbyView)this.mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Amount should be less than or equal to " + buyChipModelnoncardLimit + ".", "ok"));
                                return;
                            }
                        }

                        // Sent only when the amount text is non-empty; an empty amount sends
                        // nothing and shows no message.
                        this.GetPaymentMethod(buyChipModel.transaction_history_id.ToString(), "wallet",
                        "", "", wallettype);
                    }
                }
            }
            else if (this.paymentMethodSelected == "net_banking")
            {
                this.gvNetBanking.RequestFocus();
                string bankcode = string.Empty;

                // Net banking needs a chosen bank id; otherwise it shows an info alert and
                // returns.
                if (this.bankId == string.Empty)
                {
                    ((LobbyView)this.mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", "Please select one bank.", "ok"));
                    return;
                }

                if (buyChipModel != null)
                {
                    if (bankList != null)
                    {
                        // The bank code sent is the chosen bank's id, not a separate code field.
                        bankcode = this.bankId;
                    }

                    if (!string.IsNullOrEmpty(buyChipModel.amount))
                    {
                        double buyChipModelamount = 0;
                        double buyChipModelnoncardLimit = 0;
                        // Both values are parsed with the invariant culture, so "1500.50" reads
                        // the same under any device locale. The request goes out only when the
                        // amount does not exceed the parsed limit.
                        bool cond1 = double.TryParse(buyChipModel.amount, NumberStyles.Float, CultureInfo.InvariantCulture, out buyChipModelamount);
                        bool cond2 = double.TryParse(buyChipModel.noncard_limit, NumberStyles.Float, CultureInfo.InvariantCulture, out buyChipModelnoncardLimit);
                        if (buyChipModelamount > buyChipModelnoncardLimit)
                        {
                            ((LobbyView)this.mActivity).OnBankingAlertMessage(new BankingAlertMessages(this, "INFO", string.Concat("Amount should be less than or equal to ", buyChipModelnoncardLimit, "."), "ok"));
                            return;
                        }
                        this.GetPaymentMethod(buyChipModel.transaction_history_id.ToString(), "net_banking", "", bankcode);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the lobby loader with "Please Wait..." and hands every argument to the view model.
        /// IsFirst picks GetNewPaymentMethod or GetPaymentMethod, matching the buy-chip model
        /// chosen in BindInfo. Unused arguments default to empty strings, which is how each branch
        /// of Pay Now sends only its own details.
        /// </summary>
        protected void GetPaymentMethod(string txn_id, string payment_mode, string cardtype = "", string bankcode = "",
            string walletType = "", string upiVpa = "")
        {
            ((LobbyView)this.mActivity).OnShowLoader(new MonoRummy.Messenger.LobbyLoaderMessage(this, true, "Please Wait..."));
            if (GlobalApp.Current.IsFirst)
                vm.GetNewPaymentMethod(txn_id, payment_mode, cardtype, bankcode, walletType, upiVpa);
            else
                vm.GetPaymentMethod(txn_id, payment_mode, cardtype, bankcode, walletType, upiVpa);
        }

        #endregion


        /// <summary>
        /// Applies the faces only when all three loaded. payMethodTitle and recommended are looked
        /// up only here, because nothing else in this class uses them.
        /// </summary>
        private void SetFonts()
        {
            if (typefaceRobotoB != null && typefaceRobotoM != null && typefaceRobotoR != null)
            {
                amtPayTitle.SetTypeface(typefaceRobotoB, TypefaceStyle.Bold);
                amtPayValue.SetTypeface(typefaceRobotoB, TypefaceStyle.Bold);

                TextView payMethodTitle = vw.FindViewById<TextView>(Resource.Id.payMethodTitle);
                payMethodTitle.SetTypeface(typefaceRobotoB, TypefaceStyle.Bold);

                TextView recommended = vw.FindViewById<TextView>(Resource.Id.recommended);
                recommended.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);

                edtvpa.SetTypeface(typefaceRobotoR, TypefaceStyle.Normal);

                titleCreditCard.SetTypeface(typefaceRobotoB, TypefaceStyle.Bold);
                txtNetBanking.SetTypeface(typefaceRobotoB, TypefaceStyle.Bold);
                txtWallet.SetTypeface(typefaceRobotoB, TypefaceStyle.Bold);
                txtOtherBank.SetTypeface(typefaceRobotoB, TypefaceStyle.Bold);
                txtOtherWallet.SetTypeface(typefaceRobotoB, TypefaceStyle.Bold);

                cardNumber.SetTypeface(typefaceRobotoR, TypefaceStyle.Normal);
                cardName.SetTypeface(typefaceRobotoR, TypefaceStyle.Normal);
                editMonthYear.SetTypeface(typefaceRobotoR, TypefaceStyle.Normal);
                editCvv.SetTypeface(typefaceRobotoR, TypefaceStyle.Normal);

                errorCardNumber.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
                errorCardName.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
                errorMonthYear.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
                errorCvv.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);

                paymentPayNow.SetTypeface(typefaceRobotoM, TypefaceStyle.Normal);
            }
        }


        private void CloseKeyboard()
        {
            // Reapplies the immersive system UI flags on every call, before the keyboard is
            // hidden.
            this.ImmersiveMode();
            // Hides the soft keyboard only when one of the four card inputs has focus. The UPI
            // field is not among them.
            if (cardName != null && cardName.IsFocused)
            {
                InputMethodManager imm = (InputMethodManager)this.mActivity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(cardName.WindowToken, HideSoftInputFlags.None);
            }
            if (this.cardNumber != null && this.cardNumber.IsFocused)
            {
                InputMethodManager imm = (InputMethodManager)this.mActivity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(this.cardNumber.WindowToken, HideSoftInputFlags.None);
            }
            if (this.editMonthYear != null && this.editMonthYear.IsFocused)
            {
                InputMethodManager imm = (InputMethodManager)this.mActivity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(this.editMonthYear.WindowToken, HideSoftInputFlags.None);
            }
            if (this.editCvv != null && this.editCvv.IsFocused)
            {
                InputMethodManager imm = (InputMethodManager)this.mActivity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(this.editCvv.WindowToken, HideSoftInputFlags.None);
            }
        }



        public void makePaymentByPayU()
        {
            // Sends the card values captured at the last card Pay Now, with the number passed
            // through NormalizeCardNumber first. It must run after such an attempt has filled
            // these fields.
            makePaymentByPayU(CreditCardUtil.NormalizeCardNumber(this._cardNumber), this.cardHolderName, this.cardCVV, this.month, this.year);
        }

        public void makePaymentByPayU(string ccnum, string ccname, string ccvv, string ccexpmon, string ccexpyear)
        {

            // Fills the BillEntity returned by getInstance from the cashier's current payment
            // model. The transaction screen is then opened with only the PayU marker and an empty
            // string, so the data travels through that shared instance rather than the message.
            BillEntity entity = BillEntity.getInstance();
            entity.txnid = GlobalApp.Current.CashierModel.currentPaymentModel.txnid;
            entity.hash = GlobalApp.Current.CashierModel.currentPaymentModel.hash;
            entity.key = GlobalApp.Current.CashierModel.currentPaymentModel.key;
            entity.action = GlobalApp.Current.CashierModel.currentPaymentModel.action;
            entity.amount = GlobalApp.Current.CashierModel.currentPaymentModel.amount;
            entity.firstname = GlobalApp.Current.CashierModel.currentPaymentModel.firstname;
            entity.email = GlobalApp.Current.CashierModel.currentPaymentModel.email;
            entity.phone = GlobalApp.Current.CashierModel.currentPaymentModel.phone;
            entity.productinfo = GlobalApp.Current.CashierModel.currentPaymentModel.productinfo;
            entity.surl = GlobalApp.Current.CashierModel.currentPaymentModel.surl;
            entity.furl = GlobalApp.Current.CashierModel.currentPaymentModel.furl;
            entity.curl = GlobalApp.Current.CashierModel.currentPaymentModel.furl;
            // Name, address and user-defined fields are sent as empty strings rather than left at
            // whatever the shared instance held before.
            entity.lastname = "";
            entity.address1 = "";
            entity.address2 = "";
            entity.city = "";
            entity.state = "";
            entity.country = "";
            entity.zipcode = "";
            entity.udf1 = "";
            entity.udf2 = "";
            entity.udf3 = "";
            entity.udf4 = "";
            entity.udf5 = "";
            // DEBIT selects "DC", and every other paymentMode selects "CC". The drop_category
            // value is the same in both branches.
            if (paymentMode.Equals(CardPaymentType.DEBIT))
            {
                entity.pg = "DC";
                entity.drop_category = "CASH,EMI,NB,COD";
            }
            else
            {
                entity.pg = "CC";
                entity.drop_category = "CASH,EMI,NB,COD";
            }
            entity.ccnum = ccnum;
            entity.ccname = ccname;
            entity.ccvv = ccvv;
            entity.ccexpmon = ccexpmon;
            entity.ccexpyr = ccexpyear;
            entity.custom_note = "";
            entity.note_category = "";
            entity.enforce_paymethod = "";
            ((LobbyView)mActivity).OnGoToTransactionScreen(new OnGoToTransactionScreenMessage(this, PaymentSDK.PayU, string.Empty));
        }

        /// <summary>
        /// Shows the loader, then awaits the bank list and after that the wallet list, one after
        /// the other. Each non-null list gets a Paginator, a page-0 adapter and the grid's
        /// ItemClick handler, and an empty list hides its arrows. The loader is hidden only when
        /// both lists came back non-null.
        /// </summary>
        public async void GetOnlineList()
        {
            rlLoaderPayment.Visibility = ViewStates.Visible;
            bankList = await vm.GetNetBankingList();

            if (bankList != null)
            {
                p = new Paginator(bankList);
                gvNetBanking.Adapter = new ImageAdapter(mActivity, p.generatePage(currentPage));
                // The tap handler is attached here after the first list load, so bank tiles do not
                // respond until the list has arrived.
                gvNetBanking.ItemClick += gvNetBanking_ItemClick;

                if (bankList.Count == 0)
                {
                    toggleButtons("net_bank", true);
                }

            }

            walletList = await vm.GetOnlineWalletList();

            if (walletList != null)
            {
                p1 = new Paginator(walletList);
                gvWallet.Adapter = new WalletImageAdapter(mActivity, p1.generatePage(walletCurrentPage));
                gvWallet.ItemClick += gvWallet_ItemClick;

                if (walletList.Count == 0)
                {
                    toggleButtons("wallet", true);
                }
            }

            // If either list call returns null, this condition fails and the loader overlay
            // remains shown.
            if (bankList != null && walletList != null)
            {
                rlLoaderPayment.Visibility = ViewStates.Gone;
            }

        }

        /// <summary>
        /// ORs six system UI flags into the current visibility value, so flags that are already set
        /// stay set. The layout flags keep the content size steady while the navigation and status
        /// bars are hidden.
        /// </summary>
        private void ImmersiveMode()
        {
            View decor = mActivity.Window.DecorView;
            var uioptions = (int)decor.SystemUiVisibility;
            uioptions |= (int)SystemUiFlags.LayoutStable;
            uioptions |= (int)SystemUiFlags.ImmersiveSticky;
            uioptions |= (int)SystemUiFlags.HideNavigation;
            uioptions |= (int)SystemUiFlags.Fullscreen;
            uioptions |= (int)SystemUiFlags.LayoutFullscreen;
            uioptions |= (int)SystemUiFlags.LayoutHideNavigation;
            decor.SystemUiVisibility = (StatusBarVisibility)uioptions;
        }

        /// <summary>
        /// Builds the UPI info popup from a fixed HTML string rendered through Html.FromHtml.
        /// Tapping the close area clears the popup. It adds its view to FullPopUpHolder without
        /// clearing any popup first.
        /// </summary>
        private void Imgknowmore_Click(object sender, EventArgs e)
        {
            LinearLayout.LayoutParams ll = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            View view = mActivity.LayoutInflater.Inflate(Resource.Layout.KnowmorePopup, null);
            view.LayoutParameters = ll;
            TextView txtview = view.FindViewById<TextView>(Resource.Id.txtupidetails);
            string s = "<p><span style=\"color:#000000\">Unified payment Interface (UPI)</span><span style=\"color:#5f5f5f\"> is a payment system launched by national payment corporation of India and regulated by reserve bank of India which facilitates the fund transfer between two bank accounts on the mobile platform instantly.</span></p>";
            txtview.SetText(Html.FromHtml(s), TextView.BufferType.Spannable);
            txtview.SetTypeface(typefaceRobotoR, TypefaceStyle.Normal);
            txtview.RequestFocus();
            LinearLayout ll1 = view.FindViewById<LinearLayout>(Resource.Id.knowmoreClose);
            ll1.Click += (a, b) =>
            {
                ((LobbyView)this.mActivity).ClearPopup();
            };
            ((LobbyView)this.mActivity).FullPopUpHolder.AddView(view);
            ((LobbyView)this.mActivity).FullPopUpHolder.Visibility = ViewStates.Visible;
        }
        #endregion
    }
}
