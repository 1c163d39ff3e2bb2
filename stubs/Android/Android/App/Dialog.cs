// Stand-in for Android's dialogs: Dialog, AlertDialog (+Builder), ProgressDialog and the date and
// time pickers. A shown dialog is a window in front of its activity (ActivityThread.Dialogs);
// an alert dialog builds its title, message and buttons as views (ids alertTitle, message,
// button1 positive, button2 negative, button3 neutral) and a button click runs its handler and
// dismisses the dialog.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private bool cancelable = true;

        public Dialog(Context context)
        {
            Context = context;
            Window = new Window(context);
        }

        public Dialog(Context context, int themeResId) : this(context)
        {
        }

        public Context Context { get; }
        public Window Window { get; }
        public bool IsShowing { get; private set; }
        public string Title { get; private set; }

        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;
        public event EventHandler ShowEvent;

        public void SetContentView(int layoutResID) { Window.SetContentView(layoutResID); }
        public void SetContentView(View view) { Window.SetContentView(view); }
        public View FindViewById(int id) { return Window.FindViewById(id); }
        public T FindViewById<T>(int id) where T : View { return (T)Window.FindViewById(id); }
        public virtual void SetTitle(string title) { Title = title; }
        public void SetCancelable(bool flag) { cancelable = flag; }
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public bool RequestWindowFeature(int featureId) { return true; }

        public virtual void Show()
        {
            if (IsShowing)
            {
                ActivityThread.AddDialog(this);
                return;
            }
            OnCreateViews();
            IsShowing = true;
            ActivityThread.AddDialog(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            ActivityThread.RemoveDialog(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Hide() { ActivityThread.RemoveDialog(this); }

        public void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        /// <summary>The back key cancels a cancelable dialog.</summary>
        public virtual void OnBackPressed()
        {
            if (cancelable)
                Cancel();
        }

        internal virtual void OnCreateViews()
        {
        }
    }

    public class AlertDialog : Dialog
    {
        private readonly string[] buttonText = new string[3];
        private readonly EventHandler<DialogClickEventArgs>[] handlers = new EventHandler<DialogClickEventArgs>[3];
        private readonly Button[] buttons = new Button[3];
        private View custom;

        protected AlertDialog(Context context) : base(context)
        {
        }

        public string Message { get; private set; }

        public void SetMessage(string message) { Message = message; }
        public void SetView(View view) { custom = view; }
        public void SetIcon(int iconId) { }
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) { SetButton(DialogButtonType.Positive, text, handler); }
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) { SetButton(DialogButtonType.Negative, text, handler); }
        public void SetButton3(string text, EventHandler<DialogClickEventArgs> handler) { SetButton(DialogButtonType.Neutral, text, handler); }

        public void SetButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            buttonText[Index(which)] = text;
            handlers[Index(which)] = handler;
        }

        public Button GetButton(int whichButton) { return buttons[Index((DialogButtonType)whichButton)]; }

        private static int Index(DialogButtonType which) { return -1 - (int)which; }

        internal override void OnCreateViews()
        {
            if (custom == null && Message == null && Title == null && Array.TrueForAll(buttonText, t => t == null))
                return;
            var panel = new LinearLayout(Context) { Orientation = Android.Widget.Orientation.Vertical };
            if (Title != null)
                panel.AddView(new TextView(Context) { Id = ResourceTable.Id("alertTitle"), Text = Title });
            if (Message != null)
                panel.AddView(new TextView(Context) { Id = ResourceTable.Id("message"), Text = Message });
            if (custom != null)
                panel.AddView(custom);
            for (int i = 0; i < 3; i++)
            {
                if (buttonText[i] == null)
                    continue;
                int which = -1 - i;
                var b = new Button(Context) { Id = ResourceTable.Id("button" + (i + 1)), Text = buttonText[i] };
                b.Click += (s, e) =>
                {
                    handlers[-1 - which]?.Invoke(this, new DialogClickEventArgs(which));
                    Dismiss();
                };
                buttons[i] = b;
                panel.AddView(b);
            }
            SetContentView(panel);
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog dialog;

            public Builder(Context context)
            {
                Context = context;
                dialog = new AlertDialog(context);
            }

            public Builder(Context context, int themeResId) : this(context)
            {
            }

            public Context Context { get; }

            public Builder SetTitle(string title) { dialog.SetTitle(title); return this; }
            public Builder SetMessage(string message) { dialog.SetMessage(message); return this; }
            public Builder SetCancelable(bool cancelable) { dialog.SetCancelable(cancelable); return this; }
            public Builder SetView(View view) { dialog.SetView(view); return this; }
            public Builder SetIcon(int iconId) { return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton(DialogButtonType.Positive, text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton(DialogButtonType.Negative, text, handler); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton(DialogButtonType.Neutral, text, handler); return this; }
            public AlertDialog Create() { return dialog; }

            public AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }
        }
    }

    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2,
        Neutral = -3,
    }

    /// <summary>Shows its message and an indeterminate progress bar.</summary>
    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context)
        {
        }

        public void SetProgressStyle(ProgressDialogStyle style)
        {
        }

        internal override void OnCreateViews()
        {
            var panel = new LinearLayout(Context);
            panel.AddView(new ProgressBar(Context) { Indeterminate = true });
            panel.AddView(new TextView(Context) { Id = ResourceTable.Id("message"), Text = Message });
            SetContentView(panel);
        }
    }

    public enum ProgressDialogStyle
    {
        Spinner = 0,
        Horizontal = 1,
    }

    /// <summary>A picker set by the person: Set(...) picks the values and raises the callback.</summary>
    public class DatePickerDialog : AlertDialog
    {
        private readonly EventHandler<DateSetEventArgs> callback;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            callback = callBack;
            Date = new DateTime(year, monthOfYear + 1, dayOfMonth);
        }

        public DateTime Date { get; private set; }
        public DatePicker DatePicker { get; } = new DatePicker();

        public void Set(DateTime date)
        {
            Date = date;
            callback?.Invoke(this, new DateSetEventArgs(date));
            Dismiss();
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DateTime date)
            {
                Date = date;
            }

            public DateTime Date { get; }
        }
    }

    public class TimePickerDialog : AlertDialog
    {
        private readonly EventHandler<TimeSetEventArgs> callback;

        public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            callback = callBack;
            HourOfDay = hourOfDay;
            Minute = minute;
        }

        public int HourOfDay { get; private set; }
        public int Minute { get; private set; }

        public void Set(int hourOfDay, int minute)
        {
            HourOfDay = hourOfDay;
            Minute = minute;
            callback?.Invoke(this, new TimeSetEventArgs(hourOfDay, minute));
            Dismiss();
        }

        public class TimeSetEventArgs : EventArgs
        {
            public TimeSetEventArgs(int hourOfDay, int minute)
            {
                HourOfDay = hourOfDay;
                Minute = minute;
            }

            public int HourOfDay { get; }
            public int Minute { get; }
        }
    }
}
