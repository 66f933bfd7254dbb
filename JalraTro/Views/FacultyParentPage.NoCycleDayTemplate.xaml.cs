/*
 * Supplies a data template that stacks a thin themed divider above a centred, localized message
 * label.
 */
using JalraTro.Models;
using JalraTro.ViewModels;
using System;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{

	public partial class FacultyParentPage : ContentPage
	{

        /// <summary>
        /// The getter runs on every access, so each read returns a new DataTemplate whose factory
        /// builds fresh views per item.
        /// </summary>
        private DataTemplate NoCycleDayDataTemplate => new DataTemplate(() =>
        {
            StackLayout stack = new StackLayout();

            // A one-unit height with horizontal fill turns this box into a full-width rule.
            stack.Children.Add(new BoxView
            {
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 1,
                Color = (Color)FindStaticResource("BorderPrimary")
            });

            Label label = new Label
            {
                Margin = new Thickness(0, 15),
                FontFamily = "Roboto-Light",
                TextColor = (Color)FindStaticResource("TextBluePrimary"),
                HorizontalOptions = LayoutOptions.Center
            };
            // The indexer path reads the key from LocalizationResourceManager.Current, so the text
            // refreshes when that manager reports a culture change.
            label.SetBinding(Label.TextProperty, new Binding("[NoCycleDayDataAvaialbleMsgLabel]", BindingMode.OneWay, source: LocalizationResourceManager.Current));
            stack.Children.Add(label);

            return stack;
        });

    }
}
