/*
 * Shows a modal dialog that lets the user pick one accounting dossier code from a supplied list.
 * The constructor localizes the captions (2 German, 3 English, otherwise French) and fills a
 * drop-down that accepts only list items. Choosing an item stores its text, and the load button
 * closes the dialog with OK only once something is selected. The cancel button or Escape closes it
 * with Cancel, and the caller reads CodeDossier after ShowDialog returns.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;


namespace eCDFCompta
{
    public partial class SelectDossierForm : Form
    {
        private String _codedossier;

        private readonly int ngIDLangue;

        public SelectDossierForm(int _idlangue, string[] _societelist)
        {
            InitializeComponent();
            
            switch (_idlangue)
            {
                case 2:
                    btnAnnuler.Text = "Abbrechen";
                    btnChargement.Text = "Ladung...";
                    this.Text = "Die Auswahl eines Accounting-Datei...";
                    break;

                case 3:
                    btnAnnuler.Text = "Cancel";
                    btnChargement.Text = "Loading...";
                    this.Text = "Selecting an accounting file";
                    break;

                default:
                    btnAnnuler.Text = "Annuler";
                    btnChargement.Text = "Chargement...";
                    this.Text = "Sélection d'un dossier comptable...";
                    break;
            }
            
            ngIDLangue = _idlangue;
            _codedossier = "";
            foreach (string item in _societelist)
            {
                cmbCodeDossier.Items.Add(item);
            }
            ActiveControl = btnAnnuler;
        }

        public String CodeDossier
        {
            
            // Returns the stored selection only when the dialog ended with OK; any other result
            // yields "", so a cancelled dialog never hands back an earlier pick.
            get { return (DialogResult == DialogResult.OK) ? _codedossier : ""; }
            
        }
        
        private void btnChargement_Click(object sender, EventArgs e)
        {
            // With no selection, the dialog stays open and shows a localized prompt; DialogResult
            // is left unset, so the modal dialog does not close.
            if (cmbCodeDossier.SelectedIndex < 0)
            {
                _codedossier = "";

                string MessageErreurSelection = "";

                switch (ngIDLangue)
                {
                    case 2:
                        MessageErreurSelection = "Bitte wählen Sie ein Accounting-Datei!";
                        break;

                    case 3:
                        MessageErreurSelection = "Please select an accounting file!";
                        break;

                    default:
                        MessageErreurSelection = "Veuillez choisir un dossier comptable!";
                        break;
                }
                MessageBox.Show(this, MessageErreurSelection, "eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Setting DialogResult closes the modal dialog and makes ShowDialog return OK.
            DialogResult = DialogResult.OK;
        }

        private void btnAnnuler_Click(object sender, EventArgs e)
        {
            _codedossier = "";
            DialogResult = DialogResult.Cancel;
        }

        private void cmbCodeDossier_SelectedIndexChanged(object sender, EventArgs e)
        {
            _codedossier = cmbCodeDossier.SelectedItem.ToString();
        }
    }
}
