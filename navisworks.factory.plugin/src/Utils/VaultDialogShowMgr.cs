/*
 * Runs FactoryFileManagementSystem.PreWorkflowAction on the next application idle after creation,
 * and again after each dialog show setting change. Each run is non-interactive and not delayed.
 * The instance is created lazily through Instance. The _isIdleHooked flag keeps the Idle handler
 * subscribed at most once, so several setting changes before the next idle still produce a single
 * run.
 */
using System;
using Autodesk.Factory.FileManagementSystem.Vault;
using Autodesk.Factory.FileManagementSystem.Common;
using Autodesk.Navisworks.Api;

namespace navisworks.factory.plugin.Utils
{
    public class VaultDialogShowMgr
    {
        private bool _isIdleHooked = false;
        static VaultDialogShowMgr _instance = null;
        public static VaultDialogShowMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new VaultDialogShowMgr();
                }
                return _instance;
            }
        }

        private VaultDialogShowMgr()
        {
            HookIdle();
            VaultDialogUtils.DialogShowSettingChanged += new EventHandler(VaultDialogUtils_DialogShowSettingChanged);
        }

        private void VaultDialogUtils_DialogShowSettingChanged(object sender, EventArgs e)
        {
            HookIdle();
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            FileManageActionExecuteSettings settings = new FileManageActionExecuteSettings()
            {
                DelayExecute = false,
                Interactable = false
            };

            FactoryFileManagementSystem.PreWorkflowAction(settings);

            // Unsubscribing after the first idle keeps the action from repeating on every later
            // idle event until the next setting change hooks it again.
            UnHookIdle();
        }

        private void UnHookIdle()
        {
            if (!_isIdleHooked)
            {
                return;
            }
            _isIdleHooked = false;

            Application.Idle -= Application_Idle;
        }

        private void HookIdle()
        {
            if (_isIdleHooked)
            {
                return;
            }
            _isIdleHooked = true;

            Application.Idle += Application_Idle;
        }
    }
}
