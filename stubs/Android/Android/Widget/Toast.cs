// Stand-in for Android's Toast: a shown toast is recorded for the screen (ActivityThread.Shown).
using Android.App;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        private readonly string text;

        private Toast(string text)
        {
            this.text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast(text); }

        public static Toast MakeText(Context context, int resId, ToastLength duration) { return new Toast(context.Resources.GetString(resId)); }

        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
        }

        public void Show() { ActivityThread.Show("toast", text); }
    }
}
