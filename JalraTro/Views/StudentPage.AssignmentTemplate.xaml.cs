/*
 * Builds, in code, a vertical stack of labels that displays one assignment item. No binding is
 * given a source, so each one resolves against whatever BindingContext the returned stack
 * inherits. Two labels both show AssignmentText and have their visibility bound to IsDueToday, one
 * directly and one through a converter. The due-today label adds a translated prefix span in front
 * of the text. Colours and converters come from GetStaticResource, which checks the page's
 * resources before the application's.
 */
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.CustomControls;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class StudentPage : ContentPage
    {
        private View CreateAssignmentView()
        {
            // Computed once and reused by every label and span, so all rows share one text size.
            var smallSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            var textColor = GetStaticResource<Color>("TextBluePrimary");

            // Zero padding and spacing keep the rows flush. The left margins on the course and
            // notes labels are what indent them under the assignment line.
            var layout = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0
            };

            var assignmentLabel = new Label
            {
                FontFamily = "Roboto-Medium",
                FontSize = smallSize,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = textColor
            };
            assignmentLabel.SetBinding(Label.TextProperty, new Binding("AssignmentText"));
            // The converter is looked up by key, so a missing or differently typed resource throws
            // here while the view is being built.
            assignmentLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsDueToday", converter: GetStaticResource<IValueConverter>("InvertBooleanConverter")));
            layout.Children.Add(assignmentLabel);

            var dueTodayLabel = new Label
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            dueTodayLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDueToday"));

            // Two spans share one label so the medium-weight prefix and the light-weight
            // assignment text run together on a single line.
            var formattedText = new FormattedString();

            var dueTodaySpan = new Span
            {
                FontSize = smallSize,
                FontFamily = "Roboto-Medium",
                TextColor = textColor
            };
            // This span's text comes from a translation lookup for the DueTodayLabel key, not from
            // the item.
            dueTodaySpan.SetBinding(Span.TextProperty, new TranslateExtension { Text = "DueTodayLabel" }.ProvideValue(null));
            formattedText.Spans.Add(dueTodaySpan);

            var assignmentSpan = new Span
            {
                FontSize = smallSize,
                FontFamily = "Roboto-Light",
                TextColor = textColor
            };
            assignmentSpan.SetBinding(Span.TextProperty, new Binding("AssignmentText"));
            formattedText.Spans.Add(assignmentSpan);

            dueTodayLabel.FormattedText = formattedText;
            layout.Children.Add(dueTodayLabel);

            var courseLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontFamily = "Roboto-Light",
                FontSize = smallSize,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = textColor
            };
            courseLabel.SetBinding(Label.TextProperty, new Binding("Course"));
            layout.Children.Add(courseLabel);

            // Html text type makes the label render Notes as markup instead of showing the tags
            // literally.
            var notesLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                TextType = TextType.Html,
                FontFamily = "Roboto-Italic",
                FontSize = smallSize,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = textColor
            };
            notesLabel.SetBinding(Label.TextProperty, new Binding("Notes"));
            // Visibility depends only on the converter's result for Notes, independent of the
            // due-today switch.
            notesLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Notes", converter: GetStaticResource<IValueConverter>("StringNullOrEmptyBoolConverter")));
            layout.Children.Add(notesLabel);

            return layout;
        }

        /// <summary>
        /// Cast is unchecked, so a resource of the wrong type raises InvalidCastException.
        /// </summary>
        private T GetStaticResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            // Reached when the page has no resources or no entry for the key. The application
            // dictionary's indexer throws if the key is missing there too.
            return (T)Application.Current.Resources[key];
        }
    }
}
