using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using eCDFObjects;
using eCDFObjects.SqlData;
using Mono.Data.Sqlite;
using Xunit;

// Each sample points HFSQL_SERVER_DIR, a process-wide setting, at itself: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace eCDFCompta.Tests
{
    /// <summary>
    /// A fresh copy of the sample (stubs/sample/make.sh) in a folder of its own, with the
    /// connection values that Program.cs builds from it and the run that MainForm starts.
    /// </summary>
    public sealed class Sample : IDisposable
    {
        public readonly string Dossier;
        public readonly DataBaseIGE TypeBD;
        public InfosConnectIGE Comm;
        public InfosConnectIGE Data;

        public Sample(DataBaseIGE _typebd = DataBaseIGE.DBAccess, string _codedossier = "SOC1")
        {
            TypeBD = _typebd;
            Dossier = Path.Combine(Path.GetTempPath(), "ecdf-tests-" + Guid.NewGuid().ToString("N"));
            string sMake = Path.Combine(Racine(), "stubs", "sample", "make.sh");
            Process pMake = Process.Start(new ProcessStartInfo("sh", "\"" + sMake + "\" \"" + Dossier + "\"") { UseShellExecute = false });
            pMake.WaitForExit();
            Assert.Equal(0, pMake.ExitCode);
            Environment.SetEnvironmentVariable("HFSQL_SERVER_DIR", Chemin("server"));

            // As Program.cs: the settings INI, the analysis files, then the client's folder or database.
            CIniFile MyIni = new CIniFile(Chemin(_typebd == DataBaseIGE.DBServer ? "eCDFServeur.ini" : "eCDFAccess.ini"));
            Comm.LeFichAnaWDD = Chemin("IGECOMMUN.wdd");
            Data.LeFichAnaWDD = Chemin("IGEDATA.wdd");
            Comm.ChemnDossier = MyIni.Read("Commun", "Chemin");
            Comm.NomServeurBD = MyIni.Read("Commun", "Serveur");
            Comm.NumeroPortBD = MyIni.Read("Commun", "Port");
            Comm.NomBDDossier = MyIni.Read("Commun", "CommBD");
            Data.NomServeurBD = MyIni.Read("Data", "Serveur");
            Data.NumeroPortBD = MyIni.Read("Data", "Port");
            string sClient = new CAccessDossier(_typebd, Comm).GetDbDossier(_codedossier);
            if (_typebd == DataBaseIGE.DBServer)
            {
                Data.NomBDDossier = sClient;
            }
            else
            {
                Data.ChemnDossier = sClient;
            }
        }

        public static string Racine()
        {
            string sDossier = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(sDossier, "stubs", "start.sh")))
            {
                sDossier = Path.GetDirectoryName(sDossier.TrimEnd('/'));
            }
            return sDossier;
        }

        public string Chemin(params string[] _parties)
        {
            return Path.Combine(Dossier, Path.Combine(_parties));
        }

        /// <summary>
        /// Runs SQL on one of the sample's SQLite files and returns the first value.
        /// </summary>
        public object Requete(string _fichier, string _sql)
        {
            using (SqliteConnection scBase = new SqliteConnection("Data Source=" + _fichier))
            {
                scBase.Open();
                return new SqliteCommand(_sql, scBase).ExecuteScalar();
            }
        }

        /// <summary>
        /// The parameters that MainForm hands to the worker for the year, with the values of
        /// CAccessParams; the file goes to dest/, through a temporary file beside it.
        /// </summary>
        public CParamsCDF_CAN Parametres(int _annee, int _idtype = 1, int _version = 2250, bool _consolidation = false,
            ECategorisationEntreprise _categorie = ECategorisationEntreprise.eceGrandeEntreprise, string _commentaire = "", bool _references = false)
        {
            CAccessParams MyParams = new CAccessParams(1, TypeBD, Comm, Data);
            InfosContribuable MyAgent = new InfosContribuable { NumeroMAT = MyParams.AgentNumMat, NumeroRCS = MyParams.AgentNumRCS, NumeroTVA = MyParams.AgentNumTVA };
            InfosContribuable MyDeclarant = new InfosContribuable { NumeroMAT = MyParams.Matricule, NumeroRCS = MyParams.RegistreCom, NumeroTVA = MyParams.NumeroTVA };
            return new CParamsCDF_CAN(MyParams.DateDebutList.First(p => p.Annee == _annee), MyParams.DateFinalList.First(p => p.Annee == _annee),
                TypeBD, Comm, Data, _annee, 1, _version, _idtype, _idtype, true, true, true, Chemin("mdb", "eCDFBDD-2020.MDB"),
                Chemin("dest", "TEST.xml"), Chemin("TEST.xml"), "TEST", MyAgent, MyDeclarant, "FR", MyParams.CodeDevise,
                _commentaire, MyParams.NbreEmployes, _references, _categorie, _consolidation);
        }

        /// <summary>
        /// Runs the worker as MainForm does and waits for its completion.
        /// </summary>
        public static RunWorkerCompletedEventArgs Executer(CParamsCDF_CAN _params)
        {
            CMakeFileCDF_CAN MyWorker = new CMakeFileCDF_CAN();
            RunWorkerCompletedEventArgs MyResultat = null;
            ManualResetEvent mreFin = new ManualResetEvent(false);
            MyWorker.RunWorkerCompleted += (s, e) => { MyResultat = e; mreFin.Set(); };
            MyWorker.RunWorkerAsync(_params);
            Assert.True(mreFin.WaitOne(60000));
            return MyResultat;
        }

        public void Dispose()
        {
            Directory.Delete(Dossier, true);
        }
    }
}
