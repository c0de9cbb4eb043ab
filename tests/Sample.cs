using System;
using System.Diagnostics;
using System.IO;
using eCDFObjects;
using eCDFObjects.SqlData;

namespace eCDFCompta.Tests
{
    /// <summary>
    /// A fresh copy of the sample (stubs/sample/make.sh) in a folder of its own, with the
    /// connection values that Program.cs would build from it for either database mode.
    /// </summary>
    public sealed class Sample : IDisposable
    {
        public readonly string Dossier;

        public Sample()
        {
            Dossier = Path.Combine(Path.GetTempPath(), "ecdf-tests-" + Guid.NewGuid().ToString("N"));
            string sMake = Path.Combine(Racine(), "stubs", "sample", "make.sh");
            Process pMake = Process.Start(new ProcessStartInfo("sh", "\"" + sMake + "\" \"" + Dossier + "\"") { UseShellExecute = false });
            pMake.WaitForExit();
            if (pMake.ExitCode != 0)
            {
                throw new InvalidOperationException("make.sh failed");
            }
            Environment.SetEnvironmentVariable("HFSQL_SERVER_DIR", Path.Combine(Dossier, "server"));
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
        /// Shared and client connection values as Program.cs sets them, the client's resolved.
        /// </summary>
        public void Connexions(DataBaseIGE _typebd, string _codedossier, out InfosConnectIGE _comm, out InfosConnectIGE _data)
        {
            CIniFile MyIni = new CIniFile(Chemin(_typebd == DataBaseIGE.DBServer ? "eCDFServeur.ini" : "eCDFAccess.ini"));
            _comm = new InfosConnectIGE();
            _data = new InfosConnectIGE();
            _comm.LeFichAnaWDD = Chemin("IGECOMMUN.wdd");
            _data.LeFichAnaWDD = Chemin("IGEDATA.wdd");
            _comm.ChemnDossier = MyIni.Read("Commun", "Chemin");
            _comm.NomServeurBD = MyIni.Read("Commun", "Serveur");
            _comm.NumeroPortBD = MyIni.Read("Commun", "Port");
            _comm.NomBDDossier = MyIni.Read("Commun", "CommBD");
            _data.NomServeurBD = MyIni.Read("Data", "Serveur");
            _data.NumeroPortBD = MyIni.Read("Data", "Port");
            string sMyClient = new CAccessDossier(_typebd, _comm).GetDbDossier(_codedossier);
            if (_typebd == DataBaseIGE.DBServer)
            {
                _data.NomBDDossier = sMyClient;
            }
            else
            {
                _data.ChemnDossier = sMyClient;
            }
        }

        public void Dispose()
        {
            Directory.Delete(Dossier, true);
        }
    }
}
