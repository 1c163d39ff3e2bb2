/*
 * Android helpers for the game. Height animations expand or collapse a view. A logger fans events
 * and exceptions out to Google Analytics, Firebase, Crashlytics and the file log. Other types set
 * HockeyApp crash-upload options, restart the app on uncaught Java exceptions, handle Picasso
 * image loading with callbacks and a rounded-corner transform, and hold deep-link fields. Expand
 * and Collapse derive each animation's duration from its height, and the animation classes rewrite
 * the view's layout height on every frame.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Views.Animations;
using Android.Util;
using Android.Widget;
using Android.Preferences;
using HockeyApp.Android;
using MonoRummy;
using Java.IO;
using Java.Lang;
using Android.App;
using Android.Runtime;
using Android.Telephony;
using Android.Media;
using MonoRummy.Global;
using Android.Gms.Analytics;
using Android.Graphics;
using static Android.Gms.Analytics.HitBuilders;
using Android.OS;
using Square.Picasso;
using MonoRummy.Services;
using Java.Lang;
using System.Net.NetworkInformation;
using System.Net.Http;
using System.Net.Sockets;
using Android.Graphics.Drawables;

using Firebase;

using Firebase.Analytics;

using Firebase.Crash;

using HockeyApp;
using System.Net.Mail;

using Crashlytics;

namespace Velvolor.Android.Utility
{
	public static class AnimationUtility
	{

		/// <summary>
		/// The target is the measured natural height. The duration is one millisecond per dp, so a
		/// 300 px target at density 2 runs for 150 ms.
		/// </summary>
		public static void Expand(View v)
		{
			v.Measure(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			int targetHeight = v.MeasuredHeight;

			//// Older versions of android (pre API 21) cancel animations for views with a height of 0.
			v.LayoutParameters.Height = 1;

			v.Visibility = ViewStates.Visible;
			var a = new ExpandAnimation(v, targetHeight);
			a.Duration = (int)(targetHeight / v.Context.Resources.DisplayMetrics.Density);
			v.StartAnimation(a);
		}

		public static void Collapse(View v)
		{
			// Uses the last measured height, so the view should already be laid out. With a height
			// of 0 the duration is 0 and the view disappears at once.
			int initialHeight = v.MeasuredHeight;

			var a = new CollapseAnimation(v, initialHeight);
			a.Duration = (int)(initialHeight / v.Context.Resources.DisplayMetrics.Density);
			v.StartAnimation(a);
		}
	}
	class ExpandAnimation : Animation
	{
		View v;
		int targetHeight;
		public ExpandAnimation(View _v, int _targetHeight)
		{
			v = _v;
			targetHeight = _targetHeight;
		}

		protected override void ApplyTransformation(float interpolatedTime, Transformation t)
		{
			// Height grows linearly, so at 0.5 of a 300 px target it is 150. The last frame
			// restores WrapContent so the view can follow later content changes.
			v.LayoutParameters.Height = interpolatedTime == 1
					? ViewGroup.LayoutParams.WrapContent
					: (int)(targetHeight * interpolatedTime);
			v.RequestLayout();
		}

		public override bool WillChangeBounds()
		{
			return true;
		}
	}

	class CollapseAnimation : Animation
	{
		View v;
		int initialHeight;
		public CollapseAnimation(View _v, int _initialHeight)
		{
			v = _v;
			initialHeight = _initialHeight;
		}

		protected override void ApplyTransformation(float interpolatedTime, Transformation t)
		{
			// The view ends as Gone but keeps its shrunken layout height; Expand resets that
			// height when it starts.
			if (interpolatedTime == 1)
			{
				v.Visibility = ViewStates.Gone;
			}
			else
			{
				// At 0.25 of a 200 px start, the height is 200 - 50 = 150.
				v.LayoutParameters.Height = initialHeight - (int)(initialHeight * interpolatedTime);
				v.RequestLayout();
			}
		}

		public override bool WillChangeBounds()
		{
			return true;
		}
	}

	public class Logger: MonoRummy.Services.ILogger
	{
		Firebase.Analytics.FirebaseAnalytics analytics;
		/// <summary>
		/// Sends to the GAME tracker, with the user name in the installer-id field and the
		/// application key in the app-name field. GameApplication.DispatchLocalHits is called right
		/// after the send.
		/// </summary>
		public void DispatchGoogleHits(string UserName, string ApplicationKey, string eventName)
		{
			var tracker = GameApplication.Current.GetTracker(GlobalApp.TrackerName.GAME);
			tracker.SetAppInstallerId(UserName);
			tracker.SetAppName(ApplicationKey);
			tracker.Send(new EventBuilder()
			   .SetCategory(eventName)
			   .SetAction(eventName + "-" + UserName)
			   .SetLabel(eventName)
			   .Build());
			GameApplication.Current.DispatchLocalHits();
		}

		/// <summary>
		/// Reports to Firebase Crash and Crashlytics. The Crashlytics report is a Throwable that
		/// wraps the converted exception, plus a verbose line with the stack trace and local time.
		/// The exception then goes to the file log and the console.
		/// </summary>
		public void ReportException(System.Exception ex, string tag = "This is logger exception")
		{         
			FirebaseCrash.Report(ex);        
			Crashlytics.Crashlytics.SetUserName(MonoRummy.Global.GlobalApp.Current.Username);
			Crashlytics.Crashlytics.SetUserIdentifier(MonoRummy.Global.GlobalApp.Current.Username);

			Java.Lang.Throwable t = new Java.Lang.Throwable(Java.Lang.Throwable.FromException(ex));
			Crashlytics.Crashlytics.LogException(t);
			Crashlytics.Crashlytics.Log((int)LogPriority.Verbose, tag, ex.StackTrace + " datetime " + System.DateTime.Now.ToString());
			Velvolor.Android.Utilities.LogManager.WriteToFile("This is logger exception ", ex);
			System.Console.WriteLine("This is exception ocuured " + ex.StackTrace);
		}

		public void WriteToFile(string tagName, string text)
		{
			Crashlytics.Crashlytics.Log((int)LogPriority.Verbose, tagName,text + " datetime " + System.DateTime.Now.ToString());
			// Folds the user name and device model into the tag, so every file line carries both.
			Velvolor.Android.Utilities.LogManager.WriteToFile(tagName + " user name  " + GlobalApp.Current.Username + " device name " + Build.Model, text);
		}

		public string GetAppVersion()
		{
			return ((Context)GameApplication.Current).ApplicationContext.PackageManager.GetPackageInfo(GameApplication.Current.ApplicationContext.PackageName, 0).VersionName;
		}

		public void RegisterFirebaseEvent(string eventName, Dictionary<string, string> eventParams)
		{
			// The analytics instance is fetched once and cached. If GameApplication returns null,
			// this event is dropped and the next call tries the fetch again.
			if (analytics == null)
			{
				analytics = GameApplication.Current.Analytics();
			}
			if (analytics != null)
			{
				analytics.SetUserProperty("User_Name", GlobalApp.Current.Username);

				Crashlytics.Crashlytics.SetUserName(MonoRummy.Global.GlobalApp.Current.Username);
				Crashlytics.Crashlytics.SetUserIdentifier(MonoRummy.Global.GlobalApp.Current.Username);

				Bundle bundle = new Bundle();

				// Each parameter becomes a Crashlytics key, a bundle entry and a verbose log line
				// before the event is logged.
				foreach (KeyValuePair<string, string> param in eventParams)
				{
					Crashlytics.Crashlytics.SetString(param.Key,param.Value);

					bundle.PutString(param.Key, param.Value);
					Crashlytics.Crashlytics.Log((int)LogPriority.Verbose, eventName, " param key " + param.Key + " param value " +param.Value+" datetime " + System.DateTime.Now.ToString());
				}
				analytics.LogEvent(eventName, bundle);
			}
		}
	}

    public class NLogLogger
    {
    }

	/// <summary>
	/// Crash reports upload without asking the user. They include device data, thread details and
	/// the device identifier, and are tagged with the current user name.
	/// </summary>
	public class MyCrashManagerListner : CrashManagerListener
	{
		public override string UserID
		{
			get
			{
				return MonoRummy.Global.GlobalApp.Current.Username;
			}

		}
		public override bool ShouldAutoUploadCrashes()
		{
			return true;
		}

		public override bool IncludeDeviceData()
		{
			return true;
		}

		public override bool IncludeThreadDetails()
		{
			return true;
		}

		public override bool IncludeDeviceIdentifier()
		{
			return true;
		}


	}

	public class MyExceptionHandler : Java.Lang.Object, Java.Lang.Thread.IUncaughtExceptionHandler
	{
		/// <summary>
		/// Any uncaught Java exception restarts the app; the exception itself is not logged here.
		/// </summary>
		public void UncaughtException(Java.Lang.Thread t, Java.Lang.Throwable e)
		{
			AppManager.RestartApp(null, "MyExceptionHandler UncaughtException");
		}
	}

	/// <summary>
	/// If a text view was given, an error hides the image and shows a no-tourney message in that
	/// text. Without a text view, an error shows the user_dummy drawable. OnSuccess always shows
	/// the image and hides the text view if there is one.
	/// </summary>
	public class ImageLoadedCallback
	{
		ImageView myImage;
		TextView errflagship;
		public ImageLoadedCallback(ImageView myImage)
		{
			this.myImage = myImage;
			this.errflagship = null;
		}
		public ImageLoadedCallback(ImageView myImage, TextView errorflagship)
		{
			this.myImage = myImage;
			this.errflagship = errorflagship;
		}
		public void OnError()
		{
			if (this.errflagship == null)
			{
				this.myImage.Visibility = ViewStates.Visible;
				this.myImage.SetImageResource(Resource.Drawable.user_dummy);
			}
			else
			{
				this.myImage.Visibility = ViewStates.Gone;
				this.errflagship.Text = "No Flagship Tourney Available";
				this.errflagship.Visibility = ViewStates.Visible;
			}
		}

		public void OnSuccess()
		{
			if (errflagship != null)
			{
				this.errflagship.Visibility = ViewStates.Gone;
				this.myImage.Visibility = ViewStates.Visible;
			}
			else
			{
				this.myImage.Visibility = ViewStates.Visible;
			}
		}
	}

	public class RoundCorneredImage : Java.Lang.Object, ITransformation
	{
		Context mContext;
		float mRadius;
		Paint mPaint;

		public RoundCorneredImage(Context ctx, int radiusInDips)
		{
			if (radiusInDips <= 0)
				System.Console.WriteLine("RoundCorneredImage: radius has to be a valid dp");

			mContext = ctx;
			// Converts dp to pixels with a half-pixel bias, so 8 dp at density 2 gives 16.5.
			mRadius = (radiusInDips * mContext.Resources.DisplayMetrics.Density) + 0.5f;
			mPaint = new Paint();
			mPaint.AntiAlias = true;
		}

		public Bitmap Transform(Bitmap p0)
		{
			int width = p0.Width;
			int height = p0.Height;
			// The clamped shader paints the source inside a same-size rounded rectangle, so the
			// corners of the ARGB_8888 output stay transparent.
			BitmapShader shader = new BitmapShader(p0, Shader.TileMode.Clamp, Shader.TileMode.Clamp);
			mPaint.SetShader(shader);
			Bitmap output = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
			Canvas canvas = new Canvas(output);

			canvas.DrawRoundRect(new RectF(0.0f, 0.0f, width, height), mRadius, mRadius, mPaint);

			// The output is always a new bitmap, so the input is recycled and must not be used
			// afterwards.
			if (p0 != output)
			{
				p0.Recycle();
			}
			output.HasAlpha = true;

			return output;
		}

		public string Key
		{
			get
			{
				return "rounded-corner-transformation";
			}
		}
	}

    public static class DeepLinkData
    {
        public static string PageName { get; set; }
        public static string TableId { get; set; }
        public static string TableName { get; set; }
    }
}
