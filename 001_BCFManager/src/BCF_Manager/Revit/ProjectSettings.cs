/*
 * Static holder for the single version-1 settings object. GetPersistableSettings yields that
 * instance for PersistentStorageMgr to reset, load and save. ViewpointCreationMode reads and
 * writes the same instance, so loaded values appear here directly.
 */
using System.Collections.Generic;

namespace BCF_Manager.Revit
{
	static class ProjectSettings
	{
		private static ProjectSettingsVersion1 sSettingsV1 = new ProjectSettingsVersion1();

		public static IEnumerable<IProjectSettingsData> GetPersistableSettings()
		{
			return new[]
			{
				sSettingsV1 as IProjectSettingsData 
			};
		}

		/// <summary>
		/// Current viewpoint creation mode.
		/// </summary>
		public static ViewpointCreationMode ViewpointCreationMode
		{
			get { return sSettingsV1.ViewpointCreationMode; }
			set { sSettingsV1.ViewpointCreationMode = value; }
		}
	}
}
