/*
 * Runs the sign-up screen of a login activity. It inflates a bound layout, sets fonts on its
 * fields, checks the username, password, email and terms checkbox, and passes a Registration
 * object to the view model's RegisterNewUser command. Results come back later as messenger
 * messages. These are subscribed in OnCreateView and released in OnDestroy, and they hide the wait
 * overlay, show server error text, show an email-exists popup or show the terms text. OnAttach
 * must run before OnCreateView, because the host activity it stores is used for fonts, preferences
 * and inflation. All popups share one full-screen holder, and each one clears it before adding its
 * own content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Accounts;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Util.Regex;
using MonoRummy;
using MonoRummy.Global;
using MonoRummy.Messanger;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform;
using MonoRummy.Services;
using MonoRummy.ViewModels;
using Velvolor.Android.Views;
using Com.Appsflyer;
using Android.Provider;
using Object = Java.Lang.Object;
using Thread = System.Threading.Thread;
using System.Collections;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using Android.Preferences;

namespace Velvolor.Android
{
    /// <summary>
    /// Fragment bound to LoginViewModel. The host must be a LoginView, because both OnAttach and
    /// BtnSignUp_Click cast the activity to that type.
    /// </summary>
    public class SignUpFragmentView : MvvmCross.Droid.Support.V4.MvxFragment
    {
        View view;
        /// <summary>
        /// Permissions that GetWritePermission checks at runtime before reading the device's Google
        /// accounts.
        /// </summary>
        readonly string[] permissions = { global::Android.Manifest.Permission.GetAccounts };
        /// <summary>
        /// Set in OnAttach from the attaching context. Font loading, preferences, inflation and
        /// dialogs all go through it, so it must be set before OnCreateView runs.
        /// </summary>
        Activity mActivity;
        MvxFluentBindingDescriptionSet<SignUpFragmentView, LoginViewModel> set;
        /// <summary>
        /// Typed access to the MvvmCross ViewModel. The cast throws if the view model is of another
        /// type.
        /// </summary>
        public LoginViewModel _LoginViewModel { get { return (LoginViewModel)this.ViewModel; } set { this.ViewModel = value; } }
        Typeface calibariRegular;
        Typeface calibariBold;
        Button btnSignUp;
        EditText txtsignusername;
        EditText txtsignpassword;
        EditText txtsignemail;
        TextView txtError;
        TextView txttermsuse;
        TextView txtTermsandCondition;
        CheckBox chkterms;
        LinearLayout llPleaseWaitRegister;
        LinearLayout llPleaseWaitTermsCondition;
        ProgressBar registerProgressbar;
        RelativeLayout FullPopUpContentHolder;
        /// <summary>
        /// Static, so it is shared by every instance of this fragment and overwritten on each
        /// sign-up click.
        /// </summary>
        static NetworkEntity networkEntity;
        /// <summary>
        /// These tokens are kept in fields so that UnregisterMessage can unsubscribe each handler.
        /// Holding the token also keeps the subscription alive, since MvvmCross messenger
        /// subscriptions are weak by default.
        /// </summary>
        private MvxSubscriptionToken ShowEmailExistToken;
        private MvxSubscriptionToken ShowErrorMsgToken;
        private MvxSubscriptionToken HideViewLoaderToken;
        private MvxSubscriptionToken ShowTermsOfUseToken;
        public IMvxMessenger messenger = null;
        /// <summary>
        /// Holds the account names when more than one Google account is found.
        /// </summary>
        List<string> emails;
        EmailListAdapter emailAdapter;
        /// <summary>
        /// Default shared preferences. OnCreateView reads the PackageInfoSent flag from them, and
        /// HideLoader writes it after a completed registration.
        /// </summary>
        public ISharedPreferences prefs;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Clears earlier bindings before inflating, so a re-created view does not keep
            // bindings from the previous one.
            this.ClearAllBindings();
            view = this.BindingInflate(Resource.Layout.SignUpFragment, null, false);
            if (view != null)
            {
                set = this.CreateBindingSet<SignUpFragmentView, LoginViewModel>();
                // Three parts of the screen are bound to the view model. The login button runs
                // GoToLogin, the sign-up button's enabled state follows EnableLoginControls, and
                // the error text follows SignUpError.
                set.Bind(view.FindViewById<Button>(Resource.Id.btnsignuplogin)).For("Click").To(vm => vm.GoToLogin);
                set.Bind(view.FindViewById<Button>(Resource.Id.btnSignUp)).For(p => p.Enabled).To(vm => vm.EnableLoginControls);
                set.Bind(view.FindViewById<TextView>(Resource.Id.txtSignUpError)).For(t => t.Text).To(vm => vm.SignUpError);
                set.Apply();

                btnSignUp = view.FindViewById<Button>(Resource.Id.btnSignUp);
                // Removing the handler before adding it leaves at most one BtnSignUp_Click on the
                // button if this code runs again.
                btnSignUp.Click -= BtnSignUp_Click;
                btnSignUp.Click += BtnSignUp_Click;

                txtsignusername = view.FindViewById<EditText>(Resource.Id.txtsignupUsername);
                txtsignpassword = view.FindViewById<EditText>(Resource.Id.txtsignuppassword);
                txtsignemail = view.FindViewById<EditText>(Resource.Id.txtsignupEmail);
                txtError = (TextView)view.FindViewById(Resource.Id.txtSignUperror);
                chkterms = view.FindViewById<CheckBox>(Resource.Id.chkterms);

                txttermsuse = view.FindViewById<TextView>(Resource.Id.txttermsOfUse);
                txttermsuse.Click += Txttermsuse_Click;
                chkterms.Click += Chkterms_Click;
                // Font assets are loaded through mActivity, which throws if OnAttach has not run
                // yet.
                calibariRegular = Typeface.CreateFromAsset(mActivity.Assets, "fonts/AvantiProB_0.otf");
                calibariBold = Typeface.CreateFromAsset(mActivity.Assets, "fonts/Oswald.ttf");

                // Regiter view font change
                view.FindViewById<TextView>(Resource.Id.lblsignupUsername).SetTypeface(calibariRegular, TypefaceStyle.Normal);
                view.FindViewById<TextView>(Resource.Id.lblsignupPassword).SetTypeface(calibariRegular, TypefaceStyle.Normal);
                view.FindViewById<TextView>(Resource.Id.lblsignupEmail).SetTypeface(calibariRegular, TypefaceStyle.Normal);
                view.FindViewById<TextView>(Resource.Id.lblsignupEmail).SetTypeface(calibariRegular, TypefaceStyle.Normal);
                ((TextView)view.FindViewById<Button>(Resource.Id.btnSignUp)).SetTypeface(calibariBold, TypefaceStyle.Bold);
                view.FindViewById<TextView>(Resource.Id.chkterms).SetTypeface(calibariRegular, TypefaceStyle.Normal);
                view.FindViewById<TextView>(Resource.Id.txttermsOfUse).SetTypeface(calibariRegular, TypefaceStyle.Normal);
                view.FindViewById<TextView>(Resource.Id.txtTermsAccept).SetTypeface(calibariRegular, TypefaceStyle.Normal);
                ((TextView)view.FindViewById<Button>(Resource.Id.btnsignuplogin)).SetTypeface(calibariBold, TypefaceStyle.Bold);

                llPleaseWaitRegister = view.FindViewById<LinearLayout>(Resource.Id.llPleaseWaitRegister);
                registerProgressbar = view.FindViewById<ProgressBar>(Resource.Id.registerProgress);
                FullPopUpContentHolder = view.FindViewById<RelativeLayout>(Resource.Id.FullPopUpContentHolder);

                ((TextView)txtsignusername).SetTypeface(calibariRegular, TypefaceStyle.Normal);
                ((TextView)txtsignpassword).SetTypeface(calibariRegular, TypefaceStyle.Normal);
                ((TextView)txtsignemail).SetTypeface(calibariRegular, TypefaceStyle.Normal);
                txtError.SetTypeface(calibariBold, TypefaceStyle.Bold);
                view.FindViewById<TextView>(Resource.Id.txthaveanaccount).SetTypeface(calibariRegular, TypefaceStyle.Normal);
                view.FindViewById<TextView>(Resource.Id.lbltermsOfUse).SetTypeface(calibariRegular, TypefaceStyle.Normal);
                view.FindViewById<TextView>(Resource.Id.btnsignuplogin).SetTypeface(calibariBold, TypefaceStyle.Bold);
                view.FindViewById<TextView>(Resource.Id.chkterms).SetTypeface(calibariRegular, TypefaceStyle.Normal);
                // Subscribes the message handlers. They are released only in OnDestroy through
                // UnregisterMessage.
                RegisterMessage();

                /////For Trigger UTM
                prefs = PreferenceManager.GetDefaultSharedPreferences(mActivity);
                ISharedPreferencesEditor editor = prefs.Edit();
                // Copies the stored flag into GlobalApp so it survives app restarts. If the key is
                // absent, IsUtmSent keeps its current value.
                if (prefs.Contains("PackageInfoSent"))
                {
                    GlobalApp.Current.IsUtmSent = prefs.GetBoolean("PackageInfoSent", false);
                }
                App.Logger.WriteToFile(GlobalApp.LogTags.SIGNUPFRAGMENT.ToString(), "OnCreateView");
            }
            // Returns null if inflation gave no view, and then no bindings or subscriptions are
            // made.
            return view;
        }

        /// <summary>
        /// Collects each permission in permissions that is not yet granted. If none are missing, or
        /// the API level is below 23, it reads the Google accounts at once. Otherwise it shows a
        /// non-cancelable dialog explaining the request. Exceptions are logged and not rethrown.
        /// </summary>
        void GetWritePermission(string msg)
        {
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.SIGNUPFRAGMENT.ToString(), "GetWritePermission");
                if (String.IsNullOrEmpty(msg))
                {
                    // Default dialog text, used when the caller passes a null or empty message.
                    msg = "App requires additional permissions to operate smoothly. Kindly click on ‘Allow’ in next screen to give permissions. App will not collect any personal data without your consent.";
                }
                List<string> listPermissionsNeeded = new List<string>();
                foreach (string p in permissions)
                {
                    if ((int)ContextCompat.CheckSelfPermission(mActivity, p) != (int)global::Android.Content.PM.Permission.Granted)
                    {
                        listPermissionsNeeded.Add(p);
                    }
                }
                // Below API 23, permissions are granted at install time, so no runtime request is
                // needed.
                if ((int)global::Android.OS.Build.VERSION.SdkInt < 23 || listPermissionsNeeded.Count <= 0)
                {
                    Account[] accounts = AccountManager.Get(mActivity.ApplicationContext).GetAccountsByType("com.google");
                    // The account count picks the outcome. With zero accounts nothing changes,
                    // with one its name goes straight into the email field, and with two or more
                    // the names are collected into emails.
                    if (accounts.Length == 0)
                    {
                        return;
                    }
                    if (accounts.Length == 1)
                    {
                        txtsignemail.Text = accounts[0].Name.ToString();
                    }
                    else if (accounts.Count() > 1)
                    {
                        emails = new List<string>();
                        foreach (var account in accounts)
                        {
                            emails.Add(account.Name);
                        }
                        ShowEmailAccounts(emails);
                    }
                }
                else
                {
                    var alert = new global::Android.App.AlertDialog.Builder(mActivity);
                    var dialog = alert.Create();
                    alert.SetCancelable(false);
                    alert.SetMessage(msg);
                    // Continue asks the system for only the permissions found missing above.
                    alert.SetPositiveButton("Continue", (object senderAlert, DialogClickEventArgs args) =>
                    {
                        ActivityCompat.RequestPermissions(mActivity, listPermissionsNeeded.ToArray(), 101);
                    });
                    // Exit dismisses the dialog and ends the app through ExitApp.
                    alert.SetNegativeButton("Exit", (object senderAlert, DialogClickEventArgs args) =>
                    {
                        dialog.Dismiss();
                        ExitApp();
                    });
                    // The dialog is shown on the UI thread, so this method can be called from
                    // another thread.
                    mActivity.RunOnUiThread(() => { alert.Show(); });
                }

            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "SignUpFragment  Exception");
            }
        }
        /// <summary>
        /// Uses the same account lookup as the granted branch of GetWritePermission, but does no
        /// permission check of its own.
        /// </summary>
        public void ShowEmailAccounts()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.SIGNUPFRAGMENT.ToString(), "ShowEmailAccounts");
            Account[] accounts = AccountManager.Get(mActivity.ApplicationContext).GetAccountsByType("com.google");
            if (accounts.Length == 0)
            {
                return;
            }
            if (accounts.Length == 1)
            {
                txtsignemail.Text = accounts[0].Name.ToString();
            }
            else if (accounts.Count() > 1)
            {
                emails = new List<string>();
                foreach (var account in accounts)
                {
                    emails.Add(account.Name);
                }
                ShowEmailAccounts(emails);
            }
        }

        void ShowEmailAccounts(List<string> emails)
        {
        }

        /// <summary>
        /// Logs, runs garbage collection, kills the current process, then launches the home screen
        /// and finishes the host activity.
        /// </summary>
        void ExitApp()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.SIGNUPFRAGMENT.ToString(), "ExitApp");
            // Collects both the managed heap and the Java heap.
            System.GC.Collect(System.GC.MaxGeneration);
            Java.Lang.Runtime.GetRuntime().Gc();
            global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
            // A main/home/launcher intent with NewTask, SingleTop and ClearTop, carrying an EXIT
            // extra set to true.
            var intent = new Intent(Intent.ActionMain);
            intent.AddCategory(Intent.CategoryHome);
            intent.AddCategory(Intent.CategoryLauncher);
            intent.AddFlags(ActivityFlags.NewTask);
            intent.AddFlags(ActivityFlags.SingleTop);
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.PutExtra("EXIT", true);
            mActivity.StartActivity(intent);
            mActivity.Finish();
        }
        /// <summary>
        /// Copies the tapped entry's text into the email field. Nothing happens while emailAdapter
        /// is null.
        /// </summary>
        void email_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (emailAdapter != null)
            {
                var item = emailAdapter.GetItem(e.Position);
                txtsignemail.Text = (string)item;
            }
        }
        /// <summary>
        /// Shows the wait overlay and asks the view model for the terms. The reply comes as a
        /// ShowTermsOfUse message, which GetTandCAsync handles. Nothing happens if the popup holder
        /// was not found.
        /// </summary>
        void Txttermsuse_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.SIGNUPFRAGMENT.ToString(), "TxtTermuseClick");
            if (FullPopUpContentHolder != null)
            {
                llPleaseWaitRegister.Visibility = ViewStates.Visible;
                _LoginViewModel.GetTermAndCondition.Execute(null);
            }
        }
        /// <summary>
        /// Inflates the terms layout, hides the register overlay and fills the text from
        /// GlobalApp.Current.TermsAndCondition when that value is non-empty. It then puts the
        /// layout in the popup holder in place of any earlier popup.
        /// </summary>
        async void GetTandCAsync(ShowTermsOfUse obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.SIGNUPFRAGMENT.ToString(), "GetTAndCAsync");
            RelativeLayout.LayoutParams layoutparam = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.FillParent, RelativeLayout.LayoutParams.FillParent);
            View content = null;
            content = mActivity.LayoutInflater.Inflate(Resource.Layout.TermsandCondition, null);
            content.LayoutParameters = layoutparam;
            llPleaseWaitTermsCondition = content.FindViewById<LinearLayout>(Resource.Id.llPleaseWaitTermsCondition);
            llPleaseWaitTermsCondition.Visibility = ViewStates.Visible;
            txtTermsandCondition = content.FindViewById<TextView>(Resource.Id.txtTermsandCondition);
            TextView txtpassok = content.FindViewById<TextView>(Resource.Id.txttermsOk);
            // The OK button closes the popup through Txtpassok_Click.
            txtpassok.Click += Txtpassok_Click;
            llPleaseWaitRegister.Visibility = ViewStates.Gone;
            txtTermsandCondition.SetTypeface(calibariRegular, TypefaceStyle.Normal);
            txtpassok.SetTypeface(calibariBold, TypefaceStyle.Normal);
            if (string.IsNullOrEmpty(GlobalApp.Current.TermsAndCondition))
            {
                if (!string.IsNullOrEmpty(GlobalApp.Current.TermsAndCondition) && txtTermsandCondition != null)
                {
                    txtTermsandCondition.SetText(Html.FromHtml(GlobalApp.Current.TermsAndCondition), TextView.BufferType.Normal);
                }
                if (llPleaseWaitTermsCondition != null)
                {
                    llPleaseWaitTermsCondition.Visibility = ViewStates.Gone;
                }
                FullPopUpContentHolder.RemoveAllViews();
                FullPopUpContentHolder.AddView(content);
                FullPopUpContentHolder.Visibility = ViewStates.Visible;
            }
            else
            {
                // Html.FromHtml renders the stored terms as formatted text rather than raw markup.
                if (!string.IsNullOrEmpty(GlobalApp.Current.TermsAndCondition) && txtTermsandCondition != null)
                {
                    txtTermsandCondition.SetText(Html.FromHtml(GlobalApp.Current.TermsAndCondition), TextView.BufferType.Normal);
                }
                if (llPleaseWaitTermsCondition != null)
                {
                    llPleaseWaitTermsCondition.Visibility = ViewStates.Gone;
                }
                // RemoveAllViews runs first, so the holder contains only this popup.
                FullPopUpContentHolder.RemoveAllViews();
                FullPopUpContentHolder.AddView(content);
                FullPopUpContentHolder.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Closes whatever popup is in the shared holder by emptying it and hiding it.
        /// </summary>
        void Txtpassok_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.SIGNUPFRAGMENT.ToString(), "TxtpassOkCLick");
            if (FullPopUpContentHolder != null)
            {
                FullPopUpContentHolder.RemoveAllViews();
                FullPopUpContentHolder.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// SubscribeOnMainThread delivers each message on the UI thread, so the handlers can change
        /// views directly. ShowEmailExist goes to ShowEmailExistPopUp, ShowErrorMessage to
        /// ErrorMsgVisible, HideViewLoader to HideLoader and ShowTermsOfUse to GetTandCAsync.
        /// </summary>
        private void RegisterMessage()
        {
            messenger = Mvx.Resolve<IMvxMessenger>();
            ShowEmailExistToken = messenger.SubscribeOnMainThread<ShowEmailExist>(ShowEmailExistPopUp);
            ShowErrorMsgToken = messenger.SubscribeOnMainThread<ShowErrorMessage>(ErrorMsgVisible);
            HideViewLoaderToken = messenger.SubscribeOnMainThread<HideViewLoader>(HideLoader);
            ShowTermsOfUseToken = messenger.SubscribeOnMainThread<ShowTermsOfUse>(GetTandCAsync);
        }

        /// <summary>
        /// A CheckBox toggles before its click listener runs, so Checked already holds the new
        /// state, and the matching drawable is set.
        /// </summary>
        void Chkterms_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.SIGNUPFRAGMENT.ToString(), "ChkTermsClick");
            if (chkterms.Checked)
            {
                chkterms.SetButtonDrawable(Resource.Drawable.checkbox_selected);
            }
            else
            {
                chkterms.SetButtonDrawable(Resource.Drawable.check_box);
            }
        }
        private void BtnSignUp_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.SIGNUPFRAGMENT.ToString(), "BtnSignUpClick");
            ((LoginView)mActivity).CloseKeyBoard();
            networkEntity = AppManager.GetDeviceNetwork(mActivity.ApplicationContext);

            // Clears any login error left in the view model before a new attempt.
            _LoginViewModel.LoginError = string.Empty;
            // Validation and registration run only when a network is available. Otherwise a short
            // toast is shown.
            if (networkEntity.IsNetworkAvailable)
            {
                // Allows letters, digits and spaces only. The empty string also matches this
                // pattern, but empty input is rejected earlier.
                Regex rg = new Regex(@"^[a-zA-Z0-9 ]*$");
                txtError.Visibility = ViewStates.Invisible;
                txtError.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                txtError.SetTextColor(Color.Red);

                int matchCount = 0;

                // Input is trimmed, so a field holding only spaces counts as empty.
                if (string.IsNullOrEmpty(txtsignusername.Text.Trim()))
                {
                    txtError.Text = "Please enter Username.";
                    txtError.Visibility = ViewStates.Visible;
                    return;
                }
                if (!string.IsNullOrEmpty(txtsignusername.Text.Trim()))
                {
                    matchCount = Regex.Matches(txtsignusername.Text.Trim(), "[~!@₹#$%^&*()_+{}:\"<>?]").Count;

                    // The trimmed username must match rg and be 4 to 20 characters long. "abc"
                    // fails on length, and "ab_cd" fails because of the underscore.
                    if (!rg.IsMatch(txtsignusername.Text.Trim()) || txtsignusername.Text.Trim().Length <= 3 || txtsignusername.Text.Trim().Length > 20)
                    {
                        txtError.Text = "The Username field may only contain alphanumeric characters and length should be 4-20.";
                        txtError.Visibility = ViewStates.Visible;

                        return;
                    }
                    else if (matchCount > 0)
                    {
                        txtError.Text = "No special characters allowed!";
                        txtError.Visibility = ViewStates.Visible;

                        return;
                    }
                }

                if (string.IsNullOrEmpty(txtsignpassword.Text.Trim()))
                {
                    txtError.SetTextColor(Color.Red);
                    txtError.Text = "Please enter password.";
                    txtError.Visibility = ViewStates.Visible;
                    return;
                }

                // The trimmed password must be 8 to 20 characters long. For example, 7 or 21
                // characters both fail.
                if (txtsignpassword.Text.Trim().Length > 20 || txtsignpassword.Text.Trim().Length < 8)
                {
                    txtError.SetTextColor(Color.Red);
                    txtError.Text = "Password should have minimum 8 character.";
                    txtError.Visibility = ViewStates.Visible;
                    return;
                }
                // The comparison is exact and case-sensitive. "Player123" as both username and
                // password is rejected, while "Player123" and "player123" pass.
                if (txtsignusername.Text.Trim()==txtsignpassword.Text.Trim())
                {
                    txtError.SetTextColor(Color.Red);
                    txtError.Text = "Username password cannot be same.";
                    txtError.Visibility = ViewStates.Visible;
                    return;
                }


                if (string.IsNullOrEmpty(this.txtsignemail.Text.Trim()))
                {
                    txtError.SetTextColor(Color.Red);
                    txtError.Text = "Please enter email";
                    txtError.Visibility = ViewStates.Visible;
                    return;
                }
                // The email must also pass emailValidator.
                if (!string.IsNullOrEmpty(this.txtsignemail.Text.Trim()) && !emailValidator(this.txtsignemail.Text.Trim()))
                {
                    txtError.SetTextColor(Color.Red);
                    txtError.Text = "Invalid email";
                    txtError.Visibility = ViewStates.Visible;
                    return;
                }
                if (!chkterms.Checked)
                {
                    txtError.Text = "Please accept terms and condition.";
                    txtError.SetTextColor(Color.Red);
                    txtError.Visibility = ViewStates.Visible;
                    return;
                }

                // The overlay stays visible until HideLoader or ErrorMsgVisible hides it.
                llPleaseWaitRegister.Visibility = ViewStates.Visible;
                registerProgressbar.Visibility = ViewStates.Visible;
                Registration registration = new Registration();
                // The raw field text is sent, not the trimmed values used in the checks above.
                registration.UserName = txtsignusername.Text;
                registration.Password = txtsignpassword.Text;
                registration.Email = txtsignemail.Text;
                // Fields not collected on this screen are sent as empty strings.
                registration.MobileNo = string.Empty;
                registration.Gender = string.Empty;
                registration.DobYear = string.Empty;
                _LoginViewModel.RegisterNewUser.Execute(registration);
            }
            else
            {
                mActivity.RunOnUiThread(() => { Toast.MakeText(mActivity, "No Internet connection detected.\n Please connect and try again.", ToastLength.Short).Show(); });
            }
        }

        // email validation
        static bool emailValidator(String mailAddress)
        {

            bool matches = Java.Util.Regex.Pattern.Compile("^([a-zA-Z0-9_\\-\\.]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([a-zA-Z0-9\\-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$").Matcher(mailAddress).Matches();
            return matches;

        }

        /// <summary>
        /// Reacts only to messages whose MessageFor is "SIGNUP". It hides the wait overlay and
        /// shows the message text, and ignores null or other messages.
        /// </summary>
        private void ErrorMsgVisible(ShowErrorMessage obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.SIGNUPFRAGMENT.ToString(), "ErrorMsgVisible");
            if (obj == null)
                return;
            // register Screen
            if (obj.MessageFor == "SIGNUP")
            {
                llPleaseWaitRegister.Visibility = ViewStates.Gone;
                this.txtError.Text = obj.Msg;
                this.txtError.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Reacts only to ScreenName "REGISTRATION". It stores PackageInfoSent as true, removes
        /// RememberMe, sets the global flag, hides the overlay and reports a completed email
        /// registration to AppsFlyer.
        /// </summary>
        void HideLoader(HideViewLoader obj)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.SIGNUPFRAGMENT.ToString(), "HideLoader");
            if (obj == null)
                return;
            if (obj.ScreenName == "REGISTRATION")
            {
                ISharedPreferencesEditor editor = prefs.Edit();
                editor.PutBoolean("PackageInfoSent", true);
                editor.Remove("RememberMe");
                // Apply saves the preference edits in the background instead of blocking like
                // Commit.
                editor.Apply();
                GlobalApp.Current.IsUtmSent = true;
                llPleaseWaitRegister.Visibility = ViewStates.Gone;
                IDictionary<string, Java.Lang.Object> eventValue = new Dictionary<string, Java.Lang.Object>();
                eventValue.Add("af_registration_method", "email");
                AppsFlyerLib.Instance.TrackEvent(mActivity.ApplicationContext, "af_complete_registration", eventValue);
            }
        }
        /// <summary>
        /// Shows a popup with OK, which asks the view model to recover the password, and Cancel,
        /// which closes it. Nothing happens if the holder was not found.
        /// </summary>
        private void ShowEmailExistPopUp(ShowEmailExist obj)
        {
            if (FullPopUpContentHolder != null)
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.SIGNUPFRAGMENT.ToString(), "ShowEmailExistsPopUp");
                RelativeLayout.LayoutParams layoutparam = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.FillParent, RelativeLayout.LayoutParams.FillParent);
                View content = null;
                content = mActivity.LayoutInflater.Inflate(Resource.Layout.EmailForgotPasswordPopUp, null);
                content.FindViewById<TextView>(Resource.Id.txtforgotPassMsg).SetTypeface(calibariRegular, TypefaceStyle.Normal);
                content.LayoutParameters = layoutparam;
                Button txtpassok = content.FindViewById<Button>(Resource.Id.txtforgotpassOk);
                txtpassok.Click += Forgotpassok_Click;
                Button txtpasscancel = content.FindViewById<Button>(Resource.Id.txtforgotpasscancel);
                txtpasscancel.Click += Forgotpaasscancel_Click;
                txtpassok.SetTypeface(calibariBold, TypefaceStyle.Bold);
                txtpasscancel.SetTypeface(calibariBold, TypefaceStyle.Bold);
                FullPopUpContentHolder.RemoveAllViews();
                FullPopUpContentHolder.AddView(content);
                FullPopUpContentHolder.Visibility = ViewStates.Visible;
            }
        }
        void Forgotpaasscancel_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.SIGNUPFRAGMENT.ToString(), "ForGotPassCancelClick");
            if (FullPopUpContentHolder != null)
            {
                FullPopUpContentHolder.RemoveAllViews();
                FullPopUpContentHolder.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// The popup is not closed here. What follows is up to the ShowPasswordRecover command.
        /// </summary>
        void Forgotpassok_Click(object sender, EventArgs e)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.SIGNUPFRAGMENT.ToString(), "ForgotpassokClick");
            _LoginViewModel.ShowPasswordRecover.Execute(null);
        }

        /// <summary>
        /// Stores the host before calling base. The cast throws if the host is not a LoginView.
        /// </summary>
        public override void OnAttach(Context context)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.SIGNUPFRAGMENT.ToString(), "OnAttach");
            mActivity = (LoginView)context;
            base.OnAttach(context);
        }
        /// <summary>
        /// Clears both error texts, so the view built next time starts without an old message.
        /// </summary>
        public override void OnDestroyView()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.SIGNUPFRAGMENT.ToString(), "OnDestroyView");
            this._LoginViewModel.SignUpError = string.Empty;
            this._LoginViewModel.LoginError = string.Empty;
            base.OnDestroyView();
        }
        /// <summary>
        /// Unsubscribes before base teardown. This relies on RegisterMessage having set messenger,
        /// which happens only when OnCreateView inflated a view.
        /// </summary>
        public override void OnDestroy()
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.SIGNUPFRAGMENT.ToString(), "OnDestroy");
            UnregisterMessage();
            base.OnDestroy();
            this._LoginViewModel.SignUpError = string.Empty;
        }
        /// <summary>
        /// Each token must match the message type it was subscribed with in RegisterMessage.
        /// </summary>
        public void UnregisterMessage()
        {
            messenger.Unsubscribe<ShowEmailExist>(ShowEmailExistToken);
            messenger.Unsubscribe<ShowErrorMessage>(ShowErrorMsgToken);
            messenger.Unsubscribe<HideViewLoader>(HideViewLoaderToken);
            messenger.Unsubscribe<ShowTermsOfUse>(ShowTermsOfUseToken);
        }
    }
}
