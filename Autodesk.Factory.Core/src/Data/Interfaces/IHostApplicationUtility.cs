using System;
using System.Collections.Generic;
using Autodesk.Factory.Core.Data.FactoryDataModel;

namespace Autodesk.Factory.Core.Data.Interfaces
{
    /// <summary>
    /// What the shared code asks of the CAD program it runs in; the host plug-in sets its
    /// implementation as Host.HostApplicationUtility. Members taking or returning WPF types are
    /// left out: an interface with them cannot be implemented where WPF is absent (Mono), and
    /// Host.ShowModalWindow reaches the host's own method instead.
    /// </summary>
    public interface IHostApplicationUtility
    {
        IntPtr MainWindowHandle { get; }

        object ActiveDocumentEntity { get; }

        /// <summary>
        /// Whether this host may change and save the layout data.
        /// </summary>
        bool CanModifyFactoryDataModel { get; }

        bool SupportSubLayout { get; }

        string ProductName { get; }

        bool DisplayInCADSupported { get; }

        void AssetPropertyDoHelp();

        void PalettesBrowserDoHelp();

        void CancelMeasureProperty();

        void MeasurePropertyDistance(ICommandCallbacks commandCallbacks);

        bool InvokeCommand(HostApplicationCommand command);

        bool CanVaultCommandBeExecuted();

        /// <summary>
        /// The open document of this file, or null.
        /// </summary>
        object FindExistingDocumentEntity(string filePath);

        object OpenDocumentEntity(string filePath);

        bool CloseDocumentEntity(object documentEntity);

        object OpenLayoutFile(string layoutFilePath, bool updateIfOpen);

        object CreateLayoutFile(string filePath, string templateFilePath, bool newLayout);

        bool IsFactoryLayoutFile(object documentEntity);

        bool IsActiveDocumentModifiable();

        IDisposable LockActiveDocument(string reason);

        ITransactionWrapper StartTransaction(object nativeObject, string reason);

        IList<FactoryLayerModel> GetAllLayers(object instanceObject);

        object GetAssetInstanceKey(object nativeObject);

        string GetSubLayoutLocalFilePath(object parentDocumentEntity, object subLayoutNativeObject);

        void RefreshPropertyPalette();

        void Highlight(object instanceKey);

        void RemoveHighlight(object instanceKey);

        void ClearHighlights();

        void Select(object instanceKey);

        void Select(IEnumerable<object> entities);

        void ClearSelections();

        void UpdateView();
    }
}
