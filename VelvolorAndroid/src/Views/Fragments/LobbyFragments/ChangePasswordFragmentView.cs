/*
 * Lets a signed-in player change their password from the lobby. OnCreate subscribes to three
 * messenger messages on the main thread, and OnCreateView inflates and styles the form. The done
 * button checks the three fields on the device, then passes the old and new values, each run
 * through Utility.sha256_hash, to LobbyViewModel.RequestChangePassword. Replies come back as
 * messages: ShowErrorMessage and HideViewLoader are acted on only when tagged "CHANGEPASSWORD",
 * and ShowPassResetSuccess shows an info popup in the lobby's FullPopUpHolder whose OK button logs
 * the player out. The subscriptions last from OnCreate until OnDestroy.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MonoRummy;
using MonoRummy.Helpers;
using MonoRummy.Messanger;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Plugins.Messenger;
using Android.Widget;
using Android.Runtime;
using Android.Content;
using MonoRummy.Global;
using MvvmCross.Binding.BindingContext;
namespace Velvolor.Android.Views.Fragments.LobbyFragments
{
	public class ChangePasswordFragmentView : MvxFragment
	{
		View view;

		Typeface calibariRegular;
		Typeface calibariBold;

		/// <summary>
		/// Set in OnAttach, which Android runs before OnCreateView, so the font loading there can
		/// read this activity's Assets.
		/// </summary>
		global::Android.App.Activity mActivity;

		LinearLayout llPleaseWaitRegister;
		ProgressBar registerProgressbar;

		EditText txtconfirmpassword;
		EditText txtnewpassword, txtoldpassword;

		TextView lbloldpass, lblnewpassword, lblconfirmpassword, txtError;
		Button btnchangepassdone;

		/// <summary>
		/// Tokens for the three subscriptions made in OnCreate. OnDestroy hands each one back to
		/// the messenger, and because they are strong references the handlers stay registered until
		/// then.
		/// </summary>
		MvxSubscriptionToken ShowPassResetSuccessToken;
		MvxSubscriptionToken ShowErrorMsgToken, HideViewLoaderToken;
		public IMvxMessenger messenger;

		RelativeLayout FullPopUpContentHolder;

		/// <summary>
		/// Typed view of the MvxFragment ViewModel; the cast assumes the fragment was given a
		/// LobbyViewModel.
		/// </summary>
		public LobbyViewModel _LobbyViewModel
		{
			get
			{
				return ((LobbyViewModel)(this.ViewModel));
			}
			set { this.ViewModel = value; }
		}
		public override void OnCreate(Bundle savedInstanceState)
		{
			messenger = MvvmCross.Platform.Mvx.Resolve<IMvxMessenger>();
			// SubscribeOnMainThread runs each handler on the UI thread, which these handlers need
			// because they change view text and visibility.
			ShowPassResetSuccessToken = messenger.SubscribeOnMainThread<ShowPassResetSuccess>(ShowPassResetSuccessPopUp, MvxReference.Strong);

			ShowErrorMsgToken = messenger.SubscribeOnMainThread<ShowErrorMessage>(ErrorMsgVisible, MvxReference.Strong);
			HideViewLoaderToken = messenger.SubscribeOnMainThread<HideViewLoader>(HideLoader, MvxReference.Strong);

			base.OnCreate(savedInstanceState);
		}
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);

			// Drops bindings from any earlier inflation before BindingInflate builds the new view
			// hierarchy.
			this.ClearAllBindings();
			view = this.BindingInflate(Resource.Layout.ChangePasswordFragmentView, null);
			if (view != null)
			{
				this.CreateBindingSet<ChangePasswordFragmentView, LobbyViewModel>();

				calibariRegular = Typeface.CreateFromAsset(mActivity.Assets, "fonts/AvantiPro_0.ttf");
				calibariBold = Typeface.CreateFromAsset(mActivity.Assets, "fonts/AvantiProB_0.otf");

				txtoldpassword = view.FindViewById<EditText>(Resource.Id.txtOldPass);
				txtnewpassword = view.FindViewById<EditText>(Resource.Id.txtNewPass);
				txtconfirmpassword = view.FindViewById<EditText>(Resource.Id.txtConfirmPass);
				lbloldpass = view.FindViewById<TextView>(Resource.Id.lblOldPass);
				lblnewpassword = view.FindViewById<TextView>(Resource.Id.lblNewPass);
				lblconfirmpassword = view.FindViewById<TextView>(Resource.Id.lblConfirmPass);
				btnchangepassdone = view.FindViewById<Button>(Resource.Id.btnchangepassdone);
				llPleaseWaitRegister = (LinearLayout)view.FindViewById(Resource.Id.llPleaseWaitRegister);
				registerProgressbar = (ProgressBar)view.FindViewById(Resource.Id.registerProgressbar);
				txtError = view.FindViewById<TextView>(Resource.Id.txtError);

				// Removing the handler before adding it keeps at most one Btnchangepassdone_Click
				// subscription on the button.
				btnchangepassdone.Click -= Btnchangepassdone_Click;
				btnchangepassdone.Click += Btnchangepassdone_Click;

				lbloldpass.SetTypeface(calibariRegular, TypefaceStyle.Bold);
				lblnewpassword.SetTypeface(calibariRegular, TypefaceStyle.Bold);
				lblconfirmpassword.SetTypeface(calibariRegular, TypefaceStyle.Bold);
				btnchangepassdone.SetTypeface(calibariBold, TypefaceStyle.Normal);
				txtoldpassword.SetTypeface(calibariBold, TypefaceStyle.Normal);
				txtnewpassword.SetTypeface(calibariBold, TypefaceStyle.Normal);
				txtconfirmpassword.SetTypeface(calibariBold, TypefaceStyle.Normal);
				txtError.SetTypeface(calibariBold, TypefaceStyle.Bold);


			}
			return view;
		}
		public override void OnStart()
		{
			base.OnStart();
			((LobbyView)Activity).UpdateNavigationHeader("CHANGE PASSWORD","","");
		}
		public override void OnAttach(Context context)
		{
			this.mActivity = (LobbyView)context;
			base.OnAttach(context);
		}
		public override void OnDestroy()
		{
			messenger.Unsubscribe<ShowPassResetSuccess>(ShowPassResetSuccessToken);
			messenger.Unsubscribe<ShowErrorMessage>(ShowErrorMsgToken);
			messenger.Unsubscribe<HideViewLoader>(HideViewLoaderToken);
			base.OnDestroy();
		}

		/// <summary>
		/// Checks the trimmed fields in a fixed order and stops at the first failure, so only one
		/// message shows at a time: old blank, new blank, new shorter than 8, confirm blank, old
		/// equal to new, new differing from confirm. For example, a new password of "  1234567 "
		/// trims to 7 characters and fails the length rule, while "abcd1234" with a confirm of
		/// "abcd1234 " passes the match rule because both sides are trimmed.
		/// </summary>
		void Btnchangepassdone_Click(object sender, EventArgs e)
		{
			if ( txtError != null )
			{
				// Hides any message left from the previous attempt before the checks run.
				txtError.Visibility = ViewStates.Invisible;
			}
			string Errormsg = string.Empty;
			bool flag = false;
			if ( string.IsNullOrEmpty(txtoldpassword.Text.Trim()) )
			{
				Errormsg = "Old password can not be blank";
				flag = false;
			}
			else if ( String.IsNullOrEmpty(txtnewpassword.Text.Trim()) )
			{
				Errormsg = "New password can not be blank";
				flag = false;
			}
			else if ( txtnewpassword.Text.Trim().Length < 8 )
			{
				Errormsg = "Password should have minimum 8 character";
				flag = false;
			}
			else if ( String.IsNullOrEmpty(txtconfirmpassword.Text.Trim()) )
			{
				Errormsg = "Confirm password can not be blank";
				flag = false;
			}
			else if ( txtoldpassword.Text.Trim() == txtnewpassword.Text.Trim() )
			{
				Errormsg = "Old and New password can't be same.";
				flag = false;
			}
			else if ( txtnewpassword.Text.Trim() != txtconfirmpassword.Text.Trim() )
			{
				Errormsg = "New  and confirm password does not match.";
				flag = false;
			}
			else
			{
				flag = true;
			}
			// flag is true only when every check passed; in that case the error line is hidden and
			// the request is built.
			if ( txtError != null && flag == false )
			{
				txtError.Text = Errormsg;
				txtError.Visibility = ViewStates.Visible;
			}
			else
			{
				txtError.Visibility = ViewStates.Invisible;

				// A new ChangePassword entity is stored on the view model for each submit. The
				// confirm field is used only for validation and is not sent.
				_LobbyViewModel.ChangePaswordEntity = new ChangePassword();
				_LobbyViewModel.ChangePaswordEntity.OldPassword = MonoRummy.Helpers.Utility.sha256_hash(txtoldpassword.Text.Trim());
				_LobbyViewModel.ChangePaswordEntity.NewPassword = MonoRummy.Helpers.Utility.sha256_hash(txtnewpassword.Text.Trim());

				// The outcome is not handled here; it arrives later through the ShowErrorMessage
				// or ShowPassResetSuccess subscription.
				_LobbyViewModel.RequestChangePassword.Execute(_LobbyViewModel.ChangePaswordEntity);
			}

		}

		/// <summary>
		/// Acts only on messages whose MessageFor is "CHANGEPASSWORD", so messages tagged for other
		/// screens are ignored. It hides the wait panel and shows the message text in txtError.
		/// </summary>
		void ErrorMsgVisible(ShowErrorMessage obj)
		{
			if ( obj == null )
			{
				return;
			}
			else if ( obj.MessageFor == "CHANGEPASSWORD" )
			{
				llPleaseWaitRegister.Visibility = ViewStates.Gone;
				txtError.Text = obj.Msg;
				txtError.Visibility = ViewStates.Visible;
			}

		}

		/// <summary>
		/// Hides the wait panel only for HideViewLoader messages whose ScreenName is
		/// "CHANGEPASSWORD".
		/// </summary>
		void HideLoader(HideViewLoader obj)
		{
			if ( obj == null )
			{
				return;
			}
			else if ( obj.ScreenName == "CHANGEPASSWORD" )
			{
				llPleaseWaitRegister.Visibility = ViewStates.Gone;
			}
		}
		/// <summary>
		/// Builds the success popup from PopupLayout, sized to fill its parent, and puts it in the
		/// lobby's FullPopUpHolder after clearing whatever was there, so only this popup is shown.
		/// </summary>
		void ShowPassResetSuccessPopUp(ShowPassResetSuccess obj)
		{
			RelativeLayout.LayoutParams rllParam = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
			View view = null;

			view = mActivity.LayoutInflater.Inflate(Resource.Layout.PopupLayout, null);

			view.LayoutParameters = rllParam;

			TextView popupInfo = view.FindViewById<TextView>(Resource.Id.popupInfo);
			TextView txtHeading = view.FindViewById<TextView>(Resource.Id.txtHeading);
			txtHeading.Text = "INFO";
			popupInfo.Text = "Your password has been changed successfully\r\nPlease login again with your new password.";
			Button btnpopup_ok = view.FindViewById<Button>(Resource.Id.btnpopup_ok);
			btnpopup_ok.Click += Btnpopup_ok_Click;

			view.FindViewById<TextView>(Resource.Id.txtHeading).SetTypeface(calibariBold, TypefaceStyle.Bold);
			popupInfo.SetTypeface(calibariRegular, TypefaceStyle.Normal);
			btnpopup_ok.SetTypeface(calibariBold, TypefaceStyle.Bold);

			((LobbyView)mActivity).FullPopUpHolder.RemoveAllViews();
			((LobbyView)mActivity).FullPopUpHolder.AddView(view);
			((LobbyView)mActivity).FullPopUpHolder.Visibility = ViewStates.Visible;
		}

		/// <summary>
		/// Closing the popup clears and hides the holder, then runs LogoutCommand and sets
		/// GlobalApp.Current.IsFromChangePassword to true. Nothing happens if the holder is null.
		/// </summary>
		void Btnpopup_ok_Click( object sender, EventArgs e )
		{
			if ( ((LobbyView)mActivity).FullPopUpHolder != null )
			{
				((LobbyView)mActivity).FullPopUpHolder.RemoveAllViews();
				((LobbyView)mActivity).FullPopUpHolder.Visibility = ViewStates.Gone;
				_LobbyViewModel.LogoutCommand.Execute(null);
				GlobalApp.Current.IsFromChangePassword = true;
			}
		}
	}
}
