/*
 * Registers SQLite with Entity Framework 6 through code-based configuration: it sets the ADO.NET
 * provider factory under two invariant names, takes the EF provider services from the EF6 factory,
 * and installs a factory resolver for connections.
 */
using System.Data.Entity;
using System.Data.SQLite;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobHistory
{
    public class SQLiteConfiguration : DbConfiguration
    {
        public SQLiteConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", System.Data.SQLite.EF6.SQLiteProviderFactory.Instance);
            // The services come from asking the EF6 factory for a DbProviderServices instance and
            // casting the result.
            SetProviderServices("System.Data.SQLite", (System.Data.Entity.Core.Common.DbProviderServices)System.Data.SQLite.EF6.SQLiteProviderFactory.Instance.GetService(typeof(System.Data.Entity.Core.Common.DbProviderServices)));
            // The SQLite connection names no provider factory of its own, so EF is told which one it has.
            SetProviderFactoryResolver(new SQLiteProviderFactoryResolver());
        }

        private class SQLiteProviderFactoryResolver : System.Data.Entity.Infrastructure.IDbProviderFactoryResolver
        {
            public System.Data.Common.DbProviderFactory ResolveProviderFactory(System.Data.Common.DbConnection connection)
            {
                // SQLite connections get the SQLite factory; every other connection falls back to
                // the standard DbProviderFactories lookup.
                return connection is SQLiteConnection ? SQLiteFactory.Instance : System.Data.Common.DbProviderFactories.GetFactory(connection);
            }
        }
    }
}
