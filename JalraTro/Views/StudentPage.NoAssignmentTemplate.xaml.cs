/*
 * Builds a data template whose items are small Roboto-Light labels, tinted from resources when
 * available and showing the localized NoAssignmentDataMsgLabel text.
 */
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class StudentPage : ContentPage
    {
        private DataTemplate CreateNoAssignmentDataTemplate()
        {
            // The factory runs for each templated item, so every item gets its own label and its
            // own color lookup.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    Margin = new Thickness(0),
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontFamily = "Roboto-Light"
                };

                // Page resources are searched first, then application resources; if neither has
                // the key, the label keeps its default color.
                if (Resources.TryGetValue("TextBluePrimary", out var textColor)
                    || (Application.Current != null && Application.Current.Resources.TryGetValue("TextBluePrimary", out textColor)))
                {
                    // The cast throws if the resource is not a Color.
                    label.TextColor = (Color)textColor;
                }

                // Binding through the indexer path lets the text refresh when the localization
                // manager signals a change.
                label.SetBinding(Label.TextProperty, new Binding("[NoAssignmentDataMsgLabel]", BindingMode.OneWay, source: LocalizationResourceManager.Current));
                label.HorizontalOptions = LayoutOptions.Start;

                return label;
            });
        }
    }
}
