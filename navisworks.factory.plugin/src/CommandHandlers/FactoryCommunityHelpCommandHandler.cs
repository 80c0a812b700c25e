/*
 * Maps a help or community command type to its action. The tutorial and what's-new types look up
 * their command id and pass it to FactoryCommandManager's help display. The forum, social and idea
 * station types read a URL from the resource table and open it through PlayFactoryWebContents. The
 * command type is fixed at construction and read on each OnCommand call. Any type not listed falls
 * to the default branch and returns false. Every handled type returns true, even when the page
 * could not be opened.
 */
using System;
using System.Linq;
using System.Text;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Gui;
using Autodesk.Navisworks.Gui.Interface;
using Autodesk.Navisworks.Api.Interop;

namespace navisworks.factory.plugin.CommandHandlers
{
    public class FactoryCommunityHelpCommandHandler : BaseCommandHandler
    {
        public FactoryCommunityHelpCommandHandler(FactoryCommandManager.FactoryCommandType commandType)
            : base()
        {
            CommandType = commandType;
        }

        public override bool OnCommand()
        {
            switch (CommandType)
            {
                case FactoryCommandManager.FactoryCommandType.FACTORY_GET_STARTED_TUTORIAL:
                    {
                        string uCommandId = FactoryCommandManager.GetCommandIdByFactoryCommandType(CommandType);
                        FactoryCommandManager.DisplayFactoryCommandHelp(uCommandId);
                        return true;
                    }

                case FactoryCommandManager.FactoryCommandType.FACTORY_COMMUNITY_DISCUSSION_FORUM:
                    {
                        // Whatever string the resource lookup returns is passed on unchecked;
                        // PlayFactoryWebContents handles the null or empty case itself.
                        string url = LcUResource.FindString("factory_online_DiscussionForum");
                        PlayFactoryWebContents(url);
                        return true;
                    }

                case FactoryCommandManager.FactoryCommandType.FACTORY_COMMUNITY_FACEBOOK_HELP:
                    {
                        string url = LcUResource.FindString("factory_online_Facebook");
                        PlayFactoryWebContents(url);
                        return true;
                    }

                case FactoryCommandManager.FactoryCommandType.FACTORY_COMMUNITY_TWITTER_HELP:
                    {
                        string url = LcUResource.FindString("factory_online_Twitter");
                        PlayFactoryWebContents(url);
                        return true;
                    }

                case FactoryCommandManager.FactoryCommandType.FACTORY_COMMUNITY_WHATS_NEW:
                    {
                        string uCommandId = FactoryCommandManager.GetCommandIdByFactoryCommandType(CommandType);
                        FactoryCommandManager.DisplayFactoryCommandHelp(uCommandId);
                        return true;
                    }

                case FactoryCommandManager.FactoryCommandType.FACTORY_COMMUNITY_YOUTUBE_HELP:
                    {
                        string url = LcUResource.FindString("factory_online_YouTube");
                        PlayFactoryWebContents(url);
                        return true;
                    }

                case FactoryCommandManager.FactoryCommandType.FACTORY_COMMUNITY_IDEA_STATION:
                    {
                        string url = LcUResource.FindString("factory_online_IdeaStation");
                        PlayFactoryWebContents(url);
                        return true;
                    }

                // Unhandled command types leave the switch and return false from the method's last
                // line.
                default:
                    break;
            }
            return false;
        }

        public override bool OnUpdateCommandUI()
        {
            return true;
        }

        /// <summary>
        /// Opens url in a browser, choosing the route by process bitness. A 32-bit process hands
        /// the URL to the shell. A 64-bit process launches the 32-bit Internet Explorer when a
        /// Program Files (x86) folder exists, and otherwise asks the user before falling back to
        /// the shell. Only Win32Exception from a launch is caught and shown; other exceptions
        /// propagate to OnCommand's caller.
        /// </summary>
        private void PlayFactoryWebContents(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                try
                {
                    // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one; any other size
                    // matches neither branch, and nothing is launched or shown.
                    if (IntPtr.Size == 4)
                    {
                        // Process.Start with a URL relies on the shell to choose the registered
                        // handler.
                        System.Diagnostics.Process.Start(url);
                    }
                    else if (IntPtr.Size == 8)
                    {
                        // Example: a ProgramFiles path of C:\Program Files becomes C:\Program
                        // Files (x86), and that folder is tested for existence before anything
                        // else is appended.
                        string programFilesFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                        StringBuilder strBuilder = new StringBuilder(programFilesFolder);
                        strBuilder.Append(" (x86)");
                        if (System.IO.Directory.Exists(strBuilder.ToString()))
                        {
                            System.Diagnostics.Process process = new System.Diagnostics.Process();
                            process.StartInfo.Arguments = url;
                            // The same builder is extended in place, so the file name becomes, for
                            // example, C:\Program Files (x86)\Internet Explorer\iexplore.exe. Only
                            // the folder was checked, not the executable.
                            strBuilder.Append("\\Internet Explorer");
                            strBuilder.Append("\\iexplore.exe");
                            process.StartInfo.FileName = strBuilder.ToString();
                            process.Start();
                        }
                        else
                        {
                            // Without the x86 folder, the user is asked whether to open the page
                            // anyway, with url formatted into the message text.
                            string messageContent = LcUResource.FindString("NAVISWORKS_FACTORY_CANNOT_PLAY_TURORIAL");
                            string messageCaption = LcUResource.FindString("factoy_tutorial_website_caption");
                            NWDialogResult result = NWMessageBox.Show(String.Format(messageContent, url),
                                                                messageCaption,
                                                                DialogButtons.YesNo);
                            switch (result)
                            {
                                case NWDialogResult.Yes:
                                    System.Diagnostics.Process.Start(url); // this allows the link to auto navigate when actual web browser is being opened.
                                    break;

                                // No, or any other dialog result, leaves the page unopened and
                                // shows no further message.
                                case NWDialogResult.No:
                                default:
                                    break;
                            }
                        }
                    }
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    // A launch that throws Win32Exception, such as one naming a missing
                    // executable, shows the cannot-open message with the URL.
                    NWMessageBox.Show(
                        String.Format(LcUResource.FindString("NAVISWORKS_FACTORY_CANNOT_OPEN_HTML"), url),
                        LcUResource.FindString("factoy_tutorial_website_caption"));
                }
            }
            else
            {
                // A null or empty url lands here; String.Format substitutes an empty string for a
                // null argument.
                NWMessageBox.Show(
                    String.Format(LcUResource.FindString("NAVISWORKS_FACTORY_CANNOT_OPEN_HTML"), url),
                    LcUResource.FindString("factoy_tutorial_website_caption"));
            }
        }

        /// <summary>
        /// Set only by the constructor and read only by OnCommand's switch.
        /// </summary>
        private FactoryCommandManager.FactoryCommandType CommandType { get; set; }
    }
}
