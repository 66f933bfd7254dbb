namespace JalraTro.Views
{
    using global::Xamarin.Forms;
    using global::Xamarin.Forms.Internals;

    /// <summary>
    /// Pohľad pre notenie študenta.
    /// </summary>
    public partial class StudentGradesPage : global::Xamarin.Forms.ContentPage
    {
        private sealed partial class DataTemplateFactory
        {
            internal sealed partial class DescriptorItemTemplate
            {
                /// <summary>
                /// Enclosing elements of the template, searched in order for resources and named
                /// elements; may be null.
                /// </summary>
                internal object[] parentValues;

                /// <summary>
                /// Builds one descriptor row: an optional top border, then either a grade row or a
                /// comment block, chosen by IsCommentAsBool.
                /// </summary>
                internal object LoadDataTemplate()
                {
                    var itemLayout = new StackLayout
                    {
                        Spacing = 0d
                    };
                    // Each row gets its own name scope, so names inside one row never clash with
                    // another row's.
                    NameScope.SetNameScope(itemLayout, new NameScope());

                    // A hairline separator; HasTopBorder shows it per item.
                    var topBorder = new BoxView
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        HeightRequest = 0.61,
                        Margin = new Thickness(0d, 6d),
                        Color = (Color)FindResource("BorderPrimary")
                    };
                    topBorder.SetBinding(VisualElement.IsVisibleProperty, "HasTopBorder");
                    itemLayout.Children.Add(topBorder);

                    var gradeGrid = new Grid
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(0d, 6d),
                        ColumnSpacing = 10d
                    };
                    // The grade row shows only for non-comment items; commentLayout binds the same
                    // flag directly, so a comment item shows the comment block instead.
                    gradeGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCommentAsBool", converter: (IValueConverter)FindResource("InvertBooleanConverter")));
                    gradeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    // Topic takes the remaining width; the score column is only as wide as its
                    // text.
                    gradeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    gradeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                    var detailsTap = new TapGestureRecognizer
                    {
                        NumberOfTapsRequired = 1
                    };
                    // The command comes from the page's view model, found through the element
                    // named studentGradesPage, since the row's own context is the descriptor; "."
                    // passes that descriptor.
                    detailsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DescriptorDetailsCommand", source: FindReference("studentGradesPage")));
                    detailsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                    gradeGrid.GestureRecognizers.Add(detailsTap);

                    var topicLabel = new Label
                    {
                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalTextAlignment = TextAlignment.Center,
                        TextColor = (Color)FindResource("TextBluePrimary")
                    };
                    Grid.SetRow(topicLabel, 0);
                    Grid.SetColumn(topicLabel, 0);
                    topicLabel.SetBinding(Label.TextProperty, "Topic");
                    topicLabel.SetBinding(VisualElement.StyleProperty, "TopicStyle");
                    gradeGrid.Children.Add(topicLabel);

                    var scoreLabel = new Label
                    {
                        FontFamily = "Roboto-Regular",
                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        VerticalTextAlignment = TextAlignment.Center,
                        TextColor = (Color)FindResource("TextBlueSecondary")
                    };
                    Grid.SetRow(scoreLabel, 0);
                    Grid.SetColumn(scoreLabel, 1);
                    scoreLabel.SetBinding(Label.TextProperty, "Score");
                    gradeGrid.Children.Add(scoreLabel);

                    itemLayout.Children.Add(gradeGrid);

                    var commentLayout = new StackLayout
                    {
                        Spacing = 0d
                    };
                    commentLayout.SetBinding(VisualElement.IsVisibleProperty, "IsCommentAsBool");

                    var commentCaptionLabel = new Label
                    {
                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        FontFamily = "Roboto-Regular",
                        VerticalOptions = LayoutOptions.Center,
                        TextTransform = TextTransform.Uppercase,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalTextAlignment = TextAlignment.Center,
                        TextColor = (Color)FindResource("TextBluePrimary"),
                        Padding = new Thickness(0d, 6d)
                    };
                    commentCaptionLabel.SetBinding(Label.TextProperty, "CommentLabel");
                    // The caption hides per item through ShowCommentLabelAsBool; the comment text
                    // below always shows inside the block.
                    commentCaptionLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowCommentLabelAsBool");
                    commentLayout.Children.Add(commentCaptionLabel);

                    var commentTextLabel = new Label
                    {
                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalTextAlignment = TextAlignment.Center,
                        TextColor = (Color)FindResource("TextBluePrimary"),
                        Padding = new Thickness(0d, 4d)
                    };
                    // Comment items show Topic as their text, styled like the grade row's topic.
                    commentTextLabel.SetBinding(Label.TextProperty, "Topic");
                    commentTextLabel.SetBinding(VisualElement.StyleProperty, "TopicStyle");
                    commentLayout.Children.Add(commentTextLabel);

                    itemLayout.Children.Add(commentLayout);
                    return itemLayout;
                }

                /// <summary>
                /// StaticResource lookup: each VisualElement parent's own Resources in order, then
                /// the application's; a missing key throws KeyNotFoundException and the row cannot
                /// be built.
                /// </summary>
                private object FindResource(string key)
                {
                    if (parentValues != null)
                    {
                        foreach (var parent in parentValues)
                        {
                            // Parents that are not VisualElements are skipped.
                            if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                                return resource;
                        }
                    }
                    if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationResource))
                        return applicationResource;
                    throw new global::System.Collections.Generic.KeyNotFoundException("StaticResource not found for key " + key);
                }

                /// <summary>
                /// Finds a named element in the first parent name scope that has it; null when
                /// parentValues is null or no scope has the name.
                /// </summary>
                private object FindReference(string name)
                {
                    if (parentValues == null)
                        return null;
                    foreach (var parent in parentValues)
                    {
                        if (parent is BindableObject bindable)
                        {
                            var scope = NameScope.GetNameScope(bindable);
                            var found = scope?.FindByName(name);
                            if (found != null)
                                return found;
                        }
                    }
                    return null;
                }
            }
        }
    }
}
