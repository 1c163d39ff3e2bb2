// Stand-in for Android's view animations and the input method manager. An animation runs in time
// only: it starts when the view starts it, applies its end state after its duration (never, if
// it repeats forever) and raises AnimationStart/AnimationEnd on the UI thread.
using System;
using Android.Content;
using Android.OS;

namespace Android.Views.Animations
{
    public enum RepeatMode
    {
        Restart = 1,
        Reverse = 2,
    }

    public class Transformation : Java.Lang.Object
    {
    }

    public interface IInterpolator
    {
    }

    public class DecelerateInterpolator : Java.Lang.Object, IInterpolator
    {
    }

    public class Animation : Java.Lang.Object
    {
        public const int Infinite = -1;
        private Handler handler;
        private bool started;
        private bool ended;

        public long Duration { get; set; }
        public long StartOffset { get; set; }
        public int RepeatCount { get; set; }
        public RepeatMode RepeatMode { get; set; } = RepeatMode.Restart;
        public IInterpolator Interpolator { get; set; }
        public bool FillAfter { get; set; }

        public event EventHandler<AnimationStartEventArgs> AnimationStart;
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;

        protected virtual void ApplyTransformation(float interpolatedTime, Transformation t)
        {
        }

        public virtual bool WillChangeBounds() { return true; }

        public void Cancel()
        {
            handler?.RemoveCallbacksAndMessages(null);
            End();
        }

        internal void Run(View view)
        {
            handler?.RemoveCallbacksAndMessages(null);
            handler = new Handler(Looper.MainLooper);
            started = true;
            ended = false;
            handler.PostDelayed(() =>
            {
                ApplyTransformation(0, new Transformation());
                AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
            }, StartOffset);
            if (RepeatCount != Infinite)
            {
                handler.PostDelayed(() =>
                {
                    ApplyTransformation(1, new Transformation());
                    End();
                }, StartOffset + Duration * (RepeatCount + 1));
            }
        }

        private void End()
        {
            if (!started || ended)
                return;
            ended = true;
            AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
        }

        public class AnimationStartEventArgs : EventArgs
        {
            public AnimationStartEventArgs(Animation animation)
            {
                Animation = animation;
            }

            public Animation Animation { get; }
        }

        public class AnimationEndEventArgs : EventArgs
        {
            public AnimationEndEventArgs(Animation animation)
            {
                Animation = animation;
            }

            public Animation Animation { get; }
        }
    }

    public class AlphaAnimation : Animation
    {
        public AlphaAnimation(float fromAlpha, float toAlpha)
        {
        }
    }

    public class TranslateAnimation : Animation
    {
        public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta)
        {
        }
    }

    /// <summary>Animation resources have no XML here: each loads as a 300 ms animation.</summary>
    public static class AnimationUtils
    {
        public static Animation LoadAnimation(Context context, int id) { return new AlphaAnimation(1, 1) { Duration = 300 }; }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
    }

    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2,
    }

    public enum ImeAction
    {
        Done = 6,
    }

    /// <summary>There is no on-screen keyboard: the device types into fields directly.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) { return windowToken != null; }
        public bool ShowSoftInput(View view, ShowFlags flags) { return view != null; }
        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) { }
    }
}
