// Stand-in for Microsoft.Web.WebPages.OAuth (package Microsoft.AspNet.WebPages.OAuth, not served
// by NuGet here), written from what src/www/Controllers/AccountController.cs and
// src/www/App_Start/AuthConfig.cs need: OAuthWebSecurity.RegisterClient, RegisteredClientData,
// RequestAuthentication, VerifyAuthentication, GetAccountsFromUserName, GetOAuthClientData and
// HasLocalAccount, with AuthenticationClientData and OAuthAccount.
// RequestAuthentication adds the provider name to the callback URL and hands the visitor to the
// registered client (stubs/DotNetOpenAuth.AspNet); VerifyAuthentication finds the client again by
// that name and asks it for the result. Each successful sign-in is remembered in memory as an
// account (provider, provider user id, user name) and as a user of WebSecurity
// (stubs/WebMatrix.WebData).
// What it does not do: no database tables, no CreateOrUpdateAccount/DeleteAccount, no sign-in
// cookie; what it remembers is lost when the site restarts.
namespace Microsoft.Web.WebPages.OAuth
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using DotNetOpenAuth.AspNet;
    using WebMatrix.WebData;

    /// <summary>A registered provider, with its display name.</summary>
    public class AuthenticationClientData
    {
        public AuthenticationClientData(IAuthenticationClient authenticationClient, string displayName, IDictionary<string, object> extraData)
        {
            AuthenticationClient = authenticationClient;
            DisplayName = displayName;
            ExtraData = extraData ?? new Dictionary<string, object>();
        }

        public IAuthenticationClient AuthenticationClient { get; private set; }
        public string DisplayName { get; private set; }
        public IDictionary<string, object> ExtraData { get; private set; }
    }

    /// <summary>An external account: the provider and the user's id there.</summary>
    public class OAuthAccount
    {
        public OAuthAccount(string provider, string providerUserId)
        {
            Provider = provider;
            ProviderUserId = providerUserId;
        }

        public string Provider { get; private set; }
        public string ProviderUserId { get; private set; }
    }

    public static class OAuthWebSecurity
    {
        const string ProviderKey = "__provider__";
        static readonly List<AuthenticationClientData> Clients = new List<AuthenticationClientData>();
        // External accounts that have logged in successfully, by user name.
        static readonly List<KeyValuePair<string, OAuthAccount>> Accounts = new List<KeyValuePair<string, OAuthAccount>>();

        public static ICollection<AuthenticationClientData> RegisteredClientData
        {
            get { lock (Clients) return Clients.ToList(); }
        }

        public static void RegisterClient(IAuthenticationClient client, string displayName, IDictionary<string, object> extraData)
        {
            lock (Clients)
                Clients.Add(new AuthenticationClientData(client, displayName, extraData));
        }

        public static AuthenticationClientData GetOAuthClientData(string providerName)
        {
            lock (Clients)
            {
                var data = Clients.FirstOrDefault(c => string.Equals(c.AuthenticationClient.ProviderName, providerName, StringComparison.OrdinalIgnoreCase));
                if (data == null)
                    throw new ArgumentException("Không có nhà cung cấp: " + providerName);
                return data;
            }
        }

        /// <summary>Sends the visitor to the provider's page; the provider answers at returnUrl.</summary>
        public static void RequestAuthentication(string provider, string returnUrl)
        {
            var client = GetOAuthClientData(provider).AuthenticationClient;
            var url = returnUrl + (returnUrl.Contains("?") ? "&" : "?") + ProviderKey + "=" + Uri.EscapeDataString(client.ProviderName);
            client.RequestAuthentication(new HttpContextWrapper(HttpContext.Current), url);
        }

        /// <summary>Reads the provider's answer in the current request (the callback URL carries the provider name).</summary>
        public static AuthenticationResult VerifyAuthentication(string returnUrl)
        {
            var context = new HttpContextWrapper(HttpContext.Current);
            var provider = context.Request.QueryString[ProviderKey];
            AuthenticationClientData data;
            lock (Clients)
                data = Clients.FirstOrDefault(c => string.Equals(c.AuthenticationClient.ProviderName, provider, StringComparison.OrdinalIgnoreCase));
            if (data == null)
                return new AuthenticationResult(false, provider, null, null, null);
            var result = data.AuthenticationClient.VerifyAuthentication(context);
            if (result.IsSuccessful)
            {
                WebSecurity.CreateUser(result.UserName);
                lock (Accounts)
                    if (!Accounts.Any(a => a.Value.Provider == result.Provider && a.Value.ProviderUserId == result.ProviderUserId))
                        Accounts.Add(new KeyValuePair<string, OAuthAccount>(result.UserName, new OAuthAccount(result.Provider, result.ProviderUserId)));
            }
            return result;
        }

        public static ICollection<OAuthAccount> GetAccountsFromUserName(string userName)
        {
            lock (Accounts)
                return Accounts.Where(a => string.Equals(a.Key, userName, StringComparison.OrdinalIgnoreCase)).Select(a => a.Value).ToList();
        }

        /// <summary>Whether the user has a local account (in WebSecurity's membership store).</summary>
        public static bool HasLocalAccount(int userId)
        {
            return WebSecurity.HasUser(userId);
        }
    }
}
