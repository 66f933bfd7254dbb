using System;
using Xamarin.Forms;

namespace JalraTro.Controls
{
    /// <summary>
    /// Date picker that can hold no date; PlaceHolder shows while NullableDate is null.
    /// </summary>
    public class NullableDatePicker : DatePicker
    {
        public static readonly BindableProperty NullableDateProperty = BindableProperty.Create(nameof(NullableDate), typeof(DateTime?), typeof(NullableDatePicker), null, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (newValue != null)
            {
                ((NullableDatePicker)bindable).Date = (DateTime)newValue;
            }
        });

        public NullableDatePicker()
        {
            DateSelected += (sender, e) => NullableDate = e.NewDate;
            // The date dialog unfocuses the picker when it closes, so a date confirmed as shown is chosen too.
            Unfocused += (sender, e) => NullableDate = Date;
        }

        public DateTime? NullableDate
        {
            get { return (DateTime?)GetValue(NullableDateProperty); }
            set { SetValue(NullableDateProperty, value); }
        }

        public string PlaceHolder { get; set; }

        public double CornerRadius { get; set; }

        public double BorderWidth { get; set; }
    }
}
