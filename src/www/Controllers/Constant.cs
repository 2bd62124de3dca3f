/*
 * Groups fixed values used by the web layer: resource base-name prefixes, the 1/0 codes for the
 * active, default and sex flags, and two display strings. All members are compile-time constants
 * in nested classes.
 */
namespace www.Controllers
{
	public class Constant
	{
        /// <summary>
        /// Giải quyết vần đề resource
        /// </summary>
        public class ResourceFile
        {
            /// <summary>
            /// Same prefixes that Utility.GetResource concatenates with a culture name.
            /// </summary>
            public const string Resource = "www.Resource.";
            public const string Message = "www.Resource.Message-";

        }
        /// <summary>
        /// Display is 1 and Hiden is 0, matching the == 1 test in Utility.Active.
        /// </summary>
        public static class Active
        {
            public const int Display = 1;
            public const int Hiden = 0;
            public const string HienThi = "Hiển Thị";
            public const string An = "Ẩn";
            
        }

        public static class Default
        {
            public const int Macdinh = 1;
            public const int Khongmacdinh = 0;
        }

        /// <summary>
        /// Nam is 1, matching the value Utility.Gender maps to "Nam"; any other value gets the
        /// other label there.
        /// </summary>
        public static class Sex
        {
            public const int Nam = 1;
            public const int Nu = 0;
        }
       



	}
}
