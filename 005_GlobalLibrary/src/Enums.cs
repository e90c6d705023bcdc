/*
 * Declares the enumerations shared across the library for user-type filters, outcomes of
 * third-party calls, name ordering, string formats, user status and message kinds, and report
 * identifiers.
 */
using System;

namespace GlobalLibrary
{
    [System.Flags]
    public enum UserTypeBitLegendModes
    {
        /// <summary>
        /// With Flags, values combine by bitwise OR, and zero means no type is selected.
        /// </summary>
        UNKNOWN = 0,
        Staff = 0x01,
        Visitor = 0x02,
        /// <summary>
        /// Patient is 4 here but 3 in UserTypes, so a direct cast between the two enums only
        /// matches for Staff and Visitor.
        /// </summary>
        Patient = 0x04,
        /// <summary>
        /// Equals Staff | Visitor | Patient (1 + 2 + 4).
        /// </summary>
        All = 0x07
    }

    public enum ThirdPartyResultStatus
    {
        /// <summary>
        /// Being zero, Passed is also the default value of an unassigned field.
        /// </summary>
        Passed = 0,
        Failed,
        BadRequest,
        NotFound,
        Exception
    }

    public enum UserNameSortOrderModes
    {
        LastNameFirstName,
        FirstNameLastName,
    }

    public enum StringDataFormats
    {
        Default,
        Upper,
        Lower,
        Email,
        Url,
        Phone,
        Password,
        Template
    }

    public enum UserTypes
    {
        Staff = 1,
        Visitor,
        Patient
    }

    public enum StatusTypes
    {
        /// <summary>
        /// Numbering starts at 1, so default(StatusTypes) is 0, which matches no named member.
        /// </summary>
        In = 1,
        Out,
        Unavailable
    }

    public enum StatusMessageTypes
    {
        Info,
        Error,
        Warning,
        Success
    }

    public enum SystemReports
    {
        Unknown,
        PhoneList,
        FutureStatusSummary,
        GroupAudit,
        CustomerSummary,
        VisitorActivitiesSummary,
        VisitorActivitiesDetail,
        PatientStatus,
        PatientVisitsSummary,
        PatientVisitsDetail,
        RollCallDetail,
        InOutHistorySummary,
        LateReturningSummary,
        StartAndEndTimeSummary,
        TimeAndAttendanceCalendar,
        TimeAndAttendanceDetail,
        DailyNonUsageSummary,
        SystemUsage,
        StaffLateArrival,
        StaffLeaveEarly,
    }
}
