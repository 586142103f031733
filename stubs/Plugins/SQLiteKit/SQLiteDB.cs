// Stand-in for SQLite Kit's SQLiteDB: one database file, opened through a Microsoft.Data.Sqlite connection.
using Microsoft.Data.Sqlite;

public class SQLiteDB
{
	internal SqliteConnection connection;

	/// <summary>
	/// Opens the database file at path, creating it when it is missing.
	/// </summary>
	public void Open(string path)
	{
		SqliteConnectionStringBuilder settings = new SqliteConnectionStringBuilder();
		settings.DataSource = path;
		settings.Mode = SqliteOpenMode.ReadWriteCreate;
		// Without pooling Close really closes the file, as SQLite Kit does.
		settings.Pooling = false;
		connection = new SqliteConnection(settings.ToString());
		connection.Open();
		// The game writes some text values in double quotes, which the SQLite that SQLite Kit ships
		// reads as strings; this build needs telling.
		int enabled;
		SQLitePCL.raw.sqlite3_db_config(connection.Handle, SQLitePCL.raw.SQLITE_DBCONFIG_DQS_DML, 1, out enabled);
	}

	public void Close()
	{
		connection.Dispose();
		connection = null;
	}
}
