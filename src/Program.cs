/*
 * Starts the application by gathering settings from the command-line arguments, from a database
 * initialisation file named by INIPATH, and from an eCDFCompta.ini beside the executable, then
 * opens MainForm. Command-line values take precedence, and the second ini file only fills values
 * that are still empty. A first round checks the analysis files, the common database access and
 * the Access directory. A dossier is then chosen, from CODEDOS or through SelectDossierForm, and
 * CAccessDossier turns it into the data folder or database name. A second round checks that result
 * and the destination folder, and each failed check shows a message box and ends the process with
 * exit code 1.
 */
using System;
using System.Windows.Forms;
using eCDFObjects;
using SqlData = eCDFObjects.SqlData;
using System.IO;

namespace eCDFCompta
{
    static class Program
    {

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // 0 means no usable OPTLANG was given; it is turned into 1 before any localized
            // message is built, and every value other than 2 or 3 selects the French texts.
            int ngIdLangue = 0;                      // 1 Français, 2 Deutsch, 3 English
            int ngCodeCompetence = 0;                // Code Incompétence
            int ngTypeDocument = 0;                  // Type de document
            
            string sgCodeDossier = "";               // Code Dossier
            
            bool bgIsConsoLocale = false;            // Consolidation comptabilité locale
            
            string sgTempFilePath = "";               // Répertoire contenant le fichier temporaire de création S92.Xml.Org
            string sgDestFilePath = "";               // Répertoire contenant le fichier de destination eCDF S92.xml
            string sgAnalyseHisto = "";               // Fichier d'initialisation des accès aux bases de données
            string sgHistoryFilePath = "";            // Répertoire contenant le fichier mdb d'Historique version 10.2.6

            string sgAccessFilePath = "";             // Répertoire contenant les fichiers d'aide Access

            // Stays NoInit until the initialisation file is read; from then on it is always
            // DBAccess or DBServer.
            SqlData.DataBaseIGE ngDataBase = SqlData.DataBaseIGE.NoInit;

            // Commun describes the common accounting data and Data describes the chosen dossier's
            // data. Every field starts as "" because the later checks test for "" to decide what
            // is missing.
            SqlData.InfosConnectIGE structBaseCommun = new SqlData.InfosConnectIGE();
            SqlData.InfosConnectIGE structBaseData = new SqlData.InfosConnectIGE();

            structBaseCommun.LoginSurLaBD = "";
            structBaseData.LoginSurLaBD = "";

            structBaseCommun.PasseSurLaBD = "";
            structBaseData.PasseSurLaBD = "";

            structBaseCommun.NomBDDossier = "";
            structBaseData.NomBDDossier = "";

            structBaseCommun.ChemnDossier = "";
            structBaseData.ChemnDossier = "";

            structBaseCommun.NomServeurBD = "";
            structBaseData.NomServeurBD = "";

            structBaseCommun.NumeroPortBD = "";
            structBaseData.NumeroPortBD = "";

            structBaseCommun.LeFichAnaWDD = "";
            structBaseData.LeFichAnaWDD = "";
            
            if (args.Length > 0)
            {
                // Each argument is tested against every key, and the value is everything after the
                // first '='. A key counts only when it is found at position 1 or later, so
                // "/OPTLANG=3" gives IndexOf 1 and the value "3", while "OPTLANG=3" gives 0 and is
                // skipped. Without '=', IndexOf returns -1 and the whole argument becomes the
                // value. When several arguments carry the same key, the last one wins.
                foreach (String item in args)
                {
                    if (item.IndexOf("TEMPDIR") > 0)
                        sgTempFilePath = item.Substring(item.IndexOf("=") + 1);
                    if (item.IndexOf("DESTDIR") > 0)
                        sgDestFilePath = item.Substring(item.IndexOf("=") + 1);
                    
                    // Only the value 1 turns local consolidation on; any other number, or text
                    // that cannot be parsed, leaves it off.
                    if (item.IndexOf("ISCONSO") > 0)
                    {
                        int n;
                        string s = item.Substring(item.IndexOf("=") + 1);
                        try
                        {
                            n = System.Convert.ToInt32(s);
                        }
                        catch
                        {
                            n = 0;
                        }
                        if (n == 1)
                            bgIsConsoLocale = true;
                    }

                    if (item.IndexOf("COMMWDD") > 0)
                        structBaseCommun.LeFichAnaWDD = item.Substring(item.IndexOf("=") + 1);
                    if (item.IndexOf("DATAWDD") > 0)
                        structBaseData.LeFichAnaWDD = item.Substring(item.IndexOf("=") + 1);
                    
                    if (item.IndexOf("INIPATH") > 0)
                        sgAnalyseHisto = item.Substring(item.IndexOf("=") + 1);
                    
                    if (item.IndexOf("PATHMDB") > 0)
                        sgAccessFilePath = item.Substring(item.IndexOf("=") + 1);
                    
                    if (item.IndexOf("HISTOMDB") > 0)
                        sgHistoryFilePath = item.Substring(item.IndexOf("=") + 1);
                                        
                    if (item.IndexOf("CODEDOS") > 0)
                         sgCodeDossier = item.Substring(item.IndexOf("=") + 1);
                    
                    // Text that cannot be parsed falls back to 0, which is later turned into 1.
                    if (item.IndexOf("OPTLANG") > 0)
                    {
                        string s = item.Substring(item.IndexOf("=") + 1);
                        try
                        {
                            ngIdLangue = System.Convert.ToInt32(s);
                        }
                        catch
                        {
                            ngIdLangue = 0;
                        }
                    }
                    // Non-numeric values fall back to 0 and are passed to MainForm as such.
                    if (item.IndexOf("CATEDOC") > 0)
                    {
                        string s = item.Substring(item.IndexOf("=") + 1);
                        try
                        {
                            ngCodeCompetence = System.Convert.ToInt32(s);
                        }
                        catch
                        {
                            ngCodeCompetence = 0;
                        }
                    }
                    // Same rule as CATEDOC: a bad value becomes 0.
                    if (item.IndexOf("TYPEDOC") > 0)
                    {
                        string s = item.Substring(item.IndexOf("=") + 1);
                        try
                        {
                            ngTypeDocument = System.Convert.ToInt32(s);
                        }
                        catch
                        {
                            ngTypeDocument = 0;
                        }
                    }
                    
                    // Logins and passwords are trimmed, unlike paths, so a login made only of
                    // spaces counts as empty in the server check.
                    if (item.IndexOf("COMMUSR") > 0)
                         structBaseCommun.LoginSurLaBD = item.Substring(item.IndexOf("=") + 1).Trim();
                    
                    if (item.IndexOf("DATAUSR") > 0)
                         structBaseData.LoginSurLaBD = item.Substring(item.IndexOf("=") + 1).Trim();

                    if (item.IndexOf("COMMPWD") > 0)
                        structBaseCommun.PasseSurLaBD = item.Substring(item.IndexOf("=") + 1).Trim();

                    if (item.IndexOf("DATAPWD") > 0)
                        structBaseData.PasseSurLaBD = item.Substring(item.IndexOf("=") + 1).Trim();
                }
            }

            // The initialisation file is mandatory. Without it the process stops here, and the
            // message is always in French whatever OPTLANG says.
            if (File.Exists(sgAnalyseHisto))
            {
            
                CIniFile mylecture = new CIniFile(sgAnalyseHisto);
            
                string chTypeDB, chBakTypeBD;

                chTypeDB = mylecture.Read("Data", "TypeBD");
                chBakTypeBD = mylecture.Read("Commun", "TypeBD");
                // The database kind is taken only when the Data and Commun sections agree on
                // TypeBD: "1" selects Access and "2" a server. A mismatch or any other value
                // leaves NoInit, which the next step turns into Access; for example, Data=2 and
                // Commun=1 ends up as DBAccess.
                if (chTypeDB == chBakTypeBD)
                {
                    switch (chTypeDB)
                    {
                        case "1":
                            ngDataBase = SqlData.DataBaseIGE.DBAccess;
                            break;

                        case "2":
                            ngDataBase = SqlData.DataBaseIGE.DBServer;
                            break;
                    }
                }
                
                if (ngDataBase == SqlData.DataBaseIGE.NoInit)
                {
                    ngDataBase = SqlData.DataBaseIGE.DBAccess;
                }

                // For Access, only the common data folder is read. For a server, the port and
                // server name of both connections and the common database name are read. The Data
                // folder or database name is filled in later from the chosen dossier.
                switch (ngDataBase)
                {
                    case SqlData.DataBaseIGE.DBAccess :
                        structBaseCommun.ChemnDossier = mylecture.Read("Commun", "Chemin");
                        break;

                    case SqlData.DataBaseIGE.DBServer :
                        structBaseData.NumeroPortBD   = mylecture.Read("Data", "Port");
                        structBaseCommun.NumeroPortBD = mylecture.Read("Commun", "Port");
                        structBaseData.NomServeurBD   = mylecture.Read("Data", "Serveur");
                        structBaseCommun.NomServeurBD = mylecture.Read("Commun", "Serveur");
                        structBaseCommun.NomBDDossier = mylecture.Read("Commun", "CommBD");
                        break;
                }
            }
            else
            {
                MessageBox.Show("Le fichier d'initialisation est introuvable.", "eCDFCompta",
                                 MessageBoxButtons.OK, MessageBoxIcon.Information );
                // Exit code 1 is used for every early stop in this method.
                System.Environment.Exit(1);
            }

            // eCDFCompta.ini beside the executable supplies only the values still empty after the
            // command line, so arguments override it. A missing file is not an error here; the
            // checks below report whatever stays empty.
            if (sgDestFilePath == "" || structBaseCommun.LeFichAnaWDD == "" || sgAccessFilePath == "" || structBaseData.LeFichAnaWDD == "")
            {
                string appPath = Path.GetDirectoryName(Application.ExecutablePath);
                string sgIniFilePath;

                sgIniFilePath = Path.Combine(appPath, "eCDFCompta.ini");
                if (File.Exists(sgIniFilePath))
                {
                    CIniFile mylecture = new CIniFile(sgIniFilePath);
                    if (sgDestFilePath == "")
                        sgDestFilePath     = mylecture.Read("DIRPARAMS", "Destination");
                    if (structBaseCommun.LeFichAnaWDD == "")
                        structBaseCommun.LeFichAnaWDD = mylecture.Read("IGECOMPTA", "AnalysisCOMM");
                    if (structBaseData.LeFichAnaWDD == "")
                        structBaseData.LeFichAnaWDD   = mylecture.Read("IGECOMPTA", "AnalysisDATA");
                    if (sgAccessFilePath == "")
                        sgAccessFilePath = mylecture.Read("IGECOMPTA", "Access");
                }
            }
            // Pour les messages français par défault     11/02/2011
            if (ngIdLangue == 0)
                ngIdLangue = 1;
            
            // In the first validation round, each failed check sets isError and appends a
            // localized line. The prefix is never empty, so every item starts on its own line and
            // one message box lists all the problems together.
            bool isError = false;
            string ErrorMessage = "";

            switch (ngIdLangue)
            {
                case 2: ErrorMessage = "Fehler auftreten, wenn eine Verbindung des Moduls (1): ";                              break;
                case 3: ErrorMessage = "Errors encountered when connecting the module (1): ";                                 break;    
                default: ErrorMessage = "Erreurs rencontrées lors de la connection dans le module (1): ";                     break;
            }
            // Both the Commun and the Data analysis files must be named and exist on disk, and one
            // shared message covers all four cases.
            if (structBaseCommun.LeFichAnaWDD == "" || !File.Exists(structBaseCommun.LeFichAnaWDD) ||
               structBaseData.LeFichAnaWDD == "" || !File.Exists(structBaseData.LeFichAnaWDD))
            {
                if (!isError)
                    isError = true;
                if (ErrorMessage != "")
                    ErrorMessage = ErrorMessage + "\n";
                switch (ngIdLangue)
                {
                    case 2 : ErrorMessage = ErrorMessage + " - Die Datei Datenanalyse wurde nicht angegeben!";              break;
                    case 3 : ErrorMessage = ErrorMessage + " - The file data analysis was not specified!";                  break;
                    default : ErrorMessage = ErrorMessage + " - Le fichier d'analyse des données n'a pas été spécifié!";     break;
                }
            }
            // The connection checks depend on the database kind. Access needs an existing common
            // data folder. A server needs both logins, both server names, both ports and the
            // common database name, while the passwords may be empty.
            switch (ngDataBase)
            {
                case SqlData.DataBaseIGE.DBAccess :
                    if (structBaseCommun.ChemnDossier == "" || !Directory.Exists(structBaseCommun.ChemnDossier))
                    {
                        if (!isError)
                            isError = true;
                        if (ErrorMessage != "")
                            ErrorMessage = ErrorMessage + "\n";
                        switch (ngIdLangue)
                        {
                            case 2 : ErrorMessage = ErrorMessage + " - Die Bilanzierungs gemeinsamen Datenordner wurde nicht angegeben!";            break;  
                            case 3 : ErrorMessage = ErrorMessage + " - The accounting common data folder was not specified!";                        break;
                            default : ErrorMessage = ErrorMessage + " - Le dossier des données communes comptables n'a pas été spécifié!";           break;                       
                        }
                    }
                    break;
                
                case SqlData.DataBaseIGE.DBServer :
                    if (structBaseCommun.LoginSurLaBD == "" || structBaseData.LoginSurLaBD == "" ||
                        structBaseCommun.NomServeurBD == "" || structBaseData.NomServeurBD == "" ||
                        structBaseCommun.NumeroPortBD == "" || structBaseData.NumeroPortBD == "" ||
                        structBaseCommun.NomBDDossier == "")
                    {
                        if (!isError)
                            isError = true;
                        if (ErrorMessage != "")
                            ErrorMessage = ErrorMessage + "\n";
                        switch (ngIdLangue)
                        {
                            case 2 : ErrorMessage = ErrorMessage + " - Die Serverzugriffseinstellungen wurden nicht angegeben!";               break;
                            case 3 : ErrorMessage = ErrorMessage + " - The server access settings have not been specified!";                   break;
                            default : ErrorMessage = ErrorMessage + " - Les paramètres d'accès au serveur n'ont pas été spécifiés!";            break;
                        }
                    }
                    break;
            }
            // The Access files directory is required for both database kinds.
            if (sgAccessFilePath == "" || !Directory.Exists(sgAccessFilePath))
            {
                if (!isError)
                    isError = true;
                if (ErrorMessage != "")
                    ErrorMessage = ErrorMessage + "\n";
                switch (ngIdLangue)
                {
                    case 2 : ErrorMessage = ErrorMessage + " - Das Verzeichnis mit den Konfigurationsdateien ist undefiniert!";                       break;
                    case 3 : ErrorMessage = ErrorMessage + " - The directory containing the configuration files is undefined!";                      break;
                    default : ErrorMessage = ErrorMessage + " - Le répertoire contenant les fichiers de configuration ACCESS est indéfinie!"; break;
                }
            }
            if (isError)
            {
                MessageBox.Show(ErrorMessage, "eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Information);
                System.Environment.Exit(1);
            }
            
            // Without TEMPDIR, the temporary file is written to the destination folder.
            if (sgTempFilePath == "" && sgDestFilePath != "")
                sgTempFilePath = sgDestFilePath;
         
            bool OuvertureFenetreDossier = false;
            SqlData.CAccessDossier myAccessDossier = null;

            // An empty CODEDOS opens the selection dialog. Otherwise the code is compared, trimmed
            // and case-insensitively, with the list from CAccessDossier, and a match is replaced
            // by the list's own spelling; for example, " abc01" matching "ABC01" becomes "ABC01".
            // When nothing matches, the dialog opens too.
            if (sgCodeDossier == "")
                OuvertureFenetreDossier = true;
            else
            {
                // Starts true so the dialog still opens unless a match is found below.
                OuvertureFenetreDossier = true;
                try
                {
                    // Any exception while building the list or reading it shows its message and
                    // ends the process.
                    myAccessDossier = new SqlData.CAccessDossier(ngDataBase, structBaseCommun);
                    foreach (string item in myAccessDossier.DossierList)
                    {
                        if (sgCodeDossier.Trim().ToLower() == item.Trim().ToLower())
                        {
                            OuvertureFenetreDossier = false;
                            // Keeping the list's spelling means GetDbDossier later receives the
                            // code exactly as the list holds it.
                            sgCodeDossier = item;
                            break;
                        }
                    }

                }
                catch ( System.Exception e )
                {
                   // Affiche un message d'erreur composé du message de l'exception e
                   MessageBox.Show( e.Message, "eCDFCompta",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error );
                   System.Environment.Exit(1);
                }
            }
            //ouverture d'une fenêtre de choix du CodeDossier si besoin
            Application.EnableVisualStyles();
            // Both calls sit before the first form is created, because
            // SetCompatibleTextRenderingDefault cannot be called once the application has created
            // a window.
            Application.SetCompatibleTextRenderingDefault(false);
            if (OuvertureFenetreDossier)
            {
                try
                {
                    // The client list may not have been loaded yet when no code was passed on the
                    // command line.
                    if (myAccessDossier == null)
                        myAccessDossier = new SqlData.CAccessDossier(ngDataBase, structBaseCommun);
                
                    SelectDossierForm frmDossier = new SelectDossierForm( ngIdLangue, myAccessDossier.DossierList );
                    // OK is only possible after a list item was picked, so CodeDossier then holds
                    // an entry of DossierList. Cancel, Escape or closing the window ends the
                    // process.
                    if (frmDossier.ShowDialog() == DialogResult.OK)
                    {
                        sgCodeDossier = frmDossier.CodeDossier;
                    }
                    else
                    {
                        string ceStr = "";
                        switch (ngIdLangue)
                        {
                            case 2 : ceStr = "Keine Datei ausgewählt. Kann die Verarbeitung fortzusetzen!";        break;
                            case 3 : ceStr = "No file selected. Unable to continue processing!";                   break;
                            default : ceStr = "Aucun dossier sélectionné. Impossible de poursuivre le traitement!"; break;
                        }
                        
                        MessageBox.Show(ceStr, "eCDFCompta", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        System.Environment.Exit(1);
                    }
                }
                catch ( System.Exception e )
                {
                   // Affiche un message d'erreur composé du message de l'exception e
                   MessageBox.Show( e.Message, "eCDFCompta",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error );
                   System.Environment.Exit(1);
                }
            }
            
            if (myAccessDossier == null)
                myAccessDossier = new SqlData.CAccessDossier(ngDataBase, structBaseCommun);
            try
            {
                // GetDbDossier resolves the chosen code into the dossier's data location: a folder
                // path for Access or a database name for a server, stored in the matching Data
                // field.
                switch (ngDataBase)
                {
                    case SqlData.DataBaseIGE.DBAccess :
                         structBaseData.ChemnDossier = myAccessDossier.GetDbDossier(sgCodeDossier);
                         break;
                    case SqlData.DataBaseIGE.DBServer :
                         structBaseData.NomBDDossier = myAccessDossier.GetDbDossier(sgCodeDossier);
                         break;
                }
            }
            catch ( System.Exception e )
            {
               // Affiche un message d'erreur composé du message de l'exception e
               MessageBox.Show( e.Message, "eCDFCompta",
                                MessageBoxButtons.OK, MessageBoxIcon.Error );
               System.Environment.Exit(1);
            }
                        
            // The second validation round follows the same pattern as the first, on the values
            // that depend on the chosen dossier.
            isError = false;
            string ErrorMessage2 = "";

            switch (ngIdLangue)
            {
                case 2 : ErrorMessage2 = "Fehler auftreten, wenn eine Verbindung des Moduls (2): ";             break;
                case 3 : ErrorMessage2 = "Errors encountered when connecting the module (2): ";                break;
                default : ErrorMessage2 = "Erreurs rencontrées lors de la connection dans le module (2): ";    break;
            }
            
            // The destination folder must already exist; nothing here creates it.
            if (sgDestFilePath == "" || !Directory.Exists(sgDestFilePath))
            {
               if (!isError)
                   isError = true;
               if (ErrorMessage2 != "")
                   ErrorMessage2 = ErrorMessage2 + "\n";
               switch (ngIdLangue)
               {
                   case 2 : ErrorMessage2 = ErrorMessage2 + " - Der Zielordner Datei eCDF ist undefiniert!";              break;  
                   case 3 : ErrorMessage2 = ErrorMessage2 + " - The destination folder file eCDF is undefined!";          break;  
                   default : ErrorMessage2 = ErrorMessage2 + " - Le dossier de destination du fichier eCDF n'est pas défini!"; break;  
               }
            }

            // For Access, the returned folder must exist on disk; for a server, only a non-empty
            // database name is required.
            bool bDbEmpty = false;
            switch (ngDataBase)
            {
                case SqlData.DataBaseIGE.DBAccess :  bDbEmpty = (structBaseData.ChemnDossier == "" || !Directory.Exists(structBaseData.ChemnDossier));  break;
                case SqlData.DataBaseIGE.DBServer :  bDbEmpty = (structBaseData.NomBDDossier == "");      break;
            }
            if (bDbEmpty)
            {
               if (!isError)
                   isError = true;
               if (ErrorMessage2 != "")
                   ErrorMessage2 = ErrorMessage2 + "\n";
               switch (ngIdLangue)
               {
                   case 2 : ErrorMessage2 = ErrorMessage2 + " - Die Accounting-Daten-Datei wurde nicht angegeben!";        break;
                   case 3 : ErrorMessage2 = ErrorMessage2 + " - The accounting data file was not specified!";              break;
                   default : ErrorMessage2 = ErrorMessage2 + " - Le dossier de données comptables n'a pas été spécifié!";  break;
               }
            }
            if (isError)
            {
                MessageBox.Show( ErrorMessage2, "eCDFCompta",
                                 MessageBoxButtons.OK, MessageBoxIcon.Information );
                System.Environment.Exit(1);
            }

            // MainForm receives every collected value, and the message loop runs until that form
            // closes.
            Application.Run(new MainForm( sgCodeDossier, 
                                          ngIdLangue,
                                          sgTempFilePath, 
                                          sgDestFilePath,
                                          ngDataBase,  
                                          structBaseCommun, structBaseData,
                                          sgAccessFilePath, 
                                          sgHistoryFilePath,
                                          ngCodeCompetence, 
                                          ngTypeDocument, 
                                          bgIsConsoLocale
                                        ));
        }

    }
}
