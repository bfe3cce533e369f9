/*
 * Button command that opens the PMR import window through the static frmPMRImport.OpenWindow each
 * time the button runs.
 */
using System.Windows.Forms;

using PELNOTEC.ENoss.Framework.AddIn.Base.AddIns.Codons;
using PELNOTEC.ENoss.Framework.Services;

namespace Mitavel.Zenderel.PMR
{
    /// <summary>
    /// Summary description for PMRImportCmd.
    /// </summary>
    public class PMRImportCmd : AbstractButtonCommand
    {
        public PMRImportCmd()
        {
        }

        public override void Run()
        {
            frmPMRImport.OpenWindow();
        }
    }
}
