/*
 * Keeps the student reference string passed to the constructor in a private field.
 */
using Xamarin.Forms;

namespace JalraTro.ViewModels.Students
{
    public class StudentAttendanceViewModel
    {
        #region Variable Declaration

        private string _studentIdRef;

        #endregion

        #region Constructor

        public StudentAttendanceViewModel(string studentIdRef)
        {
            // The value is stored as given, with no check for null or empty.
            this._studentIdRef = studentIdRef;
        }

        #endregion
    }
}
