/*
 * Lists the lobby's promotions and opens a detail page when one is tapped. OnCreateView finds the
 * ListView and calls BindPromotions, which stores a Picasso instance on GameApplication.Current
 * and fills the list through PromotionsAdapter from the view model's
 * promotionsEntity.data.promotions. Item taps push a PromotionDetailsFragmentView through the
 * lobby presenter. The adapter inflates a row for each position and loads its image through the
 * shared Picasso instance, and ImageLoadCallback hides the row's spinner when the load ends.
 */
using System;
using System.Collections.Generic;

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
using Square.Picasso;
using Android.Net;
using MonoRummy.Global;
using Android.Graphics.Drawables;
namespace Velvolor.Android.Views.Fragments.LobbyFragments
{
	public class PromotionsFragmentView : MvxFragment
	{
		View view;
		ListView promotionslist;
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
		LobbyView mActvity;

		public override void OnCreate( Bundle savedInstanceState )
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView( LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState )
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			view = this.BindingInflate(Resource.Layout.PromotionsFragmentView, null);

			if ( view !=null )
			{
				promotionslist = view.FindViewById<ListView>(Resource.Id.promotionslist);

				BindPromotions();
			}
			return view;
		}

		public override void OnStart()
		{
			if(mActvity!=null)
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



		public void BindPromotions()
		{


			promotionslist.DividerHeight = 0;
			promotionslist.Divider = null;

			int viewPos = promotionslist.FirstVisiblePosition;
			View v = promotionslist.GetChildAt(0);
			int offset = (v == null) ? 0 : v.Top;
		
			// Must be set before the adapter's GetView runs, because every row loads its image
			// through GameApplication.Current.picasso.
			GameApplication.Current.picasso = Picasso.With(mActvity as Context);

			// Assumes promotionsEntity and its data are already filled in on the view model; the
			// adapter reports a Count of 0 only when the promotions list itself is null.
			var customAdapter = new PromotionsAdapter (mActvity, this._LobbyViewModel.promotionsEntity .data.promotions);
			promotionslist.Adapter = customAdapter;
			promotionslist.ChoiceMode = ChoiceMode.Single;

			promotionslist.ItemClick += ( sender, args ) =>
			{
				try
				{
					mActvity.UpdateNavigationHeader("PROMOTIONS","","");
					// The detail fragment gets the tapped promotion and shares this fragment's
					// LobbyViewModel. Any exception thrown while opening it is caught and dropped.
					var PromotionsDetailsView = new PromotionDetailsFragmentView( customAdapter.GetPromotionOnPosition( args.Position ) ) { ViewModel = this._LobbyViewModel };

					mActvity.presenter.ShowFragment( PromotionsDetailsView , true );


				}
				catch(Exception ex)
				{

				}

			};

		}



	}


	/// <summary>
	/// Rows are read through the indexer. GetItem returns null and GetItemId returns 0 for every
	/// position, so callers use GetPromotionOnPosition to get a Promotion.
	/// </summary>
	class PromotionsAdapter : BaseAdapter<Promotion>
	{
		global::Android.App.Activity context;
		List<Promotion> promotionList;
		private bool isTab = false;
		ImageView myImage;
		TextView tvPromotionName;

		public PromotionsAdapter( global::Android.App.Activity c, List<Promotion> promotionList )
		{
			context = c;
			this.promotionList = promotionList;
			// Read once from GlobalApp.Current.IsTab when the adapter is built; it chooses which
			// image URL each row loads.
			isTab = GlobalApp.Current.IsTab;
		}

		public override Promotion this[ int position ]
		{
			get
			{
				return promotionList[ position ];
			}
		}

		public Promotion GetPromotionOnPosition( int position )
		{
			return this[ position ];
		}

		public override int Count
		{
			get
			{

				if ( promotionList != null )
				{
					return promotionList.Count;
				}
				else
				{
					return 0;
				}
			}
		}

		public override Java.Lang.Object GetItem( int position )
		{
			return null;
		}

		public override long GetItemId( int position )
		{
			return 0;
		}

		/// <summary>
		/// Inflates a new row on every call, shows its wait panel and starts the image load. On any
		/// exception it returns whatever row was built so far, which is null if inflation itself
		/// failed.
		/// </summary>
		public override View GetView( int position, View convertView, ViewGroup parent )
		{
			View view = null;

			try
			{
				view = context.LayoutInflater.Inflate(Resource.Layout.PromotionsListRow, null);
			
				if ( view != null )
				{
					LinearLayout progress = (LinearLayout)view.FindViewById(Resource.Id.llPleaseWaitSageTvShow);
					myImage = (ImageView)view.FindViewById(Resource.Id.sageTvShowRowImage);

					progress.Visibility =ViewStates.Visible;
					myImage.Tag = this[ position ].fields.app_content.ToString( );
					string imageURL = string.Empty;

					// Tablet rows load fields.android_tab.url and other rows load
					// fields.android_mobile.url.
					if(isTab)
					{
						imageURL = this[ position ].fields.android_tab.url;
					}
					else
					{
						imageURL = this[ position ].fields.android_mobile.url;
					}

					var imageLoadCallback = new ImageLoadCallback( progress ,myImage);
					Action callback = imageLoadCallback.OnSuccess;
					Action failcallback = imageLoadCallback.OnError;
					GameApplication.Current.picasso
						.Load (imageURL)
						.Into( myImage ,callback , failcallback );
				}	
				return view;
			}
			catch(Exception ex )
			{
				return view;
			}


		}

		/// <summary>
		/// Holds a row's wait panel and image so Picasso's completion callbacks can update them:
		/// both outcomes hide the panel, and only success makes the image visible.
		/// </summary>
		class ImageLoadCallback
		{
			LinearLayout myProgressBar;
			ImageView myImage;

			public ImageLoadCallback (  LinearLayout progress ,ImageView myImage )
			{
				myProgressBar = progress;
				this.myImage = myImage;
				Console.WriteLine (" my image  width " +myImage.Width +" height "+ myImage.Height);
			}

			public void OnError()
			{
				myProgressBar.Visibility = ViewStates.Gone;
			}
			public void OnSuccess()
			{
				myProgressBar.Visibility = ViewStates.Gone;
				myImage.Visibility = ViewStates.Visible;

			}

		}
	}
}
