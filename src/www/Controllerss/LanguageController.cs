/*
 * Reads the language list through LanguageBO inside a TransactionScope, which the admin pages use
 * to fill their language choices.
 */
using System.Linq;
using System.Transactions;
using www.Core.Contract.DataContract;
using www.Data.BO;

namespace www.Controllerss
{
    public class LanguageController
    {
        readonly LanguageBO _languageBo = new LanguageBO();
        public IQueryable<RelaxLanguageDataContract> GetLanguageDataContracts()
        {
            using (TransactionScope scope = new TransactionScope())
            {
                var lLanguageDataContract = _languageBo.GetLanguageDataContracts();
                scope.Complete();
                return lLanguageDataContract;
            }
        }
    }
}
