// Stand-in for Enterprise Library Data's DatabaseFactory: makes a Database for the connection string it is given.
namespace Microsoft.Practices.EnterpriseLibrary.Data {
    public static class DatabaseFactory {
        public static Database CreateDatabase(string connectionString, bool isConnectionString) {
            return new Database(connectionString);
        }
    }
}
