/*
 * Round-trips terminal user and fingerprint files through class_ZKUSB_Management, and parses text
 * records with UDiskStructVisibleLight. A writer collects records with the Put methods and saves
 * them with the Write methods. A fresh reader loads a file with a Read method and then returns one
 * record per Get call: 0 for a record, and -1 when none are left or the file can't be read.
 * Temporary folders and files are removed in finally blocks, so a failed assert leaves nothing
 * behind.
 */
using System;
using System.IO;
using AppLib.Data;
using AppLib.Data.lib;
using Xunit;

namespace Suite.Tests.User
{
    /// <summary>The files a terminal reads from and writes to a USB disk (the user import from and export to USB).</summary>
    public class UsbUserFileTests
    {
        [Fact]
        public void UsersAndTemplatesWrittenForATerminalAreReadBack()
        {
            // A GUID-named folder keeps repeated or parallel runs from sharing files.
            string folder = Path.Combine(Path.GetTempPath(), "usbtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                class_ZKUSB_Management writer = new class_ZKUSB_Management();
                // Put takes pin, user ID, name, privilege, enabled, password and card, but Get
                // returns them as pin, name, password, privilege, enabled, card and user ID, as
                // the tuple comparison below maps them.
                writer.SSR_PutUserFileDataCard(7, "A007", "Ann", 3, 1, "1234", "12345", 1);
                writer.PutFinger10FileData("A007", 6, Convert.ToBase64String(new byte[] { 1, 2, 3 }), 1);
                Assert.Equal(0, writer.SSR_WriteUserFile(Path.Combine(folder, "user.dat")));
                Assert.Equal(0, writer.WriteFinger10File(Path.Combine(folder, "template.fp10")));

                // A new instance is used so the values must come from the file, not from records
                // the writer still holds.
                class_ZKUSB_Management reader = new class_ZKUSB_Management();
                Assert.Equal(0, reader.SSR_ReadUserFile(Path.Combine(folder, "user.dat")));
                int pin = 0, privilege = 0, enabled = 0;
                string name = "", password = "", card = "", userID = "";
                Assert.Equal(0, reader.SSR_GetUserFileDataCard(ref pin, ref name, ref password, ref privilege, ref enabled, ref card, ref userID));
                Assert.Equal((7, "Ann", "1234", 3, 1, "12345", "A007"), (pin, name, password, privilege, enabled, card, userID));
                // The file held one user, so a second Get returns -1.
                Assert.Equal(-1, reader.SSR_GetUserFileDataCard(ref pin, ref name, ref password, ref privilege, ref enabled, ref card, ref userID));

                // The colour disk's templates (ReadFromUSB.ReadFingerprintData) under the user ID that
                // the import looks them up by, not the user's number 7.
                Assert.Equal(0, reader.ReadFinger10File(Path.Combine(folder, "template.fp10")));
                int finger = 0;
                string template = "", templateUserID = "";
                // The template comes back under the string user ID A007 that it was put with, with
                // its finger index 6 and Base64 text unchanged.
                Assert.Equal(0, reader.GetFinger10FileData(ref templateUserID, ref finger, ref template));
                Assert.Equal(("A007", 6, Convert.ToBase64String(new byte[] { 1, 2, 3 })), (templateUserID, finger, template));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void BlackAndWhiteDiskGivesTheNameAndTheCardWhereTest2TakesThem()
        {
            string file = Path.GetTempFileName();
            try
            {
                class_ZKUSB_Management writer = new class_ZKUSB_Management();
                // Unlike the SSR call, the second argument here is the name, and the card number
                // 123456 goes in the seventh place.
                writer.PutUserFileDataCard(701, "UABob", "701", 0, 1, "", "123456", 1);
                Assert.Equal(0, writer.WriteUserFile(file));

                // ReadFromUSB.test2 with "Card Number" chosen: the name in the second value, the card in the seventh.
                class_ZKUSB_Management reader = new class_ZKUSB_Management();
                Assert.Equal(0, reader.ReadUserFile(file));
                int pin = 0, privilege = 0, enabled = 0;
                string name = "", password = "", card = "", cardNumber = "";
                // Called with true, the card number is returned in the last ref value, cardNumber,
                // which is why card is not checked.
                Assert.Equal(0, reader.GetUserFileDataCard(ref pin, ref name, ref password, ref privilege, ref enabled, ref card, ref cardNumber, true));
                Assert.Equal((701, "UABob", "123456"), (pin, name, cardNumber));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void MissingOrMisshapenUserFileIsNotRead()
        {
            class_ZKUSB_Management reader = new class_ZKUSB_Management();
            // A file that doesn't exist and a ten-byte zero-filled file both give -1 instead of
            // throwing.
            Assert.Equal(-1, reader.SSR_ReadUserFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dat")));
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(file, new byte[10]);
                Assert.Equal(-1, reader.SSR_ReadUserFile(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void VisibleLightRecordsBecomeRowsWithAColumnPerName()
        {
            // Records split on CRLF and on LF alike. Each Name=value pair becomes a string column,
            // and a name missing from a row leaves DBNull in it, as Badgenumber does for Ann.
            using (var table = new UDiskStructVisibleLight().BufferToProtocolData("USER UserID=1\tName=Ann\tRole=2\r\nUSER UserID=2\tName=Bob\tBadgenumber=9\n"))
            {
                Assert.Equal(2, table.Rows.Count);
                Assert.Equal("Ann", table.Rows[0]["Name"]);
                Assert.Equal("2", table.Rows[0]["Role"]);
                Assert.Equal("9", table.Rows[1]["Badgenumber"]);
                Assert.Equal(DBNull.Value, table.Rows[0]["Badgenumber"]);
            }
        }

        [Fact]
        public void VisibleLightFileIsReadByItsPath()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "USER UserID=5\tName=Cy\tCardNumber=77\n");
                // The same method also accepts a file path: given an existing file, it parses that
                // file's text instead of the argument.
                using (var table = new UDiskStructVisibleLight().BufferToProtocolData(file))
                {
                    Assert.Single(table.Rows);
                    Assert.Equal("5", table.Rows[0]["UserID"]);
                    Assert.Equal("77", table.Rows[0]["CardNumber"]);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
