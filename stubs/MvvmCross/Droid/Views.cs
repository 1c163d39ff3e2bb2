// Stand-in for MvvmCross's Android views: the Mvx activities and fragments (a view model as the
// data context of a binding context; an Mvx activity started by plain StartActivity gets its view
// model by name, LoginView -> LoginViewModel, built through IoC), and the bindable list view and
// adapter.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;
using MvvmCross.Droid.Views;

namespace MvvmCross.Droid.Views
{
    public interface IMvxAndroidView : IMvxBindingContextOwner
    {
        IMvxViewModel ViewModel { get; set; }
    }

    internal static class MvxActivityHelper
    {
        /// <summary>Before the activity's own OnCreate: set up MvvmCross and load the view model if none was given.</summary>
        internal static void OnCreate(Android.App.Activity activity, IMvxAndroidView view)
        {
            MvxAndroidSetup.EnsureInitialized(activity.ApplicationContext);
            if (view.ViewModel == null)
                view.ViewModel = MvxViewModelLoader.Load(activity.GetType(), activity.Intent);
        }

        /// <summary>A layout set as content is inflated with its bindings.</summary>
        internal static View Inflate(IMvxAndroidView view, int layoutResId)
        {
            return ((IMvxAndroidBindingContext)view.BindingContext).BindingInflate(layoutResId, null);
        }
    }
}

namespace MvvmCross.Droid.Support.V4
{
    public class MvxFragment : Android.Support.V4.App.Fragment, IMvxAndroidView
    {
        public MvxFragment()
        {
            BindingContext = new MvxAndroidBindingContext(() => Activity);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get { return BindingContext.DataContext; }
            set { BindingContext.DataContext = value; }
        }

        public IMvxViewModel ViewModel
        {
            get { return DataContext as IMvxViewModel; }
            set
            {
                DataContext = value;
                OnViewModelSet();
            }
        }

        protected virtual void OnViewModelSet()
        {
        }
    }

    public class MvxFragment<TViewModel> : MvxFragment where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }

    public class MvxFragmentActivity : Android.Support.V4.App.FragmentActivity, IMvxAndroidView
    {
        public MvxFragmentActivity()
        {
            BindingContext = new MvxAndroidBindingContext(this);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get { return BindingContext.DataContext; }
            set { BindingContext.DataContext = value; }
        }

        public IMvxViewModel ViewModel
        {
            get { return DataContext as IMvxViewModel; }
            set
            {
                DataContext = value;
                OnViewModelSet();
            }
        }

        protected virtual void OnViewModelSet()
        {
        }

        public override void SetContentView(int layoutResID) { SetContentView(MvxActivityHelper.Inflate(this, layoutResID)); }

        protected override void OnCreate(Bundle bundle)
        {
            MvxActivityHelper.OnCreate(this, this);
            base.OnCreate(bundle);
        }
    }
}

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    public class MvxAppCompatActivity : Android.Support.V7.App.AppCompatActivity, IMvxAndroidView
    {
        public MvxAppCompatActivity()
        {
            BindingContext = new MvxAndroidBindingContext(this);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get { return BindingContext.DataContext; }
            set { BindingContext.DataContext = value; }
        }

        public IMvxViewModel ViewModel
        {
            get { return DataContext as IMvxViewModel; }
            set
            {
                DataContext = value;
                OnViewModelSet();
            }
        }

        protected virtual void OnViewModelSet()
        {
        }

        public override void SetContentView(int layoutResID) { SetContentView(MvxActivityHelper.Inflate(this, layoutResID)); }

        protected override void OnCreate(Bundle bundle)
        {
            MvxActivityHelper.OnCreate(this, this);
            base.OnCreate(bundle);
        }
    }
}

namespace MvvmCross.Binding.Droid.Views
{
    public interface IMvxAdapter : IListAdapter, ISpinnerAdapter
    {
        IEnumerable ItemsSource { get; set; }
        int ItemTemplateId { get; set; }
        object GetRawItem(int position);
        int GetPosition(object value);
        void NotifyDataSetChanged();
    }

    /// <summary>Shows the items of its ItemsSource, each in its item template bound to the item; follows collection changes.</summary>
    public class MvxAdapter : BaseAdapter, IMvxAdapter
    {
        private IEnumerable itemsSource;

        public MvxAdapter(Context context) : this(context, new MvxAndroidBindingContext(context))
        {
        }

        public MvxAdapter(Context context, IMvxAndroidBindingContext bindingContext)
        {
            Context = context;
            BindingContext = bindingContext;
        }

        public Context Context { get; }
        public IMvxAndroidBindingContext BindingContext { get; }
        public int ItemTemplateId { get; set; }

        public virtual IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                if (itemsSource is INotifyCollectionChanged oldCollection)
                    oldCollection.CollectionChanged -= CollectionChanged;
                itemsSource = value;
                if (itemsSource is INotifyCollectionChanged newCollection)
                    newCollection.CollectionChanged += CollectionChanged;
                NotifyDataSetChanged();
            }
        }

        public override int Count { get { return itemsSource == null ? 0 : itemsSource.Cast<object>().Count(); } }

        public virtual object GetRawItem(int position) { return itemsSource?.Cast<object>().ElementAtOrDefault(position); }

        public virtual int GetPosition(object value)
        {
            int i = 0;
            foreach (object item in itemsSource ?? new object[0])
            {
                if (Equals(item, value))
                    return i;
                i++;
            }
            return -1;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            object item = GetRawItem(position);
            return item as Java.Lang.Object ?? (item is string s ? new Java.Lang.String(s) : item == null ? null : new Java.Lang.Holder(item));
        }
        public override long GetItemId(int position) { return position; }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            object item = GetRawItem(position);
            if (ItemTemplateId == 0)
                return new TextView(Context) { Text = item?.ToString() };
            var itemContext = new MvxAndroidBindingContext(Context, item);
            return itemContext.BindingInflate(ItemTemplateId, parent, false);
        }

        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) { NotifyDataSetChanged(); }
    }

    /// <summary>A list view whose items come from a bindable ItemsSource; ItemClick runs a command with the clicked item.</summary>
    public class MvxListView : ListView
    {
        private IMvxAdapter adapter;

        public MvxListView(Context context, IAttributeSet attrs) : this(context, attrs, new MvxAdapter(context))
        {
        }

        public MvxListView(Context context, IAttributeSet attrs, IMvxAdapter adapter) : base(context, attrs)
        {
            string template = attrs?.GetAttributeValue(null, "MvxItemTemplate");
            if (template != null)
                adapter.ItemTemplateId = context.Resources.GetIdentifier(template.Substring(template.IndexOf('/') + 1), "layout", context.PackageName);
            Adapter = adapter;
            base.ItemClick += (s, e) => Execute(ItemClick, e.Position);
            base.ItemLongClick += (s, e) => Execute(ItemLongClick, e.Position);
        }

        /// <summary>A new adapter takes over the old one's items and template.</summary>
        public new IMvxAdapter Adapter
        {
            get { return adapter; }
            set
            {
                if (adapter == value)
                    return;
                if (adapter != null && value != null)
                {
                    value.ItemsSource = adapter.ItemsSource;
                    if (value.ItemTemplateId == 0)
                        value.ItemTemplateId = adapter.ItemTemplateId;
                }
                adapter = value;
                base.Adapter = value;
            }
        }

        public IEnumerable ItemsSource
        {
            get { return adapter?.ItemsSource; }
            set { adapter.ItemsSource = value; }
        }

        public int ItemTemplateId
        {
            get { return adapter.ItemTemplateId; }
            set { adapter.ItemTemplateId = value; }
        }

        public new ICommand ItemClick { get; set; }
        public new ICommand ItemLongClick { get; set; }

        private void Execute(ICommand command, int position)
        {
            object item = adapter.GetRawItem(position);
            if (command != null && command.CanExecute(item))
                command.Execute(item);
        }
    }
}

namespace MvvmCross.Droid.Support.V4
{
    using System.Windows.Input;

    public static class MvxCommandExtensions
    {
        /// <summary>Runs a command that takes no parameter.</summary>
        public static void Execute(this ICommand command) { command.Execute(null); }
    }
}
