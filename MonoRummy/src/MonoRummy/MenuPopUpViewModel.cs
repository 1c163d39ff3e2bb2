/*
 * MvvmCross view model exposing one ShowSettings command, which is built anew each time the
 * property is read.
 */
using MvvmCross.Core.ViewModels;
using System.Windows.Input;

namespace MonoRummy
{
    public class MenuPopUpViewModel :MvxViewModel
    {
        public MenuPopUpViewModel() { }

        public ICommand ShowSettings {
            get
            {
                return new MvxCommand(() => { });
                
            }
        }
    }
}
