// Stand-in for Android's Java.Lang.Runtime: the process's runtime, whose Gc asks .NET's collector.
namespace Java.Lang
{
    public sealed class Runtime
    {
        private static readonly Runtime current = new Runtime();

        public static Runtime GetRuntime() { return current; }

        public void Gc() { System.GC.Collect(); }
    }
}
