/*
 * Revit external command that records an info analytics event and shows the DlgInfo form for a
 * BC_ProjectManager built from the token, assembly file version and client id; any exception
 * becomes a failed result carrying its message.
 */
using System;
using System.Windows.Forms;
using System.Windows;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Microsoft.VisualBasic.FileIO;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using System.Timers;

namespace BCF_Manager
{
	[Transaction(TransactionMode.Manual)]
	[Regeneration(RegenerationOption.Manual)]
	[Journaling(JournalingMode.NoCommandData)]
	public class About : IExternalCommand
	{
		public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			try
			{
				try
				{
					// Errors here are swallowed so the dialog still opens; Windows Forms throws
					// from this call once a window has already been created in the process.
					System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
				}
				catch (Exception)
				{
				}

				SharedAnalytics.TrackEvent("Miscellaneous", "Info");

				DlgInfo dlgInfo = new DlgInfo();
				dlgInfo.ShowForm(BC_ProjectManager.GetInstance(Globals.sWSToken, Globals.GetAssemblyFileVersion(), App_Interface.GetApplicationClientId()));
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
