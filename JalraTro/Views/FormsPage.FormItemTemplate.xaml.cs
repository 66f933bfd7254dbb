/*
 * Builds one row of the forms list in code. The row is a grid with the item name, a prompt to pick
 * a person or one person's name, and a due counter, followed by a thin separator. LoadDataTemplate
 * creates new controls on every call. Their text, colour and visibility bind to the row's
 * BindingContext, and taps go to commands on the BindingContext of the element named formsPage.
 * FindByName and FindResource both walk parentValues, so it must be assigned before
 * LoadDataTemplate runs; a null array makes their foreach throw.
 */
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class FormsPage : ContentPage
    {
        private sealed partial class FormItemTemplate
        {
            /// <summary>
            /// Ordered chain searched by FindByName and FindResource, where the first match wins.
            /// Entries of any type are allowed, and those that match neither lookup are skipped.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Each call returns a separate StackLayout tree, so rows never share controls.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var container = new StackLayout
                {
                    Margin = new Thickness(0),
                    Spacing = 0
                };

                var grid = new Grid
                {
                    RowSpacing = 3,
                    ColumnSpacing = 0,
                    Padding = new Thickness(20, 16),
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Star widths split the space 85 to 15. For example, a 400-unit row minus 2×20
                // horizontal padding leaves 360, which gives 306 for column 0 and 54 for column 1.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(85, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                // Both rows size to their content. Row 1 holds both the multiple-person and
                // single-person layouts on top of each other, and their IsVisible bindings decide
                // which one shows.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var nameLabel = new Label();
                Grid.SetColumn(nameLabel, 0);
                Grid.SetRow(nameLabel, 0);
                // The resource is looked up once, when the template is built, and set as a plain
                // value. Changing the resource later does not update this label.
                nameLabel.SetValue(Label.TextColorProperty, FindResource("TextBluePrimary"));
                nameLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                nameLabel.SetBinding(Label.TextProperty, "Name");
                nameLabel.TextTransform = TextTransform.Uppercase;
                nameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                grid.Children.Add(nameLabel);

                var multiplePersonsLayout = new StackLayout
                {
                    Spacing = 5,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(multiplePersonsLayout, 0);
                Grid.SetRow(multiplePersonsLayout, 1);
                multiplePersonsLayout.SetBinding(VisualElement.IsVisibleProperty, "HasFormDueForMultiplePerson");

                var personsMenuTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The command comes from the BindingContext of the element named formsPage, not
                // from the row item, so every row shares the page-level command.
                personsMenuTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.FormPersonsMenuCommand", source: FindByName("formsPage")));
                // The "." path passes the row's own BindingContext item as the command parameter,
                // so the command can tell which form was tapped.
                personsMenuTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                multiplePersonsLayout.GestureRecognizers.Add(personsMenuTap);

                var selectOneLabel = new Label();
                // Translate supplies a binding rather than fixed text, so the label's text comes
                // from that binding for the given key.
                selectOneLabel.SetBinding(Label.TextProperty, Translate("SelectOneLabel"));
                selectOneLabel.TextTransform = TextTransform.Uppercase;
                selectOneLabel.TextDecorations = TextDecorations.Underline;
                selectOneLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                selectOneLabel.SetValue(Label.TextColorProperty, FindResource("TextBlueSecondary"));
                selectOneLabel.FontFamily = "Roboto-Regular";
                multiplePersonsLayout.Children.Add(selectOneLabel);

                var chevronLabel = new Label { Text = "\uF078" };
                chevronLabel.SetValue(Label.TextColorProperty, FindResource("TextBlueSecondary"));
                chevronLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                chevronLabel.TextTransform = TextTransform.Uppercase;
                // The resource is cast to OnPlatform<string>, then converted to string to get the
                // value for the running platform. A resource of any other type makes the first
                // cast throw InvalidCastException.
                chevronLabel.SetValue(Label.FontFamilyProperty, (string)(OnPlatform<string>)FindResource("FontAwesomeFontFamily"));
                chevronLabel.VerticalTextAlignment = TextAlignment.Center;
                multiplePersonsLayout.Children.Add(chevronLabel);
                grid.Children.Add(multiplePersonsLayout);

                var singlePersonLayout = new StackLayout
                {
                    Spacing = 5,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(singlePersonLayout, 0);
                Grid.SetRow(singlePersonLayout, 1);
                singlePersonLayout.SetBinding(VisualElement.IsVisibleProperty, "HasFormDueForSinglePerson");

                var generateFormTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // A tap on the single-person line calls a different page command,
                // FormFieldGenerateCommand, and also passes the row item.
                generateFormTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.FormFieldGenerateCommand", source: FindByName("formsPage")));
                generateFormTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                singlePersonLayout.GestureRecognizers.Add(generateFormTap);

                var personLabel = new Label();
                // The person's name and colour are read through the nested FormPersonDetail object
                // of the row item.
                personLabel.SetBinding(Label.TextProperty, "FormPersonDetail.PersonName");
                personLabel.TextTransform = TextTransform.Uppercase;
                personLabel.TextDecorations = TextDecorations.Underline;
                personLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                personLabel.SetBinding(Label.TextColorProperty, "FormPersonDetail.PersonTextColor");
                personLabel.FontFamily = "Roboto-Regular";
                singlePersonLayout.Children.Add(personLabel);
                grid.Children.Add(singlePersonLayout);

                var dueLayout = new StackLayout
                {
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                Grid.SetColumn(dueLayout, 1);
                Grid.SetRow(dueLayout, 0);
                // The due block spans the rows of column 1, so the count stays beside both the
                // name line and the person line.
                Grid.SetRowSpan(dueLayout, 3);
                // When HasFormDue is false, the count and its caption are hidden together.
                dueLayout.SetBinding(VisualElement.IsVisibleProperty, "HasFormDue");

                var dueCountLabel = new Label();
                dueCountLabel.SetValue(Label.TextColorProperty, FindResource("TimesBg"));
                dueCountLabel.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                dueCountLabel.SetBinding(Label.TextProperty, "FormsDueCount");
                dueCountLabel.HorizontalOptions = LayoutOptions.Center;
                dueLayout.Children.Add(dueCountLabel);

                var dueLabel = new Label();
                dueLabel.SetBinding(Label.TextProperty, Translate("DueLabel"));
                dueLabel.TextTransform = TextTransform.Uppercase;
                dueLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                dueLabel.SetValue(Label.TextColorProperty, FindResource("TimesBg"));
                dueLabel.HorizontalOptions = LayoutOptions.Center;
                dueLayout.Children.Add(dueLabel);
                grid.Children.Add(dueLayout);

                container.Children.Add(grid);

                var separator = new BoxView
                {
                    Margin = new Thickness(8, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 0.61
                };
                separator.SetValue(BoxView.ColorProperty, FindResource("BorderPrimary"));
                // The converter receives the whole row item, with the FormsListGrid element as its
                // parameter, and its result decides whether this separator shows.
                separator.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding(".",
                        converter: (IValueConverter)FindResource("SeparatorVisibilityConverter"),
                        converterParameter: FindByName("FormsListGrid")));
                container.Children.Add(separator);

                return container;
            }

            /// <summary>
            /// Checks the name scope of each BindableObject in parentValues in order and returns
            /// the first element found. Entries with no name scope are passed over, and null comes
            /// back if no scope knows the name.
            /// </summary>
            private object FindByName(string name)
            {
                foreach (var parent in parentValues)
                {
                    if (!(parent is BindableObject bindable))
                        continue;

                    var scope = NameScope.GetNameScope(bindable);
                    var found = scope?.FindByName(name);
                    if (found != null)
                        return found;
                }

                return null;
            }

            /// <summary>
            /// For each parent in order, tries a VisualElement's Resources, or the entry itself
            /// when it is a ResourceDictionary. For example, a key defined on both a parent page
            /// and the application returns the page's value.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    object value;
                    if (parent is VisualElement provider && provider.Resources.TryGetValue(key, out value))
                        return value;
                    if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out value))
                        return value;
                }

                // Application resources are only a fallback after every parent misses. If none has
                // the key, null is returned.
                object applicationValue;
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out applicationValue))
                    return applicationValue;

                return null;
            }

            /// <summary>
            /// Creates a TranslateExtension for the key and calls ProvideValue with no service
            /// provider. Every call builds a new binding, so each label gets its own.
            /// </summary>
            private static BindingBase Translate(string key)
            {
                return new TranslateExtension { Text = key }.ProvideValue(null);
            }
        }
    }
}
