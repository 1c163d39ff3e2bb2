/*
 * Holds one TextView in a static field, so a single reference is shared by all code in the
 * process.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V7.App;
using MvvmCross.Droid.Support.V7.AppCompat;
using Android.Support.V4.App;
using Android.Support.V7.Widget;

namespace Velvolor.Android
{
    public static class EmailListViewHolder
    {
        public static TextView txtemail;
    }
}
