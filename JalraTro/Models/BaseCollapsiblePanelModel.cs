/*
 * Holds a panel's expanded or collapsed flag, left out of JSON by the JsonIgnore attributes, and a
 * command that flips it. Setting the flag raises change notifications for itself and for both icon
 * properties. Each icon is rebuilt on every read, with its glyph picked by the flag and its font,
 * plus the second icon's color, looked up in application resources.
 */
namespace JalraTro.Models;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;

public class BaseCollapsiblePanelModel : Shared.Base, INotifyPropertyChanged
{
    /// <summary>
    /// Nullable backing value; while it is null the panel reads as collapsed (false).
    /// </summary>
    bool? showCollapsiblePanel;

    [JsonIgnore]
    public ICommand CollapsiblePanelCommand => new Xamarin.Forms.Command(() =>
    {
        ShowCollapsiblePanel = !ShowCollapsiblePanel;
    });

    [JsonIgnore]
    public bool ShowCollapsiblePanel
    {
        get => showCollapsiblePanel ?? false;
        set
        {
            showCollapsiblePanel = value;
            // The icon properties are computed, so without these notifications bound icons would
            // keep showing the glyph for the old state.
            OnPropertyChanged(nameof(ShowCollapsiblePanel));
            OnPropertyChanged(nameof(ChevronSource));
            OnPropertyChanged(nameof(ChevronBlueSource));
        }
    }

    [JsonIgnore]
    public FontImageSource ChevronSource => new FontImageSource
    {
        Glyph = ShowCollapsiblePanel ? "\uF077" : "\uF078",
        FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
        Size = 20,
        Color = Color.White
    };

    [JsonIgnore]
    public FontImageSource ChevronBlueSource => new FontImageSource
    {
        Glyph = ShowCollapsiblePanel ? "\uF077" : "\uF078",
        FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeFontFamily"],
        Size = 20,
        Color = (Color)Application.Current.Resources["NavigationPrimary"]
    };
}
