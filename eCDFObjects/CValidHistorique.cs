/*
 * Records one run of the eCDF file in the history database, all inside a single transaction.
 * AddInHistory looks up the client file by its code through IDDossier and inserts it first when it
 * is missing. It then adds the run row with Transferer at 0 and one message row per error line,
 * each tied to the newest run ID. Every statement shares the same connection and transaction, so a
 * failure at any step rolls back the client file, the run and its messages together and rethrows.
 * The connection is closed whether the work commits or fails.
 */
using System;
using System.Data.OleDb;

namespace eCDFObjects
{
    /// <summary>
    /// Records a run of the eCDF file in the history database (an .MDB file): the client file
    /// (added to DOSSIER the first time), the HISTORIQUE row and one MESSAGE row of type 1 for
    /// each error line, in one transaction.
    /// </summary>
    public class CValidHistorique
    {
        #region Constants
        /// <summary>
        /// Message type written on every error line; no other MESSAGE type is written here.
        /// </summary>
        private const int ID_TYPE_MESSAGE_ERREUR = 1;
        #endregion

        #region Methods
        /// <summary>
        /// A null _erreurs array writes no message rows, and so does an empty one. Two calls with
        /// the same client code share one DOSSIER row.
        /// </summary>
        public void AddInHistory(string _fichierhisto, string _codedossier, string _nomsociete, int _idtypedocument, int _annee,
            string _periode, string _fichierxml, bool _comptebilan, bool _comptepp, bool _plancomptable, string[] _erreurs)
        {
            // Taken once, before any write, so the run row and all of its messages carry the same
            // timestamp.
            DateTime dtMyMaintenant = DateTime.Now;
            // Opened before the try block, so a failing Open throws before any transaction exists
            // that would need a rollback.
            OleDbConnection odcMyHisto = new OleDbConnection(string.Format("Provider=microsoft.jet.oledb.4.0;Data Source={0};", _fichierhisto));
            odcMyHisto.Open();
            OleDbTransaction odtMyHisto = odcMyHisto.BeginTransaction();
            try
            {
                //Client file
                object oMyIDDossier = IDDossier(odcMyHisto, odtMyHisto, _codedossier);
                // ExecuteScalar gives null when no row matches, so null means the client code is
                // not yet in DOSSIER.
                if (oMyIDDossier == null)
                {
                    // OLE DB parameters are positional ('?'), so the AddWithValue calls must
                    // follow the column order; their names play no part.
                    OleDbCommand odcmMyDossier = new OleDbCommand("INSERT INTO DOSSIER (Code, Nom) VALUES (?, ?)", odcMyHisto, odtMyHisto);
                    odcmMyDossier.Parameters.AddWithValue("@Code", _codedossier);
                    odcmMyDossier.Parameters.AddWithValue("@Nom", _nomsociete);
                    odcmMyDossier.ExecuteNonQuery();
                    // Read again inside the same transaction, so the ID that the database gave the
                    // new row is visible before the commit.
                    oMyIDDossier = IDDossier(odcMyHisto, odtMyHisto, _codedossier);
                }

                //Run
                OleDbCommand odcmMyHisto = new OleDbCommand("INSERT INTO HISTORIQUE (IDDossier, DateHisto, IDTypeDocument, Annee, Periode, FichierHisto, CompteBilan, ComptePP, PlanComptable, Transferer) " +
                                                            "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, 0)", odcMyHisto, odtMyHisto);
                // The nine parameters follow the column list up to PlanComptable. Transferer is a
                // literal 0 in the SQL, so every new run starts as not transferred.
                odcmMyHisto.Parameters.AddWithValue("@IDDossier", oMyIDDossier);
                odcmMyHisto.Parameters.AddWithValue("@DateHisto", dtMyMaintenant);
                odcmMyHisto.Parameters.AddWithValue("@IDTypeDocument", _idtypedocument);
                odcmMyHisto.Parameters.AddWithValue("@Annee", _annee);
                odcmMyHisto.Parameters.AddWithValue("@Periode", _periode);
                odcmMyHisto.Parameters.AddWithValue("@FichierHisto", _fichierxml);
                odcmMyHisto.Parameters.AddWithValue("@CompteBilan", _comptebilan);
                odcmMyHisto.Parameters.AddWithValue("@ComptePP", _comptepp);
                odcmMyHisto.Parameters.AddWithValue("@PlanComptable", _plancomptable);
                odcmMyHisto.ExecuteNonQuery();

                //Error lines
                if (_erreurs != null)
                {
                    // The run just inserted is taken to be the highest ID in HISTORIQUE. It is
                    // read once, before the loop, so every message from this call points to the
                    // same run.
                    object oMyIDHisto = new OleDbCommand("SELECT MAX(ID) FROM HISTORIQUE", odcMyHisto, odtMyHisto).ExecuteScalar();
                    foreach (string sMyErreur in _erreurs)
                    {
                        OleDbCommand odcmMyMessage = new OleDbCommand("INSERT INTO MESSAGE (IDHistorique, IDTypeMessage, DateMessage, TexteMessage) VALUES (?, ?, ?, ?)", odcMyHisto, odtMyHisto);
                        odcmMyMessage.Parameters.AddWithValue("@IDHistorique", oMyIDHisto);
                        odcmMyMessage.Parameters.AddWithValue("@IDTypeMessage", ID_TYPE_MESSAGE_ERREUR);
                        odcmMyMessage.Parameters.AddWithValue("@DateMessage", dtMyMaintenant);
                        odcmMyMessage.Parameters.AddWithValue("@TexteMessage", sMyErreur);
                        odcmMyMessage.ExecuteNonQuery();
                    }
                }
                // Committed only after the client file, the run and all message rows have been
                // written.
                odtMyHisto.Commit();
            }
            catch
            {
                // The rollback also undoes a client file inserted in this call. The bare throw
                // then passes the original exception on.
                odtMyHisto.Rollback();
                throw;
            }
            finally
            {
                odcMyHisto.Close();
            }
        }

        /// <summary>
        /// Returns the ID of the first DOSSIER row with the given code, or null when there is none.
        /// It takes the caller's transaction so that it can see a row inserted but not yet
        /// committed.
        /// </summary>
        private static object IDDossier(OleDbConnection _connexion, OleDbTransaction _transaction, string _codedossier)
        {
            OleDbCommand odcmMyDossier = new OleDbCommand("SELECT ID FROM DOSSIER WHERE Code = ?", _connexion, _transaction);
            odcmMyDossier.Parameters.AddWithValue("@Code", _codedossier);
            return odcmMyDossier.ExecuteScalar();
        }
        #endregion
    }
}
