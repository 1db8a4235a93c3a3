/*
 * Entity Framework context over the SQLite database whose path IDBPathProvider supplies, exposing
 * the MonitoringTable rows.
 */
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Data.SQLite;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobHistory
{
    public class HistoryDbContext : DbContext
    {
        /// <summary>
        /// The connection uses write-ahead-log journal mode. The true argument hands ownership of
        /// the connection to the context, which disposes it together with itself.
        /// </summary>
        public HistoryDbContext(IDBPathProvider pathProvider) : base(new SQLiteConnection
        {
            ConnectionString = new SQLiteConnectionStringBuilder
            {
                DataSource = pathProvider.SqLiteDBPath,
                JournalMode = SQLiteJournalModeEnum.Wal
            }.ConnectionString
        }, true)
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Keeps table names equal to entity class names, so MonitoringTable maps to a
            // MonitoringTable table rather than MonitoringTables.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            base.OnModelCreating(modelBuilder);
        }

        public DbSet<MonitoringTable> MonitoringTable { get; set; }
    }
}
