/*
 * Shows one promotion's HTML body in a WebView inside the lobby, with the promotion's CSS added
 * after it in a style element.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MonoRummy;
using MonoRummy.Helpers;
using MonoRummy.Messanger;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;
using Android.Support.V7.Widget;
using Android.Runtime;
using MvvmCross.Plugins.Messenger;
using MonoRummy.Global;
using Android.Webkit;
using Android.Content;
namespace Velvolor.Android.Views.Fragments.LobbyFragments
{
	public class PromotionDetailsFragmentView : MvxFragment
	{
		View view;
		ScrollView scrollPromotion;
		LobbyView mActvity;

		Promotion promos = null;

		public PromotionDetailsFragmentView()
		{
		}

		/// <summary>
		/// The promotion is passed in through this constructor. With the parameterless constructor
		/// promos stays null and the WebView stays empty.
		/// </summary>
		public PromotionDetailsFragmentView( Promotion promo )
		{
			promos = promo;
		}
		public override void OnCreate( Bundle savedInstanceState )
		{

			base.OnCreate(savedInstanceState);

		}

		public override View OnCreateView( LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState )
		{
			base.OnCreateView(inflater, container, savedInstanceState);

			view = this.BindingInflate(Resource.Layout.SageTvShowDetails, null);

			if ( view != null )
			{
				WebView webView = view.FindViewById<WebView>(Resource.Id.promotiondetailsview5_webView);

				// Content is loaded only when the promotion has both non-empty app_content text
				// and non-empty app_css text; if either is missing, the WebView stays blank.
				if ( promos != null
					&& promos.fields != null
					&& promos.fields.app_content != null
					&& promos.fields.app_css != null
					&& !String.IsNullOrEmpty(promos.fields.app_content.text)
					&& !String.IsNullOrEmpty(promos.fields.app_css.text) )
				{
					// JavaScript is switched on before the load so that scripts in the promotion
					// markup can run.
					webView.Settings.JavaScriptEnabled = true;

					webView.LoadDataWithBaseURL( null, promos.fields.app_content.text + "<style>"
						+ promos.fields.app_css.text + "</style>", "text/html", "UTF-8", null);
				}

			}


			return view;
		}

		public override void OnStart()
		{
			// mActvity is set only by the Activity overload of OnAttach, so the header update
			// checks it for null first.
			if ( mActvity != null )
			{
				mActvity.UpdateNavigationHeader("PROMOTIONS","","");
			}
			base.OnStart();
		}

		public override void OnAttach( global::Android.App.Activity activity )
		{

			this.mActvity = (LobbyView)activity;
			base.OnAttach(activity);

		}

	}
}
