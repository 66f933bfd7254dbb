/*
 * Registers a renderer for every Xamarin.Forms SearchBar on Android. Once the native control
 * exists, it makes the platform search plate's background transparent so the underline disappears.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Xamarin.Forms;
using Android.Widget;
using Xamarin.Forms.Platform.Android;
using JalraTro.Droid;
using Android.Content.Res;
using Android.Graphics;

[assembly: ExportRendererAttribute(typeof(SearchBar), typeof(JalraTro.Droid.SearchBarRenderer))]
namespace JalraTro.Droid
{
    public class SearchBarRenderer : Xamarin.Forms.Platform.Android.SearchBarRenderer
    {
        public SearchBarRenderer(Context context)
            : base(context)
        {
            this.AutoPackage = false;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.SearchBar> e)
        {
            base.OnElementChanged(e);
            // Both must be set, because the plate is looked up inside the native Control.
            if (this.Control != null && this.Element != null)
            {
                // OldElement is null only on the first attach, so the plate is restyled once
                // rather than again on each element swap.
                if (e.OldElement == null)
                {
                    #region removing underlining
                    // The fully qualified name already carries package and type, so both remaining
                    // arguments are null.
                    int searchPlateId = Resources.GetIdentifier("android:id/search_plate", null, null); // get a reference to the search_plate view
                    var searchPlateView = Control.FindViewById(searchPlateId);
                    searchPlateView.SetBackgroundColor(Android.Graphics.Color.Transparent); // remove the underlining
                    #endregion removing underlining
                }
            }
        }
    }
}
