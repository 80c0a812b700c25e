namespace Autodesk.Factory.FileManagementSystem.Common
{
    /// <summary>
    /// Both flags default to false: no dialogs and immediate execution.
    /// </summary>
    public class FileManageActionExecuteSettings
    {
        /// <summary>
        /// Allow the executor to show interactable dialog if needed. Default: false
        /// </summary>
        public bool Interactable { get; set; }

        /// <summary>
        /// Indicate the executor to execute now or delay executing. Default: false (Execute speed up)
        /// </summary>
        public bool DelayExecute { get; set; }

        public FileManageActionExecuteSettings()
        {
            Interactable = false;
            DelayExecute = false;
        }
    }
}
