/*
 * Builds the data template displayed when the daily schedule has nothing to list. The template is
 * one grid holding two stacks: one is made visible through IsObjectNotNullConverter and the other
 * through IsObjectNullConverter, both on the page's SelectedSemesterSchedule. Inside the first
 * stack, two labels toggle on IsSelectedCycleDay, one of them through InvertBooleanConverter.
 * Every binding uses the page as Source and reaches through its BindingContext, and the message
 * texts come from translation keys through the two static helpers at the end.
 */
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class StudentDailySchedulePage : ContentPage
    {
        /// <summary>
        /// Uses the factory form of DataTemplate, so each time the template is realized the lambda
        /// builds a fresh element tree; the instances share only the page used as binding Source.
        /// </summary>
        private DataTemplate CreateNoScheduleTemplate()
        {
            return new DataTemplate(() =>
            {
                var grdDailySchedule = new Grid { Padding = 0, Margin = 0, HorizontalOptions = LayoutOptions.FillAndExpand };

                // item template
                var stkSelectedSemesterSchedule = new StackLayout();
                // Source = this starts the path at the page, so SelectedSemesterSchedule is read
                // from the page's BindingContext rather than from the template's own binding
                // context.
                stkSelectedSemesterSchedule.SetBinding(VisualElement.IsVisibleProperty, new Binding
                {
                    Source = this,
                    Path = "BindingContext.SelectedSemesterSchedule",
                    Converter = (IValueConverter)Application.Current.Resources["IsObjectNotNullConverter"],
                });

                var spnSemesterScheduleName = new Span();
                // The leading space in " {0}" keeps the schedule name from running straight into
                // the translated message span before it.
                spnSemesterScheduleName.SetBinding(Span.TextProperty, new Binding
                {
                    Source = this,
                    Path = "BindingContext.SelectedSemesterSchedule.Name",
                    StringFormat = " {0}",
                });

                var lblNoScheduleDisplayMsgLabel = new Label
                {
                    Margin = new Thickness(0, 15),
                    FontFamily = "Roboto-Light",
                    TextColor = (Color)Application.Current.Resources["TextBluePrimary"],
                    HorizontalOptions = LayoutOptions.Center,
                    FormattedText = new FormattedString
                    {
                        Spans = {
                                    TranslatedSpan("NoScheduleDisplayMsgLabel"),
                                    spnSemesterScheduleName
                                }
                    }
                };
                // InvertBooleanConverter shows this label only while IsSelectedCycleDay is false.
                // The second label binds the same flag without a converter, so the two labels form
                // a pair on that flag.
                lblNoScheduleDisplayMsgLabel.SetBinding(Label.IsVisibleProperty, new Binding
                {
                    Source = this,
                    Path = "BindingContext.IsSelectedCycleDay",
                    Converter = (IValueConverter)Application.Current.Resources["InvertBooleanConverter"],
                });

                var spnCycleDaySemesterScheduleName = new Span();
                // " {0}" separates this name from the translated message, as above; the literal
                // " " span below puts the space between this name and the cycle-day name.
                spnCycleDaySemesterScheduleName.SetBinding(Span.TextProperty, new Binding
                {
                    Source = this,
                    Path = "BindingContext.SelectedSemesterSchedule.Name",
                    StringFormat = " {0}",
                });

                var spnCycleDayName = new Span();
                spnCycleDayName.SetBinding(Span.TextProperty, new Binding
                {
                    Source = this,
                    Path = "BindingContext.SelectedCycleDaySchedule.NameFormatted",
                });

                // Spans are joined in order: for a schedule named "A" and a cycle day formatted
                // "Day 1", the text is the translated message followed by " A Day 1".
                var lblNoScheduleForSelectedDayMsgLabel = new Label
                {
                    Margin = new Thickness(0, 15),
                    FontFamily = "Roboto-Light",
                    TextColor = (Color)Application.Current.Resources["TextBluePrimary"],
                    HorizontalOptions = LayoutOptions.Center,
                    FormattedText = new FormattedString
                    {
                        Spans = {
                                    TranslatedSpan("NoScheduleDisplayMsgLabel"),
                                    spnCycleDaySemesterScheduleName,
                                    new Span {
                                        Text = " ",
                                    },
                                    spnCycleDayName
                                }
                    }
                };
                lblNoScheduleForSelectedDayMsgLabel.SetBinding(Label.IsVisibleProperty, new Binding
                {
                    Source = this,
                    Path = "BindingContext.IsSelectedCycleDay",
                });

                stkSelectedSemesterSchedule.Children.Add(lblNoScheduleDisplayMsgLabel);
                stkSelectedSemesterSchedule.Children.Add(lblNoScheduleForSelectedDayMsgLabel);
                // No row or column is set, so both stacks share the grid's single cell and
                // overlap; only their visibility bindings decide which one is seen.
                grdDailySchedule.Children.Add(stkSelectedSemesterSchedule);

                var stkNoSemesterSchedule = new StackLayout();
                // Mirrors the binding on the first stack but uses IsObjectNullConverter, so this
                // stack takes over when there is no selected semester schedule.
                stkNoSemesterSchedule.SetBinding(VisualElement.IsVisibleProperty, new Binding
                {
                    Source = this,
                    Path = "BindingContext.SelectedSemesterSchedule",
                    Converter = (IValueConverter)Application.Current.Resources["IsObjectNullConverter"],
                });

                var lblNoSemesterScheduleMsgLabel = new Label
                {
                    Margin = new Thickness(0, 15),
                    FontFamily = "Roboto-Light",
                    TextColor = (Color)Application.Current.Resources["TextBluePrimary"],
                    HorizontalOptions = LayoutOptions.Center
                };
                // No name follows the message here, so the translated binding goes directly on the
                // label's Text rather than into spans.
                lblNoSemesterScheduleMsgLabel.SetBinding(Label.TextProperty, Translated("NoScheduleDisplayMsgLabel"));

                stkNoSemesterSchedule.Children.Add(lblNoSemesterScheduleMsgLabel);
                grdDailySchedule.Children.Add(stkNoSemesterSchedule);

                return grdDailySchedule;
            });
        }

        /// <summary>
        /// Builds a TranslateExtension for the key and calls ProvideValue with no service provider,
        /// returning the binding it produces so callers can pass it to SetBinding.
        /// </summary>
        private static BindingBase Translated(string key)
        {
            return new TranslateExtension { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// Wraps the translated binding in a new Span so it can sit inside a FormattedString. Each
        /// call creates a separate Span, and each of the two labels calls it for its own copy.
        /// </summary>
        private static Span TranslatedSpan(string key)
        {
            var span = new Span();
            span.SetBinding(Span.TextProperty, Translated(key));
            return span;
        }
    }
}
