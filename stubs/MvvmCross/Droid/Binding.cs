// Stand-in for MvvmCross's data binding (core and Android parts): binding contexts with their
// data context, the fluent binding sets (CreateBindingSet/Bind/For/To/Apply), bindings read from
// the local:MvxBind attribute of an inflated layout (BindingInflate), and ClearAllBindings.
// A binding follows its source path (vm => vm.A.B) through INotifyPropertyChanged and sets the
// target property; an EditText's Text and a CompoundButton's Checked also write back to the
// source; an event target ("Click", "ItemClick") runs the bound command.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Binding
{
    public enum MvxBindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneTime,
        OneWayToSource,
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxDataConsumer
    {
        object DataContext { get; set; }
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public interface IMvxUpdateableBinding : IDisposable
    {
        object DataContext { set; }
    }

    public interface IMvxBindingContext : IMvxDataConsumer
    {
        event EventHandler DataContextChanged;
        void RegisterBinding(object target, IMvxUpdateableBinding binding);
        void ClearAllBindings();
    }

    public class MvxBindingContext : IMvxBindingContext
    {
        private readonly List<IMvxUpdateableBinding> bindings = new List<IMvxUpdateableBinding>();
        private object dataContext;

        public MvxBindingContext()
        {
        }

        public MvxBindingContext(object dataContext)
        {
            this.dataContext = dataContext;
        }

        public event EventHandler DataContextChanged;

        /// <summary>Setting it points every binding at the new source.</summary>
        public object DataContext
        {
            get { return dataContext; }
            set
            {
                if (ReferenceEquals(dataContext, value))
                    return;
                dataContext = value;
                foreach (IMvxUpdateableBinding b in bindings.ToArray())
                    b.DataContext = value;
                DataContextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void RegisterBinding(object target, IMvxUpdateableBinding binding)
        {
            bindings.Add(binding);
            binding.DataContext = dataContext;
        }

        public void ClearAllBindings()
        {
            foreach (IMvxUpdateableBinding b in bindings)
                b.Dispose();
            bindings.Clear();
        }

        public void Dispose() { ClearAllBindings(); }
    }

    public class MvxTaskBasedBindingContext : MvxBindingContext, IDisposable
    {
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TOwningTarget, TSource> CreateBindingSet<TOwningTarget, TSource>(this TOwningTarget target)
            where TOwningTarget : class, IMvxBindingContextOwner
        {
            return new MvxFluentBindingDescriptionSet<TOwningTarget, TSource>(target);
        }

        public static void ClearAllBindings(this IMvxBindingContextOwner owner)
        {
            owner.BindingContext?.ClearAllBindings();
        }
    }

    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> where TOwningTarget : class, IMvxBindingContextOwner
    {
        private readonly TOwningTarget owner;
        private readonly List<IMvxFluentBinding> descriptions = new List<IMvxFluentBinding>();

        public MvxFluentBindingDescriptionSet(TOwningTarget owner)
        {
            this.owner = owner;
        }

        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget) where TChildTarget : class
        {
            var d = new MvxFluentBindingDescription<TChildTarget, TSource>(childTarget);
            descriptions.Add(d);
            return d;
        }

        /// <summary>Creates the bindings in the owner's binding context, on its current data context.</summary>
        public void Apply()
        {
            foreach (IMvxFluentBinding d in descriptions)
                owner.BindingContext.RegisterBinding(d.Target, d.CreateBinding());
            descriptions.Clear();
        }
    }

    public interface IMvxFluentBinding
    {
        object Target { get; }
        IMvxUpdateableBinding CreateBinding();
    }

    public class MvxFluentBindingDescription<TTarget, TSource> : IMvxFluentBinding where TTarget : class
    {
        private readonly TTarget target;
        private string targetName;
        private string sourcePath;
        private MvxBindingMode mode;
        private IMvxValueConverter converter;
        private object converterParameter;

        public MvxFluentBindingDescription(TTarget target)
        {
            this.target = target;
        }

        public object Target { get { return target; } }

        public MvxFluentBindingDescription<TTarget, TSource> For(string targetPropertyName)
        {
            targetName = targetPropertyName;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetProperty)
        {
            return For(MvxPath.Of(targetProperty.Body));
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(string sourcePropertyPath)
        {
            sourcePath = sourcePropertyPath;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourceProperty)
        {
            return To(MvxPath.Of(sourceProperty.Body));
        }

        public MvxFluentBindingDescription<TTarget, TSource> TwoWay() { mode = MvxBindingMode.TwoWay; return this; }
        public MvxFluentBindingDescription<TTarget, TSource> OneWay() { mode = MvxBindingMode.OneWay; return this; }
        public MvxFluentBindingDescription<TTarget, TSource> OneTime() { mode = MvxBindingMode.OneTime; return this; }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(IMvxValueConverter valueConverter, object parameter = null)
        {
            converter = valueConverter;
            converterParameter = parameter;
            return this;
        }

        public IMvxUpdateableBinding CreateBinding()
        {
            return new MvxBinding(target, targetName ?? MvxBinding.DefaultTarget(target), sourcePath ?? "", mode, converter, converterParameter);
        }
    }

    internal static class MvxPath
    {
        /// <summary>"A.B" from vm => vm.A.B (a boxing conversion is looked through).</summary>
        internal static string Of(Expression body)
        {
            var names = new List<string>();
            if (body is UnaryExpression u)
                body = u.Operand;
            while (body is MemberExpression m)
            {
                names.Insert(0, m.Member.Name);
                body = m.Expression;
            }
            return string.Join(".", names);
        }
    }

    /// <summary>One binding between a source path on the data context and a target view member.</summary>
    internal sealed class MvxBinding : IMvxUpdateableBinding
    {
        private readonly object target;
        private readonly string targetName;
        private readonly string[] path;
        private readonly MvxBindingMode mode;
        private readonly IMvxValueConverter converter;
        private readonly object converterParameter;
        private readonly List<INotifyPropertyChanged> observed = new List<INotifyPropertyChanged>();
        private readonly PropertyInfo targetProperty;
        private readonly EventInfo targetEvent;
        private Delegate eventHandler;
        private ICommand command;
        private object dataContext;
        private bool updating;
        private bool disposed;

        internal MvxBinding(object target, string targetName, string sourcePath, MvxBindingMode mode, IMvxValueConverter converter, object converterParameter)
        {
            this.target = target;
            this.targetName = targetName;
            path = sourcePath == "." || sourcePath == "" ? new string[0] : sourcePath.Split('.');
            this.mode = mode;
            this.converter = converter;
            this.converterParameter = converterParameter;
            Type type = target?.GetType();
            targetProperty = type?.GetProperties().Where(p => p.Name == targetName && p.CanWrite).OrderBy(p => p.DeclaringType == type ? 0 : 1).FirstOrDefault();
            targetEvent = targetProperty == null ? type?.GetEvent(targetName) : null;
            if (type == null || (targetProperty == null && targetEvent == null && targetName != "Visible" && targetName != "Hidden"))
            {
                MvxTrace.Trace("Failed to create target binding for " + targetName + " on " + (type?.Name ?? "null target"));
                disposed = true;
            }
            else if (targetEvent != null)
            {
                Action<object, EventArgs> run = RunCommand;
                eventHandler = Delegate.CreateDelegate(targetEvent.EventHandlerType, run.Target, run.Method);
                targetEvent.AddEventHandler(target, eventHandler);
            }
            else if (mode != MvxBindingMode.OneWay && mode != MvxBindingMode.OneTime)
            {
                if (target is EditText edit && targetName == "Text")
                    edit.AfterTextChanged += TargetChanged;
                else if (target is CompoundButton check && targetName == "Checked")
                    check.CheckedChange += TargetChanged;
            }
        }

        /// <summary>The target a view binds by default in local:MvxBind when no target is named.</summary>
        internal static string DefaultTarget(object target)
        {
            return target is CompoundButton ? "Checked" : target is TextView ? "Text" : "Visibility";
        }

        public object DataContext
        {
            set
            {
                if (disposed)
                    return;
                dataContext = value;
                Observe();
                UpdateTarget();
            }
        }

        public void Dispose()
        {
            disposed = true;
            Unobserve();
            if (targetEvent != null && eventHandler != null)
                targetEvent.RemoveEventHandler(target, eventHandler);
            if (target is EditText edit)
                edit.AfterTextChanged -= TargetChanged;
            if (target is CompoundButton check)
                check.CheckedChange -= TargetChanged;
            if (command != null)
                command.CanExecuteChanged -= CanExecuteChanged;
        }

        private void Observe()
        {
            Unobserve();
            if (mode == MvxBindingMode.OneTime)
                return;
            object o = dataContext;
            for (int i = 0; i < path.Length && o != null; i++)
            {
                if (o is INotifyPropertyChanged npc)
                {
                    npc.PropertyChanged += SourceChanged;
                    observed.Add(npc);
                }
                o = Read(o, path[i]);
            }
            if (path.Length == 0 && o is INotifyPropertyChanged self)
            {
                self.PropertyChanged += SourceChanged;
                observed.Add(self);
            }
        }

        private void Unobserve()
        {
            foreach (INotifyPropertyChanged npc in observed)
                npc.PropertyChanged -= SourceChanged;
            observed.Clear();
        }

        private void SourceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (disposed)
                return;
            int index = observed.IndexOf((INotifyPropertyChanged)sender);
            if (path.Length > 0 && !string.IsNullOrEmpty(e.PropertyName) && (index < 0 || index >= path.Length || path[index] != e.PropertyName))
                return;
            Observe();
            UpdateTarget();
        }

        private static object Read(object o, string name)
        {
            PropertyInfo p = o.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (p != null)
                return p.GetValue(o);
            FieldInfo f = o.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
            return f?.GetValue(o);
        }

        private object SourceValue()
        {
            object o = dataContext;
            foreach (string name in path)
            {
                if (o == null)
                    return null;
                o = Read(o, name);
            }
            return o;
        }

        private void UpdateTarget()
        {
            if (updating || disposed)
                return;
            object value = SourceValue();
            if (targetEvent != null)
            {
                if (command != null)
                    command.CanExecuteChanged -= CanExecuteChanged;
                command = value as ICommand;
                if (command != null)
                    command.CanExecuteChanged += CanExecuteChanged;
                CanExecuteChanged(null, EventArgs.Empty);
                return;
            }
            Type targetType = targetProperty?.PropertyType ?? typeof(ViewStates);
            if (converter != null)
                value = converter.Convert(value, targetType, converterParameter, CultureInfo.CurrentUICulture);
            updating = true;
            try
            {
                if (targetName == "Visible" || targetName == "Hidden")
                {
                    bool shown = value is bool b ? b == (targetName == "Visible") : value != null;
                    ((View)target).Visibility = shown ? ViewStates.Visible : ViewStates.Gone;
                }
                else
                    targetProperty.SetValue(target, ToType(value, targetType));
            }
            finally
            {
                updating = false;
            }
        }

        /// <summary>A view bound to a command's click is enabled while the command can run.</summary>
        private void CanExecuteChanged(object sender, EventArgs e)
        {
            if (target is View view && targetName == "Click")
                view.Enabled = command == null || command.CanExecute(null);
        }

        private void RunCommand(object sender, EventArgs e)
        {
            object parameter = null;
            if (e is AdapterView.ItemClickEventArgs item)
                parameter = (sender as AdapterView)?.GetItemAtPosition(item.Position) is Java.Lang.Holder h ? h.Instance : (object)item.Position;
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }

        private void TargetChanged(object sender, EventArgs e)
        {
            if (updating || disposed || path.Length == 0)
                return;
            object value = targetName == "Text" ? (object)((TextView)target).Text : ((CompoundButton)target).Checked;
            object owner = dataContext;
            for (int i = 0; i < path.Length - 1 && owner != null; i++)
                owner = Read(owner, path[i]);
            PropertyInfo p = owner?.GetType().GetProperty(path[path.Length - 1], BindingFlags.Public | BindingFlags.Instance);
            if (p == null || !p.CanWrite)
                return;
            if (converter != null)
                value = converter.ConvertBack(value, p.PropertyType, converterParameter, CultureInfo.CurrentUICulture);
            updating = true;
            try
            {
                p.SetValue(owner, ToType(value, p.PropertyType));
            }
            finally
            {
                updating = false;
            }
        }

        private static object ToType(object value, Type type)
        {
            if (value == null)
                return type == typeof(string) ? "" : type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            if (type == typeof(string))
                return Convert.ToString(value, CultureInfo.CurrentCulture);
            if (type == typeof(ViewStates) && value is bool visible)
                return visible ? ViewStates.Visible : ViewStates.Gone;
            if (type.IsEnum)
                return value is string s ? Enum.Parse(type, s, true) : Enum.ToObject(type, value);
            Type underlying = Nullable.GetUnderlyingType(type) ?? type;
            return Convert.ChangeType(value, underlying, CultureInfo.CurrentCulture);
        }
    }
}

namespace MvvmCross.Binding.Droid.BindingContext
{
    using MvvmCross.Binding.BindingContext;

    public interface IMvxAndroidBindingContext : IMvxBindingContext
    {
        Context Context { get; }
        View BindingInflate(int resourceId, ViewGroup viewGroup);
        View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot);
    }

    /// <summary>A binding context that inflates layouts and binds their local:MvxBind attributes to its data context.</summary>
    public class MvxAndroidBindingContext : MvxBindingContext, IMvxAndroidBindingContext
    {
        private readonly Func<Context> context;

        public MvxAndroidBindingContext(Context context, object source = null) : this(() => context, source)
        {
        }

        internal MvxAndroidBindingContext(Func<Context> context, object source = null) : base(source)
        {
            this.context = context;
        }

        public Context Context { get { return context(); } }

        public View BindingInflate(int resourceId, ViewGroup viewGroup) { return BindingInflate(resourceId, viewGroup, viewGroup != null); }

        public View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot)
        {
            var found = new List<(View View, string Bind)>();
            var inflater = new LayoutInflater(Context) { Factory = new BindingFactory(found) };
            View view = inflater.Inflate(resourceId, viewGroup, attachToRoot);
            foreach (var (target, text) in found)
            {
                foreach (string one in text.Split(';').Select(s => s.Trim()).Where(s => s.Length > 0))
                    RegisterBinding(target, Parse(target, one));
            }
            return view;
        }

        /// <summary>"Target Path[, Mode=TwoWay][, Converter=Name][, ConverterParameter=x]", as in MvvmCross's Swiss syntax.</summary>
        private static IMvxUpdateableBinding Parse(View target, string text)
        {
            string[] parts = text.Split(',').Select(s => s.Trim()).ToArray();
            string[] head = parts[0].Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string targetName = head.Length == 2 ? head[0] : MvxBinding.DefaultTarget(target);
            string path = head.Length == 2 ? head[1].Trim() : head[0];
            MvxBindingMode mode = MvxBindingMode.Default;
            IMvxValueConverter converter = null;
            object parameter = null;
            foreach (string option in parts.Skip(1))
            {
                string[] kv = option.Split(new[] { '=' }, 2);
                string value = kv.Length > 1 ? kv[1].Trim().Trim('\'') : "";
                switch (kv[0].Trim())
                {
                    case "Mode": mode = (MvxBindingMode)Enum.Parse(typeof(MvxBindingMode), value); break;
                    case "Converter": converter = MvxValueConverters.Find(value); break;
                    case "ConverterParameter": parameter = value; break;
                }
            }
            return new MvxBinding(target, targetName, path, mode, converter, parameter);
        }

        private sealed class BindingFactory : Java.Lang.Object, LayoutInflater.IFactory
        {
            private readonly List<(View, string)> found;

            public BindingFactory(List<(View, string)> found)
            {
                this.found = found;
            }

            public View OnCreateView(string name, Context context, IAttributeSet attrs)
            {
                View view = LayoutInflater.From(context).CreateView(name, null, attrs);
                string bind = attrs.GetAttributeValue(null, "MvxBind");
                if (bind != null)
                    found.Add((view, bind));
                return view;
            }
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
        {
            return ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup);
        }

        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup, bool attachToRoot)
        {
            return ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup, attachToRoot);
        }
    }

    /// <summary>Value converters by name: the app's converter classes (Name, NameConverter, NameValueConverter).</summary>
    internal static class MvxValueConverters
    {
        private static readonly Dictionary<string, IMvxValueConverter> found = new Dictionary<string, IMvxValueConverter>();

        internal static IMvxValueConverter Find(string name)
        {
            lock (found)
            {
                if (found.TryGetValue(name, out var c))
                    return c;
                Type type = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(Types)
                    .FirstOrDefault(t => !t.IsAbstract && typeof(IMvxValueConverter).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null
                        && (t.Name == name || t.Name == name + "Converter" || t.Name == name + "ValueConverter"));
                c = type == null ? null : (IMvxValueConverter)Activator.CreateInstance(type);
                if (c == null)
                    MvxTrace.Trace("No value converter named " + name);
                found[name] = c;
                return c;
            }
        }

        private static IEnumerable<Type> Types(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
