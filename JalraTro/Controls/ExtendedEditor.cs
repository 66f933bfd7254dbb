using Xamarin.Forms;

namespace JalraTro.Controls
{
    /// <summary>
    /// Editor with a rounded border; the platform renderers draw the border.
    /// </summary>
    public class ExtendedEditor : Editor
    {
        public double CornerRadius { get; set; }

        public double BorderWidth { get; set; }
    }

    /// <summary>
    /// Entry with a rounded border; the platform renderers draw the border.
    /// </summary>
    public class ExtendedEntry : Entry
    {
        public double CornerRadius { get; set; }

        public double BorderWidth { get; set; }
    }
}
