/*
 * Declares the loaders for the layout's shared lists, which cover categories, memes, stories,
 * photos, videos, tags, visitor accounts and friendly sites.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Contract.DataContract;
using www.Core.Contract.DataContract;

namespace www.Core.Contract.ServiceContract
{
    /// <summary>
    /// Shared lists for the public site's layout (complete, not yet filtered by language).
    /// </summary>
    public interface ICommonService
    {
        Task<List<RelaxCategoryDataContract>> GetRelaxCategorysAsync();
        Task<List<RelaxRagcomicMemeDataContract>> GetRelaxRagcomicMemeListAsync();
        Task<List<RelaxStoryDataContract>> GetRelaxStorysAsync();
        Task<List<RelaxPhotoDataContract>> GetRelaxPhotosAsync();
        Task<List<RelaxVideoDataContract>> GetRelaxVideosAsync();
        /// <summary>
        /// GetTopTag is the only synchronous loader, so callers get the tag list directly rather
        /// than awaiting a Task.
        /// </summary>
        List<RelaxTopTagDataContract> GetTopTag();
        Task<List<RelaxAccountDataContract>> GetRelaxAccountDataContractAsync();
        Task<List<RelaxFriendlyWebDataContract>> GetRelaxFriendlyWebDataContractAsync();
    }
}
