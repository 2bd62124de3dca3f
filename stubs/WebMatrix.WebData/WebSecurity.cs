// Stand-in for WebMatrix.WebData (package Microsoft.AspNet.WebPages.WebData, not served by
// NuGet here), written from what src/www/Controllers/AccountController.cs needs:
// WebSecurity.GetUserId. The membership store (SimpleMembership tables) is kept in memory:
// each user is added by the OAuth stand-in (stubs/Microsoft.Web.WebPages.OAuth) the first time
// a visitor signs in through a provider, and holds a local account from then on.
// What it does not do: no database, no passwords, roles or sign-in cookie; the store is lost
// when the site restarts.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Microsoft.Web.WebPages.OAuth")]

namespace WebMatrix.WebData
{
    public static class WebSecurity
    {
        // Users of the membership store: name → id.
        static readonly Dictionary<string, int> UserIds = new Dictionary<string, int>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>The user's id, -1 if there is none.</summary>
        public static int GetUserId(string userName)
        {
            lock (UserIds)
            {
                int id;
                return userName != null && UserIds.TryGetValue(userName, out id) ? id : -1;
            }
        }

        /// <summary>Adds the user (without a password) if not there yet; returns the id.</summary>
        internal static int CreateUser(string userName)
        {
            lock (UserIds)
            {
                int id;
                if (!UserIds.TryGetValue(userName, out id))
                    UserIds[userName] = id = UserIds.Count + 1;
                return id;
            }
        }

        /// <summary>Whether the id belongs to a user of the membership store.</summary>
        internal static bool HasUser(int userId)
        {
            lock (UserIds)
                return UserIds.ContainsValue(userId);
        }
    }
}
