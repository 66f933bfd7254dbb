/*
 * Builds a ViewCell that shows one message as HTML-rendered text inside a padded vertical stack
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace JalraTro.Views
{
    public partial class ParentPage : ContentPage
    {
        object CreateMessageCell()
        {
            var cell = new ViewCell();
            var view = new StackLayout()
            {
                Spacing = 10,
                Padding = new Thickness(20)
            };
            var label = new Label()
            {
                TextType = TextType.Html
            };
            // The text comes from the MessageText property of whatever binding context the cell is
            // given, and the label renders it as HTML markup.
            label.SetBinding(Label.TextProperty, new Binding("MessageText"));
            view.Children.Add(label);
            cell.View = view;
            return cell;
        }
    }
}
