/*
 * Implements ICommonService by calling business controllers held in fields and reshaping their
 * data contracts into layout lists. Most loaders wrap a synchronous controller call in Task.Run,
 * so the work runs on a thread-pool thread and the caller awaits a finished list. GetTopTag runs
 * on the caller's thread. The tag, account and link loaders filter on Active == 1 and project into
 * the Relax*DataContract shapes. The account loader combines the story, photo and video
 * controllers to score each visitor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Contract.DataContract;
using www.Controllerss;
using www.Core.Contract.DataContract;
using www.Core.Contract.ServiceContract;

namespace www.Core.Services
{
    /// <summary>
    /// Loads the layout lists through the existing business classes.
    /// </summary>
    public class CommonService : ICommonService
    {
        /// <summary>
        /// Each controller is created once with the service and shared by every call on this
        /// instance, including calls running at the same time through Task.Run.
        /// </summary>
        private readonly global::Controllerss.CategoryController _categoryController = new global::Controllerss.CategoryController();
        private readonly global::Controllerss.RageComic_MemeController _memeController = new global::Controllerss.RageComic_MemeController();
        private readonly global::Controllerss.TypeController _typeController = new global::Controllerss.TypeController();
        private readonly global::Controllerss.LoginController _loginController = new global::Controllerss.LoginController();
        private readonly global::Controllerss.LinkController _linkController = new global::Controllerss.LinkController();
        private readonly StoryController _storyController = new StoryController();
        private readonly PhotoController _photoController = new PhotoController();
        private readonly VideoController _videoController = new VideoController();

        public Task<List<RelaxCategoryDataContract>> GetRelaxCategorysAsync()
        {
            // ToList runs inside the task, so the whole sequence is read on the pool thread and
            // the caller receives a list it can enumerate again.
            return Task.Run(() => _categoryController.GetCategoryDataContracts().ToList());
        }

        public Task<List<RelaxRagcomicMemeDataContract>> GetRelaxRagcomicMemeListAsync()
        {
            return Task.Run(() => _memeController.GetRagcomicMemeDataContracts().ToList());
        }

        public Task<List<RelaxStoryDataContract>> GetRelaxStorysAsync()
        {
            return Task.Run(() => _storyController.GetStoryDataContracts().ToList());
        }

        public Task<List<RelaxPhotoDataContract>> GetRelaxPhotosAsync()
        {
            return Task.Run(() => _photoController.GetPhotoDataContracts().ToList());
        }

        public Task<List<RelaxVideoDataContract>> GetRelaxVideosAsync()
        {
            return Task.Run(() => _videoController.GetVideoDataContracts().ToList());
        }

        /// <summary>
        /// Active tags (TYPE), in Ord order; each tag once even if it has several languages.
        /// </summary>
        public List<RelaxTopTagDataContract> GetTopTag()
        {
            // ToList reads every type row first, and the filtering, ordering and grouping then run
            // in memory. Example: rows (Tag "a", Ord 2, Id 8), (Tag "a", Ord 1, Id 3) and (Tag
            // "b", Ord 3) sort by Ord. GroupBy keeps groups in first-seen order, and First takes
            // the lowest-Ord row, so the result is a with Id 3, followed by b.
            return _typeController.GetTypeDataContracts().ToList()
                .Where(t => t.Active == 1 && !string.IsNullOrEmpty(t.Tag))
                .OrderBy(t => t.Ord)
                .GroupBy(t => t.Tag).Select(g => g.First())
                .Select(t => new RelaxTopTagDataContract { Id = t.Id, Title = t.Tag })
                .ToList();
        }

        /// <summary>
        /// Visitor accounts; the points are the number of active stories, photos and videos the account has posted.
        /// </summary>
        public Task<List<RelaxAccountDataContract>> GetRelaxAccountDataContractAsync()
        {
            return Task.Run(() =>
            {
                // Holds one entry per active post, taking Userid from stories, photos and videos,
                // so a user appears once for each thing posted. An inactive post adds nothing.
                var posts = _storyController.GetStoryDataContracts().Where(s => s.Active == 1).Select(s => s.Userid).ToList()
                    .Concat(_photoController.GetPhotoDataContracts().Where(p => p.Active == 1).Select(p => p.Userid).ToList())
                    .Concat(_videoController.GetVideoDataContracts().Where(v => v.Active == 1).Select(v => v.Userid).ToList())
                    .ToList();
                // Only active accounts are kept, and each one counts its own entries by scanning
                // the whole posts list. Example: posts [5, 7, 5] give account 5 a Totalpoint of 2,
                // account 7 a Totalpoint of 1, and any other active account 0.
                return _loginController.GetAllClientUser().ToList()
                    .Where(a => a.Active == 1)
                    .Select(a => new RelaxAccountDataContract { Id = a.Id, UserName = a.UserName, Image = a.Image, Totalpoint = posts.Count(u => u == a.Id) })
                    .ToList();
            });
        }

        public Task<List<RelaxFriendlyWebDataContract>> GetRelaxFriendlyWebDataContractAsync()
        {
            // Keeps active links in ascending Ord order and passes Languagecode through unchanged,
            // so choosing a language is left to the caller.
            return Task.Run(() => _linkController.GetLinkDataContracts().ToList()
                .Where(l => l.Active == 1)
                .OrderBy(l => l.Ord)
                .Select(l => new RelaxFriendlyWebDataContract { Id = l.Id, Name = l.Name, Link = l.Link, Target = l.Target, Languagecode = l.Languagecode })
                .ToList());
        }
    }
}
