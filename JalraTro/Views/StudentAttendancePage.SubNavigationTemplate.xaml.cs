/*
 * Builds the row template for a list of student navigation items and resolves its text colour from
 * resources. Each row is a padded grid holding an uppercase, tail-truncated label bound to the
 * item itself. Tapping a row sends that item to a command on the page's binding context.
 */
using Xamarin.Forms;

namespace JalraTro.Views
{
    public partial class StudentAttendancePage : ContentPage
    {
        private DataTemplate CreateStudentNavigationTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(0d, 8d),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The source is the page, not the row, because each row's own BindingContext is
                // its item; the path then reaches the page's BindingContext for the command.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.StudentNavigationSelectionCommand", source: this));
                // "." passes the whole row item as the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tap);

                var label = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextTransform = TextTransform.Uppercase,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontFamily = "Roboto-Regular"
                };
                label.SetBinding(Label.TextProperty, new Binding("."));
                // If the key is found nowhere, the label keeps its default text colour.
                if (TryFindColorResource("TextBluePrimary", out var textColor))
                {
                    label.TextColor = textColor;
                }
                grid.Children.Add(label);

                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// Page resources are checked before application resources, so a page entry wins over an
        /// app entry with the same key. A non-Color value under the key is skipped.
        /// </summary>
        private bool TryFindColorResource(string key, out Color color)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value) && value is Color pageColor)
            {
                color = pageColor;
                return true;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value) && value is Color appColor)
            {
                color = appColor;
                return true;
            }
            color = default(Color);
            return false;
        }
    }
}
