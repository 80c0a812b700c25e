/*
 * Connects two supplied delegates to a file-selection dialog's options button. One delegate
 * decides whether the button is enabled and the other runs when it is clicked. Both look only at
 * the first selected entity.
 */
using Autodesk.DataManagement.Addin.Vault.SelectVaultFileService;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Factory.FileManagementSystem.Vault
{
    internal class OptionsButtonHandlerHelper
    {
        private OptionButtonClickHandler _ClickHandler;
        private OptionButtonEnableHandler _IsEnableHandler;

        internal OptionsButtonHandlerHelper(OptionButtonClickHandler clickHandler, OptionButtonEnableHandler isEnanbleHandler)
        {
            _ClickHandler = clickHandler;
            _IsEnableHandler = isEnanbleHandler;
        }

        internal bool OnOptionsButtonClicked(SelectFileSettings.ButtonOption buttonOption, IEnumerable<IEntity> selectEntities)
        {
            // With no selection, a click does nothing; true is returned on every path, including
            // when no click delegate was given.
            if (selectEntities == null || selectEntities.Count() <= 0) return true;

            IEntity entity = selectEntities.First();

            string entityName = entity.EntityName;
            if (_ClickHandler != null)
            {
                _ClickHandler(entityName, entity);
            }
            return true;
        }
        internal void SetOptionsButtonState(SelectFileSettings.ButtonOption buttonOption, IEnumerable<IEntity> selectEntities)
        {
            // The button starts disabled, so a null or empty selection leaves it off. With a
            // selection and no enable delegate, it is enabled; otherwise the delegate decides from
            // the first entity's name.
            buttonOption.EnabledState = false;
            if (selectEntities == null || selectEntities.Count() <= 0) return;


            string entityName = selectEntities.First().EntityName;

            if (_IsEnableHandler != null)
            {
                buttonOption.EnabledState = _IsEnableHandler(entityName);
            }
            else
            {
                buttonOption.EnabledState = true;
            }
        }
    }
}
