using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Dalbetec.eArchivum.Winforms.Views
{
    /// <summary>
    /// Generikus GUI modell, ami adott típusú elemek megjelenítésére szolgál.
    /// </summary>
    public class FileListModel<TElement> : ITabbedListViewModel
    {
        /// <summary>
        /// Handlers receive the element whose list item could not be built and may set Add to
        /// request one more attempt.
        /// </summary>
        public delegate void MissingEventHandler(object sender, MissingEventArgs<TElement> missingEventArgs);

        /// <summary>
        /// A megjelenítendő elemek.
        /// </summary>
        private TElement[] mFiles;

        /// <summary>
        /// A factory, amely elvégzi az elemek ListViewItemekké alakítását.
        /// </summary>
        private IListViewItemFactory<TElement> mListViewItemFactory;

        /// <summary>
        /// Meghívódik, ha a modell tárolja elem nem található listázáskor.
        /// Ha további elemet nem akarunk hozzáadni a listához (és nincs mit),
        /// akkor csak simán add vissza, ha pótolni kell a hiányzó elemet, akkor
        /// állítsuk a Add property-t True-ra, így a művelet folytatódik és
        /// a MissingElement-ben tárolt azonosítóval rendelkező elem pótlólagosan
        /// hozzáadódik a listához.
        /// </summary>
        public event MissingEventHandler MissingFile;

        /// <summary>
        /// Ez az esemény jelzi, hogyha a modell által tárolt elemek tartalma megváltozott.
        /// </summary>
        public event EventHandler ItemsChanged;

        /// <summary>
        /// Kreál egy létezõ ListViewItemek tárolását biztosító modellt.
        /// </summary>
        /// <param name="listViewItemFactory">A factory, amely elvégzi az elemek ListViewItemekké alakítását.</param>
        public FileListModel(IListViewItemFactory<TElement> listViewItemFactory)
        {
            mListViewItemFactory = listViewItemFactory;
        }

        /// <summary>
        /// Beállítja a megjelenítendő elemeket.
        /// </summary>
        /// <param name="files"></param>
        public void SetItems(IEnumerable<TElement> files)
        {
            // The sequence is copied, so later changes to the caller's collection do not show
            // until SetItems is called again; a null argument throws here.
            mFiles = files.ToArray();
            // Raising ItemsChanged makes FilesView rebuild every tab page, so each call discards
            // all pages already filled.
            if (ItemsChanged != null)
            {
                ItemsChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Visszaadja a modell által tárolt elemek számát.
        /// </summary>
        public int ItemCount
        {
            // Throws until SetItems has been called at least once, because mFiles stays null until
            // then.
            get { return mFiles.Length; }
        }

        /// <summary>
        /// Létrehozza az adott elemnek megfelelő ListViewItem-et
        /// és visszaadja a szabályok szerint eltárolandó objektumok
        /// listáját.
        /// </summary>
        /// <returns></returns>
        public IList<ListViewItem> CreateListViewItems(int startIndex, int count)
        {
            // Clamps the range to the array end, so the last page can hold fewer items than count,
            // and a startIndex past the end gives an empty list. Example: with 25 items,
            // startIndex 20 and count 10 yield 5 items.
            List<ListViewItem> itemList = new List<ListViewItem>(count);
            for (int i = startIndex; i < mFiles.Length && (i < (startIndex + count)); ++i)
            {
                try
                {
                    itemList.Add(mListViewItemFactory.CreateListViewItem(mFiles[i]));
                }
                catch (System.IO.FileNotFoundException)
                {
                    // Without a MissingFile handler, an element whose factory throws
                    // FileNotFoundException is silently left out of the page.
                    if (MissingFile != null)
                    {
                        MissingEventArgs<TElement> args = new MissingEventArgs<TElement>(mFiles[i]);
                        MissingFile(this, args);
                        if (args.Add)
                        {
                            // The retry is not guarded, so a second FileNotFoundException
                            // propagates to the caller and ends filling the whole page.
                            itemList.Add(mListViewItemFactory.CreateListViewItem(mFiles[i]));
                        }
                    }
                }
            }
            return itemList;
        }
    }

    public class MissingEventArgs<TElement> : EventArgs
    {
        /// <summary>
        /// Visszaadja, vagy beállítja, hogy adjon-e hozzá egy hiányzó elemet a listához
        /// event kezelő metódusban.
        /// </summary>
        public bool Add { get; set; }

        private TElement mMissingElement;

        /// <summary>
        /// Visszaadja a hiányzó elem azonosítóját.
        /// </summary>
        public TElement MissingElement
        {
            get { return mMissingElement; }
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="missingElement">A hiányzó elem azonosítója</param>
        public MissingEventArgs(TElement missingElement)
        {
            // Defaults to leaving the missing element out unless a handler opts in.
            Add = false;
            mMissingElement = missingElement;
        }
    }
}
