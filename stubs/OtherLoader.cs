// Stand-in for OtherLoader, the mod that loads content bundles, which this machine lacks: it finds
// each named bundle and keeps its path.
using System;
using System.Collections.Generic;
using System.IO;

namespace OtherLoader
{
    public static class OtherLoader
    {
        public static readonly List<string> Bundles = new List<string>();

        public static void RegisterDirectLoad(string folderPath, string guid, string dependancy, string loadFirst, string loadAny, string loadLast)
        {
            foreach (var name in string.Join(",", loadFirst, loadAny, loadLast).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                var path = Path.Combine(folderPath, name);
                if (!File.Exists(path))
                    throw new FileNotFoundException("Bundle not found: " + path, path);
                Bundles.Add(path);
            }
        }
    }
}
