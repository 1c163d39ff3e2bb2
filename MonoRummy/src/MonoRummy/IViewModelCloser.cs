/*
 * Lets a caller ask for an MvvmCross view model to close.
 */
using MvvmCross.Core.ViewModels;

namespace MonoRummy
{
    public interface IViewModelCloser
    {
        void RequestClose(IMvxViewModel viewModel);
    }
}
