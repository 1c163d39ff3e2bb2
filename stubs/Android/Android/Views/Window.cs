// Stand-in for Android's Window and WindowManager: the root of an activity's or dialog's views,
// with its flags and the view that has focus; and the keys, menus and flags of Android.Views.
using System;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;

namespace Android.Views
{
    public class Window : Java.Lang.Object, IBinder
    {
        internal const int ContentId = 0x01020002;
        private readonly FrameLayout content;

        public Window(Context context)
        {
            Context = context;
            var decor = new FrameLayout(context) { OwnerWindow = this };
            content = new FrameLayout(context) { Id = ContentId };
            decor.AddView(content);
            DecorView = decor;
        }

        public Context Context { get; }
        public View DecorView { get; }
        public View CurrentFocus { get; internal set; }
        public WindowManagerFlags Flags { get; private set; }
        public SoftInput SoftInputMode { get; private set; }
        public Drawable Background { get; private set; }

        public View FindViewById(int id) { return DecorView.FindViewById(id); }

        public void SetContentView(int layoutResID)
        {
            content.RemoveAllViews();
            LayoutInflater.From(Context).Inflate(layoutResID, content, true);
        }

        public void SetContentView(View view)
        {
            content.RemoveAllViews();
            content.AddView(view);
        }

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { Flags = (Flags & ~mask) | (flags & mask); }
        public void AddFlags(WindowManagerFlags flags) { Flags |= flags; }
        public void ClearFlags(WindowManagerFlags flags) { Flags &= ~flags; }
        public void SetSoftInputMode(SoftInput mode) { SoftInputMode = mode; }
        public void SetBackgroundDrawable(Drawable drawable) { Background = drawable; }
        public void SetLayout(int width, int height) { }
        public bool RequestFeature(WindowFeatures featureId) { return true; }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    public class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display : Java.Lang.Object
    {
        public void GetMetrics(Android.Util.DisplayMetrics outMetrics)
        {
            var m = Application.Context.Resources.DisplayMetrics;
            outMetrics.Density = m.Density;
            outMetrics.ScaledDensity = m.ScaledDensity;
            outMetrics.DensityDpi = m.DensityDpi;
            outMetrics.WidthPixels = m.WidthPixels;
            outMetrics.HeightPixels = m.HeightPixels;
        }

        public int Width { get { return Application.Context.Resources.DisplayMetrics.WidthPixels; } }
        public int Height { get { return Application.Context.Resources.DisplayMetrics.HeightPixels; } }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x80,
        Fullscreen = 0x400,
    }

    public enum WindowFeatures
    {
        NoTitle = 1,
    }

    [Flags]
    public enum SoftInput
    {
        StateUnspecified = 0,
        StateHidden = 2,
        StateAlwaysHidden = 3,
        StateVisible = 4,
        AdjustResize = 0x10,
        AdjustPan = 0x20,
    }

    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0,
        LowProfile = 1,
        HideNavigation = 2,
        Fullscreen = 4,
        LayoutStable = 0x100,
        LayoutHideNavigation = 0x200,
        LayoutFullscreen = 0x400,
        ImmersiveSticky = 0x1000,
    }

    [Flags]
    public enum StatusBarVisibility
    {
        Visible = 0,
        Hidden = 1,
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Top = 48,
        Bottom = 80,
        Center = 17,
        Start = 0x800003,
        End = 0x800005,
    }

    public enum TextAlignment
    {
        Inherit = 0,
        Gravity = 1,
        TextStart = 2,
        TextEnd = 3,
        Center = 4,
    }

    public enum FocusSearchDirection
    {
        Backward = 1,
        Forward = 2,
        Left = 17,
        Up = 33,
        Right = 66,
        Down = 130,
    }

    public enum Keycode
    {
        Back = 4,
        Enter = 66,
        Menu = 82,
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
        public int RepeatCount { get { return 0; } }
        public bool IsTracking { get; private set; }
        public bool IsCanceled { get { return false; } }

        public void StartTracking() { IsTracking = true; }
    }

    public interface IMenu
    {
        IMenuItem FindItem(int id);
        int Size();
        IMenuItem GetItem(int index);
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        IMenuItem SetVisible(bool visible);
    }

    /// <summary>Menus have no resource files here: inflating leaves the menu as it is.</summary>
    public class MenuInflater : Java.Lang.Object
    {
        public void Inflate(int menuRes, IMenu menu)
        {
        }
    }
}
