namespace www.Core.Contract.DataContract
{
    /// <summary>
    /// Friendly website link on the layout (LINK table).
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
