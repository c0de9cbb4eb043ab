/*
 * Windows Forms dialog that gathers a dossier's declarant and agent identifiers, a document
 * category and type, a financial year and a start and end period. It checks these values and
 * passes the job to a background worker that writes an XML file. The constructor loads all
 * reference data once through CAccessParams and fills the combo boxes. Category and year
 * selections then refill the dependent type and date combos from the cached lists.
 * btnValider_Click runs its checks in a fixed order, starts the worker and locks the inputs
 * through ActivateButtonsCDF(false). Progress events update the bar and the elapsed time, the
 * completion handler stores the returned error list, writes a history record and unlocks the form,
 * and closing is refused while the worker is busy.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Resources;
using System.Globalization;
using eCDFObjects;
using eCDFObjects.SqlData;

namespace eCDFCompta
{
	#region MainForm
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		//########################################################################
		//
		// Class constants for localization
		//
		//########################################################################
		#region Localization
		private readonly int ngIDLangue;
		#endregion

		//########################################################################
		//
		// Class attributes
		//
		//########################################################################
		#region Attributes
		int ngFilesCompteur;
		/// <summary>
		/// Id of the category whose types are loaded in both type combos. -1 means none yet, so the
		/// first real selection always passes the inequality test in
		/// cmbCategorieDocument_SelectedIndexChanged and builds the lists.
		/// </summary>
		int ngIDCategorieDocItem = -1;
		/// <summary>
		/// Type id to preselect whenever a category's types are loaded. It is set only in the
		/// constructor, so every category switch tries to select the same id again.
		/// </summary>
		int ngIDTypeItem;
		/// <summary>
		/// Tracks the year whose periods fill the date combos. It is -1 before any year list
		/// exists, 0 once years are listed but none applied, and otherwise the year last applied.
		/// Any value of 0 or below forces a rebuild on the next year selection.
		/// </summary>
		int ngExerciceSelection = -1;
		/// <summary>
		/// Messages returned as the worker's result. They stay null until a run completes normally,
		/// and are reset to null when a run starts and when a run completes.
		/// </summary>
		string[] MyErrorsList;
		/// <summary>
		/// Option descriptions of the last started run, together with sgTypeDocDisplayPP. They are
		/// kept so the error dialog can show which balance-sheet and profit-and-loss options
		/// produced the listed messages.
		/// </summary>
		string sgTypeDocDisplayBL = "";
		string sgTypeDocDisplayPP = "";

		readonly string sgCodeDossier;
		readonly string sgAgentNumMat;
		readonly string sgAgentNumRCS;
		readonly string sgAgentNumTVA;
		readonly string sgAgentPrefix;
		readonly string sgFileHistoMDB;
		readonly string sgTempDirectory;
		readonly string sgDestDirectory;
		readonly string sgPathAccessMDB;
		/// <summary>
		/// Destination path of the XML file for the current run. It is set just before the worker
		/// starts and read back by the completion handler for the history record.
		/// </summary>
		string sgGenXMLFilenameDest = "";
		readonly string sgCodeLangueDefaut;
		readonly DataBaseIGE MydbiTypeOfDb;
		/// <summary>
		/// Start time of the current run. GetTempsTraitement measures elapsed time from this value.
		/// </summary>
		DateTime dtDerniereDateEnreg = DateTime.MinValue;
		/// <summary>
		/// One worker instance is reused for every run. Its IsBusy state gates new starts, and also
		/// gates closing the form.
		/// </summary>
		CMakeFileCDF_CAN TheFileWorkerForCAN = null;
		/// <summary>
		/// Years exactly as loaded by CAccessParams. cmbExercice holds the same values boxed as
		/// int, which is why the handlers cast its items back with (int).
		/// </summary>
		readonly int[] MyExerciceList;
		readonly bool bgConsolidation;
		readonly InfosConnectIGE MyiciInfoOfComm;
		readonly InfosConnectIGE MyiciInfoOfData;
		/// <summary>
		/// Start periods for all years; MyDateFinalList holds the end periods the same way.
		/// cmbExercice_SelectedIndexChanged filters both by Annee into the date combos, so these
		/// lists must stay loaded for the form's whole life.
		/// </summary>
		readonly CAccessPeriodeItem[] MyDateDebutList;
		readonly CAccessPeriodeItem[] MyDateFinalList;
		/// <summary>
		/// Document types of every category. They are filtered by IDCategorie whenever the category
		/// changes, and the same filtered items go into both the balance-sheet and the
		/// profit-and-loss combos.
		/// </summary>
		readonly CTypeDocumentItem[] MyTypeDocumentList;
		#endregion

		//########################################################################
		//
		// Class additional localization options
		//
		//########################################################################
		#region Specific localization
		/// <summary>
		/// International object
		/// </summary>
		System.Resources.ResourceManager eCDFMainFormResources;
		#endregion

		//########################################################################
		//
		// Form controls
		//
		//########################################################################
		#region Controls
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox gbDossierSelectionne;
		private System.Windows.Forms.TextBox txtAdresse2Declarant;
		private System.Windows.Forms.TextBox txtAdresse1Declarant;
		private System.Windows.Forms.Label lblAdresseDeclarant;
		private System.Windows.Forms.TextBox txtCodeDeviseDeclarant;
		private System.Windows.Forms.Label lblCodeDeviseDeclarant;
		private System.Windows.Forms.Label lblNumeroTVADeclarant;
		private System.Windows.Forms.TextBox txtNumeroTVADeclarant;
		private System.Windows.Forms.TextBox txtNomSocieteDeclarant;
		private System.Windows.Forms.Label lblNomSocieteDeclarant;
		private System.Windows.Forms.Label lblMatriculeDeclarant;
		private System.Windows.Forms.Label lblNumeroRCSDeclarant;
		private System.Windows.Forms.TextBox txtMatriculeDeclarant;
		private System.Windows.Forms.TextBox txtNumeroRCSDeclarant;
		private System.Windows.Forms.GroupBox gbChoixTypeDocument;
		private System.Windows.Forms.ComboBox cmbTypeDocumentBL;
		private System.Windows.Forms.GroupBox gbDefinitionPeriode;
		private System.Windows.Forms.Label lblExercice;
		private System.Windows.Forms.ComboBox cmbExercice;
		private System.Windows.Forms.ComboBox cmbDateFinal;
		private System.Windows.Forms.ComboBox cmbDateDebut;
		private System.Windows.Forms.Label lblDateFinal;
		private System.Windows.Forms.Label lblDateDebut;
		private System.Windows.Forms.Label lblResultat;
		private System.Windows.Forms.Label lblTempsMis;
		private System.Windows.Forms.ProgressBar pbCDFExport;
		private System.Windows.Forms.Button btnValider;
		private System.Windows.Forms.Button btnAnnuler;
		private System.Windows.Forms.CheckBox cbBilan;
		private System.Windows.Forms.CheckBox cbPlanComptable;
		private System.Windows.Forms.CheckBox cbProfitPerte;
		private System.Windows.Forms.GroupBox gbCommentaire;
		private System.Windows.Forms.RichTextBox rtxtCommentaire;
		private System.Windows.Forms.Button btnErreurs;
		private System.Windows.Forms.ImageList imglMainForm;
		private System.Windows.Forms.Button btnHistorique;
		private System.Windows.Forms.TabControl tcEntete;
		private System.Windows.Forms.TabPage tpAgent;
		private System.Windows.Forms.TextBox txtNumeroTVAAgent;
		private System.Windows.Forms.TextBox txtNumeroRCSAgent;
		private System.Windows.Forms.Label lblNumeroRCSAgent;
		private System.Windows.Forms.TabPage tpeCDF;
		private System.Windows.Forms.Label lblNumeroTVAAgent;
		private System.Windows.Forms.ComboBox cmbLangueDocument;
		private System.Windows.Forms.TextBox txtMatriculeAgent;
		private System.Windows.Forms.Label lblLangueDocument;
		private System.Windows.Forms.Label lblMatriculeAgent;
		private System.Windows.Forms.CheckBox cbAjoutReference;
		private System.Windows.Forms.Label lblCategorieDocument;
		private System.Windows.Forms.ComboBox cmbCategorieDocument;
		private System.Windows.Forms.TextBox txtNombreEmployesDeclarant;
		private System.Windows.Forms.Label lblNombreEmployesDeclarant;
		private System.Windows.Forms.Panel pnlCategorisationEntreprise;
		private System.Windows.Forms.RadioButton rbPetiteEntreprise;
		private System.Windows.Forms.RadioButton rbMoyenneEntreprise;
		private System.Windows.Forms.RadioButton rbGrandeEntreprise;
		private System.Windows.Forms.ComboBox cmbTypeDocumentPP;
		private System.Windows.Forms.RadioButton rbDispenseBilan;
		private System.Windows.Forms.RichTextBox rtbInfoeCDF;
		#endregion

		//########################################################################
		//
		// Constructors and destructor
		//
		//########################################################################
		#region Constructors / Destructor
		public MainForm(string _strcodedos, int _idlangue, string _strtempdir, string _strdestdir,
			DataBaseIGE _dbitypedb, InfosConnectIGE _iciinfoscomm, InfosConnectIGE _iciinfosdata,
			string _strpathbdmdb, string _strfilehtmdb, int _idcatitem, int _idtypitem, bool _consolidation)
		{
			#region Localization
			System.Globalization.CultureInfo myCIntl = null;
			// Language id 1, 2 or 3 maps to a neutral culture. Any other id leaves myCIntl null,
			// so the thread keeps the UI culture it already had.
			switch (_idlangue)
			{
				case 1:			//French
					{
						myCIntl = new System.Globalization.CultureInfo("fr");
						break;
					}
				case 2:			//German
					{
						myCIntl = new System.Globalization.CultureInfo("de");
						break;
					}
				case 3:			//English
					{
						myCIntl = new System.Globalization.CultureInfo("en");
						break;
					}
			}
			if (myCIntl != null)
			{
				// Set before InitializeComponent, because its ApplyResources calls read localized
				// texts and layout for the UI culture current at that moment. Later GetString
				// calls on eCDFMainFormResources also follow this culture.
				Thread.CurrentThread.CurrentUICulture = myCIntl;
			}
			//
			eCDFMainFormResources = new ResourceManager("eCDFCompta.MainForm", typeof(MainForm).Assembly);
			#endregion
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			#region Background worker for CDF file
			// The worker's completion and progress handlers are attached once here, not per run.
			// They stay attached for every later RunWorkerAsync call.
			TheFileWorkerForCAN = new CMakeFileCDF_CAN();
			TheFileWorkerForCAN.RunWorkerCompleted += new RunWorkerCompletedEventHandler(TheFileWorkerForCAN_RunWorkerCompleted);
			TheFileWorkerForCAN.ProgressChanged += new ProgressChangedEventHandler(TheFileWorkerForCAN_ProgressChanged);
			#endregion

			#region General
			Font myFontRef = new Font(@"Times New Roman", 10.0f, FontStyle.Strikeout | FontStyle.Bold);

			// Renders line index 1 of the info text in bold strikeout. This needs the localized
			// text of rtbInfoeCDF to contain at least two lines, because Lines[1] is indexed
			// directly.
			rtbInfoeCDF.SelectionStart = rtbInfoeCDF.GetFirstCharIndexFromLine(1);
			rtbInfoeCDF.SelectionLength = rtbInfoeCDF.Lines[1].Length;
			rtbInfoeCDF.SelectionFont = myFontRef;
			#endregion

			// Both status labels start empty. Only progress events and the start of a run fill
			// them.
			lblResultat.Text = "";
			lblTempsMis.Text = "";
			//
			ngIDLangue = _idlangue;
			ngIDTypeItem = _idtypitem;
			MydbiTypeOfDb = _dbitypedb;
			sgCodeDossier = _strcodedos;
			sgTempDirectory = _strtempdir;
			sgDestDirectory = _strdestdir;
			sgFileHistoMDB = _strfilehtmdb;
			sgPathAccessMDB = _strpathbdmdb;
			MyiciInfoOfComm = _iciinfoscomm;
			MyiciInfoOfData = _iciinfosdata;
			bgConsolidation = _consolidation;
			// The dossier code is appended to the localized caption set by InitializeComponent.
			this.Text = this.Text + ": " + _strcodedos;
			//
			CAccessParams myCAParam = new CAccessParams(ngIDLangue, MydbiTypeOfDb, MyiciInfoOfComm, MyiciInfoOfData);

			//Agent parameters
			sgAgentNumMat = myCAParam.AgentNumMat;
			// btnValider_Click validates and sends these stored agent values, not the read-only
			// agent text boxes filled just below.
			sgAgentNumRCS = myCAParam.AgentNumRCS;
			sgAgentNumTVA = myCAParam.AgentNumTVA;
			sgAgentPrefix = myCAParam.AgentPrefix;
			sgCodeLangueDefaut = myCAParam.CodeLangueDefaut;
			this.txtMatriculeAgent.Text = myCAParam.AgentNumMat;
			this.txtNumeroTVAAgent.Text = myCAParam.AgentNumTVA;
			this.txtNumeroRCSAgent.Text = myCAParam.AgentNumRCS;

			//Values returned from the class
			this.txtMatriculeDeclarant.Text = myCAParam.Matricule;
			// The declarant text boxes, by contrast, are what btnValider_Click reads. Their
			// contents at click time are therefore what gets validated and sent.
			this.txtNumeroTVADeclarant.Text = myCAParam.NumeroTVA;
			this.txtAdresse1Declarant.Text = myCAParam.Adr1Societe;
			this.txtAdresse2Declarant.Text = myCAParam.Adr2Societe;
			this.txtNomSocieteDeclarant.Text = myCAParam.NomSociete;
			this.txtCodeDeviseDeclarant.Text = myCAParam.CodeDevise;
			this.txtNumeroRCSDeclarant.Text = myCAParam.RegistreCom;
			// The employee count is the one declarant field that stays editable. Its KeyPress
			// handler admits only digits and control keys, and btnValider_Click parses it with 0
			// as the fallback.
			this.txtNombreEmployesDeclarant.Text = myCAParam.NbreEmployes.ToString();

			//Language
			if (myCAParam.LangueDocumentList != null)
			{
				// iMyIndex advances for each item until the default code matches, then freezes
				// while the remaining items are still added. Example: codes FR, DE, EN with
				// default DE give index 1. With no match the index ends at 2 and is reset to 0
				// below. An empty list leaves -1, meaning no selection.
				int iMyIndex = -1;
				bool bMySelChanged = false;
				foreach (CLangueDocumentItem myItemEl in myCAParam.LangueDocumentList)
				{
					if (!bMySelChanged)
					{
						iMyIndex++;
						if (myItemEl.Code == myCAParam.CodeLangueDefaut)
						{
							//Default value is selected
							bMySelChanged = true;
						}
					}
					this.cmbLangueDocument.Items.Add(myItemEl);
				}
				if ((!bMySelChanged) && (iMyIndex > -1))
				{
					iMyIndex = 0;
				}
				this.cmbLangueDocument.SelectedIndex = iMyIndex;
			}

			//Load documentData in a CTypeDocumentItem list
			MyTypeDocumentList = myCAParam.TypeDocumentList;

			//Categorie of document
			if (myCAParam.CategorieDocsList != null)
			{
				// Uses the same counting as the language loop, keyed on the category id passed in.
				// Unlike the language combo, nothing is selected when no item matches, so the type
				// combos stay empty until the user picks a category.
				int iMyIndex = -1;
				bool bMySelChanged = false;
				foreach (CCategorieDocumentItem myItemEl in myCAParam.CategorieDocsList)
				{
					if (!bMySelChanged)
					{
						iMyIndex++;
						if (myItemEl.ID == _idcatitem)
						{
							//Default element
							bMySelChanged = true;
						}
					}
					this.cmbCategorieDocument.Items.Add(myItemEl);
				}
				if ((bMySelChanged) && (iMyIndex >= 0))
				{
					this.cmbCategorieDocument.SelectedIndex = iMyIndex;
					// The direct call makes sure the type combos and check boxes match the
					// preselected category. If the SelectedIndex assignment has already run the
					// handler, the unchanged ngIDCategorieDocItem turns this call into a no-op.
					this.cmbCategorieDocument_SelectedIndexChanged(null, null);
				}
			}

			//Financial years
			ngExerciceSelection = -1;
			// Years are listed but none is selected, so the date combos stay empty until the user
			// picks a year. The value 0 records that a list exists; a null list keeps -1.
			if (myCAParam.ExerciceList != null)
			{
				foreach (int iMyexerciceEl in myCAParam.ExerciceList)
				{
					this.cmbExercice.Items.Add(iMyexerciceEl);
				}
				ngExerciceSelection = 0;
			}
			MyExerciceList = myCAParam.ExerciceList;
			// The date combos are filled only from cmbExercice_SelectedIndexChanged.
			cmbDateDebut.Items.Clear();
			cmbDateFinal.Items.Clear();

			MyDateDebutList = myCAParam.DateDebutList;
			MyDateFinalList = myCAParam.DateFinalList;

			// Brings gbCommentaire's enabled state in line with cbPlanComptable's current check,
			// whatever the category handling above left it at.
			cbPlanComptable_CheckedChanged(null, null);

			// The history button depends on the history database file existing now.
			// ActivateButtonsCDF repeats this test each time the form returns to idle.
			if (File.Exists(sgFileHistoMDB))
			{
				btnHistorique.Enabled = true;
			}
			else
			{
				btnHistorique.Enabled = false;
			}
		}

		// Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			// The container holds the ImageList created against it. Child controls are released
			// through base.Dispose.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		//########################################################################
		//
		// Windows Form Designer generated code
		//
		//########################################################################
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.gbDossierSelectionne = new System.Windows.Forms.GroupBox();
			this.txtNombreEmployesDeclarant = new System.Windows.Forms.TextBox();
			this.lblNombreEmployesDeclarant = new System.Windows.Forms.Label();
			this.lblMatriculeDeclarant = new System.Windows.Forms.Label();
			this.lblNumeroRCSDeclarant = new System.Windows.Forms.Label();
			this.txtMatriculeDeclarant = new System.Windows.Forms.TextBox();
			this.txtNumeroRCSDeclarant = new System.Windows.Forms.TextBox();
			this.txtAdresse2Declarant = new System.Windows.Forms.TextBox();
			this.txtAdresse1Declarant = new System.Windows.Forms.TextBox();
			this.lblAdresseDeclarant = new System.Windows.Forms.Label();
			this.txtCodeDeviseDeclarant = new System.Windows.Forms.TextBox();
			this.lblCodeDeviseDeclarant = new System.Windows.Forms.Label();
			this.lblNumeroTVADeclarant = new System.Windows.Forms.Label();
			this.txtNumeroTVADeclarant = new System.Windows.Forms.TextBox();
			this.txtNomSocieteDeclarant = new System.Windows.Forms.TextBox();
			this.lblNomSocieteDeclarant = new System.Windows.Forms.Label();
			this.gbChoixTypeDocument = new System.Windows.Forms.GroupBox();
			this.cmbTypeDocumentPP = new System.Windows.Forms.ComboBox();
			this.pnlCategorisationEntreprise = new System.Windows.Forms.Panel();
			this.rbDispenseBilan = new System.Windows.Forms.RadioButton();
			this.rbPetiteEntreprise = new System.Windows.Forms.RadioButton();
			this.rbMoyenneEntreprise = new System.Windows.Forms.RadioButton();
			this.rbGrandeEntreprise = new System.Windows.Forms.RadioButton();
			this.cmbCategorieDocument = new System.Windows.Forms.ComboBox();
			this.lblCategorieDocument = new System.Windows.Forms.Label();
			this.cbPlanComptable = new System.Windows.Forms.CheckBox();
			this.cbProfitPerte = new System.Windows.Forms.CheckBox();
			this.cbBilan = new System.Windows.Forms.CheckBox();
			this.cmbTypeDocumentBL = new System.Windows.Forms.ComboBox();
			this.gbDefinitionPeriode = new System.Windows.Forms.GroupBox();
			this.cmbDateFinal = new System.Windows.Forms.ComboBox();
			this.cmbDateDebut = new System.Windows.Forms.ComboBox();
			this.lblDateFinal = new System.Windows.Forms.Label();
			this.lblDateDebut = new System.Windows.Forms.Label();
			this.lblExercice = new System.Windows.Forms.Label();
			this.cmbExercice = new System.Windows.Forms.ComboBox();
			this.lblResultat = new System.Windows.Forms.Label();
			this.lblTempsMis = new System.Windows.Forms.Label();
			this.pbCDFExport = new System.Windows.Forms.ProgressBar();
			this.btnValider = new System.Windows.Forms.Button();
			this.imglMainForm = new System.Windows.Forms.ImageList(this.components);
			this.btnAnnuler = new System.Windows.Forms.Button();
			this.gbCommentaire = new System.Windows.Forms.GroupBox();
			this.rtxtCommentaire = new System.Windows.Forms.RichTextBox();
			this.btnErreurs = new System.Windows.Forms.Button();
			this.btnHistorique = new System.Windows.Forms.Button();
			this.tcEntete = new System.Windows.Forms.TabControl();
			this.tpAgent = new System.Windows.Forms.TabPage();
			this.cbAjoutReference = new System.Windows.Forms.CheckBox();
			this.cmbLangueDocument = new System.Windows.Forms.ComboBox();
			this.txtMatriculeAgent = new System.Windows.Forms.TextBox();
			this.lblLangueDocument = new System.Windows.Forms.Label();
			this.lblMatriculeAgent = new System.Windows.Forms.Label();
			this.lblNumeroTVAAgent = new System.Windows.Forms.Label();
			this.txtNumeroTVAAgent = new System.Windows.Forms.TextBox();
			this.txtNumeroRCSAgent = new System.Windows.Forms.TextBox();
			this.lblNumeroRCSAgent = new System.Windows.Forms.Label();
			this.tpeCDF = new System.Windows.Forms.TabPage();
			this.rtbInfoeCDF = new System.Windows.Forms.RichTextBox();
			this.gbDossierSelectionne.SuspendLayout();
			this.gbChoixTypeDocument.SuspendLayout();
			this.pnlCategorisationEntreprise.SuspendLayout();
			this.gbDefinitionPeriode.SuspendLayout();
			this.gbCommentaire.SuspendLayout();
			this.tcEntete.SuspendLayout();
			this.tpAgent.SuspendLayout();
			this.tpeCDF.SuspendLayout();
			this.SuspendLayout();
			//
			// gbDossierSelectionne
			//
			this.gbDossierSelectionne.Controls.Add(this.txtNombreEmployesDeclarant);
			this.gbDossierSelectionne.Controls.Add(this.lblNombreEmployesDeclarant);
			this.gbDossierSelectionne.Controls.Add(this.lblMatriculeDeclarant);
			this.gbDossierSelectionne.Controls.Add(this.lblNumeroRCSDeclarant);
			this.gbDossierSelectionne.Controls.Add(this.txtMatriculeDeclarant);
			this.gbDossierSelectionne.Controls.Add(this.txtNumeroRCSDeclarant);
			this.gbDossierSelectionne.Controls.Add(this.txtAdresse2Declarant);
			this.gbDossierSelectionne.Controls.Add(this.txtAdresse1Declarant);
			this.gbDossierSelectionne.Controls.Add(this.lblAdresseDeclarant);
			this.gbDossierSelectionne.Controls.Add(this.txtCodeDeviseDeclarant);
			this.gbDossierSelectionne.Controls.Add(this.lblCodeDeviseDeclarant);
			this.gbDossierSelectionne.Controls.Add(this.lblNumeroTVADeclarant);
			this.gbDossierSelectionne.Controls.Add(this.txtNumeroTVADeclarant);
			this.gbDossierSelectionne.Controls.Add(this.txtNomSocieteDeclarant);
			this.gbDossierSelectionne.Controls.Add(this.lblNomSocieteDeclarant);
			resources.ApplyResources(this.gbDossierSelectionne, "gbDossierSelectionne");
			this.gbDossierSelectionne.Name = "gbDossierSelectionne";
			this.gbDossierSelectionne.TabStop = false;
			//
			// txtNombreEmployesDeclarant
			//
			this.txtNombreEmployesDeclarant.BackColor = System.Drawing.Color.Khaki;
			this.txtNombreEmployesDeclarant.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.txtNombreEmployesDeclarant, "txtNombreEmployesDeclarant");
			this.txtNombreEmployesDeclarant.Name = "txtNombreEmployesDeclarant";
			this.txtNombreEmployesDeclarant.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNombreEmployesDeclarant_KeyPress);
			//
			// lblNombreEmployesDeclarant
			//
			resources.ApplyResources(this.lblNombreEmployesDeclarant, "lblNombreEmployesDeclarant");
			this.lblNombreEmployesDeclarant.Name = "lblNombreEmployesDeclarant";
			//
			// lblMatriculeDeclarant
			//
			resources.ApplyResources(this.lblMatriculeDeclarant, "lblMatriculeDeclarant");
			this.lblMatriculeDeclarant.Name = "lblMatriculeDeclarant";
			//
			// lblNumeroRCSDeclarant
			//
			resources.ApplyResources(this.lblNumeroRCSDeclarant, "lblNumeroRCSDeclarant");
			this.lblNumeroRCSDeclarant.Name = "lblNumeroRCSDeclarant";
			//
			// txtMatriculeDeclarant
			//
			this.txtMatriculeDeclarant.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.txtMatriculeDeclarant, "txtMatriculeDeclarant");
			this.txtMatriculeDeclarant.Name = "txtMatriculeDeclarant";
			this.txtMatriculeDeclarant.ReadOnly = true;
			//
			// txtNumeroRCSDeclarant
			//
			this.txtNumeroRCSDeclarant.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.txtNumeroRCSDeclarant, "txtNumeroRCSDeclarant");
			this.txtNumeroRCSDeclarant.Name = "txtNumeroRCSDeclarant";
			this.txtNumeroRCSDeclarant.ReadOnly = true;
			//
			// txtAdresse2Declarant
			//
			this.txtAdresse2Declarant.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.txtAdresse2Declarant, "txtAdresse2Declarant");
			this.txtAdresse2Declarant.Name = "txtAdresse2Declarant";
			this.txtAdresse2Declarant.ReadOnly = true;
			//
			// txtAdresse1Declarant
			//
			this.txtAdresse1Declarant.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.txtAdresse1Declarant, "txtAdresse1Declarant");
			this.txtAdresse1Declarant.Name = "txtAdresse1Declarant";
			this.txtAdresse1Declarant.ReadOnly = true;
			//
			// lblAdresseDeclarant
			//
			resources.ApplyResources(this.lblAdresseDeclarant, "lblAdresseDeclarant");
			this.lblAdresseDeclarant.Name = "lblAdresseDeclarant";
			this.lblAdresseDeclarant.Click += new System.EventHandler(this.lblAdresseDeclarant_Click);
			//
			// txtCodeDeviseDeclarant
			//
			this.txtCodeDeviseDeclarant.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.txtCodeDeviseDeclarant, "txtCodeDeviseDeclarant");
			this.txtCodeDeviseDeclarant.Name = "txtCodeDeviseDeclarant";
			this.txtCodeDeviseDeclarant.ReadOnly = true;
			//
			// lblCodeDeviseDeclarant
			//
			resources.ApplyResources(this.lblCodeDeviseDeclarant, "lblCodeDeviseDeclarant");
			this.lblCodeDeviseDeclarant.Name = "lblCodeDeviseDeclarant";
			//
			// lblNumeroTVADeclarant
			//
			resources.ApplyResources(this.lblNumeroTVADeclarant, "lblNumeroTVADeclarant");
			this.lblNumeroTVADeclarant.Name = "lblNumeroTVADeclarant";
			//
			// txtNumeroTVADeclarant
			//
			this.txtNumeroTVADeclarant.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.txtNumeroTVADeclarant, "txtNumeroTVADeclarant");
			this.txtNumeroTVADeclarant.Name = "txtNumeroTVADeclarant";
			this.txtNumeroTVADeclarant.ReadOnly = true;
			//
			// txtNomSocieteDeclarant
			//
			this.txtNomSocieteDeclarant.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.txtNomSocieteDeclarant, "txtNomSocieteDeclarant");
			this.txtNomSocieteDeclarant.Name = "txtNomSocieteDeclarant";
			this.txtNomSocieteDeclarant.ReadOnly = true;
			//
			// lblNomSocieteDeclarant
			//
			resources.ApplyResources(this.lblNomSocieteDeclarant, "lblNomSocieteDeclarant");
			this.lblNomSocieteDeclarant.Name = "lblNomSocieteDeclarant";
			//
			// gbChoixTypeDocument
			//
			this.gbChoixTypeDocument.Controls.Add(this.cmbTypeDocumentPP);
			this.gbChoixTypeDocument.Controls.Add(this.pnlCategorisationEntreprise);
			this.gbChoixTypeDocument.Controls.Add(this.cmbCategorieDocument);
			this.gbChoixTypeDocument.Controls.Add(this.lblCategorieDocument);
			this.gbChoixTypeDocument.Controls.Add(this.cbPlanComptable);
			this.gbChoixTypeDocument.Controls.Add(this.cbProfitPerte);
			this.gbChoixTypeDocument.Controls.Add(this.cbBilan);
			this.gbChoixTypeDocument.Controls.Add(this.cmbTypeDocumentBL);
			resources.ApplyResources(this.gbChoixTypeDocument, "gbChoixTypeDocument");
			this.gbChoixTypeDocument.Name = "gbChoixTypeDocument";
			this.gbChoixTypeDocument.TabStop = false;
			//
			// cmbTypeDocumentPP
			//
			this.cmbTypeDocumentPP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTypeDocumentPP.FormattingEnabled = true;
			resources.ApplyResources(this.cmbTypeDocumentPP, "cmbTypeDocumentPP");
			this.cmbTypeDocumentPP.Name = "cmbTypeDocumentPP";
			//
			// pnlCategorisationEntreprise
			//
			this.pnlCategorisationEntreprise.Controls.Add(this.rbDispenseBilan);
			this.pnlCategorisationEntreprise.Controls.Add(this.rbPetiteEntreprise);
			this.pnlCategorisationEntreprise.Controls.Add(this.rbMoyenneEntreprise);
			this.pnlCategorisationEntreprise.Controls.Add(this.rbGrandeEntreprise);
			resources.ApplyResources(this.pnlCategorisationEntreprise, "pnlCategorisationEntreprise");
			this.pnlCategorisationEntreprise.Name = "pnlCategorisationEntreprise";
			//
			// rbDispenseBilan
			//
			resources.ApplyResources(this.rbDispenseBilan, "rbDispenseBilan");
			this.rbDispenseBilan.Name = "rbDispenseBilan";
			this.rbDispenseBilan.TabStop = true;
			this.rbDispenseBilan.UseVisualStyleBackColor = true;
			//
			// rbPetiteEntreprise
			//
			resources.ApplyResources(this.rbPetiteEntreprise, "rbPetiteEntreprise");
			this.rbPetiteEntreprise.Name = "rbPetiteEntreprise";
			this.rbPetiteEntreprise.TabStop = true;
			this.rbPetiteEntreprise.UseVisualStyleBackColor = true;
			//
			// rbMoyenneEntreprise
			//
			resources.ApplyResources(this.rbMoyenneEntreprise, "rbMoyenneEntreprise");
			this.rbMoyenneEntreprise.Name = "rbMoyenneEntreprise";
			this.rbMoyenneEntreprise.TabStop = true;
			this.rbMoyenneEntreprise.UseVisualStyleBackColor = true;
			//
			// rbGrandeEntreprise
			//
			resources.ApplyResources(this.rbGrandeEntreprise, "rbGrandeEntreprise");
			this.rbGrandeEntreprise.Name = "rbGrandeEntreprise";
			this.rbGrandeEntreprise.TabStop = true;
			this.rbGrandeEntreprise.UseVisualStyleBackColor = true;
			//
			// cmbCategorieDocument
			//
			this.cmbCategorieDocument.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cmbCategorieDocument, "cmbCategorieDocument");
			this.cmbCategorieDocument.FormattingEnabled = true;
			this.cmbCategorieDocument.Name = "cmbCategorieDocument";
			this.cmbCategorieDocument.SelectedIndexChanged += new System.EventHandler(this.cmbCategorieDocument_SelectedIndexChanged);
			//
			// lblCategorieDocument
			//
			resources.ApplyResources(this.lblCategorieDocument, "lblCategorieDocument");
			this.lblCategorieDocument.Name = "lblCategorieDocument";
			//
			// cbPlanComptable
			//
			resources.ApplyResources(this.cbPlanComptable, "cbPlanComptable");
			this.cbPlanComptable.Checked = true;
			this.cbPlanComptable.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbPlanComptable.Name = "cbPlanComptable";
			this.cbPlanComptable.UseVisualStyleBackColor = true;
			this.cbPlanComptable.CheckedChanged += new System.EventHandler(this.cbPlanComptable_CheckedChanged);
			//
			// cbProfitPerte
			//
			resources.ApplyResources(this.cbProfitPerte, "cbProfitPerte");
			this.cbProfitPerte.Checked = true;
			this.cbProfitPerte.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbProfitPerte.Name = "cbProfitPerte";
			this.cbProfitPerte.UseVisualStyleBackColor = true;
			this.cbProfitPerte.CheckedChanged += new System.EventHandler(this.cbProfitPerte_CheckedChanged);
			//
			// cbBilan
			//
			resources.ApplyResources(this.cbBilan, "cbBilan");
			this.cbBilan.Checked = true;
			this.cbBilan.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbBilan.Name = "cbBilan";
			this.cbBilan.UseVisualStyleBackColor = true;
			this.cbBilan.CheckedChanged += new System.EventHandler(this.cbBilan_CheckedChanged);
			//
			// cmbTypeDocumentBL
			//
			this.cmbTypeDocumentBL.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTypeDocumentBL.FormattingEnabled = true;
			resources.ApplyResources(this.cmbTypeDocumentBL, "cmbTypeDocumentBL");
			this.cmbTypeDocumentBL.Name = "cmbTypeDocumentBL";
			//
			// gbDefinitionPeriode
			//
			this.gbDefinitionPeriode.Controls.Add(this.cmbDateFinal);
			this.gbDefinitionPeriode.Controls.Add(this.cmbDateDebut);
			this.gbDefinitionPeriode.Controls.Add(this.lblDateFinal);
			this.gbDefinitionPeriode.Controls.Add(this.lblDateDebut);
			this.gbDefinitionPeriode.Controls.Add(this.lblExercice);
			this.gbDefinitionPeriode.Controls.Add(this.cmbExercice);
			resources.ApplyResources(this.gbDefinitionPeriode, "gbDefinitionPeriode");
			this.gbDefinitionPeriode.Name = "gbDefinitionPeriode";
			this.gbDefinitionPeriode.TabStop = false;
			//
			// cmbDateFinal
			//
			this.cmbDateFinal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDateFinal.FormattingEnabled = true;
			resources.ApplyResources(this.cmbDateFinal, "cmbDateFinal");
			this.cmbDateFinal.Name = "cmbDateFinal";
			//
			// cmbDateDebut
			//
			this.cmbDateDebut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDateDebut.FormattingEnabled = true;
			resources.ApplyResources(this.cmbDateDebut, "cmbDateDebut");
			this.cmbDateDebut.Name = "cmbDateDebut";
			//
			// lblDateFinal
			//
			resources.ApplyResources(this.lblDateFinal, "lblDateFinal");
			this.lblDateFinal.Name = "lblDateFinal";
			//
			// lblDateDebut
			//
			resources.ApplyResources(this.lblDateDebut, "lblDateDebut");
			this.lblDateDebut.Name = "lblDateDebut";
			//
			// lblExercice
			//
			resources.ApplyResources(this.lblExercice, "lblExercice");
			this.lblExercice.Name = "lblExercice";
			//
			// cmbExercice
			//
			this.cmbExercice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbExercice.FormattingEnabled = true;
			resources.ApplyResources(this.cmbExercice, "cmbExercice");
			this.cmbExercice.Name = "cmbExercice";
			this.cmbExercice.SelectedIndexChanged += new System.EventHandler(this.cmbExercice_SelectedIndexChanged);
			//
			// lblResultat
			//
			resources.ApplyResources(this.lblResultat, "lblResultat");
			this.lblResultat.ForeColor = System.Drawing.Color.Blue;
			this.lblResultat.Name = "lblResultat";
			//
			// lblTempsMis
			//
			resources.ApplyResources(this.lblTempsMis, "lblTempsMis");
			this.lblTempsMis.ForeColor = System.Drawing.Color.Blue;
			this.lblTempsMis.Name = "lblTempsMis";
			//
			// pbCDFExport
			//
			resources.ApplyResources(this.pbCDFExport, "pbCDFExport");
			this.pbCDFExport.Name = "pbCDFExport";
			//
			// btnValider
			//
			resources.ApplyResources(this.btnValider, "btnValider");
			this.btnValider.ImageList = this.imglMainForm;
			this.btnValider.Name = "btnValider";
			this.btnValider.UseVisualStyleBackColor = true;
			this.btnValider.Click += new System.EventHandler(this.btnValider_Click);
			//
			// imglMainForm
			//
			this.imglMainForm.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglMainForm.ImageStream")));
			this.imglMainForm.TransparentColor = System.Drawing.Color.Magenta;
			this.imglMainForm.Images.SetKeyName(0, "IMG_VALIDER2.bmp");
			this.imglMainForm.Images.SetKeyName(1, "IMG_ANNULER2.bmp");
			this.imglMainForm.Images.SetKeyName(2, "IMG_SUPPRIMER.bmp");
			this.imglMainForm.Images.SetKeyName(3, "IMG_HISTORIQUE.BMP");
			//
			// btnAnnuler
			//
			this.btnAnnuler.Cursor = System.Windows.Forms.Cursors.Arrow;
			resources.ApplyResources(this.btnAnnuler, "btnAnnuler");
			this.btnAnnuler.ImageList = this.imglMainForm;
			this.btnAnnuler.Name = "btnAnnuler";
			this.btnAnnuler.UseVisualStyleBackColor = true;
			this.btnAnnuler.Click += new System.EventHandler(this.btnAnnuler_Click);
			//
			// gbCommentaire
			//
			this.gbCommentaire.Controls.Add(this.rtxtCommentaire);
			resources.ApplyResources(this.gbCommentaire, "gbCommentaire");
			this.gbCommentaire.Name = "gbCommentaire";
			this.gbCommentaire.TabStop = false;
			//
			// rtxtCommentaire
			//
			this.rtxtCommentaire.BackColor = System.Drawing.Color.Khaki;
			this.rtxtCommentaire.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.rtxtCommentaire, "rtxtCommentaire");
			this.rtxtCommentaire.Name = "rtxtCommentaire";
			//
			// btnErreurs
			//
			resources.ApplyResources(this.btnErreurs, "btnErreurs");
			this.btnErreurs.ImageList = this.imglMainForm;
			this.btnErreurs.Name = "btnErreurs";
			this.btnErreurs.UseVisualStyleBackColor = true;
			this.btnErreurs.Click += new System.EventHandler(this.btnErreurs_Click);
			//
			// btnHistorique
			//
			resources.ApplyResources(this.btnHistorique, "btnHistorique");
			this.btnHistorique.ImageList = this.imglMainForm;
			this.btnHistorique.Name = "btnHistorique";
			this.btnHistorique.UseVisualStyleBackColor = true;
			this.btnHistorique.Click += new System.EventHandler(this.btnHistorique_Click);
			//
			// tcEntete
			//
			this.tcEntete.Controls.Add(this.tpAgent);
			this.tcEntete.Controls.Add(this.tpeCDF);
			resources.ApplyResources(this.tcEntete, "tcEntete");
			this.tcEntete.Name = "tcEntete";
			this.tcEntete.SelectedIndex = 0;
			//
			// tpAgent
			//
			this.tpAgent.Controls.Add(this.cbAjoutReference);
			this.tpAgent.Controls.Add(this.cmbLangueDocument);
			this.tpAgent.Controls.Add(this.txtMatriculeAgent);
			this.tpAgent.Controls.Add(this.lblLangueDocument);
			this.tpAgent.Controls.Add(this.lblMatriculeAgent);
			this.tpAgent.Controls.Add(this.lblNumeroTVAAgent);
			this.tpAgent.Controls.Add(this.txtNumeroTVAAgent);
			this.tpAgent.Controls.Add(this.txtNumeroRCSAgent);
			this.tpAgent.Controls.Add(this.lblNumeroRCSAgent);
			resources.ApplyResources(this.tpAgent, "tpAgent");
			this.tpAgent.Name = "tpAgent";
			this.tpAgent.UseVisualStyleBackColor = true;
			//
			// cbAjoutReference
			//
			resources.ApplyResources(this.cbAjoutReference, "cbAjoutReference");
			this.cbAjoutReference.Checked = true;
			this.cbAjoutReference.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbAjoutReference.Name = "cbAjoutReference";
			this.cbAjoutReference.UseVisualStyleBackColor = true;
			//
			// cmbLangueDocument
			//
			this.cmbLangueDocument.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbLangueDocument.FormattingEnabled = true;
			resources.ApplyResources(this.cmbLangueDocument, "cmbLangueDocument");
			this.cmbLangueDocument.Name = "cmbLangueDocument";
			//
			// txtMatriculeAgent
			//
			this.txtMatriculeAgent.BackColor = System.Drawing.Color.LightGray;
			this.txtMatriculeAgent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.txtMatriculeAgent, "txtMatriculeAgent");
			this.txtMatriculeAgent.Name = "txtMatriculeAgent";
			this.txtMatriculeAgent.ReadOnly = true;
			//
			// lblLangueDocument
			//
			resources.ApplyResources(this.lblLangueDocument, "lblLangueDocument");
			this.lblLangueDocument.Name = "lblLangueDocument";
			//
			// lblMatriculeAgent
			//
			resources.ApplyResources(this.lblMatriculeAgent, "lblMatriculeAgent");
			this.lblMatriculeAgent.Name = "lblMatriculeAgent";
			//
			// lblNumeroTVAAgent
			//
			resources.ApplyResources(this.lblNumeroTVAAgent, "lblNumeroTVAAgent");
			this.lblNumeroTVAAgent.Name = "lblNumeroTVAAgent";
			//
			// txtNumeroTVAAgent
			//
			this.txtNumeroTVAAgent.BackColor = System.Drawing.Color.LightGray;
			this.txtNumeroTVAAgent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.txtNumeroTVAAgent, "txtNumeroTVAAgent");
			this.txtNumeroTVAAgent.Name = "txtNumeroTVAAgent";
			this.txtNumeroTVAAgent.ReadOnly = true;
			//
			// txtNumeroRCSAgent
			//
			this.txtNumeroRCSAgent.BackColor = System.Drawing.Color.LightGray;
			this.txtNumeroRCSAgent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.txtNumeroRCSAgent, "txtNumeroRCSAgent");
			this.txtNumeroRCSAgent.Name = "txtNumeroRCSAgent";
			this.txtNumeroRCSAgent.ReadOnly = true;
			//
			// lblNumeroRCSAgent
			//
			resources.ApplyResources(this.lblNumeroRCSAgent, "lblNumeroRCSAgent");
			this.lblNumeroRCSAgent.Name = "lblNumeroRCSAgent";
			//
			// tpeCDF
			//
			this.tpeCDF.Controls.Add(this.rtbInfoeCDF);
			resources.ApplyResources(this.tpeCDF, "tpeCDF");
			this.tpeCDF.Name = "tpeCDF";
			this.tpeCDF.UseVisualStyleBackColor = true;
			//
			// rtbInfoeCDF
			//
			resources.ApplyResources(this.rtbInfoeCDF, "rtbInfoeCDF");
			this.rtbInfoeCDF.ForeColor = System.Drawing.Color.Blue;
			this.rtbInfoeCDF.Name = "rtbInfoeCDF";
			//
			// MainForm
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tcEntete);
			this.Controls.Add(this.btnHistorique);
			this.Controls.Add(this.btnErreurs);
			this.Controls.Add(this.gbCommentaire);
			this.Controls.Add(this.btnAnnuler);
			this.Controls.Add(this.btnValider);
			this.Controls.Add(this.pbCDFExport);
			this.Controls.Add(this.lblTempsMis);
			this.Controls.Add(this.lblResultat);
			this.Controls.Add(this.gbDefinitionPeriode);
			this.Controls.Add(this.gbChoixTypeDocument);
			this.Controls.Add(this.gbDossierSelectionne);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MainForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
			this.gbDossierSelectionne.ResumeLayout(false);
			this.gbDossierSelectionne.PerformLayout();
			this.gbChoixTypeDocument.ResumeLayout(false);
			this.gbChoixTypeDocument.PerformLayout();
			this.pnlCategorisationEntreprise.ResumeLayout(false);
			this.pnlCategorisationEntreprise.PerformLayout();
			this.gbDefinitionPeriode.ResumeLayout(false);
			this.gbDefinitionPeriode.PerformLayout();
			this.gbCommentaire.ResumeLayout(false);
			this.tcEntete.ResumeLayout(false);
			this.tpAgent.ResumeLayout(false);
			this.tpAgent.PerformLayout();
			this.tpeCDF.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		//########################################################################
		//
		// Specific Tools
		//
		//########################################################################
		#region Tools
		/// <summary>
		/// Return the current duration of the process
		/// </summary>
		/// <returns>The result</returns>
		private string GetTempsTraitement()
		{
			// Builds a localized elapsed-time text from dtDerniereDateEnreg to now. It shows only
			// some of the hour, minute and second parts, chosen by which of them are zero.
			string sMyResult = "";
			string sMySubValue = "";

			//Current datetime
			DateTime dtCurrentDateEnreg = DateTime.Now;
			// Duration() makes the span non-negative, so the parts below are never negative.
			TimeSpan tsTemps = dtCurrentDateEnreg.Subtract(dtDerniereDateEnreg);
			TimeSpan tsTotalTemps = tsTemps.Duration();

			// Hours, Minutes and Seconds are components of the span, not totals. Example: 3725
			// seconds gives 1, 2 and 5.
			int iHrs = tsTotalTemps.Hours;
			int iMins = tsTotalTemps.Minutes;
			int iSecs = tsTotalTemps.Seconds;
			sMySubValue = eCDFMainFormResources.GetString("MsgTempsMis");

			// Only when all three parts are nonzero are they all printed, e.g. "01 h 02 mn 05 s".
			if ((iHrs != 0) && (iMins != 0) && (iSecs != 0))
			{
				sMyResult = String.Format("{0} : {1:00} h {2:00} mn {3:00} s", sMySubValue, iHrs, iMins, iSecs);
			}
			else
			{
				if (iHrs == 0)
				{
					if ((iMins != 0) && (iSecs != 0))
					{
						// Under an hour with nonzero minutes and seconds, e.g. 125 s gives "02 mn
						// 05 s".
						sMyResult = String.Format("{0} : {1:00} mn {2:00} s", sMySubValue, iMins, iSecs);
					}
					else
					{
						// With zero minutes the seconds form is written, e.g. 7 s gives "07 s".
						// When seconds are also zero, the next test overwrites it with the minutes
						// form, so 120 s reads "02 mn" and zero elapsed reads "00 mn".
						if (iMins == 0)
						{
							sMyResult = String.Format("{0} : {1:00} s", sMySubValue, iSecs);
						}
						if (iSecs == 0)
						{
							sMyResult = String.Format("{0} : {1:00} mn", sMySubValue, iMins);
						}
					}
				}
				else
				{
					// With hours present and no minutes or seconds, only hours show: 3600 s gives
					// "01 h".
					if ((iMins == 0) && (iSecs == 0))
					{
						sMyResult = String.Format("{0} : {1:00} h", sMySubValue, iHrs);
					}
					else
					{
						// Exactly one of minutes or seconds is zero here. So 3605 s gives "01 h 05
						// s" and 3720 s gives "01 h 02 mn".
						if (iMins == 0)
						{
							sMyResult = String.Format("{0} : {1:00} h {2:00} s", sMySubValue, iHrs, iSecs);
						}
						if (iSecs == 0)
						{
							sMyResult = String.Format("{0} : {1:00} h {2:00} mn", sMySubValue, iHrs, iMins);
						}
					}
				}
			}
			return sMyResult;
		}
		#endregion

		//########################################################################
		//
		// Class events
		//
		//########################################################################
		#region Events
		#region Thread Cdf
		#region APP
		// This event handler updates the progress bar.
		private void TheFileWorkerForCAN_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			//Assign value to progress bar
			pbCDFExport.Value = e.ProgressPercentage;
			//Update Time
			lblTempsMis.Text = GetTempsTraitement();

			//Update Text label
			string sTitremsg = eCDFMainFormResources.GetString("MsgTraitCours");
			// Example: a report of 42 shows the localized in-progress text followed by "(42 %)
			// ...". The bar above accepts only values inside its Minimum to Maximum range.
			lblResultat.Text = String.Format("{0} ({1} %) ...", sTitremsg, e.ProgressPercentage);
		}
		#endregion
		#region T.V.A.
		// This event handler updates the progress bar.
		private void TheFileWorkerForTVA_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			//Assign value to progress bar
			pbCDFExport.Value = e.ProgressPercentage;
			//Update Time
			lblTempsMis.Text = GetTempsTraitement();

			//Update Text label
			string sTitremsg = eCDFMainFormResources.GetString("MsgTraitCours");
			// Same updates as the CAN handler, applied to the same bar and labels.
			lblResultat.Text = String.Format("{0} ({1} %) ...", sTitremsg, e.ProgressPercentage);
		}
		#endregion
		#endregion

		#region Thread completion events
		/// <summary>
		/// This event handler deals with the results of an eCDF file generation
		/// from a background thread
		/// </summary>
		/// <param name="sender">Caller ID</param>
		/// <param name="e">Event type</param>
		private void TheFileWorkerForCAN_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// Cleared first, so an errored or cancelled run leaves no list for btnErreurs_Click to
			// show.
			MyErrorsList = null;

			// First, handle the case where an exception was thrown.
			if (e.Error != null)
			{
				//Error message
				MessageBox.Show(this, string.Format(eCDFMainFormResources.GetString("MsgExportErreur"), e.Error.Message), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Error);

				// After an error the bar and elapsed time reset. lblResultat and the cursor are
				// reset at the end for every outcome.
				lblTempsMis.Text = "";
				pbCDFExport.Value = 0;
			}
			else if (e.Cancelled)
			{
				//The CDF process was cancelled
				MessageBox.Show(this, eCDFMainFormResources.GetString("MsgExportAnnule"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

				lblTempsMis.Text = "";
				pbCDFExport.Value = 0;
			}
			else
			{
				//Check existence of errors
				try
				{
					btnErreurs.Enabled = false;
					// The result is read only on normal completion. A null result or an empty
					// array leaves btnErreurs disabled, and only a nonempty array enables it. A
					// result of another type makes the cast throw, and the catch keeps the button
					// disabled with MyErrorsList still null.
					MyErrorsList = (string[])e.Result;
					if (MyErrorsList != null)
					{
						btnErreurs.Enabled = (MyErrorsList.Length != 0);
					}
				}
				catch
				{
					btnErreurs.Enabled = false;
				}

				#region Insert history data item
				// The history record reads the controls as they are now. Their containers were
				// disabled during the run, so they still hold the choices made at start. Any
				// failure in this block is swallowed, so it never prevents the success message.
				try
				{
					//What to do for a CDF file TYPE 1
					bool bMyBilan = this.cbBilan.Checked;
					bool bMyProfitPerte = this.cbProfitPerte.Checked;
					bool bMyPlanComptable = this.cbPlanComptable.Checked;

					int iMyDocType;
					try
					{
						// Falls back to type id 1 when no balance-sheet type can be read.
						iMyDocType = ((CTypeDocumentItem)this.cmbTypeDocumentBL.Items[this.cmbTypeDocumentBL.SelectedIndex]).ID;
					}
					catch
					{
						iMyDocType = 1;
					}

					int iMyExerciceType;
					try
					{
						// A year of 0 means unknown. It is then replaced by the start period's
						// Annee, or if that fails by the end period's Annee.
						iMyExerciceType = (int)this.cmbExercice.Items[this.cmbExercice.SelectedIndex];
					}
					catch
					{
						iMyExerciceType = 0;
					}

					DateTime MyPeriodedebut;
					CAccessPeriodeItem MyPeriodedebutItem = null;
					try
					{
						MyPeriodedebutItem = (CAccessPeriodeItem)this.cmbDateDebut.Items[this.cmbDateDebut.SelectedIndex];
						MyPeriodedebut = MyPeriodedebutItem.DateValeur;

						if (iMyExerciceType == 0)
						{
							iMyExerciceType = MyPeriodedebutItem.Annee;
						}
					}
					catch
					{
						// An unreadable period becomes DateTime.MinValue, which prints as day 1,
						// month 1, year 0001 in the history text.
						MyPeriodedebut = DateTime.MinValue;
					}

					DateTime MyPeriodefinal;
					CAccessPeriodeItem MyPeriodefinalItem = null;
					try
					{
						MyPeriodefinalItem = (CAccessPeriodeItem)this.cmbDateFinal.Items[this.cmbDateFinal.SelectedIndex];
						MyPeriodefinal = MyPeriodefinalItem.DateValeur;

						if (iMyExerciceType == 0)
						{
							iMyExerciceType = MyPeriodefinalItem.Annee;
						}
					}
					catch
					{
						MyPeriodefinal = DateTime.MinValue;
					}

					// A full calendar year becomes "01/01/yyyy - 31/12/yyyy" with its year. The
					// "/" in these custom formats is replaced by the current culture's date
					// separator.
					string sMyPeriode = String.Format("{0:dd/MM/yyyy}", MyPeriodedebut) + " - " + String.Format("{0:dd/MM/yyyy}", MyPeriodefinal);

					string sMyNomSociete = this.txtNomSocieteDeclarant.Text.Trim();

					//History process
					CValidHistorique myHisto = new CValidHistorique();
					// Stores the dossier, company name, type id, year, period text, destination
					// file, the three part choices and the error list, which HistoForm later shows
					// for this dossier.
					myHisto.AddInHistory(sgFileHistoMDB, sgCodeDossier, sMyNomSociete, iMyDocType, iMyExerciceType, sMyPeriode, sgGenXMLFilenameDest, bMyBilan, bMyProfitPerte, bMyPlanComptable, MyErrorsList);
				}
				catch
				{
				}
				#endregion

				//Success message
				pbCDFExport.Value = 100;

				// btnErreurs.Enabled serves here as the flag for "the run returned messages", and
				// it chooses between the two success texts.
				if (btnErreurs.Enabled == false)
				{
					MessageBox.Show(this, eCDFMainFormResources.GetString("MsgExportSucces1"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					MessageBox.Show(this, eCDFMainFormResources.GetString("MsgExportSucces2"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}

			// Reached for every outcome. It unlocks the inputs, disables cancel again and
			// refreshes the history button.
			ActivateButtonsCDF(true);
			lblResultat.Text = "";
			this.Cursor = Cursors.Default;
		}
		private void TheFileWorkerForTVA_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
		}
		#endregion
		#endregion

		//########################################################################
		//
		// Screen and button events management
		//
		//########################################################################
		#region Btn events
		private void cmbCategorieDocument_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Type combos are rebuilt only when the chosen category differs from
			// ngIDCategorieDocItem. Reselecting the same category therefore keeps the user's type
			// choices and check boxes.
			if (this.cmbCategorieDocument.SelectedIndex >= 0)
			{
				try
				{
					CCategorieDocumentItem MyCategorieDocItem = (CCategorieDocumentItem)this.cmbCategorieDocument.Items[this.cmbCategorieDocument.SelectedIndex];
					if (ngIDCategorieDocItem != MyCategorieDocItem.ID)
					{
						this.cmbTypeDocumentBL.Items.Clear();
						this.cmbTypeDocumentPP.Items.Clear();

						if (MyTypeDocumentList != null)
						{
							int iMyIndex = -1;
							bool bMySelChanged = false;
							// A category's types go into both combos in the same order, so one
							// index selects the matching type in each. With no match for
							// ngIDTypeItem nothing is selected, and btnValider_Click then stops at
							// its document-option check.
							foreach (CTypeDocumentItem myItemEl in MyTypeDocumentList)
							{
								if (myItemEl.IDCategorie == MyCategorieDocItem.ID)
								{
									if (!bMySelChanged)
									{
										iMyIndex++;
										if (myItemEl.ID == ngIDTypeItem)
										{
											//Default element
											bMySelChanged = true;
										}
									}
									this.cmbTypeDocumentBL.Items.Add(myItemEl);
									this.cmbTypeDocumentPP.Items.Add(myItemEl);
								}
							}
							if ((bMySelChanged) && (iMyIndex >= 0))
							{
								this.cmbTypeDocumentBL.SelectedIndex = iMyIndex;
								this.cmbTypeDocumentPP.SelectedIndex = iMyIndex;
							}
						}

						// Category 1 is the only category that btnValider_Click acts on. It
						// enables and checks all three parts, while every other category disables
						// and clears them. Setting Checked also raises each box's CheckedChanged
						// handler, which resyncs its type combo or the comment group.
						if (MyCategorieDocItem.ID == 1)
						{
							//Bilan, profit or foe eCDF
							cbBilan.Enabled = true;
							cbBilan.Checked = true;

							cbProfitPerte.Enabled = true;
							cbProfitPerte.Checked = true;

							cbPlanComptable.Enabled = true;
							cbPlanComptable.Checked = true;

							cmbTypeDocumentBL.Enabled = true;
							cmbTypeDocumentPP.Enabled = true;
						}
						else
						{
							//Disable
							cbBilan.Enabled = false;
							cbBilan.Checked = false;

							cbProfitPerte.Enabled = false;
							cbProfitPerte.Checked = false;

							cbPlanComptable.Enabled = false;
							cbPlanComptable.Checked = false;

							cmbTypeDocumentBL.Enabled = false;
							cmbTypeDocumentPP.Enabled = false;
						}

						// Stored only after a complete rebuild. An exception inside the try leaves
						// the old id, so the next selection tries again.
						ngIDCategorieDocItem = MyCategorieDocItem.ID;
					}
				}
				catch
				{
				}
			}
		}
		private void cmbExercice_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.cmbExercice.SelectedIndex >= 0)
			{
				try
				{
					int iMyExerciceEl = (int)this.cmbExercice.Items[this.cmbExercice.SelectedIndex];
					// Rebuilds when no year has been applied yet (0 or -1) or a different year is
					// chosen. Reselecting the applied year keeps the user's date choices.
					if ((ngExerciceSelection <= 0) || (ngExerciceSelection != iMyExerciceEl))
					{
						this.cmbDateDebut.Items.Clear();
						this.cmbDateFinal.Items.Clear();

						//Date debut
						bool bMySelChangedDebut = false;
						// Periods whose Annee equals the year are added in the cached order. A
						// year without periods leaves the combo empty, and btnValider_Click then
						// stops on the missing date. Any exception here is swallowed by the catch
						// below.
						foreach (CAccessPeriodeItem myItemEl in MyDateDebutList)
						{
							if (myItemEl.Annee == iMyExerciceEl)
							{
								this.cmbDateDebut.Items.Add(myItemEl);
								bMySelChangedDebut = true;
							}
						}

						//Date final
						bool bMySelChangedFinal = false;
						foreach (CAccessPeriodeItem myItemEl in MyDateFinalList)
						{
							if (myItemEl.Annee == iMyExerciceEl)
							{
								this.cmbDateFinal.Items.Add(myItemEl);
								bMySelChangedFinal = true;
							}
						}

						ngExerciceSelection = iMyExerciceEl;

						// Items.Clear reset SelectedIndex to -1, so these tests pick the first
						// period of each list whenever that list is not empty.
						if ((this.cmbDateDebut.SelectedIndex < 0) && (bMySelChangedDebut == true))
						{
							this.cmbDateDebut.SelectedIndex = 0;
						}
						if ((this.cmbDateFinal.SelectedIndex < 0) && (bMySelChangedFinal == true))
						{
							this.cmbDateFinal.SelectedIndex = 0;
						}
					}
				}
				catch
				{
				}
			}
		}
		private void cbBilan_CheckedChanged(object sender, EventArgs e)
		{
			// The balance-sheet type combo is usable only while its part is requested. The next
			// two handlers apply the same rule to the profit-and-loss combo and the comment group.
			cmbTypeDocumentBL.Enabled = cbBilan.Checked;
		}
		private void cbProfitPerte_CheckedChanged(object sender, EventArgs e)
		{
			cmbTypeDocumentPP.Enabled = cbProfitPerte.Checked;
		}
		private void cbPlanComptable_CheckedChanged(object sender, EventArgs e)
		{
			// The comment is read only when this box is checked, so its group is enabled only
			// then.
			gbCommentaire.Enabled = cbPlanComptable.Checked;
		}

		/// <summary>
		/// Switches between idle (true) and running (false). Validate and the input groups are
		/// enabled only when idle, and cancel only while running.
		/// </summary>
		private void ActivateButtonsCDF(bool _value)
		{
			this.btnValider.Enabled = _value;
			this.btnAnnuler.Enabled = (_value == false);
			this.gbCommentaire.Enabled = _value;
			this.cbAjoutReference.Enabled = _value;
			this.cmbLangueDocument.Enabled = _value;
			this.rtxtCommentaire.ReadOnly = (_value == false);
			this.gbChoixTypeDocument.Enabled = _value;
			this.gbDefinitionPeriode.Enabled = _value;
			this.txtNombreEmployesDeclarant.ReadOnly = (_value == false);
			// Runs after gbCommentaire.Enabled is set, so the group's final state follows
			// cbPlanComptable in both modes. During a run, rtxtCommentaire is made read-only
			// instead.
			cbPlanComptable_CheckedChanged(null, null);
			if (_value)
			{
				// Rechecked on each return to idle, so a history file that exists by then enables
				// the button.
				if (File.Exists(sgFileHistoMDB))
				{
					btnHistorique.Enabled = true;
				}
				else
				{
					btnHistorique.Enabled = false;
				}
			}
			else
			{
				btnHistorique.Enabled = false;
			}
		}

		private string DeleteSpaceInText(string _value, char _chartoremove = ' ')
		{
			// Removes every whitespace character, because each character trimmed to a string
			// becomes empty. If the second argument is not whitespace, it then removes every
			// occurrence of that character too. Example: "LU 1234-56" with '-' gives "LU123456".
			// With the default space, the second pass is skipped because spaces already went in
			// the first.
			string sMyResult = "";
			string sMyValue;

			//Trim
			sMyValue = _value;
			string sMyTy = "";
			foreach (char cEl in sMyValue)
			{
				sMyTy += cEl.ToString().Trim();
			}
			sMyResult = sMyTy;

			//Char to remove mgmt
			if (_chartoremove.ToString().Trim() != "")
			{
				string sMyTy2 = "";
				foreach (char cEl in sMyTy)
				{
					if (cEl != _chartoremove)
					{
						sMyTy2 += cEl.ToString().Trim();
					}
				}
				sMyResult = sMyTy2;
			}

			return sMyResult;
		}
		/// <summary>
		/// Checks one identifier set for the agent or the declarant and shows the matching
		/// localized message at the first failure. It may rewrite the RCS and VAT values through
		/// ref, so the caller's struct fields receive the substitutions.
		/// </summary>
		private bool CheckInfosSociete(TypeDestinataire tdValue, string _nummat, ref string _numrcs, ref string _numtva)
		{
			if (_numrcs == null)
			{
				_numrcs = "";
			}

			//Agent number security
			if (_nummat == "")
			{
				if (tdValue == TypeDestinataire.tdAgent)
				{
					MessageBox.Show(this, eCDFMainFormResources.GetString("MsgAgNoMat1"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					MessageBox.Show(this, eCDFMainFormResources.GetString("MsgDeclNoMat1"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				return false;
			}
			// After space removal, the matricule must have 11 or 13 characters. Only the
			// 13-character form is passed to CMatriculeCheck.validateNumMat; 11 characters pass on
			// length alone.
			if ((_nummat.Length != 11) && (_nummat.Length != 13))
			{
				if (tdValue == TypeDestinataire.tdAgent)
				{
					MessageBox.Show(this, eCDFMainFormResources.GetString("MsgAgNoMat2"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					MessageBox.Show(this, eCDFMainFormResources.GetString("MsgDeclNoMat2"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				return false;
			}
			if (_nummat.Length == 13)
			{
				if (CMatriculeCheck.validateNumMat(_nummat) == false)
				{
					if (tdValue == TypeDestinataire.tdAgent)
					{
						MessageBox.Show(this, eCDFMainFormResources.GetString("MsgAgNoMat3"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					else
					{
						MessageBox.Show(this, eCDFMainFormResources.GetString("MsgDeclNoMat3"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					return false;
				}
			}

			if (_numrcs == null)
			{
				_numrcs = "";
			}
			// An empty RCS becomes "NE" and is accepted. A nonempty value longer than 7 characters
			// is rejected, so "B123456" passes and "B1234567" fails.
			if (_numrcs == "")
			{
				_numrcs = "NE";
			}
			else
			{
				if (_numrcs.Length > 7)
				{
					if (tdValue == TypeDestinataire.tdAgent)
					{
						MessageBox.Show(this, eCDFMainFormResources.GetString("MsgAgNoRCS1"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					else
					{
						MessageBox.Show(this, eCDFMainFormResources.GetString("MsgDeclNoRCS1"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					return false;
				}
			}

			if (_numtva == null)
			{
				_numtva = "";
			}
			// VAT follows the same rule with a limit of 8. Spaces and dashes are already gone, so
			// "LU 1234-5678" arrives as "LU12345678", 10 characters, and is rejected.
			if (_numtva == "")
			{
				_numtva = "NE";
			}
			else
			{
				if (_numtva.Length > 8)
				{
					if (tdValue == TypeDestinataire.tdAgent)
					{
						MessageBox.Show(this, eCDFMainFormResources.GetString("MsgAgNoTVA1"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					else
					{
						MessageBox.Show(this, eCDFMainFormResources.GetString("MsgDeclNoTVA1"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					return false;
				}
			}

			return true;
		}

		private void btnValider_Click(object sender, EventArgs e)
		{
			// Checks run in this order: prefix, agent ids, language, declarant ids, currency,
			// category, both types, year, company-size rules, then category-specific checks before
			// the worker starts. Every failure shows a message and returns. The file counter,
			// however, advances before the category-specific checks.
			string sMyAgentPrefix = sgAgentPrefix;

			if (sMyAgentPrefix == null)
			{
				MessageBox.Show(this, eCDFMainFormResources.GetString("MsgNoPrefCDF1"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			// The prefix must be exactly 6 characters, since it opens the generated file name.
			if (sMyAgentPrefix.Length != 6)
			{
				MessageBox.Show(this, eCDFMainFormResources.GetString("MsgNoPrefCDF2"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			//CNTRibuable variables
			InfosContribuable icInfosCntrbleAgent;
			icInfosCntrbleAgent.NumeroMAT = this.DeleteSpaceInText(sgAgentNumMat);
			icInfosCntrbleAgent.NumeroRCS = this.DeleteSpaceInText(sgAgentNumRCS);
			// The agent's VAT loses dashes as well as spaces. RCS and VAT go by ref, so any "NE"
			// substitution lands in the struct.
			icInfosCntrbleAgent.NumeroTVA = this.DeleteSpaceInText(sgAgentNumTVA, '-');
			if (this.CheckInfosSociete(TypeDestinataire.tdAgent, icInfosCntrbleAgent.NumeroMAT, ref icInfosCntrbleAgent.NumeroRCS, ref icInfosCntrbleAgent.NumeroTVA) == false)
			{
				return;
			}

			//Language of the eCDF declaration
			string sLangueDoc = "";
			CLangueDocumentItem myLangueDocumentItem = null;
			if (this.cmbLangueDocument.SelectedIndex >= 0)
			{
				try
				{
					myLangueDocumentItem = (CLangueDocumentItem)this.cmbLangueDocument.Items[this.cmbLangueDocument.SelectedIndex];
					sLangueDoc = myLangueDocumentItem.Code;
				}
				catch
				{
					myLangueDocumentItem = null;
				}
			}
			// Falls back to the default language code when nothing usable is selected or the
			// item's code is empty.
			if ((myLangueDocumentItem == null) || (sLangueDoc == ""))
			{
				sLangueDoc = sgCodeLangueDefaut;
			}

			//CNTRibuable variables
			InfosContribuable icInfosCntrbleDeclarant;
			icInfosCntrbleDeclarant.NumeroMAT = this.DeleteSpaceInText(this.txtMatriculeDeclarant.Text);
			icInfosCntrbleDeclarant.NumeroRCS = this.DeleteSpaceInText(this.txtNumeroRCSDeclarant.Text);
			// Declarant values come from the read-only text boxes filled by the constructor,
			// cleaned the same way as the agent's.
			icInfosCntrbleDeclarant.NumeroTVA = this.DeleteSpaceInText(this.txtNumeroTVADeclarant.Text, '-');
			if (this.CheckInfosSociete(TypeDestinataire.tdDeclarant, icInfosCntrbleDeclarant.NumeroMAT, ref icInfosCntrbleDeclarant.NumeroRCS, ref icInfosCntrbleDeclarant.NumeroTVA) == false)
			{
				return;
			}

			//Currency
			string sMyCodeDevise = this.txtCodeDeviseDeclarant.Text.Trim();
			if (sMyCodeDevise.Length == 0)
			{
				MessageBox.Show(this, eCDFMainFormResources.GetString("MsgNoDevise1"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			//Category of the document (bilan, declaration, intracom, TVA...)
			CCategorieDocumentItem myCategorieDocItem = null;
			if (this.cmbCategorieDocument.SelectedIndex >= 0)
			{
				try
				{
					myCategorieDocItem = (CCategorieDocumentItem)this.cmbCategorieDocument.Items[this.cmbCategorieDocument.SelectedIndex];
				}
				catch
				{
					myCategorieDocItem = null;
				}
			}
			if (myCategorieDocItem == null)
			{
				MessageBox.Show(this, eCDFMainFormResources.GetString("MsgCategorieDocument"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			//Type document
			CTypeDocumentItem myTypeDocumentBLItem = null;
			if (this.cmbTypeDocumentBL.SelectedIndex >= 0)
			{
				try
				{
					myTypeDocumentBLItem = (CTypeDocumentItem)this.cmbTypeDocumentBL.Items[this.cmbTypeDocumentBL.SelectedIndex];
				}
				catch
				{
					myTypeDocumentBLItem = null;
				}
			}
			CTypeDocumentItem myTypeDocumentPPItem = null;
			if (this.cmbTypeDocumentPP.SelectedIndex >= 0)
			{
				try
				{
					myTypeDocumentPPItem = (CTypeDocumentItem)this.cmbTypeDocumentPP.Items[this.cmbTypeDocumentPP.SelectedIndex];
				}
				catch
				{
					myTypeDocumentPPItem = null;
				}
			}
			// Both type combos need a selection, even when their part is unchecked.
			if ((myTypeDocumentBLItem == null) || (myTypeDocumentPPItem == null))
			{
				MessageBox.Show(this, eCDFMainFormResources.GetString("MsgOptionDocument"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			//Exercice fiscal
			int iMyExerciceType = 0;
			if (this.cmbExercice.SelectedIndex >= 0)
			{
				try
				{
					iMyExerciceType = (int)this.cmbExercice.Items[this.cmbExercice.SelectedIndex];
				}
				catch
				{
					iMyExerciceType = 0;
				}
			}
			if (iMyExerciceType <= 0)
			{
				MessageBox.Show(this, eCDFMainFormResources.GetString("MsgExerFiscal"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			//Category of the company
			ECategorisationEntreprise tCategorisationEntreprise = ECategorisationEntreprise.eceUndefined;
			// Company size is required only from 2020 on, and rbPetiteEntreprise maps to
			// eceNonMicroEntreprise. For earlier years the size stays eceUndefined and none of the
			// size rules below apply.
			if (iMyExerciceType >= 2020)
			{
				if (this.rbDispenseBilan.Checked)
				{
					tCategorisationEntreprise = ECategorisationEntreprise.eceDispenseBilan;
				}
				else if (this.rbGrandeEntreprise.Checked)
				{
					tCategorisationEntreprise = ECategorisationEntreprise.eceGrandeEntreprise;
				}
				else if (this.rbMoyenneEntreprise.Checked)
				{
					tCategorisationEntreprise = ECategorisationEntreprise.eceMoyenneEntreprise;
				}
				else if (this.rbPetiteEntreprise.Checked)
				{
					tCategorisationEntreprise = ECategorisationEntreprise.eceNonMicroEntreprise;
				}
				if (tCategorisationEntreprise == ECategorisationEntreprise.eceUndefined)
				{
					MessageBox.Show(this, eCDFMainFormResources.GetString("MsgCatCompanyUndefined"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}

				if (tCategorisationEntreprise == ECategorisationEntreprise.eceDispenseBilan)
				{
					// An exempt company may request neither the balance sheet nor the
					// profit-and-loss part.
					if ((this.cbBilan.Checked == true) || (this.cbProfitPerte.Checked == true))
					{
						MessageBox.Show(this, eCDFMainFormResources.GetString("MsgBalSheetProfitExempt"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return;
					}
				}

				//Check of the standard complete balance sheet or reduced balance sheet
				if (tCategorisationEntreprise == ECategorisationEntreprise.eceGrandeEntreprise)
				{
					//Balance sheet, profit and loss account and complete balance sheet
					if (this.cbBilan.Checked == false)
					{
						MessageBox.Show(this, eCDFMainFormResources.GetString("MsgMustDefineBalanceSheet"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return;
					}
					else
					{
						// A large company needs both parts checked, each with type id 1. A medium
						// one needs balance-sheet type id 1 and any profit-and-loss type, and a
						// small one only needs both parts checked.
						if (myTypeDocumentBLItem.ID != 1)
						{
							MessageBox.Show(this, eCDFMainFormResources.GetString("MsgCheckCompleteBalanceSheet"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							return;
						}
					}
					if (this.cbProfitPerte.Checked == false)
					{
						MessageBox.Show(this, eCDFMainFormResources.GetString("MsgMustDefineProfitLoss"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return;
					}
					else
					{
						if (myTypeDocumentPPItem.ID != 1)
						{
							MessageBox.Show(this, eCDFMainFormResources.GetString("MsgCheckCompleteProfitLoss"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							return;
						}
					}
				}
				//Check of the benelux standard balance sheet, profit and loss_perte account
				if (tCategorisationEntreprise == ECategorisationEntreprise.eceMoyenneEntreprise)
				{
					//Balance sheet, profit and loss and complete balance sheet
					if (this.cbBilan.Checked == false)
					{
						MessageBox.Show(this, eCDFMainFormResources.GetString("MsgMustDefineBalanceSheet"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return;
					}
					else
					{
						if (myTypeDocumentBLItem.ID != 1)
						{
							MessageBox.Show(this, eCDFMainFormResources.GetString("MsgCheckCompleteBalanceSheet"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							return;
						}
					}
					if (this.cbProfitPerte.Checked == false)
					{
						MessageBox.Show(this, eCDFMainFormResources.GetString("MsgMustDefineProfitLoss"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return;
					}
				}
				//Check of the benelux standard abridged balance sheet, profit and loss_perte account
				if (tCategorisationEntreprise == ECategorisationEntreprise.eceNonMicroEntreprise)
				{
					//Balance sheet, profit and loss
					if (this.cbBilan.Checked == false)
					{
						MessageBox.Show(this, eCDFMainFormResources.GetString("MsgMustDefineBalanceSheet"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return;
					}
					if (this.cbProfitPerte.Checked == false)
					{
						MessageBox.Show(this, eCDFMainFormResources.GetString("MsgMustDefineProfitLoss"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return;
					}
				}
			}

			CAccessPeriodeItem myItemPeriodeDebut = null;
			CAccessPeriodeItem myItemPeriodeFinal = null;

			// The counter cycles 1 to 99, so names built within the same second still differ. The
			// name is the 6-character prefix, "X", 8 date digits, "T", 6 time digits and 2 counter
			// digits: 24 characters before ".xml" is added.
			ngFilesCompteur = ngFilesCompteur + 1;
			if (ngFilesCompteur > 99)
			{
				ngFilesCompteur = 1;
			}

			//Xml generated document taxonomy file name
			string MyxmlFileName = sMyAgentPrefix + "X" + String.Format("{0:yyyyMMdd}", DateTime.Now) + "T" + String.Format("{0:HHmmss}", DateTime.Now) + String.Format("{0:00}", ngFilesCompteur);

			// Only category 1 does anything. Any other category reaches default and returns
			// without a message.
			int pbDeclTypeCat = myCategorieDocItem.ID;
			switch (pbDeclTypeCat)
			{
				case 1:		//Bildan, profit and loss account
					{
						bool bMyInsertReferences = false;

						bool bMyBilan = this.cbBilan.Checked;
						bool bMyProfitPerte = this.cbProfitPerte.Checked;
						bool bMyPlanComptable = this.cbPlanComptable.Checked;
						bMyInsertReferences = this.cbAjoutReference.Checked;
						string sMyBilanTypeDesc = "";
						string sMyProfitPerteTypeDesc = "";
						// The same type on both parts produces plain "Option" labels, otherwise BL
						// and PP labels. These texts are only used by the error dialog.
						if (myTypeDocumentBLItem.ID == myTypeDocumentPPItem.ID)
						{
							sMyBilanTypeDesc = " --> [Option = " + myTypeDocumentBLItem.Description + "]";
							sMyProfitPerteTypeDesc = " --> [Option = " + myTypeDocumentPPItem.Description + "]";
						}
						else
						{
							sMyBilanTypeDesc = " --> [Option BL = " + myTypeDocumentBLItem.Description + "]";
							sMyProfitPerteTypeDesc = " --> [Option PP = " + myTypeDocumentPPItem.Description + "]";
						}

						//Does something to do
						if ((bMyBilan == false) && (bMyProfitPerte == false) && (bMyPlanComptable == false))
						{
							MessageBox.Show(this, eCDFMainFormResources.GetString("MsgTypeDocument"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							return;
						}

						//Database of the eCDF structures for the financial year
						int iMyVersionCAN = 0;
						string sMyComm = "";
						// Year to version and database file: 2011 maps to 1000 and 2012 to 1250,
						// both on the 2011 file. 2013 maps to 1500. 2014 and 2015 map to 1750 on
						// the 2014 file. 2016 maps to 2000 on its own file, and 2017 to 2019 map
						// to 2000 on the 2017 file. 2020 and later map to 2250 on the 2020 file.
						// Years before 2011 leave sMyComm empty.
						if (iMyExerciceType >= 2011)
						{
							switch (iMyExerciceType)
							{
								case 2011:
									{
										iMyVersionCAN = 1000;
										sMyComm = Path.Combine(sgPathAccessMDB, "eCDFBDD-2011.MDB");
										break;
									}
								case 2012:
									{
										iMyVersionCAN = 1250;
										sMyComm = Path.Combine(sgPathAccessMDB, "eCDFBDD-2011.MDB");
										break;
									}
								case 2013:
									{
										iMyVersionCAN = 1500;
										sMyComm = Path.Combine(sgPathAccessMDB, "eCDFBDD-2013.MDB");
										break;
									}
								case 2014:
									{
										iMyVersionCAN = 1750;
										sMyComm = Path.Combine(sgPathAccessMDB, "eCDFBDD-2014.MDB");
										break;
									}
								case 2015:
									{
										iMyVersionCAN = 1750;
										sMyComm = Path.Combine(sgPathAccessMDB, "eCDFBDD-2014.MDB");
										break;
									}
								case 2016:
									{
										iMyVersionCAN = 2000;
										sMyComm = Path.Combine(sgPathAccessMDB, "eCDFBDD-2016.MDB");
										break;
									}
								case 2017:
									{
										iMyVersionCAN = 2000;
										sMyComm = Path.Combine(sgPathAccessMDB, "eCDFBDD-2017.MDB");
										break;
									}
								case 2018:
									{
										iMyVersionCAN = 2000;
										sMyComm = Path.Combine(sgPathAccessMDB, "eCDFBDD-2017.MDB");
										break;
									}
								case 2019:
									{
										iMyVersionCAN = 2000;
										sMyComm = Path.Combine(sgPathAccessMDB, "eCDFBDD-2017.MDB");
										break;
									}
								case 2020:
									{
										iMyVersionCAN = 2250;
										sMyComm = Path.Combine(sgPathAccessMDB, "eCDFBDD-2020.MDB");
										break;
									}
								default:
									{
										iMyVersionCAN = 2250;
										sMyComm = Path.Combine(sgPathAccessMDB, "eCDFBDD-2020.MDB");
										break;
									}
							}
						}
						// Stops when no file applies to the year or the chosen file is missing
						// under sgPathAccessMDB.
						if ((sMyComm == "") || (File.Exists(sMyComm) == false))
						{
							MessageBox.Show(this, eCDFMainFormResources.GetString("MsgMDbNotFound"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							return;
						}

						//Accounts from access
						CAccessPeriodeItem MyPeriodedebut;
						CAccessPeriodeItem MyPeriodefinal;

						myItemPeriodeDebut = null;
						if (this.cmbDateDebut.SelectedIndex >= 0)
						{
							try
							{
								myItemPeriodeDebut = (CAccessPeriodeItem)this.cmbDateDebut.Items[this.cmbDateDebut.SelectedIndex];
							}
							catch
							{
								myItemPeriodeDebut = null;
							}
						}
						if (myItemPeriodeDebut == null)
						{
							MessageBox.Show(this, eCDFMainFormResources.GetString("MsgDateDebut"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							return;
						}

						myItemPeriodeFinal = null;
						if (this.cmbDateFinal.SelectedIndex >= 0)
						{
							try
							{
								myItemPeriodeFinal = (CAccessPeriodeItem)this.cmbDateFinal.Items[this.cmbDateFinal.SelectedIndex];
							}
							catch
							{
								myItemPeriodeFinal = null;
							}
						}
						if (myItemPeriodeFinal == null)
						{
							MessageBox.Show(this, eCDFMainFormResources.GetString("MsgDateFinal"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							return;
						}
						// The end may equal the start but not precede it.
						if (myItemPeriodeFinal.DateValeur < myItemPeriodeDebut.DateValeur)
						{
							MessageBox.Show(this, eCDFMainFormResources.GetString("MsgCompDatesDF1"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							return;
						}

						MyPeriodedebut = myItemPeriodeDebut;
						MyPeriodefinal = myItemPeriodeFinal;

						// The start must be on or after 1 January 2011, and the next test requires
						// the end to be on or after 31 December 2011.
						if (MyPeriodedebut.DateValeur < new DateTime(2011, 1, 1))
						{
							//Display en error message because the taxonomy class starts in 2011
							MessageBox.Show(this, eCDFMainFormResources.GetString("MsgCompDatesDF2"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							return;
						}
						if (MyPeriodefinal.DateValeur < new DateTime(2011, 12, 31))
						{
							//Display en error message because the taxonomy class ends in 2011
							MessageBox.Show(this, eCDFMainFormResources.GetString("MsgCompDatesDF3"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							return;
						}

						//Header
						string sMyCommentaire = "";
						if (bMyPlanComptable)
						{
							// The comment is sent only when the chart-of-accounts part is
							// requested. For an exempt company from 2020 it must be nonempty, so
							// such a run also needs cbPlanComptable checked.
							sMyCommentaire = rtxtCommentaire.Text.Trim();
						}

						//Check comment
						if (tCategorisationEntreprise == ECategorisationEntreprise.eceDispenseBilan)
						{
							if (iMyExerciceType >= 2020)
							{
								if (sMyCommentaire == "")
								{
									MessageBox.Show(this, eCDFMainFormResources.GetString("MsgExemptionReason"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
									return;
								}
							}
						}

						int iMyNbreEmployes = 0;
						try
						{
							// Empty or out-of-range text gives 0 employees.
							iMyNbreEmployes = Int32.Parse(txtNombreEmployesDeclarant.Text);
						}
						catch
						{
							iMyNbreEmployes = 0;
						}

						//Thread to create the eCDF file
						if (TheFileWorkerForCAN.IsBusy != true)
						{
							#region eCDF Document
							pbCDFExport.Value = 0;

							// The destination sits under sgDestDirectory and the working path
							// under sgTempDirectory. The destination is also kept for the history
							// record.
							string MygeneXmlFileName = MyxmlFileName + ".xml";
							string MygeneXmlFileNameDest = Path.Combine(sgDestDirectory, MygeneXmlFileName);
							string MygeneXmlFileNamePath = Path.Combine(sgTempDirectory, MygeneXmlFileName);
							sgGenXMLFilenameDest = MygeneXmlFileNameDest;

							try
							{
								// Uses an animated cursor from the startup folder, or the wait
								// cursor on any failure. The completion handler restores the
								// default cursor.
								this.Cursor = AdvancedCursors.Create(ngIDLangue, Path.Combine(Application.StartupPath, "eCDFCursor.ani"));
							}
							catch
							{
								this.Cursor = Cursors.WaitCursor;
							}
							MyErrorsList = null;
							// The agent and declarant values are struct copies carrying the
							// cleaned identifiers and any "NE" substitutions. The comment is empty
							// unless cbPlanComptable was checked.
							TheFileWorkerForCAN.RunWorkerAsync(new CParamsCDF_CAN(
								myItemPeriodeDebut,
								myItemPeriodeFinal,
								MydbiTypeOfDb,
								MyiciInfoOfComm,
								MyiciInfoOfData,
								iMyExerciceType,
								ngIDLangue,
								iMyVersionCAN,
								myTypeDocumentBLItem.ID,
								myTypeDocumentPPItem.ID,
								bMyBilan,
								bMyProfitPerte,
								bMyPlanComptable,
								sMyComm,
								MygeneXmlFileNameDest,
								MygeneXmlFileNamePath,
								MyxmlFileName,
								icInfosCntrbleAgent,
								icInfosCntrbleDeclarant,
								sLangueDoc,
								sMyCodeDevise,
								sMyCommentaire,
								iMyNbreEmployes,
								bMyInsertReferences,
								tCategorisationEntreprise,
								bgConsolidation
								));

							// Locks the inputs after the start and resets the status display. It
							// then records the start time and the option texts for the error
							// dialog.
							ActivateButtonsCDF(false);
							btnErreurs.Enabled = false;
							lblTempsMis.Text = "";
							dtDerniereDateEnreg = DateTime.Now;
							sgTypeDocDisplayBL = sMyBilanTypeDesc;
							sgTypeDocDisplayPP = sMyProfitPerteTypeDesc;
							lblResultat.Text = eCDFMainFormResources.GetString("MsgTraitCours") + "...";
							#endregion
						}
						break;
					}
				default:	//By defaut no entry
					{
						break;
					}
			}
		}
		private void btnAnnuler_Click(object sender, EventArgs e)
		{
			// Cancellation is offered only when category 1 is loaded and the worker supports it.
			// The question appears only after both checks pass. CancelAsync only requests a stop,
			// and the completion handler then reports the cancellation.
			if (ngIDCategorieDocItem == 1)
			{
				//Balance sheet, profit and loss account
				if ((TheFileWorkerForCAN.WorkerSupportsCancellation == true) &&
					(MessageBox.Show(this, eCDFMainFormResources.GetString("MsgDemandAnnule"), @"eCDFCompta", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes))
				{
					// Cancel the asynchronous operation.
					this.TheFileWorkerForCAN.CancelAsync();
				}
			}
		}
		private void btnErreurs_Click(object sender, EventArgs e)
		{
			// Shows the last run's messages modally with that run's option texts. Nothing happens
			// when there is no list.
			if (MyErrorsList != null)
			{
				using (ErrorsForm myErrorView = new ErrorsForm(ngIDLangue, sgTypeDocDisplayBL, sgTypeDocDisplayPP, MyErrorsList))
				{
					myErrorView.ShowDialog();
				}
			}
		}
		private void btnHistorique_Click(object sender, EventArgs e)
		{
			// Opens the history of this dossier from the history database, modally.
			using (HistoForm myHistoView = new HistoForm(ngIDLangue, sgCodeDossier, sgFileHistoMDB))
			{
				myHistoView.ShowDialog();
			}
		}

		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (TheFileWorkerForCAN != null)
			{
				//CAN file is busy
				if (TheFileWorkerForCAN != null)
				{
					// Closing is refused with a message while a run is in progress.
					if (TheFileWorkerForCAN.IsBusy == true)
					{
						MessageBox.Show(this, eCDFMainFormResources.GetString("MsgFermerForm"), @"eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						e.Cancel = true;
					}
				}
			}
		}
		/// <summary>
		/// Disposes the worker, then ends the whole application, so closing this form closes
		/// everything.
		/// </summary>
		private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (TheFileWorkerForCAN != null)
			{
				//CAN
				TheFileWorkerForCAN.Dispose();
			}

			//Close application
			Application.Exit();
		}

		private void lblAdresseDeclarant_Click(object sender, EventArgs e)
		{

		}
		/// <summary>
		/// Only digits and control keys such as Backspace reach the employee-count box.
		/// </summary>
		private void txtNombreEmployesDeclarant_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Allow only digits and control characters.
			e.Handled = !(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar));
		}
		#endregion
	}
	#endregion

}
