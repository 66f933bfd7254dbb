/*
 * Builds list-item views for the grades page in code rather than XAML. One template shows a
 * faculty name followed by an underlined, tappable email. Another shows the bound item itself as a
 * small colored label. Each template class keeps the page in root, which it uses to reach the
 * page's command or resources.
 */
using Xamarin.Forms;

namespace JalraTro.Views
{
	public partial class StudentGradesPage : ContentPage
	{
		private sealed partial class DataTemplateFactory
		{
			internal sealed class FacultyEmailTemplate
			{
				internal object[] parentValues;
				internal StudentGradesPage root;
				public FacultyEmailTemplate () {}

				internal object LoadDataTemplate ()
				{
					var label = new Label
					{
						FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
						VerticalOptions = LayoutOptions.Center,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						HorizontalTextAlignment = TextAlignment.Start,
						FontFamily = "Roboto-Light"
					};

					var formattedText = new FormattedString();

					var nameSpan = new Span();
					nameSpan.SetBinding(Span.TextProperty, new Binding("FacultyNameEmailFormatted"));
					formattedText.Spans.Add(nameSpan);

					var emailSpan = new Span();
					emailSpan.SetBinding(Span.TextProperty, new Binding("Email"));
					emailSpan.TextDecorations = TextDecorations.Underline;

					var emailTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
					// Looked up by its x:Name on the page; when root is null, page is null as
					// well.
					object page = root?.FindByName<object>("studentGradesPage");
					// The command is taken from the page's BindingContext, not the span's, because
					// the span's context is the list item; the item's Email becomes the command
					// parameter.
					emailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EmailCommand", source: page));
					emailTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Email"));
					emailSpan.GestureRecognizers.Add(emailTap);
					formattedText.Spans.Add(emailSpan);

					label.FormattedText = formattedText;
					return label;
				}
			}

			internal sealed class PlainTextTemplate
			{
				internal object[] parentValues;
				internal StudentGradesPage root;
				public PlainTextTemplate () {}

				internal object LoadDataTemplate ()
				{
					var label = new Label
					{
						FontFamily = "Roboto-Light",
						FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
					};
					// Binding to "." displays the item object itself, so items are expected to be
					// text or to render sensibly through ToString.
					label.SetBinding(Label.TextProperty, new Binding("."));
					label.VerticalOptions = LayoutOptions.Center;
					label.HorizontalOptions = LayoutOptions.FillAndExpand;
					label.VerticalTextAlignment = TextAlignment.Center;

					// Page resources are tried first, then the application's; if neither has the
					// key, textColor stays null and unboxing it to Color below throws.
					object textColor = null;
					if (root == null || !root.Resources.TryGetValue("TextBluePrimary", out textColor))
						Application.Current.Resources.TryGetValue("TextBluePrimary", out textColor);
					label.TextColor = (Color)textColor;
					return label;
				}
			}

			internal sealed partial class AdditionalTemplate
			{
				internal object[] parentValues;
				internal StudentGradesPage root;
				public AdditionalTemplate () {}
			}
		}
	}
}
