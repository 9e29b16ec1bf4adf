/*
 * Reads a language override from the current user's registry hive. SetAppLanguage in
 * ResourceHelper calls Get_Test_Language and uses the returned code in place of the system
 * language.
 */
using Microsoft.Win32;
using System;

namespace GaltaRia
{
    public class Alririo_ReadWriteRegistry
    {
        public static String APP_SETTING_LOCATION = "SOFTWARE\\Alririo\\AlririoOLEDCare\\AppSetting";

        public static bool Get_Test_Language(ref string language_code)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(APP_SETTING_LOCATION))
                {
                    if (key != null)
                    {
                        object obj_lang = key.GetValue("Language_Test");

                        // When the key exists but has no Language_Test value, language_code keeps
                        // what the caller passed (null from SetAppLanguage), and true is still
                        // returned.
                        if (obj_lang != null)
                        {
                            language_code = obj_lang.ToString();
                        }

                        key.Close();

                        return true;
                    }
                    else
                    {
                        language_code = "";
                        return false;
                    }
                }
            }
            catch
            {
                language_code = "";
                return false;
            }
        }
    }


}
