/*
 * Keeps a single token string in uuid.txt in the user's documents folder and reads the whole file
 * back as one string.
 */
using System;
using System.IO;

namespace ElvoLor.Helpers
{
    public class TokenHelper
    {
        public static void Save(string token)
        {
            var fileName = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "uuid.txt");
            // Constructing a StreamWriter from a path overwrites any existing file, so only the
            // latest token is kept.
            StreamWriter file = new StreamWriter(fileName);
            file.Write(token);
            file.Close();
        }

        public static string Read()
        {
            var fileName = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "uuid.txt");
            // StreamReader throws if the file does not exist, so Read fails when Save has never
            // run.
            StreamReader file = new StreamReader(fileName);
            string token = file.ReadToEnd();
            file.Close();
            return token;
        }
    }
}
