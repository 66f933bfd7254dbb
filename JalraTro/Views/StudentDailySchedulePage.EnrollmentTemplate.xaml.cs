/*
 * Builds a list cell that shows an item's building and school level text in uppercase blue, and
 * runs the page's selection command with that item when the row is tapped once.
 */
namespace JalraTro.Views
{
    /// <summary>
    /// Defines the <see cref="StudentDailySchedulePage" />.
    /// </summary>
    public partial class StudentDailySchedulePage : Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Each call returns a new cell, so no controls are shared between rows.
        /// </summary>
        private global::System.Object LoadBuildingSchoolLevelTemplate()
        {
            var tapGestureRecognizer = new global::Xamarin.Forms.TapGestureRecognizer();
            var label = new global::Xamarin.Forms.Label();
            var grid = new global::Xamarin.Forms.Grid();
            var viewCell = new global::Xamarin.Forms.ViewCell();
            // Thickness(0, 8) gives no horizontal padding and 8 units above and below the text.
            grid.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0, 8));
            grid.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            tapGestureRecognizer.SetValue(global::Xamarin.Forms.TapGestureRecognizer.NumberOfTapsRequiredProperty, 1);
            // The source is the element named studentDailySchedulePage, so the command is read
            // from the page's BindingContext rather than from the row's item.
            tapGestureRecognizer.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, new global::Xamarin.Forms.Binding("BindingContext.StudentBuildingSchoolLevelCycleDaySelectionForScheduleCommand", source: FindByName("studentDailySchedulePage")));
            // The path "." passes the row's whole bound item as the command parameter.
            tapGestureRecognizer.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, new global::Xamarin.Forms.Binding("."));
            grid.GestureRecognizers.Add(tapGestureRecognizer);
            label.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("BuildingSchoolLevelText"));
            object textColor;
            // Page resources are checked first, then application resources; a key missing from
            // both throws there.
            if (!Resources.TryGetValue("TextBluePrimary", out textColor))
            {
                textColor = global::Xamarin.Forms.Application.Current.Resources["TextBluePrimary"];
            }
            label.TextColor = (global::Xamarin.Forms.Color)textColor;
            label.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Medium, typeof(global::Xamarin.Forms.Label)));
            label.SetValue(global::Xamarin.Forms.Label.TextTransformProperty, global::Xamarin.Forms.TextTransform.Uppercase);
            label.SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "Roboto-Regular");
            grid.Children.Add(label);
            viewCell.View = grid;
            return viewCell;
        }
    }
}
