/*
 * Revit external command that opens the settings dialog. Any exception becomes a Failed result,
 * with its message handed back through message.
 */
using System;
using System.Windows.Forms;

using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;

namespace BCF_Manager
{
   [TransactionAttribute(TransactionMode.Manual)]
   [RegenerationAttribute(RegenerationOption.Manual)]
   [JournalingAttribute(JournalingMode.NoCommandData)]
   public class Settings : IExternalCommand
   {
      public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
      {
         try
         {
            try
            {
               // This call throws once any window exists in the process, which is likely inside
               // Revit, so the error is ignored.
               System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            }
            catch (Exception)
            {
               // do nothing
            }

            SharedAnalytics.TrackEvent("Settings", "Show settings dialog");
            
            var dialog = new DlgSettings();
            dialog.ShowForm();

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
