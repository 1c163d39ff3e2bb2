// Stand-in for Android's Android.Text: text watchers, editables, input filters, spans and HTML
// text (kept as its plain text, which is what a screen shows).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Android.Graphics;
using Java.Lang;

namespace Android.Text
{
    public interface ITextWatcher
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(ICharSequence s, int start, int count, int after);
        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    public interface INoCopySpan
    {
    }

    public interface ISpanned : ICharSequence
    {
    }

    public interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
    }

    public interface IEditable : ISpannable
    {
        IEditable Replace(int st, int en, string text);
        IEditable Insert(int where, string text);
        IEditable Delete(int st, int en);
        IEditable Append(string text);
        IEditable Append(char text);
        void Clear();
    }

    public interface IInputFilter
    {
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    /// <summary>Keeps at most Max characters, as Android's LengthFilter does.</summary>
    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max)
        {
            Max = max;
        }

        public int Max { get; }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            int keep = Max - (dest.Length() - (dend - dstart));
            if (keep <= 0)
                return new Java.Lang.String("");
            if (keep >= end - start)
                return null;
            return new Java.Lang.String(source.ToString().Substring(start, keep));
        }
    }

    /// <summary>Text with spans; the spans are kept but only the characters are shown.</summary>
    public class SpannableString : Java.Lang.Object, ISpannable
    {
        private readonly string text;
        private readonly List<(Java.Lang.Object What, int Start, int End)> spans = new List<(Java.Lang.Object, int, int)>();

        public SpannableString(string source)
        {
            text = source ?? "";
        }

        public SpannableString(ICharSequence source) : this(source?.ToString())
        {
        }

        public int Length() { return text.Length; }
        public char CharAt(int index) { return text[index]; }
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) { spans.Add((what, start, end)); }
        public IEnumerator<char> GetEnumerator() { return text.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public override string ToString() { return text; }
    }

    public enum SpanTypes
    {
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34,
        Composing = 256,
    }

    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        TextVariationPassword = 0x80,
        TextFlagNoSuggestions = 0x80000,
    }

    public static class Html
    {
        /// <summary>The HTML's text: tags dropped, line breaks kept, entities decoded.</summary>
        public static ISpanned FromHtml(string source)
        {
            string text = Regex.Replace(source ?? "", @"\s+", " ");
            text = Regex.Replace(text, @"<\s*br\s*/?\s*>|</\s*p\s*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", "");
            return new SpannableString(WebUtility.HtmlDecode(text).Trim());
        }
    }

    public static class TextUtils
    {
        public static bool IsEmpty(string str) { return string.IsNullOrEmpty(str); }

        public enum TruncateAt
        {
            Start = 0,
            Middle = 1,
            End = 2,
            Marquee = 3,
        }
    }

    public class Layout : Java.Lang.Object
    {
        public enum Alignment
        {
            AlignNormal = 0,
            AlignOpposite = 1,
            AlignCenter = 2,
        }
    }

    public class TextPaint : Paint
    {
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount)
        {
            Text = text;
            Start = start;
            BeforeCount = beforeCount;
            AfterCount = afterCount;
        }

        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable)
        {
            Editable = editable;
        }

        public IEditable Editable { get; }
    }
}

namespace Android.Text.Style
{
    public class TypefaceSpan : Java.Lang.Object
    {
        public TypefaceSpan(string family)
        {
            Family = family;
        }

        public string Family { get; }

        public virtual void UpdateDrawState(TextPaint ds)
        {
        }

        public virtual void UpdateMeasureState(TextPaint paint)
        {
        }
    }

    public class AlignmentSpanStandard : Java.Lang.Object
    {
        public AlignmentSpanStandard(Layout.Alignment align)
        {
        }
    }
}

namespace Android.Text.Method
{
    public class ScrollingMovementMethod : Java.Lang.Object
    {
    }
}
