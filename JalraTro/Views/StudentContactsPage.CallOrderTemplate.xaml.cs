/*
 * Builds in code the list cell for one call-order contact: a grid with the item's number in a
 * narrow left column, and its name, relationship and tappable phone number stacked on the right.
 * Colours and converters are looked up through the ancestors in parentValues, falling back to
 * application resources. Named elements such as the list and the page are found through those same
 * ancestors' name scopes. parentValues must be assigned before LoadDataTemplate runs, because both
 * lookups iterate it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace JalraTro.Views
{
    public partial class StudentContactsPage : ContentPage
    {
        private sealed partial class CallOrderTemplate
        {
            /// <summary>
            /// Ancestors searched in array order, where the first match wins. If it is null, the
            /// foreach in both lookups throws NullReferenceException.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var viewCell = new ViewCell();
                var grid = new Grid
                {
                    RowSpacing = 0.0,
                    Padding = new Thickness(20.0, 20.0, 20.0, 30.0)
                };
                // Star weights 20 and 80 split the width 1:4, so on a 300-unit row the columns get
                // 60 and 240 units, minus padding.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });

                var label = new Label
                {
                    Margin = new Thickness(0.0),
                    TextColor = (Color)FindResource("TextBluePrimary"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    FontSize = 37.0,
                    FontFamily = "Roboto-Light"
                };
                Grid.SetColumn(label, 0);
                // Path "." passes the whole contact item to the converter, with the element named
                // callOrderList as the converter parameter. The displayed number is whatever the
                // converter derives from the two; if no ancestor scope holds that name, the
                // parameter is null.
                label.SetBinding(Label.TextProperty, new Binding(".",
                    converter: (IValueConverter)FindResource("IndexValueConverter"),
                    converterParameter: FindReference("callOrderList")));
                grid.Children.Add(label);

                var stackLayout = new StackLayout { Spacing = 5.0 };
                Grid.SetColumn(stackLayout, 1);

                var contactNameLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    FontFamily = "Roboto-Regular",
                    TextTransform = TextTransform.Uppercase,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = (Color)FindResource("TextBluePrimary")
                };
                contactNameLabel.SetBinding(Label.TextProperty, "ContactFullName");
                stackLayout.Children.Add(contactNameLabel);

                var relationshipLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontFamily = "Roboto-Regular",
                    TextTransform = TextTransform.Uppercase,
                    TextColor = (Color)FindResource("TextBluePrimary")
                };
                relationshipLabel.SetBinding(Label.TextProperty, "Relationship");
                stackLayout.Children.Add(relationshipLabel);

                var phoneNumberLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    TextDecorations = TextDecorations.Underline,
                    FontFamily = "Roboto-Light",
                    LineBreakMode = LineBreakMode.NoWrap,
                    TextColor = (Color)FindResource("TextBluePrimary")
                };
                phoneNumberLabel.SetBinding(Label.TextProperty, "PhoneNumber.PhoneTypeNumberFormatted");
                // Visibility is computed from the same formatted string as the text, so the
                // converter's result for that value decides whether the label is shown.
                phoneNumberLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("PhoneNumber.PhoneTypeNumberFormatted",
                    converter: (IValueConverter)FindResource("StringNullOrEmptyBoolConverter")));

                var tapGestureRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The command lives on the page's BindingContext rather than on the cell's item,
                // so the binding's source is the element named studentContactsPage, reached by
                // name.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PhoneNumberCommand",
                    source: FindReference("studentContactsPage")));
                // The parameter comes from the item itself: the unformatted number is passed to
                // the command, while the formatted one is only displayed.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, "PhoneNumber.PhoneNumberUnformatted");
                phoneNumberLabel.GestureRecognizers.Add(tapGestureRecognizer);
                stackLayout.Children.Add(phoneNumberLabel);

                grid.Children.Add(stackLayout);
                viewCell.View = grid;
                return viewCell;
            }

            /// <summary>
            /// Only VisualElement ancestors have Resources checked; other parents are skipped. If
            /// no ancestor holds the key, the application dictionary's indexer is used, and it
            /// throws for a missing key.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                return Application.Current.Resources[key];
            }

            /// <summary>
            /// Parents without a name scope are skipped through the null-conditional call; the
            /// first non-null match is returned, or null if none is found.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        var value = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (value != null)
                            return value;
                    }
                }
                return null;
            }
        }
    }
}
