// Stand-in for the Xamarin.CommunityToolkit package: its XAML namespace, and namespaces the app imports but uses nothing from.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Extensions")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Helpers")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.ObjectModel")]

namespace Xamarin.CommunityToolkit.UI.Views
{
    internal static class Placeholder
    {
    }
}

namespace Xamarin.CommunityToolkit.Converters
{
    internal static class Placeholder
    {
    }
}
