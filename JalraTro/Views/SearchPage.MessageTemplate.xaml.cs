/*
 * Builds a SearchPage list-row template whose cell shows one padded label rendering the bound
 * item's MessageText as HTML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.StyleSheets;
using JalraTro.Views;

namespace JalraTro.Views
{
    public partial class SearchPage : ContentPage
    {

        private static DataTemplate CreateMessageTemplate()
        {
            // The factory runs for each created cell, so every row gets its own label.
            return new DataTemplate(() =>
            {
                var messageLabel = new Label { TextType = TextType.Html };
                // The binding path resolves against each row's binding context.
                messageLabel.SetBinding(Label.TextProperty, "MessageText");

                return new ViewCell
                {
                    View = new StackLayout
                    {
                        Spacing = 10,
                        Padding = new Thickness(20),
                        Children = { messageLabel }
                    }
                };
            });
        }
    }
}
