using System;
using System.IO;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.AppLibTests
{
    [Collection("SystemSettings")]
    public class ClsFuncsTests
    {
        [Fact]
        public void TextsComeFromTheChosenLanguageThenEnglishThenTheDefault()
        {
            string sFolder = Path.Combine(Path.GetTempPath(), "applib-lang-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(sFolder, "Language"));
            File.WriteAllText(Path.Combine(sFolder, "Language", "ms-MY.txt"), "# Malay\nbtnLogin=Log Masuk\n");
            File.WriteAllText(Path.Combine(sFolder, "Language", "en-US.txt"), "btnLogin=Login\nlblPassword=Password\n");
            string sOldPath = SystemSettings.StartupPath;
            try
            {
                SystemSettings.StartupPath = sFolder;
                clsFuncs.SetLanguageCode_Startup("ms-MY");

                Assert.Equal("Log Masuk", clsFuncs.PopulateMultilangual("btnLogin"));
                Assert.Equal("Password", clsFuncs.PopulateMultilangual("lblPassword"));
                Assert.Equal("Remember Me", clsFuncs.PopulateMultilangual_Original("chkRememberMe", "Remember Me"));
                Assert.Equal("chkRememberMe", clsFuncs.PopulateMultilangual("chkRememberMe"));
                Assert.Equal(string.Empty, clsFuncs.GetMultilangual("chkRememberMe"));
            }
            finally
            {
                SystemSettings.StartupPath = sOldPath;
                clsFuncs.SetLanguageCode_Startup(string.Empty);
                Directory.Delete(sFolder, true);
            }
        }

        [Fact]
        public void ADeviceActivationKeyThatCannotBeVerifiedIsRefused()
        {
            bool isTrial = true;
            Assert.NotEqual(0, clsFuncs.IsDeviceActivationValid_TrailCheck("SN0001", "ABCD-EFGH-IJKL", "", true, ref isTrial));
            Assert.False(isTrial);
            Assert.NotEqual(0, clsFuncs.IsDeviceActivationValid_TrailCheck("SN0001", "", "", false, ref isTrial));
        }

        [Fact]
        public void HoursConvertBetweenDecimalAndHourMinute()
        {
            Assert.Equal("01:30", clsFuncs.ConvertHHTOHM("1.5"));
            Assert.Equal("1.50", clsFuncs.ConvertHMToHH("1:30"));
            Assert.Equal("0", clsFuncs.ConvertHMToHH("0:00"));
        }

        [Fact]
        public void EnteredTimesAreStoredInTwentyFourHourForm()
        {
            Assert.Equal("14:30", clsFuncs.ProcessDateTimeFormat("02:30 PM", true));
            Assert.Equal("1430", clsFuncs.ProcessDateTimeFormat("14:30", false));
            Assert.Equal(870, "14:30".GetTotalMinute());
        }
    }
}
