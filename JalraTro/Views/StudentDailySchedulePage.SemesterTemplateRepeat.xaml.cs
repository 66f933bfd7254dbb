/*
 * Builds the item template for a horizontal list of semesters, in which each item is an uppercase
 * label followed by a thin vertical separator. Taps on the label run a command taken from the
 * page's binding context, with the tapped item as the parameter. Colours and the separator's
 * visibility converter come from FindStaticResource, which checks the page's resources before the
 * application's.
 */
using JalraTro.Models.Student;
using JalraTro.Services;
using JalraTro.Services.Network;
using JalraTro.Views.Students;
using JalraTro.Views.Students.ViewModels;
using Xamarin.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentDailySchedulePage : ContentPage {

        private DataTemplate CreateSemesterItemTemplate() {
            // The factory runs once for each item the list creates, so every item gets its own
            // label, gesture recognizer and separator.
            return new DataTemplate(() => {
                var semesterLabel = new Label {
                    TextTransform = TextTransform.Uppercase,
                    FontFamily = "Roboto-Regular",
                    MaxLines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)FindStaticResource("TextBluePrimary"),
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                };
                // Name and Opacity are read from the item's own binding context, which is the
                // semester entry.
                semesterLabel.SetBinding(Label.TextProperty, "Name");
                semesterLabel.SetBinding(VisualElement.OpacityProperty, "Opacity");

                var semesterTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // Sourcing the binding from the page reaches the page's view model rather than the
                // item, which does not own the command.
                semesterTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.ScheduleSemesterSelectionCommand", source: this));
                semesterTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                semesterLabel.GestureRecognizers.Add(semesterTap);

                var separator = new BoxView {
                    Margin = new Thickness(0, 0, 7, 0),
                    HeightRequest = 14,
                    WidthRequest = 1,
                    Color = (Color)FindStaticResource("TextLightBlue")
                };
                separator.SetBinding(VisualElement.OpacityProperty, "Opacity");
                // The converter receives the whole item plus SemesterListDD, so it can decide for
                // each item whether its separator is shown.
                separator.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding(".",
                        converter: (IValueConverter)FindStaticResource("SeparatorVisibilityConverter"),
                        converterParameter: SemesterListDD));

                return new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 7,
                    Padding = new Thickness(0, 6),
                    Children = { semesterLabel, separator }
                };
            });
        }

        private object FindStaticResource(string key) {
            // A page-level key wins over an application-level key with the same name, and the
            // method returns null if neither has it.
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value)) {
                return value;
            }
            return null;
        }
    }
}
