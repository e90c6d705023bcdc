namespace GlobalLibrary
{
    /// <summary>
    /// Members take implicit values from zero in declared order, so inserting or reordering shifts
    /// every later value.
    /// </summary>
    public enum StandardColumns
    {
        MyFriend,
        Title,
        FullName,
        UserName,
        LastNameFirstName,
        FirstName,
        LastName,
        Ext,
        Phone,
        Cell,
        Pager,
        Fax,
        Status,
        ReturningDateTime,
        Returning,
        Time,
        DateUpdated,
        UpdatedBy,
        Comment,
        ReceptionistComment,
        StatusLocation,
        Location,
        Email,
        Counter,
        Picture,
        SendNote,
        UpdateStatus,
        SkypeStatusSys,
        SkypeUserName,
        AutoLocation,
        PreviousAutoLocation,
        RFCodeLocationUpdated,
        MotionDetected,
        PanicDetected,
        RFCodeMotionDetected,
        RFCodePanicDetected,
        PhoneStatus,
        Age,
        WaitTime,
        SignatureSys,
        PresentStatus,
        RollCallTimestamp,
        GovernmentID,
        /// <summary>
        /// COUNT is not a column; it equals the number of real columns before it only while the
        /// list keeps implicit values, so new columns must go above it.
        /// </summary>
        COUNT
    };
}
