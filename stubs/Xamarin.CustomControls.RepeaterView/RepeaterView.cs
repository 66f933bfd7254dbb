// Stand-in for the Xamarin.CustomControls.RepeaterView package: a StackLayout that shows its item template once per item.
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Xamarin.CustomControls
{
    public class RepeaterView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null, propertyChanged: OnLookChanged);

        public static readonly BindableProperty EmptyTextTemplateProperty =
            BindableProperty.Create(nameof(EmptyTextTemplate), typeof(DataTemplate), typeof(RepeaterView), null, propertyChanged: OnLookChanged);

        public static readonly BindableProperty ShowSeparatorProperty =
            BindableProperty.Create(nameof(ShowSeparator), typeof(bool), typeof(RepeaterView), false, propertyChanged: OnLookChanged);

        public static readonly BindableProperty SeparatorColorProperty =
            BindableProperty.Create(nameof(SeparatorColor), typeof(Color), typeof(RepeaterView), Color.Default, propertyChanged: OnLookChanged);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public DataTemplate EmptyTextTemplate
        {
            get => (DataTemplate)GetValue(EmptyTextTemplateProperty);
            set => SetValue(EmptyTextTemplateProperty, value);
        }

        public bool ShowSeparator
        {
            get => (bool)GetValue(ShowSeparatorProperty);
            set => SetValue(ShowSeparatorProperty, value);
        }

        public Color SeparatorColor
        {
            get => (Color)GetValue(SeparatorColorProperty);
            set => SetValue(SeparatorColorProperty, value);
        }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var repeater = (RepeaterView)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= repeater.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += repeater.OnCollectionChanged;
            repeater.Populate();
        }

        static void OnLookChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((RepeaterView)bindable).Populate();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Populate();
        }

        void Populate()
        {
            Children.Clear();
            var items = ItemsSource?.Cast<object>().ToList();
            if (items == null || items.Count == 0)
            {
                // The empty view keeps the repeater's own binding context.
                if (EmptyTextTemplate != null)
                    Children.Add(CreateView(EmptyTextTemplate));
                return;
            }

            if (ItemTemplate == null)
                return;

            for (int i = 0; i < items.Count; i++)
            {
                if (ShowSeparator && i > 0)
                {
                    var separator = new BoxView { Color = SeparatorColor };
                    if (Orientation == StackOrientation.Vertical)
                        separator.HeightRequest = 1;
                    else
                        separator.WidthRequest = 1;
                    Children.Add(separator);
                }

                DataTemplate template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(items[i], this) : ItemTemplate;
                View view = CreateView(template);
                view.BindingContext = items[i];
                Children.Add(view);
            }
        }

        static View CreateView(DataTemplate template)
        {
            object content = template.CreateContent();
            return content is ViewCell cell ? cell.View : (View)content;
        }
    }
}
