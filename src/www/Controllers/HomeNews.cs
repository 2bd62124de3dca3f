namespace www.Controllers
{
    /// <summary>
    /// Các hằng của trang tin tức công khai.
    /// </summary>
    public static class Enums
    {
        /// <summary>Thể loại tin (id trong Seed.sql): 9 tin nóng, 10 tin công nghệ.</summary>
        public enum RelaxCategories
        {
            Story = 9,
            Decory = 10
        }
    }
}
