/*
 * Loads and saves a layout's FactoryModel through a data file whose path
 * FactoryFileManagementSystem derives from the layout document path. Both public entry points
 * validate their arguments and then run their own pre-check against the file management system.
 * When that pre-check fails they return null instead of throwing. Loading reads the whole file as
 * text and hands it to StoredObjectManager to parse and verify. Saving gets the text from
 * StoredObjectManager and overwrites the file with it.
 */
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.DataManagement.Interfaces;
using Autodesk.Factory.DataManagement.Objects;
using Autodesk.Factory.FileManagementSystem.Common;
using Autodesk.Factory.Core.Utilities;
using System;
using System.IO;

namespace Autodesk.Factory.DataManagement.DataManagementSystems
{
    /// <summary>
    /// Stores the data model of a layout as a serialized string in the data file belonging to the layout document.
    /// </summary>
    internal class FileBasedDataManagement : IDataManagementSystem
    {
        /// <summary>
        /// Accepts every path, so the CanManageData tests in the methods below never reject
        /// anything.
        /// </summary>
        public bool CanManageData(string fullPathToLayoutDocument)
        {
            return true;
        }

        public FactoryModel GetFactoryModelForLayout(string fullPathToLayoutDocument)
        {
            // Since CanManageData always returns true, only a null, empty or whitespace path leads
            // to this exception.
            if (string.IsNullOrWhiteSpace(fullPathToLayoutDocument) || !this.CanManageData(fullPathToLayoutDocument))
            {
                throw new ArgumentOutOfRangeException("fullPathToLayoutDocument");
            }

            // A false result covers three cases: a path that is not a layout file, a failed update
            // of the data file, and a data file that does not exist. Callers get null for all of
            // them.
            if (!this.PreCheckForOpenDataFile(fullPathToLayoutDocument))
            {
                return null;
            }

            // Use the Data Management System to load the in-memory data object

            return StoredObjectManager.StringToDataObject<FactoryModel>(File.ReadAllText(GetDataFilePath(fullPathToLayoutDocument)));
        }

        public FactoryModel SaveFactoryModelForLayout(string fullPathToLayoutDocument, FactoryModel modelToSave, UnitType unitType = UnitType.Standard)
        {
            if (string.IsNullOrWhiteSpace(fullPathToLayoutDocument) || !this.CanManageData(fullPathToLayoutDocument))
            {
                throw new ArgumentOutOfRangeException("fullPathToLayoutDocument");
            }

            if (modelToSave == null)
            {
                throw new ArgumentNullException("modelToSave");
            }

            // The pre-check runs before serialization, so a data file that cannot be updated or
            // made editable leaves the file untouched.
            if (!this.PreCheckForSaveDataFile(fullPathToLayoutDocument))
            {
                return null;
            }

            string dataFile = GetDataFilePath(fullPathToLayoutDocument);
            
            // Use the Data Management System to serialize the in-memory data object

            string serializedData = StoredObjectManager.DataObjectToString<FactoryModel>(modelToSave);

            // Overwrite the data file with the contents

            File.WriteAllText(dataFile, serializedData);

            // The caller's own instance is returned, not a reloaded copy.
            return modelToSave;
        }

        private string GetDataFilePath(string fullPathToDocument)
        {
            return FactoryFileManagementSystem.GetDataFilePath(fullPathToDocument);
        }

        public bool PreCheckForOpenDataFile(string layoutCADFilePath)
        {
            if (!FactoryFileManagementSystem.IsFactoryLayoutFile(layoutCADFilePath))
            {
                return false;
            }

            if (!FactoryFileManagementSystem.UpdateFileToLatest(FactoryFileManagementSystem.GetDataFilePath(layoutCADFilePath), false, true))
            {
                return false;
            }

            // A layout whose data file was never written has no stored model yet.
            return File.Exists(FactoryFileManagementSystem.GetDataFilePath(layoutCADFilePath));
        }

        /// <summary>
        /// Unlike the open check, this does not test that the path is a layout file, and it does
        /// not itself require the data file to exist.
        /// </summary>
        public bool PreCheckForSaveDataFile(string layoutCADFilePath)
        {
            string dataFilePath = FactoryFileManagementSystem.GetDataFilePath(layoutCADFilePath);

            if (!FactoryFileManagementSystem.UpdateFileToLatest(dataFilePath, false, false))
            {
                return false;
            }

            if (!FactoryFileManagementSystem.MakeFileEditable(dataFilePath, false))
            {
                return false;
            }
            return true;
        }
    }
}
