/*
 * Maps Navisworks command id strings to FactoryCommandType values and back, and hands each command
 * to a BaseCommandHandler. Each handler is created on first request and cached in a dictionary for
 * the life of the manager. OnExecuteCommand and OnUpdateCommandState both resolve the id with
 * GetCommandTypeById, fetch the handler through GetCommandHandler, then call OnCommand or
 * OnUpdateCommandUI. Any id the mapping does not know falls back to the discussion-forum command,
 * so unknown ids still reach a handler. Construction also registers the locale and install
 * directory with FactoryHelpManager, which DisplayFactoryCommandHelp then uses to open help for a
 * command id.
 */
using System.Collections.Generic;

using Autodesk.Factory.FileManagementSystem.Common;
using Autodesk.Factory.Utils.Help;
using Autodesk.Factory.Utils.Misc;

using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Interop;

using navisworks.factory.plugin.CommandHandlers;

using Autodesk.Factory.Core.Analytics;

using System;

namespace navisworks.factory.plugin
{
    /// <summary>
    /// This class implements FactoryCommand Manager
    /// </summary>
    public class FactoryCommandManager
    {
        #region "Constructor"
        /// <summary>
        /// Creates a new instance of a <see cref="FactoryCommandManager"/>.
        /// </summary>
        public FactoryCommandManager()
        {
            // The dictionary starts empty and GetCommandHandler fills it one entry at a time. Help
            // registration swallows its own exceptions, so a failure there never stops the manager
            // from being built.
            m_commandDictionary = new Dictionary<FactoryCommandType, BaseCommandHandler>();
            //Register the help manager
            RegisterFactoryHelpManager();
        }
        #endregion

        #region "Action handlers"
        /// <summary>
        /// Method to handle the Command execution for provided command Id.
        /// </summary>
        /// <param name="commandId">command Id</param>
        public bool OnExecuteCommand(string commandId)
        {
            // A null or empty id returns false here; without this check GetCommandTypeById would
            // turn it into the discussion-forum command.
            if (String.IsNullOrEmpty(commandId) || m_commandDictionary == null)
                return false;

            // Example: "ID_Factory_GripSnap" maps to FACTORY_GRIP_SNAP. The first call creates a
            // GripSnapCommandHandler and stores it, and later calls reuse that instance. An
            // unlisted id such as "ID_Foo" maps to FACTORY_COMMUNITY_DISCUSSION_FORUM and gets a
            // community help handler.
            BaseCommandHandler handler = GetCommandHandler(GetCommandTypeById(commandId));
            if (handler == null)
                return false;

            // Analytics are recorded after the handler returns, whatever its result, using the raw
            // id string; an exception from OnCommand propagates and skips the recording.
            bool commandStatus = handler.OnCommand();

            AnalyticsDataRecorder.RecordCommand(commandId);

            return commandStatus;
        }

        /// <summary>
        /// Method to handle the UI update for provided command Id.
        /// </summary>
        /// <param name="commandId">command Id</param>
        public bool OnUpdateCommandState(string commandId)
        {
            // Unlike OnExecuteCommand there is no empty-id check, so a null or empty id resolves
            // to the discussion-forum handler and reports that handler's enabled state.
            if (m_commandDictionary == null)
                return false;

            BaseCommandHandler handler = GetCommandHandler(GetCommandTypeById(commandId));
            if (handler == null)
                return false;

            return handler.OnUpdateCommandUI();
        }
        #endregion

        #region "Command handler mangement routines"

        /// <summary>
        /// Method to get specific command handler from command handler dictionary,
        /// the command handler instance is created on first request.
        /// </summary>
        /// <param name="commandId">Command enum type</param>
        /// <returns>Command handler instance</returns>
        public BaseCommandHandler GetCommandHandler(FactoryCommandType commandId)
        {
            // The cache is checked first, so each command type has at most one handler instance,
            // and any state a handler keeps lasts between calls.
            if (m_commandDictionary.ContainsKey(commandId))
                return m_commandDictionary[commandId];

            BaseCommandHandler commandHandler = null;

            // Each case creates, stores and returns the handler in one step. A type with no case,
            // such as FACTORY_ABOUT, falls through to null and is not cached, so it yields null on
            // every request.
            switch (commandId)
            {
                case FactoryCommandType.FACTORY_OPEN_LAYOUT:
                    commandHandler = new OpenLayoutCommandHandler(String.Empty);

                    m_commandDictionary.Add(FactoryCommandType.FACTORY_OPEN_LAYOUT, commandHandler);
                    return commandHandler;

                case FactoryCommandType.FACTORY_RESIZE_FLOOR:
                    commandHandler = new ResizeFloorCommandHandler();

                    m_commandDictionary.Add(FactoryCommandType.FACTORY_RESIZE_FLOOR, commandHandler);
                    return commandHandler;
                case FactoryCommandType.FACTORY_GRIP_SNAP:
                    commandHandler = new GripSnapCommandHandler();

                    m_commandDictionary.Add(FactoryCommandType.FACTORY_GRIP_SNAP, commandHandler);
                    return commandHandler;
                case FactoryCommandType.FACTORY_SET_LANDING_SURFACE:
                    commandHandler = new SetLandingSurfaceCommandHandler();

                    m_commandDictionary.Add(FactoryCommandType.FACTORY_SET_LANDING_SURFACE, commandHandler);
                    return commandHandler;

                // These seven types share one handler class, but each type gets its own instance,
                // stored under its own value and built with the type it was requested for.
                case FactoryCommandType.FACTORY_GET_STARTED_TUTORIAL:
                case FactoryCommandType.FACTORY_COMMUNITY_WHATS_NEW:
                case FactoryCommandType.FACTORY_COMMUNITY_YOUTUBE_HELP:
                case FactoryCommandType.FACTORY_COMMUNITY_FACEBOOK_HELP:
                case FactoryCommandType.FACTORY_COMMUNITY_TWITTER_HELP:
                case FactoryCommandType.FACTORY_COMMUNITY_DISCUSSION_FORUM:
                case FactoryCommandType.FACTORY_COMMUNITY_IDEA_STATION:
                    commandHandler = new FactoryCommunityHelpCommandHandler(commandId);

                    m_commandDictionary.Add(commandId, commandHandler);
                    return commandHandler;

                case FactoryCommandType.FACTORY_POINTCLOUD_RECAP:
                    commandHandler = new PointCloudReCapCommandHandler();

                    m_commandDictionary.Add(FactoryCommandType.FACTORY_POINTCLOUD_RECAP, commandHandler);
                    return commandHandler;
                case FactoryCommandType.FACTORY_POINTCLOUD_ATTACH:
                    commandHandler = new PointCloudAttachCommandHandler();

                    m_commandDictionary.Add(FactoryCommandType.FACTORY_POINTCLOUD_ATTACH, commandHandler);
                    return commandHandler;
                case FactoryCommandType.FACTORY_POINTCLOUD_REALVIEW_VISIBILITY:
                    commandHandler = new PointCloudRealViewGroupVisibilityCommandHandler();

                    m_commandDictionary.Add(FactoryCommandType.FACTORY_POINTCLOUD_REALVIEW_VISIBILITY, commandHandler);
                    return commandHandler;
                case FactoryCommandType.FACTORY_POINTCLOUD_REALVIEW_INDICATOR_VISIBILITY:
                    commandHandler = new PointCloudRealViewIndicatorVisibilityCommandHandler();

                    m_commandDictionary.Add(FactoryCommandType.FACTORY_POINTCLOUD_REALVIEW_INDICATOR_VISIBILITY, commandHandler);
                    return commandHandler;
                case FactoryCommandType.FACTORY_POINTCLOUD_REALVIEW_LABEL_VISIBILITY:
                    commandHandler = new PointCloudRealLabelVisibilityCommandHandler();

                    m_commandDictionary.Add(FactoryCommandType.FACTORY_POINTCLOUD_REALVIEW_LABEL_VISIBILITY, commandHandler);
                    return commandHandler;

                case FactoryCommandType.FACTORY_OPEN_IN_AUTOCAD:
                    commandHandler = new OpenInAutoCADCommandHandler();

                    m_commandDictionary.Add(commandId, commandHandler);
                    return commandHandler;
                case FactoryCommandType.FACTORY_OPEN_IN_INVENTOR:
                    commandHandler = new OpenInInventorCommandHandler();

                    m_commandDictionary.Add(commandId, commandHandler);
                    return commandHandler;
                case FactoryCommandType.FACTORY_LAYOUT_BROWSER:
                    commandHandler = new LayoutBrowserCommandHandler();

                    m_commandDictionary.Add(commandId, commandHandler);
                    return commandHandler;
            }
            return null;
        }
        #endregion

        #region "Help"
        /// <summary>
        /// Method to get the command Id for a specific Factory command type.
        /// </summary>
        /// <param name="commandType">Factory command type</param>
        /// <returns>Command Id</returns>
        public static string GetCommandIdByFactoryCommandType(FactoryCommandType commandType)
        {
            // Inverse of GetCommandTypeById; the strings must match the Command attributes on
            // FactoryCommandHandlerPlugin. The discussion forum and FACTORY_ABOUT both reach
            // default, so FACTORY_ABOUT converts to the forum id and back to
            // FACTORY_COMMUNITY_DISCUSSION_FORUM rather than to itself.
            switch (commandType)
            {
                case FactoryCommandType.FACTORY_OPEN_LAYOUT:
                    return "ID_Factory_Layout";
                case FactoryCommandType.FACTORY_RESIZE_FLOOR:
                    return "ID_Factory_ResizeFloor";
                case FactoryCommandType.FACTORY_GRIP_SNAP:
                    return "ID_Factory_GripSnap";
                case FactoryCommandType.FACTORY_SET_LANDING_SURFACE:
                    return "ID_Factory_GroundTool";
                case FactoryCommandType.FACTORY_GET_STARTED_TUTORIAL:
                    return "ID_Factory_Getting_Started";
                case FactoryCommandType.FACTORY_COMMUNITY_WHATS_NEW:
                    return "ID_Factory_Whats_New";
                case FactoryCommandType.FACTORY_COMMUNITY_YOUTUBE_HELP:
                    return "ID_Factory_Community_YouTube";
                case FactoryCommandType.FACTORY_COMMUNITY_FACEBOOK_HELP:
                    return "ID_Factory_Community_Facebook";
                case FactoryCommandType.FACTORY_COMMUNITY_TWITTER_HELP:
                    return "ID_Factory_Community_Twitter";
                case FactoryCommandType.FACTORY_COMMUNITY_IDEA_STATION:
                    return "ID_Factory_Community_Idea_Station";
                case FactoryCommandType.FACTORY_POINTCLOUD_RECAP:
                    return "ID_Factory_PointCloudAutodeskReCap";
                case FactoryCommandType.FACTORY_POINTCLOUD_ATTACH:
                    return "ID_Factory_PointCloudAttach";
                case FactoryCommandType.FACTORY_POINTCLOUD_REALVIEW_VISIBILITY:
                    return "ID_Factory_PointCloudRVGroup";
                case FactoryCommandType.FACTORY_POINTCLOUD_REALVIEW_INDICATOR_VISIBILITY:
                    return "ID_Factory_PointCloudRVIndicator_Visibility";
                case FactoryCommandType.FACTORY_POINTCLOUD_REALVIEW_LABEL_VISIBILITY:
                    return "ID_Factory_PointCloudRVLabel_Visibility";
                case FactoryCommandType.FACTORY_OPEN_IN_AUTOCAD:
                    return "ID_Factory_OpenInAutoCAD";
                case FactoryCommandType.FACTORY_OPEN_IN_INVENTOR:
                    return "ID_Factory_OpenInInventor";
                case FactoryCommandType.FACTORY_LAYOUT_BROWSER:
                    return "ID_Factory_Layout_Browser";
                default:
                    return "ID_Factory_Community_Discussion_Forum";
            }
        }

        /// <summary>
        /// Method to get the FactoryCommandType enum value for specified command Id.
        /// </summary>
        /// <param name="id">command Id</param>
        /// <returns>FactoryCommandType enum value (if command not defined then Help > Discussion forum).</returns>
        public static FactoryCommandType GetCommandTypeById(string id)
        {
            // Exact, case-sensitive match: "id_factory_layout" misses and, like any unmatched,
            // null or empty id, returns FACTORY_COMMUNITY_DISCUSSION_FORUM. No id maps to
            // FACTORY_ABOUT.
            switch (id)
            {
                case "ID_Factory_Layout":
                    return FactoryCommandType.FACTORY_OPEN_LAYOUT;
                case "ID_Factory_ResizeFloor":
                    return FactoryCommandType.FACTORY_RESIZE_FLOOR;
                case "ID_Factory_GripSnap":
                    return FactoryCommandType.FACTORY_GRIP_SNAP;
                case "ID_Factory_GroundTool":
                    return FactoryCommandType.FACTORY_SET_LANDING_SURFACE;
                case "ID_Factory_Getting_Started":
                    return FactoryCommandType.FACTORY_GET_STARTED_TUTORIAL;
                case "ID_Factory_Whats_New":
                    return FactoryCommandType.FACTORY_COMMUNITY_WHATS_NEW;
                case "ID_Factory_Community_YouTube":
                    return FactoryCommandType.FACTORY_COMMUNITY_YOUTUBE_HELP;
                case "ID_Factory_Community_Facebook":
                    return FactoryCommandType.FACTORY_COMMUNITY_FACEBOOK_HELP;
                case "ID_Factory_Community_Twitter":
                    return FactoryCommandType.FACTORY_COMMUNITY_TWITTER_HELP;
                case "ID_Factory_Community_Idea_Station":
                    return FactoryCommandType.FACTORY_COMMUNITY_IDEA_STATION;
                case "ID_Factory_PointCloudAutodeskReCap":
                    return FactoryCommandType.FACTORY_POINTCLOUD_RECAP;
                case "ID_Factory_PointCloudAttach":
                    return FactoryCommandType.FACTORY_POINTCLOUD_ATTACH;
                case "ID_Factory_PointCloudRVGroup":
                    return FactoryCommandType.FACTORY_POINTCLOUD_REALVIEW_VISIBILITY;
                case "ID_Factory_PointCloudRVIndicator_Visibility":
                    return FactoryCommandType.FACTORY_POINTCLOUD_REALVIEW_INDICATOR_VISIBILITY;
                case "ID_Factory_PointCloudRVLabel_Visibility":
                    return FactoryCommandType.FACTORY_POINTCLOUD_REALVIEW_LABEL_VISIBILITY;
                case "ID_Factory_OpenInAutoCAD":
                    return FactoryCommandType.FACTORY_OPEN_IN_AUTOCAD;
                case "ID_Factory_OpenInInventor":
                    return FactoryCommandType.FACTORY_OPEN_IN_INVENTOR;
                case "ID_Factory_Layout_Browser":
                    return FactoryCommandType.FACTORY_LAYOUT_BROWSER;
                default:
                    return FactoryCommandType.FACTORY_COMMUNITY_DISCUSSION_FORUM;
            }
        }

        /// <summary>
        /// Method to register the Factory Help File with the Navisworks help manager.
        /// </summary>
        public static void RegisterFactoryHelpManager()
        {
            // Any exception ends registration silently, and the constructor that calls this gets
            // no sign of whether help is available.
            try
            {
                // LocaleInfo fills both out values; the locale name is the key that selects the
                // locale definition below.
                string localeName = String.Empty;
                string localeLangId = String.Empty;
                LcUResource.LocaleInfo(out localeName, out localeLangId);

                string installDir = LcUResource.GetInstallDir();

                //The installDir points to the loadable content (non-localized content) while the locale points to the localized content
                FactoryHelpManager.RegisterLocaleDefinition(LocaleDefinitionManager.GetLocaleDefinitionFromLanguageKey(localeName));
                // Runs after the locale definition is registered; if an earlier step throws, the
                // catch skips this call and the directories stay unregistered.
                FactoryHelpManager.RegisterDirectories(installDir);
            }
            // Navisworks sporadically throws exceptions
            // if we're not yet initialized
            catch (Exception) { }
        }

        /// <summary>
        /// Method to display the factory help file using specified command Id.
        /// </summary>
        /// <param name="commandId">string specifying command Id</param>
        /// <returns>true</returns>
        public static bool DisplayFactoryCommandHelp(string commandId)
        {
            try
            {
                // ShowFactoryHelp receives the raw Navisworks command id, not a
                // FactoryCommandType.
                FactoryHelpManager.ShowFactoryHelp(commandId);
            }
            catch
            { }

            // Returns true even when showing help threw, because the empty catch discards the
            // error.
            return true;
        }
        #endregion


        #region "Class member data"
        /// <summary>
        /// Keyed by command type rather than id string, so id strings that map to the same type
        /// share one handler, including every unknown id through the forum fallback.
        /// </summary>
        private Dictionary<FactoryCommandType, BaseCommandHandler> m_commandDictionary;

        /// <summary>
        /// FactoryCommandManager command types
        /// </summary>
        public enum FactoryCommandType
        {
            /// <summary>
            /// Values are implicit integers from 0 in declaration order, so inserting or reordering
            /// members renumbers every member after them.
            /// </summary>
            FACTORY_OPEN_LAYOUT,

            FACTORY_RESIZE_FLOOR,
            FACTORY_GRIP_SNAP,
            FACTORY_SET_LANDING_SURFACE,

            FACTORY_GET_STARTED_TUTORIAL,

            /// <summary>
            /// Has no id string in either mapping and no case in GetCommandHandler, which returns
            /// null for it.
            /// </summary>
            FACTORY_ABOUT,
            FACTORY_COMMUNITY_WHATS_NEW,
            FACTORY_COMMUNITY_YOUTUBE_HELP,
            FACTORY_COMMUNITY_FACEBOOK_HELP,
            FACTORY_COMMUNITY_TWITTER_HELP,
            /// <summary>
            /// Fallback for every unmatched id in GetCommandTypeById, and its id is the default
            /// result of GetCommandIdByFactoryCommandType.
            /// </summary>
            FACTORY_COMMUNITY_DISCUSSION_FORUM,
            FACTORY_COMMUNITY_IDEA_STATION,

            FACTORY_POINTCLOUD_RECAP, //ReCap
            FACTORY_POINTCLOUD_ATTACH, //Attach
            FACTORY_POINTCLOUD_REALVIEW_VISIBILITY, //RealView Group Visibility Toggle
            FACTORY_POINTCLOUD_REALVIEW_INDICATOR_VISIBILITY, //RealView Access points visibility Toggle
            FACTORY_POINTCLOUD_REALVIEW_LABEL_VISIBILITY, //RealView Labels visibility Toggle

            FACTORY_OPEN_IN_AUTOCAD,
            FACTORY_OPEN_IN_INVENTOR,
            FACTORY_LAYOUT_BROWSER
        }
        #endregion
    }
}
