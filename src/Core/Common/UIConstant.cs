/*
 * Holds string constants for the default culture, the language drop-down postback target and the
 * session key for the culture.
 */
using System;

namespace Core.Common
{
    public class UIConstant
    {
        public const String DefaultCulture = "en-US";
        public const String LanguageDropDownID = "Header1$ddlLanguage";
        public const String PostBackEventTarget = "__EVENTTARGET";
        public const String SessionCulture = "Culture";
    }
}
