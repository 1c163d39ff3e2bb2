// Stand-in for Android's Java.Lang.StringBuilder, handed on to System.Text.StringBuilder.
namespace Java.Lang
{
    public sealed class StringBuilder
    {
        private readonly System.Text.StringBuilder text = new System.Text.StringBuilder();

        public StringBuilder Append(string value)
        {
            text.Append(value);
            return this;
        }

        public override string ToString() { return text.ToString(); }
    }
}
