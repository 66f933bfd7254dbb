/*
 * Xamarin.Forms page that reuses the current Shell's binding context and offers a handler to
 * reload its web view.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginHelpPage : ContentPage
    {
        public LoginHelpPage()
        {
            InitializeComponent();
            // Shell.Current must already exist when this page is constructed, because its XAML
            // bindings resolve against the shell's context.
            BindingContext = Shell.Current.BindingContext;
        }
        
        /// <summary>
        /// Forces the webview to redownload the URL. 
        /// </summary>
        void ReloadWebView(object sender, EventArgs e) 
        {
            webView.Reload();
        }
    }
}
