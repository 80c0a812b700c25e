/*
 * Declares callback shapes for option buttons: one takes an entity name and entity object when
 * clicked, the other takes an entity name and decides whether the button is enabled.
 */
using System;
using Autodesk.DataManagement.Addin;
using Autodesk.DataManagement.Addin.Framework.Services;
using Autodesk.DataManagement.Addin.Framework;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Vault;
using Autodesk.Connectivity.WebServices;


using Autodesk.Factory.FileManagementSystem.Vault.UI;
using Autodesk.Factory.FileManagementSystem.Vault.VaultAssets;
using Autodesk.Factory.FileManagementSystem.Vault.VaultAssets.Utility;

namespace Autodesk.Factory.FileManagementSystem.Vault
{
    public delegate bool OptionButtonClickHandler(String entityName, object entity);
    public delegate bool OptionButtonEnableHandler(String entityName);
}
