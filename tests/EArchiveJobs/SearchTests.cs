/*
 * Checks searching in the register. A quick search typed into the toolbar box filters the shown
 * rows by file name regardless of case. The advanced search dialog finds the shell dossier by its
 * title and today's creation date, and shows the result in the "Keresési eredmények" folder.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Dalbetec.eArchivum.Winforms;
using Dalbetec.eArchivum.Winforms.Searching;
using Xunit;

namespace Security.Tests.EArchiveJobs
{
    /// <summary>Quick search by file name and advanced search by title and send date.</summary>
    [Collection("Test collection for Security.Tests.XSignEngine.XSignEngineTests")]
    public class SearchTests
    {
        [Fact]
        public void QuickSearchFiltersByNameAndAdvancedSearchFindsByTitleAndDate()
        {
            using (var run = new ProgramRun())
            {
                string contract = run.ShellDossier("szerzodes.es3", "Szerződés 2026");
                string minutes = run.SignedEFile("jegyzokonyv.es3", "jegyzőkönyv");
                int quick = -1;
                string[] found = null;
                run.Run(
                    (main, dialog) => { ProgramRun.Call(main, "AddFiles", new[] { contract, minutes }, true); return true; },
                    (main, dialog) => dialog == null && ProgramRun.SelectFolder(main, "Összes"),
                    (main, dialog) => { ProgramRun.Field<ToolStripTextBox>(main, "tstbSearch").Text = "JEGYZO"; return true; },
                    (main, dialog) => { quick = ProgramRun.Shown(main).Count(r => r.FileName == "jegyzokonyv.es3") * 10 + ProgramRun.Shown(main).Count; ProgramRun.Field<ToolStripTextBox>(main, "tstbSearch").Text = ""; return true; },
                    (main, dialog) => { ProgramRun.Later(main, "tsmiAdvencedSearch_Click"); return true; },
                    (main, dialog) =>
                    {
                        // On the first call the dialog is filled, OK is answered and the step
                        // returns false. Once the dialog has closed, the step succeeds if the
                        // results folder can be selected.
                        if (!(dialog is SearchDialog)) return dialog == null && ProgramRun.SelectFolder(main, "Keresési eredmények", true);
                        ProgramRun.Field<TextBox>(dialog, "tbTitle").Text = "Szerződés";
                        ProgramRun.Field<IntervalSelectorControl>(dialog, "intSelCreationDate").FromDate = DateTime.Today;
                        ProgramRun.Answer(dialog, DialogResult.OK);
                        return false;
                    },
                    (main, dialog) => { found = ProgramRun.Shown(main).Select(r => r.FileName).ToArray(); return true; });
                Assert.Equal(11, quick);
                Assert.Equal(new[] { "szerzodes.es3" }, found);
            }
        }
    }
}
