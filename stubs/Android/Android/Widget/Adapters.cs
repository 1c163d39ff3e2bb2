// Stand-in for Android's adapters and adapter views (list, grid, spinner). An adapter view asks
// its adapter for a view per item when it lays out (after the adapter is set or its data
// changes), keeps those rows as its children, and raises ItemClick/ItemSelected.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        private readonly List<DataSetObserver> observers = new List<DataSetObserver>();

        protected BaseAdapter()
        {
        }

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual int ViewTypeCount { get { return 1; } }
        public virtual bool HasStableIds { get { return false; } }
        public virtual bool IsEmpty { get { return Count == 0; } }
        public virtual int GetItemViewType(int position) { return 0; }
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) { return GetView(position, convertView, parent); }

        public virtual void NotifyDataSetChanged()
        {
            foreach (DataSetObserver o in observers.ToArray())
                o.OnChanged();
        }

        public void NotifyDataSetInvalidated()
        {
            foreach (DataSetObserver o in observers.ToArray())
                o.OnInvalidated();
        }

        public void RegisterDataSetObserver(DataSetObserver observer) { observers.Add(observer); }
        public void UnregisterDataSetObserver(DataSetObserver observer) { observers.Remove(observer); }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        /// <summary>The item as a Java object (a .NET item is wrapped).</summary>
        public override Java.Lang.Object GetItem(int position) { return Wrap(this[position]); }

        internal static Java.Lang.Object Wrap(object item)
        {
            return item as Java.Lang.Object ?? (item is string s ? new Java.Lang.String(s) : item == null ? null : new Java.Lang.Holder(item));
        }
    }

    /// <summary>Shows each item's ToString in the given layout's text view.</summary>
    public class ArrayAdapter : BaseAdapter
    {
        private readonly int resource;
        private readonly int fieldId;
        private int dropDownResource;

        public ArrayAdapter(Context context, int resource) : this(context, resource, 0, new List<object>())
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, System.Collections.IList objects)
        {
            Context = context;
            this.resource = dropDownResource = resource;
            fieldId = textViewResourceId;
            Items = objects;
        }

        public Context Context { get; }
        internal System.Collections.IList Items { get; }

        public override int Count { get { return Items.Count; } }
        public override Java.Lang.Object GetItem(int position) { return BaseAdapter<object>.Wrap(Items[position]); }
        public override long GetItemId(int position) { return position; }

        public void SetDropDownViewResource(int resource) { dropDownResource = resource; }

        public override View GetView(int position, View convertView, ViewGroup parent) { return CreateView(position, convertView, parent, resource); }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent) { return CreateView(position, convertView, parent, dropDownResource); }

        private View CreateView(int position, View convertView, ViewGroup parent, int layout)
        {
            View view = convertView ?? LayoutInflater.From(Context).Inflate(layout, parent, false);
            TextView text = fieldId == 0 ? (TextView)view : view.FindViewById<TextView>(fieldId);
            text.Text = Items[position]?.ToString();
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int resource) : base(context, resource)
        {
        }

        public ArrayAdapter(Context context, int resource, IList<T> objects) : base(context, resource, 0, new List<T>(objects))
        {
        }

        public ArrayAdapter(Context context, int resource, T[] objects) : base(context, resource, 0, new List<T>(objects))
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects) : base(context, resource, textViewResourceId, new List<T>(objects))
        {
        }

        private List<T> List { get { return (List<T>)Items; } }

        public new T GetItem(int position) { return List[position]; }
        public int GetPosition(T item) { return List.IndexOf(item); }
        public void Add(T item) { List.Add(item); NotifyDataSetChanged(); }
        public void AddAll(ICollection<T> items) { List.AddRange(items); NotifyDataSetChanged(); }
        public void Insert(T item, int index) { List.Insert(index, item); NotifyDataSetChanged(); }
        public void Remove(T item) { List.Remove(item); NotifyDataSetChanged(); }
        public void Clear() { List.Clear(); NotifyDataSetChanged(); }
    }

    public enum ChoiceMode
    {
        None = 0,
        Single = 1,
        Multiple = 2,
    }

    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;
        private readonly Observer observer;
        private IAdapter adapter;
        private bool layoutPending;

        protected AdapterView(Context context) : base(context)
        {
            observer = new Observer(this);
        }

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            observer = new Observer(this);
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<NothingSelectedEventArgs> NothingSelected;

        public int Count { get { return adapter?.Count ?? 0; } }
        public virtual int SelectedItemPosition { get; internal set; } = InvalidPosition;
        public Java.Lang.Object SelectedItem { get { int p = SelectedItemPosition; return p >= 0 && p < Count ? adapter.GetItem(p) : null; } }
        public int FirstVisiblePosition { get { return 0; } }

        public Java.Lang.Object GetItemAtPosition(int position) { return adapter?.GetItem(position); }

        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null)
                return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        internal IAdapter RawAdapter
        {
            get { return adapter; }
            set
            {
                adapter?.UnregisterDataSetObserver(observer);
                adapter = value;
                adapter?.RegisterDataSetObserver(observer);
                RequestLayoutOfItems();
            }
        }

        /// <summary>Rows are laid out as a UI message, after the code that changed the data.</summary>
        internal void RequestLayoutOfItems()
        {
            if (layoutPending)
                return;
            layoutPending = true;
            new Handler(Looper.MainLooper).Post(() =>
            {
                layoutPending = false;
                LayoutItems();
            });
        }

        internal virtual void LayoutItems()
        {
            RemoveAllViews();
            for (int i = 0; i < Count; i++)
                AddView(adapter.GetView(i, null, this));
        }

        internal void RaiseItemSelected(int position)
        {
            if (position < 0)
                NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
            else
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(0), position, adapter.GetItemId(position)));
        }

        private sealed class Observer : DataSetObserver
        {
            private readonly AdapterView owner;

            public Observer(AdapterView owner)
            {
                this.owner = owner;
            }

            public override void OnChanged() { owner.RequestLayoutOfItems(); }
            public override void OnInvalidated() { owner.RequestLayoutOfItems(); }
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemLongClickEventArgs : ItemClickEventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
            }
        }

        public class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent)
            {
                Parent = parent;
            }

            public AdapterView Parent { get; }
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public virtual IListAdapter Adapter { get { return (IListAdapter)RawAdapter; } set { RawAdapter = value; } }
        public ChoiceMode ChoiceMode { get; set; }
        public Drawable Divider { get; set; }
        public int DividerHeight { get; set; }

        public void SmoothScrollToPosition(int position) { }
        public void SetSelectionFromTop(int position, int y) { SelectedItemPosition = position; }
        public void InvalidateViews() { RequestLayoutOfItems(); }
        public void SetSelection(int position) { SelectedItemPosition = position; }
    }

    public class GridView : AdapterView
    {
        public GridView(Context context) : base(context)
        {
        }

        public GridView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public IListAdapter Adapter { get { return (IListAdapter)RawAdapter; } set { RawAdapter = value; } }
        public ChoiceMode ChoiceMode { get; set; }
        public void SetNumColumns(int numColumns) { }
    }

    /// <summary>Shows its selected item; a change of selection raises ItemSelected when it lays out.</summary>
    public class Spinner : AdapterView
    {
        private int selected = InvalidPosition;
        private int notified = InvalidPosition;

        public Spinner(Context context) : base(context)
        {
        }

        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>A new adapter selects its first item at once (none when empty), as Android's spinner does.</summary>
        public ISpinnerAdapter Adapter
        {
            get { return (ISpinnerAdapter)RawAdapter; }
            set
            {
                RawAdapter = value;
                selected = Count > 0 ? 0 : InvalidPosition;
            }
        }

        public override int SelectedItemPosition { get { return selected; } internal set { selected = value; } }

        public void SetSelection(int position)
        {
            selected = position;
            RequestLayoutOfItems();
        }

        public void SetSelection(int position, bool animate) { SetSelection(position); }

        internal override void LayoutItems()
        {
            RemoveAllViews();
            if (Count == 0)
                selected = InvalidPosition;
            else if (selected < 0 || selected >= Count)
                selected = 0;
            if (selected >= 0)
                AddView(RawAdapter.GetView(selected, null, this));
            if (selected != notified)
            {
                notified = selected;
                RaiseItemSelected(selected);
            }
        }
    }
}

namespace Android.Database
{
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged()
        {
        }

        public virtual void OnInvalidated()
        {
        }
    }
}
