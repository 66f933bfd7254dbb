/*
 * Handles taps on a menu list by turning the tapped item's text into a marking period on the
 * page's view model.
 */
using System;
using JalraTro.Model.APIResponses.Students;
using JalraTro.Service;
using JalraTro.ViewModels.Students;
using JalraTro.Views.Converter;
using Xamarin.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalraTro.Views
{
    public partial class StudentAssignmentsPage : ContentPage
    {
        private void MenuList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e != null && BindingContext != null)
            {
                // Taps on items that aren't Menu objects are ignored.
                var menu = e.Item as Menu;
                if (menu != null)
                {
                    var converter = new SchedulingConverter();
                    // Replace removes every occurrence of the marker, so a Text of "SCHOOL_YEAR_A"
                    // leaves "A" in SchoolYear.
                    SchoolYear = menu.Text.Replace("SCHOOL_YEAR_", "");
                    (this.BindingContext as StudentAssignmentsPageViewModel).SelectedMarkingPeriodInfo = converter.Convert(SchoolYear, typeof(SchedulingMarkingPeriod), null, null) as SchedulingMarkingPeriod;
                }
            }
        }
    }
}
