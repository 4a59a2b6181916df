/*
 * Checks that the VMS licence checks accept no key. A well-formed three-part key gets back neither
 * 0 nor -1, and both the offline and the direct activation fail.
 */
using AppLib.lib;
using Xunit;

namespace Suite.Tests.SystemSettingsTests
{
    /// <summary>The licence screens' checks (pnlLicenseInfo, wActivateVMS) refuse every key.</summary>
    public class LicenceTests
    {
        [Fact]
        public void AWellFormedVmsKeyIsNotTakenForValidOrTrial()
        {
            // 0 and -1 are the two results the test rules out for this key.
            int result = clsFuncs.VMS_IsValidActivationKey("PK-1", "AAA-BBB-CCC", "HW1", "TRIAL", "2099-01-01");
            Assert.NotEqual(0, result);
            Assert.NotEqual(-1, result);

            int error = 0;
            // The offline activation fails and reports through error the same code the direct key
            // check gave.
            Assert.False(clsFuncs.ActivateVMS_Offline("HW1", "PK-1", "AAA-BBB-CCC", ref error));
            Assert.Equal(result, error);
            Assert.False(clsFuncs.ActivateVMS("HW1", "PK-1", ref error));
        }

        [Fact]
        public void AKeyNotOfThreePartsIsRefusedForItsForm()
        {
            // A two-part key must get a different code from a three-part one, so the key's form is
            // judged apart from the other inputs.
            Assert.NotEqual(clsFuncs.VMS_IsValidActivationKey("PK-1", "AAA-BBB", "HW1", "", ""), clsFuncs.VMS_IsValidActivationKey("PK-1", "AAA-BBB-CCC", "HW1", "", ""));
        }
    }
}
