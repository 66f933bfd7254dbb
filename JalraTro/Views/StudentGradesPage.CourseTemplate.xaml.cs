/*
 * Builds the row template for a course list, where each row shows the course name in uppercase and
 * a tap sends that course's ID to a command on the page's view model.
 */
using Xamarin.Forms;

namespace JalraTro.Views
{
    public partial class StudentGradesPage : ContentPage
    {
        private DataTemplate CreateGradeCourseTemplate()
        {
            // The factory runs once for each row it creates, so every row gets its own grid, label
            // and tap recognizer.
            return new DataTemplate(() =>
            {
                // create view
                Grid courseGrid = new Grid
                { Padding = new Thickness(0, 8), HorizontalOptions = LayoutOptions.FillAndExpand };

                TapGestureRecognizer courseTap = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // The source is the page itself, so the command comes from the page's
                // BindingContext rather than from the row's course item.
                courseTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.GradeCourseSelectionCommand", source: this));
                // With no source given, this binds to the row's own item, so the tapped course's
                // CourseID becomes the command parameter.
                courseTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("CourseID"));
                courseGrid.GestureRecognizers.Add(courseTap);

                Label courseLabel = new Label();
                courseLabel.SetBinding(Label.TextProperty, new Binding("CourseName"));
                courseLabel.TextColor = (Color)FindStaticResource("TextBluePrimary");
                courseLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                courseLabel.TextTransform = TextTransform.Uppercase;
                courseLabel.FontFamily = "Roboto-Regular";
                courseGrid.Children.Add(courseLabel);

                return new ViewCell { View = courseGrid };
            });
        }

    }
}
