/*
 * Builds the controls for one marking-period entry: a single-line uppercase name label followed by
 * a thin vertical separator line. A single tap on the label runs the page view model's selection
 * command, with the entry itself as the parameter. The separator's visibility comes from a
 * converter that gets the entry and the named marking-period list. Resources and named elements
 * are found by walking `parentValues` in order, and both lookups return null when nothing matches.
 */
#pragma warning disable 1591

namespace JalraTro.Views {
    
    
    public partial class StudentGradesPage : global::Xamarin.Forms.ContentPage {
        
        private sealed partial class MarkingPeriodItemTemplate {

            /// <summary>
            /// Creates a fresh layout on each call, so entries never share controls; the "Name" and
            /// "Opacity" paths resolve against each entry's own binding context.
            /// </summary>
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.StackLayout layout = new global::Xamarin.Forms.StackLayout();
                layout.Orientation = global::Xamarin.Forms.StackOrientation.Horizontal;
                layout.Spacing = 7d;
                // Six units above and below, none on the sides.
                layout.Padding = new global::Xamarin.Forms.Thickness(0, 6, 0, 6);

                global::Xamarin.Forms.Label nameLabel = new global::Xamarin.Forms.Label();
                nameLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "Name");
                nameLabel.TextTransform = global::Xamarin.Forms.TextTransform.Uppercase;
                nameLabel.FontFamily = "Roboto-Regular";
                nameLabel.MaxLines = 1;
                nameLabel.LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation;
                nameLabel.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
                // The key must resolve, because casting a null result to `Color` throws.
                nameLabel.TextColor = (global::Xamarin.Forms.Color)FindResource("TextBluePrimary");
                nameLabel.FontSize = global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Medium, typeof(global::Xamarin.Forms.Label));
                // The label and the separator bind the same "Opacity" path, so they fade together.
                nameLabel.SetBinding(global::Xamarin.Forms.VisualElement.OpacityProperty, "Opacity");

                global::Xamarin.Forms.TapGestureRecognizer tapRecognizer = new global::Xamarin.Forms.TapGestureRecognizer();
                tapRecognizer.NumberOfTapsRequired = 1;
                // The binding source is the page element found by name, so the path reads the
                // command from the page's binding context rather than from the entry.
                tapRecognizer.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty,
                    new global::Xamarin.Forms.Binding("BindingContext.GradeMarkingPeriodSelectionCommand", source: FindReference("studentGradesPage")));
                // "." passes the whole entry object as the command parameter.
                tapRecognizer.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, ".");
                nameLabel.GestureRecognizers.Add(tapRecognizer);
                layout.Children.Add(nameLabel);

                global::Xamarin.Forms.BoxView separator = new global::Xamarin.Forms.BoxView();
                // With `Spacing` 7 on the left and this margin on the right, the 1×14 line has 7
                // units of space on each side within the entry.
                separator.Margin = new global::Xamarin.Forms.Thickness(0, 0, 7, 0);
                separator.HeightRequest = 14d;
                separator.WidthRequest = 1d;
                separator.SetBinding(global::Xamarin.Forms.VisualElement.OpacityProperty, "Opacity");
                // The converter receives the entry as its value and the element named
                // "MarkingPeriodList" as its parameter.
                separator.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty,
                    new global::Xamarin.Forms.Binding(".",
                        converter: (global::Xamarin.Forms.IValueConverter)FindResource("SeparatorVisibilityConverter"),
                        converterParameter: FindReference("MarkingPeriodList")));
                separator.Color = (global::Xamarin.Forms.Color)FindResource("TextLightBlue");
                layout.Children.Add(separator);

                return layout;
            }

            /// <summary>
            /// The first `VisualElement` in `parentValues` whose `Resources` holds the key wins;
            /// entries of other types are skipped. Application resources are the fallback.
            /// </summary>
            private object FindResource(string key) {
                object value;
                if (parentValues != null) {
                    foreach (object parent in parentValues) {
                        global::Xamarin.Forms.VisualElement element = parent as global::Xamarin.Forms.VisualElement;
                        if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
                            return value;
                    }
                }
                // Checked only when no parent matched, and skipped entirely if there is no current
                // application.
                if (global::Xamarin.Forms.Application.Current != null && global::Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                return null;
            }

            /// <summary>
            /// Searches the name scope of each `Element` in order and returns the first non-null
            /// match; null if `parentValues` is null or nothing matches.
            /// </summary>
            private object FindReference(string name) {
                if (parentValues != null) {
                    foreach (object parent in parentValues) {
                        global::Xamarin.Forms.Element element = parent as global::Xamarin.Forms.Element;
                        if (element == null)
                            continue;
                        object found = global::Xamarin.Forms.NameScopeExtensions.FindByName<object>(element, name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }
        }

        private sealed partial class db {
            internal global::System.Object[] parentValues;
            internal StudentGradesPage root;
        }
    }
}

#pragma warning restore 1591
