using System.Configuration;
using System.Data.Entity.Core.EntityClient;

namespace MyLibrary
{
    public static class ConfigExt
    {
        /// <summary>
        /// The named connection string of the configuration, in the form that the entity model's
        /// constructor takes: an Entity Framework string (providerName System.Data.EntityClient) as it
        /// stands, a store string wrapped with its providerName.
        /// </summary>
        public static string GetConnectionString(string name)
        {
            var setting = ConfigurationManager.ConnectionStrings[name];
            if (setting.ProviderName == "System.Data.EntityClient")
            {
                return setting.ConnectionString;
            }
            return new EntityConnectionStringBuilder
            {
                Provider = setting.ProviderName,
                ProviderConnectionString = setting.ConnectionString
            }.ConnectionString;
        }
    }
}
