// Stand-in for the Xamarin.CommunityToolkit package: the app only names this collection type.
using System.Collections.ObjectModel;

namespace Xamarin.CommunityToolkit.ObjectModel
{
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
    }
}
