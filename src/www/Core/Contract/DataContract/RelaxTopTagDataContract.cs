namespace www.Core.Contract.DataContract
{
    /// <summary>
    /// Thẻ nổi bật trên layout: một thẻ (TYPE) cùng số ảnh và video mang thẻ đó.
    /// </summary>
    public class RelaxTopTagDataContract
    {
        public long Id;
        public string Title;
        public long Count;
        public string Avatar;
        // 0: ảnh đại diện lấy từ ảnh, 1: lấy từ video
        public int Type;
    }
}
