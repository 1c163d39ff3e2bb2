using Android.Support.V4.App;
using MonoRummy;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views;

namespace Velvolor.Android
{
    /// <summary>
    /// Shows view models as activities, as MvvmCross does, and the screens of the login and
    /// lobby activities as fragments in their FrameContainer. A fragment is tagged with its class
    /// name, which is what GetFragment looks it up by.
    /// </summary>
    public class CustomPresenter : MvxAndroidViewPresenter, IViewModelCloser
    {
        public FragmentManager _fragmentManager;

        /// <summary>
        /// The fragment an activity registered with, which NavigateToLobbyFragment goes back to.
        /// </summary>
        private Fragment _homeFragment;

        /// <summary>
        /// Takes the activity's fragment manager and shows the given fragment as its first screen,
        /// with an empty back stack.
        /// </summary>
        public void RegisterFragmentManager(FragmentManager fragmentManager, Fragment fragment)
        {
            _fragmentManager = fragmentManager;
            _homeFragment = fragment;
            ClearBackStack();
            ShowFragment(fragment, false);
        }

        /// <summary>
        /// Puts the fragment in place of the one shown; with addToBackStack, back brings the
        /// previous one again. Showing the fragment already shown changes nothing.
        /// </summary>
        public void ShowFragment(Fragment fragment, bool addToBackStack)
        {
            if (fragment == GetCurrentFragment())
            {
                return;
            }
            string tag = fragment.GetType().Name;
            FragmentTransaction transaction = _fragmentManager.BeginTransaction();
            transaction.Replace(Resource.Id.FrameContainer, fragment, tag);
            if (addToBackStack)
            {
                transaction.AddToBackStack(tag);
            }
            transaction.Commit();
        }

        public Fragment GetFragment(string tag)
        {
            return _fragmentManager?.FindFragmentByTag(tag);
        }

        public Fragment GetCurrentFragment()
        {
            if (_fragmentManager == null)
            {
                return null;
            }
            return _fragmentManager.FindFragmentById(Resource.Id.FrameContainer);
        }

        /// <summary>
        /// Takes away the fragment shown last at once, bringing back the one under it.
        /// </summary>
        public void RemoveLastFragment()
        {
            if (_fragmentManager != null && _fragmentManager.BackStackEntryCount > 0)
            {
                _fragmentManager.PopBackStackImmediate();
            }
        }

        /// <summary>
        /// Empties the back stack and shows the lobby fragment the lobby registered with.
        /// </summary>
        public void NavigateToLobbyFragment()
        {
            ClearBackStack();
            ShowFragment(_homeFragment, false);
        }

        private void ClearBackStack()
        {
            while (_fragmentManager.BackStackEntryCount > 0 && _fragmentManager.PopBackStackImmediate())
            {
            }
        }

        /// <summary>
        /// Closes the view that shows the view model.
        /// </summary>
        public void RequestClose(IMvxViewModel viewModel)
        {
            Close(viewModel);
        }
    }
}
