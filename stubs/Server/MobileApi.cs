// Stand-in for the school server's mobile Web API (/WebAPI.mvc/Mobile/JalraTro/*): every answer is computed from the school's records.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JalraTro.Server.Models;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalraTro.Server
{
    /// <summary>
    /// One call: its JSON body (names matched case-insensitively) and the signed-in person.
    /// </summary>
    public class ApiRequest
    {
        public ApiRequest(HttpContext context, JObject body)
        {
            Context = context;
            Body = body;
        }

        public HttpContext Context { get; }
        public JObject Body { get; }
        public Person Person { get; set; }

        public JToken Get(string name)
        {
            JToken value = Body.GetValue(name, StringComparison.OrdinalIgnoreCase);
            return value == null || value.Type == JTokenType.Null ? null : value;
        }

        public T Value<T>(string name)
        {
            JToken value = Get(name);
            if (value == null)
            {
                return default(T);
            }
            try
            {
                return value.ToObject<T>();
            }
            catch (Exception ex) when (ex is JsonException || ex is FormatException || ex is ArgumentException || ex is InvalidCastException)
            {
                throw new ApiException(400, "Bad Request: " + name + " is not valid");
            }
        }

        public string String(string name) => Value<string>(name);
        public int? Int(string name) => Value<int?>(name);
        public bool? Bool(string name) => Value<bool?>(name);
        public Guid? Guid(string name) => Value<Guid?>(name);
        public DateTime? Date(string name) => Value<DateTime?>(name);
    }

    public class MobileApi
    {
        readonly SchoolState state;
        readonly SchoolData data;
        readonly Dictionary<string, (bool Authed, Func<ApiRequest, object> Handler)> endpoints;

        public MobileApi(SchoolState state)
        {
            this.state = state;
            data = state.Data;
            endpoints = new Dictionary<string, (bool, Func<ApiRequest, object>)>(StringComparer.OrdinalIgnoreCase)
            {
                ["GetSchoolToolApplicationInfo"] = (false, GetSchoolToolApplicationInfo),
                ["AppLogin"] = (false, AppLogin),
                ["Login"] = (true, Login),
                ["ResetPassword"] = (false, ResetPassword),
                ["Home"] = (true, Home),
                ["Students"] = (true, Students),
                ["Search"] = (true, Search),
                ["Grades"] = (true, Grades),
                ["Assignments"] = (true, Assignments),
                ["Schedule"] = (true, Schedule),
                ["Attendance"] = (true, Attendance),
                ["Notifications"] = (true, Notifications),
                ["Discussions"] = (true, Discussions),
                ["Discussion"] = (true, Discussion),
                ["DiscussionReply"] = (true, DiscussionReply),
                ["DiscussionRead"] = (true, DiscussionRead),
                ["GetUserDefinedForms"] = (true, GetUserDefinedForms),
                ["SaveUserDefinedForm"] = (true, SaveUserDefinedForm),
                ["Register"] = (true, Register)
            };
        }

        public async Task Handle(HttpContext context, string name)
        {
            if (!endpoints.TryGetValue(name, out var endpoint))
            {
                await SchoolServer.Fail(context, 404, "Not Found: no such call " + name);
                return;
            }
            if (!HttpMethods.IsPost(context.Request.Method))
            {
                await SchoolServer.Fail(context, 405, "Method Not Allowed: use POST");
                return;
            }
            string text;
            using (var reader = new StreamReader(context.Request.Body))
            {
                text = await reader.ReadToEndAsync();
            }
            object result;
            try
            {
                var request = new ApiRequest(context, ParseBody(text));
                lock (state)
                {
                    if (endpoint.Authed)
                    {
                        request.Person = Authenticate(context.Request.Headers.Authorization.ToString());
                    }
                    result = endpoint.Handler(request);
                }
            }
            catch (ApiException ex)
            {
                await SchoolServer.Fail(context, ex.Status, ex.Message);
                return;
            }
            await SchoolServer.WriteJson(context, result);
        }

        // An empty body, "" or {} all mean "no parameters".
        static JObject ParseBody(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return new JObject();
            }
            JToken token;
            try
            {
                // Date-looking strings stay text (a message or an answer may look like a date).
                using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
                {
                    token = JToken.ReadFrom(reader);
                }
            }
            catch (JsonException)
            {
                throw new ApiException(400, "Bad Request: the body is not JSON");
            }
            if (token is JObject body)
            {
                return body;
            }
            if (token.Type == JTokenType.String && string.IsNullOrEmpty((string)token) || token.Type == JTokenType.Null)
            {
                return new JObject();
            }
            throw new ApiException(400, "Bad Request: the body is not a JSON object");
        }

        /// <summary>
        /// Accepts "Bearer {access token}" from the identity server, or the exact
        /// "{Key} {PersonGuid}:{encoded password}" header of a login this server answered.
        /// </summary>
        Person Authenticate(string header)
        {
            if (string.IsNullOrWhiteSpace(header))
            {
                throw new ApiException(401, "Unauthorized: please log in");
            }
            Guid personGuid;
            if (header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                if (!state.AccessTokens.TryGetValue(header.Substring(7).Trim(), out AccessGrant grant) || grant.Expires <= DateTime.Now)
                {
                    throw new ApiException(401, "Unauthorized: the sign-in has expired, please log in again");
                }
                personGuid = grant.PersonGuid;
            }
            else if (!state.Sessions.TryGetValue(header, out personGuid))
            {
                throw new ApiException(401, "Unauthorized: the session is not known, please log in again");
            }
            return data.FindPerson(personGuid) ?? throw new ApiException(401, "Unauthorized: the account no longer exists");
        }

        // ---- Login ----

        object GetSchoolToolApplicationInfo(ApiRequest request)
        {
            Settings settings = data.Settings;
            if (!string.Equals(request.String("ExpectedSchoolToolApplicationGuid"), settings.ApplicationGuid, StringComparison.OrdinalIgnoreCase))
            {
                throw new ApiException(400, "This server does not serve this application");
            }
            string authority = IdentityServer.Authority(request.Context);
            return new ApplicationInfo
            {
                Status = System.Net.HttpStatusCode.OK,
                AllowGoogleLogin = settings.AllowGoogleLogin,
                AllowMicrosoftLogin = settings.AllowMicrosoftLogin,
                ShowForgotPassword = settings.ShowForgotPassword,
                IdentityServerAuthority = settings.IdentityServer ? authority : null,
                IdentityServerUri = settings.AllowMicrosoftLogin ? authority : null,
                VersioningInfo = new VersioningInfo
                {
                    CurrentSchoolToolVersion = settings.VersioningInfo.CurrentSchoolToolVersion,
                    LowestAppVersionCompatible = settings.VersioningInfo.LowestAppVersionCompatible
                }
            };
        }

        object AppLogin(ApiRequest request)
        {
            string userName = request.String("username") ?? string.Empty;
            string password = request.String("password") ?? string.Empty;
            string header;
            Person person;
            if (request.Bool("googleLogin") == true)
            {
                if (!data.Settings.AllowGoogleLogin)
                {
                    return Refused("Google sign-in is not allowed at this school.");
                }
                string email = Credentials.VerifyGoogleToken(request.String("googleToken"), state.GoogleKey, out string error);
                if (email == null)
                {
                    return Refused("Google sign-in failed: " + error + ".");
                }
                person = data.People.FirstOrDefault(p => string.Equals(p.Email, email, StringComparison.OrdinalIgnoreCase));
                if (person == null || (userName.Length > 0 && !string.Equals(userName, email, StringComparison.OrdinalIgnoreCase)))
                {
                    return Refused("No account at this school uses the Google account " + email + ".");
                }
                header = data.Settings.Key + " " + person.PersonGuid + ":";
            }
            else
            {
                person = data.FindPerson(userName);
                if (person == null || string.IsNullOrEmpty(person.Password) || password.Length == 0 || Credentials.EncodePassword(person.Password) != password)
                {
                    return Refused("The user name or password is incorrect.||Please check them and try again.");
                }
                header = data.Settings.Key + " " + person.PersonGuid + ":" + password;
            }
            state.Sessions[header] = person.PersonGuid;
            return LoginResultsFor(person, request.String("notificationHubToken"));
        }

        static LoginResults Refused(string message)
        {
            return new LoginResults { LoggedIn = false, Message = message };
        }

        object Login(ApiRequest request)
        {
            return LoginResultsFor(request.Person, request.String("notificationHubToken"));
        }

        LoginResults LoginResultsFor(Person person, string deviceIdentifier)
        {
            DeviceData device = FindDevice(person, deviceIdentifier);
            List<DiscussionData> discussions = DiscussionsOf(person).ToList();
            return new LoginResults
            {
                LoggedIn = true,
                Message = string.Empty,
                Timeout = person.Timeout,
                Key = data.Settings.Key,
                PersonGuid = person.PersonGuid.ToString(),
                NewAccount = device == null,
                ShowDiscussions = discussions.Count > 0,
                HasDiscussions = discussions.Count > 0,
                MyNotificationDiscussionCount = discussions.Sum(d => Unread(d, person)),
                PushNotifications = device?.PushNotifications ?? false,
                PushAssignmentGraded = device?.PushAssignmentGraded ?? false,
                PushMarkingPeriodGrades = device?.PushMarkingPeriodGrades ?? false,
                PushDirectNotification = device?.PushDirectNotification ?? false,
                PushDailyAttendanceNotification = device?.PushDailyAttendanceNotification ?? false
            };
        }

        DeviceData FindDevice(Person person, string deviceIdentifier)
        {
            if (string.IsNullOrEmpty(deviceIdentifier))
            {
                return null;
            }
            return data.Devices.LastOrDefault(d => string.Equals(d.UserName, person.UserName, StringComparison.OrdinalIgnoreCase)
                && (string.Equals(d.DeviceIdentifier, deviceIdentifier, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(d.NotificationHubToken, deviceIdentifier, StringComparison.OrdinalIgnoreCase)));
        }

        object ResetPassword(ApiRequest request)
        {
            string name = (request.String("UserName") ?? string.Empty).Trim();
            if (name.Length == 0)
            {
                return new ForgotPasswordResults { IsSent = false, Message = "Please enter the e-mail address of your account." };
            }
            Person person = data.People.FirstOrDefault(p => string.Equals(p.Email, name, StringComparison.OrdinalIgnoreCase)) ?? data.FindPerson(name);
            if (person == null)
            {
                return new ForgotPasswordResults { IsSent = false, Message = "No account was found for " + name + "." };
            }
            if (string.IsNullOrEmpty(person.Email))
            {
                return new ForgotPasswordResults { IsSent = false, Message = "No e-mail address is on file for this account. Please contact the school." };
            }
            string mail = person.Email + ": Hello " + person.FullName + ", follow the link in this e-mail to choose a new password for " + person.UserName + ".";
            state.SentMail.Add(mail);
            Console.WriteLine("[server] password reset e-mail sent to " + mail);
            return new ForgotPasswordResults { IsSent = true, Message = "An e-mail with instructions to reset your password was sent to " + person.Email + "." };
        }

        // ---- Home and students ----

        object Home(ApiRequest request)
        {
            Person person = request.Person;
            var students = new List<StudentRecord>();
            if (person.PersonType.HasFlag(PersonType.Student))
            {
                Student self = data.FindStudent(person.PersonGuid);
                if (self != null)
                {
                    students.Add(Record(self));
                }
            }
            if (person.PersonType.HasFlag(PersonType.Parent))
            {
                students.AddRange(person.Children.Select(data.FindStudent).Where(s => s != null).Select(Record));
            }
            var buildings = new List<BuildingSchoolLevelCycleDay>();
            if (person.PersonType.HasFlag(PersonType.Faculty))
            {
                buildings = data.Courses.Where(c => c.Faculty.Contains(person.UserName, StringComparer.OrdinalIgnoreCase))
                    .Select(c => c.Building_SchoolLevel_ID).Distinct().OrderBy(id => id)
                    .Select(data.FindBuilding).Where(b => b != null)
                    .Select(b => new BuildingSchoolLevelCycleDay { Building = b.Building, SchoolLevel = b.SchoolLevel, CycleDay = b.CycleDay, Building_SchoolLevel_ID = b.Building_SchoolLevel_ID })
                    .ToList();
            }
            List<FormPersonData> forms = data.Forms.SelectMany(f => f.Persons).Where(fp => FormVisible(fp, person)).ToList();
            return new HomeResults
            {
                FirstName = person.FirstName,
                MiddleName = person.MiddleName,
                LastName = person.LastName,
                PersonType = person.PersonType,
                Messages = person.Messages.Select(m => new Message { ID = m.ID, MessageText = m.MessageText }).ToList(),
                BuildingSchoolLevelCycleDays = buildings,
                Students = students,
                ShowForms = forms.Count > 0,
                TotalFormsDueCount = forms.Count(fp => fp.LastSubmitted == null),
                HasFormsRequired = forms.Any(fp => fp.Required && fp.LastSubmitted == null)
            };
        }

        object Students(ApiRequest request)
        {
            return new List<StudentRecord> { Record(VisibleStudent(request, "StudentGuid")) };
        }

        object Search(ApiRequest request)
        {
            Person person = request.Person;
            if (!person.PersonType.HasFlag(PersonType.Faculty))
            {
                throw new ApiException(403, "Forbidden: only faculty can search for students");
            }
            string text = (request.String("search") ?? string.Empty).Trim();
            List<StudentRecord> found = person.FacultyStudents.Select(data.FindStudent)
                .Where(s => s != null && Matches(s, text))
                .OrderBy(s => s.LastName).ThenBy(s => s.FirstName)
                .Select(Record).ToList();
            return new SearchResults { SearchStatus = found.Count == 0 ? "No students found" : "OK", Students = found };
        }

        static bool Matches(Student student, string text)
        {
            return text.Length == 0
                || student.StudentID.Contains(text, StringComparison.OrdinalIgnoreCase)
                || student.FirstName.Contains(text, StringComparison.OrdinalIgnoreCase)
                || student.LastName.Contains(text, StringComparison.OrdinalIgnoreCase)
                || student.FullName.Contains(text, StringComparison.OrdinalIgnoreCase);
        }

        bool CanSee(Person person, Student student)
        {
            return person.PersonGuid == student.StudentPersonGuid && person.PersonType.HasFlag(PersonType.Student)
                || person.PersonType.HasFlag(PersonType.Parent) && person.Children.Contains(student.StudentID)
                || person.PersonType.HasFlag(PersonType.Faculty) && person.FacultyStudents.Contains(student.StudentID);
        }

        Student VisibleStudent(ApiRequest request, string field)
        {
            Guid studentGuid = request.Guid(field) ?? throw new ApiException(400, "Bad Request: " + field + " is missing");
            Student student = data.FindStudent(studentGuid) ?? throw new ApiException(404, "Not Found: no such student");
            if (!CanSee(request.Person, student))
            {
                throw new ApiException(403, "Forbidden: you may not see this student");
            }
            return student;
        }

        /// <summary>
        /// The student with today's locations, attendance and assignments.
        /// </summary>
        StudentRecord Record(Student student)
        {
            DateTime today = Dates.Today;
            List<DailyAttendanceData> dailyToday = data.DailyAttendance.Where(a => a.StudentID == student.StudentID && Dates.At(a.When).Date == today).ToList();
            List<CourseAbsenceData> absencesToday = data.CourseAbsences.Where(a => a.StudentID == student.StudentID && Dates.At(a.When).Date == today).ToList();
            List<AssignmentData> assignmentsToday = data.Assignments.Where(a => a.StudentID == student.StudentID && Dates.At(a.When).Date == today).ToList();
            DailyAttendanceData absentToday = dailyToday.FirstOrDefault(a => a.RecordType == "Absent");

            return new StudentRecord
            {
                FirstName = student.FirstName,
                MiddleName = student.MiddleName,
                LastName = student.LastName,
                StudentPersonGuid = student.StudentPersonGuid,
                StudentID = student.StudentID,
                SchoolYear = SchoolYear(),
                StudentBuildingSchoolLevelCycleDays = student.Buildings.Select(data.FindBuilding).Where(b => b != null).Select(b => new StudentBuildingSchoolLevelCycleDay
                {
                    BuildingSchoolLevelText = b.Building + " " + b.SchoolLevel,
                    Building_SchoolLevel_ID = b.Building_SchoolLevel_ID,
                    CycleDay = b.CycleDay,
                    LocatorText = student.Locations
                        .Select(l => (Location: l, Section: data.FindSection(l.Section)))
                        .Where(l => l.Section != null && l.Section.Building_SchoolLevel_ID == b.Building_SchoolLevel_ID)
                        .OrderByDescending(l => l.Location.IsPrimary)
                        .Select(l => new StudentLocatorText
                        {
                            LocationType = l.Location.LocationType,
                            DailyAbsenceLocatorText = absentToday == null ? null : "Absent today" + (string.IsNullOrWhiteSpace(absentToday.Reason) ? string.Empty : " (" + absentToday.Reason + ")"),
                            PeriodAbsenceLocatorText = absencesToday.Any(a => a.Section == l.Section.ID) ? "Absent from " + l.Section.CourseName : null,
                            BuildingText = b.ShortName,
                            CourseName = l.Section.CourseName,
                            PeriodName = PeriodName(l.Section),
                            PeriodTime = l.Section.StartTime + "-" + l.Section.EndTime,
                            CycleDay = b.CycleDay,
                            Room = l.Section.Room,
                            TeacherNames = string.Join(", ", l.Section.Faculty.Select(data.FindPerson).Where(f => f != null).Select(f => (f.Salutation + " " + f.LastName).Trim())),
                            IsPrimary = l.Location.IsPrimary,
                            IsRemote = l.Location.IsRemote,
                            Building_SchoolLevel_ID = b.Building_SchoolLevel_ID
                        }).ToList()
                }).ToList(),
                ViewPhoto = student.ViewPhoto,
                ViewSchedule = student.ViewSchedule,
                ViewAssignments = student.ViewAssignments,
                ViewAttendance = student.ViewAttendance,
                ViewGrades = student.ViewGrades,
                ViewNotifications = student.ViewNotifications,
                ViewContact = student.ViewContact,
                Photo = string.IsNullOrEmpty(student.Photo) ? null : student.Photo,
                Email = student.Email,
                StudentAddress = student.Address,
                StudentPhoneNumbers = student.PhoneNumbers,
                StudentContacts = student.Contacts,
                StudentCallOrder = student.CallOrder
                    .Select(o => (Order: o, Contact: student.Contacts.FirstOrDefault(c => c.FullName == o.Contact)))
                    .Where(o => o.Contact != null)
                    .Select(o => new CallOrder
                    {
                        ContactFullName = o.Contact.FullName,
                        Relationship = o.Contact.Relationship,
                        PhoneNumber = o.Contact.PhoneNumbers.FirstOrDefault(p => p.PhoneType == o.Order.PhoneType) ?? o.Contact.PhoneNumbers.FirstOrDefault()
                    }).ToList(),
                AssignmentCourses = assignmentsToday.GroupBy(a => a.Section)
                    .Select(g => (Section: data.FindSection(g.Key), Assignments: g.ToList()))
                    .Where(g => g.Section != null)
                    .Select(g => AssignmentCourse(student, g.Section, g.Assignments, null, null))
                    .ToList(),
                DailyAttendance = dailyToday.OrderBy(a => Dates.At(a.When)).Select(Daily).ToList(),
                AttendanceCourses = absencesToday.GroupBy(a => a.Section)
                    .Select(g => (Section: data.FindSection(g.Key), Absences: g.ToList()))
                    .Where(g => g.Section != null)
                    .Select(g => AttendanceCourse(student, g.Section, g.Absences))
                    .ToList()
            };
        }

        static string SchoolYear()
        {
            int year = Dates.Today.Month >= 7 ? Dates.Today.Year : Dates.Today.Year - 1;
            return year + "-" + (year + 1);
        }

        static string PeriodName(Section section)
        {
            return string.IsNullOrEmpty(section.LastPeriod) || section.LastPeriod == section.Period
                ? "Period " + section.Period
                : "Period " + section.Period + "-" + section.LastPeriod;
        }

        List<Faculty> FacultyOf(Section section)
        {
            return section.Faculty.Select(data.FindPerson).Where(f => f != null).Select(Faculty).ToList();
        }

        static Faculty Faculty(Person person)
        {
            if (person == null)
            {
                return null;
            }
            return new Faculty { Salutation = person.Salutation, FirstName = person.FirstName, LastName = person.LastName, Email = person.Email };
        }

        // ---- Grades, assignments, schedule, attendance ----

        BuildingData Enrollment(Student student, ApiRequest request, string field)
        {
            int buildingId = request.Int(field) ?? throw new ApiException(400, "Bad Request: " + field + " is missing");
            if (!student.Buildings.Contains(buildingId))
            {
                throw new ApiException(404, "Not Found: the student is not enrolled in that building");
            }
            return data.FindBuilding(buildingId) ?? throw new ApiException(404, "Not Found: no such building");
        }

        /// <summary>
        /// The marking period asked for (-1 = the whole year, for final grades), or else the one
        /// that holds the date asked for (today when none).
        /// </summary>
        (MarkingPeriodData Period, DateTime From, DateTime To) PeriodFor(BuildingData building, int? markingPeriodId, DateTime? asOf)
        {
            List<MarkingPeriodData> periods = MarkingPeriodsOf(building);
            if (markingPeriodId == -1 || periods.Count == 0)
            {
                return (null, periods.Count == 0 ? DateTime.MinValue : periods.Min(p => Dates.At(p.Start)), periods.Count == 0 ? DateTime.MaxValue : periods.Max(p => Dates.At(p.End)));
            }
            MarkingPeriodData period;
            if (markingPeriodId != null)
            {
                period = periods.FirstOrDefault(p => p.Id == markingPeriodId) ?? throw new ApiException(404, "Not Found: no such marking period");
            }
            else
            {
                DateTime date = (asOf ?? Dates.Today).Date;
                period = periods.FirstOrDefault(p => Dates.At(p.Start) <= date && date <= Dates.At(p.End))
                    ?? periods.LastOrDefault(p => Dates.At(p.Start) <= date)
                    ?? periods.First();
            }
            return (period, Dates.At(period.Start), Dates.At(period.End));
        }

        List<MarkingPeriodData> MarkingPeriodsOf(BuildingData building)
        {
            return data.MarkingPeriods.Where(p => p.Buildings.Contains(building.Building_SchoolLevel_ID)).OrderBy(p => Dates.At(p.Start)).ToList();
        }

        // The student's sections in the building that meet between the two dates.
        List<Section> SectionsOf(Student student, BuildingData building, DateTime from, DateTime to)
        {
            return student.Sections.Select(data.FindSection)
                .Where(s => s != null && s.Building_SchoolLevel_ID == building.Building_SchoolLevel_ID)
                .Where(s => s.Semesters.Count == 0 || data.Semesters.Any(m => s.Semesters.Contains(m.Id) && Dates.At(m.Start) <= to && from <= Dates.At(m.End)))
                .OrderBy(s => PeriodNumber(s)).ThenBy(s => s.CourseName)
                .ToList();
        }

        static int PeriodNumber(Section section)
        {
            return int.TryParse(section.Period, out int number) ? number : int.MaxValue;
        }

        List<AssignmentData> AssignmentsOf(Student student, Section section, DateTime from, DateTime to)
        {
            return data.Assignments
                .Where(a => a.StudentID == student.StudentID && a.Section == section.ID)
                .Where(a => from <= Dates.At(a.When).Date && Dates.At(a.When).Date <= to)
                .OrderBy(a => Dates.At(a.When))
                .ToList();
        }

        // Points earned over points possible of the scored assignments, e.g. "91.5%".
        static string Average(IEnumerable<AssignmentData> assignments)
        {
            double earned = 0, possible = 0;
            foreach (AssignmentData assignment in assignments)
            {
                if (double.TryParse(assignment.Score, NumberStyles.Float, CultureInfo.InvariantCulture, out double score)
                    && double.TryParse(assignment.MaxPoints, NumberStyles.Float, CultureInfo.InvariantCulture, out double max) && max > 0)
                {
                    earned += score;
                    possible += max;
                }
            }
            return possible == 0 ? null : (earned / possible * 100).ToString("0.#", CultureInfo.InvariantCulture) + "%";
        }

        object Grades(ApiRequest request)
        {
            Student student = VisibleStudent(request, "StudentGuid");
            BuildingData building = Enrollment(student, request, "BuildingSchoolLevelId");
            var (period, from, to) = PeriodFor(building, request.Int("MarkingPeriodId"), request.Date("AsOfDate"));
            int gradePeriodId = period?.Id ?? -1;
            return new GradesResults
            {
                SelectedMarkingPeriod_ID = gradePeriodId,
                MarkingPeriods = MarkingPeriodsOf(building).Select(p => new MarkingPeriod { Id = p.Id, Name = p.Name }).ToList(),
                GradeCourses = SectionsOf(student, building, from, to).Select(section =>
                {
                    GradeData grade = data.Grades.FirstOrDefault(g => g.StudentID == student.StudentID && g.Section == section.ID && g.MarkingPeriod == gradePeriodId);
                    return new GradeCourse
                    {
                        CourseID = section.CourseID,
                        CourseName = section.CourseName,
                        Period = section.Period,
                        LastPeriod = section.LastPeriod,
                        SectionNumber = section.SectionNumber,
                        Room = section.Room,
                        OfferedCycleDays = section.OfferedCycleDays,
                        Faculty = FacultyOf(section),
                        AllowTeacherPages = section.AllowTeacherPages,
                        TeacherPageNote = section.TeacherPageNote,
                        TeacherPageDailyPosts = section.TeacherPagePosts.OrderByDescending(p => Dates.At(p.When)).Select(p => new TeacherPageDailyPost
                        {
                            DateCreated = Dates.At(p.When),
                            Note = p.Note,
                            ModifiedByPerson = Faculty(data.FindPerson(p.By ?? string.Empty)),
                            OnBehalfOfPerson = Faculty(data.FindPerson(p.OnBehalfOf ?? string.Empty))
                        }).ToList(),
                        TraditionalGrade = new TraditionalGrade
                        {
                            Grade = grade?.Grade,
                            GradeBookAverage = Average(AssignmentsOf(student, section, from, to)),
                            Comments = grade?.Comments ?? new List<string>(),
                            HasNote = grade?.HasNote ?? false
                        },
                        DescriptorGrade = grade != null && grade.Descriptors.Count > 0 ? new DescriptorGrade { Descriptors = grade.Descriptors } : null
                    };
                }).ToList()
            };
        }

        object Assignments(ApiRequest request)
        {
            Student student = VisibleStudent(request, "studentGuid");
            BuildingData building = Enrollment(student, request, "buildingSchoolLevelId");
            var (period, from, to) = PeriodFor(building, request.Int("markingPeriodId"), request.Date("asOfDate"));
            return new AssignmentResults
            {
                SelectedMarkingPeriod_ID = period?.Id ?? -1,
                MarkingPeriods = MarkingPeriodsOf(building).Select(p => new MarkingPeriod { Id = p.Id, Name = p.Name }).ToList(),
                ShowAssignmentsMarkingPeriodAverage = building.ShowAssignmentsMarkingPeriodAverage,
                AssignmentCourses = SectionsOf(student, building, from, to)
                    .Select(section => AssignmentCourse(student, section, AssignmentsOf(student, section, from, to), from, to))
                    .ToList()
            };
        }

        // A course with the given assignments; the average covers the marking period (from..to), or only these assignments without one.
        AssignmentCourse AssignmentCourse(Student student, Section section, List<AssignmentData> assignments, DateTime? from, DateTime? to)
        {
            return new AssignmentCourse
            {
                Assignments = assignments.Select(a => new Assignment
                {
                    AssignmentName = a.Name,
                    AssignmentDate = Dates.At(a.When),
                    Score = a.Score,
                    MaxPoints = a.MaxPoints,
                    Attributes = a.Attributes,
                    Notes = a.Notes
                }).ToList(),
                CourseID = section.CourseID,
                CourseName = section.CourseName,
                Period = section.Period,
                LastPeriod = section.LastPeriod,
                SectionNumber = section.SectionNumber,
                Room = section.Room,
                OfferedCycleDays = section.OfferedCycleDays,
                Faculty = FacultyOf(section),
                GradeBookAverage = Average(from.HasValue ? AssignmentsOf(student, section, from.Value, to.Value) : assignments)
            };
        }

        object Schedule(ApiRequest request)
        {
            Student student = VisibleStudent(request, "StudentGuid");
            BuildingData building = Enrollment(student, request, "BuildingSchoolLevelId");
            List<SemesterData> semesters = data.Semesters.Where(s => s.Buildings.Contains(building.Building_SchoolLevel_ID)).OrderBy(s => Dates.At(s.Start)).ToList();
            int? semesterId = request.Int("SemesterId");
            SemesterData semester;
            if (semesterId != null)
            {
                semester = semesters.FirstOrDefault(s => s.Id == semesterId) ?? throw new ApiException(404, "Not Found: no such semester");
            }
            else
            {
                DateTime date = (request.Date("AsOfDate") ?? Dates.Today).Date;
                semester = semesters.FirstOrDefault(s => Dates.At(s.Start) <= date && date <= Dates.At(s.End))
                    ?? semesters.LastOrDefault(s => Dates.At(s.Start) <= date)
                    ?? semesters.FirstOrDefault();
            }
            return new ScheduleResults
            {
                SelectedSemester_ID = semester?.Id,
                Semesters = semesters.Select(s => new Semester { Id = s.Id, Name = s.Name }).ToList(),
                CycleDays = building.CycleDays,
                ScheduleCourses = student.Sections.Select(data.FindSection)
                    .Where(s => s != null && s.Building_SchoolLevel_ID == building.Building_SchoolLevel_ID)
                    .Where(s => semester == null || s.Semesters.Count == 0 || s.Semesters.Contains(semester.Id))
                    .OrderBy(s => PeriodNumber(s)).ThenBy(s => s.CourseName)
                    .Select(s => new ScheduleCourse
                    {
                        CourseID = s.CourseID,
                        CourseName = s.CourseName,
                        StartTime = s.StartTime,
                        EndTime = s.EndTime,
                        Period = s.Period,
                        LastPeriod = s.LastPeriod,
                        SectionNumber = s.SectionNumber,
                        Room = s.Room,
                        OfferedCycleDays = s.OfferedCycleDays,
                        Faculty = FacultyOf(s)
                    }).ToList()
            };
        }

        object Attendance(ApiRequest request)
        {
            Student student = VisibleStudent(request, "studentGuid");
            return new AttendanceResults
            {
                DailyAttendance = data.DailyAttendance.Where(a => a.StudentID == student.StudentID)
                    .OrderByDescending(a => Dates.At(a.When)).Select(Daily).ToList(),
                AttendanceCourses = student.Sections.Select(data.FindSection).Where(s => s != null)
                    .OrderBy(s => s.Building_SchoolLevel_ID).ThenBy(s => PeriodNumber(s)).ThenBy(s => s.CourseName)
                    .Select(s => AttendanceCourse(student, s, data.CourseAbsences.Where(a => a.StudentID == student.StudentID && a.Section == s.ID).ToList()))
                    .ToList()
            };
        }

        static DailyAttendance Daily(DailyAttendanceData record)
        {
            return new DailyAttendance { RecordType = record.RecordType, DateAbsent = Dates.Write(Dates.At(record.When)), Reason = record.Reason };
        }

        // A course with the given absences; an absence is "daily" when the student was absent that whole day.
        AttendanceCourse AttendanceCourse(Student student, Section section, List<CourseAbsenceData> absences)
        {
            return new AttendanceCourse
            {
                CourseName = section.CourseName,
                Period = section.Period,
                Absences = absences.OrderByDescending(a => Dates.At(a.When)).Select(a => new Absence
                {
                    DateAbsent = Dates.Write(Dates.At(a.When)),
                    IsDaily = data.DailyAttendance.Any(d => d.StudentID == student.StudentID && d.RecordType == "Absent" && Dates.At(d.When).Date == Dates.At(a.When).Date),
                    Reason = a.Reason
                }).ToList()
            };
        }

        // ---- Notifications ----

        object Notifications(ApiRequest request)
        {
            Person person = request.Person;
            return new NotificationResults
            {
                Notifications = data.Notifications
                    .Where(n => string.Equals(n.To, person.UserName, StringComparison.OrdinalIgnoreCase))
                    .OrderByDescending(n => Dates.At(n.When))
                    .Select(n => new Notification
                    {
                        NotificationDate = Dates.Write(Dates.At(n.When)),
                        Subject = n.Subject,
                        From = n.From,
                        StudentName = n.Student == null ? null : data.FindStudent(n.Student)?.FullName,
                        Message = n.Message,
                        NotificationType = n.NotificationType
                    }).ToList()
            };
        }

        // ---- Discussions ----

        IEnumerable<DiscussionData> DiscussionsOf(Person person)
        {
            return data.Discussions.Where(d => d.Members.Contains(person.UserName, StringComparer.OrdinalIgnoreCase));
        }

        // Messages from others since the person last read the discussion.
        static int Unread(DiscussionData discussion, Person person)
        {
            DateTime lastRead = discussion.LastRead.TryGetValue(person.UserName, out string when) ? Dates.At(when) : DateTime.MinValue;
            return discussion.Messages.Count(m => !string.Equals(m.From, person.UserName, StringComparison.OrdinalIgnoreCase) && Dates.At(m.When) > lastRead);
        }

        PeerDiscussion PeerDiscussion(DiscussionData discussion, Person person)
        {
            List<DiscussionMessageData> messages = discussion.Messages.OrderBy(m => Dates.At(m.When)).ToList();
            return new PeerDiscussion
            {
                ID = discussion.ID,
                Title = discussion.Title,
                DateCreated = Dates.At(discussion.Created),
                LastMessage = messages.Count > 0 ? Dates.At(messages.Last().When) : Dates.At(discussion.Created),
                NotificationCount = Unread(discussion, person),
                // The other members; the app replies to the first one.
                PeerDiscussionMembers = discussion.Members
                    .Where(m => !string.Equals(m, person.UserName, StringComparison.OrdinalIgnoreCase))
                    .Select(data.FindPerson).Where(p => p != null)
                    .Select(p => new PeerDiscussionMember { PersonGuid = p.PersonGuid, PersonName = p.FullName }).ToList(),
                PeerDiscussionMessages = messages.Select(m => new PeerDiscussionMessage
                {
                    DateTime = Dates.At(m.When),
                    Text = m.Text,
                    PersonName = data.FindPerson(m.From)?.FullName ?? m.From
                }).ToList()
            };
        }

        DiscussionData DiscussionOf(ApiRequest request)
        {
            int id = request.Int("discussionId") ?? throw new ApiException(400, "Bad Request: discussionId is missing");
            return DiscussionsOf(request.Person).FirstOrDefault(d => d.ID == id) ?? throw new ApiException(404, "Not Found: no such discussion");
        }

        object Discussions(ApiRequest request)
        {
            return new PeerDiscussionResults
            {
                PeerDiscussions = DiscussionsOf(request.Person).Select(d => PeerDiscussion(d, request.Person)).OrderByDescending(d => d.LastMessage).ToList()
            };
        }

        object Discussion(ApiRequest request)
        {
            return PeerDiscussion(DiscussionOf(request), request.Person);
        }

        object DiscussionReply(ApiRequest request)
        {
            DiscussionData discussion = DiscussionOf(request);
            string text = request.String("message");
            if (string.IsNullOrWhiteSpace(text))
            {
                throw new ApiException(400, "Bad Request: the message is empty");
            }
            Guid? to = request.Guid("aPersonGuid");
            if (to != null && !discussion.Members.Select(data.FindPerson).Any(p => p != null && p.PersonGuid == to))
            {
                throw new ApiException(400, "Bad Request: the recipient is not a member of this discussion");
            }
            string now = Dates.Write(DateTime.Now);
            discussion.Messages.Add(new DiscussionMessageData { When = now, From = request.Person.UserName, Text = text.Trim() });
            discussion.LastRead[request.Person.UserName] = now;
            return PeerDiscussion(discussion, request.Person);
        }

        object DiscussionRead(ApiRequest request)
        {
            DiscussionData discussion = DiscussionOf(request);
            discussion.LastRead[request.Person.UserName] = Dates.Write(DateTime.Now);
            return PeerDiscussion(discussion, request.Person);
        }

        // ---- Forms ----

        // The person's own forms, their children's, and (students) their own student forms, once available.
        bool FormVisible(FormPersonData formPerson, Person person)
        {
            DateTime? available = Dates.Parse(formPerson.Available);
            if (available != null && available > DateTime.Now)
            {
                return false;
            }
            if (formPerson.User != null)
            {
                return string.Equals(formPerson.User, person.UserName, StringComparison.OrdinalIgnoreCase);
            }
            return person.PersonType.HasFlag(PersonType.Parent) && person.Children.Contains(formPerson.Student)
                || person.PersonType.HasFlag(PersonType.Student) && data.FindStudent(person.PersonGuid)?.StudentID == formPerson.Student;
        }

        object GetUserDefinedForms(ApiRequest request)
        {
            Person person = request.Person;
            return new UserDefinedFormResults
            {
                Forms = data.Forms
                    .Select(f => (Form: f, Persons: f.Persons.Where(fp => FormVisible(fp, person)).ToList()))
                    .Where(f => f.Persons.Count > 0)
                    .Select(f => new UserDefinedForm
                    {
                        ID = f.Form.ID,
                        Name = f.Form.Name,
                        Description = f.Form.Description,
                        FormsDueCount = f.Persons.Count(fp => fp.LastSubmitted == null),
                        Persons = f.Persons.Select(fp =>
                        {
                            Person user = fp.User == null ? null : data.FindPerson(fp.User);
                            Student student = fp.Student == null ? null : data.FindStudent(fp.Student);
                            return new UserDefinedFormPerson
                            {
                                ID = fp.ID,
                                PersonGuid = user?.PersonGuid ?? student?.StudentPersonGuid ?? Guid.Empty,
                                PersonName = user?.FullName ?? student?.FullName,
                                Available = Dates.Parse(fp.Available),
                                LastSubmitted = Dates.Parse(fp.LastSubmitted),
                                PersonFields = fp.Answers.Select(a => new FormAnswerData { FormFieldID = a.FormFieldID, Value = a.Value, DropDownItemID = a.DropDownItemID }).ToList()
                            };
                        }).ToList(),
                        Fields = f.Form.Fields.Select(field => new UserDefinedFormField
                        {
                            ID = field.ID,
                            Description = field.Description,
                            Type = field.Type,
                            Required = field.Required,
                            Limit = field.Limit,
                            DropDownItems = field.DropDownItems
                        }).ToList()
                    }).ToList()
            };
        }

        object SaveUserDefinedForm(ApiRequest request)
        {
            int formId = request.Int("userDefinedFormID") ?? throw new ApiException(400, "Bad Request: userDefinedFormID is missing");
            FormData form = data.Forms.FirstOrDefault(f => f.ID == formId) ?? throw new ApiException(404, "Not Found: no such form");
            List<FormAnswerData> answers = request.Value<List<FormAnswerData>>("personFormFields") ?? new List<FormAnswerData>();
            List<int> ids = request.Value<List<int>>("personUserDefinedScreenIds") ?? new List<int>();
            if (ids.Count == 0)
            {
                throw new ApiException(400, "Bad Request: no person was chosen");
            }
            List<FormPersonData> persons = ids.Select(id => form.Persons.FirstOrDefault(fp => fp.ID == id && FormVisible(fp, request.Person))
                ?? throw new ApiException(403, "Forbidden: this form is not yours to fill for person " + id)).ToList();
            foreach (FormAnswerData answer in answers)
            {
                FormFieldData field = form.Fields.FirstOrDefault(f => f.ID == answer.FormFieldID) ?? throw new ApiException(400, "Bad Request: the form has no field " + answer.FormFieldID);
                if (field.Type == FormFieldType.Dropdown && answer.DropDownItemID != null && answer.DropDownItemID != -2 && !field.DropDownItems.Any(i => i.ID == answer.DropDownItemID))
                {
                    throw new ApiException(400, "Bad Request: " + field.Description + " has no such choice");
                }
            }
            foreach (FormFieldData field in form.Fields.Where(f => f.Required))
            {
                FormAnswerData answer = answers.FirstOrDefault(a => a.FormFieldID == field.ID);
                bool missing = answer == null || string.IsNullOrWhiteSpace(answer.Value) || field.Type == FormFieldType.Dropdown && (answer.DropDownItemID == null || answer.DropDownItemID == -2);
                if (missing)
                {
                    throw new ApiException(400, "Bad Request: " + field.Description + " is required");
                }
            }
            string now = Dates.Write(DateTime.Now);
            foreach (FormPersonData formPerson in persons)
            {
                formPerson.Answers = answers.Select(a => new FormAnswerData { FormFieldID = a.FormFieldID, Value = a.Value, DropDownItemID = a.DropDownItemID }).ToList();
                formPerson.LastSubmitted = now;
            }
            return new object();
        }

        // ---- Device registration ----

        object Register(ApiRequest request)
        {
            Person person = request.Person;
            string deviceIdentifier = request.String("deviceIdentifier");
            if (string.IsNullOrWhiteSpace(deviceIdentifier))
            {
                throw new ApiException(400, "Bad Request: deviceIdentifier is missing");
            }
            DeviceData device = data.Devices.FirstOrDefault(d => string.Equals(d.UserName, person.UserName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(d.DeviceIdentifier, deviceIdentifier, StringComparison.OrdinalIgnoreCase));
            if (device == null)
            {
                device = new DeviceData { UserName = person.UserName, DeviceIdentifier = deviceIdentifier };
                data.Devices.Add(device);
            }
            device.NotificationHubToken = request.String("notificationHubToken") ?? device.NotificationHubToken;
            device.OSType = request.String("osType") ?? device.OSType;
            device.DeviceBrandingAndModel = request.String("deviceBrandingAndModel") ?? device.DeviceBrandingAndModel;
            device.AppVersion = request.String("appVersion") ?? device.AppVersion;
            device.OSPlatformVersion = request.String("osPlatformVersion") ?? device.OSPlatformVersion;
            // A setting sent as null is left as it was.
            device.PushNotifications = request.Bool("PushNotifications") ?? device.PushNotifications;
            device.PushAssignmentGraded = request.Bool("PushAssignmentGraded") ?? device.PushAssignmentGraded;
            device.PushMarkingPeriodGrades = request.Bool("PushMarkingPeriodGrades") ?? device.PushMarkingPeriodGrades;
            device.PushDirectNotification = request.Bool("PushDirectNotification") ?? device.PushDirectNotification;
            device.PushDailyAttendanceNotification = request.Bool("PushDailyAttendanceNotification") ?? device.PushDailyAttendanceNotification;
            device.Registered = Dates.Write(DateTime.Now);
            return new object();
        }
    }
}
