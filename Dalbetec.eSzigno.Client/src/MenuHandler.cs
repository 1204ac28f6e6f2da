/*
 * Merges a view's menu strip and tool strip into the main ones by moving the view's items across,
 * and can take the latest merge back out. Each merge records one undo step per change in a single
 * list, which is pushed on a stack together with the view's strips. Merges nest like a stack:
 * RevertMerge pops only the newest one and replays its steps backwards, so views must be reverted
 * in the reverse of the order they were merged. On .NET the reflection step finds nothing and does
 * nothing, so the move logic is the same on both runtimes.
 */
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
        /// Top of the stack is the most recent merge; an empty stack means no view is merged.
        /// </summary>
        Stack<MenuAndToolStrip> mMergedMenus;

        /// <summary>
        /// Record of one merge; the view's strips are kept next to the undo steps that return their
        /// items to them.
        /// </summary>
        class MenuAndToolStrip
        {
            public MenuStrip ViewMenu { get; set; }
            public ToolStrip ViewToolStrip { get; set; }
            /// <summary>What RevertMerge undoes, in the order the merge did it.</summary>
            public List<Action> Undo { get; set; }
        }

        public MenuHandler(MenuStrip mainMenu, ToolStrip toolStrip)
        {
            mMainMenu = mainMenu;
            mToolStrip = toolStrip;
            mMergedMenus = new Stack<MenuAndToolStrip>();
        }

        public void Merge(System.Windows.Forms.MenuStrip viewMenu, System.Windows.Forms.ToolStrip viewToolStrip)
        {
            // Both main strips and every nested drop-down are cleared before each merge, because a
            // strip that already holds the container's items would otherwise be refused.
            AllowMergeOnTop(mMainMenu);
            AllowMergeOnTop(mToolStrip);
            // One list serves the menu and the tool strip, so a single revert undoes both; tool
            // strip steps come last and are therefore undone first.
            var undo = new List<Action>();
            if (!Merge(viewMenu, mMainMenu, undo))
            {
                throw new System.ArgumentException("Nem lehetett a viewMenu-t betölteni.");
            }

            if (!Merge(viewToolStrip, mToolStrip, undo))
            {
                throw new System.ArgumentException("Nem lehetett a viewToolStrip-et betölteni.");
            }

            mMergedMenus.Push(new MenuAndToolStrip()
                {
                    ViewMenu = viewMenu,
                    ViewToolStrip = viewToolStrip,
                    Undo = undo
                });
        }

        /// <summary>
        /// Mono merges into a strip (and its drop-downs) only while it holds no other merge; .NET
        /// merges on top. Clearing Mono's mark lets a view merge on top of the container.
        /// </summary>
        private static void AllowMergeOnTop(ToolStrip strip)
        {
            // On .NET the private field does not exist, GetField returns null and the
            // null-conditional skips SetValue, so only Mono strips change.
            typeof(ToolStrip).GetField("is_currently_merged", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.SetValue(strip, false);
            foreach (ToolStripItem item in strip.Items)
            {
                ToolStripDropDownItem dropDownItem = item as ToolStripDropDownItem;
                // Recursion goes only into drop-downs that have items; an empty drop-down holds
                // nothing that could be merged into.
                if (dropDownItem != null && dropDownItem.HasDropDownItems)
                    AllowMergeOnTop(dropDownItem.DropDown);
            }
        }

        public void RevertMerge()
        {
            // Reverting more often than merging does nothing.
            if (mMergedMenus.Count == 0)
            {
                return;
            }

            MenuAndToolStrip revertMenu = mMergedMenus.Pop();
            // Backwards order matters because each step's saved index holds for the collection as
            // it stood then. Example: item A is inserted at 2, then B at 2 pushes A to 3; undoing
            // B first brings A back to 2, where its own step expects it.
            for (int i = revertMenu.Undo.Count - 1; i >= 0; i--)
            {
                revertMenu.Undo[i]();
            }
        }

        /// <summary>
        /// Moves the source's items into the target as ToolStripManager.Merge does (by MergeAction
        /// and MergeIndex, MatchOnly items by text into their drop-downs), logging each step for
        /// RevertMerge. Mono's ToolStripManager merges a strip only once at a time, and the main
        /// strips take both the container's and the selected view's items.
        /// </summary>
        private static bool Merge(ToolStrip source, ToolStrip target, List<Action> undo)
        {
            // A false result is turned into an ArgumentException by the public Merge.
            if (!source.AllowMerge || !target.AllowMerge)
            {
                return false;
            }
            MergeItems(source.Items, target.Items, undo);
            return true;
        }

        private static void MergeItems(ToolStripItemCollection source, ToolStripItemCollection target, List<Action> undo)
        {
            // The items are copied first because Move removes them from the source while this loop
            // runs.
            foreach (ToolStripItem item in new ArrayList(source))
            {
                ToolStripItem match = null;
                // The first target item with the same Text is the match; it is used only by
                // MatchOnly, Replace and Remove.
                foreach (ToolStripItem candidate in target)
                {
                    if (candidate.Text == item.Text) { match = candidate; break; }
                }
                switch (item.MergeAction)
                {
                    case MergeAction.Insert:
                        // An Insert item with a negative MergeIndex stays in the source. The index
                        // is clamped: MergeIndex 10 on a 3-item target inserts at 3, the end.
                        if (item.MergeIndex >= 0)
                            Move(item, source, target, Math.Min(item.MergeIndex, target.Count), undo);
                        break;
                    case MergeAction.MatchOnly:
                        // MatchOnly moves nothing at this level; it only merges the drop-down
                        // children. Without a menu-item match, the item and its children stay in
                        // the source.
                        if (item is ToolStripMenuItem && match is ToolStripMenuItem)
                            MergeItems(((ToolStripMenuItem)item).DropDownItems, ((ToolStripMenuItem)match).DropDownItems, undo);
                        break;
                    case MergeAction.Replace:
                    case MergeAction.Remove:
                        if (match == null)
                            break;
                        // The match's position is saved before removal, so a Replace puts the new
                        // item in the same place and the undo step restores the old one there.
                        int at = target.IndexOf(match);
                        target.Remove(match);
                        undo.Add(() => target.Insert(Math.Min(at, target.Count), match));
                        if (item.MergeAction == MergeAction.Replace)
                            Move(item, source, target, at, undo);
                        break;
                    default:
                        // Append, and any other action, adds the item at the end.
                        Move(item, source, target, target.Count, undo);
                        break;
                }
            }
        }

        private static void Move(ToolStripItem item, ToolStripItemCollection source, ToolStripItemCollection target, int to, List<Action> undo)
        {
            // The source index is taken before removal so undo can return the item where it was;
            // Math.Min keeps the insert valid if the source has since shrunk.
            int from = source.IndexOf(item);
            source.Remove(item);
            target.Insert(to, item);
            undo.Add(() => { target.Remove(item); source.Insert(Math.Min(from, source.Count), item); });
        }
    }
}
