/*
 * Builds the login screen as an MvvmCross fragment and connects its widgets to a LoginViewModel.
 * OnAttach stores the host activity, which OnCreateView then uses. OnCreateView inflates and binds
 * the layout, applies fonts, sets up the remember-me checkbox and wires the login and
 * forgot-password clicks. A login click checks the network and the two fields before it copies the
 * remember-me choice and runs the view model's validation command. A RemoveFocus subscription is
 * made in OnCreateView and dropped in OnDestroyView, which also clears the view model's error
 * texts.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using MonoRummy;
using MonoRummy.Messanger;
using MonoRummy.ViewModels;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Binding.Droid.BindingContext;
using MonoRummy.Global;
using Plugin.CurrentActivity;
using Android.Content;
using Velvolor.Android.Views;

namespace Velvolor.Android
{
    public class LoginScreenFragmentView : MvxFragment
    {
        View view;
        MvxFluentBindingDescriptionSet<LoginScreenFragmentView, LoginViewModel> set;
        /// <summary>
        /// Set only in OnAttach by a cast, so the host activity must be a LoginView. Font loading,
        /// click handling and focus clearing all read it.
        /// </summary>
        LoginView mActivity;

        Typeface calibariRegular, calibariBold;

        IMvxMessenger messenger;
        /// <summary>
        /// Kept so UnregisterMessages can end the subscription. Holding the token also keeps the
        /// MvvmCross subscription alive while the view exists.
        /// </summary>
        MvxSubscriptionToken removeFocusToken;
        Button btnlogin;
        public CheckBox chbrememberme;
        LinearLayout llPleaseWaitRegister, llPleaseWaitTermsCondition;
        ProgressBar registerProgressbar;
        EditText edtTextUserName { get; set; }
        EditText edtTextPass { get; set; }

        RelativeLayout FullPopUpContentHolder;

        public LoginScreenFragmentView()
        {
        }

        /// <summary>
        /// Casts the base ViewModel, so a view model of any other type throws here rather than
        /// returning null.
        /// </summary>
        public LoginViewModel _LoginViewModel
        {
            get { return (LoginViewModel)this.ViewModel; }
            set { this.ViewModel = value; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            base.OnCreateView(inflater, container, savedInstanceState);
            // Drops any bindings left from an earlier view before the new binding set is applied.
            this.ClearAllBindings();
            RegisterMessages();
            // When there is no view model the app is restarted and no view is created, so the
            // later reads of _LoginViewModel can assume it is not null.
            if (_LoginViewModel == null)
            {
                AppManager.RestartApp(null, "LoginScreenFragmentView _LoginViewModel null");
                return null;
            }
            // Inflated with no parent, so the layout's root attributes are not resolved against a
            // container.
            view = this.BindingInflate(Resource.Layout.LoginScreenFragmentView, null);

            if (view != null)
            {
                set = this.CreateBindingSet<LoginScreenFragmentView, LoginViewModel>();

                // The Text bindings carry the typed username and password into UserName and Pass,
                // which MMDBValidation later uses.
                set.Bind(view.FindViewById<EditText>(Resource.Id.et_name)).For(tr => tr.Text).To(vm => vm.UserName);
                set.Bind(view.FindViewById<EditText>(Resource.Id.et_pass)).For(tr => tr.Text).To(vm => vm.Pass);
                set.Bind(view.FindViewById<Button>(Resource.Id.btnNewUserSignUp)).For("Click").To(vm => vm.GoToSignUp);

                // One flag drives five controls: when EnableLoginControls is false, both fields,
                // the login button and both forgot-password controls are disabled together.
                set.Bind(view.FindViewById<EditText>(Resource.Id.et_name)).For(p => p.Enabled).To(vm => vm.EnableLoginControls);
                set.Bind(view.FindViewById<EditText>(Resource.Id.et_pass)).For(p => p.Enabled).To(vm => vm.EnableLoginControls);
                set.Bind(view.FindViewById<Button>(Resource.Id.btnlogin)).For(p => p.Enabled).To(vm => vm.EnableLoginControls);
                set.Bind(view.FindViewById<TextView>(Resource.Id.tvForgotPassUser)).For(p => p.Enabled).To(vm => vm.EnableLoginControls);
                set.Bind(view.FindViewById<Button>(Resource.Id.btnForgotPassUser)).For(p => p.Enabled).To(vm => vm.EnableLoginControls);
                set.Apply();


                // Assigns the whole input type for the username field, which turns off keyboard
                // suggestions for it.
                view.FindViewById<EditText>(Resource.Id.et_name).InputType = global::Android.Text.InputTypes.TextFlagNoSuggestions;
                // Relies on OnAttach having already run, because the fonts are read from the host
                // activity's assets.
                calibariRegular = Typeface.CreateFromAsset(mActivity.Assets, "fonts/AvantiProB_0.otf");
                calibariBold = Typeface.CreateFromAsset(mActivity.Assets, "fonts/Oswald.ttf");

                view.FindViewById<TextView>(Resource.Id.tvDontHaveAccount).SetTypeface(calibariRegular, TypefaceStyle.Normal);
                view.FindViewById<TextView>(Resource.Id.tvOr).SetTypeface(calibariRegular, TypefaceStyle.Normal);
                view.FindViewById<EditText>(Resource.Id.et_name).SetTypeface(calibariRegular, TypefaceStyle.Normal);
                view.FindViewById<EditText>(Resource.Id.et_pass).SetTypeface(calibariRegular, TypefaceStyle.Normal);
                view.FindViewById<Button>(Resource.Id.btnNewUserSignUp).SetTypeface(calibariBold, TypefaceStyle.Bold);
                view.FindViewById<TextView>(Resource.Id.rememberme_txt).SetTypeface(calibariRegular, TypefaceStyle.Normal);
                view.FindViewById<Button>(Resource.Id.btnlogin).SetTypeface(calibariBold, TypefaceStyle.Bold);
                view.FindViewById<TextView>(Resource.Id.tvForgotPassUser).SetTypeface(calibariBold, TypefaceStyle.Bold);

                llPleaseWaitRegister = view.FindViewById<LinearLayout>(Resource.Id.llPleaseWaitRegister);
                llPleaseWaitTermsCondition = view.FindViewById<LinearLayout>(Resource.Id.llPleaseWaitTermsCondition);
                registerProgressbar = view.FindViewById<ProgressBar>(Resource.Id.registerProgressbar);
                edtTextUserName = view.FindViewById<EditText>(Resource.Id.et_name);
                edtTextPass = view.FindViewById<EditText>(Resource.Id.et_pass);
                TextView tvForgotPassUser = (TextView)view.FindViewById(Resource.Id.tvForgotPassUser);

                chbrememberme = view.FindViewById<CheckBox>(Resource.Id.chbrememberme);
                chbrememberme.SetTypeface(calibariRegular, TypefaceStyle.Normal);

                // The starting state and drawable come from the view model, so a stored choice
                // shows as checked when the screen opens.
                if (_LoginViewModel.IsRememberMe)
                {
                    chbrememberme.SetButtonDrawable(Resource.Drawable.checkbox_selected);
                    chbrememberme.Checked = true;
                }
                else
                {
                    chbrememberme.SetButtonDrawable(Resource.Drawable.checkbox_normal);
                    chbrememberme.Checked = false;
                }
                chbrememberme.Click += delegate
                {
                    chbrememberme.Checked = !chbrememberme.Checked;
                    if (chbrememberme.Checked == true)
                    {
                        chbrememberme.SetButtonDrawable(Resource.Drawable.checkbox_normal);
                        chbrememberme.Checked = false;
                        messenger.Publish(new RemoveRememberMe(this));
                    }
                    else if (chbrememberme.Checked == false)
                    {
                        chbrememberme.SetButtonDrawable(Resource.Drawable.checkbox_selected);
                        chbrememberme.Checked = true;
                    }
                };

                // Only the text view runs the recovery command here; the forgot-password button is
                // only bound for Enabled.
                tvForgotPassUser.Click += delegate
                {
                    _LoginViewModel.ShowPasswordRecover.Execute(null);
                };

                btnlogin = view.FindViewById<Button>(Resource.Id.btnlogin);


                // Removing the handler before adding it keeps one registration per button, so one
                // tap starts one login.
                btnlogin.Click -= Btnlogin_Click;
                btnlogin.Click += Btnlogin_Click;
                MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.LOGIN.ToString(), "OnCreateView");
            }

            return view;
        }

        public override void OnStart()
        {
            base.OnStart();
            MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.LOGIN.ToString(), "OnStart");
        }

        /// <summary>
        /// Everything runs on the UI thread because it reads widget text and changes visibility.
        /// Both fields are trimmed first, so an input of "  " counts as blank. When both are blank,
        /// only the username message is shown.
        /// </summary>
        private void Btnlogin_Click(object sender, EventArgs e)
        {
            mActivity.RunOnUiThread(() =>
            {
                MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.LOGIN.ToString(), "BtnLoginClick");
                mActivity.HideKeyBoard(edtTextPass);
                if (mActivity.GetNetWorkStatus().IsNetworkAvailable)
                {
                    if (!string.IsNullOrEmpty(edtTextUserName.Text.Trim()) && !string.IsNullOrEmpty(edtTextPass.Text.Trim()))
                    {
                        Console.WriteLine("MMDBValidation call time " + DateTime.Now.ToString());
                        mActivity.IsForLoginClick = true;
                        // The view model's IsRememberMe is written only when both fields are
                        // non-blank, and before validation starts the login: its success stores
                        // the choice, which a failed or offline attempt leaves unchanged.
                        _LoginViewModel.IsRememberMe = chbrememberme.Checked;
                        _LoginViewModel.MMDBValidation.Execute(null);
                        // The loader overlay is shown only when GlobalApp is not in free-roll
                        // mode.
                        if (!GlobalApp.Current.IsFreeRoll) mActivity.llgameloader.Visibility = ViewStates.Visible;
                    }
                    else if (string.IsNullOrEmpty(edtTextUserName.Text.Trim()))
                    {
                        _LoginViewModel.LoginError = "Please enter username";
                    }
                    else if (string.IsNullOrEmpty(edtTextPass.Text.Trim()))
                    {
                        _LoginViewModel.LoginError = "Please enter password";
                    }
                }
                else
                {
                    // An offline tap gives both a short toast and a LoginError text for the bound
                    // error display.
                    mActivity.RunOnUiThread(() => { Toast.MakeText(mActivity, "No Internet connection detected.\n Please connect and try again.", ToastLength.Short).Show(); });
                    _LoginViewModel.LoginError = "Please check your internet.";
                }
            });
        }

        void RegisterMessages()
        {
            messenger = MvvmCross.Platform.Mvx.Resolve<IMvxMessenger>();
            // Resolves the shared messenger each time a view is created. The token is replaced
            // with each call, so OnDestroyView drops the latest subscription.
            removeFocusToken = messenger.Subscribe<RemoveFocus>(OnRemoveFocus);
        }

        void UnregisterMessages()
        {
            messenger.Unsubscribe<RemoveFocus>(removeFocusToken);
        }

        void OnRemoveFocus(RemoveFocus obj)
        {

            // Marshalled to the UI thread because the message handler may run on whichever thread
            // published RemoveFocus.
            mActivity.RunOnUiThread(() =>
            {
                var passworde = view.FindViewById<TextView>(Resource.Id.et_pass);
                passworde.ClearFocus();
            });
        }

        public override void OnAttach(Activity activity)
        {
            // Stored before base.OnAttach so mActivity is set before the lifecycle moves on to
            // OnCreateView.
            mActivity = (LoginView)activity;
            base.OnAttach(activity);
            MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.LOGIN.ToString(), "OnAttach");

        }

        public override void OnDestroyView()
        {
            MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.LOGIN.ToString(), "ONDestroyView");
            // Ends the RemoveFocus subscription so messages no longer reach a view that has been
            // destroyed.
            UnregisterMessages();
            

            base.OnDestroyView();
            // Clears both error texts so a recreated screen does not show stale messages. The null
            // check covers a view model that is no longer set.
            if (_LoginViewModel != null)
            {
                _LoginViewModel.SignUpError = string.Empty;
                _LoginViewModel.LoginError = string.Empty;
            }
        }
        public override void OnDestroy()
        {
            MonoRummy.App.Logger.WriteToFile(GlobalApp.LogTags.LOGIN.ToString(), "ONDestroy");
            base.OnDestroy();
        }
    }

}
