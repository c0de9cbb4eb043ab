/*
 * Shows the history of one dossier code in a grid and lets the user open, copy, mark as
 * transferred or delete each entry, every entry being tied to an XML file path. The constructor
 * picks the UI culture from the language number, builds the controls, then loads the grid from an
 * Access database through the Jet OLE DB provider. Each handler opens its own connection from the
 * stored database path and closes it in a finally block. The path box that RowEnter fills is what
 * the view and copy buttons read. Deletes run in a transaction that also removes the XML files on
 * disk, and the grid changes only after the database work succeeds.
 */
namespace eCDFCompta
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OleDb;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using System.Resources;

    /// <summary>
    /// The grid is the only in-memory copy of the history, so each handler edits the grid to match
    /// what it changed in the database instead of reloading it.
    /// </summary>
    public class HistoForm : Form
    {
        /// <summary>
        /// Language number. Values 1, 2 and 3 choose the UI culture in the constructor and the
        /// matching Description1, 2 or 3 column in FillHistoData. Any other value keeps the current
        /// culture and falls back to Description1.
        /// </summary>
        private int ngIDLangue;
        /// <summary>
        /// Dossier code matched against DOSSIER.Code to select which HISTORIQUE rows are shown and
        /// which ones delete-all removes.
        /// </summary>
        private string sgCodeDossier;
        /// <summary>
        /// Path of the Access database file, placed in the Data Source of every connection this
        /// form opens.
        /// </summary>
        private string sgFileHistoMDB;
        private Panel pnlHistoriqueEntete;
        private Panel pnlHistoriqueBottom;
        private TextBox txtCheminFichierXML;
        private Label lblCheminFichierXML;
        private Button btnCopier;
        private DataGridView dgvHistorique;
        private DataGridViewTextBoxColumn IDHistorique;
        private DataGridViewTextBoxColumn DateHisto;
        private DataGridViewTextBoxColumn IDTypeDocument;
        private DataGridViewTextBoxColumn Description;
        private DataGridViewTextBoxColumn Annee;
        private DataGridViewTextBoxColumn Periode;
        private DataGridViewTextBoxColumn CheminFichierXML;
        private DataGridViewCheckBoxColumn OptCompteBL;
        private DataGridViewCheckBoxColumn OptComptePP;
        private DataGridViewCheckBoxColumn OptCompteGL;
        private DataGridViewCheckBoxColumn Transferer;
        private Panel pnlHistoriqueMenu;
        private Button btnVisualiser;
        private Button btnSupprimerTout;
        private Button btnSupprimer;
        private Button btnTransferer;
        private Button btnErrors;

        /// <summary>
        /// Designer container released in Dispose. Nothing in this class assigns it, so it stays
        /// null and that disposal is skipped.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Looks up the message box texts. GetString reads CurrentUICulture at each call, so
        /// messages follow the culture the constructor sets even though this field is built before
        /// that.
        /// </summary>
        ResourceManager eCDFHistoFormResources = new ResourceManager(typeof(HistoForm));

        public HistoForm(int _idlangue, string _strcodedos, string _strfilehtmdb)
        {
            // The culture must be set before InitializeComponent, because ApplyResources there
            // takes captions and layout from the current UI culture's resources. For example, 2
            // gives German captions, while 0 leaves the thread's culture as it was.
            switch (_idlangue)
            {
                case 1:
                    Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("fr");
                    break;
                case 2:
                    Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("de");
                    break;
                case 3:
                    Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en");
                    break;
            }

            this.InitializeComponent();

            // Done after InitializeComponent because ApplyResources on the form sets Text. A
            // dossier code ABC turns a caption T into "T: ABC".
            this.Text = this.Text + ": " + _strcodedos;

            this.ngIDLangue = _idlangue;
            this.sgCodeDossier = _strcodedos;
            this.sgFileHistoMDB = _strfilehtmdb;

            // Loads the grid last because it needs the language, dossier code and database path
            // stored just above.
            this.FillHistoData();
        }

        /// <summary>
        /// Each caller gets a new, unopened connection and must Open and Close it itself. The Jet
        /// 4.0 provider reads the Access file named by the stored path.
        /// </summary>
        private OleDbConnection GetHistoConnexion()
        {
            return new OleDbConnection(string.Format("Provider=microsoft.jet.oledb.4.0;" +
                                                     "Data Source={0};", this.sgFileHistoMDB));
        }

        /// <summary>
        /// Replaces the grid content with the dossier's history, newest first. Each reader row
        /// becomes an 11-value array whose order matches the grid's column order: ID, date, type,
        /// description, year, period, file path, three option flags and transferred. CreateCells
        /// builds the cells from the grid's column templates, and all rows are added in one
        /// AddRange after the reader is done.
        /// </summary>
        private void FillHistoData()
        {
            OleDbDataReader odrHisto;
            OleDbConnection odcHisto = this.GetHistoConnexion();

            // Cleared before the connection opens, so a failed Open leaves an empty grid rather
            // than stale rows.
            this.dgvHistorique.Rows.Clear();

            odcHisto.Open();

            try
            {
                // Eleven slots for thirteen reader columns, because the three description columns
                // collapse into one value.
                object[] objRow = new object[11];

                List<DataGridViewRow> dgvHistoRows = new List<DataGridViewRow>();

                // The ? placeholder is positional in OLE DB, so the parameter name below does not
                // matter, only that exactly one value is added. The inner joins mean a history row
                // whose dossier or document type is missing never shows up.
                OleDbCommand odcmHisto = new OleDbCommand("SELECT HI.ID AS IDHistorique, HI.DateHisto, HI.IDTypeDocument, TD.Description1, TD.Description2, TD.Description3, " +
                                                          "       HI.Annee, HI.Periode, HI.FichierHisto, HI.CompteBilan, HI.ComptePP, HI.PlanComptable, HI.Transferer " +
                                                          "FROM TYPE_DOCUMENT TD INNER JOIN " +
                                                          "     (DOSSIER DO INNER JOIN HISTORIQUE HI ON DO.ID = HI.IDDossier) ON TD.ID = HI.IDTypeDocument " +
                                                          "WHERE (DO.Code = ?) " +
                                                          "ORDER BY HI.DateHisto DESC; ", odcHisto);
                odcmHisto.Parameters.AddWithValue("@Code", this.sgCodeDossier);
                odrHisto = odcmHisto.ExecuteReader();
                while (odrHisto.Read())
                {
                    // Each NULL column falls back to a default (0, DateTime.MinValue, empty text
                    // or false). Every cell therefore holds a typed value, which the (bool) casts
                    // on Transferer in the handlers rely on.
                    int nIDHisto = 0;
                    if (!odrHisto.IsDBNull(0))
                    {
                        nIDHisto = odrHisto.GetInt32(0);
                    }
                    objRow[0] = nIDHisto;

                    DateTime dtDateHisto = DateTime.MinValue;
                    if (!odrHisto.IsDBNull(1))
                    {
                        dtDateHisto = odrHisto.GetDateTime(1);
                    }
                    objRow[1] = dtDateHisto;

                    int nIDTypeDocument = 0;
                    if (!odrHisto.IsDBNull(2))
                    {
                        nIDTypeDocument = odrHisto.GetInt32(2);
                    }
                    objRow[2] = nIDTypeDocument;

                    string strDescription = "";
                    string strDescription1 = "";
                    string strDescription2 = "";
                    string strDescription3 = "";
                    if (!odrHisto.IsDBNull(3))
                    {
                        strDescription1 = odrHisto.GetString(3);
                    }
                    if (!odrHisto.IsDBNull(4))
                    {
                        strDescription2 = odrHisto.GetString(4);
                    }
                    if (!odrHisto.IsDBNull(5))
                    {
                        strDescription3 = odrHisto.GetString(5);
                    }
                    // Picks the text for the language. With language 3 and an empty Description3,
                    // the check below shows Description1 instead, as it also does for any language
                    // number outside 1 to 3.
                    switch (this.ngIDLangue)
                    {
                        case 1:
                            strDescription = strDescription1;
                            break;
                        case 2:
                            strDescription = strDescription2;
                            break;
                        case 3:
                            strDescription = strDescription3;
                            break;
                        default:
                            break;
                    }
                    if (strDescription.Trim() == "")
                    {
                        strDescription = strDescription1;
                    }
                    objRow[3] = strDescription;

                    int nAnnee = 0;
                    if (!odrHisto.IsDBNull(6))
                    {
                        // The year column is read as a 16-bit integer and widened to int for the
                        // cell.
                        nAnnee = odrHisto.GetInt16(6);
                    }
                    objRow[4] = nAnnee;

                    string strPeriode = "";
                    if (!odrHisto.IsDBNull(7))
                    {
                        strPeriode = odrHisto.GetString(7);
                    }
                    objRow[5] = strPeriode;

                    string strFichierXML = "";
                    if (!odrHisto.IsDBNull(8))
                    {
                        strFichierXML = odrHisto.GetString(8);
                    }
                    objRow[6] = strFichierXML;

                    bool bCompteBL = false;
                    if (!odrHisto.IsDBNull(9))
                    {
                        bCompteBL = odrHisto.GetBoolean(9);
                    }
                    objRow[7] = bCompteBL;

                    bool bComptePP = false;
                    if (!odrHisto.IsDBNull(10))
                    {
                        bComptePP = odrHisto.GetBoolean(10);
                    }
                    objRow[8] = bComptePP;

                    bool bComptePC = false;
                    if (!odrHisto.IsDBNull(11))
                    {
                        bComptePC = odrHisto.GetBoolean(11);
                    }
                    objRow[9] = bComptePC;

                    bool bTransferer = false;
                    if (!odrHisto.IsDBNull(12))
                    {
                        bTransferer = odrHisto.GetBoolean(12);
                    }
                    objRow[10] = bTransferer;

                    // Rows are built off-grid, then handed to the grid in one AddRange call rather
                    // than one Add per row.
                    dgvHistoRows.Add(new DataGridViewRow());
                    dgvHistoRows[dgvHistoRows.Count - 1].CreateCells(dgvHistorique, objRow);
                }
                odrHisto.Close();

                dgvHistorique.Rows.AddRange(dgvHistoRows.ToArray());
            }
            finally
            {
                // Closed in finally, so an exception from the query or a typed read still releases
                // the database file.
                odcHisto.Close();
            }
        }

        /// <summary>
        /// Keeps the path box and the transfer button in step with the row the user moves to. The
        /// button is enabled only when the row is not marked transferred, and a negative row index
        /// leaves the box empty.
        /// </summary>
        private void dgvHistorique_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            this.txtCheminFichierXML.Text = "";

            if (e.RowIndex >= 0)
            {
                DataGridViewRow dgvrHisto = dgvHistorique.Rows[e.RowIndex];

                // The view and copy buttons read this box, so they act on the row entered last.
                this.txtCheminFichierXML.Text = dgvrHisto.Cells["CheminFichierXML"].Value.ToString();

                this.btnTransferer.Enabled = !(bool)dgvrHisto.Cells["Transferer"].Value;
            }
        }

        /// <summary>
        /// Lists the type 1 messages stored for the selected history row in a modal ErrorsForm, or
        /// shows a no-error message when there are none. Both option strings passed to the dialog
        /// are built from the row's description.
        /// </summary>
        private void btnErrors_Click(object sender, EventArgs e)
        {
            if (dgvHistorique.SelectedRows.Count > 0)
            {
                string strVarious = "";
                string strComptePP = "";
                string[] arErrors = null;

                // The grid uses full-row selection, so the first selected row is the one the user
                // picked.
                DataGridViewRow dgvrHisto = dgvHistorique.SelectedRows[0];
                if (dgvrHisto != null)
                {
                    string strIDHistorique = dgvrHisto.Cells["IDHistorique"].Value.ToString();

                    strVarious = " --> [Option = " + dgvrHisto.Cells["Description"].Value.ToString() + "]";
                    strComptePP = " --> [Option = " + dgvrHisto.Cells["Description"].Value.ToString() + "]";

                    OleDbDataReader odrErreurs;
                    OleDbConnection odcHisto = this.GetHistoConnexion();

                    odcHisto.Open();

                    try
                    {
                        OleDbCommand odcmErreurs = new OleDbCommand("SELECT DateMessage, TexteMessage FROM MESSAGE WHERE (IDHistorique = ?) AND (IDTypeMessage = 1); ",
                                                                    odcHisto);
                        // The ID cell holds the integer set by FillHistoData, so its text parses
                        // back to the same number.
                        odcmErreurs.Parameters.AddWithValue("@IDHistorique", int.Parse(strIDHistorique));
                        odrErreurs = odcmErreurs.ExecuteReader();
                        while (odrErreurs.Read())
                        {
                            string strErreur = "";
                            if (!odrErreurs.IsDBNull(1))
                            {
                                strErreur = odrErreurs.GetString(1);
                            }

                            // The array grows by one per message. Three messages give lengths 1, 2
                            // and 3, each new text going into the last slot, so the order follows
                            // the reader's.
                            int nLenErreurs = 0;
                            if (arErrors == null)
                            {
                                nLenErreurs++;
                                arErrors = new string[nLenErreurs];
                            }
                            else
                            {
                                nLenErreurs = arErrors.Length + 1;
                                Array.Resize(ref arErrors, nLenErreurs);
                            }
                            arErrors[nLenErreurs - 1] = strErreur;
                        }
                        odrErreurs.Close();
                    }
                    finally
                    {
                        odcHisto.Close();
                    }
                }

                // A null array means the query returned no rows, and that is the only case that
                // shows the no-error message.
                if (arErrors != null)
                {
                    // The using block disposes the dialog once ShowDialog returns.
                    using (ErrorsForm ef = new ErrorsForm(this.ngIDLangue, strVarious, strComptePP, arErrors))
                    {
                        ef.ShowDialog();
                    }
                }
                else
                {
                    MessageBox.Show(this, eCDFHistoFormResources.GetString("MsgHFPasErreur"),
                                    "eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Opens the XML file with whatever program the desktop associates with it. An empty path does
        /// nothing, and a missing file brings up a message.
        /// </summary>
        private void btnVisualiser_Click(object sender, EventArgs e)
        {
            if (this.txtCheminFichierXML.Text != "")
            {
                // Trimmed only after the empty check, so a path of only spaces trims to empty,
                // fails File.Exists and shows the missing-file message.
                string strCheminXML = this.txtCheminFichierXML.Text.Trim();

                if (File.Exists(strCheminXML))
                {
                    if (Environment.OSVersion.Platform == PlatformID.Unix)
                    {
                        // Mono's shell execute does not hand a document to the desktop opener.
                        Process.Start("xdg-open", "\"" + strCheminXML + "\"");
                    }
                    else
                    {
                        Process.Start(strCheminXML);
                    }
                }
                else
                {
                    MessageBox.Show(this, eCDFHistoFormResources.GetString("MsgHFFichierInexistant"), 
                                    "eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Marks the selected history row as transferred after the user confirms. Nothing happens
        /// for a row already marked. On success the cell and the button are updated in place, so
        /// the grid matches the database without a reload.
        /// </summary>
        private void btnTransferer_Click(object sender, EventArgs e)
        {
            if (dgvHistorique.SelectedRows.Count > 0)
            {
                DataGridViewRow dgvrHisto = dgvHistorique.SelectedRows[0];
                if (dgvrHisto != null)
                {
                    bool bTransferer = (bool)dgvrHisto.Cells["Transferer"].Value;
                    string strIDHistorique = dgvrHisto.Cells["IDHistorique"].Value.ToString();

                    if (!bTransferer)
                    {
                        if (MessageBox.Show(this, eCDFHistoFormResources.GetString("MsgHFAskTransfert"),
                                            "eCDFCompta", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            OleDbConnection odcHisto = this.GetHistoConnexion();
                            bool bUpdateTransf = false;

                            odcHisto.Open();

                            try
                            {
                                // No statement in this form clears the flag again, so a row only
                                // ever moves from not transferred to transferred.
                                OleDbCommand odcmTransf = new OleDbCommand("UPDATE HISTORIQUE SET Transferer = 1 WHERE (ID = ?); ",
                                                                           odcHisto);
                                odcmTransf.Parameters.AddWithValue("@ID", int.Parse(strIDHistorique));
                                odcmTransf.ExecuteNonQuery();
                                bUpdateTransf = true;
                            }
                            catch (Exception expTransf)
                            {
                                bUpdateTransf = false;
                                Console.WriteLine("{0} Caught exception #1.", expTransf);
                            }
                            finally
                            {
                                odcHisto.Close();
                            }

                            if (bUpdateTransf)
                            {
                                // Disabling the button here gives the same state RowEnter would
                                // set for a transferred row.
                                this.btnTransferer.Enabled = false;
                                dgvrHisto.Cells["Transferer"].Value = true;

                                MessageBox.Show(this, eCDFHistoFormResources.GetString("MsgHFTransfertOUI"),
                                                "eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                            else
                            {
                                MessageBox.Show(this, eCDFHistoFormResources.GetString("MsgHFTransfertNON"),
                                                "eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the selected history row, its messages and its XML file after confirmation. Both
        /// DELETE statements run in one transaction and the file is removed before Commit, so a
        /// file that cannot be deleted throws into the catch and both row deletes are rolled back.
        /// </summary>
        private void btnSupprimer_Click(object sender, EventArgs e)
        {
            if (dgvHistorique.SelectedRows.Count > 0)
            {
                DataGridViewRow dgvrHisto = dgvHistorique.SelectedRows[0];
                if (dgvrHisto != null)
                {
                    if (MessageBox.Show(this, eCDFHistoFormResources.GetString("MsgHFAskSupprLigne"),
                                        "eCDFCompta", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        string strIDHistorique = dgvrHisto.Cells["IDHistorique"].Value.ToString();
                        string strCheminFichierXML = dgvrHisto.Cells["CheminFichierXML"].Value.ToString();

                        OleDbConnection odcHisto = this.GetHistoConnexion();
                        bool bDeleteHisto = false;

                        odcHisto.Open();

                        OleDbTransaction odtHisto = odcHisto.BeginTransaction();

                        try
                        {
                            // MESSAGE rows go first, so no message is left pointing at a history
                            // ID that no longer exists.
                            OleDbCommand odcmSupprMessages = new OleDbCommand("DELETE FROM MESSAGE WHERE (IDHistorique = ?); ",
                                                                              odcHisto, odtHisto);
                            odcmSupprMessages.Parameters.AddWithValue("@IDHistorique", int.Parse(strIDHistorique));
                            odcmSupprMessages.ExecuteNonQuery();

                            OleDbCommand odcmSupprHisto = new OleDbCommand("DELETE FROM HISTORIQUE WHERE (ID = ?); ",
                                                                           odcHisto, odtHisto);
                            odcmSupprHisto.Parameters.AddWithValue("@ID", int.Parse(strIDHistorique));
                            odcmSupprHisto.ExecuteNonQuery();

                            // Supprimer le fichier XML correspondant
                            if (File.Exists(strCheminFichierXML))
                            {
                                File.Delete(strCheminFichierXML);
                            }

                            odtHisto.Commit();

                            bDeleteHisto = true;
                        }
                        catch (Exception expSupprHisto)
                        {
                            // Undoes both deletes. The grid row is then kept and the failure
                            // message is shown.
                            odtHisto.Rollback();

                            bDeleteHisto = false;
                            Console.WriteLine("{0} Caught exception #1.", expSupprHisto);
                        }
                        finally
                        {
                            odcHisto.Close();
                        }

                        if (bDeleteHisto)
                        {
                            // The row leaves the grid only after the commit, so the grid never
                            // drops a row that is still in the database.
                            dgvHistorique.Rows.RemoveAt(dgvrHisto.Index);
                            this.txtCheminFichierXML.Text = "";

                            // The box is refilled from whatever row the grid selects after the
                            // removal, or stays empty if none is selected.
                            if (dgvHistorique.SelectedRows.Count > 0)
                            {
                                dgvrHisto = dgvHistorique.SelectedRows[0];
                                if (dgvrHisto != null)
                                {
                                    this.txtCheminFichierXML.Text = dgvrHisto.Cells["CheminFichierXML"].Value.ToString();
                                }
                            }

                            MessageBox.Show(this, eCDFHistoFormResources.GetString("MsgHFSupprLigneOUI"),
                                            "eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            MessageBox.Show(this, eCDFHistoFormResources.GetString("MsgHFSupprLigneNON"),
                                            "eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes every history row of the dossier, with its messages and XML files, in one
        /// transaction. It runs only when the grid has rows, but the IDs and file paths are read
        /// from the database again rather than taken from the grid.
        /// </summary>
        private void btnSupprimerTout_Click(object sender, EventArgs e)
        {
            if (dgvHistorique.Rows.Count > 0)
            {
                if (MessageBox.Show(this, eCDFHistoFormResources.GetString("MsgHFAskSupprTout"),
                                    "eCDFCompta", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    OleDbConnection odcHisto = this.GetHistoConnexion();
                    bool bDeleteHistoTout = false;

                    odcHisto.Open();

                    OleDbTransaction odtHisto = odcHisto.BeginTransaction();

                    try
                    {
                        OleDbDataReader odrHisto;
                        string strIDHistos = "";

                        OleDbCommand odcmHisto = new OleDbCommand("SELECT HI.ID FROM DOSSIER DO INNER JOIN HISTORIQUE HI ON DO.ID = HI.IDDossier WHERE (DO.Code = ?); ",
                                                                  odcHisto, odtHisto);
                        odcmHisto.Parameters.AddWithValue("@Code", this.sgCodeDossier);
                        odrHisto = odcmHisto.ExecuteReader();
                        while (odrHisto.Read())
                        {
                            int nIDHisto = 0;
                            if (!odrHisto.IsDBNull(0))
                            {
                                nIDHisto = odrHisto.GetInt32(0);
                            }

                            // Builds a comma-separated list for the IN clauses below; for example,
                            // IDs 4, 7 and 9 give "4,7,9". The values come from integers, so the
                            // list holds only numbers and commas.
                            if (strIDHistos == "")
                            {
                                strIDHistos = nIDHisto.ToString();
                            }
                            else
                            {
                                strIDHistos = strIDHistos + "," + nIDHisto.ToString();
                            }
                        }
                        odrHisto.Close();

                        // The files are read the same way, so a filing added since the grid was
                        // loaded loses its file as well as its rows.
                        List<string> lstFichiersXML = new List<string>();
                        OleDbCommand odcmFichiers = new OleDbCommand("SELECT HI.FichierHisto FROM DOSSIER DO INNER JOIN HISTORIQUE HI ON DO.ID = HI.IDDossier WHERE (DO.Code = ?); ",
                                                                     odcHisto, odtHisto);
                        odcmFichiers.Parameters.AddWithValue("@Code", this.sgCodeDossier);
                        odrHisto = odcmFichiers.ExecuteReader();
                        while (odrHisto.Read())
                        {
                            if (!odrHisto.IsDBNull(0))
                            {
                                lstFichiersXML.Add(odrHisto.GetString(0));
                            }
                        }
                        odrHisto.Close();

                        // The list is formatted into the SQL text because an IN clause with a
                        // varying number of values cannot be expressed with a single ? parameter.
                        OleDbCommand odcmSupprMessage = new OleDbCommand(string.Format("DELETE FROM MESSAGE WHERE (IDHistorique IN ({0})); ",
                                                                                       strIDHistos), odcHisto, odtHisto);
                        odcmSupprMessage.ExecuteNonQuery();

                        OleDbCommand odcmSupprHisto = new OleDbCommand(string.Format("DELETE FROM HISTORIQUE WHERE (ID IN ({0})); ",
                                                                                     strIDHistos), odcHisto, odtHisto);
                        odcmSupprHisto.ExecuteNonQuery();

                        // Each file is first opened alone, so a locked one makes the catch roll
                        // back the rows before any file is gone.
                        foreach (string strCheminFichierXML in lstFichiersXML)
                        {
                            if (File.Exists(strCheminFichierXML))
                            {
                                File.Open(strCheminFichierXML, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
                            }
                        }

                        // Supprimer les fichiers XML correspondant
                        foreach (string strCheminFichierXML in lstFichiersXML)
                        {
                            if (File.Exists(strCheminFichierXML))
                            {
                                File.Delete(strCheminFichierXML);
                            }
                        }

                        // Commit comes only after every file is gone, so any exception up to this
                        // point rolls back all the row deletes.
                        odtHisto.Commit();

                        bDeleteHistoTout = true;
                    }
                    catch (Exception expHisto)
                    {
                        odtHisto.Rollback();

                        bDeleteHistoTout = false;
                        Console.WriteLine("{0} Caught exception #1.", expHisto);
                    }
                    finally
                    {
                        odcHisto.Close();
                    }

                    if (bDeleteHistoTout)
                    {
                        // The grid is cleared only on success. On failure it keeps showing the
                        // rows the rollback preserved.
                        dgvHistorique.Rows.Clear();
                        this.txtCheminFichierXML.Text = "";

                        MessageBox.Show(this, eCDFHistoFormResources.GetString("MsgHFSupprToutOUI"),
                                        "eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        MessageBox.Show(this, eCDFHistoFormResources.GetString("MsgHFSupprToutNON"),
                                        "eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                }
            }
        }

        /// <summary>
        /// Puts the path from the box on the clipboard if that file exists. Unlike the view button,
        /// it does not trim the text first.
        /// </summary>
        private void btnCopier_Click(object sender, EventArgs e)
        {
            if (this.txtCheminFichierXML.Text != "")
            {
                if (File.Exists(this.txtCheminFichierXML.Text))
                {
                    Clipboard.SetText(this.txtCheminFichierXML.Text);
                }
                else
                {
                    MessageBox.Show(this, eCDFHistoFormResources.GetString("MsgHFFichierInexistant"), 
                                    "eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Standard designer pattern: the component container is released only when called with
        /// disposing true, then the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and applies captions, sizes and positions from the form's resources
        /// for the current UI culture. The grid is read-only, editable only from code and selects
        /// whole rows, and its columns are added in the same order as the array FillHistoData
        /// fills. RowEnter, the five menu buttons and the copy button are wired to the handlers
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HistoForm));
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle style2 = new DataGridViewCellStyle();
            this.pnlHistoriqueEntete = new Panel();
            this.dgvHistorique = new DataGridView();
            this.IDHistorique = new DataGridViewTextBoxColumn();
            this.DateHisto = new DataGridViewTextBoxColumn();
            this.IDTypeDocument = new DataGridViewTextBoxColumn();
            this.Description = new DataGridViewTextBoxColumn();
            this.Annee = new DataGridViewTextBoxColumn();
            this.Periode = new DataGridViewTextBoxColumn();
            this.CheminFichierXML = new DataGridViewTextBoxColumn();
            this.OptCompteBL = new DataGridViewCheckBoxColumn();
            this.OptComptePP = new DataGridViewCheckBoxColumn();
            this.OptCompteGL = new DataGridViewCheckBoxColumn();
            this.Transferer = new DataGridViewCheckBoxColumn();
            this.pnlHistoriqueMenu = new Panel();
            this.btnVisualiser = new Button();
            this.btnSupprimerTout = new Button();
            this.btnSupprimer = new Button();
            this.btnTransferer = new Button();
            this.btnErrors = new Button();
            this.pnlHistoriqueBottom = new Panel();
            this.btnCopier = new Button();
            this.txtCheminFichierXML = new TextBox();
            this.lblCheminFichierXML = new Label();
            this.pnlHistoriqueEntete.SuspendLayout();
            ((ISupportInitialize)(this.dgvHistorique)).BeginInit();
            this.pnlHistoriqueMenu.SuspendLayout();
            this.pnlHistoriqueBottom.SuspendLayout();
            base.SuspendLayout();
            this.pnlHistoriqueEntete.Controls.Add(this.dgvHistorique);
            this.pnlHistoriqueEntete.Controls.Add(this.pnlHistoriqueMenu);
            resources.ApplyResources(this.pnlHistoriqueEntete, "pnlHistoriqueEntete");
            this.pnlHistoriqueEntete.Name = "pnlHistoriqueEntete";
            this.dgvHistorique.AllowUserToAddRows = false;
            this.dgvHistorique.AllowUserToDeleteRows = false;
            this.dgvHistorique.AllowUserToResizeColumns = false;
            this.dgvHistorique.AllowUserToResizeRows = false;
            this.dgvHistorique.BorderStyle = BorderStyle.Fixed3D;
            this.dgvHistorique.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvHistorique.Columns.AddRange(new DataGridViewColumn[] { this.IDHistorique, this.DateHisto, this.IDTypeDocument, this.Description, this.Annee, this.Periode, this.CheminFichierXML, this.OptCompteBL, this.OptComptePP, this.OptCompteGL, this.Transferer });
            resources.ApplyResources(this.dgvHistorique, "dgvHistorique");
            this.dgvHistorique.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.dgvHistorique.Name = "dgvHistorique";
            this.dgvHistorique.ReadOnly = true;
            this.dgvHistorique.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvHistorique.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvHistorique.RowEnter += new DataGridViewCellEventHandler(this.dgvHistorique_RowEnter);
            resources.ApplyResources(this.IDHistorique, "IDHistorique");
            this.IDHistorique.Name = "IDHistorique";
            this.IDHistorique.ReadOnly = true;
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.DateHisto.DefaultCellStyle = cellStyle;
            resources.ApplyResources(this.DateHisto, "DateHisto");
            this.DateHisto.Name = "DateHisto";
            this.DateHisto.ReadOnly = true;
            resources.ApplyResources(this.IDTypeDocument, "IDTypeDocument");
            this.IDTypeDocument.Name = "IDTypeDocument";
            this.IDTypeDocument.ReadOnly = true;
            resources.ApplyResources(this.Description, "Description");
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            style2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.Annee.DefaultCellStyle = style2;
            resources.ApplyResources(this.Annee, "Annee");
            this.Annee.Name = "Annee";
            this.Annee.ReadOnly = true;
            resources.ApplyResources(this.Periode, "Periode");
            this.Periode.Name = "Periode";
            this.Periode.ReadOnly = true;
            resources.ApplyResources(this.CheminFichierXML, "CheminFichierXML");
            this.CheminFichierXML.Name = "CheminFichierXML";
            this.CheminFichierXML.ReadOnly = true;
            resources.ApplyResources(this.OptCompteBL, "OptCompteBL");
            this.OptCompteBL.Name = "OptCompteBL";
            this.OptCompteBL.ReadOnly = true;
            resources.ApplyResources(this.OptComptePP, "OptComptePP");
            this.OptComptePP.Name = "OptComptePP";
            this.OptComptePP.ReadOnly = true;
            resources.ApplyResources(this.OptCompteGL, "OptCompteGL");
            this.OptCompteGL.Name = "OptCompteGL";
            this.OptCompteGL.ReadOnly = true;
            resources.ApplyResources(this.Transferer, "Transferer");
            this.Transferer.Name = "Transferer";
            this.Transferer.ReadOnly = true;
            this.pnlHistoriqueMenu.Controls.Add(this.btnVisualiser);
            this.pnlHistoriqueMenu.Controls.Add(this.btnSupprimerTout);
            this.pnlHistoriqueMenu.Controls.Add(this.btnSupprimer);
            this.pnlHistoriqueMenu.Controls.Add(this.btnTransferer);
            this.pnlHistoriqueMenu.Controls.Add(this.btnErrors);
            resources.ApplyResources(this.pnlHistoriqueMenu, "pnlHistoriqueMenu");
            this.pnlHistoriqueMenu.Name = "pnlHistoriqueMenu";
            resources.ApplyResources(this.btnVisualiser, "btnVisualiser");
            this.btnVisualiser.Name = "btnVisualiser";
            this.btnVisualiser.UseVisualStyleBackColor = true;
            this.btnVisualiser.Click += new EventHandler(this.btnVisualiser_Click);
            resources.ApplyResources(this.btnSupprimerTout, "btnSupprimerTout");
            this.btnSupprimerTout.Name = "btnSupprimerTout";
            this.btnSupprimerTout.UseVisualStyleBackColor = true;
            this.btnSupprimerTout.Click += new EventHandler(this.btnSupprimerTout_Click);
            resources.ApplyResources(this.btnSupprimer, "btnSupprimer");
            this.btnSupprimer.Name = "btnSupprimer";
            this.btnSupprimer.UseVisualStyleBackColor = true;
            this.btnSupprimer.Click += new EventHandler(this.btnSupprimer_Click);
            resources.ApplyResources(this.btnTransferer, "btnTransferer");
            this.btnTransferer.Name = "btnTransferer";
            this.btnTransferer.UseVisualStyleBackColor = true;
            this.btnTransferer.Click += new EventHandler(this.btnTransferer_Click);
            resources.ApplyResources(this.btnErrors, "btnErrors");
            this.btnErrors.ForeColor = SystemColors.ControlText;
            this.btnErrors.Name = "btnErrors";
            this.btnErrors.UseVisualStyleBackColor = true;
            this.btnErrors.Click += new EventHandler(this.btnErrors_Click);
            this.pnlHistoriqueBottom.Controls.Add(this.btnCopier);
            this.pnlHistoriqueBottom.Controls.Add(this.txtCheminFichierXML);
            this.pnlHistoriqueBottom.Controls.Add(this.lblCheminFichierXML);
            resources.ApplyResources(this.pnlHistoriqueBottom, "pnlHistoriqueBottom");
            this.pnlHistoriqueBottom.Name = "pnlHistoriqueBottom";
            resources.ApplyResources(this.btnCopier, "btnCopier");
            this.btnCopier.Name = "btnCopier";
            this.btnCopier.UseVisualStyleBackColor = true;
            this.btnCopier.Click += new EventHandler(this.btnCopier_Click);
            this.txtCheminFichierXML.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtCheminFichierXML, "txtCheminFichierXML");
            this.txtCheminFichierXML.Name = "txtCheminFichierXML";
            this.txtCheminFichierXML.ReadOnly = true;
            resources.ApplyResources(this.lblCheminFichierXML, "lblCheminFichierXML");
            this.lblCheminFichierXML.Name = "lblCheminFichierXML";
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.pnlHistoriqueBottom);
            base.Controls.Add(this.pnlHistoriqueEntete);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "HistoForm";
            this.pnlHistoriqueEntete.ResumeLayout(false);
            ((ISupportInitialize)(this.dgvHistorique)).EndInit();
            this.pnlHistoriqueMenu.ResumeLayout(false);
            this.pnlHistoriqueBottom.ResumeLayout(false);
            this.pnlHistoriqueBottom.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
