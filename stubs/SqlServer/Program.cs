// Stand-in for Microsoft SQL Server, so that DaYinDll runs where SQL Server can't:
// it listens on 127.0.0.1, speaks the TDS protocol that System.Data.SqlClient speaks,
// and hands every statement to SQLite in the given database file.
// Usage: SqlServer <port, 0 for a free one> <database file> [schema file, run when the file is new]
using System.Net;
using System.Net.Sockets;
using Microsoft.Data.Sqlite;

if (args.Length < 2)
{
    Console.Error.WriteLine("usage: SqlServer <port> <database file> [schema file]");
    return 2;
}

bool isNew = !File.Exists(args[1]);
var db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = args[1] }.ToString());
db.Open();
if (isNew && args.Length > 2)
{
    using var schema = db.CreateCommand();
    schema.CommandText = TdsSession.ToSqlite(File.ReadAllText(args[2]));
    schema.ExecuteNonQuery();
}

var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
listener.Start();
Console.WriteLine("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
while (true)
{
    TcpClient client = listener.AcceptTcpClient();
    new Thread(() => new TdsSession(client, db).Serve()) { IsBackground = true }.Start();
}
