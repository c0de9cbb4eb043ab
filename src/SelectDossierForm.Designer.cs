namespace eCDFCompta
{
    partial class SelectDossierForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.cmbCodeDossier = new System.Windows.Forms.ComboBox();
            this.btnChargement = new System.Windows.Forms.Button();
            this.btnAnnuler = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cmbCodeDossier
            // 
            this.cmbCodeDossier.BackColor = System.Drawing.Color.Khaki;
            this.cmbCodeDossier.DropDownHeight = 125;
            this.cmbCodeDossier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCodeDossier.FormattingEnabled = true;
            this.cmbCodeDossier.IntegralHeight = false;
            this.cmbCodeDossier.Location = new System.Drawing.Point(20, 23);
            this.cmbCodeDossier.Name = "cmbCodeDossier";
            this.cmbCodeDossier.Size = new System.Drawing.Size(245, 21);
            this.cmbCodeDossier.TabIndex = 0;
            this.cmbCodeDossier.SelectedIndexChanged += new System.EventHandler(this.cmbCodeDossier_SelectedIndexChanged);
            // 
            // btnChargement
            // 
            this.btnChargement.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnChargement.Location = new System.Drawing.Point(20, 68);
            this.btnChargement.Name = "btnChargement";
            this.btnChargement.Size = new System.Drawing.Size(100, 30);
            this.btnChargement.TabIndex = 1;
            this.btnChargement.Text = "Chargement...";
            this.btnChargement.UseVisualStyleBackColor = true;
            this.btnChargement.Click += new System.EventHandler(this.btnChargement_Click);
            // 
            // btnAnnuler
            // 
            this.btnAnnuler.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnAnnuler.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnAnnuler.Location = new System.Drawing.Point(165, 68);
            this.btnAnnuler.Name = "btnAnnuler";
            this.btnAnnuler.Size = new System.Drawing.Size(100, 30);
            this.btnAnnuler.TabIndex = 2;
            this.btnAnnuler.Text = "Annuler";
            this.btnAnnuler.UseVisualStyleBackColor = true;
            this.btnAnnuler.Click += new System.EventHandler(this.btnAnnuler_Click);
            // 
            // SelectDossierForm
            // 
            this.AcceptButton = this.btnChargement;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnAnnuler;
            this.ClientSize = new System.Drawing.Size(284, 114);
            this.Controls.Add(this.btnAnnuler);
            this.Controls.Add(this.btnChargement);
            this.Controls.Add(this.cmbCodeDossier);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectDossierForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Sélection d'un dossier comptable...";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbCodeDossier;
        private System.Windows.Forms.Button btnChargement;
        private System.Windows.Forms.Button btnAnnuler;
    }
}
