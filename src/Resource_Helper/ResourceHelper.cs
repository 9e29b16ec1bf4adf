/*
 * Chooses the language dictionary for a window and merges it into the window's resources. The
 * language is the current culture's two-letter ISO code, unless Get_Test_Language returns true
 * with a non-null value, which then replaces it. A switch maps each supported code to a file under
 * ..\Language\. Portuguese and Chinese also check the full culture name to choose between two
 * regional files, and any unlisted code falls back to en-US.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Resource_Helper
{
    internal class ResourceHelper
    {
       
        /// <summary>
        /// Check System Language.
        /// </summary>
        public static bool SetAppLanguage(Window window)
        {
            // Every switch branch assigns a Source, so a non-null window leads to true unless an
            // exception is thrown.
            if (window == null)
            {
                return false;
            }

            // Full culture name, such as pt-BR or zh-TW, used only by the Portuguese and Chinese
            // cases below; the registry value never replaces it.
            string SysLanguageName = System.Globalization.CultureInfo.CurrentCulture.Name;
            ResourceDictionary newLangResource = new ResourceDictionary();

            // Two-letter code, so de-AT and de-DE both give de and both load de-DE.xaml.
            string language = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            #region [For AU machine testing in Office environment, reading the regisetry]
            // Starts as null so that a true return with no Language_Test value leaves the system
            // language in place.
            string testing_lang = null;
            if (GaltaRia.Alririo_ReadWriteRegistry.Get_Test_Language(ref testing_lang))
            {
                if (testing_lang != null)
                {
                    // The registry string is used as is and must exactly match a lowercase
                    // two-letter case label. Text such as pt-BR, EN or an empty value falls to the
                    // default en-US.
                    language = testing_lang;
                }
            }
            #endregion


            switch (language)
            {
                case "ar":
                    {
                        newLangResource.Source = new Uri("..\\Language\\ar-SA.xaml", UriKind.Relative);
                        break;
                    }
                case "bg":
                    {
                        newLangResource.Source = new Uri("..\\Language\\bg-BG.xaml", UriKind.Relative);
                        break;
                    }
                case "cs":
                    {
                        newLangResource.Source = new Uri("..\\Language\\cs-CZ.xaml", UriKind.Relative);
                        break;
                    }
                case "da":
                    {
                        newLangResource.Source = new Uri("..\\Language\\da-DK.xaml", UriKind.Relative);
                        break;
                    }
                case "de":
                    {
                        newLangResource.Source = new Uri("..\\Language\\de-DE.xaml", UriKind.Relative);
                        break;
                    }
                case "el":
                    {
                        newLangResource.Source = new Uri("..\\Language\\el-GR.xaml", UriKind.Relative);
                        break;
                    }
                case "en":
                    {
                        newLangResource.Source = new Uri("..\\Language\\en-US.xaml", UriKind.Relative);
                        break;
                    }
                case "es":
                    {
                        newLangResource.Source = new Uri("..\\Language\\es-ES.xaml", UriKind.Relative);
                        break;
                    }
                case "fi":
                    {
                        newLangResource.Source = new Uri("..\\Language\\fi-FI.xaml", UriKind.Relative);
                        break;
                    }
                case "fr":
                    {
                        newLangResource.Source = new Uri("..\\Language\\fr-FR.xaml", UriKind.Relative);
                        break;
                    }
                case "hr":
                    {
                        newLangResource.Source = new Uri("..\\Language\\hr-HR.xaml", UriKind.Relative);
                        break;
                    }
                case "hu":
                    {
                        newLangResource.Source = new Uri("..\\Language\\hu-HU.xaml", UriKind.Relative);
                        break;
                    }
                case "it":
                    {
                        newLangResource.Source = new Uri("..\\Language\\it-IT.xaml", UriKind.Relative);
                        break;
                    }
                case "ja":
                    {
                        newLangResource.Source = new Uri("..\\Language\\ja-JP.xaml", UriKind.Relative);
                        break;
                    }
                case "ko":
                    {
                        newLangResource.Source = new Uri("..\\Language\\ko-KR.xaml", UriKind.Relative);
                        break;
                    }
                case "nb":
                    {
                        newLangResource.Source = new Uri("..\\Language\\nb-NO.xaml", UriKind.Relative);
                        break;
                    }
                case "nl":
                    {
                        newLangResource.Source = new Uri("..\\Language\\nl-NL.xaml", UriKind.Relative);
                        break;
                    }
                case "pl":
                    {
                        newLangResource.Source = new Uri("..\\Language\\pl-PL.xaml", UriKind.Relative);
                        break;
                    }
                case "pt":
                    {
                        // Compared case-insensitively. Only a pt-BR system culture gets the
                        // Brazilian file, while pt-PT and every other Portuguese culture get
                        // pt-PT.
                        if (SysLanguageName.ToLower() == "pt-BR".ToLower())
                        {
                            newLangResource.Source = new Uri("..\\Language\\pt-BR.xaml", UriKind.Relative);
                        }
                        else
                        {
                            newLangResource.Source = new Uri("..\\Language\\pt-PT.xaml", UriKind.Relative);
                        }

                        break;
                    }
                case "ro":
                    {
                        newLangResource.Source = new Uri("..\\Language\\ro-RO.xaml", UriKind.Relative);
                        break;
                    }
                case "ru":
                    {
                        newLangResource.Source = new Uri("..\\Language\\ru-RU.xaml", UriKind.Relative);
                        break;
                    }
                case "sk":
                    {
                        newLangResource.Source = new Uri("..\\Language\\sk-SK.xaml", UriKind.Relative);
                        break;
                    }
                case "sl":
                    {
                        newLangResource.Source = new Uri("..\\Language\\sl-SI.xaml", UriKind.Relative);
                        break;
                    }
                case "sv":
                    {
                        newLangResource.Source = new Uri("..\\Language\\sv-SE.xaml", UriKind.Relative);
                        break;
                    }
                case "th":
                    {
                        newLangResource.Source = new Uri("..\\Language\\th-TH.xaml", UriKind.Relative);
                        break;
                    }
                case "tr":   
                    {
                        newLangResource.Source = new Uri("..\\Language\\tr-TR.xaml", UriKind.Relative);
                        break;
                    }
                case "zh":
                    {
                        // Only zh-TW gets zh-TW.xaml; zh-HK, zh-CN and other Chinese cultures load
                        // zh-CN.xaml. For example, a registry override of zh on an en-US system
                        // also lands here and loads zh-CN, because SysLanguageName stays en-US.
                        if (SysLanguageName.ToLower() == "zh-TW".ToLower())
                        {
                            newLangResource.Source = new Uri("..\\Language\\zh-TW.xaml", UriKind.Relative);
                        }
                        else
                        {
                            newLangResource.Source = new Uri("..\\Language\\zh-CN.xaml", UriKind.Relative);
                        }
                        break;
                    }
                // Covers every code without its own file, for example he or uk.
                default:
                    {
                        newLangResource.Source = new Uri("..\\Language\\en-US.xaml", UriKind.Relative);
                        break;
                    }
            }

            if (newLangResource != null)
            {
                // Added after any dictionaries the window's XAML already merged. For a key defined
                // in both, this dictionary's value wins, because later merged dictionaries take
                // precedence.
                window.Resources.MergedDictionaries.Add(newLangResource);
            }
            else
            {
                return false;
            }

            return true;
        }
    }

}
