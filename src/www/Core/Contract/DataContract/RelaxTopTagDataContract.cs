namespace www.Core.Contract.DataContract
{
    /// <summary>
    /// Featured tag on the layout: a tag (TYPE) with the number of photos and videos that carry it.
    /// </summary>
    public class RelaxTopTagDataContract
    {
        public long Id;
        public string Title;
        public long Count;
        public string Avatar;
        // 0: thumbnail taken from a photo, 1: taken from a video
        public int Type;
    }
}
