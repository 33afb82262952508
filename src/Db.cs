/*
 * Wraps MySQL access in static helpers that each open a new connection from the configured
 * connection string, run one command and dispose everything before returning. Query copies every
 * row into a column-name dictionary, so callers can use the data after the connection closes.
 * QueryOne, Scalar, Execute and Insert reuse the same Open and Build steps, and parameters come
 * from the public properties of a plain object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using MySql.Data.MySqlClient;
using System.Configuration;

public static class Db
{
    // ── Read connection string from App.config ────────────
    private static string _connStr =>
        ConfigurationManager.ConnectionStrings["ValnoTecDb"].ConnectionString;

    // ── Open a fresh connection ───────────────────────────
    public static MySqlConnection Open()
    {
        var conn = new MySqlConnection(_connStr);
        conn.Open();
        return conn;
    }

    // ── Query returns list of dictionaries ───────────────
    public static List<Dictionary<string, object>> Query(string sql, object param = null)
    {
        var results = new List<Dictionary<string, object>>();
        using (var conn = Open())
        using (var cmd  = Build(conn, sql, param))
        using (var rdr  = cmd.ExecuteReader())
        {
            while (rdr.Read())
            {
                var row = new Dictionary<string, object>();
                for (int i = 0; i < rdr.FieldCount; i++)
                    row[rdr.GetName(i)] = rdr.IsDBNull(i) ? null : rdr.GetValue(i);
                results.Add(row);
            }
        }
        return results;
    }

    // ── Query single row ──────────────────────────────────
    public static Dictionary<string, object> QueryOne(string sql, object param = null)
    {
        var list = Query(sql, param);
        // Runs the full query and keeps only the first row, so a query that matches many rows
        // still reads them all. No rows gives null.
        return list.Count > 0 ? list[0] : null;
    }

    // ── Scalar (COUNT, single value) ──────────────────────
    public static object Scalar(string sql, object param = null)
    {
        using (var conn = Open())
        using (var cmd  = Build(conn, sql, param))
        {
            return cmd.ExecuteScalar();
        }
    }

    // ── Execute INSERT / UPDATE / DELETE ──────────────────
    public static int Execute(string sql, object param = null)
    {
        using (var conn = Open())
        using (var cmd  = Build(conn, sql, param))
        {
            return cmd.ExecuteNonQuery();
        }
    }

    // ── Execute INSERT and return new ID ──────────────────
    public static long Insert(string sql, object param = null)
    {
        using (var conn = Open())
        using (var cmd  = Build(conn, sql, param))
        {
            cmd.ExecuteNonQuery();
            // The ID is read from the same command that ran the statement, so it belongs to this
            // connection's insert and not to other sessions.
            return cmd.LastInsertedId;
        }
    }

    // ── Build command with named parameters ───────────────
    // Accepts anonymous objects: new { Name = "John", Id = 1 }
    private static MySqlCommand Build(MySqlConnection conn, string sql, object param)
    {
        var cmd = new MySqlCommand(sql, conn);
        if (param != null)
        {
            foreach (var prop in param.GetType().GetProperties())
                cmd.Parameters.AddWithValue("@" + prop.Name, prop.GetValue(param) ?? DBNull.Value);
        }
        return cmd;
    }
}
