/*
 * Code-behind for a XAML-compiled page whose constructor only loads its XAML-defined layout.
 */
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
	[DesignTimeVisible(false)]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ComputerAssignmentsPage : ContentPage
	{
		public ComputerAssignmentsPage()
		{
			InitializeComponent();
		}
	}
}
