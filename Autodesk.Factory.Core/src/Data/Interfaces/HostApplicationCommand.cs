namespace Autodesk.Factory.Core.Data.Interfaces
{
    /// <summary>
    /// Commands the shared code asks the host application to run.
    /// </summary>
    public enum HostApplicationCommand
    {
        OpenLayout,
        FILE_OPEN = OpenLayout,
        OpenLayoutFromVault,
        VAULT_FILE_OPEN = OpenLayoutFromVault,
        CreateLayout,
        CreateLayoutFromTemplate,
        LoginDataManage,
    }
}
