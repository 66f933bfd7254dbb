/*
 * Builds the student's course-info page in code-behind: once the XAML is loaded, it attaches a row
 * template to the faculty list and an empty-state template to the daily-posts grid, then sets the
 * shared view model as the binding context. Each faculty row shows formatted name text followed by
 * an underlined e-mail address; tapping the address runs the view model's e-mail command.
 */
using System;
using JalraTro.Models;
using JalraTro.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class StudentCourseInfoPage : ContentPage
    {
        public StudentCourseInfoPage(MainViewModel viewModel)
        {
            InitializeComponent();
            // Both templates have to be attached after InitializeComponent, because that call
            // creates the FacultyList and TeacherPageDailyPostsGrid elements they are assigned to.
            BindableLayout.SetItemTemplate(FacultyList, CreateFacultyEmailTemplate());
            TeacherPageDailyPostsGrid.EmptyTextTemplate = CreateNoDailyNotesTemplate();
            BindingContext = viewModel;
        }

        // Teacher row: name followed by an underlined e-mail address that can be tapped.
        private DataTemplate CreateFacultyEmailTemplate()
        {
            return new DataTemplate(() =>
            {
                var nameSpan = new Span();
                nameSpan.SetBinding(Span.TextProperty, new Binding("FacultyNameEmailFormatted"));

                var emailTap = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // The command comes from the BindingContext of the element named
                // studentCourseInfoPage, because each row's own context is a faculty item rather
                // than the view model.
                emailTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.EmailCommand", source: studentCourseInfoPage));
                // The tapped row's Email value is passed as the command parameter.
                emailTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Email"));

                var emailSpan = new Span
                {
                    TextDecorations = TextDecorations.Underline
                };
                emailSpan.SetBinding(Span.TextProperty, new Binding("Email"));
                // Only the e-mail span carries the recognizer, so tapping the name part of the
                // label does nothing.
                emailSpan.GestureRecognizers.Add(emailTap);

                var formattedText = new FormattedString();
                formattedText.Spans.Add(nameSpan);
                formattedText.Spans.Add(emailSpan);

                return new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontFamily = "Roboto-Light",
                    FormattedText = formattedText
                };
            });
        }

        // Shown when the teacher has no daily notes.
        private DataTemplate CreateNoDailyNotesTemplate()
        {
            return new DataTemplate(() =>
            {
                var messageLabel = new Label
                {
                    TextColor = (Color)Application.Current.Resources["TextBluePrimary"],
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontFamily = "Roboto-Light",
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(16)
                };
                // The message text comes from the translation extension keyed by
                // NoDailyNotesFoundMsgLabel, not from a view-model property.
                messageLabel.SetBinding(Label.TextProperty,
                    new TranslateExtension { Text = "NoDailyNotesFoundMsgLabel" }.ProvideValue(null));

                return new ViewCell
                {
                    View = messageLabel
                };
            });
        }
    }
}
