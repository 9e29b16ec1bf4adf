/*
 * Points the utility's static setting location at a temporary key under the current user. It then
 * checks what Get_Test_Language reports for a missing key, for a key with no value and for a
 * stored value, and finally deletes the key and restores the location.
 */
using GaltaRia;
using Microsoft.Win32;
using Xunit;

namespace IxreVo.Tests
{
    public class RegistryTests
    {
        [Fact]
        public void Get_Test_Language_ReadsLanguageTestFromTheAppSettingKey()
        {
            // A key of the test's own, so no real setting of the utility is touched.
            string location = Alririo_ReadWriteRegistry.APP_SETTING_LOCATION;
            string testLocation = "SOFTWARE\\IxreVo.Tests\\AppSetting";
            Alririo_ReadWriteRegistry.APP_SETTING_LOCATION = testLocation;
            try
            {
                string language_code = "en";
                // With no key, the call returns false and clears the caller's code to an empty
                // string.
                Assert.False(Alririo_ReadWriteRegistry.Get_Test_Language(ref language_code));
                Assert.Equal("", language_code);

                Registry.CurrentUser.CreateSubKey(testLocation).Close();
                language_code = "en";
                // A key without a Language_Test value returns true and leaves the caller's code as
                // it was.
                Assert.True(Alririo_ReadWriteRegistry.Get_Test_Language(ref language_code));
                Assert.Equal("en", language_code);

                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(testLocation))
                {
                    key.SetValue("Language_Test", "de");
                }
                // language_code is still "en" here, so getting "de" back shows that the stored
                // value replaces it.
                Assert.True(Alririo_ReadWriteRegistry.Get_Test_Language(ref language_code));
                Assert.Equal("de", language_code);
            }
            finally
            {
                // Doing this in finally means a failed assertion neither leaves the test key
                // behind nor leaves the shared static location redirected.
                Registry.CurrentUser.DeleteSubKeyTree("SOFTWARE\\IxreVo.Tests", false);
                Alririo_ReadWriteRegistry.APP_SETTING_LOCATION = location;
            }
        }
    }
}
