using System;
using System.Collections.Generic;
using System.IO;
using Dalbetec.Common;
using log4net;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace Dalbetec.IO
{
    /// <summary>
    /// Ez az osztály fájlok elérési útjainak gyűjtésére használható.
    /// </summary>
    public class FileCollector
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FileCollector));

        /// <summary>
        /// Ez a paraméter csomag a <c>CollectFiles</c> munkamenethez lett alkalmazva. 
        /// </summary>
        public class Parameters
        {
            private string mSearchPattern;
            private Predicate<string> mFilterPredicate;
            private List<string> mSearchPaths = new List<string>();
            private bool mRecursive;
            private bool mIgnoreError;

            /// <summary>
            /// Constructs a FileCollector.Parameters object for collecting files.
            /// </summary>
            /// <param name="searchPattern">
            /// A pattern used to distinguish the collected files. If it is a
            /// null, then it does not take to filter.
            /// </param>
            /// <param name="recursive"><c>true</c> if recursion should be performed during the execution of
            /// <c>CollectFiles</c>, othrewise <c>false</c>.</param>
            /// <param name="ignoreError">
            /// Ignore exception while collecting.
            /// </param>

            public Parameters(String searchPattern, Boolean recursive, Boolean ignoreError)
                : this(searchPattern, null, recursive, ignoreError)
            {
            }

            /// <summary>
            /// Constructs a FileCollector.Parameters object for collecting files.
            /// </summary>
            /// <param name="filterPredicate">
            /// A callback delegate used to filter the collected files. Delegates receives the
            /// collected file paths as string object. If delegate returns <c>true</c>, the
            /// argument is checked to the list, otherwise not. If it is <c>null</c>, then it does
            /// not take to filter.
            /// </param>
            /// <param name="recursive"><c>true</c> if recursion should be performed during the execution of
            /// <c>CollectFiles</c>, othrewise <c>false</c>.</param>
            /// <param name="ignoreError">
            /// Ignore exception while collecting.
            /// </param>
            public Parameters(Predicate<string> filterPredicate, Boolean recursive, Boolean ignoreError) : this(null, filterPredicate, recursive, ignoreError)
            {
            }

            /// <summary>
            /// Constructs a FileCollector.Parameters object for collecting files.
            /// </summary>
            /// <param name="filterPredicate">
            /// A callback delegate used to filter the collected files. Delegates receives the
            /// collected file paths as string object. If delegate returns <c>true</c>, the
            /// argument is checked to the list, otherwise not. If it is <c>null</c>, then it does
            /// not take to filter.
            /// </param>
            /// <param name="recursive"><c>true</c> if recursion should be performed during the execution of
            /// <c>CollectFiles</c>, othrewise <c>false</c>.</param>
            /// <param name="ignoreError">
            /// Ignore exception while collecting.
            /// </param>
            public Parameters(String searchPattern, Predicate<string> filterPredicate, Boolean recursive, Boolean ignoreError)
            {
                this.mSearchPattern = searchPattern;
                this.mRecursive = recursive;
                this.mFilterPredicate = filterPredicate;
                this.mIgnoreError = ignoreError;
            }

            /// <summary>
            /// Egy útvonal megadása, ami fel lett véve a keresési útvonalak listájába.
            /// </summary>
            /// <param name="path">Elérési útvonal</param>
            public void AddSearchPath(string path)
            {
                this.mSearchPaths.Add(path);
            }

            /// <summary>
            /// Egy útvonalgyűjtemény megadása, ami fel lett véve a keresési útvonalak listába.
            /// </summary>
            /// <param name="paths">Elérési útvonalak gyűjteménye</param>
            public void AddSearchPath(IEnumerable<string> paths)
            {
                this.mSearchPaths.AddRange(paths);
            }

            /// <summary>
            /// Keresési útvonalak listája.
            /// </summary>
            internal List<string> SearchPaths
            {
                get { return this.mSearchPaths; }
            }

            /// <summary>
            /// Keresési minta
            /// </summary>
            internal String SearchPattern
            {
                get { return this.mSearchPattern; }
            }

            /// <summary>
            /// Szűrő metódus
            /// </summary>
            internal Predicate<string> FilterPredicate
            {
                get { return this.mFilterPredicate; }
            }

            /// <summary>
            /// Rekurzív bejárás
            /// </summary>
            internal Boolean Recursive
            {
                get { return this.mRecursive; }
            }

            /// <summary>
            /// Hiba figyelmen kivül hagyása
            /// </summary>
            internal Boolean IgnoreError
            {
                get { return this.mIgnoreError; }
            }
        }

        /// <summary>
        /// Argumentum osztály, ami biztosítja a calback paramétereket.
        /// </summary>
        public class ProgressChangedArgs : ProgressChangedEventArgs
        {
            private String mCurrentDirectory;

            /// <summary>
            /// Construct a new <c>ProgressChangedArgs</c>.
            /// </summary>
            /// <param name="percentage">Percentage</param>
            /// <param name="currentDirectory">A jelenlegi állapotban scenned directory</param>
            public ProgressChangedArgs(int percentage, string currentDirectory) : base(percentage, null)
            {
                this.mCurrentDirectory = currentDirectory;
            }

            /// <summary>
            /// A jelenlegi állapotban lévő directory neve.
            /// </summary>
            public string CurrentDirectory
            {
                get { return this.mCurrentDirectory; }
            }
        }

        /// <summary>
        /// Beolvassa megadott tulajdonságú paraméterekkel a fájlokat.
        /// </summary>
        /// <param name="workParams">A munkamenet paraméterei</param>
        /// <param name="asyncOperation">Aszinkron munkamenet, amennyiben a gyűjtés valamilyen aszinkron munkamenethez
        /// kötődik.</param>
        /// <returns>A gyűjtött állományok fájlneveinek listába gyűjtve</returns>
        public String[] Collect(Parameters workParams, IAsyncOperation<ProgressChangedArgs> asyncOperation)
        {
            // Paths are returned in search-path order. Overlapping search paths add the same file
            // more than once.
            List<String> files = new List<string>();
            Regex searchPattern = null;
            if (workParams.SearchPattern != null)
            {
                // Here the pattern is a regular expression on the file name. For directories the
                // same string goes to Directory.GetFiles as a wildcard, so one pattern behaves
                // differently in each case.
                searchPattern = new Regex(workParams.SearchPattern);
            }

            foreach (String path in workParams.SearchPaths)
            {
                // GetAttributes throws for a missing path. This lies outside the ignoreError
                // handling, so it always propagates.
                FileAttributes attributes = System.IO.File.GetAttributes(path);
                // True exactly when the Directory flag is set.
                if (attributes == (attributes | FileAttributes.Directory))
                {
                    // A megadott útvonal egy könyvtár, 
                    // ebben a könyvtárban a szűrési feltételknek 
                    // megfelelő fájlok beolvasása és visszatérés listával.
                    CollectFiles(path, workParams.SearchPattern, workParams.FilterPredicate, files, workParams.Recursive, workParams.IgnoreError,
                        asyncOperation);
                }
                else
                {
                    // A megadott útvonal egy fájl

                    bool invoked = searchPattern == null;

                    // For a single file, a given predicate overrides the pattern's result. With
                    // neither pattern nor predicate the file is added, as a directory with no
                    // filter yields all its files.
                    if (searchPattern != null)
                    {
                        invoked = searchPattern.IsMatch(Path.GetFileName (path));
                    }
                    if (workParams.FilterPredicate != null)
                    {
                        invoked = workParams.FilterPredicate(path);
                    }
                    if (invoked)
                    {
                        files.Add(path);
                    }
                }
                // Cancellation is checked only after a whole search path is done; the files
                // gathered so far are returned.
                if(asyncOperation != null && asyncOperation.Cancelled)
                {
                  return files.ToArray();
                }
            }
            return files.ToArray();
        }


        /// <summary>
        /// Rekurzív mappabejáró metódus, ami meghívódik segédmetódusként a <c>Collect</c>
        /// metódusból.
        /// </summary>
        /// <param name="directoryPath">
        /// Directory útvonala, amelyben befejeződött a közvetlen fájlok bejárása.
        /// </param>
        /// <param name="searchPattern">
        /// Keresési minta.
        /// </param>
        /// <param name="filterPredicate">
        /// Hozzáadott fájlok szűrőpredikátuma.
        /// </param>
        /// <param name="files">
        /// Az egyetlen belépési pont, ahova bekerülnek a fájlok ebben a metódusban.
        /// </param>
        /// <param name="recursive">
        /// Ennek értéke <c>true</c> esetén rekurzív módon szkanneli az utat könyvtárakon át,
        /// </param>
        /// <param name="ignoreError">
        /// Invalid directory miatti rekurzív kereséssel kapott hibát figyelmen kivül hagyja.
        /// </param>
        /// <param name="asyncOperation">
        /// Aszinkron munkamenet, amennyiben ez a metódus logikailag valamhilyen aszinkron munkamenethez
        /// kötődik.
        /// </param>
        private void CollectFiles(string directoryPath, String searchPattern, Predicate<string> filterPredicate, List<string> files, Boolean recursive, Boolean ignoreError,
            IAsyncOperation<ProgressChangedArgs> asyncOperation)
        {
            // Any failure in this directory, including a subfolder's rethrown error, is either
            // logged and skipped (ignoreError) or rethrown. With ignoreError, files added before
            // the failure stay in the list.
            try
            {
              if(asyncOperation != null)
              {
                  // Progress always reports 0 percent; only the directory name changes.
                  asyncOperation.PostProgressChanged(new ProgressChangedArgs(0, directoryPath));    
              }
           
              
              String[] dirFiles = null;
              if (searchPattern != null)
              {
                  // Wildcard match done by the file system, such as "*.pdf", not a regular
                  // expression.
                  dirFiles = Directory.GetFiles(directoryPath, searchPattern);
              }
              else
              {
                  dirFiles = Directory.GetFiles(directoryPath);
              }
              for (int i = 0; i < dirFiles.Length; ++i)
              {
                if(asyncOperation != null && asyncOperation.Cancelled)
                {
                  return;
                }
                  string file = dirFiles[i];
                  // A null predicate accepts every file. Here the predicate applies on top of the
                  // pattern, not instead of it.
                  if (filterPredicate == null || (filterPredicate != null && filterPredicate(file)))
                  {
                      files.Add(file);
                  }
              }
              // Each subfolder runs its own try block. With ignoreError, one unreadable subfolder
              // does not stop its siblings.
              if (recursive)
              {
                  foreach (string path in Directory.GetDirectories(directoryPath))
                  {
                    if(asyncOperation != null && asyncOperation.Cancelled)
                    {
                      // Returns from this level only; each caller checks Cancelled again before
                      // going on.
                      return;
                    }
                      CollectFiles(path, searchPattern, filterPredicate, files, recursive, ignoreError,
                          asyncOperation);
                  }
              }
          }
          catch(Exception exception)
          {
            if (ignoreError)
            {
              log.Warn(string.Format("Error reading directory {0}", directoryPath), exception);
            }
            else
            {
              throw exception;
            }
          }
        }
    }
}
