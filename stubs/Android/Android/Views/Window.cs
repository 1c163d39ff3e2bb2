// Stand-in for Android's Window and WindowManager: the root of an activity's or dialog's views,
// with its flags and the view that has focus; and the keys, menus and flags of Android.Views.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.Res;
using Java.Lang;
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
        IMenuItem Add(string title);
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        ICharSequence TitleFormatted { get; }
        bool IsVisible { get; }
        IMenuItem SetTitle(ICharSequence title);
        IMenuItem SetTitle(string title);
        IMenuItem SetVisible(bool visible);
    }

    /// <summary>An options menu: its items in order.</summary>
    internal sealed class Menu : Java.Lang.Object, IMenu
    {
        private readonly List<IMenuItem> items = new List<IMenuItem>();

        public IMenuItem FindItem(int id) { return items.Find(i => i.ItemId == id); }
        public int Size() { return items.Count; }
        public IMenuItem GetItem(int index) { return items[index]; }
        public IMenuItem Add(string title) { return Add(0, title); }

        internal IMenuItem Add(int id, string title)
        {
            var item = new MenuItem(id, title);
            items.Add(item);
            return item;
        }

        private sealed class MenuItem : Java.Lang.Object, IMenuItem
        {
            public MenuItem(int id, string title)
            {
                ItemId = id;
                TitleFormatted = new Java.Lang.String(title ?? "");
            }

            public int ItemId { get; }
            public ICharSequence TitleFormatted { get; private set; }
            public bool IsVisible { get; private set; } = true;

            public IMenuItem SetTitle(ICharSequence title) { TitleFormatted = title; return this; }
            public IMenuItem SetTitle(string title) { return SetTitle(new Java.Lang.String(title)); }
            public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
            public override string ToString() { return TitleFormatted.ToString(); }
        }
    }

    /// <summary>Reads the app's Resources/menu/<name>.xml: each item's id, title and visibility.</summary>
    public class MenuInflater : Java.Lang.Object
    {
        private readonly Context context;

        public MenuInflater(Context context)
        {
            this.context = context;
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            string name = ResourceTable.Name("Menu", menuRes) ?? throw new Resources.NotFoundException("Resource ID #0x" + menuRes.ToString("x"));
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", "menu", name + ".xml");
            if (!File.Exists(file))
                throw new Resources.NotFoundException("Menu resource " + name + " (Resources/menu/" + name + ".xml) not found");
            foreach (XElement e in XDocument.Load(file).Descendants().Where(e => e.Name.LocalName == "item"))
            {
                var attrs = new XmlAttributeSet(e);
                string id = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "id");
                string title = XmlAttributeSet.ResolveText(context, attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "title"));
                IMenuItem item = ((Menu)menu).Add(id == null ? 0 : XmlAttributeSet.ResolveId(id), title);
                item.SetVisible(attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "visible") != "false");
            }
        }
    }
}
