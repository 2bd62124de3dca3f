using System.Collections.Generic;
using System.Linq;
using Controllerss;
using Core.Contract.DataContract;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Add rồi Get… qua RelaxDataContext thật, trên cơ sở dữ liệu relax_test.
    /// </summary>
    public class BusinessTests
    {
        [Fact]
        public void Category_Add_reads_back_new_id_with_one_value_per_language()
        {
            var controller = new CategoryController();
            var id = controller.Add(new List<RelaxCategoryDataContract>
            {
                new RelaxCategoryDataContract { Name = "Tin", Tag = "tin", Languagecode = 1, Ord = 1, Active = 1 },
                new RelaxCategoryDataContract { Name = "News", Tag = "news", Languagecode = 2, Ord = 1, Active = 1 }
            });
            var rows = controller.GetCategoryDataContracts().Where(c => c.Id == id).ToList();
            Assert.Equal(new long[] { 1, 2 }, rows.Select(r => r.Languagecode).OrderBy(l => l));
            Assert.Equal("News", rows.Single(r => r.Languagecode == 2).Name);
        }
    }
}
