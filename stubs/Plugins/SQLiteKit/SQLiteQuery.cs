// Stand-in for SQLite Kit's SQLiteQuery: one statement on a SQLiteDB, run through Microsoft.Data.Sqlite.
using System;
using System.Text;
using Microsoft.Data.Sqlite;

public class SQLiteQuery
{
	private SqliteCommand command;
	private SqliteDataReader reader;

	public SQLiteQuery(SQLiteDB db, string query)
	{
		command = db.connection.CreateCommand();
		command.CommandText = NameParameters(query);
	}

	/// <summary>
	/// Microsoft.Data.Sqlite binds only named parameters, so each ? outside quotes becomes $1, $2...
	/// in order, the names Bind gives.
	/// </summary>
	private static string NameParameters(string query)
	{
		StringBuilder sql = new StringBuilder();
		char quote = '\0';
		int count = 0;
		foreach (char c in query) {
			if (quote != '\0') {
				if (c == quote)
					quote = '\0';
			} else if (c == '\'' || c == '"') {
				quote = c;
			} else if (c == '?') {
				count++;
				sql.Append('$').Append(count);
				continue;
			}
			sql.Append(c);
		}
		return sql.ToString();
	}

	/// <summary>
	/// Binds the next ? of the statement.
	/// </summary>
	public void Bind(object value)
	{
		command.Parameters.AddWithValue("$" + (command.Parameters.Count + 1), value ?? DBNull.Value);
	}

	/// <summary>
	/// The first call runs the statement. Returns true while there is a current row, so a statement
	/// that returns no rows (INSERT, UPDATE, CREATE...) runs once and returns false.
	/// </summary>
	public bool Step()
	{
		if (reader == null)
			reader = command.ExecuteReader();
		return reader.Read();
	}

	/// <summary>
	/// Reads a column of the current row; NULL reads as 0 and text is converted as SQLite does.
	/// </summary>
	public int GetInteger(string col)
	{
		int i = reader.GetOrdinal(col);
		return reader.IsDBNull(i) ? 0 : reader.GetInt32(i);
	}

	public string GetString(string col)
	{
		int i = reader.GetOrdinal(col);
		return reader.IsDBNull(i) ? null : reader.GetString(i);
	}

	public void Release()
	{
		if (reader != null)
			reader.Dispose();
		command.Dispose();
	}
}
