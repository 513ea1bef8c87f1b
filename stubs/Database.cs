// Stand-in for Enterprise Library Data's Database: calls a stored procedure on MariaDB through MySqlConnector.
namespace Microsoft.Practices.EnterpriseLibrary.Data {
    public class Database {
        private string connectionString;

        public Database(string connectionString) {
            this.connectionString = connectionString;
        }

        public System.Data.DataSet ExecuteDataSet(string storedProcedureName, params object[] parameterValues) {
            using (MySqlConnector.MySqlConnection connection = new MySqlConnector.MySqlConnection(this.connectionString)) {
                MySqlConnector.MySqlCommand command = connection.CreateCommand();
                string[] names = new string[parameterValues.Length];
                for (int i = 0; i < names.Length; i++) {
                    names[i] = "@p" + i;
                    command.Parameters.AddWithValue(names[i], parameterValues[i]);
                }
                // Unlike Enterprise Library, which discovers the procedure's parameters, this stub
                // passes values by position in a CALL statement.
                command.CommandText = "CALL " + storedProcedureName + "(" + string.Join(", ", names) + ")";
                System.Data.DataSet result = new System.Data.DataSet();
                new MySqlConnector.MySqlDataAdapter(command).Fill(result);
                return result;
            }
        }
    }
}
