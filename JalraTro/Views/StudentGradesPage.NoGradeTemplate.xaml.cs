/*
 * Builds the template StudentGradesPage shows when there is no grade: a translated message
 * followed by the selected marking period's name, in a centred label inside a rounded frame.
 * Colours are looked up by key, first in the page's own resources and then in the application's.
 */
using System;
using JalraTro.Services;
using JalraTro.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ContentPage = Xamarin.Forms.ContentPage;

namespace JalraTro.Views
{
    public partial class StudentGradesPage : ContentPage
    {

        private DataTemplate CreateNoGradeToDisplayTemplate()
        {
            // The factory runs each time the template is instantiated, so each use gets its own
            // spans, label and frame.
            return new DataTemplate(() =>
            {
                var formattedText = new FormattedString();

                var messageSpan = new Span();
                messageSpan.SetBinding(Span.TextProperty,
                    new TranslateExtension { Text = "NoGradeToDisplayForMsgLabel" }.ProvideValue(null));
                formattedText.Spans.Add(messageSpan);

                var markingPeriodSpan = new Span();
                // The source is the page itself, so the path goes through the page's
                // BindingContext rather than the item's; the format adds a leading space, so a
                // name "Term 2" shows as " Term 2" after the message.
                markingPeriodSpan.SetBinding(Span.TextProperty,
                    new Binding("BindingContext.SelectedMarkingPeriodGrade.Name", stringFormat: " {0}", source: this));
                formattedText.Spans.Add(markingPeriodSpan);

                var label = new Label
                {
                    Margin = new Thickness(0, 15),
                    FontFamily = "Roboto-Light",
                    TextColor = (Color)FindStaticResource("TextBluePrimary"),
                    HorizontalOptions = LayoutOptions.Center,
                    FormattedText = formattedText
                };

                return new Frame
                {
                    CornerRadius = 10,
                    Margin = new Thickness(0),
                    Padding = new Thickness(16),
                    BackgroundColor = (Color)FindStaticResource("LayoutPrimaryBackground"),
                    Content = label
                };
            });
        }

        private object FindStaticResource(string key)
        {
            // A key missing from the page falls through to the application dictionary, whose
            // indexer throws KeyNotFoundException if the key is absent there too.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }
    }
}
