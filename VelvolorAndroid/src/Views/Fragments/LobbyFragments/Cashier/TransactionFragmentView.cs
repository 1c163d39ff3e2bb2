/*
 * Runs a payment gateway's checkout inside a WebView in the lobby activity and passes the
 * gateway's result back to the lobby. The PaymentSDK and URL given to the constructor decide how
 * BindInfo clears and accepts cookies and sets up the WebView. They also pick the progress message
 * and, one second later, which processing method loads either the URL or HTML built from a bill
 * entity's singleton. PaymentWebClient shows and hides this fragment's progress dialog through
 * delegates as pages start and finish. PaymentJsInterface receives the page's response over the
 * JavaScript bridge and hands it to LobbyView on the UI thread, while OnAlertButtonYes_Click tears
 * the WebView down and returns to the payment methods screen.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Views;
using Android.Webkit;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Binding.Droid.BindingContext;
using Android.Graphics;
using MonoRummy.PG.citrus;
using MonoRummy.PG.citrus.Entity;
using Newtonsoft.Json;
using MonoRummy.Model.Cashier;
using MonoRummy.PG.payu.Entity;
using MonoRummy.PG.payu;
using MonoRummy.Messanger;
using MonoRummy.ViewModels.Cashier;
using Android.Content;
using MonoRummy.Global;
using MonoRummy.PG.techprocess;
using MonoRummy.PG.paytm;
using MonoRummy.PG.paytm.Entity;
using MonoRummy.PG.freecharge;
using MonoRummy.PG.freecharge.Entity;
using MonoRummy.PG.mobikwik;
using MonoRummy.PG.mobikwik.Entity;
using Android.Content.Res;
using Android.Views.InputMethods;
using Android;
using Android.Net.Http;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.Cashier
{
    public class TransactionFragmentView : MvxFragment<TransactionViewModel>
    {
        /// <summary>
        /// Root view inflated in OnCreateView; BindInfo finds the WebView inside it, so BindInfo
        /// can only run after inflation succeeds.
        /// </summary>
        View vw;
        /// <summary>
        /// Set in OnAttach, which runs before OnCreateView, and set again in OnResume; font
        /// loading, the progress dialog, ImmersiveMode and CloseKeyboard all read it.
        /// </summary>
        Activity mActivity;
        ProgressDialog mProgressDialog;
        /// <summary>
        /// Only the two-argument constructor sets this; every gateway branch in BindInfo and in the
        /// delayed dispatch compares against it.
        /// </summary>
        PaymentSDK currentPaymentSDK;

        /// <summary>
        /// Read only by ProcessingCitrusPayment; the other gateways build their page from bill
        /// entity singletons instead of a URL.
        /// </summary>
        string citrusPaymentUrl;

        Typeface typefaceAvanti;
        Typeface typefacePaddington;
        Typeface typefacePaddingtonBold;

        private ImageView imgBankingBack;
        private ImageView imgBankingLobby;
        private WebView mPaymentWebview;
        bool isBackButtonPressed = false;
        bool isLobbyButtonPressed = false;

        /// <summary>
        /// Created without a looper argument, so it posts to the looper of the thread that
        /// constructs the fragment; BindInfo uses it for the delayed gateway load.
        /// </summary>
        Handler handler = new Handler();

        public TransactionFragmentView()
        {
        }

        public TransactionFragmentView(PaymentSDK paymentSDK, string paymentUrl) : this()
        {
            currentPaymentSDK = paymentSDK;
            citrusPaymentUrl = paymentUrl;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            vw = this.BindingInflate(Velvolor.Android.Resource.Layout.TransactionsFragmentLayout, null);
            if (vw != null)
            {
                // Fonts are loaded through the application context's assets, which relies on
                // mActivity having been set by OnAttach.
                typefaceAvanti = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
                typefacePaddington = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");

                BindInfo();

                // Set only when inflation produced a view; nothing in this class sets it back to
                // false.
                GlobalApp.Current.IsTransactionOnGoing = true;
            }

            return vw;
        }

        public override void OnResume()
        {
            base.OnResume();
            mActivity = this.Activity;

            // Hides any soft keyboard left over from the gateway page and reapplies the immersive
            // flags when the fragment returns to the foreground.
            CloseKeyboard();
        }

        public override void OnStart()
        {
            base.OnStart();

            (Activity as LobbyView).UpdateNavigationHeader("Processing...", "", "#1E8BF1");
        }

        public override void OnStop()
        {
            base.OnStop();
            // Keeps the progress dialog from staying on screen after the fragment is no longer
            // visible.
            DismissDialog();
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }

        /// <summary>
        /// Sets up cookies and the WebView for the chosen gateway, installs the web client and
        /// JavaScript bridge, shows the redirect message, then schedules the gateway load one
        /// second later.
        /// </summary>
        void BindInfo()
        {
            mProgressDialog = new ProgressDialog(mActivity);

            CookieManager cookieManager = CookieManager.Instance;

            // RemoveSessionCookies with a callback exists from API 21; older devices use the older
            // RemoveSessionCookie. TechProcess and CitrusWallet are left out of session cookie
            // clearing on both paths.
            if ((int)global::Android.OS.Build.VERSION.SdkInt >= 21)
            {
                if (currentPaymentSDK.Equals(PaymentSDK.Citrus) || currentPaymentSDK.Equals(PaymentSDK.PayU) || currentPaymentSDK.Equals(PaymentSDK.PayTm)
                    || currentPaymentSDK.Equals(PaymentSDK.Freecharge) || currentPaymentSDK.Equals(PaymentSDK.Mobikwik))
                {
                    cookieManager.RemoveSessionCookies(null);
                }
            }
            else
            {
                if (currentPaymentSDK.Equals(PaymentSDK.Citrus) || currentPaymentSDK.Equals(PaymentSDK.PayU) || currentPaymentSDK.Equals(PaymentSDK.PayTm)
                    || currentPaymentSDK.Equals(PaymentSDK.Freecharge) || currentPaymentSDK.Equals(PaymentSDK.Mobikwik))
                {
                    cookieManager.RemoveSessionCookie();
                }
            }

            mPaymentWebview = vw.FindViewById<WebView>(Velvolor.Android.Resource.Id.paymentWebview);

            // Enable Javascript capabilities of WebView
            mPaymentWebview.Settings.UseWideViewPort = true;
            // Needed for the page to reach PaymentJsInterface, because methods added with
            // AddJavascriptInterface can only be called from script.
            mPaymentWebview.Settings.JavaScriptEnabled = true;
            // NoCache makes each load fetch from the network instead of reusing cached gateway
            // pages.
            mPaymentWebview.Settings.CacheMode = CacheModes.NoCache;
            mPaymentWebview.Settings.DomStorageEnabled = true;
            mPaymentWebview.Settings.SetSupportMultipleWindows(true);

            // PayTm alone gets form data saving and the app cache turned off, plus file access,
            // including file-URL access on API 16 and above, where those settings exist.
            if (currentPaymentSDK.Equals(PaymentSDK.PayTm))
            {
                mPaymentWebview.Settings.SaveFormData = false;
                mPaymentWebview.Settings.SetAppCacheEnabled(false);

                mPaymentWebview.Settings.SetAppCachePath("");
                mPaymentWebview.Settings.AllowFileAccess = true;

                if ((int)global::Android.OS.Build.VERSION.SdkInt >= 16)
                {
                    mPaymentWebview.Settings.AllowFileAccessFromFileURLs = true;
                    mPaymentWebview.Settings.AllowUniversalAccessFromFileURLs = true;
                }
            }

            // From API 21, NeverAllow blocks insecure resources on secure pages and third-party
            // cookies are enabled per WebView. Below 21 only SetAcceptCookie is available, and it
            // applies to every WebView in the app.
            if ((int)global::Android.OS.Build.VERSION.SdkInt >= 21)
            {
                mPaymentWebview.Settings.MixedContentMode = MixedContentHandling.NeverAllow;
                if (currentPaymentSDK.Equals(PaymentSDK.TechProcess) || currentPaymentSDK.Equals(PaymentSDK.PayTm) 
                    || currentPaymentSDK.Equals(PaymentSDK.Freecharge) || currentPaymentSDK.Equals(PaymentSDK.Mobikwik))
                {
                    cookieManager.SetAcceptThirdPartyCookies(mPaymentWebview, true);

                }
            }
            else
            {
                if (currentPaymentSDK.Equals(PaymentSDK.TechProcess) || currentPaymentSDK.Equals(PaymentSDK.PayTm) 
                    || currentPaymentSDK.Equals(PaymentSDK.Freecharge) || currentPaymentSDK.Equals(PaymentSDK.Mobikwik))
                {
                    cookieManager.SetAcceptCookie(true);
                }
            }

            (Activity as LobbyView).UpdateNavigationHeader("Processing...", "", "#1E8BF1");

            // The page finds the bridge under the name held in CashierModel.paymentJsInterface and
            // calls pgResponse on it.
            mPaymentWebview.AddJavascriptInterface(new PaymentJsInterface(mActivity), GlobalApp.Current.CashierModel.paymentJsInterface);
            mPaymentWebview.SetWebChromeClient(new WebChromeClient());
            // The delegates tie the client to this fragment's single progress dialog, so page
            // loads reuse it rather than creating new ones.
            mPaymentWebview.SetWebViewClient(new PaymentWebClient(new PaymentWebClient.ShowDialog(ShowDialog), new PaymentWebClient.DismissDialog(DismissDialog)));

            // These redirect dialogs are not cancelable; CitrusWallet has no branch here, so it
            // shows nothing until the first page starts loading.
            if (currentPaymentSDK.Equals(PaymentSDK.Citrus))
            {
                ShowDialog("Redirecting to Citrus. Please wait...", false);
            }
            else if(currentPaymentSDK.Equals(PaymentSDK.PayU))
            {
                ShowDialog("Redirecting to PayU. Please wait...", false);
            }
            else if (currentPaymentSDK.Equals(PaymentSDK.TechProcess))
            {
                ShowDialog("Redirecting to Tech Process. Please wait...", false);
            }
            else if (currentPaymentSDK.Equals(PaymentSDK.PayTm))
            {
                ShowDialog("Redirecting to Paytm. Please wait...", false);
            }
            else if (currentPaymentSDK.Equals(PaymentSDK.Freecharge))
            {
                ShowDialog("Redirecting to Freecharge. Please wait...", false);
            }
            else if (currentPaymentSDK.Equals(PaymentSDK.Mobikwik))
            {
                ShowDialog("Redirecting to Mobikwik. Please wait...", false);
            }

            ImmersiveMode();

            // After the one-second delay the dialog is already showing when the load begins; a
            // PaymentSDK value with no branch leaves the WebView empty.
            handler.PostDelayed(() =>
            {
                if(currentPaymentSDK.Equals(PaymentSDK.Citrus))
                {
                    ProcessingCitrusPayment();
                }
                else if (currentPaymentSDK.Equals(PaymentSDK.CitrusWallet))
                {
                    processingCitrusWalletPayment();
                }
                else if(currentPaymentSDK.Equals(PaymentSDK.PayU))
                {
                    processingPayuPayment();
                }
                else if (currentPaymentSDK.Equals(PaymentSDK.TechProcess))
                {
                    processingTechProcessPayment();
                }
                else if (currentPaymentSDK.Equals(PaymentSDK.PayTm))
                {
                    processingPaytmPayment();
                }
                else if (currentPaymentSDK.Equals(PaymentSDK.Freecharge))
                {
                    processingFreechargePayment();
                }
                else if (currentPaymentSDK.Equals(PaymentSDK.Mobikwik))
                {
                    processingMobikwikPayment();
                }

            }, 1000);
        }

        /// <summary>
        /// Reuses the one dialog from BindInfo, so a new message replaces the shown one instead of
        /// stacking; touches outside never cancel it, and only the back key can when cancelable is
        /// true.
        /// </summary>
        public void ShowDialog(string message, bool cancelable)
        {
            if (mProgressDialog != null)
            {
                mProgressDialog.SetCanceledOnTouchOutside(false);
                mProgressDialog.SetCancelable(cancelable);
                mProgressDialog.SetMessage(message);
                mProgressDialog.Show();

                // Reapplies the immersive flags after the dialog appears so the system bars stay
                // hidden.
                ImmersiveMode();
            }
        }

        public void DismissDialog()
        {
            if (mProgressDialog != null)
            {
                mProgressDialog.Dismiss();
                ImmersiveMode();
            }
        }

        /// <summary>
        /// Hides the keyboard only when the WebView exists, because its window token identifies the
        /// window to hide it from; the immersive flags are reapplied either way.
        /// </summary>
        protected void CloseKeyboard()
        {
            if (mPaymentWebview != null)
            {
                InputMethodManager inputManager = (InputMethodManager)mActivity.GetSystemService(Context.InputMethodService);
                inputManager.HideSoftInputFromWindow(mPaymentWebview.WindowToken, 0);
            }

            ImmersiveMode();
        }

        /// <summary>
        /// ORs the flags onto the current visibility so flags already set are kept; with
        /// ImmersiveSticky, bars revealed by a swipe hide again on their own.
        /// </summary>
        public void ImmersiveMode()
        {
            View decorView = mActivity.Window.DecorView;
            // Hide the status bar.
            int uiOptions = (int)decorView.SystemUiVisibility;
            uiOptions |= (int)SystemUiFlags.LayoutStable;
            uiOptions |= (int)SystemUiFlags.LayoutHideNavigation;
            uiOptions |= (int)SystemUiFlags.LayoutFullscreen;
            uiOptions |= (int)SystemUiFlags.HideNavigation;
            uiOptions |= (int)SystemUiFlags.Fullscreen;
            uiOptions |= (int)SystemUiFlags.ImmersiveSticky;
            decorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
        }

        /// <summary>
        /// Relays page start and finish to the fragment's dialog and keeps every navigation inside
        /// the same WebView.
        /// </summary>
        public class PaymentWebClient : WebViewClient
        {
            public delegate void ShowDialog(string message, bool cancelable);
            public ShowDialog showDialog;

            public delegate void DismissDialog();
            public DismissDialog dismissDialog;

            public PaymentWebClient(ShowDialog _showDialog, DismissDialog _dismissDialog)
            {
                showDialog = _showDialog;
                dismissDialog = _dismissDialog;
            }

            public override void OnPageStarted(WebView view, string url, global::Android.Graphics.Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
                // During gateway pages the dialog is cancelable with back, unlike the redirect
                // dialogs shown before the load.
                showDialog("Processing your payment. Please do not press back button.", true);
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);

                dismissDialog();
            }

            public override void OnReceivedError(WebView view, global::Android.Webkit.ClientError errorCode, string description, string failingUrl)
            {
                base.OnReceivedError(view, errorCode, description, failingUrl);
            }
            /// <summary>
            /// Loading the URL here and returning true keeps redirects between gateway pages in
            /// this WebView instead of handing them to another app.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                view.LoadUrl(url);

                return true;
            }

            public override void OnReceivedSslError(WebView view, SslErrorHandler handler, SslError error)
            {
                base.OnReceivedSslError(view, handler, error);

                // Cancel stops loading the page whose certificate failed, so the payment does not
                // continue on that connection.
                handler.Cancel();

                base.OnReceivedSslError(view, handler, error);
            }
        }

        /// <summary>
        /// Object exposed to the gateway page's script; it turns the page's response into a
        /// TransactionResponseEntity and sends it to the lobby.
        /// </summary>
        public class PaymentJsInterface : Java.Lang.Object
        {
            Context context;
            /// <summary>
            /// Cleared after the first response, so any later pgResponse calls are only logged and
            /// never forwarded again.
            /// </summary>
            bool checkAgain = true;

            [global::Android.Webkit.JavascriptInterface]
            public PaymentJsInterface(Context con)
            {
                context = con;
            }

            [global::Android.Webkit.JavascriptInterface]
            public PaymentJsInterface(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
            {
            }

            [global::Android.Webkit.JavascriptInterface]
            [Java.Interop.ExportAttribute("pgResponse")]
            public void pgResponse(string response)
            {
                System.Console.WriteLine(" ps Response is " + response);

                if (checkAgain)
                {
                    TransactionResponseEntity pgResponse = new TransactionResponseEntity();

                    try
                    {
                        pgResponse = JsonConvert.DeserializeObject<TransactionResponseEntity>(response);
                        pgResponse.reg_status = "success";
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        pgResponse.reg_status = "fail";
                    }

                    // The context here is the activity passed in from BindInfo, so the cast to
                    // LobbyView is what lets the response reach the lobby.
                    if (context != null)
                    {
                        // The page's script calls in on the JavaScript bridge's thread; the screens change on the UI thread.
                        ((context as LobbyView)).RunOnUiThread(() => ((context as LobbyView)).OnGoToTransactionResponse(new GoToTransactionResponseMessage(context, pgResponse)));
                    }

                    checkAgain = false;
                }
            }
        }

        /// <summary>
        /// Clears the popup, unloads and drops the WebView, returns to the payment methods screen
        /// and closes the dialog; any exception along the way is swallowed.
        /// </summary>
        public void OnAlertButtonYes_Click()
        {
            try
            {
                (mActivity as LobbyView).ClearPopup();

                if (mPaymentWebview != null)
                {
                    mPaymentWebview.StopLoading();
                    // Replacing the gateway page with a blank one stops its scripts and requests.
                    // Setting the field to null then makes CloseKeyboard and the processing
                    // methods skip the WebView.
                    mPaymentWebview.LoadUrl("about:blank");
                    mPaymentWebview = null;
                }

                if (mActivity != null)
                {
                    (mActivity as LobbyView).DismissFragment(BankingState.PAYMENT_METHODS);
                }

                DismissDialog();
            }
            catch(Exception)
            {
                
            }
        }

        #region payHandler

        /// <summary>
        /// Does nothing when the URL is null or empty or the WebView has already been released.
        /// </summary>
        void ProcessingCitrusPayment()
        {
            if(!string.IsNullOrEmpty(citrusPaymentUrl))
            {
                if(mPaymentWebview != null)
                {
                    mPaymentWebview.LoadUrl(citrusPaymentUrl);
                }
            }
        }

        /// <summary>
        /// Each form-based method reads its gateway's bill singleton, which must already be filled
        /// in when the delayed dispatch runs. It loads the builder's HTML as text/html in UTF-8.
        /// </summary>
        protected void processingCitrusWalletPayment()
        {
            string _postData = CitrusWalletFormBuilder.makeForm(CitrusBillEntity.getInstance());

            if (mPaymentWebview != null)
            {
                mPaymentWebview.LoadData(_postData, "text/html", "UTF-8");
            }
        }

        protected void processingFreechargePayment()
        {
            string _postData = FreechargeFormBuilder.makeForm(MonoRummy.PG.freecharge.Entity.BillEntity.getInstance());

            if (mPaymentWebview != null)
            {
                mPaymentWebview.LoadData(_postData, "text/html", "UTF-8");
            }
        }

        protected void processingMobikwikPayment()
        {
            string _postData = MobikwikFormBuilder.makeForm(MonoRummy.PG.mobikwik.Entity.BillEntity.getInstance());

            if (mPaymentWebview != null)
            {
                mPaymentWebview.LoadData(_postData, "text/html", "UTF-8");
            }
        }

        protected void processingPaytmPayment()
        {
            string _postData = PaytmFormBuilder.makeForm(MonoRummy.PG.paytm.Entity.BillEntity.getInstance());

            if (mPaymentWebview != null)
            {
                mPaymentWebview.LoadData(_postData, "text/html", "UTF-8");
            }
        }

        protected void processingPayuPayment()
        {
            string _postData = PayUFormBuilder.makeForm(MonoRummy.PG.payu.Entity.BillEntity.getInstance());

            if (mPaymentWebview != null)
            {
                mPaymentWebview.LoadData(_postData, "text/html", "UTF-8");
            }
        }

        protected void processingTechProcessPayment()
        {
            // TechProcess builds its form from the bill's pg_url alone, passing null as the second
            // argument, rather than from the whole bill entity.
            string _postData = TechProcessFormBuilder.PreparePOSTForm(TechProcessBillEntity.getInstance().pg_url, null);

            if(mPaymentWebview != null)
            {
                mPaymentWebview.LoadData(_postData, "text/html", "UTF-8");
            }
        }

        #endregion
    }
}
