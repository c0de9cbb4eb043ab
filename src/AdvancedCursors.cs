/*
 * Loads a Windows cursor from a file through the Win32 LoadCursorFromFile call and wraps the
 * handle in a WinForms Cursor. On failure it throws an ApplicationException whose text is German
 * for language 2, English for 3 and French otherwise.
 */
using System;

using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace eCDFCompta
{
    class AdvancedCursors
    {
        [DllImport("User32.dll")]
        private static extern IntPtr LoadCursorFromFile(String str);

        public static Cursor Create(int _idlangue, string _filename)
        {
            //to load cursor at runtime
            IntPtr h = LoadCursorFromFile(_filename);
            string echaine = "";

            // A zero handle means the file could not be loaded; any other handle is wrapped and
            // returned at once.
            if (!IntPtr.Zero.Equals(h))
                return new Cursor(h);

            switch (_idlangue)
            {
                case 2 :
                    echaine = string.Format("Konnte nicht erstellt werden Cursor aus Datei '{0}'!", _filename);
                    break;
                
                case 3 :
                    echaine = string.Format("Could not create cursor from file '{0}'!", _filename);
                    break;

                default :
                    echaine = string.Format("Impossible de créer le curseur à partir du fichier '{0}'!", _filename);
                    break;
            }
            throw new ApplicationException(echaine);
        }
    }
}
