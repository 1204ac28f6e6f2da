/*
 * Discovers e-file schema plug-ins: LoadSchemas scans a directory's top-level DLLs, instantiates
 * each concrete IEFileSchema type found and stores it keyed by its SchemaInfo, posting progress
 * per file through the async operation. GetSchemas4DocumentType then filters the loaded schemas by
 * file type, so it returns nothing until LoadSchemas has run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Dalbetec.Common;
using Dalbetec.eSzigno.Client.Shared.EFile;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using log4net;
using Dalbetec.eSzigno.Client.Shared;

namespace Dalbetec.eSzigno.Client.SchemaManagement
{
    public class SchemaLoader
    {
        private Dictionary<SchemaInfo, IEFileSchema> mEFileSchemas;
        LocalizedString mLoc;

        public SchemaLoader()
        {
            mEFileSchemas = new Dictionary<SchemaInfo, IEFileSchema>();
            mLoc = LocalizedString.Instance;
        }

        public Dictionary<SchemaInfo, IEFileSchema> EFileSchemas
        {
            get { return mEFileSchemas; }
        }

        public IEnumerable<ISchema> GetSchemas4DocumentType(DocumentType documentType)
        {
            var schemas = new List<ISchema>();
            var list = new List<ISchema>(mEFileSchemas.Values.Cast<ISchema>().ToList());
            foreach (ISchema schema in list)
            {
                // Matching compares FileType alone.
                if (schema.SchemaInfo.DocumentType.FileType == documentType.FileType)
                {
                    schemas.Add(schema);
                }
            }
            return schemas;
        }

        public int LoadSchemas(DirectoryInfo schemaDir, IAsyncOperation<ProgressChangedArgsEx> asyncOperation)
        {
            FileInfo[] fileInfos = schemaDir.GetFiles("*.dll", SearchOption.TopDirectoryOnly);
            int fileCount = 0;
            foreach (FileInfo fileInfo in fileInfos)
            {
                // Percent is integer division over files already finished: with 4 files the posts
                // read 0, 25, 50, 75, so this method never posts 100. An empty directory skips the
                // loop and returns 0 without dividing.
                asyncOperation.PostProgressChanged(new ProgressChangedArgsEx(string.Format(mLoc.schema_load, fileInfo.Name),
                        (fileCount * 100) / fileInfos.Length,
                        0));
                try
                {
                    Assembly ass = Assembly.LoadFrom(fileInfo.FullName);
                    foreach (Type type in (ass.GetTypes()))
                    {
                        if (typeof(IEFileSchema).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
                        {
                            // A type without a parameterless constructor throws here and sends the
                            // whole file to the catch.
                            IEFileSchema schema = Activator.CreateInstance(type) as IEFileSchema;
                            // Add throws on a duplicate SchemaInfo; schemas already added from the
                            // same DLL stay registered while the rest of that file is skipped.
                            mEFileSchemas.Add(schema.SchemaInfo, schema);
                        }
                    }
                    asyncOperation.PostProgressChanged(new ProgressChangedArgsEx(string.Format(mLoc.schema_load_ready, fileInfo.Name),
                        (fileCount * 100) / fileInfos.Length,
                        0));
                }
                catch (Exception e)
                {
                    // A failing DLL is reported and loading continues with the next file.
                    asyncOperation.PostProgressChanged(new ProgressChangedArgsEx(string.Format(mLoc.schema_load_unable, fileInfo.Name),
                        (fileCount * 100) / fileInfos.Length,
                        0));
                }
                fileCount++;
            }
            // Counts every DLL attempted, including ones that failed.
            return fileCount;
        }
    }
}
