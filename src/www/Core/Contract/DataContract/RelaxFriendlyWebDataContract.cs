namespace www.Core.Contract.DataContract
{
    /// <summary>
    /// Liên kết web thân thiện trên layout (bảng LINK).
    /// </summary>
    public class RelaxFriendlyWebDataContract
    {
        public long Id;
        public string Name;
        public string Link;
        public string Target;
        public long Languagecode;
    }
}
