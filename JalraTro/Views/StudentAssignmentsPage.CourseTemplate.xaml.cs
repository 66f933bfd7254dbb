/*
 * Builds the course list cell template for the student assignments page: each row shows the course
 * name in upper case, and a tap sends that row's CourseID to the page view model's course
 * selection command.
 */
using JalraTro.Services;
using JalraTro.ViewModels;
using Xamarin.Forms;

namespace JalraTro.Views
{
    public partial class StudentAssignmentsPage : ContentPage
    {

        private DataTemplate CreateCourseItemTemplate()
        {
            // The factory runs for each created cell, so every row gets its own gesture and views.
            return new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The source is the page itself, so the command comes from the page's view model
                // rather than from the course item that each cell is bound to.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.AssignmentCourseSelectionCommand", source: this));
                // With no source set, CourseID is read from the row's own item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("CourseID"));

                var courseLabel = new Label
                {
                    TextColor = (Color)Application.Current.Resources["TextBluePrimary"],
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextTransform = TextTransform.Uppercase,
                    FontFamily = "Roboto-Regular"
                };
                courseLabel.SetBinding(Label.TextProperty, new Binding("CourseName"));

                var courseGrid = new Grid
                {
                    Padding = new Thickness(0, 8),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                courseGrid.GestureRecognizers.Add(tapGesture);
                courseGrid.Children.Add(courseLabel);

                return new ViewCell { View = courseGrid };
            });
        }
    }
}
