// Stand-in for Android's Java.Lang.Object and the Java.Lang types the app calls: the base of every
// platform object, strings and char sequences, runnables, throwables, threads, classes, System.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject, IDisposable
    {
        private static long lastHandle;
        private IntPtr handle = new IntPtr(System.Threading.Interlocked.Increment(ref lastHandle));

        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        /// <summary>Non-zero while the object lives, zero once disposed, as on a phone.</summary>
        public IntPtr Handle { get { return handle; } }

        public Class Class { get { return new Class(GetType()); } }

        public void Dispose()
        {
            Dispose(true);
            handle = IntPtr.Zero;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public static implicit operator Object(string value) { return value == null ? null : new String(value); }
        public static implicit operator Object(int value) { return new Holder(value); }
        public static implicit operator Object(long value) { return new Holder(value); }
        public static implicit operator Object(double value) { return new Holder(value); }
        public static implicit operator Object(float value) { return new Holder(value); }
        public static implicit operator Object(bool value) { return new Holder(value); }
        public static explicit operator string(Object value) { return value?.ToString(); }
        public static explicit operator int(Object value) { return System.Convert.ToInt32(Unbox(value)); }
        public static explicit operator long(Object value) { return System.Convert.ToInt64(Unbox(value)); }
        public static explicit operator double(Object value) { return System.Convert.ToDouble(Unbox(value)); }
        public static explicit operator bool(Object value) { return System.Convert.ToBoolean(Unbox(value)); }

        /// <summary>A boxed number comes back out; any other object does not convert, as on a phone.</summary>
        private static object Unbox(Object value)
        {
            return value is Holder h ? h.Instance : throw new InvalidCastException("Unable to convert instance of type " + value?.GetType().Name);
        }
    }

    /// <summary>A .NET value handed to an API that takes a Java object (boxed numbers, list items).</summary>
    public sealed class Holder : Object
    {
        public Holder(object instance)
        {
            Instance = instance;
        }

        public object Instance { get; }

        public override string ToString() { return Convert.ToString(Instance, System.Globalization.CultureInfo.InvariantCulture); }
        public override bool Equals(object obj) { return obj is Holder h && Equals(Instance, h.Instance); }
        public override int GetHashCode() { return Instance?.GetHashCode() ?? 0; }
    }

    public interface ICharSequence : IEnumerable<char>
    {
        int Length();
        char CharAt(int index);
    }

    public sealed class String : Object, ICharSequence
    {
        private readonly string value;

        public String(string value)
        {
            this.value = value ?? "";
        }

        public int Length() { return value.Length; }
        public char CharAt(int index) { return value[index]; }
        public IEnumerator<char> GetEnumerator() { return value.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public override string ToString() { return value; }
        public override bool Equals(object obj) { return obj is String s && s.value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
    }

    public interface IRunnable
    {
        void Run();
    }

    public class Runnable : Object, IRunnable
    {
        private readonly Action action;

        public Runnable(Action action)
        {
            this.action = action;
        }

        public virtual void Run() { action?.Invoke(); }
    }

    public class Throwable : System.Exception
    {
        public Throwable()
        {
        }

        public Throwable(string message) : base(message)
        {
        }

        public Throwable(Throwable cause) : base(cause?.Message, cause)
        {
        }

        public static Throwable FromException(System.Exception e)
        {
            return e as Throwable ?? new Throwable(e.ToString());
        }

        public void PrintStackTrace() { Console.Error.WriteLine(ToString()); }
    }

    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message)
        {
        }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message)
        {
        }
    }

    public sealed class Class : Object
    {
        private readonly Type type;

        public Class(Type type)
        {
            this.type = type;
        }

        public string SimpleName { get { return type.Name; } }
        public string Name { get { return type.FullName; } }
        public string CanonicalName { get { return type.FullName; } }
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
    }

    public static class Integer
    {
        public static int ParseInt(string s) { return int.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }
    }

    public class Thread : Object
    {
        public interface IUncaughtExceptionHandler
        {
            void UncaughtException(Thread t, Throwable e);
        }
    }
}
