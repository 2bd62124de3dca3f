using System;
using System.Web;

namespace www.Core.Lib
{
    /// <summary>
    /// Giá trị lấy từ HttpContext hiện tại.
    /// </summary>
    public static class HttpContextUtils
    {
        /// <summary>
        /// Mã ngôn ngữ của người xem (Session["LanguageCode"]), mặc định 1 (vi-VN).
        /// </summary>
        public static int Language
        {
            get
            {
                var context = HttpContext.Current;
                var code = context != null && context.Session != null ? context.Session["LanguageCode"] : null;
                return code == null ? 1 : Convert.ToInt32(code);
            }
        }
    }
}
