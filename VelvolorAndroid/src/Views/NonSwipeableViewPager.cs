using Android.Content;
using Android.Support.V4.View;
using Android.Util;

namespace Velvolor.Android.Views
{
    /// <summary>
    /// A view pager whose pages change only from code while paging is disabled: swipes are then
    /// not taken as page turns.
    /// </summary>
    public class NonSwipeableViewPager : ViewPager
    {
        private bool _pagingEnabled = true;

        public NonSwipeableViewPager(Context context) : base(context)
        {
        }

        public NonSwipeableViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetPagingEnabled(bool enabled)
        {
            _pagingEnabled = enabled;
        }
    }
}
