using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The local SQLite database in the persistent data folder. Its tables are created when missing and
/// every value goes in as a parameter (@p0, @p1, ...).
/// </summary>
public static class LocalDB
{
    /// <summary>
    /// All five statements run in one command when the database is opened; IF NOT EXISTS makes
    /// reruns leave existing tables and rows untouched.
    /// </summary>
    private const string schema =
        "CREATE TABLE IF NOT EXISTS person (idlocal INTEGER PRIMARY KEY AUTOINCREMENT, id INTEGER, name TEXT, lastname TEXT, email TEXT, gender INTEGER, born TEXT, picture TEXT);" +
        "CREATE TABLE IF NOT EXISTS user (idlocal INTEGER PRIMARY KEY AUTOINCREMENT, id INTEGER, email TEXT, password TEXT, coordinator INTEGER);" +
        "CREATE TABLE IF NOT EXISTS casestudy (idlocal INTEGER PRIMARY KEY AUTOINCREMENT, id INTEGER, user TEXT, person INTEGER, creation TEXT, music TEXT);" +
        "CREATE TABLE IF NOT EXISTS interview (idlocal INTEGER PRIMARY KEY AUTOINCREMENT, id INTEGER, casestudy INTEGER, person INTEGER, rol INTEGER, answers TEXT, creation TEXT);" +
        "CREATE TABLE IF NOT EXISTS exercise (idlocal INTEGER PRIMARY KEY AUTOINCREMENT, id INTEGER, casestudy INTEGER, numbers INTEGER, times INTEGER, duration INTEGER, didit INTEGER, help INTEGER, properties TEXT, creation TEXT, changed TEXT);";

    private static SqliteCommand Command(SqliteConnection connection, string sql, object[] values)
    {
        SqliteCommand command = connection.CreateCommand();
        command.CommandText = sql;
        for (int i = 0; i < values.Length; i++)
        {
            // Parameter names follow the index in values, so @p2 binds values[2]; a null is bound
            // as SQL NULL through DBNull.Value.
            command.Parameters.AddWithValue("@p" + i, values[i] ?? (object)DBNull.Value);
        }
        return command;
    }

    // The database file whose tables are known to exist.
    private static string created;

    private static SqliteConnection Open()
    {
        string file = Path.Combine(Application.persistentDataPath, "local.db");
        SqliteConnection connection = new SqliteConnection("Data Source=" + file);
        connection.Open();
        // The schema runs once per file path in this process, so a file deleted while running
        // would not get its tables back.
        if (created != file)
        {
            Command(connection, schema, new object[0]).ExecuteNonQuery();
            created = file;
        }
        return connection;
    }

    /// <summary>Runs a statement; for an INSERT it returns the new row's idlocal.</summary>
    public static int Execute(string sql, params object[] values)
    {
        using (SqliteConnection connection = Open())
        {
            Command(connection, sql, values).ExecuteNonQuery();
            // last_insert_rowid belongs to the connection, so it must be read on the one that ran
            // the statement; a rowid above int.MaxValue throws OverflowException here.
            return Convert.ToInt32(Command(connection, "SELECT last_insert_rowid()", new object[0]).ExecuteScalar());
        }
    }

    public static List<object[]> Query(string sql, params object[] values)
    {
        List<object[]> rows = new List<object[]>();
        using (SqliteConnection connection = Open())
        using (SqliteDataReader reader = Command(connection, sql, values).ExecuteReader())
        {
            while (reader.Read())
            {
                object[] row = new object[reader.FieldCount];
                // A NULL column arrives as DBNull.Value, not null, and SQLite integers arrive as
                // long.
                reader.GetValues(row);
                rows.Add(row);
            }
        }
        return rows;
    }

    /// <summary>Milliseconds since 1970 as a string, the form the scripts parse.</summary>
    public static string Now()
    {
        // The long cast drops the fraction, so 1500.7 ms after the epoch gives "1500".
        return ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString();
    }
}
