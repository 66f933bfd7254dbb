/*
 * Builds the cell template for one enrollment row, showing the item's BuildingSchoolLevelText in
 * upper case and running the page's selection command on a single tap. FindResource supplies the
 * text colour.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views {
    public partial class StudentGradesPage : ContentPage {
        private DataTemplate CreateBuildingSchoolLevelTemplate() {
            return new DataTemplate(() => {
                var label = new Label {
                    TextColor = (Color)FindResource("TextBluePrimary"),
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextTransform = TextTransform.Uppercase,
                    FontFamily = "Roboto-Regular"
                };
                label.SetBinding(Label.TextProperty, "BuildingSchoolLevelText");

                var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The source is the page, so the command comes from the page's BindingContext, not
                // from the row item the cell is bound to.
                tap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.StudentBuildingSchoolLevelCycleDaySelectionForGradeCommand", source: this));
                // "." passes the whole row item as the parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var grid = new Grid {
                    Padding = new Thickness(0, 8),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                grid.GestureRecognizers.Add(tap);
                grid.Children.Add(label);

                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// Page resources take precedence over application resources with the same key; null when
        /// neither has it.
        /// </summary>
        private object FindResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
