using MvvmCross.Core.ViewModels;

namespace MonoRummy
{
    /// <summary>
    /// The main lobby screen's view model: the game and tourney lists, account and cashier entry.
    /// </summary>
    public class LobbyViewModel : MvxViewModel
    {
    }
}
