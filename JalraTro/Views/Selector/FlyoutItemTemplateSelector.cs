/*
 * Picks the flyout row template: Tab items whose route is not "student" get the secondary
 * template, and everything else gets the main one.
 */
using Xamarin.Forms;

namespace JalraTro.Views.Selector
{
    public class FlyoutItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate FlyoutItemMainTemplate { get; set; }
        public DataTemplate FlyoutItemSecondaryTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Exact type comparison, so a subclass of Tab gets the main template.
            bool isTab = item.GetType() == typeof(Tab);

            if(isTab && ((Tab)item).Route != "student")
            {
                return FlyoutItemSecondaryTemplate;
            }

            return FlyoutItemMainTemplate;
        }
    }
}
