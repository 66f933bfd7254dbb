/*
 * Builds, in code, the row template for a student list: each row is a ViewCell with a horizontal
 * layout holding a round frame with the student's initial, then an uppercase full-name label.
 * Tapping a row runs a command from the page's binding context with the row's StudentID as
 * parameter. Colours are read from application resources, so those keys must exist.
 */
using Xamarin.Forms;

namespace JalraTro.Views
{
    public partial class StudentContactsPage : ContentPage
    {
        /// <summary>
        /// The factory runs for each created cell, so every row gets its own views and tap
        /// recognizer, bound to that row's item.
        /// </summary>
        private DataTemplate CreateStudentTemplate()
        {
            return
               new DataTemplate(() =>
               {
                   // TailTruncation ends long names with an ellipsis instead of wrapping them.
                   Label label = new Label
                   {
                       LineBreakMode = LineBreakMode.TailTruncation,
                       HorizontalOptions = LayoutOptions.CenterAndExpand,
                       VerticalOptions = LayoutOptions.CenterAndExpand,
                       TextTransform = TextTransform.Uppercase,
                       TextColor = (Color)Application.Current.Resources["NavigationSecondary"],
                       VerticalTextAlignment = TextAlignment.Center,
                       HorizontalTextAlignment = TextAlignment.Center
                   };
                   label.SetBinding(Label.TextProperty, "FullName");

                   StackLayout studentSelectionLayout = new StackLayout
                   {
                       Orientation = StackOrientation.Horizontal,
                       Spacing = 10,
                       Padding = new Thickness(0, 8, 8, 8),
                       HorizontalOptions = LayoutOptions.StartAndExpand
                   };
                   // The column is only read when a Grid lays this view out.
                   Grid.SetColumn(studentSelectionLayout, 0);

                   TapGestureRecognizer tap = new TapGestureRecognizer
                   {
                       NumberOfTapsRequired = 1
                   };

                   // The command is bound through the page rather than the row, because the row's
                   // BindingContext is the student item, not the page's view model.
                   tap.SetBinding(
                       TapGestureRecognizer.CommandProperty,
                       new Binding
                       {
                           Source = studentContactsPage,
                           Path = "BindingContext.StudentSelectionContactCommand"
                       }
                   );

                   // With no Source set, this binding resolves against the row item, so each tap
                   // passes that student's StudentID.
                   tap.SetBinding(
                       TapGestureRecognizer.CommandParameterProperty,
                       new Binding
                       {
                           Path = "StudentID"
                       }
                   );

                   studentSelectionLayout.GestureRecognizers.Add(tap);

                   Label initialLabel = new Label
                   {
                       TextColor = (Color)Application.Current.Resources["TextBluePrimary"],
                       TextTransform = TextTransform.Uppercase,
                       HorizontalTextAlignment = TextAlignment.Center,
                       VerticalTextAlignment = TextAlignment.Center
                   };
                   initialLabel.SetBinding(Label.TextProperty, "NameInitial");

                   // A corner radius of 14 on a 29 by 29 frame is about half its size, which draws
                   // a circle, and zero padding leaves the whole frame to the initial.
                   Frame labelFrame = new Frame
                   {
                       HeightRequest = 29,
                       WidthRequest = 29,
                       CornerRadius = 14,
                       HasShadow = false,
                       HorizontalOptions = LayoutOptions.CenterAndExpand,
                       VerticalOptions = LayoutOptions.CenterAndExpand,
                       Margin = 0,
                       Padding = 0,
                       BackgroundColor = (Color)Application.Current.Resources["NavigationSecondary"],
                       Content = initialLabel
                   };

                   studentSelectionLayout.Children.Add(labelFrame);
                   studentSelectionLayout.Children.Add(label);

                   return new ViewCell
                   {
                       View = studentSelectionLayout
                   };
               });
        }
    }
}
