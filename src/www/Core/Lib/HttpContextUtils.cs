using System;
using System.Web;

namespace www.Core.Lib
{
    /// <summary>
    /// Values read from the current HttpContext.
    /// </summary>
    public static class HttpContextUtils
    {
        /// <summary>
        /// The viewer's language code (Session["LanguageCode"]), 1 (vi-VN) by default.
        /// </summary>
        public static int Language
        {
            get
            {
                var context = HttpContext.Current;
                var code = context != null && context.Session != null ? context.Session["LanguageCode"] : null;
                return code == null ? (int)LanguageTypeEnum.Vietnamese : Convert.ToInt32(code);
            }
        }
    }
}
