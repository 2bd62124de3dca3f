namespace www.Controllers
{
    /// <summary>
    /// Mã ngôn ngữ lưu trong Session["LanguageCode"] và cột Languagecode: 1 tiếng Việt, 2 tiếng Anh, 3 tiếng Trung.
    /// </summary>
    public enum LanguageCode
    {
        Vietnamese = 1,
        English = 2,
        Chinese = 3
    }
}
