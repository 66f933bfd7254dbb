/*
 * Drives the student schedule, student contacts and user-defined forms screens of the main view
 * model by turning service results into bindable collections and visibility flags. The schedule
 * path starts in the one-argument GetStudentScheduleList, which picks the student's first
 * building/school-level entry. It then calls the three-argument overload, which fetches the
 * schedule and derives the semester, cycle-day and course lists. GetStudentContacts reloads the
 * student record and builds a contact card plus three menu entries whose ids 1, 2 and 3 switch the
 * contacts, call-order and address views. The forms commands share FormsCollection, FormDetails
 * and FormFieldsStackLayout: a form or person is chosen, fields are generated, and dropdown
 * choices are written back into both the layout's labels and the form's fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using JalraTro.Services;
using Xamarin.Forms;
using Newtonsoft.Json;
using JalraTro.Models;
using JalraTro.Views;
using Xamarin.Essentials;
using Contact = JalraTro.Models.Contact;
using Xamarin.CommunityToolkit.Helpers;

namespace JalraTro.ViewModels
{
    public partial class MainViewModel : BaseViewModel
    {
        /// <summary>
        /// These three flags are always assigned together from one contact menu id, so at most one
        /// of them is true; an id outside 1 to 3 leaves all three false.
        /// </summary>
        private bool contactViewVisibility;
        private bool callOrderViewVisibility;
        private bool studentAddressViewVisibility;
        /// <summary>
        /// Menu entries are kept across tab changes and mutated in place; only their IsCurrent flag
        /// changes when a tab is chosen.
        /// </summary>
        private ObservableCollection<ContactMenu> studentContactMenus;
        private StudentContact studentContacts;
        private Contact contact;
        private bool displayIconDefinitions;
        /// <summary>
        /// Remembered so that a refresh reloads the contacts with the same tab open.
        /// </summary>
        private int selectedContactMenuId;
        private ObservableCollection<UserDefinedForm> formsCollection;
        private ObservableCollection<UserDefinedFormPerson> formPersonCollection;
        private string formsTitle;
        private bool isFormsListVisible;
        private string personTitle;
        private string personTitleInitials;
        private bool personTitleVisibility;
        private UserDefinedForm formDetails;
        /// <summary>
        /// Holds the generated form view; dropdown selection finds field rows and validation labels
        /// among its direct children by ClassId.
        /// </summary>
        private StackLayout formFieldsStackLayout;
        /// <summary>
        /// Set by FormPersonsMenuCommand and cleared by the close command and by both
        /// field-generate commands.
        /// </summary>
        private bool isFormPersonsMenuVisible;
        private bool formFieldsVisibility;
        private bool formPersonSelectionVisibility;
        private ObservableCollection<UserDefinedDropDownItem> formDropdownItems;
        /// <summary>
        /// Cleared by its close command and whenever a dropdown item is chosen.
        /// </summary>
        private bool isFormDropdownItemsVisible;
        private string formDropdownItemPlaceHolder;
        private bool isContactsNotSelected;
        private bool displayFormContactsConfirmation;
        private bool isFormSuccessVisible;
        private ObservableCollection<UserDefinedFormPerson> formPersonSelectedCollection;


        /// <summary>
        /// Get Student schedule by selected cycle day
        /// </summary>
        public async Task GetStudentScheduleList(string cycleDay, int buildingSchoolLevelId, int? semesterId = null)
        {
            // A null semester id is passed through as is; the response's SelectedSemester_ID then
            // decides which semester is marked current.
            JalraTro.Models.ScheduleResults studentSchedule = await JalraTro.Models.StudentScheduleModel.GetStudentScheduleList(Student.StudentPersonGuid, buildingSchoolLevelId, semesterId);
            // Errors are reported before the status check; on a failed status none of the schedule
            // properties below are changed.
            DisplayPostError(studentSchedule.ResponseMessage);
            if (studentSchedule.ResponseMessage.IsSuccessStatusCode)
            {
                // Semesters are copied into a fresh collection, and the one whose Id matches
                // SelectedSemester_ID is flagged IsCurrent; other semesters keep whatever
                // IsCurrent value they arrived with.
                ObservableCollection<Models.Semester> semesterCollection = new ObservableCollection<Models.Semester>();
                if (studentSchedule.Semesters != null && studentSchedule.Semesters.Any())
                {
                    foreach (var x in studentSchedule.Semesters)
                    {
                        if (studentSchedule.SelectedSemester_ID == x.Id)
                        {
                            x.IsCurrent = true;
                        }
                        semesterCollection.Add(x);
                    }
                }
                SemesterScheduleRecords = semesterCollection;
                // Null when no semester was flagged current, including when the response has no
                // semesters.
                SelectedSemesterSchedule = SemesterScheduleRecords.FirstOrDefault(x => x.IsCurrent);
                if (studentSchedule.CycleDays != null && studentSchedule.CycleDays.Any())
                {
                    ObservableCollection<CycleDay> cycleDayCollection = new ObservableCollection<CycleDay>();
                    foreach (var x in studentSchedule.CycleDays)
                    {
                        cycleDayCollection.Add(new CycleDay() { Name = x });
                    }
                    // The requested cycle day becomes the selection and is taken out of the option
                    // list, so the picker only offers other days. Example: days A, B, C with
                    // cycleDay B gives options [AllDaysLabel entry, A, C] and selection B.
                    var selectedCurrentCycleDay = cycleDayCollection.Where(x => x.Name == cycleDay).FirstOrDefault();
                    if (selectedCurrentCycleDay != null)
                    {
                        cycleDayCollection.Remove(selectedCurrentCycleDay);
                    }
                    // An AllDaysLabel entry is added to the options only when a real day was
                    // matched; when nothing matched, the selection is already all days and no such
                    // option is added.
                    if (cycleDay != LocalizationResourceManager.Current.GetValue("AllDaysLabel") && selectedCurrentCycleDay != null)
                    {
                        cycleDayCollection.Insert(0, new CycleDay() { Name = LocalizationResourceManager.Current.GetValue("AllDaysLabel") });
                    }
                    // An unmatched day falls back to a new AllDaysLabel entry, so
                    // SelectedCycleDaySchedule is non-null in both branches of a successful load.
                    SelectedCycleDaySchedule = selectedCurrentCycleDay != null ? selectedCurrentCycleDay : new CycleDay() { Name = LocalizationResourceManager.Current.GetValue("AllDaysLabel") };
                    CycleDayScheduleRecords = new ObservableCollection<CycleDay>(cycleDayCollection);
                }
                else
                {
                    SelectedCycleDaySchedule = new CycleDay() { Name = LocalizationResourceManager.Current.GetValue("AllDaysLabel") };
                    // Without cycle days there is nothing to pick, so the option list is cleared
                    // and the selection is all days.
                    CycleDayScheduleRecords = null;
                }
                // Reset first so the course list stays null when the response carries no courses.
                ScheduleCourseItems = null;
                if (studentSchedule.ScheduleCourses != null && studentSchedule.ScheduleCourses.Any())
                {
                    // With a single day selected, a course is kept only when its OfferedCycleDays
                    // contains that day's name; with the AllDaysLabel entry selected, every course
                    // is kept. Example: selection B keeps a course offered on A and B but drops
                    // one offered only on C.
                    var filteredCurrentCourses = SelectedCycleDaySchedule.Name != LocalizationResourceManager.Current.GetValue("AllDaysLabel") ? studentSchedule.ScheduleCourses.Where(x => x.OfferedCycleDays.Contains(SelectedCycleDaySchedule.Name)) : studentSchedule.ScheduleCourses;
                    ScheduleCourseItems = new ObservableCollection<ScheduleCourse>(filteredCurrentCourses);
                }
            }
        }

        /// <summary>
        /// Call GetStudentScheduleList method
        /// </summary>
        public async Task GetStudentScheduleList(string cycleDay)
        {
            // The schedule state is cleared first, so a student without cycle-day entries ends
            // with empty lists rather than the previous student's schedule.
            IsBusy = true;
            ScheduleCourseItems = null;
            SelectedCycleDaySchedule = null;
            SemesterScheduleRecords = null;
            SelectedSemesterSchedule = null;
            IsStudentSearchVisible = false;
            SearchClickedIconSource = FindImageSource;
            // The schedule is requested only when the student has at least one
            // building/school-level cycle-day entry; otherwise the method only resets state and
            // toggles IsBusy.
            if (Student != null && Student.StudentBuildingSchoolLevelCycleDays != null && Student.StudentBuildingSchoolLevelCycleDays.Any())
            {
                Guid studentGuid = Student.StudentPersonGuid;
                IsShowStudentSelectionPanel = false;
                // The parent's other students, excluding the current one, feed the student
                // switcher. The switcher is shown only to parent users without search when at
                // least one other student exists.
                StudentList = ParentStudentRecords == null ? null : ParentStudentRecords.Where(x => x.StudentPersonGuid != studentGuid).ToList();
                IsNeedToVisibleStudentSelection = UserData.IsParent && !UserData.ShowSearch && StudentList != null && StudentList.Count > 0;
                // The first entry is the one loaded, and the remaining entries form the separate
                // option list, so the selected entry is not repeated there.
                StudentBuildingSchoolLevelCycleDaysForSchedule = new ObservableCollection<StudentBuildingSchoolLevelCycleDay>(Student.StudentBuildingSchoolLevelCycleDays.Skip(1));
                SelectedStudentBuildingSchoolLevelCycleDayForSchedule = Student.StudentBuildingSchoolLevelCycleDays.First();
                // The entry's own cycle day overrides the argument when it is not blank; the
                // argument is only a fallback.
                cycleDay = !string.IsNullOrWhiteSpace(SelectedStudentBuildingSchoolLevelCycleDayForSchedule.CycleDay) ? SelectedStudentBuildingSchoolLevelCycleDayForSchedule.CycleDay : cycleDay;
                // No semester id is passed, so the response's SelectedSemester_ID decides the
                // initial semester.
                await GetStudentScheduleList(cycleDay, SelectedStudentBuildingSchoolLevelCycleDayForSchedule.Building_SchoolLevel_ID, null);
            }
            IsBusy = false;
        }




        /// <summary>
        /// Contact Card Visibility
        /// </summary>
        public bool ContactViewVisibility
        {
            get { return contactViewVisibility; }
            set
            {
                contactViewVisibility = value;
                OnPropertyChanged("ContactViewVisibility");
            }
        }

        /// <summary>
        /// Call Order Visibility
        /// </summary>
        public bool CallOrderViewVisibility
        {
            get { return callOrderViewVisibility; }
            set
            {
                callOrderViewVisibility = value;
                OnPropertyChanged("CallOrderViewVisibility");
            }
        }

        /// <summary>
        /// Student Address Visibility
        /// </summary>
        public bool StudentAddressViewVisibility
        {
            get { return studentAddressViewVisibility; }
            set
            {
                studentAddressViewVisibility = value;
                OnPropertyChanged("StudentAddressViewVisibility");
            }
        }

        /// <summary>
        /// Student Contact Menus
        /// </summary>
        public ObservableCollection<ContactMenu> StudentContactMenus
        {
            get { return studentContactMenus; }
            set
            {
                studentContactMenus = value;
                OnPropertyChanged("StudentContactMenus");
            }
        }

        /// <summary>
        /// Student complete Contact information
        /// </summary>
        public StudentContact StudentContacts
        {
            get { return studentContacts; }
            set
            {
                studentContacts = value;
                OnPropertyChanged("StudentContacts");
            }
        }

        /// <summary>
        /// Selected Contact
        /// </summary>
        public Contact Contact
        {
            get { return contact; }
            set
            {
                contact = value;
                OnPropertyChanged("Contact");
            }
        }

        /// <summary>
        /// Display Icon Definitions
        /// </summary>
        public bool DisplayIconDefinitions
        {
            get { return displayIconDefinitions; }
            set
            {
                displayIconDefinitions = value;
                OnPropertyChanged("DisplayIconDefinitions");
            }
        }

        /// <summary>
        /// Command to Open Icon Definitions for Contact
        /// </summary>
        public ICommand IconDefinitionsCommand
        {
            get
            {
                // A new command instance is built on each read. The tapped contact is stored in
                // Contact before the definitions panel is shown, so the panel binds to that
                // contact.
                return new Command<Contact>((Contact contact) =>
                {
                    Contact = contact;
                    DisplayIconDefinitions = true;
                });
            }
        }

        /// <summary>
        /// Command to Close Icon Definitions
        /// </summary>
        public ICommand IconDefinitionsCloseCommand
        {
            get
            {
                return new Command(() =>
                {
                    DisplayIconDefinitions = false;
                });
            }
        }

        /// <summary>
        /// Selected Contact Menu Id
        /// </summary>
        public int SelectedContactMenuId
        {
            get { return selectedContactMenuId; }
            set
            {
                selectedContactMenuId = value;
                OnPropertyChanged("SelectedContactMenuId");
            }
        }

        /// <summary>
        /// Selected Contact Menu
        /// </summary>
        public ICommand StudentContactMenuSelectionCommand
        {
            get
            {
                return new Command<ContactMenu>((ContactMenu contactMenu) =>
                {
                    // Select mutates the existing menu objects so that only the tapped id is
                    // IsCurrent. Wrapping them in a new ObservableCollection then raises a change
                    // for the whole list.
                    StudentContactMenus = new ObservableCollection<ContactMenu>(StudentContactMenus.Select(o => { o.IsCurrent = o.ContactMenuId == contactMenu.ContactMenuId; return o; }));
                    SelectedContactMenuId = contactMenu.ContactMenuId;
                    // Ids 1, 2 and 3 map to the contacts, call-order and address views; any other
                    // id hides all three.
                    ContactViewVisibility = contactMenu.ContactMenuId == 1;
                    CallOrderViewVisibility = contactMenu.ContactMenuId == 2;
                    StudentAddressViewVisibility = contactMenu.ContactMenuId == 3;
                });
            }
        }

        /// <summary>
        /// Refresh the Student Contacts
        /// </summary>
        public ICommand StudentContactRefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    IsShowSubNavigationSelectionPanel = false;
                    DisplayIconDefinitions = false;
                    IsShowStudentSelectionPanel = false;
                    // The open panels are closed, then the contacts are reloaded with the
                    // remembered menu id, so the current tab survives the refresh.
                    await GetStudentContacts(SelectedContactMenuId);
                });
            }
        }

        /// <summary>
        /// Selected Student to get contact information
        /// </summary>
        public ICommand StudentSelectionContactCommand
        {
            get
            {
                return new Command<string>(async (string studentId) =>
                {
                    IsBusy = true;

                    IsNeedToVisibleStudentSelection = true;
                    IsShowSubNavigationSelectionPanel = false;
                    DisplayIconDefinitions = false;
                    IsShowStudentSelectionPanel = false;
                    // The Shell route embeds the student id twice; for id 42 it becomes
                    // //42/contacts/42contactslist.
                    await Shell.Current.GoToAsync($"//{studentId}/contacts/{studentId}contactslist");
                });
            }
        }

        /// <summary>
        /// Get Student Contact records for particular student
        /// </summary>
        public async Task GetStudentContacts(int selectedContactMenuId = 1)
        {
            // IsBusy is cleared at the end on each normal return, whether or not the fetch
            // succeeded.
            IsBusy = true;
            IsStudentSearchVisible = false;
            SearchClickedIconSource = FindImageSource;
            // Without a current student the card is cleared and nothing is fetched.
            if (Student != null)
            {
                // Captured before Student is replaced by the reloaded record, so the sibling list
                // excludes the requested student.
                Guid studentGuid = Student.StudentPersonGuid;
                StudentRecordList<StudentRecord> studentRecords = await StudentRecordModel.GetStudents(studentGuid);
                DisplayPostError(studentRecords.ResponseMessage);
                if (studentRecords.ResponseMessage.IsSuccessStatusCode)
                {
                    // The first returned record replaces Student, so the card and the later steps
                    // use freshly loaded data.
                    Student = studentRecords.StudentRecords.First();
                    IsShowStudentSelectionPanel = false;
                    StudentList = ParentStudentRecords == null ? null : ParentStudentRecords.Where(x => x.StudentPersonGuid != studentGuid).ToList();
                    IsNeedToVisibleStudentSelection = UserData.IsParent && !UserData.ShowSearch && StudentList != null && StudentList.Count > 0;
                    StudentRecord studentRecord = Student;
                    // Address and phone numbers fall back to the first primary contact's values.
                    // The address falls back when the student's own is null, and the phone numbers
                    // when the student's list is null or empty. With no primary contact, the
                    // fallback is null.
                    StudentContact studentContact = new StudentContact()
                    {
                        StudentFullName = studentRecord.FullName,
                        Email = studentRecord.Email,
                        StudentContacts = studentRecord.StudentContacts,
                        CallOrderList = studentRecord.StudentCallOrder,
                        StudentAddress = studentRecord.StudentAddress == null ? (studentRecord.StudentContacts == null || !studentRecord.StudentContacts.Any(x => x.IsPrimary) ? null : studentRecord.StudentContacts.Where(x => x.IsPrimary).First().Address) : studentRecord.StudentAddress,
                        StudentPhoneNumbers = studentRecord.StudentPhoneNumbers == null || !studentRecord.StudentPhoneNumbers.Any() ? (studentRecord.StudentContacts == null || !studentRecord.StudentContacts.Any(x => x.IsPrimary) ? null : studentRecord.StudentContacts.Where(x => x.IsPrimary).First().PhoneNumbers) : studentRecord.StudentPhoneNumbers
                    };
                    StudentContacts = studentContact;
                    // These ids must match the visibility checks below and in
                    // StudentContactMenuSelectionCommand; changing one means changing all.
                    List<ContactMenu> contactMenu = new List<ContactMenu>
                    {
                        new ContactMenu() { ContactMenuId = 1, Name = LocalizationResourceManager.Current.GetValue("ContactsLabel"), IsCurrent = selectedContactMenuId == 1 },
                        new ContactMenu() { ContactMenuId = 2, Name = LocalizationResourceManager.Current.GetValue("CallOrderLabel"), IsCurrent = selectedContactMenuId == 2},
                        new ContactMenu() { ContactMenuId = 3, Name = LocalizationResourceManager.Current.GetValue("StudentInfoLabel"), IsCurrent = selectedContactMenuId == 3},
                    };
                    StudentContactMenus = new ObservableCollection<ContactMenu>(contactMenu);
                    SelectedContactMenuId = selectedContactMenuId;
                    ContactViewVisibility = selectedContactMenuId == 1;
                    CallOrderViewVisibility = selectedContactMenuId == 2;
                    StudentAddressViewVisibility = selectedContactMenuId == 3;
                }
                else
                {
                    // A failed fetch clears the card but leaves the menus and visibility flags
                    // from the previous load.
                    StudentContacts = null;
                }
            }
            else
            {
                StudentContacts = null;
            }
            IsBusy = false;
        }

        /// <summary>
        /// Forms list collection
        /// </summary>
        public ObservableCollection<UserDefinedForm> FormsCollection
        {
            get { return formsCollection; }
            set
            {
                formsCollection = value;
                OnPropertyChanged("FormsCollection");
            }
        }

        /// <summary>
        /// Forms Person collection
        /// </summary>
        public ObservableCollection<UserDefinedFormPerson> FormPersonCollection
        {
            get { return formPersonCollection; }
            set
            {
                formPersonCollection = value;
                OnPropertyChanged("FormPersonCollection");
            }
        }

        /// <summary>
        /// Forms title
        /// </summary>
        public string FormsTitle
        {
            get { return formsTitle; }
            set
            {
                formsTitle = value;
                OnPropertyChanged("FormsTitle");
            }
        }

        /// <summary>
        /// Forms List View
        /// </summary>
        public bool IsFormsListVisible
        {
            get { return isFormsListVisible; }
            set
            {
                isFormsListVisible = value;
                OnPropertyChanged("IsFormsListVisible");
            }
        }

        /// <summary>
        /// Person Title
        /// </summary>
        public string PersonTitle
        {
            get { return personTitle; }
            set
            {
                personTitle = value;
                // The initials are the first two characters of the title, or its only one.
                PersonTitleInitials = !string.IsNullOrWhiteSpace(personTitle) ? personTitle.Substring(0, Math.Min(2, personTitle.Length)) : string.Empty;
                // PersonTitleInitials raises its own change before this one because it is assigned
                // through its property.
                OnPropertyChanged("PersonTitle");
            }
        }

        /// <summary>
        /// Person Title Initials
        /// </summary>
        public string PersonTitleInitials
        {
            get { return personTitleInitials; }
            set
            {
                personTitleInitials = value;
                OnPropertyChanged("PersonTitleInitials");
            }
        }

        /// <summary>
        /// Person Detail Visibility
        /// </summary>
        public bool PersonTitleVisibility
        {
            get { return personTitleVisibility; }
            set
            {
                personTitleVisibility = value;
                OnPropertyChanged("PersonTitleVisibility");
            }
        }

        /// <summary>
        /// Form details
        /// </summary>
        public UserDefinedForm FormDetails
        {
            get { return formDetails; }
            set
            {
                formDetails = value;
                OnPropertyChanged("FormDetails");
            }
        }

        /// <summary>
        /// Form fileds
        /// </summary>
        public StackLayout FormFieldsStackLayout
        {
            get { return formFieldsStackLayout; }
            set
            {
                formFieldsStackLayout = value;
                OnPropertyChanged("FormFieldsStackLayout");
            }
        }

        /// <summary>
        /// Form Person Menu
        /// </summary>
        public bool IsFormPersonsMenuVisible
        {
            get { return isFormPersonsMenuVisible; }
            set
            {
                isFormPersonsMenuVisible = value;
                OnPropertyChanged("IsFormPersonsMenuVisible");
            }
        }

        /// <summary>
        /// Person Fields Visibility
        /// </summary>
        public bool FormFieldsVisibility
        {
            get { return formFieldsVisibility; }
            set
            {
                formFieldsVisibility = value;
                OnPropertyChanged("FormFieldsVisibility");
            }
        }

        /// <summary>
        /// Person Selection List Visibility
        /// </summary>
        public bool FormPersonSelectionVisibility
        {
            get { return formPersonSelectionVisibility; }
            set
            {
                formPersonSelectionVisibility = value;
                OnPropertyChanged("FormPersonSelectionVisibility");
            }
        }

        /// <summary>
        /// Form DropDown Items
        /// </summary>
        public ObservableCollection<UserDefinedDropDownItem> FormDropdownItems
        {
            get { return formDropdownItems; }
            set
            {
                formDropdownItems = value;
                OnPropertyChanged("FormDropdownItems");
            }
        }

        /// <summary>
        /// Form Dropdown Visibility
        /// </summary>
        public bool IsFormDropdownItemsVisible
        {
            get { return isFormDropdownItemsVisible; }
            set
            {
                isFormDropdownItemsVisible = value;
                OnPropertyChanged("IsFormDropdownItemsVisible");
            }
        }


        /// <summary>
        /// Dropdown Placeholder
        /// </summary>
        public string FormDropdownItemPlaceHolder
        {
            get { return formDropdownItemPlaceHolder; }
            set
            {
                formDropdownItemPlaceHolder = value;
                OnPropertyChanged("FormDropdownItemPlaceHolder");
            }
        }


        /// <summary>
        /// Is Contacts Not Selected
        /// </summary>
        public bool IsContactsNotSelected
        {
            get { return isContactsNotSelected; }
            set
            {
                isContactsNotSelected = value;
                OnPropertyChanged("IsContactsNotSelected");
            }
        }


        /// <summary>
        /// Display Form Feedback Confirmation Flyout
        /// </summary>
        public bool DisplayFormContactsConfirmation
        {
            get { return displayFormContactsConfirmation; }
            set
            {
                displayFormContactsConfirmation = value;
                OnPropertyChanged("DisplayFormContactsConfirmation");
            }
        }

        /// <summary>
        /// Form Success Visibility
        /// </summary>
        public bool IsFormSuccessVisible
        {
            get { return isFormSuccessVisible; }
            set
            {
                isFormSuccessVisible = value;
                OnPropertyChanged("IsFormSuccessVisible");
            }
        }

        /// <summary>
        /// Forms Person Selected Collection
        /// </summary>
        public ObservableCollection<UserDefinedFormPerson> FormPersonSelectedCollection
        {
            get { return formPersonSelectedCollection; }
            set
            {
                formPersonSelectedCollection = value;
                OnPropertyChanged("FormPersonSelectedCollection");
            }
        }

        /// <summary>
        /// Load Person Selection
        /// </summary>
        public ICommand FormPersonsMenuCommand
        {
            get
            {
                return new Command<UserDefinedForm>((UserDefinedForm record) =>
                {
                    // Each person of the form is stamped in place with the form's ID, which
                    // FormFieldGenerateForPersonCommand later uses to find the owning form in
                    // FormsCollection.
                    List<UserDefinedFormPerson> formPersons = record.Persons;
                    // ToList runs the lazy Select at once, so the stamping happens here, before
                    // the collection is bound.
                    List<UserDefinedFormPerson> collection = formPersons.Select(o => { o.FormID = record.ID; return o; }).ToList();
                    FormPersonCollection = new ObservableCollection<UserDefinedFormPerson>(collection);
                    IsFormPersonsMenuVisible = true;
                });
            }
        }

        /// <summary>
        /// Close Form Person Selection Menu Command
        /// </summary>
        public ICommand FormPersonMenuCloseCommand
        {
            get
            {
                return new Command(() =>
                {
                    IsFormPersonsMenuVisible = false;
                });
            }
        }

        /// <summary>
        /// Generate form fields when the form is selected
        /// </summary>
        public ICommand FormFieldGenerateCommand
        {
            get
            {
                return new Command<UserDefinedForm>(async (UserDefinedForm form) =>
                {
                    IsBusy = true;
                    IsFormsListVisible = false;
                    IsFormPersonsMenuVisible = false;
                    // The form instance held in FormsCollection is used rather than the command
                    // argument, matched by ID. The title and current person come from its
                    // FormPersonDetail; when that is null, the title is empty and no person is
                    // current.
                    FormDetails = FormsCollection.First(x => x.ID == form.ID);
                    FormsTitle = FormDetails.Name;
                    PersonTitle = formDetails.FormPersonDetail != null ? formDetails.FormPersonDetail.PersonName : string.Empty;
                    FormDetails.CurrentSelectedPersonDetail = formDetails.FormPersonDetail;
                    PersonTitleVisibility = true;
                    FormFieldsVisibility = true;
                    // FormDetails, its CurrentSelectedPersonDetail and the titles are all set
                    // before GenerateFormFields is awaited, and IsBusy is cleared only after it
                    // completes.
                    await GenerateFormFields();
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Generate form fields based on Person
        /// </summary>
        public ICommand FormFieldGenerateForPersonCommand
        {
            get
            {
                return new Command<UserDefinedFormPerson>(async (UserDefinedFormPerson formPerson) =>
                {
                    IsBusy = true;
                    IsFormsListVisible = false;
                    IsFormPersonsMenuVisible = false;
                    // Relies on the FormID stamped by FormPersonsMenuCommand to find the owning
                    // form.
                    FormDetails = FormsCollection.First(x => x.ID == formPerson.FormID);
                    FormsTitle = FormDetails.Name;
                    // The title and current person are cleared first, so a person missing from the
                    // form leaves a blank title and no current person. When the form has no
                    // persons at all, CurrentSelectedPersonDetail keeps its previous value.
                    PersonTitle = string.Empty;
                    if (FormDetails.Persons != null && FormDetails.Persons.Any())
                    {
                        UserDefinedFormPerson formPersonDetail = FormDetails.Persons.FirstOrDefault(x => x.ID == formPerson.ID);
                        FormDetails.CurrentSelectedPersonDetail = null;
                        if (formPersonDetail != null)
                        {
                            PersonTitle = formPersonDetail.PersonName;
                            FormDetails.CurrentSelectedPersonDetail = formPersonDetail;
                        }
                    }
                    PersonTitleVisibility = true;
                    FormFieldsVisibility = true;
                    await GenerateFormFields();
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Form Dropdown Close Command
        /// </summary>
        public ICommand FormDropdownItemsCloseCommand
        {
            get
            {
                return new Command(() =>
                {
                    IsFormDropdownItemsVisible = false;
                });
            }
        }

        /// <summary>
        /// Forms Dropdown Selection
        /// </summary>
        public ICommand FormDropDownSelectionCommand
        {
            get
            {
                return new Command<UserDefinedDropDownItem>(async (UserDefinedDropDownItem formFieldData) =>
                {
                    IsFormDropdownItemsVisible = false;
                    // ClassId carries the form id and field id separated by a dot; for 12.5 the
                    // form id is 12 and the field id is 5.
                    int formId = int.Parse(formFieldData.ClassId.Split('.')[0]);
                    int formFieldId = int.Parse(formFieldData.ClassId.Split('.')[1]);
                    // The choice applies only while the matching form is the one loaded; a
                    // selection for another form is ignored entirely, including its validation
                    // label.
                    if (FormDetails != null && FormDetails.ID == formId && FormDetails.Fields != null && FormDetails.Fields.Any())
                    {
                        // The field's row is the direct child StackLayout whose ClassId equals the
                        // item's ClassId, and the value label inside it carries the same ClassId.
                        var formsSection = FormFieldsStackLayout.Children.FirstOrDefault(x => x.ClassId == formFieldData.ClassId) as StackLayout;
                        if (formsSection != null)
                        {
                            var dropDownLabel = formsSection.Children.FirstOrDefault(x => x.ClassId == formFieldData.ClassId) as Label;
                            if (dropDownLabel != null)
                            {
                                dropDownLabel.Text = formFieldData.Name;
                                // Response and ResponseDropDownID are updated on the first field
                                // with the parsed id only when the label was found, so the shown
                                // text and the stored answer change together.
                                foreach (UserDefinedFormField field in FormDetails.Fields)
                                {
                                    if (field.ID == formFieldId)
                                    {
                                        field.Response = formFieldData.Name;
                                        field.ResponseDropDownID = formFieldData.ID;
                                        break;
                                    }
                                }
                            }
                        }
                        // The validation label sits directly in the outer layout with ClassId
                        // DropDownValMsg.formId.fieldId, for example DropDownValMsg.12.5. It is
                        // looked up even when the field row was not found.
                        var labelRequiredField = FormFieldsStackLayout.Children.FirstOrDefault(x => x.ClassId == $"DropDownValMsg.{formId}.{formFieldId}") as Label;
                        if (labelRequiredField != null)
                        {
                            // The message is shown only when the chosen item's name is blank, and
                            // hidden otherwise.
                            labelRequiredField.IsVisible = formFieldData.Name == null || string.IsNullOrWhiteSpace(formFieldData.Name);
                        }
                    }
                });
            }
        }
    }
}
