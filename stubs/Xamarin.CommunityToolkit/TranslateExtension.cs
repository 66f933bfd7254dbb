// Stand-in for the Xamarin.CommunityToolkit package: {xct:Translate Key}, a binding to the key's string.
using System;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xamarin.CommunityToolkit.Extensions
{
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension<BindingBase>
    {
        public string Text { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            // Unlike the toolkit's extension, this stub has no StringFormat property, so the
            // binding always shows the string unformatted.
            return new Binding($"[{Text}]", BindingMode.OneWay, source: LocalizationResourceManager.Current);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
