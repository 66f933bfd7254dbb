/*
 * Builds in code the view for one discussion row: a tappable stack that holds a two-column grid
 * and a thin separator below it. The grid's left column shows the title and a last-message line
 * made from a localized prefix and the message. Its right column shows a notification count and a
 * localized new label, visible only when the item reports notifications. A tap sends the row's
 * item to the page view model's command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JalraTro.ViewModels;

using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
	public partial class DiscussionsPage : ContentPage
	{
		public IList DataTemplateList { get; }

		View CreateDiscussionTemplate()
		{
			var itemLayout = new StackLayout
			{
				Margin = new Thickness(0),
				Spacing = 0
			};

			var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			// The row's own BindingContext is the discussion item, so the command path starts from
			// the page to reach the page's view model.
			tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DiscussionsCommand", source: this));
			// The "." path passes the whole discussion item, not one of its properties, as the
			// command parameter.
			tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			itemLayout.GestureRecognizers.Add(tapGesture);

			var grid = new Grid
			{
				RowSpacing = 3,
				ColumnSpacing = 0,
				Padding = new Thickness(20, 16),
				Margin = new Thickness(0),
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			// Star widths split the width left after padding in an 85 to 15 ratio, so 340 units
			// give 289 to the text column and 51 to the badge column.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(85, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });

			var titleLabel = new Label
			{
				TextColor = (Color)FindResource("TextBlueSecondary"),
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				TextTransform = TextTransform.Uppercase,
				HorizontalOptions = LayoutOptions.StartAndExpand
			};
			titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
			Grid.SetColumn(titleLabel, 0);
			Grid.SetRow(titleLabel, 0);
			grid.Children.Add(titleLabel);

			var lastMessageLabelSpan = new Span();
			lastMessageLabelSpan.SetBinding(Span.TextProperty, Translate("LastMessageLabel"));
			var lastMessageSpan = new Span();
			// The format adds ": " before the message, so the two spans read as the translated
			// prefix, a colon, then the message.
			lastMessageSpan.SetBinding(Span.TextProperty, new Binding("LastMessageDisplay", stringFormat: ": {0}"));
			var lastMessageText = new FormattedString();
			lastMessageText.Spans.Add(lastMessageLabelSpan);
			lastMessageText.Spans.Add(lastMessageSpan);

			var lastMessageLabel = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				TextColor = (Color)FindResource("TextBluePrimary"),
				FontFamily = "Roboto-Light",
				FormattedText = lastMessageText
			};
			Grid.SetColumn(lastMessageLabel, 0);
			Grid.SetRow(lastMessageLabel, 1);
			grid.Children.Add(lastMessageLabel);

			var notificationLayout = new StackLayout
			{
				Spacing = 0,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			// The whole badge, count and label together, is hidden when HasNotifications is false.
			notificationLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasNotifications"));
			Grid.SetColumn(notificationLayout, 1);
			Grid.SetRow(notificationLayout, 0);
			// Spanning both rows lets the centered badge sit beside the title and the message
			// together.
			Grid.SetRowSpan(notificationLayout, 2);

			var notificationCountLabel = new Label
			{
				TextColor = (Color)FindResource("NotificationTextColor"),
				FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
				HorizontalOptions = LayoutOptions.Center
			};
			notificationCountLabel.SetBinding(Label.TextProperty, new Binding("NotificationCount"));
			notificationLayout.Children.Add(notificationCountLabel);

			var newLabel = new Label
			{
				TextTransform = TextTransform.Uppercase,
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				TextColor = (Color)FindResource("NotificationTextColor"),
				FontFamily = "Roboto-Light",
				HorizontalOptions = LayoutOptions.Center
			};
			newLabel.SetBinding(Label.TextProperty, Translate("NewLabel"));
			notificationLayout.Children.Add(newLabel);

			grid.Children.Add(notificationLayout);
			itemLayout.Children.Add(grid);

			var separator = new BoxView
			{
				Margin = new Thickness(8, 0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 0.61,
				Color = (Color)FindResource("BorderPrimary")
			};
			itemLayout.Children.Add(separator);

			return itemLayout;
		}

		static Binding Translate(string key)
		{
			// The "[key]" path, e.g. "[NewLabel]", reads the manager's indexer, so the text
			// updates whenever the manager signals a change.
			return new Binding($"[{key}]", BindingMode.OneWay, source: LocalizationResourceManager.Current);
		}
	}
}
