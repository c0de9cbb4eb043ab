// STAND-IN for System.Data.OleDb, compiled in on non-Windows builds only (Directory.Build.props).
// Mono's System.Data.OleDb is not implemented and neither the Jet provider nor the accounting
// program's HFSQL provider exists off Windows. This file keeps only the members that the code
// calls and hands the SQL, with its '?' parameters, to SQLite through Mono.Data.Sqlite:
//  - Provider=Microsoft.Jet.OLEDB.4.0: the Data Source file is opened as an SQLite file;
//  - Provider=PCSOFT.HFSQL with a folder: {analysis file name without extension}.db in that folder;
//  - Provider=PCSOFT.HFSQL with an Initial Catalog (server): {Initial Catalog}.db in the folder
//    named by the environment variable HFSQL_SERVER_DIR; host, port, login and password are not
//    checked.
// A missing database file fails on Open, as a missing .MDB does with Jet.
namespace System.Data.OleDb
{
    using System;
    using System.Data.Common;
    using System.Globalization;
    using System.IO;
    using Mono.Data.Sqlite;

    internal sealed class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection sqlConnexion;

        public OleDbConnection(string _connectionstring)
        {
            DbConnectionStringBuilder dcsbParams = new DbConnectionStringBuilder();
            dcsbParams.ConnectionString = _connectionstring;

            string sFichierBD = Valeur(dcsbParams, "Data Source");
            if (Valeur(dcsbParams, "Provider").ToUpperInvariant().StartsWith("PCSOFT"))
            {
                string sCatalogue = Valeur(dcsbParams, "Initial Catalog");
                if (sCatalogue != "")
                {
                    sFichierBD = Path.Combine(Environment.GetEnvironmentVariable("HFSQL_SERVER_DIR") ?? "", sCatalogue + ".db");
                }
                else
                {
                    // Extended Properties="Analysis File=..." names the analysis of the folder.
                    DbConnectionStringBuilder dcsbExtended = new DbConnectionStringBuilder();
                    dcsbExtended.ConnectionString = Valeur(dcsbParams, "Extended Properties");
                    sFichierBD = Path.Combine(sFichierBD, Path.GetFileNameWithoutExtension(Valeur(dcsbExtended, "Analysis File")) + ".db");
                }
            }
            sqlConnexion = new SqliteConnection("Data Source=" + sFichierBD + ";FailIfMissing=True;");
        }

        private static string Valeur(DbConnectionStringBuilder _params, string _cle)
        {
            object oValeur;
            return _params.TryGetValue(_cle, out oValeur) ? Convert.ToString(oValeur).Trim() : "";
        }

        public void Open()
        {
            sqlConnexion.Open();
        }

        public void Close()
        {
            sqlConnexion.Close();
        }

        public OleDbTransaction BeginTransaction()
        {
            return new OleDbTransaction(sqlConnexion.BeginTransaction());
        }

        public void Dispose()
        {
            sqlConnexion.Dispose();
        }
    }

    internal sealed class OleDbTransaction
    {
        internal readonly SqliteTransaction sqlTransaction;

        internal OleDbTransaction(SqliteTransaction _transaction)
        {
            sqlTransaction = _transaction;
        }

        public void Commit()
        {
            sqlTransaction.Commit();
        }

        public void Rollback()
        {
            sqlTransaction.Rollback();
        }
    }

    internal sealed class OleDbParameterCollection
    {
        private readonly SqliteCommand sqlCommande;

        internal OleDbParameterCollection(SqliteCommand _commande)
        {
            sqlCommande = _commande;
        }

        // OLE DB parameters are positional ('?'): the name is not used, only the order.
        public void AddWithValue(string _nom, object _valeur)
        {
            if (_valeur is DateTime)
            {
                // One text form for every date, so that comparisons with stored dates hold.
                _valeur = ((DateTime)_valeur).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            SqliteParameter spValeur = new SqliteParameter();
            spValeur.Value = _valeur ?? DBNull.Value;
            sqlCommande.Parameters.Add(spValeur);
        }
    }

    internal sealed class OleDbCommand
    {
        private readonly SqliteCommand sqlCommande;

        public OleDbCommand(string _sql, OleDbConnection _connexion)
        {
            sqlCommande = new SqliteCommand(_sql, _connexion.sqlConnexion);
            Parameters = new OleDbParameterCollection(sqlCommande);
        }

        public OleDbCommand(string _sql, OleDbConnection _connexion, OleDbTransaction _transaction)
            : this(_sql, _connexion)
        {
            sqlCommande.Transaction = _transaction.sqlTransaction;
        }

        public OleDbParameterCollection Parameters { get; private set; }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(sqlCommande.ExecuteReader());
        }

        public int ExecuteNonQuery()
        {
            return sqlCommande.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            return sqlCommande.ExecuteScalar();
        }
    }

    internal sealed class OleDbDataReader
    {
        private readonly SqliteDataReader sqlLecteur;

        internal OleDbDataReader(SqliteDataReader _lecteur)
        {
            sqlLecteur = _lecteur;
        }

        public bool Read() { return sqlLecteur.Read(); }
        public bool IsDBNull(int _i) { return sqlLecteur.IsDBNull(_i); }
        public string GetString(int _i) { return sqlLecteur.GetString(_i); }
        public short GetInt16(int _i) { return sqlLecteur.GetInt16(_i); }
        public int GetInt32(int _i) { return sqlLecteur.GetInt32(_i); }
        public bool GetBoolean(int _i) { return sqlLecteur.GetBoolean(_i); }
        public DateTime GetDateTime(int _i) { return sqlLecteur.GetDateTime(_i); }
        public object GetValue(int _i) { return sqlLecteur.GetValue(_i); }
        public void Close() { sqlLecteur.Close(); }
    }
}
