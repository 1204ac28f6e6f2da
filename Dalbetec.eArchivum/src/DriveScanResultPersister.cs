/*
 * Saves the paths of a DriveScanResult to a text file, one per line, replacing any earlier
 * content. It also rebuilds a result from such a file, with every FileInfo left unbuilt.
 */
using Dalbetec.Common.Collections;
using System.Collections.Generic;
using System.IO;

namespace Dalbetec.eArchivum
{
    public class DriveScanResultPersister
    {
        public void Persist(FileInfo dataFile, DriveScanResult result)
        {
            using (StreamWriter writer = new StreamWriter(dataFile.FullName, false))
            {
                result.Paths.Each(path => writer.WriteLine(path));
            }
        }

        public DriveScanResult Load(FileInfo dataFile)
        {
            // Refresh discards cached state so that Exists reflects the disk now; a missing data
            // file yields an empty result.
            dataFile.Refresh();
            if (!dataFile.Exists)
                return new DriveScanResult(new string[] { });
            List<string> paths = new List<string>();
            using (StreamReader reader = dataFile.OpenText())
                for (string path = null; (path = reader.ReadLine()) != null;)
                    paths.Add(path);
            return new DriveScanResult(paths);
        }
    }
}
