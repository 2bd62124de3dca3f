namespace www.Controllers
{
    /// <summary>
    /// Language code stored in Session["LanguageCode"] and the Languagecode column: 1 Vietnamese, 2 English, 3 Chinese.
    /// </summary>
    public enum LanguageCode
    {
        Vietnamese = 1,
        English = 2,
        Chinese = 3
    }
}
