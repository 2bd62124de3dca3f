namespace www.Core.Contract.DataContract
{
    /// <summary>
    /// Tài khoản khách trên layout; Totalpoint là số bài (truyện, ảnh, video) tài khoản đã đăng.
    /// </summary>
    public class RelaxAccountDataContract
    {
        public long Id;
        public string UserName;
        public string Image;
        public long Totalpoint;
    }
}
