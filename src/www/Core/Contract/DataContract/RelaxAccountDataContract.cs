namespace www.Core.Contract.DataContract
{
    /// <summary>
    /// Visitor account on the layout; Totalpoint is the number of posts (stories, photos, videos) the account has posted.
    /// </summary>
    public class RelaxAccountDataContract
    {
        public long Id;
        public string UserName;
        public string Image;
        public long Totalpoint;
    }
}
