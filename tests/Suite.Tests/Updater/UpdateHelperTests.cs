/*
 * Tests the update checker's version comparison and path setup against the static UpdateHelper and
 * the shared AppSettings.Settings object. IsVersionOlder decides whether a listed package is
 * offered. VersionToNumber is not public, so it is reached by reflection; it turns version parts
 * into one integer. ConfigurePaths rewrites the settings in place, so the last test depends on the
 * values it assigns just before calling it.
 */
using System;
using System.Reflection;
using UpdateChecker;
using Xunit;

public class UpdateHelperTests
{
    static int VersionToNumber(params string[] parts)
    {
        // The method is found by name and binding flags, so renaming it or making it public leaves
        // method null and the next line throws.
        MethodInfo method = typeof(UpdateHelper).GetMethod("VersionToNumber", BindingFlags.NonPublic | BindingFlags.Static);
        // The string array is wrapped in an object[] so Invoke passes it as the single params
        // argument instead of spreading its strings as separate arguments.
        return (int)method.Invoke(null, new object[] { parts });
    }

    [Theory]
    [InlineData("4.1.0", "4.2.0", true)]
    // Once installed (the version file holds the listed version) the package is off the list.
    [InlineData("4.2.0", "4.2.0", false)]
    [InlineData("v4.2", "4.2.0.1", true)]
    [InlineData("4.2.x", "4.2.0", false)]
    [InlineData("4.1.99", "4.2", true)]
    [InlineData("4.1.100", "4.2.0", true)]
    public void OnlyNewerPackagesAreListed(string installed, string listed, bool offered)
    {
        Assert.Equal(offered, UpdateHelper.IsVersionOlder(installed, listed));
    }

    [Fact]
    public void UnreadableInstalledVersionOffersTheUpdate()
    {
        Assert.True(UpdateHelper.IsVersionOlder(null, "1.0"));
    }

    [Fact]
    public void VersionPartsWeighDownFromMajor()
    {
        // A lone major part of 4 gives 4,000,000, so the major place weighs one million, and no
        // parts at all give 0.
        Assert.Equal(4000000, VersionToNumber("4"));
        Assert.Equal(0, VersionToNumber());
    }

    [Fact]
    public void StartSettingsNameTheInstalledRowsAndVersionFiles()
    {
        // These settings are static, so the values set here stay in place for any later test that
        // reads AppSettings.Settings.
        AppSettings.Settings.PrimaryUrl = "http://127.0.0.1:8000/updates.xml";
        AppSettings.Settings.SecondaryUrl = "http://127.0.0.1:8000/INGRESS4.zip";
        AppSettings.Settings.TertiaryUrl = "http://127.0.0.1:8000/INGRESS4Server.zip";
        AppSettings.Settings.FallbackUrl = "http://127.0.0.1:8000/SupportLibrary.zip";
        AppSettings.Settings.ServerName = "Ingress4PROD";
        AppSettings.Settings.AccountName = "Ingress4.zip";
        AppSettings.Settings.AppDisplayName = null;
        AppSettings.Settings.SetupFileName = "SetupPROD";

        UpdateHelper.ConfigurePaths();

        // The expected values show the rewriting: ServerName Ingress4PROD loses its PROD ending
        // and becomes upper case, and AccountName Ingress4.zip becomes INGRESS4.ZIP.
        Assert.Equal("INGRESS4", AppSettings.Settings.InstallFolder);
        Assert.Equal("INGRESS4", AppSettings.Settings.ServerName);
        Assert.Equal("INGRESS4.ZIP", AppSettings.Settings.AccountName);
        Assert.Equal("http://127.0.0.1:8000/updates.xml", AppSettings.Settings.PrimaryUrl);
        // A missing name stops the rewriting: the later names keep their text.
        Assert.Equal("SetupPROD", AppSettings.Settings.SetupFileName);
        // The client's version file sits in the folder named after the edition, the server's beside it.
        string common = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        // The data path ends with a backslash, while the backup path has none and adds 3 directly
        // after the folder name.
        Assert.Equal(common + "\\INGRESS4\\", UpdateHelper.GetDataFilePath());
        Assert.Equal(common + "\\INGRESS43", UpdateHelper.GetBackupFilePath());
    }
}
