/*
 * Builds the row template for the student list: each row is a ViewCell holding a padded Grid with
 * one uppercase, tail-truncated label, and tapping the row sends that row's item to
 * StudentNavigationSelectionCommand.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class StudentPage : ContentPage
    {
        #region Methods

        /// <summary>
        /// Builds the row template of the student list.
        /// </summary>
        private DataTemplate CreateStudentNavigationTemplate()
        {
            // The factory lambda runs once per created cell, so every row gets its own grid, tap
            // recognizer and label.
            return new DataTemplate(() =>
            {
                Grid view = new Grid
                {
                    Padding = new Thickness(0, 8),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                TapGestureRecognizer tapView = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
                // The command comes from studentPage's BindingContext, not the row's, because a
                // row's BindingContext is the list item itself.
                tapView.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(path: "BindingContext.StudentNavigationSelectionCommand", source: studentPage));
                // "." passes the tapped item itself as the command parameter.
                tapView.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                view.GestureRecognizers.Add(tapView);
                // The resource indexer throws if "TextBluePrimary" is absent from the application
                // resources.
                Label label = new Label
                {
                    TextColor = (Color)Application.Current.Resources["TextBluePrimary"],
                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Medium"),
                    TextTransform = TextTransform.Uppercase,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontFamily = "Roboto-Regular"
                };
                // The row's item is the label text, converted to a string by the binding.
                label.SetBinding(Label.TextProperty, new Binding("."));
                view.Children.Add(label);

                return new ViewCell() { View = view };
            });

        }

        #endregion Methods
    }
}
