using Autodesk.Revit.DB.ExtensibleStorage;

namespace BCF_Manager
{
    /// <summary>One version of the project settings stored in a model's extensible storage.</summary>
    public interface IProjectSettingsData
    {
        void ResetToDefaults();
        Schema GetSchema();
        void LoadFrom(Entity entity);
        void SaveInto(Entity entity);
    }
}
