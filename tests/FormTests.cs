/*
 * Drives the application's windows on a Sample data set with a real display. One test starts the
 * program as a separate mono process and answers its message box with xdotool. The other tests
 * build MainForm, SelectDossierForm and HistoForm directly and read their private controls by
 * reflection through Controle. Principale opens the main window in the same way each time: on
 * client SOC1, with the file-based mode and the sample's folders. Each test disposes of its Sample
 * when it ends.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using eCDFObjects;
using eCDFObjects.SqlData;
using Xunit;

namespace eCDFCompta.Tests
{
    /// <summary>
    /// The windows on the sample, as Program.cs opens them (needs a display: xvfb-run).
    /// </summary>
    public class FormTests
    {
        /// <summary>
        /// Looks up a private instance field by name on the form's runtime type. A name that type
        /// does not declare gives a null FieldInfo, so the call fails. A field of another type
        /// fails at the cast.
        /// </summary>
        static T Controle<T>(Form _form, string _nom)
        {
            return (T)_form.GetType().GetField(_nom, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_form);
        }

        /// <summary>
        /// Both destination arguments point at the sample's dest folder. Only the language ID and
        /// the document type ID change between the tests.
        /// </summary>
        static MainForm Principale(Sample _sample, int _idlangue, int _idtype)
        {
            return new MainForm("SOC1", _idlangue, _sample.Chemin("dest"), _sample.Chemin("dest"), DataBaseIGE.DBAccess, _sample.Comm, _sample.Data,
                                _sample.Chemin("mdb"), _sample.Chemin("histo", "eCDFHisto.mdb"), 0, _idtype, false);
        }

        [Fact]
        public void StartWithoutClientShowsWhyTheSharedDataCannotBeReadAndExits()
        {
            using (Sample MySample = new Sample())
            {
                // With the shared database removed, the program cannot read the client list and
                // must say so and stop.
                File.Delete(MySample.Chemin("commun", "IGECOMMUN.db"));
                // Each argument becomes "/KEY=<sample folder>/value" in quotes; for example
                // /PATHMDB=mdb turns into "/PATHMDB=<sample folder>/mdb". Replace changes every
                // '=', and each argument holds only one.
                string sArguments = string.Join(" ", new[] { "/INIPATH=eCDFAccess.ini", "/COMMWDD=IGECOMMUN.wdd", "/DATAWDD=IGEDATA.wdd", "/PATHMDB=mdb",
                                                              "/HISTOMDB=histo/eCDFHisto.mdb", "/DESTDIR=dest" }.Select(a => "\"" + a.Replace("=", "=" + MySample.Dossier + "/") + "\""));
                // Standard error is redirected so that the test can check, after the exit, that no
                // unhandled exception was printed.
                Process pStart = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "eCDFCompta.exe") + "\" " + sArguments)
                                               { UseShellExecute = false, RedirectStandardError = true });
                // The message box, titled eCDFCompta alone, is answered with Enter.
                bool bMessage = false;
                // Polls every 200 ms until the box appears or the process ends. xdotool search
                // exits with 0 only when a visible window's name matches. The anchored pattern
                // keeps the main window title, which starts with "eCDFCompta - ", from matching.
                while (!bMessage && !pStart.HasExited)
                {
                    Process pCherche = Process.Start(new ProcessStartInfo("xdotool", "search --onlyvisible --name ^eCDFCompta$") { UseShellExecute = false, RedirectStandardOutput = true });
                    pCherche.WaitForExit();
                    bMessage = pCherche.ExitCode == 0;
                    System.Threading.Thread.Sleep(200);
                }
                if (bMessage)
                {
                    Process.Start(new ProcessStartInfo("xdotool", "key Return") { UseShellExecute = false }).WaitForExit();
                }
                // Waits up to 60 seconds. The program must exit with code 1, must print nothing
                // about an unhandled exception, and must have shown the box.
                Assert.True(pStart.WaitForExit(60000));
                Assert.DoesNotContain("Unhandled", pStart.StandardError.ReadToEnd());
                Assert.True(bMessage);
                Assert.Equal(1, pStart.ExitCode);
            }
        }

        [Fact]
        public void SelectionClosedByItsWindowGivesNoClient()
        {
            // The dialog is closed by its window rather than by a button. Even after the second
            // code has been selected, ShowDialog must return Cancel and CodeDossier must stay
            // empty.
            using (SelectDossierForm MyForm = new SelectDossierForm(1, new[] { "SOC1", "SOC2" }))
            {
                ComboBox cmbCode = Controle<ComboBox>(MyForm, "cmbCodeDossier");
                // Shown fires once the dialog is visible, so the selection and the Close run
                // inside the modal loop that ShowDialog starts.
                MyForm.Shown += (s, e) => { cmbCode.SelectedIndex = 1; MyForm.Close(); };
                Assert.Equal(DialogResult.Cancel, MyForm.ShowDialog());
                Assert.Equal("", MyForm.CodeDossier);
            }
        }

        [Fact]
        public void MainFormShowsTheClientAndItsYears()
        {
            using (Sample MySample = new Sample())
            using (MainForm MyForm = Principale(MySample, 1, 0))
            {
                // With language 1, the title, the declarant's fields, the agent's number and the
                // document language all come from SOC1's data. The year list must hold exactly the
                // two years of its ledger.
                Assert.Equal("eCDFCompta - Comptes annuels: SOC1", MyForm.Text);
                Assert.Equal("Société Exemple Un SA", Controle<TextBox>(MyForm, "txtNomSocieteDeclarant").Text);
                Assert.Equal("2015221234580", Controle<TextBox>(MyForm, "txtMatriculeDeclarant").Text);
                Assert.Equal("12", Controle<TextBox>(MyForm, "txtNombreEmployesDeclarant").Text);
                Assert.Equal("1975041212315", Controle<TextBox>(MyForm, "txtMatriculeAgent").Text);
                Assert.Equal("Français", Controle<ComboBox>(MyForm, "cmbLangueDocument").Text);
                Assert.Equal(new object[] { 2019, 2020 }, Controle<ComboBox>(MyForm, "cmbExercice").Items.Cast<object>());
                Assert.True(Controle<Button>(MyForm, "btnHistorique").Enabled);
            }
        }

        [Fact]
        public void AnnualAccountsCategoryFillsBothTypeLists()
        {
            using (Sample MySample = new Sample())
            using (MainForm MyForm = Principale(MySample, 2, 2))
            {
                // Choosing the first category fills both the balance sheet list and the profit and
                // loss list with the same two German entries, selects the second entry in each,
                // and enables the comment group.
                Controle<ComboBox>(MyForm, "cmbCategorieDocument").SelectedIndex = 0;
                foreach (string sCombo in new[] { "cmbTypeDocumentBL", "cmbTypeDocumentPP" })
                {
                    ComboBox cmbType = Controle<ComboBox>(MyForm, sCombo);
                    Assert.Equal(new[] { "Vollständig", "Verkürzt" }, cmbType.Items.Cast<object>().Select(o => o.ToString()));
                    Assert.Equal(1, cmbType.SelectedIndex);
                }
                Assert.True(Controle<GroupBox>(MyForm, "gbCommentaire").Enabled);

                // Choosing the second category unchecks the chart of accounts option and disables
                // the comment group again.
                Controle<ComboBox>(MyForm, "cmbCategorieDocument").SelectedIndex = 1;
                Assert.False(Controle<CheckBox>(MyForm, "cbPlanComptable").Checked);
                Assert.False(Controle<GroupBox>(MyForm, "gbCommentaire").Enabled);
            }
        }

        [Fact]
        public void HistoryListsTheRunsOfItsClientOnly()
        {
            using (Sample MySample = new Sample())
            {
                string sHisto = MySample.Chemin("histo", "eCDFHisto.mdb");
                // A run for SOC2 with one error is recorded first, then a run for SOC1 with none.
                // The history window for SOC1 must list only the second run.
                new CValidHistorique().AddInHistory(sHisto, "SOC2", "Exemple Deux SARL", 1, 2020, "01/01/2020 - 31/12/2020", "b.xml", true, true, true, new[] { "E" });
                new CValidHistorique().AddInHistory(sHisto, "SOC1", "Société Exemple Un SA", 2, 2020, "01/01/2020 - 31/12/2020", "a.xml", true, false, true, null);
                using (HistoForm MyForm = new HistoForm(3, "SOC1", sHisto))
                {
                    DataGridView dgvHisto = Controle<DataGridView>(MyForm, "dgvHistorique");
                    Assert.Equal("Year", dgvHisto.Columns["Annee"].HeaderText);
                    Assert.Equal(1, dgvHisto.Rows.Count);
                    // Cells are compared in the listed column order. The headings and the
                    // description are in English because the window is given language 3, and the
                    // final false is Transferer, which AddInHistory always writes as 0.
                    Assert.Equal(new object[] { "Abridged", 2020, "a.xml", true, false, true, false },
                                 new[] { "Description", "Annee", "CheminFichierXML", "OptCompteBL", "OptComptePP", "OptCompteGL", "Transferer" }.Select(c => dgvHisto.Rows[0].Cells[c].Value));
                }
            }
        }
    }
}
