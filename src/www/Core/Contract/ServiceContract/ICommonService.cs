using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Contract.DataContract;
using www.Core.Contract.DataContract;

namespace www.Core.Contract.ServiceContract
{
    /// <summary>
    /// Các danh sách dùng chung cho layout trang công khai (đầy đủ, chưa lọc theo ngôn ngữ).
    /// </summary>
    public interface ICommonService
    {
        Task<List<RelaxCategoryDataContract>> GetRelaxCategorysAsync();
        Task<List<RelaxRagcomicMemeDataContract>> GetRelaxRagcomicMemeListAsync();
        Task<List<RelaxStoryDataContract>> GetRelaxStorysAync();
        Task<List<RelaxPhotoDataContract>> GetRelaxPhotosAsync();
        Task<List<RelaxVideoDataContract>> GetRelaxVideosAsync();
        List<RelaxTopTagDataContract> GetTopTag();
        Task<List<RelaxAccountDataContract>> GetRelaxAccountDataContractAync();
        Task<List<RelaxFriendlyWebDataContract>> GetRelaxFriendlyWebDataContractAync();
    }
}
