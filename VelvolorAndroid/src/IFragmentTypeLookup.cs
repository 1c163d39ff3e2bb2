
namespace Velvolor.Android
{
    /// <summary>
    /// Maps a view model type to the fragment type that displays it. Returns false when no fragment
    /// is registered for that view model.
    /// </summary>
    public interface IFragmentTypeLookup
    {
        /// <summary>
        /// Answer a Fragment type which may be constructed with a ViewModel instance as its first paramter
        /// </summary>
        /// <param name="viewModelType">A subclass of MvxViewModel</param>
        /// <param name="fragmentType">A subclass of Fragment</param>
        /// <returns>true if a fragment was found for the specified ViewModel</returns>
        bool TryGetFragmentType(System.Type viewModelType, out System.Type fragmentType);
    }
}
