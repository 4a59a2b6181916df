/*
 * Checks the text commands that clsFuncs builds for door controllers from user lists or
 * DataTables. Each user becomes one row of tab-separated Name=value fields, rows are joined with
 * CRLF, and the result is a list of command strings. The tests fix the field order, the batch
 * size, and which column supplies the pin.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib.lib;
using AppLib.model;
using Xunit;

namespace Suite.Tests.User
{
    /// <summary>The door controller rows that the upload and delete screens send for users.</summary>
    public class ControllerUserCommandTests
    {
        [Fact]
        public void UserInfoRowsCarryPinCardPasswordNameAndPrivilege()
        {
            List<string> commands = clsFuncs.Controller_GetUserInfoFromDataTable(new List<ObjUserInfo>
            {
                new ObjUserInfo { sUserID = "7", sCardNo = "123", sPassword = "pw", sUsername = "Ann", iPrivilege = 14 }
            });
            // Fields always come in this order: Pin, CardNo, Password, Name, then the privilege
            // under SuperAuthorize.
            Assert.Equal(new[] { "Pin=7\tCardNo=123\tPassword=pw\tName=Ann\tSuperAuthorize=14" }, commands);
        }

        [Fact]
        public void FiveHundredUsersGoInOneCommandAndTheNextStartsAnother()
        {
            // With 501 users, the first command holds rows 1 to 500 and a second command holds
            // user 501 alone, which shows the batch size is 500.
            List<ObjUserInfo> users = Enumerable.Range(1, 501).Select(i => new ObjUserInfo { sUserID = i.ToString(), sCardNo = "" }).ToList();
            List<string> commands = clsFuncs.Controller_GetCardNumberFromDataTable(users);
            Assert.Equal(2, commands.Count);
            Assert.Equal(500, commands[0].Split(new[] { "\r\n" }, System.StringSplitOptions.None).Length);
            Assert.Equal("Pin=501\tCardNo=", commands[1]);
        }

        [Fact]
        public void RemovalRowsTakeThePinsOfTheUserIdColumnAndNoUsersGiveNoCommand()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("No");
            dt.Columns.Add("UserID");
            // An empty table gives an empty list, not a command with no rows.
            Assert.Empty(clsFuncs.Controller_DelUserAuthorizeFromDataTable_Batch(dt));
            dt.Rows.Add("1", "42");
            dt.Rows.Add("2", "43");
            Assert.Equal(new[] { "Pin=42\r\nPin=43" }, clsFuncs.Controller_DelUserAuthorizeFromDataTable_Batch(dt));
            // Removing cards sends the same pins with an empty CardNo, one CRLF-joined command for
            // both users.
            Assert.Equal(new[] { "Pin=42\tCardNo=\r\nPin=43\tCardNo=" }, clsFuncs.Controller_RemoveCardNumberFromDataTable(dt));
        }

        [Fact]
        public void UsersPickedFromTheTerminalAreNamedByTheirEnrollNumber()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("EnrollNumber");
            dt.Rows.Add("9");
            // This table has no UserID column, yet the pins still come out, here taken from
            // EnrollNumber.
            Assert.Equal(new[] { "Pin=9" }, clsFuncs.Controller_DelUserAuthorizeFromDataTable_Batch(dt));
        }

        [Fact]
        public void FingerprintRowsAreOnePerFingerAndUsersWithoutTemplatesAddNone()
        {
            List<string> commands = clsFuncs.Controller_GetUserFPFromDataTable(new List<ObjUserInfo>
            {
                new ObjUserInfo { sUserID = "5", objFP10 = new List<ObjFP10> { new ObjFP10 { idwFingerIndex = 0, sTmpData = "AA" }, new ObjFP10 { idwFingerIndex = 6, sTmpData = "BB" } } },
                new ObjUserInfo { sUserID = "6" }
            });
            // User 6 has no objFP10 list and adds nothing. User 5's two fingers become two rows
            // with Valid=1 in a single command.
            Assert.Equal(new[] { "Pin=5\tFingerID=0\tValid=1\tTemplate=AA\r\nPin=5\tFingerID=6\tValid=1\tTemplate=BB" }, commands);
        }
    }
}
