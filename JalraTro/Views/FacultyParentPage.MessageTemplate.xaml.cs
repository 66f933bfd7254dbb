/*
 * Builds the row template for this page's list: each row is a ViewCell wrapping a padded
 * StackLayout with one label bound to the item's MessageText.
 */
#pragma warning disable CS1591
using Xamarin.Forms;

namespace JalraTro.Views
{
	public partial class FacultyParentPage : global::Xamarin.Forms.ContentPage
	{
		private static global::Xamarin.Forms.DataTemplate CreateMessageTemplate()
		{
			// Passing the factory means a new cell is built for each row the list creates.
			return new global::Xamarin.Forms.DataTemplate(CreateMessageCell);
		}

		private static object CreateMessageCell()
		{
			global::Xamarin.Forms.Label messageLabel = new global::Xamarin.Forms.Label
			{
				// The bound text is read as HTML markup, not shown as plain text.
				TextType = global::Xamarin.Forms.TextType.Html
			};
			// The path resolves against each row's BindingContext, which is its list item.
			messageLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "MessageText");

			global::Xamarin.Forms.StackLayout layout = new global::Xamarin.Forms.StackLayout
			{
				Spacing = 10d,
				Padding = new global::Xamarin.Forms.Thickness(20d)
			};
			layout.Children.Add(messageLabel);

			return new global::Xamarin.Forms.ViewCell
			{
				View = layout
			};
		}
	}
}
