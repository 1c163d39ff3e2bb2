/*
 * Shows the lobby settings screen, with sound and vibration toggles and a change-password row. The
 * toggles start from GlobalApp.Current._userPrefrences. Each change goes through
 * ToggleCheckChanged, which writes the matching preference and then runs the view model's
 * SendUserPrefrencesRequest. The change-password row is bound to the ChangePassword command on
 * LobbyViewModel.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MonoRummy;
using MonoRummy.Messanger;
using MonoRummy.Helpers;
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
	public class SettingsFragmentView : MvxFragment
	{
		View view;
		ToggleButton tglSound;
		ToggleButton tglVibrate;


		global::Android.App.Activity mActivity;
		Typeface calibariRegular;
		Typeface calibariBold;

		public LobbyViewModel _LobbyViewModel
		{
			get
			{
				return ( (LobbyViewModel)( this.ViewModel ) );
			}
			set
			{
				this.ViewModel = value; 
			}
		}

		public override void OnCreate( Bundle savedInstanceState )
		{
			base.OnCreate(savedInstanceState);

		}
		public override void OnStart()
		{
			base.OnStart();

			((LobbyView)Activity).UpdateNavigationHeader("SETTINGS","","");
		}
		public override View OnCreateView( LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState )
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			view = this.BindingInflate(Resource.Layout.SettingsFragmentView, null);
			if ( view != null )
			{
				var set = this.CreateBindingSet<SettingsFragmentView, LobbyViewModel>();

				RelativeLayout llChangePassword = view.FindViewById<RelativeLayout>(Resource.Id.LLChangepassword);
				// Binds the row's Click to the view model's ChangePassword command; the binding
				// takes effect only once Apply runs on the next line.
				set.Bind(llChangePassword).For("Click").To(vm => vm.ChangePassword);
				set.Apply();


				tglSound = view.FindViewById<ToggleButton>(Resource.Id.tglsound);
				tglVibrate = view.FindViewById<ToggleButton>(Resource.Id.tglvibrate);
				// The sound toggle is the reverse of the stored flag, so checked means soundMute
				// is false. The vibrate toggle matches vibrateMode directly. If there are no
				// preferences, both toggles keep the layout's default state.
				if(GlobalApp.Current._userPrefrences != null)
				{
				if ( !  GlobalApp.Current._userPrefrences.soundMute )
				{
					tglSound.Checked =  true ;
				}
				else
				{
					tglSound.Checked = false;
				}
				if( GlobalApp.Current._userPrefrences.vibrateMode ==  true )
				{
					tglVibrate.Checked = true;
				}
				else
				{
					tglVibrate.Checked = false;
				}
				}
				// Listeners are attached after the starting Checked values are set, so setting
				// those values does not fire OnCheckedChanged or send a preferences request.
				tglSound.SetOnCheckedChangeListener(new ToggleCheckChanged(mActivity,_LobbyViewModel ));
				tglVibrate.SetOnCheckedChangeListener(new ToggleCheckChanged(mActivity,_LobbyViewModel ));
				// Both typeface fields load the same font file, so all three labels use that face.
				calibariRegular = Typeface.CreateFromAsset(mActivity.Assets, "fonts/AvantiProB_0.otf");
                calibariBold = Typeface.CreateFromAsset(mActivity.Assets, "fonts/AvantiProB_0.otf");
				view.FindViewById<TextView>( Resource.Id.tvSoundTitle ).SetTypeface (calibariRegular, TypefaceStyle.Bold);
				view.FindViewById<TextView>( Resource.Id.tvVibrationTitle ). SetTypeface (calibariRegular,TypefaceStyle.Bold);
				view.FindViewById<TextView>( Resource.Id.tvChangePassword ). SetTypeface (calibariRegular,TypefaceStyle.Bold);
			}
			return view;
		}


		public override void OnAttach( Context context )
		{
			this.mActivity = (LobbyView)context;
			base.OnAttach(context);
		}
	} public class ToggleCheckChanged : Java.Lang.Object,CompoundButton.IOnCheckedChangeListener {
        Context _context;
		LobbyViewModel viewModel;
        public ToggleCheckChanged( Context context, LobbyViewModel _viewModel)
        {
            this._context = context;
			viewModel = _viewModel;
        }

        /// <summary>
        /// One listener type serves both toggles and tells them apart by view Id. A preference flag
        /// is written only when _userPrefrences exists, but SendUserPrefrencesRequest runs after
        /// every change, whatever the Id. For example, unchecking the sound toggle sets soundMute
        /// to true and then sends the request.
        /// </summary>
        public void OnCheckedChanged( CompoundButton buttonView, bool isChecked )
        {
            switch (buttonView.Id)
            {
                case Resource.Id.tglsound:
			if(GlobalApp.Current._userPrefrences != null)
						{
					if ( isChecked )
					{
						GlobalApp.Current._userPrefrences.soundMute = false;
					}
					else
					{
						GlobalApp.Current._userPrefrences.soundMute = true;
					}

						}
					break;
                case Resource.Id.tglvibrate:
					if(GlobalApp.Current._userPrefrences != null)
						{
					if ( isChecked )
					{
						GlobalApp.Current._userPrefrences.vibrateMode = true;
					}
					else
					{
						GlobalApp.Current._userPrefrences.vibrateMode = false;
					}
					}
					break;

            }
			viewModel.SendUserPrefrencesRequest.Execute (null);
        }
    }
}
