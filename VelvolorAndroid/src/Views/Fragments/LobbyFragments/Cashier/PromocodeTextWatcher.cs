using Android.Text;
using Android.Views;
using Android.Widget;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.Cashier
{
    /// <summary>
    /// Shows the clear icon of the promo code field while the field holds text and hides it when
    /// the field is empty.
    /// </summary>
    internal class PromocodeTextWatcher : Java.Lang.Object, ITextWatcher
    {
        private readonly EditText promoCode;
        private readonly ImageView imgClear;

        public PromocodeTextWatcher(EditText promoCode, ImageView imgClear)
        {
            this.promoCode = promoCode;
            this.imgClear = imgClear;
        }

        public void AfterTextChanged(IEditable s)
        {
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            if (imgClear != null)
            {
                imgClear.Visibility = string.IsNullOrEmpty(promoCode.Text) ? ViewStates.Gone : ViewStates.Visible;
            }
        }
    }
}
