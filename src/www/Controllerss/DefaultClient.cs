/*
 * Gathers the data for the public home page in one TransactionScope: photos, videos, all menus and
 * advertisements come back through the ref arguments, and stories are the return value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Transactions;
using Core.Contract.DataContract;
using Data.BO;
using www.Core.Contract.DataContract;
using www.Data.BO;
using www.Models;

namespace www.Controllerss
{
    public class DefaultClient
    {
        readonly StoryRefBO _storyRef = new StoryRefBO();

        readonly MenuRefBO _menuRef = new MenuRefBO();

        readonly PhotoReBO _photoReBo = new PhotoReBO();

        readonly VideoRefBO _videoRef = new VideoRefBO();

        readonly AdvertiseRefBO _advertiseRef = new AdvertiseRefBO();

        /// <summary>
        /// The four ref arguments are overwritten, so their incoming values are ignored; the scope
        /// completes only after all five reads have returned.
        /// </summary>
        public IQueryable<RelaxStoryDataContract> GetDefaultDataContracts(
            ref IEnumerable<RelaxPhotoDataContract> lPhotoDataContracts,
            ref IEnumerable<RelaxVideoDataContract> lVideoDataContracts,
            ref IEnumerable<RelaxMenuDataContract> lMenuDataContracts,
            ref IEnumerable<RelaxAdvertiseDataContract> lAdvertiseDataContracts)
        {
            using (TransactionScope scope = new TransactionScope())
            {
                lPhotoDataContracts = _photoReBo.GetPhotoDataContracts();
                lVideoDataContracts = _videoRef.GetVideoDataContracts();
                lMenuDataContracts = _menuRef.GetAllMenuDataContracts();
                lAdvertiseDataContracts = _advertiseRef.GetAdvertiseDataContracts();

                var lStoryDataContract = _storyRef.GetStoryDataContracts();
                scope.Complete();
                return lStoryDataContract;
            }
        }
    }
}
