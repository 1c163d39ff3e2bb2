// Stand-in for Java's java.util.Scanner and java.util.regex, handed on to System.Text.
using System.IO;
using System.Text.RegularExpressions;

namespace Java.Util
{
    /// <summary>Reads a string or stream line by line.</summary>
    public class Scanner : Java.Lang.Object
    {
        private readonly TextReader reader;

        public Scanner(string source)
        {
            reader = new StringReader(source);
        }

        public Scanner(Stream source)
        {
            reader = new StreamReader(source);
        }

        public bool HasNextLine { get { return reader.Peek() >= 0; } }

        public void Close() { reader.Dispose(); }

        public string NextLine() { return reader.ReadLine() ?? throw new Java.Lang.RuntimeException("No line found"); }

        /// <summary>The first match of the pattern in the current line, consumed; null if none.</summary>
        public string FindInLine(Regex.Pattern pattern)
        {
            string line = reader.ReadLine() ?? "";
            System.Text.RegularExpressions.Match m = pattern.Regex.Match(line);
            return m.Success ? m.Value : null;
        }
    }
}

namespace Java.Util.Regex
{
    public sealed class Pattern : Java.Lang.Object
    {
        public const int CaseInsensitive = 2;

        private Pattern(string regex, int flags)
        {
            Regex = new System.Text.RegularExpressions.Regex(regex, (flags & CaseInsensitive) != 0 ? RegexOptions.IgnoreCase : RegexOptions.None);
        }

        internal System.Text.RegularExpressions.Regex Regex { get; }

        public static Pattern Compile(string regex) { return new Pattern(regex, 0); }
        public static Pattern Compile(string regex, int flags) { return new Pattern(regex, flags); }

        public Matcher Matcher(string input) { return new Matcher(this, input); }
    }

    public sealed class Matcher : Java.Lang.Object
    {
        private readonly Pattern pattern;
        private readonly string input;
        private System.Text.RegularExpressions.Match match;

        internal Matcher(Pattern pattern, string input)
        {
            this.pattern = pattern;
            this.input = input;
        }

        /// <summary>True when the whole input matches.</summary>
        public bool Matches()
        {
            var whole = new System.Text.RegularExpressions.Regex(@"\A(?:" + pattern.Regex + @")\z", pattern.Regex.Options);
            match = whole.Match(input);
            return match.Success;
        }

        public bool Find()
        {
            match = match == null ? pattern.Regex.Match(input) : match.NextMatch();
            return match.Success;
        }

        public string Group() { return match.Value; }
        public string Group(int group) { return match.Groups[group].Success ? match.Groups[group].Value : null; }
    }
}
