/*
 * Builds in code the row views for a student list and a message list. Each template returns a
 * ViewCell whose controls bind to properties of that row's item. The student row also sends a
 * single tap to a command on the page's binding context, passing the item's StudentID. It reads
 * its colours from application resources when each row is created.
 */
using Xamarin.Forms;

namespace JalraTro.Views
{
    public partial class StudentPage : ContentPage
    {
        private sealed class StudentItemTemplate
        {
            /// <summary>
            /// Must be assigned before LoadDataTemplate runs, because the tap binding reads
            /// root.studentPage and a null root would throw there.
            /// </summary>
            internal StudentPage root;

            internal object LoadDataTemplate()
            {
                StackLayout stackLayout = new StackLayout();
                stackLayout.Orientation = StackOrientation.Horizontal;
                // Sets the Grid column attached property to 0, which only has an effect when this
                // layout is a child of a Grid.
                Grid.SetColumn(stackLayout, 0);
                stackLayout.Spacing = 10;
                stackLayout.Padding = new Thickness(0, 8, 8, 8);
                stackLayout.HorizontalOptions = LayoutOptions.StartAndExpand;

                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.NumberOfTapsRequired = 1;
                // The source is the page, not the row item, so the command path resolves through
                // the page's BindingContext. The parameter on the next line binds to the row item,
                // so the command receives that row's StudentID.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.StudentSelectionCommand", source: root.studentPage));
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, "StudentID");

                stackLayout.GestureRecognizers.Add(tapGestureRecognizer);

                Frame frame = new Frame();
                // A 29 by 29 frame with corner radius 14, about half its size, draws as a round
                // badge holding the initial.
                frame.HeightRequest = 29;
                frame.WidthRequest = 29;
                frame.CornerRadius = 14;
                frame.HasShadow = false;
                frame.HorizontalOptions = LayoutOptions.CenterAndExpand;
                frame.VerticalOptions = LayoutOptions.CenterAndExpand;
                frame.Margin = new Thickness(0);
                frame.Padding = new Thickness(0);
                // The cast throws if the resource key is missing or its value is not a Color.
                frame.BackgroundColor = (Color)Application.Current.Resources["NavigationSecondary"];

                Label frameLabel = new Label();
                frameLabel.SetBinding(Label.TextProperty, "NameInitial");
                frameLabel.TextColor = (Color)Application.Current.Resources["TextBluePrimary"];
                frameLabel.TextTransform = TextTransform.Uppercase;
                frameLabel.HorizontalTextAlignment = TextAlignment.Center;
                frameLabel.VerticalTextAlignment = TextAlignment.Center;
                frame.Content = frameLabel;

                stackLayout.Children.Add(frame);

                Label nameLabel = new Label();
                nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
                nameLabel.SetBinding(Label.TextProperty, "FullName");
                nameLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                nameLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                nameLabel.TextTransform = TextTransform.Uppercase;
                // The name uses the same colour as the badge background.
                nameLabel.TextColor = (Color)Application.Current.Resources["NavigationSecondary"];
                nameLabel.VerticalTextAlignment = TextAlignment.Center;
                nameLabel.HorizontalTextAlignment = TextAlignment.Center;

                stackLayout.Children.Add(nameLabel);

                return new ViewCell { View = stackLayout };
            }
        }

        private sealed class MessageItemTemplate
        {
            /// <summary>
            /// Unlike the student template it has no root and adds no tap handling.
            /// </summary>
            internal object LoadDataTemplate()
            {
                StackLayout stackLayout = new StackLayout();
                stackLayout.Spacing = 10;
                stackLayout.Padding = new Thickness(20);

                Label messageLabel = new Label();
                // MessageText is parsed as HTML, so markup in it is rendered rather than shown as
                // text.
                messageLabel.TextType = TextType.Html;
                messageLabel.SetBinding(Label.TextProperty, "MessageText");

                stackLayout.Children.Add(messageLabel);

                return new ViewCell { View = stackLayout };
            }
        }
    }
}
