/*
 * Revit command that opens the help center in the default browser. It appends the application
 * language code to a base URL, records a help analytics event, then launches the address through
 * the shell. The URL is built before the try block, so only tracking and launch errors are
 * returned as the failure message.
 */
#region Namespaces
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
#endregion
using System;
using System.Diagnostics;

namespace BCF_Manager
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.NoCommandData)]
    public class Help : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            var sHelpUrl = Globals.TEXT_URL_JALTATRA_HELPCENTER + SettingsLanguage.GetUrlApplicationLanguageCode(); //#lizard forgives

            try
            {
                //track help center use
                SharedAnalytics.TrackEvent("Miscellaneous", "Help");

                Process.Start(new ProcessStartInfo(sHelpUrl) { UseShellExecute = true });
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return Result.Failed;
            }
        }
    }
}
