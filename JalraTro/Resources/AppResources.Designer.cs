namespace JalraTro.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JalraTro.Resources.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AboutLabel {
            get {
                return ResourceManager.GetString("AboutLabel", resourceCulture);
            }
        }
        
        internal static string AbsentLabel {
            get {
                return ResourceManager.GetString("AbsentLabel", resourceCulture);
            }
        }
        
        internal static string AbsentTodayLabel {
            get {
                return ResourceManager.GetString("AbsentTodayLabel", resourceCulture);
            }
        }
        
        internal static string ActivityLabel {
            get {
                return ResourceManager.GetString("ActivityLabel", resourceCulture);
            }
        }
        
        internal static string AllAnswerSubmitLabel {
            get {
                return ResourceManager.GetString("AllAnswerSubmitLabel", resourceCulture);
            }
        }
        
        internal static string AllCoursesLabel {
            get {
                return ResourceManager.GetString("AllCoursesLabel", resourceCulture);
            }
        }
        
        internal static string AllDaysLabel {
            get {
                return ResourceManager.GetString("AllDaysLabel", resourceCulture);
            }
        }
        
        internal static string AllowLabel {
            get {
                return ResourceManager.GetString("AllowLabel", resourceCulture);
            }
        }
        
        internal static string ApplyAssignAnswerLabel {
            get {
                return ResourceManager.GetString("ApplyAssignAnswerLabel", resourceCulture);
            }
        }
        
        internal static string ArrivalLateArrivalLabel {
            get {
                return ResourceManager.GetString("ArrivalLateArrivalLabel", resourceCulture);
            }
        }
        
        internal static string ArrivedAtLabel {
            get {
                return ResourceManager.GetString("ArrivedAtLabel", resourceCulture);
            }
        }
        
        internal static string AssignmentGradedLabel {
            get {
                return ResourceManager.GetString("AssignmentGradedLabel", resourceCulture);
            }
        }
        
        internal static string AssignmentsLabel {
            get {
                return ResourceManager.GetString("AssignmentsLabel", resourceCulture);
            }
        }
        
        internal static string AttendenceLabel {
            get {
                return ResourceManager.GetString("AttendenceLabel", resourceCulture);
            }
        }
        
        internal static string AuthenticationNotSuccessful {
            get {
                return ResourceManager.GetString("AuthenticationNotSuccessful", resourceCulture);
            }
        }
        
        internal static string BackLabel {
            get {
                return ResourceManager.GetString("BackLabel", resourceCulture);
            }
        }
        
        internal static string BackToLoginLabel {
            get {
                return ResourceManager.GetString("BackToLoginLabel", resourceCulture);
            }
        }
        
        internal static string CallOrderLabel {
            get {
                return ResourceManager.GetString("CallOrderLabel", resourceCulture);
            }
        }
        
        internal static string CancelLabel {
            get {
                return ResourceManager.GetString("CancelLabel", resourceCulture);
            }
        }
        
        internal static string CheckEmailForNewPwdMsgLabel {
            get {
                return ResourceManager.GetString("CheckEmailForNewPwdMsgLabel", resourceCulture);
            }
        }
        
        internal static string CloseLabel {
            get {
                return ResourceManager.GetString("CloseLabel", resourceCulture);
            }
        }
        
        internal static string CommentsLabel {
            get {
                return ResourceManager.GetString("CommentsLabel", resourceCulture);
            }
        }
        
        internal static string ConfirmationLabel {
            get {
                return ResourceManager.GetString("ConfirmationLabel", resourceCulture);
            }
        }
        
        internal static string ConfirmLabel {
            get {
                return ResourceManager.GetString("ConfirmLabel", resourceCulture);
            }
        }
        
        internal static string ContactDistrictMsgLabel {
            get {
                return ResourceManager.GetString("ContactDistrictMsgLabel", resourceCulture);
            }
        }
        
        internal static string ContactSchoolHelpMsgLabel {
            get {
                return ResourceManager.GetString("ContactSchoolHelpMsgLabel", resourceCulture);
            }
        }
        
        internal static string ContactsLabel {
            get {
                return ResourceManager.GetString("ContactsLabel", resourceCulture);
            }
        }
        
        internal static string ContinueLabel {
            get {
                return ResourceManager.GetString("ContinueLabel", resourceCulture);
            }
        }
        
        internal static string CouldNotOpenAppStoreMsgLabel {
            get {
                return ResourceManager.GetString("CouldNotOpenAppStoreMsgLabel", resourceCulture);
            }
        }
        
        internal static string CouldNotOpenGooglePlayStoreMsgLebel {
            get {
                return ResourceManager.GetString("CouldNotOpenGooglePlayStoreMsgLebel", resourceCulture);
            }
        }
        
        internal static string CourseAttendanceLabel {
            get {
                return ResourceManager.GetString("CourseAttendanceLabel", resourceCulture);
            }
        }
        
        internal static string CurrentLocationLabel {
            get {
                return ResourceManager.GetString("CurrentLocationLabel", resourceCulture);
            }
        }
        
        internal static string CurrentVersionAppLabel {
            get {
                return ResourceManager.GetString("CurrentVersionAppLabel", resourceCulture);
            }
        }
        
        internal static string CustodyAlertLabel {
            get {
                return ResourceManager.GetString("CustodyAlertLabel", resourceCulture);
            }
        }
        
        internal static string CycleDayLabel {
            get {
                return ResourceManager.GetString("CycleDayLabel", resourceCulture);
            }
        }
        
        internal static string DailyAttendanceLabel {
            get {
                return ResourceManager.GetString("DailyAttendanceLabel", resourceCulture);
            }
        }
        
        internal static string DailyNotesLabel {
            get {
                return ResourceManager.GetString("DailyNotesLabel", resourceCulture);
            }
        }
        
        internal static string DescriptorDetailLabel {
            get {
                return ResourceManager.GetString("DescriptorDetailLabel", resourceCulture);
            }
        }
        
        internal static string DirectNotificationLabel {
            get {
                return ResourceManager.GetString("DirectNotificationLabel", resourceCulture);
            }
        }
        
        internal static string DiscussionLabel {
            get {
                return ResourceManager.GetString("DiscussionLabel", resourceCulture);
            }
        }
        
        internal static string DontAllowLabel {
            get {
                return ResourceManager.GetString("DontAllowLabel", resourceCulture);
            }
        }
        
        internal static string DontHaveRightsToViewMsgLabel {
            get {
                return ResourceManager.GetString("DontHaveRightsToViewMsgLabel", resourceCulture);
            }
        }
        
        internal static string DontKnowUrlMsgLabel {
            get {
                return ResourceManager.GetString("DontKnowUrlMsgLabel", resourceCulture);
            }
        }
        
        internal static string DueLabel {
            get {
                return ResourceManager.GetString("DueLabel", resourceCulture);
            }
        }
        
        internal static string DueTodayLabel {
            get {
                return ResourceManager.GetString("DueTodayLabel", resourceCulture);
            }
        }
        
        internal static string EmailLabel {
            get {
                return ResourceManager.GetString("EmailLabel", resourceCulture);
            }
        }
        
        internal static string EnglishLanguageLabel {
            get {
                return ResourceManager.GetString("EnglishLanguageLabel", resourceCulture);
            }
        }
        
        internal static string EnterYourMailReceivePasswordMsgLabel {
            get {
                return ResourceManager.GetString("EnterYourMailReceivePasswordMsgLabel", resourceCulture);
            }
        }
        
        internal static string ErrorLabel {
            get {
                return ResourceManager.GetString("ErrorLabel", resourceCulture);
            }
        }
        
        internal static string FinalGradeLabel {
            get {
                return ResourceManager.GetString("FinalGradeLabel", resourceCulture);
            }
        }
        
        internal static string ForgotPasswordLabel {
            get {
                return ResourceManager.GetString("ForgotPasswordLabel", resourceCulture);
            }
        }
        
        internal static string FormLabel {
            get {
                return ResourceManager.GetString("FormLabel", resourceCulture);
            }
        }
        
        internal static string GoToLoginLabel {
            get {
                return ResourceManager.GetString("GoToLoginLabel", resourceCulture);
            }
        }
        
        internal static string GradeBookAverageLabel {
            get {
                return ResourceManager.GetString("GradeBookAverageLabel", resourceCulture);
            }
        }
        
        internal static string GradeBookAverageTitleLabel {
            get {
                return ResourceManager.GetString("GradeBookAverageTitleLabel", resourceCulture);
            }
        }
        
        internal static string GradeLabel {
            get {
                return ResourceManager.GetString("GradeLabel", resourceCulture);
            }
        }
        
        internal static string GradeTeacherPageLabel {
            get {
                return ResourceManager.GetString("GradeTeacherPageLabel", resourceCulture);
            }
        }
        
        internal static string HelpLabel {
            get {
                return ResourceManager.GetString("HelpLabel", resourceCulture);
            }
        }
        
        internal static string HideOtherLocationLabel {
            get {
                return ResourceManager.GetString("HideOtherLocationLabel", resourceCulture);
            }
        }
        
        internal static string HomeLabel {
            get {
                return ResourceManager.GetString("HomeLabel", resourceCulture);
            }
        }
        
        internal static string IconDefinationLabel {
            get {
                return ResourceManager.GetString("IconDefinationLabel", resourceCulture);
            }
        }
        
        internal static string IdentityServerAuthenticationUnavailableMsgLabel {
            get {
                return ResourceManager.GetString("IdentityServerAuthenticationUnavailableMsgLabel", resourceCulture);
            }
        }
        
        internal static string IgnoreLabel {
            get {
                return ResourceManager.GetString("IgnoreLabel", resourceCulture);
            }
        }
        
        internal static string InvalidEmailFormatMsgLabel {
            get {
                return ResourceManager.GetString("InvalidEmailFormatMsgLabel", resourceCulture);
            }
        }
        
        internal static string InvalidPhoneFormatMsgLabel {
            get {
                return ResourceManager.GetString("InvalidPhoneFormatMsgLabel", resourceCulture);
            }
        }
        
        internal static string InvalidURLValMsgLabel {
            get {
                return ResourceManager.GetString("InvalidURLValMsgLabel", resourceCulture);
            }
        }
        
        internal static string LastMessageLabel {
            get {
                return ResourceManager.GetString("LastMessageLabel", resourceCulture);
            }
        }
        
        internal static string LeftAtLabel {
            get {
                return ResourceManager.GetString("LeftAtLabel", resourceCulture);
            }
        }
        
        internal static string LeftEarlyDismissalLabel {
            get {
                return ResourceManager.GetString("LeftEarlyDismissalLabel", resourceCulture);
            }
        }
        
        internal static string LoggingProcessLabel {
            get {
                return ResourceManager.GetString("LoggingProcessLabel", resourceCulture);
            }
        }
        
        internal static string LoginHelpLabel {
            get {
                return ResourceManager.GetString("LoginHelpLabel", resourceCulture);
            }
        }
        
        internal static string LogInLabel {
            get {
                return ResourceManager.GetString("LogInLabel", resourceCulture);
            }
        }
        
        internal static string LoginTitleLabel {
            get {
                return ResourceManager.GetString("LoginTitleLabel", resourceCulture);
            }
        }
        
        internal static string LoginUnsuccessfullMsgLabel {
            get {
                return ResourceManager.GetString("LoginUnsuccessfullMsgLabel", resourceCulture);
            }
        }
        
        internal static string LogoutLabel {
            get {
                return ResourceManager.GetString("LogoutLabel", resourceCulture);
            }
        }
        
        internal static string MarkingPeriodGradeLabel {
            get {
                return ResourceManager.GetString("MarkingPeriodGradeLabel", resourceCulture);
            }
        }
        
        internal static string MarkingPeriodGradeTitleLabel {
            get {
                return ResourceManager.GetString("MarkingPeriodGradeTitleLabel", resourceCulture);
            }
        }
        
        internal static string MessageLabel {
            get {
                return ResourceManager.GetString("MessageLabel", resourceCulture);
            }
        }
        
        internal static string MessagesLabel {
            get {
                return ResourceManager.GetString("MessagesLabel", resourceCulture);
            }
        }
        
        internal static string MicrosoftAuthenticationUnavailableMsgLabel {
            get {
                return ResourceManager.GetString("MicrosoftAuthenticationUnavailableMsgLabel", resourceCulture);
            }
        }
        
        internal static string SolnolioAllRightReservedMsgLabel {
            get {
                return ResourceManager.GetString("SolnolioAllRightReservedMsgLabel", resourceCulture);
            }
        }
        
        internal static string MobileAppAccessNotEnableMsgLabel {
            get {
                return ResourceManager.GetString("MobileAppAccessNotEnableMsgLabel", resourceCulture);
            }
        }
        
        internal static string MyStudentsLabel {
            get {
                return ResourceManager.GetString("MyStudentsLabel", resourceCulture);
            }
        }
        
        internal static string NewLabel {
            get {
                return ResourceManager.GetString("NewLabel", resourceCulture);
            }
        }
        
        internal static string NewUpdateAvailableLabel {
            get {
                return ResourceManager.GetString("NewUpdateAvailableLabel", resourceCulture);
            }
        }
        
        internal static string NewUpdateAvailableMsgLabel {
            get {
                return ResourceManager.GetString("NewUpdateAvailableMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoAccessLabel {
            get {
                return ResourceManager.GetString("NoAccessLabel", resourceCulture);
            }
        }
        
        internal static string NoAssignmentDataMsgLabel {
            get {
                return ResourceManager.GetString("NoAssignmentDataMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoAssignmentsToDisplayForLabel {
            get {
                return ResourceManager.GetString("NoAssignmentsToDisplayForLabel", resourceCulture);
            }
        }
        
        internal static string NoAttendanceDataMsgLabel {
            get {
                return ResourceManager.GetString("NoAttendanceDataMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoAttendanceRecordMsgLabel {
            get {
                return ResourceManager.GetString("NoAttendanceRecordMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoCallOrderMsgLabel {
            get {
                return ResourceManager.GetString("NoCallOrderMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoContactRecordFoundMsgLabel {
            get {
                return ResourceManager.GetString("NoContactRecordFoundMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoContactsSelectedMsgLabel {
            get {
                return ResourceManager.GetString("NoContactsSelectedMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoCourseAttendanceMsgLabel {
            get {
                return ResourceManager.GetString("NoCourseAttendanceMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoCycleDayDataAvaialbleMsgLabel {
            get {
                return ResourceManager.GetString("NoCycleDayDataAvaialbleMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoDailyAttendanceMsgLabel {
            get {
                return ResourceManager.GetString("NoDailyAttendanceMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoDailyNotesFoundMsgLabel {
            get {
                return ResourceManager.GetString("NoDailyNotesFoundMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoDataAvailableForViewMsgLabel {
            get {
                return ResourceManager.GetString("NoDataAvailableForViewMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoFormsAvailableMsgLabel {
            get {
                return ResourceManager.GetString("NoFormsAvailableMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoGradeToDisplayForMsgLabel {
            get {
                return ResourceManager.GetString("NoGradeToDisplayForMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoMessageFoundMsgLabel {
            get {
                return ResourceManager.GetString("NoMessageFoundMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoParticipantFoundMsgLabel {
            get {
                return ResourceManager.GetString("NoParticipantFoundMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoPeriodAbsenceMsgLabel {
            get {
                return ResourceManager.GetString("NoPeriodAbsenceMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoScheduleDisplayMsgLabel {
            get {
                return ResourceManager.GetString("NoScheduleDisplayMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoStudentFoundMsgLabel {
            get {
                return ResourceManager.GetString("NoStudentFoundMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoTeacherNoteFoundMsgLabel {
            get {
                return ResourceManager.GetString("NoTeacherNoteFoundMsgLabel", resourceCulture);
            }
        }
        
        internal static string NoTeacherRecordFoundMsgLabel {
            get {
                return ResourceManager.GetString("NoTeacherRecordFoundMsgLabel", resourceCulture);
            }
        }
        
        internal static string NotesLabel {
            get {
                return ResourceManager.GetString("NotesLabel", resourceCulture);
            }
        }
        
        internal static string NoThanksLabel {
            get {
                return ResourceManager.GetString("NoThanksLabel", resourceCulture);
            }
        }
        
        internal static string NotificationConfigurationMsgLabel {
            get {
                return ResourceManager.GetString("NotificationConfigurationMsgLabel", resourceCulture);
            }
        }
        
        internal static string NotificationDisabledSettingMsgLabel {
            get {
                return ResourceManager.GetString("NotificationDisabledSettingMsgLabel", resourceCulture);
            }
        }
        
        internal static string NotificationLabel {
            get {
                return ResourceManager.GetString("NotificationLabel", resourceCulture);
            }
        }
        
        internal static string OkayLabel {
            get {
                return ResourceManager.GetString("OkayLabel", resourceCulture);
            }
        }
        
        internal static string OrLabel {
            get {
                return ResourceManager.GetString("OrLabel", resourceCulture);
            }
        }
        
        internal static string ParentPortalLabel {
            get {
                return ResourceManager.GetString("ParentPortalLabel", resourceCulture);
            }
        }
        
        internal static string ParticipantLabel {
            get {
                return ResourceManager.GetString("ParticipantLabel", resourceCulture);
            }
        }
        
        internal static string PasswordLabel {
            get {
                return ResourceManager.GetString("PasswordLabel", resourceCulture);
            }
        }
        
        internal static string PickUpLabel {
            get {
                return ResourceManager.GetString("PickUpLabel", resourceCulture);
            }
        }
        
        internal static string PleaseEnterURLMsgLabel {
            get {
                return ResourceManager.GetString("PleaseEnterURLMsgLabel", resourceCulture);
            }
        }
        
        internal static string PleaseEnterValidEmailAddressMsgLabel {
            get {
                return ResourceManager.GetString("PleaseEnterValidEmailAddressMsgLabel", resourceCulture);
            }
        }
        
        internal static string PleaseEnterValidUsernameAndPwdMsgLabel {
            get {
                return ResourceManager.GetString("PleaseEnterValidUsernameAndPwdMsgLabel", resourceCulture);
            }
        }
        
        internal static string PortalAccessNotEnableMsgLabel {
            get {
                return ResourceManager.GetString("PortalAccessNotEnableMsgLabel", resourceCulture);
            }
        }
        
        internal static string PreferencesLabel {
            get {
                return ResourceManager.GetString("PreferencesLabel", resourceCulture);
            }
        }
        
        internal static string PrimaryLabel {
            get {
                return ResourceManager.GetString("PrimaryLabel", resourceCulture);
            }
        }
        
        internal static string ReceiveMailLabel {
            get {
                return ResourceManager.GetString("ReceiveMailLabel", resourceCulture);
            }
        }
        
        internal static string ReceivePushNotificationLabel {
            get {
                return ResourceManager.GetString("ReceivePushNotificationLabel", resourceCulture);
            }
        }
        
        internal static string ReplyLabel {
            get {
                return ResourceManager.GetString("ReplyLabel", resourceCulture);
            }
        }
        
        internal static string RequiredFieldValMsgLabel {
            get {
                return ResourceManager.GetString("RequiredFieldValMsgLabel", resourceCulture);
            }
        }
        
        internal static string RequiredFieldWithDropdownValMsgLabel {
            get {
                return ResourceManager.GetString("RequiredFieldWithDropdownValMsgLabel", resourceCulture);
            }
        }
        
        internal static string RestrcitedViewLabel {
            get {
                return ResourceManager.GetString("RestrcitedViewLabel", resourceCulture);
            }
        }
        
        internal static string RetryLabel {
            get {
                return ResourceManager.GetString("RetryLabel", resourceCulture);
            }
        }
        
        internal static string ReturnToFormsLabel {
            get {
                return ResourceManager.GetString("ReturnToFormsLabel", resourceCulture);
            }
        }
        
        internal static string SaveAndContinueLabel {
            get {
                return ResourceManager.GetString("SaveAndContinueLabel", resourceCulture);
            }
        }
        
        internal static string ScheduleLabel {
            get {
                return ResourceManager.GetString("ScheduleLabel", resourceCulture);
            }
        }
        
        internal static string SchoolToolLikeSendToMsgLabel {
            get {
                return ResourceManager.GetString("SchoolToolLikeSendToMsgLabel", resourceCulture);
            }
        }
        
        internal static string SchoolToolNotAvailableMsgLabel {
            get {
                return ResourceManager.GetString("SchoolToolNotAvailableMsgLabel", resourceCulture);
            }
        }
        
        internal static string SchoolToolTitleLabel {
            get {
                return ResourceManager.GetString("SchoolToolTitleLabel", resourceCulture);
            }
        }
        
        internal static string SchoolYearLabel {
            get {
                return ResourceManager.GetString("SchoolYearLabel", resourceCulture);
            }
        }
        
        internal static string SelectLanguageLabel {
            get {
                return ResourceManager.GetString("SelectLanguageLabel", resourceCulture);
            }
        }
        
        internal static string SelectOneLabel {
            get {
                return ResourceManager.GetString("SelectOneLabel", resourceCulture);
            }
        }
        
        internal static string SettingsLabel {
            get {
                return ResourceManager.GetString("SettingsLabel", resourceCulture);
            }
        }
        
        internal static string ShowAllCourseAttendenceLabel {
            get {
                return ResourceManager.GetString("ShowAllCourseAttendenceLabel", resourceCulture);
            }
        }
        
        internal static string ShowOtherLocationLabel {
            get {
                return ResourceManager.GetString("ShowOtherLocationLabel", resourceCulture);
            }
        }
        
        internal static string SignInWithGoogleLabel {
            get {
                return ResourceManager.GetString("SignInWithGoogleLabel", resourceCulture);
            }
        }
        
        internal static string SignInWithMicrosoftLabel {
            get {
                return ResourceManager.GetString("SignInWithMicrosoftLabel", resourceCulture);
            }
        }
        
        internal static string SpanishLanguageLabel {
            get {
                return ResourceManager.GetString("SpanishLanguageLabel", resourceCulture);
            }
        }
        
        internal static string StayLoggedOnLabel {
            get {
                return ResourceManager.GetString("StayLoggedOnLabel", resourceCulture);
            }
        }
        
        internal static string StudentFoundMsgLabel {
            get {
                return ResourceManager.GetString("StudentFoundMsgLabel", resourceCulture);
            }
        }
        
        internal static string StudentHomeLabel {
            get {
                return ResourceManager.GetString("StudentHomeLabel", resourceCulture);
            }
        }
        
        internal static string StudentIDLabel {
            get {
                return ResourceManager.GetString("StudentIDLabel", resourceCulture);
            }
        }
        
        internal static string StudentInfoLabel {
            get {
                return ResourceManager.GetString("StudentInfoLabel", resourceCulture);
            }
        }
        
        internal static string StudentSearchLabel {
            get {
                return ResourceManager.GetString("StudentSearchLabel", resourceCulture);
            }
        }
        
        internal static string StudentsFoundMsgLabel {
            get {
                return ResourceManager.GetString("StudentsFoundMsgLabel", resourceCulture);
            }
        }
        
        internal static string SubmitLabel {
            get {
                return ResourceManager.GetString("SubmitLabel", resourceCulture);
            }
        }
        
        internal static string SuccessFormSubmitMsgLabel {
            get {
                return ResourceManager.GetString("SuccessFormSubmitMsgLabel", resourceCulture);
            }
        }
        
        internal static string SucessLabel {
            get {
                return ResourceManager.GetString("SucessLabel", resourceCulture);
            }
        }
        
        internal static string TeacherNoteLabel {
            get {
                return ResourceManager.GetString("TeacherNoteLabel", resourceCulture);
            }
        }
        
        internal static string TodayCycleDayLabel {
            get {
                return ResourceManager.GetString("TodayCycleDayLabel", resourceCulture);
            }
        }
        
        internal static string TodayLabel {
            get {
                return ResourceManager.GetString("TodayLabel", resourceCulture);
            }
        }
        
        internal static string TypeHereLabel {
            get {
                return ResourceManager.GetString("TypeHereLabel", resourceCulture);
            }
        }
        
        internal static string UnsuccessfulLabel {
            get {
                return ResourceManager.GetString("UnsuccessfulLabel", resourceCulture);
            }
        }
        
        internal static string UpdateNowLabel {
            get {
                return ResourceManager.GetString("UpdateNowLabel", resourceCulture);
            }
        }
        
        internal static string UpdateRequiredLabel {
            get {
                return ResourceManager.GetString("UpdateRequiredLabel", resourceCulture);
            }
        }
        
        internal static string UpdateRequiredMsgLabel {
            get {
                return ResourceManager.GetString("UpdateRequiredMsgLabel", resourceCulture);
            }
        }
        
        internal static string UrlValidationMsgLabel {
            get {
                return ResourceManager.GetString("UrlValidationMsgLabel", resourceCulture);
            }
        }
        
        internal static string UserNameLabel {
            get {
                return ResourceManager.GetString("UserNameLabel", resourceCulture);
            }
        }
        
        internal static string VersionDiscrepancyLabel {
            get {
                return ResourceManager.GetString("VersionDiscrepancyLabel", resourceCulture);
            }
        }
        
        internal static string VersionDiscrepancyMsgLabel {
            get {
                return ResourceManager.GetString("VersionDiscrepancyMsgLabel", resourceCulture);
            }
        }
        
        internal static string ViewAllLabel {
            get {
                return ResourceManager.GetString("ViewAllLabel", resourceCulture);
            }
        }
        
        internal static string ViewMoreLabel {
            get {
                return ResourceManager.GetString("ViewMoreLabel", resourceCulture);
            }
        }
        
        internal static string WelcomeSchooltoolMsgLabel {
            get {
                return ResourceManager.GetString("WelcomeSchooltoolMsgLabel", resourceCulture);
            }
        }
        
        internal static string YouNotHaveAnyDiscussionsMsgLabel {
            get {
                return ResourceManager.GetString("YouNotHaveAnyDiscussionsMsgLabel", resourceCulture);
            }
        }
        
        internal static string YouNotHaveNotificationMsgLabel {
            get {
                return ResourceManager.GetString("YouNotHaveNotificationMsgLabel", resourceCulture);
            }
        }
    }
}
