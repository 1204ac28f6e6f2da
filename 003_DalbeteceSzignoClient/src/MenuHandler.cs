using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Xml.XPath;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.SchemaManagement;
using Dalbetec.XSign4Net;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.Windows.Forms;
using Dalbetec.Windows.Forms.Icons;
using System.ComponentModel.Design.Serialization;
using System.Resources;
using Dalbetec.eSzigno.Client.Settings;
using Dalbetec.eSzigno.Client.Properties;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using System.Net.Security;

namespace Dalbetec.eSzigno.Client
{
    /// <summary>
    /// Segédeszköz menüelemek összefésüléséhez
    /// </summary>
    public class MenuHandler
    {
        System.Windows.Forms.MenuStrip mMainMenu;
        System.Windows.Forms.ToolStrip mToolStrip;
        /// <summary>
        /// Merged pairs are kept in merge order, so RevertMerge always undoes the most recent merge
        /// first.
        /// </summary>
        Stack<MenuAndToolStrip> mMergedMenus;

        class MenuAndToolStrip
        {
            public MenuStrip ViewMenu { get; set; }
            public ToolStrip ViewToolStrip { get; set; }
        }

        public MenuHandler(MenuStrip mainMenu, ToolStrip toolStrip)
        {
            mMainMenu = mainMenu;
            mToolStrip = toolStrip;
            mMergedMenus = new Stack<MenuAndToolStrip>();
        }

        /// <summary>
        /// Merges the view's menu into the main menu and its tool strip into the main tool strip.
        /// It throws ArgumentException when either merge fails. The pair is pushed only when both
        /// merges succeed.
        /// </summary>
        public void Merge(System.Windows.Forms.MenuStrip viewMenu, System.Windows.Forms.ToolStrip viewToolStrip)
        {
            if (!ToolStripManager.Merge(viewMenu, mMainMenu))
            {
                throw new System.ArgumentException("Nem lehetett a viewMenu-t betölteni.");
            }

            if (!ToolStripManager.Merge(viewToolStrip, mToolStrip))
            {
                throw new System.ArgumentException("Nem lehetett a viewToolStrip-et betölteni.");
            }

            mMergedMenus.Push(new MenuAndToolStrip()
                {
                    ViewMenu = viewMenu,
                    ViewToolStrip = viewToolStrip
                });
        }

        /// <summary>
        /// Undoes only the latest Merge, tool strip first and then menu. With nothing merged it
        /// does nothing, so each Merge needs its own RevertMerge.
        /// </summary>
        public void RevertMerge()
        {
            if (mMergedMenus.Count == 0)
            {
                return;
            }

            MenuAndToolStrip revertMenu = mMergedMenus.Pop();
            ToolStripManager.RevertMerge(mToolStrip, revertMenu.ViewToolStrip);
            ToolStripManager.RevertMerge(mMainMenu, revertMenu.ViewMenu);
        }
    }
}
