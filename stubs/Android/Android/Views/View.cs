// Stand-in for Android's View and ViewGroup: the widget tree. A view keeps what it is given (id,
// visibility, enabled, tag, layout params, background); clicks reach the listener through
// PerformClick; a view group keeps its children and finds views by id through them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views.Animations;
using Java.Lang;

namespace Android.Views
{
    public interface IViewParent
    {
        IViewParent Parent { get; }
    }

    public interface IViewManager
    {
        void AddView(View view, ViewGroup.LayoutParams @params);
        void RemoveView(View view);
    }

    public partial class View : Java.Lang.Object
    {
        public const int NoId = -1;

        private IOnClickListener clickListener;
        private EventHandler click;
        private IOnTouchListener touchListener;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
            if (attrs != null)
                ReadAttributes(attrs);
        }

        public Context Context { get; }
        public virtual int Id { get; set; } = NoId;
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }
        public bool Selected { get; set; }
        public bool Pressed { get; set; }
        public bool Activated { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public string ContentDescription { get; set; }
        public bool VerticalScrollBarEnabled { get; set; }
        public bool HorizontalScrollBarEnabled { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public IViewParent Parent { get; internal set; }
        public View RootView { get { return Parent is View p ? p.RootView : this; } }
        public Drawable Background { get; set; }
        public float Alpha { get; set; } = 1;
        public float X { get; set; }
        public float Y { get; set; }
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public float Rotation { get; set; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        public StatusBarVisibility SystemUiVisibility { get; set; }
        public Animation Animation { get; private set; }
        public ViewTreeObserver ViewTreeObserver { get; } = new ViewTreeObserver();

        /// <summary>No layout pass runs, so sizes come from the layout params when they are fixed.</summary>
        public int Width { get { return LayoutParameters != null && LayoutParameters.Width > 0 ? LayoutParameters.Width : 0; } }
        public int Height { get { return LayoutParameters != null && LayoutParameters.Height > 0 ? LayoutParameters.Height : 0; } }
        public int MeasuredWidth { get { return Width; } }
        public int MeasuredHeight { get { return Height; } }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        /// <summary>A view can take focus while it is attached to a window.</summary>
        public IBinder WindowToken { get { return GetWindow(); } }

        public bool IsFocused { get { return GetWindow()?.CurrentFocus == this; } }
        public bool HasFocus { get { return IsFocused; } }
        public bool IsShown { get { return Visibility == ViewStates.Visible && (!(Parent is View p) || p.IsShown); } }

        public event EventHandler Click
        {
            add
            {
                click += value;
                clickListener = ClickDispatcher.Instance;
                Clickable = true;
            }
            remove { click -= value; }
        }

        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public void SetOnClickListener(IOnClickListener l)
        {
            clickListener = l;
            Clickable = true;
        }

        public void SetOnTouchListener(IOnTouchListener l) { touchListener = l; }

        /// <summary>Calls the click listener, as a tap does (the caller checks that the view is enabled and shown).</summary>
        public virtual bool PerformClick()
        {
            if (clickListener == null)
                return false;
            clickListener.OnClick(this);
            return true;
        }

        /// <summary>A touch: an enabled view's touch listener (or Touch handlers) takes it first;
        /// if none consumes it, lifting the finger clicks the view, as Android's onTouchEvent does.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (Enabled && touchListener != null && touchListener.OnTouch(this, e))
                return true;
            if (Enabled && Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled)
                    return true;
            }
            return e.Action == MotionEventActions.Up && Enabled && PerformClick();
        }

        public bool PerformLongClick()
        {
            var args = new LongClickEventArgs(false);
            LongClick?.Invoke(this, args);
            return args.Handled;
        }

        public void SetBackgroundColor(Color color) { Background = new ColorDrawable(color); }
        public void SetBackgroundResource(int resid) { Background = Drawable.FromResource(resid); }
        public void SetBackgroundDrawable(Drawable d) { Background = d; }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public bool RequestFocus() { return RequestFocus(FocusSearchDirection.Down); }

        public bool RequestFocus(FocusSearchDirection direction)
        {
            Window window = GetWindow();
            if (window == null || !IsShown)
                return false;
            View old = window.CurrentFocus;
            if (old == this)
                return true;
            window.CurrentFocus = this;
            old?.FocusChange?.Invoke(old, new FocusChangeEventArgs(false));
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            return true;
        }

        public void ClearFocus()
        {
            Window window = GetWindow();
            if (window?.CurrentFocus != this)
                return;
            window.CurrentFocus = null;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
        }

        public View FindViewById(int id) { return FindViewTraversal(id); }
        public T FindViewById<T>(int id) where T : View { return (T)FindViewTraversal(id); }

        public View FindViewWithTag(Java.Lang.Object tag) { return FindViewWithTagTraversal(tag); }

        internal virtual View FindViewTraversal(int id) { return Id == id ? this : null; }

        internal virtual View FindViewWithTagTraversal(Java.Lang.Object tag) { return Equals(Tag, tag) ? this : null; }

        public bool Post(Action action) { return new Handler(Looper.MainLooper).Post(action); }
        public bool Post(IRunnable action) { return new Handler(Looper.MainLooper).Post(action); }
        public bool PostDelayed(Action action, long delayMillis) { return new Handler(Looper.MainLooper).PostDelayed(action, delayMillis); }
        public bool PostDelayed(IRunnable action, long delayMillis) { return new Handler(Looper.MainLooper).PostDelayed(action, delayMillis); }

        /// <summary>Animations run in time only: start now, end after their duration.</summary>
        public void StartAnimation(Animation animation)
        {
            Animation = animation;
            animation.Run(this);
        }

        public void ClearAnimation()
        {
            Animation?.Cancel();
            Animation = null;
        }

        public void Invalidate()
        {
        }

        /// <summary>No layout pass runs: a view's place is its Left and Top.</summary>
        public void GetLocationInWindow(int[] location)
        {
            location[0] = Left;
            location[1] = Top;
        }

        public void GetLocationOnScreen(int[] location) { GetLocationInWindow(location); }

        public void RequestLayout()
        {
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
        }

        public void BringToFront()
        {
        }

        /// <summary>The layout attributes a view reads when it is inflated: id, visibility, enabled, tag, onClick.</summary>
        internal virtual void ReadAttributes(IAttributeSet attrs)
        {
            string ns = XmlAttributeSet.AndroidNs;
            string id = attrs.GetAttributeValue(ns, "id");
            if (id != null)
                Id = XmlAttributeSet.ResolveId(id);
            string visibility = attrs.GetAttributeValue(ns, "visibility");
            Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            Enabled = attrs.GetAttributeValue(ns, "enabled") != "false";
            string tag = attrs.GetAttributeValue(ns, "tag");
            if (tag != null)
                Tag = tag;
            ContentDescription = attrs.GetAttributeValue(ns, "contentDescription");
            string onClick = attrs.GetAttributeValue(ns, "onClick");
            if (onClick != null)
                SetOnClickListener(new DeclaredClickListener(onClick));
        }

        /// <summary>The window this view is shown in: its activity's or dialog's.</summary>
        internal Window GetWindow()
        {
            View root = RootView;
            return root is ViewGroup g ? g.OwnerWindow : null;
        }

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        /// <summary>android:onClick: the named method of the view's context (an activity), taking the view.</summary>
        private sealed class DeclaredClickListener : Java.Lang.Object, IOnClickListener
        {
            private readonly string name;

            public DeclaredClickListener(string name)
            {
                this.name = name;
            }

            public void OnClick(View v)
            {
                var method = v.Context.GetType().GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new[] { typeof(View) }, null);
                if (method == null)
                    throw new IllegalStateException("Could not find method " + name + "(View) in a parent or ancestor Context for android:onClick attribute");
                method.Invoke(v.Context, new object[] { v });
            }
        }

        private sealed class ClickDispatcher : Java.Lang.Object, IOnClickListener
        {
            public static readonly ClickDispatcher Instance = new ClickDispatcher();

            public void OnClick(View v) { v.click?.Invoke(v, EventArgs.Empty); }
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }
    }

    public class ViewGroup : View, IViewParent, IViewManager
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>Set on a window's root view.</summary>
        internal Window OwnerWindow { get; set; }

        public int ChildCount { get { return children.Count; } }
        public View GetChildAt(int index) { return index >= 0 && index < children.Count ? children[index] : null; }
        public int IndexOfChild(View child) { return children.IndexOf(child); }

        /// <summary>The children in order, for a screen dump.</summary>
        public IReadOnlyList<View> Children { get { return children.ToArray(); } }

        public virtual void AddView(View child) { AddView(child, -1, child.LayoutParameters); }
        public virtual void AddView(View child, int index) { AddView(child, index, child.LayoutParameters); }
        public virtual void AddView(View child, LayoutParams @params) { AddView(child, -1, @params); }
        public virtual void AddView(View child, int width, int height) { AddView(child, -1, new LayoutParams(width, height)); }

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child.Parent != null)
                throw new IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.LayoutParameters = Adapt(@params);
            child.Parent = this;
            if (index < 0 || index > children.Count)
                children.Add(child);
            else
                children.Insert(index, child);
        }

        public virtual void RemoveView(View view)
        {
            if (children.Remove(view))
                Detach(view);
        }

        public virtual void RemoveViewAt(int index) { RemoveView(children[index]); }

        public virtual void RemoveAllViews()
        {
            foreach (View v in children.ToArray())
                RemoveView(v);
        }

        /// <summary>Layout params of this group's own kind, made from the given ones as Android does.</summary>
        internal virtual LayoutParams Adapt(LayoutParams p)
        {
            return p ?? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        }

        private void Detach(View view)
        {
            Window w = GetWindow();
            if (w?.CurrentFocus != null && IsWithin(w.CurrentFocus, view))
                w.CurrentFocus = null;
            view.Parent = null;
        }

        private static bool IsWithin(View v, View ancestor)
        {
            for (View p = v; p != null; p = p.Parent as View)
            {
                if (p == ancestor)
                    return true;
            }
            return false;
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
                return this;
            foreach (View child in children)
            {
                View v = child.FindViewTraversal(id);
                if (v != null)
                    return v;
            }
            return null;
        }

        internal override View FindViewWithTagTraversal(Java.Lang.Object tag)
        {
            if (Equals(Tag, tag))
                return this;
            foreach (View child in children)
            {
                View v = child.FindViewWithTagTraversal(tag);
                if (v != null)
                    return v;
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int FillParent = -1;
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source) : this(source.Width, source.Height)
            {
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source) : base(source)
            {
                if (source is MarginLayoutParams m)
                    SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        public event EventHandler GlobalLayout;
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action { get; set; }
        public float GetX() { return 0; }
        public float GetY() { return 0; }
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
    }
}
