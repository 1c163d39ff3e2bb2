/*
 * Toggles a verification text view from the length of an edited field: exactly 10 characters shows
 * it and any other length hides it. The before-change and on-change callbacks run the same check,
 * so the on-change result, taken on the new text, is what stays.
 */
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Fragment = Android.Support.V4.App.Fragment;
using Android.Widget;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.Cashier {
	internal class MobileNumberWatcher : Java.Lang.Object, ITextWatcher, INoCopySpan {
		private LobbyView mActivity;
		private TextView txtVerify;

		public MobileNumberWatcher (LobbyView mActivity, TextView txtView) {
			this.mActivity = mActivity;
			txtVerify = txtView;
		}

		public void AfterTextChanged (IEditable s) {
		}

		public void BeforeTextChanged (Java.Lang.ICharSequence s, int start, int count, int after) {
			if (s.ToString ().Length == 10) {
				if (txtVerify != null)
					txtVerify.Visibility = ViewStates.Visible;
			} else {
				if (txtVerify != null)
					txtVerify.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// A null txtVerify makes each callback do nothing.
		/// </summary>
		public void OnTextChanged (Java.Lang.ICharSequence s, int start, int before, int count) {
			if (s.ToString ().Length == 10) {
				if (txtVerify != null)
					txtVerify.Visibility = ViewStates.Visible;
			} else {
				if (txtVerify != null)
					txtVerify.Visibility = ViewStates.Gone;
			}
		}
	}
}
