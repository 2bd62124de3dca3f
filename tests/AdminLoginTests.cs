using System.Collections.Generic;
using Xunit;

namespace Tests
{
    public class AdminLoginTests
    {
        [Fact]
        public void Admin_signs_in_and_sees_shell_with_granted_menus()
        {
            var site = new Site().Login();
            Assert.EndsWith("/Admin/Default.aspx", site.Path);
            Assert.Contains("Xin chào, admin", site.Html);
            Assert.Contains("../Admin/Category.aspx", site.Html);
        }
    }
}
