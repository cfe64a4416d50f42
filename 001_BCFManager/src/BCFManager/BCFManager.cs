/*
 * Declares a Tekla Structures plugin, registered as "BCF_Manager" with the dialog
 * "BCF_Manager.DlgMain". It keeps the data it is constructed with, defines no input, and its Run
 * does no model work and returns true.
 */
using System.Collections.Generic;
using Tekla.Structures.Plugins;

namespace BCFManager
{
    [Plugin("BCF_Manager")]
    [PluginUserInterface("BCF_Manager.DlgMain")]
    public class BCFManager : PluginBase
    {
        #region Fields
        private BCFManagerData Data { get; set; }
        #endregion

        #region Constructor
        public BCFManager(BCFManagerData data)
        {
            Data = data;
        }
        #endregion
        #region Overrides

        public override List<InputDefinition> DefineInput()
        {
            return null;
        }

        public override bool Run(List<InputDefinition> inputs)
        {
            return true;
        }

        #endregion
    }
}
