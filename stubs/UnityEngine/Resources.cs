// Stand-in for UnityEngine.Resources: loads assets from the Assets/Resources folder beside the running program,
// by path without extension ("Shu Properties/Shu" for Assets/Resources/Shu Properties/Shu.xml). Text files
// (.txt, .xml, .bytes, .csv, .json) load as TextAssets; the files are read afresh on each call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".xml", ".bytes", ".csv", ".json" };

        internal static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"); }
        }

        public static Object Load(string path)
        {
            string folder = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(folder)) return null;
            string name = Path.GetFileName(path);
            foreach (string file in Files(folder, SearchOption.TopDirectoryOnly))
            {
                if (Path.GetFileNameWithoutExtension(file) == name) return Asset(file);
            }
            return null;
        }

        // Every asset of the type in the folder and those below it (or the one file at path).
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> found = new List<Object>();
            string folder = Path.Combine(Root, path);
            if (Directory.Exists(folder))
            {
                foreach (string file in Files(folder, SearchOption.AllDirectories)) found.Add(Asset(file));
            }
            else
            {
                found.Add(Load(path));
            }
            return found.FindAll(o => o != null && systemTypeInstance.IsInstanceOfType(o)).ToArray();
        }

        static List<string> Files(string folder, SearchOption option)
        {
            List<string> files = new List<string>(Directory.GetFiles(folder, "*", option));
            files.RemoveAll(f => Array.IndexOf(textExtensions, Path.GetExtension(f).ToLowerInvariant()) < 0);
            files.Sort(StringComparer.Ordinal);
            return files;
        }

        static Object Asset(string file)
        {
            return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
        }
    }
}
