// Stand-in for Android's TextView family: TextView, EditText, Button and the compound buttons.
// A text view keeps its text and tells its text watchers of each change (with the input filters
// applied); a compound button keeps its checked state, toggles on a click and raises
// CheckedChange when the state changes.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    public class TextView : View
    {
        private readonly List<ITextWatcher> watchers = new List<ITextWatcher>();
        private string text = "";
        private ICharSequence formatted;
        private EventWatcher events;
        private IInputFilter[] filters = new IInputFilter[0];
        private Editable editable;

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public virtual string Text
        {
            get { return text; }
            set { SetText(value, BufferType.Normal); }
        }

        public ICharSequence TextFormatted
        {
            get { return formatted ?? new Java.Lang.String(text); }
            set { SetText(value, BufferType.Normal); }
        }

        public IEditable EditableText { get { return editable ?? (editable = new Editable(this)); } }
        public string Hint { get; set; }
        public Color CurrentTextColor { get; private set; } = Color.Black;
        public Typeface Typeface { get; private set; }
        public float TextSize { get; set; } = 42;
        public GravityFlags Gravity { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public InputTypes InputType { get; set; }
        public Android.Views.InputMethods.ImeAction ImeOptions { get; set; }
        public TextUtils.TruncateAt Ellipsize { get; set; }
        public ScrollingMovementMethod MovementMethod { get; set; }
        public TextPaint Paint { get; } = new TextPaint();
        public PaintFlags PaintFlags { get; set; }
        public int LineCount { get { return text.Split('\n').Length; } }

        public event EventHandler<TextChangedEventArgs> TextChanged { add { Events.TextChanged += value; } remove { Events.TextChanged -= value; } }
        public event EventHandler<TextChangedEventArgs> BeforeTextChanged { add { Events.BeforeTextChanged += value; } remove { Events.BeforeTextChanged -= value; } }
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged { add { Events.AfterTextChanged += value; } remove { Events.AfterTextChanged -= value; } }

        public void SetText(string value, BufferType type) { SetText(new Java.Lang.String(value ?? ""), type); }

        public void SetText(int resid) { SetText(Context.Resources.GetString(resid), BufferType.Normal); }

        public void SetText(ICharSequence value, BufferType type)
        {
            string s = value?.ToString() ?? "";
            string filtered = Filter(s, "", 0, 0);
            if (filtered != s)
                value = null;
            Replace(0, text.Length, filtered, value is ISpanned ? value : null);
        }

        public void Append(string value) { EditableText.Append(value); }

        public void SetTextColor(Color color) { CurrentTextColor = color; }
        public void SetTypeface(Typeface tf) { Typeface = tf; }
        public void SetTypeface(Typeface tf, TypefaceStyle style) { Typeface = tf; }
        public void SetTextSize(ComplexUnitType unit, float size) { TextSize = unit == ComplexUnitType.Px ? size : size * Context.Resources.DisplayMetrics.ScaledDensity; }
        public void SetImeActionLabel(string label, Android.Views.InputMethods.ImeAction actionId) { }
        public void SetSingleLine(bool singleLine) { }
        public void SetSingleLine() { }
        public void SetAllCaps(bool allCaps) { }
        public void SetLines(int lines) { }
        public void SetLineSpacing(float add, float mult) { }
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) { }
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) { }
        public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom) { }
        public void SetFilters(IInputFilter[] filters) { this.filters = filters ?? new IInputFilter[0]; }
        public IInputFilter[] GetFilters() { return filters; }

        public void AddTextChangedListener(ITextWatcher watcher) { watchers.Add(watcher); }
        public void RemoveTextChangedListener(ITextWatcher watcher) { watchers.Remove(watcher); }

        internal override void ReadAttributes(IAttributeSet attrs)
        {
            base.ReadAttributes(attrs);
            string value = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "text");
            if (value != null)
                text = XmlAttributeSet.ResolveText(Context, value);
            Hint = XmlAttributeSet.ResolveText(Context, attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "hint"));
            if (attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "inputType")?.Contains("Password") == true)
                InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
        }

        private EventWatcher Events
        {
            get
            {
                if (events == null)
                    AddTextChangedListener(events = new EventWatcher(this));
                return events;
            }
        }

        private string Filter(string source, string dest, int dstart, int dend)
        {
            foreach (IInputFilter f in filters)
            {
                ICharSequence r = f.FilterFormatted(new Java.Lang.String(source), 0, source.Length, new SpannableString(dest), dstart, dend);
                if (r != null)
                    source = r.ToString();
            }
            return source;
        }

        /// <summary>Changes the text and tells the watchers: before, on and after, as on a phone.</summary>
        private void Replace(int start, int end, string inserted, ICharSequence spanned)
        {
            string old = text;
            ITextWatcher[] all = watchers.ToArray();
            foreach (ITextWatcher w in all)
                w.BeforeTextChanged(new Java.Lang.String(old), start, end - start, inserted.Length);
            text = old.Substring(0, start) + inserted + old.Substring(end);
            formatted = spanned;
            OnTextChanged(text);
            foreach (ITextWatcher w in all)
                w.OnTextChanged(new Java.Lang.String(text), start, end - start, inserted.Length);
            foreach (ITextWatcher w in all)
                w.AfterTextChanged(EditableText);
        }

        internal virtual void OnTextChanged(string value)
        {
        }

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2,
        }

        /// <summary>The text as an editable: each edit goes through the filters and the watchers.</summary>
        private sealed class Editable : Java.Lang.Object, IEditable
        {
            private readonly TextView owner;

            public Editable(TextView owner)
            {
                this.owner = owner;
            }

            public int Length() { return owner.text.Length; }
            public char CharAt(int index) { return owner.text[index]; }
            public IEnumerator<char> GetEnumerator() { return owner.text.GetEnumerator(); }
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
            public override string ToString() { return owner.text; }
            public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) { }

            public IEditable Replace(int st, int en, string text)
            {
                owner.Replace(st, en, owner.Filter(text ?? "", owner.text, st, en), null);
                return this;
            }

            public IEditable Insert(int where, string text) { return Replace(where, where, text); }
            public IEditable Delete(int st, int en) { return Replace(st, en, ""); }
            public IEditable Append(string text) { return Replace(owner.text.Length, owner.text.Length, text); }
            public IEditable Append(char text) { return Append(text.ToString()); }
            public void Clear() { Replace(0, owner.text.Length, ""); }
        }

        private sealed class EventWatcher : Java.Lang.Object, ITextWatcher
        {
            private readonly TextView owner;
            public EventHandler<TextChangedEventArgs> TextChanged;
            public EventHandler<TextChangedEventArgs> BeforeTextChanged;
            public EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

            public EventWatcher(TextView owner)
            {
                this.owner = owner;
            }

            void ITextWatcher.AfterTextChanged(IEditable s) { AfterTextChanged?.Invoke(owner, new AfterTextChangedEventArgs(s)); }
            void ITextWatcher.BeforeTextChanged(ICharSequence s, int start, int count, int after) { BeforeTextChanged?.Invoke(owner, new TextChangedEventArgs(s.ToString(), start, count, after)); }
            void ITextWatcher.OnTextChanged(ICharSequence s, int start, int before, int count) { TextChanged?.Invoke(owner, new TextChangedEventArgs(s.ToString(), start, before, count)); }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
            Focusable = true;
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Focusable = true;
        }

        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }

        /// <summary>The error shown on the field, or null.</summary>
        public string Error { get; set; }

        public void SetError(string error, Drawable icon) { Error = error; }

        public void SetSelection(int index) { SetSelection(index, index); }

        public void SetSelection(int start, int stop)
        {
            if (start < 0 || stop > Text.Length)
                throw new IndexOutOfRangeException("setSelection(" + start + ") out of bounds for length " + Text.Length);
            SelectionStart = start;
            SelectionEnd = stop;
        }

        internal override void OnTextChanged(string value)
        {
            SelectionStart = SelectionEnd = value.Length;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class CompoundButton : Button
    {
        private bool isChecked;
        private IOnCheckedChangeListener listener;

        public CompoundButton(Context context) : base(context)
        {
        }

        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public virtual bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                OnCheckedChanged();
                // As on Android, a change made while the listeners are told of one is not told again.
                if (broadcasting)
                    return;
                broadcasting = true;
                try
                {
                    listener?.OnCheckedChanged(this, value);
                    CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                }
                finally
                {
                    broadcasting = false;
                }
            }
        }

        private bool broadcasting;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) { this.listener = listener; }

        public virtual void Toggle() { Checked = !Checked; }

        /// <summary>A click toggles first, then the click listeners run.</summary>
        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        public void SetButtonDrawable(int resid) { }
        public void SetButtonDrawable(Drawable d) { }

        internal virtual void OnCheckedChanged()
        {
        }

        internal override void ReadAttributes(IAttributeSet attrs)
        {
            base.ReadAttributes(attrs);
            isChecked = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "checked") == "true";
            Clickable = true;
        }

        public interface IOnCheckedChangeListener
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    /// <summary>A click only turns a radio button on; its group turns the others off.</summary>
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context)
        {
        }

        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override void Toggle()
        {
            if (!Checked)
                Checked = true;
        }

        internal override void OnCheckedChanged()
        {
            if (Checked && Parent is RadioGroup group)
                group.Check(Id);
        }
    }

    /// <summary>Shows TextOn or TextOff as its text, by its state.</summary>
    public class ToggleButton : CompoundButton
    {
        private string textOn = "ON";
        private string textOff = "OFF";

        public ToggleButton(Context context) : base(context)
        {
            Text = textOff;
        }

        public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            textOn = XmlAttributeSet.ResolveText(context, attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "textOn")) ?? textOn;
            textOff = XmlAttributeSet.ResolveText(context, attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "textOff")) ?? textOff;
            Text = Checked ? textOn : textOff;
        }

        public string TextOn { get { return textOn; } set { textOn = value; OnCheckedChanged(); } }
        public string TextOff { get { return textOff; } set { textOff = value; OnCheckedChanged(); } }

        internal override void OnCheckedChanged() { Text = Checked ? textOn : textOff; }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }

        public Switch(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string TextOn { get; set; }
        public string TextOff { get; set; }
    }

    public class CheckedTextView : TextView
    {
        public CheckedTextView(Context context) : base(context)
        {
        }

        public CheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool Checked { get; set; }
    }
}
