/*
 * Shows and drives the mobile re-verification popup in the lobby. ShowReVerficationPopUp inflates
 * the popup into ReverificationHolder and keeps several of its views in activity fields. It also
 * wires the buttons to LobbyViewModel commands. ShowReVerficationOtpSent and
 * ShowReVerficationOtpResult later update those stored views, so they only change the screen after
 * the popup has been built. A one-second timer counts the OTP expiry down on the UI thread and
 * removes the popup at zero. The helper classes here clear a field on tap, auto-submit a
 * four-character OTP, apply a typeface to a text span, map strings to visibility, and inflate
 * views from fully qualified names.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V7.AppCompat;
using MonoRummy;
using System.Globalization;
using Android.Graphics;
using System;
using System.Linq;
using Object = Java.Lang.Object;
using MonoRummy.Messenger;
using MonoRummy.Global;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Velvolor.Android.Views.Fragments.LobbyFragments.MTT;
using Velvolor.Android.Views.Fragments;
using Android.Locations;
using Android.Net;
using Plugin.CurrentActivity;
using System.Text.RegularExpressions;
using MvvmCross.Platform.Converters;

namespace Velvolor.Android.Views
{
	public partial class LobbyView : MvxAppCompatActivity, FragmentManager.IOnBackStackChangedListener, ILocationListener
	{
		private string currentFragment = string.Empty;
		private bool mBroadcastPush = true;
		/// <summary>
		/// Fine and coarse location, the permissions the activity works with as an
		/// ILocationListener.
		/// </summary>
		readonly string[] permissions =
		{
			global::Android.Manifest.Permission.AccessFineLocation,
			global::Android.Manifest.Permission.AccessCoarseLocation,
		};

		/// <summary>
		/// Nothing happens while mttLobbyFragment is null. Otherwise notEligible is reset each
		/// time, and the loyalty popup appears only when the room named in the response is found in
		/// TourneyGames with a non-null view model.
		/// </summary>
		private void OnTourneyClubResponse(TourneyClubResponse obj)
		{
			if (mttLobbyFragment != null)
			{
				mttLobbyFragment.notEligible = false;
				// The Exists check runs before Find, so Find returns a game and reading its
				// TourneyViewModel cannot hit a null entry.
				if (obj != null && !string.IsNullOrEmpty(obj.roomName) && GlobalApp.Current.TourneyGames.Count > 0
					 && GlobalApp.Current.TourneyGames.Exists(a => a.TourneyViewModel.RoomName == obj.roomName)
					 && GlobalApp.Current.TourneyGames.Find(a => a.TourneyViewModel.RoomName == obj.roomName).TourneyViewModel != null)
				{
					mttLobbyFragment.ShowLoyalityPopUp(obj.msg, obj.roomName);
				}
			}
		}
		/// <summary>
		/// Rebuilds the popup from scratch on each call and does nothing for a null message. The
		/// entered number is prefilled from the message and stays read-only until the edit button
		/// is pressed.
		/// </summary>
		private void ShowReVerficationPopUp(ShowVerificationPopUP obj)
		{
			if(obj == null)
			{
				return;
			}
				RelativeLayout.LayoutParams rllp = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
				// The layout is inflated with no root, so its layout params are set by hand to
				// fill the holder.
				View reverificationView = LayoutInflater.Inflate(Resource.Layout.Reverification_Popup, null);
				reverificationView.LayoutParameters = rllp;
				if (ReverificationHolder != null)
				{
					// Earlier popup content is cleared so that repeated calls do not stack popups.
					ReverificationHolder.RemoveAllViews();
				}

				LinearLayout llMobileLayout = reverificationView.FindViewById<LinearLayout>(Resource.Id.llMobileLayout);
				LinearLayout llForOtpLayout = reverificationView.FindViewById<LinearLayout>(Resource.Id.llForOtpLayout);
				LinearLayout llErrorMsg = reverificationView.FindViewById<LinearLayout>(Resource.Id.llErrorMsg);

				// These views are stored in fields, not locals, because the OTP response handlers
				// and the timer update them after this method returns.
				llreverficationresend = reverificationView.FindViewById<LinearLayout>(Resource.Id.llReverficationResend);
				llreverficationexpiremsg = reverificationView.FindViewById<LinearLayout>(Resource.Id.llreverficationexpiremsg);
				TextView txtReverificationHeader = reverificationView.FindViewById<TextView>(Resource.Id.txtReverificationHeader);
				TextView txtheadder = reverificationView.FindViewById<TextView>(Resource.Id.header);
				TextView txtReverificationDesc = reverificationView.FindViewById<TextView>(Resource.Id.txtReverificationDesc);
				TextView txtMobileHint = reverificationView.FindViewById<TextView>(Resource.Id.txtMobileHint);
				TextView txtVerifyMobile = reverificationView.FindViewById<TextView>(Resource.Id.txtVerifyYourMobile);
				txtreverificationerromsg = reverificationView.FindViewById<TextView>(Resource.Id.txtreverificationerromsg);
				EditText edtmobile = reverificationView.FindViewById<EditText>(Resource.Id.edtREmobile);
				Button btnverify = reverificationView.FindViewById<Button>(Resource.Id.btnverify);
				EditText edtOtp = reverificationView.FindViewById<EditText>(Resource.Id.edtReverificationOtp);
				Button btnenterOtp = reverificationView.FindViewById<Button>(Resource.Id.btnenterOtp);
				EditText edtSmsotp = reverificationView.FindViewById<EditText>(Resource.Id.edt_smsverification_otp);
				Button btnverifyNumber = reverificationView.FindViewById<Button>(Resource.Id.btn_smsverifymoble);
				Button btneditmobile = reverificationView.FindViewById<Button>(Resource.Id.btneditmobile);
				TextView txtresendOTP = reverificationView.FindViewById<TextView>(Resource.Id.txtresendOTP);
				TextView txtOtpSent = reverificationView.FindViewById<TextView>(Resource.Id.txtReverificationOTPSent);
				txtreverficationotptimer = reverificationView.FindViewById<TextView>(Resource.Id.txtreverficationotptimer);
				reverficationotpsent = reverificationView.FindViewById<TextView>(Resource.Id.reverficationotpsent);
				txtReverificationHeader.SetTypeface(calibariBold, TypefaceStyle.Normal);
				txtheadder.SetTypeface(calibariRegular, TypefaceStyle.Normal);
				txtReverificationDesc.SetTypeface(calibariBold, TypefaceStyle.Normal);
				txtMobileHint.SetTypeface(calibariRegular, TypefaceStyle.Normal);
				txtVerifyMobile.SetTypeface(calibariRegular, TypefaceStyle.Normal);
				txtOtpSent.SetTypeface(calibariRegular, TypefaceStyle.Normal);
				txtresendOTP.SetTypeface(calibariRegular, TypefaceStyle.Normal);
				txtreverficationotptimer.SetTypeface(calibariRegular, TypefaceStyle.Normal);
				reverficationotpsent.SetTypeface(calibariRegular, TypefaceStyle.Normal);
				txtreverificationerromsg.SetTypeface(calibariRegular, TypefaceStyle.Normal);
				edtmobile.SetTypeface(calibariRegular, TypefaceStyle.Normal);
				btnverify.SetTypeface(calibariBold, TypefaceStyle.Normal);
				edtOtp.SetTypeface(calibariRegular, TypefaceStyle.Normal);
				btnenterOtp.SetTypeface(calibariBold, TypefaceStyle.Normal);
				edtSmsotp.SetTypeface(calibariRegular, TypefaceStyle.Normal);
				btnverifyNumber.SetTypeface(calibariBold, TypefaceStyle.Normal);
				btneditmobile.SetTypeface(calibariBold, TypefaceStyle.Normal);
				edtmobile.Enabled = false;
				string BulbHtmlReverfiationText = this.Resources.GetString(Resource.String.ReverfiationDescHtml);
				txtReverificationDesc.SetText(Html.FromHtml(BulbHtmlReverfiationText), TextView.BufferType.Spannable);
				if (!string.IsNullOrEmpty(obj.ShowPopUP.mobile))
				{
					edtmobile.Text = obj.ShowPopUP.mobile;
				}

				edtmobile.SetOnClickListener(new MobileClickListener(this, edtmobile));
				edtSmsotp.AddTextChangedListener(new OTPTextWatcher(this, edtSmsotp, _LobbyViewModel, edtmobile));
				// The auto-verify button is shown only when verified is exactly "1".
				if (!string.IsNullOrEmpty(obj.ShowPopUP.verified) && obj.ShowPopUP.verified == "1")
				{
					btnverifyNumber.Visibility = ViewStates.Visible;
				}
				else
				{
					btnverifyNumber.Visibility = ViewStates.Gone;
				}
				// Auto-verify sends nothing from the field; the number is only checked by
				// ValidateMobile, which may rewrite it.
				btnverifyNumber.Click += (a, b) =>
				{
					if (ValidateMobile(edtmobile))
					{
						_LobbyViewModel.ReverificationAutoVerify();
					}
				};

				// Resend passes the trimmed text without running ValidateMobile.
				txtresendOTP.Click += (a, b) =>
				{
					ReverificationOtpRequest request = new ReverificationOtpRequest();
					request.mobile = edtmobile.Text.Trim();
					_LobbyViewModel.RequestReverificationOtp.Execute(request);
				};

				// Editing unlocks and clears the field, swaps the edit button for the verify
				// button, and limits input to 10 characters.
				btneditmobile.Click += (a, b) =>
				{
					edtmobile.Enabled = true;
					edtmobile.RequestFocus();
					edtmobile.Text = "";
					btnverify.Visibility = ViewStates.Visible;
					btneditmobile.Visibility = ViewStates.Gone;
					edtmobile.SetFilters(new IInputFilter[] { new global::Android.Text.InputFilterLengthFilter(10) });
				};
				var exp = new Regex(@"^[6-9]\d{9}");
				// The error text is hidden on every click, even when validation fails; in that
				// case the error appears on the field itself.
				btnverify.Click += (a, b) =>
				{
					ReverificationOtpRequest request = new ReverificationOtpRequest();
					request.email = string.Empty;
					if (ValidateMobile(edtmobile))
					{
						request.mobile = edtmobile.Text.Trim();
						_LobbyViewModel.RequestReverificationOtp.Execute(request);
					}
					if (txtreverificationerromsg != null)
					{
						txtreverificationerromsg.Visibility = ViewStates.Gone;
					}
				};

				ReverificationHolder.AddView(reverificationView);
				ReverificationHolder.Visibility = ViewStates.Visible;
		}


		/// <summary>
		/// Returns true only if the text, after an optional "+91" or "+91-" is removed, starts with
		/// a digit from 6 to 9 followed by nine more digits. The prefix is stripped only when the
		/// trimmed text is longer than 10 characters, and the field text is rewritten in place. For
		/// example, "+91-9876543210" becomes "9876543210" and passes, while "5123456789" fails.
		/// </summary>
		bool ValidateMobile(EditText edtmobile)
		{
			var exp = new Regex(@"^[6-9]\d{9}");
			bool isValid = false;
			if (string.IsNullOrEmpty(edtmobile.Text.Trim()))
			{
				edtmobile.Error = "Please enter mobile number.";
				edtmobile.RequestFocus();
				isValid = false;
			}
			else if (!string.IsNullOrEmpty(edtmobile.Text.Trim()))
			{
				if (edtmobile.Text.Trim().Length>10)
				{
					if (edtmobile.Text.Contains("+91-") || edtmobile.Text.Contains("+91"))
					{
						edtmobile.Text = edtmobile.Text.Replace("+91-", "");
						edtmobile.Text = edtmobile.Text.Replace("+91", "");
					}
				}
				if (exp.IsMatch(edtmobile.Text))
				{
					isValid = true;
				}
				else
				{
					edtmobile.Error = "Please enter valid mobile number.";
					edtmobile.RequestFocus();
					isValid = false;
				}
			}
			return isValid;
		}
		/// <summary>
		/// Does nothing when obj or its msg is null. A status of "success", compared trimmed and
		/// case-insensitively, reveals the resend and expiry rows, shows the message and starts the
		/// countdown. Any other status, or an empty one, shows the error row, with a fallback text
		/// when the message is empty.
		/// </summary>
		private void ShowReVerficationOtpSent(ReverificationOtpSent obj)
		{
			if (obj == null)
			{
				return;
			}
				if (obj.msg != null)
				{
					if (!string.IsNullOrEmpty(obj.msg.status))
					{
						if (obj.msg.status.Trim().ToLower() == "success")
						{
							if (llreverficationresend != null)
							{
								llreverficationresend.Visibility = ViewStates.Visible;
							}
							if (llreverficationexpiremsg != null)
							{
								llreverficationexpiremsg.Visibility = ViewStates.Visible;
							}
							reverficationotpsent.Visibility = ViewStates.Visible;
							reverficationotpsent.Text = obj.msg.message;
							// expiretime is read as minutes; a value that converts to 0 or less
							// makes the timer use 10 minutes.
							StartReverfiationTimer(Convert.ToInt32(obj.msg.expiretime));
						}
						else
						{
							if (txtreverificationerromsg != null)
							{
								txtreverificationerromsg.Visibility = ViewStates.Visible;
								txtreverificationerromsg.Text = string.IsNullOrEmpty(obj.msg.message) ? "Please try again after some time" : obj.msg.message;
							}
						}
					}
					else
					{
						if (txtreverificationerromsg != null)
						{
							txtreverificationerromsg.Visibility = ViewStates.Visible;
							txtreverificationerromsg.Text = string.IsNullOrEmpty(obj.msg.message) ? "Please try again after some time" : obj.msg.message;
						}
					}
				}
		}

		/// <summary>
		/// On success a dialog that cannot be cancelled shows the message, and its OK button closes
		/// the popup and stops the countdown. Any other status only shows the error text and leaves
		/// the popup open.
		/// </summary>
		private void ShowReVerficationOtpResult(ReverificationOtpResult obj)
		{
			if (obj == null)
			{
				return;
			}
				if (obj.msg != null)
				{
					if (!string.IsNullOrEmpty(obj.msg.status) && obj.msg.status.Trim().ToLower() == "success")
					{
						var message = string.IsNullOrEmpty(obj.msg.message) ? "Please try again after some time" : obj.msg.message;
						AlertDialog.Builder builder = new AlertDialog.Builder(this, Resource.Style.AlertDialogCustom);
						builder.SetTitle("INFO");
						builder.SetMessage(message);
						builder.SetPositiveButton("OK", (sender, args) =>
						{
							if (ReverificationHolder != null)
							{
								ReverificationHolder.RemoveAllViews();
								ReverificationHolder.Visibility = ViewStates.Gone;
							}
							ClearReverfiationTimer();
						});
						builder.SetCancelable(false);
						builder.Show();
					}
					else
					{
						if (txtreverificationerromsg != null)
						{
							txtreverificationerromsg.Visibility = ViewStates.Visible;
							txtreverificationerromsg.Text = string.IsNullOrEmpty(obj.msg.message) ? "Please try again after some time" : obj.msg.message;
						}
					}
				}
		}
		/// <summary>
		/// The timer fires every 1000 ms on a pool thread, and each tick moves to the UI thread to
		/// update the views. With 2 minutes the count starts at 120000 ms: the first tick shows
		/// 02:00, and the count reaches 0 on tick 121. That tick stops the timer, shows 00:00 and
		/// removes the popup.
		/// </summary>
		private void StartReverfiationTimer(int minutes)
		{
			// Stops any running countdown first, so a second OTP-sent response restarts the count
			// instead of running two timers.
			ClearReverfiationTimer();
			if (minutes <= 0)
			{
				minutes = 10;
			}
			int miliSeconds = minutes * 60 * 1000;
			reverificationTimer = new System.Timers.Timer(1000);
			reverificationTimer.Enabled = true;
			reverificationTimer.Elapsed += delegate
			{
				RunOnUiThread(() =>
					{
						if (miliSeconds != 0)
						{
							TimeSpan time = TimeSpan.FromMilliseconds(miliSeconds);
							// Minutes and seconds are padded to two digits, so 5 minutes 3 seconds
							// shows as "05:03".
							string minute = time.Minutes.ToString().Length == 2 ? time.Minutes.ToString() : "0" + (time.Minutes.ToString());
							string seconds = time.Seconds.ToString().Length == 2 ? time.Seconds.ToString() : "0" + (time.Seconds.ToString());
							System.Console.WriteLine("Reverfication timer " + minute + "seconds" + seconds);
							if (txtreverficationotptimer != null)
							{
								txtreverficationotptimer.Text = minute + ":" + seconds;
							}
						}
						else
						{
							ClearReverfiationTimer();
							if (txtreverficationotptimer != null)
							{
								txtreverficationotptimer.Text = "00:00";
							}
							if (ReverificationHolder != null)
							{
								ReverificationHolder.RemoveAllViews();
								ReverificationHolder.Visibility = ViewStates.Gone;
							}
						}
						miliSeconds = miliSeconds - 1000;
					});
			};
		}
		/// <summary>
		/// The timer is disposed and nulled, so calling this again, or with no timer running, does
		/// nothing.
		/// </summary>
		private void ClearReverfiationTimer()
		{
			if (reverificationTimer != null)
			{
				reverificationTimer.Enabled = false;
				reverificationTimer.Dispose();
				reverificationTimer= null;
			}
		}
	}
	/// <summary>
	/// Empties the mobile field when that field is tapped; clicks on any other view are ignored.
	/// </summary>
	public class MobileClickListener : Object, View.IOnClickListener
	{
		private global::Android.Content.Context _context;
		private EditText _edtMobile;
		public MobileClickListener(global::Android.Content.Context context, EditText edtMobile)
		{
			_context = context;
			_edtMobile = edtMobile;
		}
		public void OnClick(View v)
		{
			if (v == _edtMobile)
			{
				_edtMobile.Text = "";
			}
		}
	}
	public class OTPTextWatcher : Object, global::Android.Text.ITextWatcher
	{
		private global::Android.Content.Context _context;
		private EditText _edtOtp;
		LobbyViewModel _lobbyViewModel;
		readonly EditText editMobile;
		public OTPTextWatcher(global::Android.Content.Context context, EditText editOtp, LobbyViewModel lobbyViewModel, EditText edtMobile)
		{
			_context = context;
			_edtOtp = editOtp;
			editMobile = edtMobile;
			_lobbyViewModel = lobbyViewModel;
		}

		public void AfterTextChanged(IEditable s)
		{
		}

		public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
		{
		}

		/// <summary>
		/// Sends the OTP along with the trimmed mobile number as soon as the trimmed text is
		/// exactly 4 characters long. Editing it back to 4 characters sends it again.
		/// </summary>
		public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
		{
			if (s.ToString().Trim().Length == 4)
			{
				ReverificationOtpSendRequest request = new ReverificationOtpSendRequest();
				request.otp = _edtOtp.Text.Trim();
				request.mobile = editMobile.Text.Trim();
				_lobbyViewModel.ReverificationSendOtp.Execute(request);
			}
		}
	}
	/// <summary>
	/// A text span that draws with a given Typeface object instead of a family name.
	/// </summary>
	public class CustomTypefaceSpan : global::Android.Text.Style.TypefaceSpan
	{
		private static global::Android.Graphics.Typeface newType { get; set; }
		public CustomTypefaceSpan(String family, global::Android.Graphics.Typeface type) : base(family)
		{
			newType = type;

		}

		public override void UpdateDrawState(global::Android.Text.TextPaint ds)
		{
			base.UpdateDrawState(ds);
			applyCustomTypeFace(ds, newType);


		}
		public override void UpdateMeasureState(global::Android.Text.TextPaint paint)
		{
			applyCustomTypeFace(paint, newType);
		}
		private static void applyCustomTypeFace(global::Android.Graphics.Paint paint, Typeface tf)
		{
			global::Android.Graphics.TypefaceStyle oldStyle;
			Typeface old = paint.Typeface;
			if (old == null)
			{
				oldStyle = 0;
			}
			else
			{
				oldStyle = old.Style;
			}
			// Works out the styles the old typeface had that the new one lacks, and fakes them.
			// For example, old BoldItalic (3) and new Normal (0) give 3, so both fake bold and a
			// -0.25 skew are applied; old BoldItalic with new Bold (1) gives 2, so only the skew
			// is applied.
			int fake = (int)oldStyle & ~(int)tf.Style;
			if ((fake & (int)global::Android.Graphics.TypefaceStyle.Bold) != 0)
			{
				paint.FakeBoldText = true;
			}

			if ((fake & (int)global::Android.Graphics.TypefaceStyle.Italic) != 0)
			{
				paint.TextSkewX = -0.25f;
			}
			paint.SetTypeface(tf);
		}
	}
	/// <summary>
	/// Matches "VISIBLE" and "INVISIBLE" case-insensitively; any other string maps to Gone.
	/// </summary>
	public class CustomViewConverter : MvxValueConverter<string, global::Android.Views.ViewStates>
	{
		protected override ViewStates Convert(string value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value.ToUpper() == "VISIBLE")
				return global::Android.Views.ViewStates.Visible;
			else if (value.ToUpper() == "INVISIBLE")
				return global::Android.Views.ViewStates.Invisible;
			else return global::Android.Views.ViewStates.Gone;
		}
	}
	/// <summary>
	/// Names without a dot return null, which leaves the inflater's default handling for framework
	/// views. Fully qualified class names are built directly with CreateView and no prefix.
	/// </summary>
	public class LayoutFactory : Java.Lang.Object, LayoutInflater.IFactory
	{
		public View OnCreateView(string name, global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs)
		{
			if (!name.Contains("."))
			{
				return null;
			}
			return LayoutInflater.From(context).CreateView(name, null, attrs);
		}
	}
}
