// Stand-in for Android's ImageView and progress widgets: an image view keeps the image it is
// given (a resource id, bitmap or drawable); a progress bar keeps its progress and max; a seek
// bar and rating bar raise their change events.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Drawable Drawable { get; private set; }

        public void SetImageResource(int resId) { Drawable = Drawable.FromResource(resId); }
        public void SetImageBitmap(Bitmap bm) { Drawable = new BitmapDrawable(bm); }
        public void SetImageDrawable(Drawable drawable) { Drawable = drawable; }
        public void SetScaleType(ScaleType scaleType) { }

        public enum ScaleType
        {
            Matrix = 0,
            FitXy = 1,
            FitCenter = 3,
            Center = 5,
            CenterCrop = 6,
            CenterInside = 7,
        }
    }

    /// <summary>A date picker's bounds, in milliseconds since the epoch.</summary>
    public class DatePicker : Java.Lang.Object
    {
        public long MinDate { get; set; }
        public long MaxDate { get; set; }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }

        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ProgressBar : View
    {
        private int progress;

        public ProgressBar(Context context) : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int Max { get; set; } = 100;
        public bool Indeterminate { get; set; }

        public virtual int Progress
        {
            get { return progress; }
            set
            {
                int v = Math.Max(0, Math.Min(Max, value));
                if (v == progress)
                    return;
                progress = v;
                OnProgressChanged();
            }
        }

        internal virtual void OnProgressChanged()
        {
        }

        internal override void ReadAttributes(IAttributeSet attrs)
        {
            base.ReadAttributes(attrs);
            if (int.TryParse(attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "max"), out int max))
                Max = max;
            if (int.TryParse(attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "progress"), out int p))
                progress = p;
        }
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context)
        {
        }

        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        internal override void OnProgressChanged()
        {
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, Progress, false));
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser)
            {
                SeekBar = seekBar;
                Progress = progress;
                FromUser = fromUser;
            }

            public SeekBar SeekBar { get; }
            public int Progress { get; }
            public bool FromUser { get; }
        }
    }

    public class RatingBar : ProgressBar
    {
        private float rating;

        public RatingBar(Context context) : base(context)
        {
        }

        public RatingBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<RatingBarChangeEventArgs> RatingBarChange;

        public float Rating
        {
            get { return rating; }
            set
            {
                if (rating == value)
                    return;
                rating = value;
                RatingBarChange?.Invoke(this, new RatingBarChangeEventArgs(this, value, false));
            }
        }

        public class RatingBarChangeEventArgs : EventArgs
        {
            public RatingBarChangeEventArgs(RatingBar ratingBar, float rating, bool fromUser)
            {
                RatingBar = ratingBar;
                Rating = rating;
                FromUser = fromUser;
            }

            public RatingBar RatingBar { get; }
            public float Rating { get; }
            public bool FromUser { get; }
        }
    }
}
