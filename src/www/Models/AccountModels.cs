/*
 * Declares two Entity Framework contexts that define no entity sets, and a plain class carrying
 * one external login's provider, its display name and the user's id at that provider.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Web;

namespace www.Models
{
    public class CategoryTypeModels : DbContext
    {
    }


    public class DefaultClientModels : DbContext
    {
    }

    /// <summary>A linked external account, for _RemoveExternalLoginsPartial.</summary>
    public class ExternalLogin
    {
        public string Provider { get; set; }
        public string ProviderDisplayName { get; set; }
        public string ProviderUserId { get; set; }
    }
}
