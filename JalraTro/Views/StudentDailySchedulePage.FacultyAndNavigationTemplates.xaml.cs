/*
 * Builds two Xamarin.Forms data templates in code for the student daily schedule page. The first
 * makes a label showing a formatted faculty name followed by an underlined e-mail address, and
 * tapping the address runs the page view model's EmailCommand with that address. The second makes
 * a ViewCell whose uppercase, tail-truncated label shows the item itself, and tapping its grid
 * runs StudentNavigationSelectionCommand with that item. Both commands are bound through
 * studentDailySchedulePage because each row's binding context is its data item, not the page's
 * view model.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class StudentDailySchedulePage : ContentPage
    {
        // Faculty name and e-mail template
        private DataTemplate CreateFacultyEmailTemplate()
        {
            // The factory lambda runs once per displayed item, so each row gets its own label,
            // spans and gesture recognizer.
            return new DataTemplate(() =>
            {
                Label facultyEmailLabel = new Label()
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                    FontFamily = "Roboto-Light"
                };

                Span facultyNameSpan = new Span();
                facultyNameSpan.SetBinding(Span.TextProperty, new Binding("FacultyNameEmailFormatted"));

                TapGestureRecognizer emailTapGesture = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1
                };
                // With the page as the binding source, the path must go through BindingContext; a
                // bare "EmailCommand" would be looked up on the row item instead.
                emailTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EmailCommand", source: studentDailySchedulePage));
                emailTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Email"));

                Span emailSpan = new Span
                {
                    TextDecorations = TextDecorations.Underline
                };
                emailSpan.SetBinding(Span.TextProperty, new Binding("Email"));
                // Only the e-mail span carries the gesture, so tapping the name part of the text
                // does nothing.
                emailSpan.GestureRecognizers.Add(emailTapGesture);

                facultyEmailLabel.FormattedText = new FormattedString()
                {
                    Spans =
                    {
                        facultyNameSpan,
                        emailSpan
                    }
                };

                return facultyEmailLabel;
            });
        }

        // Class Data Template
        private DataTemplate CreateStudentNavigationTemplate()
        {
            return new DataTemplate(() =>
            {
                TapGestureRecognizer classTapGesture = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                classTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.StudentNavigationSelectionCommand", source: studentDailySchedulePage));
                // The "." path passes the whole bound item as the command parameter.
                classTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                // The gesture sits on the grid rather than the label, so taps on the vertical
                // padding also count.
                Grid grid = new Grid()
                {
                    Padding = new Thickness(0,8,0,8),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    GestureRecognizers =
                    {
                        classTapGesture
                    }
                };
                Label classNameLabel = new Label()
                {
                    TextColor = (Color)(Application.Current.Resources["TextBluePrimary"]),
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextTransform = TextTransform.Uppercase,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontFamily = "Roboto-Regular"
                };
                classNameLabel.SetBinding(Label.TextProperty, new Binding("."));
                grid.Children.Add(classNameLabel);
                return new ViewCell { View = grid };
            });
        }

    }
}
