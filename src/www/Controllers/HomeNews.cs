namespace www.Controllers
{
    /// <summary>
    /// Constants of the public news pages.
    /// </summary>
    public static class Enums
    {
        /// <summary>News categories (ids in Seed.sql): 9 hot news, 10 technology news.</summary>
        public enum RelaxCategories
        {
            Story = 9,
            Decory = 10
        }
    }
}
