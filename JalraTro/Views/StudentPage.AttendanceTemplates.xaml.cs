/*
 * Builds the data templates for a student's attendance list: one shows a single localized message
 * when there is no attendance data, the other shows each absence record as a label whose bold
 * record type is followed by light absence text. The templates build their views in code, and both
 * look up their text color through GetResourceColor, which checks the page's resources before the
 * application's.
 */
using System;
using JalraTro.Models;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CustomControls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class StudentPage : ContentPage
    {
        private DataTemplate CreateNoAttendanceDataTemplate()
        {
            // The factory runs once for each view the template creates, so every view gets its own
            // label.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    Margin = new Thickness(0d),
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontFamily = "Roboto-Light",
                    TextColor = GetResourceColor("TextBluePrimary"),
                    HorizontalOptions = LayoutOptions.Start
                };
                var translation = new TranslateExtension { Text = "NoAttendanceDataMsgLabel" };
                // The text comes from a binding that TranslateExtension gives for the localization
                // key, not from a literal string.
                label.SetBinding(Label.TextProperty, translation.ProvideValue(null));
                return label;
            });
        }

        private DataTemplate CreateAbsenceDataTemplate()
        {
            return new DataTemplate(() =>
            {
                var recordTypeSpan = new Span
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontFamily = "Roboto-Medium",
                    TextColor = GetResourceColor("TextBluePrimary")
                };
                // Both span bindings resolve against the bound item, so the item must expose
                // RecordTypeBold and AbsenceTextForHome.
                recordTypeSpan.SetBinding(Span.TextProperty, new Binding("RecordTypeBold"));

                var absenceSpan = new Span
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontFamily = "Roboto-Light",
                    TextColor = GetResourceColor("TextBluePrimary")
                };
                absenceSpan.SetBinding(Span.TextProperty, new Binding("AbsenceTextForHome"));

                // The two spans stay in a single label in this order, so the record type reads as
                // a prefix of the absence text.
                var formattedText = new FormattedString();
                formattedText.Spans.Add(recordTypeSpan);
                formattedText.Spans.Add(absenceSpan);

                return new Label
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FormattedText = formattedText
                };
            });
        }

        private Color GetResourceColor(string key)
        {
            // A key in the page's resources overrides the same key at application level.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Color)value;
            // A key missing from both dictionaries, or a value that is not a Color, throws here.
            return (Color)Application.Current.Resources[key];
        }
    }
}
