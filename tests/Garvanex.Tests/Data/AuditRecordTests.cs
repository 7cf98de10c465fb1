/*
 * Tests AuditRecordFormatter.Default, which turns an AuditRecord into per-field display names and
 * value strings according to the record's EventId. It also tests AuditEventHelpers.GetEventInfo,
 * which gives class, group and category for an event id, including ids it does not know. Values
 * are formatted with a shared FormatterHelper.
 */
using System;
using AuditData;
using CentralServer.Audit;
using Garvanex.Data.AuditRecords;
using Xunit;

namespace Garvanex.Tests.Data
{
    public class AuditRecordTests
    {
        /// <summary>
        /// Passed to every FormatValues call.
        /// </summary>
        private static readonly FormatterHelper Helper = new FormatterHelper();

        [Fact]
        public void AlarmRaised_NamesAndValues()
        {
            // The start time is given in UTC and stored in Date1 as an OLE Automation date. The
            // expected text is its local time in the "G" format, so the formatter converts UTC to
            // local.
            var start = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            var record = new AuditRecord
            {
                EventId = (int)EventType.AlarmRaised, ResourceId1 = 12, ResourceTitle1 = "Door camera",
                Number2 = 1, Date1 = start.ToOADate(), Date2 = 0, Result = unchecked((int)0x80070005)
            };
            var names = AuditRecordFormatter.Default.FormatNames(record);
            var values = AuditRecordFormatter.Default.FormatValues(record, Helper);

            Assert.Equal("Source title", names[AuditRecordFieldType.ResourceTitle1]);
            Assert.Equal("Start time", names[AuditRecordFieldType.Date1]);
            Assert.Equal("Door camera", values[AuditRecordFieldType.ResourceTitle1]);
            Assert.Equal("12", values[AuditRecordFieldType.ResourceId1]);
            // For this event, a plain number in Number2 is shown as a name rather than as digits.
            Assert.Equal("RegisterAlarm", values[AuditRecordFieldType.Number2]);
            Assert.Equal(start.ToLocalTime().ToString("G"), values[AuditRecordFieldType.Date1]);
            // A zero Date2 formats to null rather than to a date.
            Assert.Null(values[AuditRecordFieldType.Date2]);
            // The failing result is written in hex after "Server error".
            Assert.Equal("Server error 0x80070005", values[AuditRecordFieldType.Result]);
        }

        [Fact]
        public void PermissionsChanged_FormatsTheFlagsOfBothNumbers()
        {
            // Number1 is 0b101, with bits 0 and 2 set, and Number2 is 1. The expected text lists 0
            // and 2 for Number1 and 32 for Number2, all under the None field.
            var record = new AuditRecord { EventId = (int)EventType.UserPermissionsChanged, Number1 = 0b101, Number2 = 1 };
            var values = AuditRecordFormatter.Default.FormatValues(record, Helper);
            Assert.Equal("0, 2, 32", values[AuditRecordFieldType.None]);
        }

        [Fact]
        public void EventInfo_GivesClassAndGroups_AlsoForAnUnknownId()
        {
            // A known event gives its numeric id, class, group and category.
            var info = AuditEventHelpers.GetEventInfo(EventType.ServerClientPasswordChanged);
            Assert.Equal(20007, info.EventTypeId);
            Assert.Equal(EventClass.Audit, info.EventClass);
            Assert.Equal(EventInfo.EventGroup.UserPasswordChanged, info.Group);
            Assert.Equal("Server security", info.Category);

            // An id outside EventType still returns info that keeps the id, with an Unspecified
            // class and the "Uncategorized" category.
            var unknown = AuditEventHelpers.GetEventInfo(99999);
            Assert.Equal(99999, unknown.EventTypeId);
            Assert.Equal(EventClass.Unspecified, unknown.EventClass);
            Assert.Equal("Uncategorized", unknown.Category);
        }
    }
}
