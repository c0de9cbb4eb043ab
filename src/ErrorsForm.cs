/*
 * Shows a list of error messages in a fixed dialog and lets the user save them to a text file. The
 * constructor sets the title by language, appends the display options, fills the list box and
 * enables export once at least one message has been added. The export handler writes each list
 * item as one line to a file the user chooses, and OK closes the form.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace eCDFCompta
{
    /// <summary>
    /// ErrorsForm Class.
    /// </summary>
    public class ErrorsForm : Form
    {
        private System.ComponentModel.IContainer components;
        private ListBox lbErreurs;
        private Button btnOK;
        private Button btnExport;

        /// <summary>
        /// Constructor
        /// </summary>
        public ErrorsForm(int _idlangue, string _optiondisplaybl, string _optiondisplaypp, string[] _errorslist)
        {
            InitializeComponent();

            // Language 2 or 3 replaces the title; any other value keeps the default set in
            // InitializeComponent, so that call must come first.
            switch (_idlangue)
            {
                case 2:
                    this.Text = "Liste der Fehler";
                    break;
                case 3:
                    this.Text = "List of errors";
                    break;
            }

            // Equal options are appended once, different ones are joined by a comma; for example
            // "A" and "B" append "A,B" directly after the title with no separator.
            if (_optiondisplaybl == _optiondisplaypp)
            {
                this.Text += _optiondisplaybl;
            }
            else
            {
                this.Text += _optiondisplaybl + "," + _optiondisplaypp;
            }

            // Errors
            lbErreurs.Items.Clear();
            foreach (string s in _errorslist)
            {
                lbErreurs.Items.Add(s);
                // With an empty array the loop never runs, so export stays disabled as set in
                // InitializeComponent.
                if (btnExport.Enabled == false)
                {
                    btnExport.Enabled = true;
                }
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog opd = new SaveFileDialog())
            {
                opd.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                opd.Filter = "Text files (*.txt)|*.txt";
                if (opd.ShowDialog() == DialogResult.OK)
                {
                    // Declared outside the try so that finally can close the writer even when a
                    // write fails; if opening fails it stays null and nothing is closed.
                    StreamWriter _stream = null;
                    try
                    {
                        _stream = new StreamWriter(opd.FileName);
                        for (int i = 0; i < lbErreurs.Items.Count; i++)
                        {
                            _stream.WriteLine(Convert.ToString(lbErreurs.Items[i]));
                        }
                        MessageBox.Show(this, "Enregistrement du fichier: OK.", "eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this, ex.Message, "eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        if (_stream != null)
                        {
                            _stream.Close();
                        }
                    }
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Export starts disabled, and the constructor's loop is what turns it on.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbErreurs = new ListBox();
            this.btnOK = new Button();
            this.btnExport = new Button();
            this.SuspendLayout();
            // 
            // lbErreurs
            // 
            this.lbErreurs.Dock = DockStyle.Top;
            this.lbErreurs.FormattingEnabled = true;
            this.lbErreurs.Location = new Point(0, 0);
            this.lbErreurs.Name = "lbErreurs";
            this.lbErreurs.Size = new Size(489, 264);
            this.lbErreurs.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new Point(383, 271);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(100, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnExport
            // 
            this.btnExport.Enabled = false;
            this.btnExport.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnExport.Location = new Point(271, 271);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new Size(100, 25);
            this.btnExport.TabIndex = 2;
            this.btnExport.Text = "-> Text";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new EventHandler(this.btnExport_Click);
            // 
            // ErrorsForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(489, 301);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lbErreurs);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ErrorsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Liste des erreurs";
            this.ResumeLayout(false);
        }
    }
}
