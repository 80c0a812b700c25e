// Stand-in for the Navisworks application: the example host that loads the plug-in and runs typed commands (see README).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Interop;
using Autodesk.Navisworks.Api.Plugins;
using Autodesk.Navisworks.Gui;
using Application = Autodesk.Navisworks.Api.Application;
using View = Autodesk.Navisworks.Api.View;

namespace Autodesk.Navisworks.Host
{
    /// <summary>
    /// Does Navisworks' part: loads the plug-in assembly (the first argument, else
    /// navisworks.factory.plugin.dll beside this program), registers and loads its plug-ins (event
    /// watchers first), opens the main document, then runs one command a line from standard input
    /// and prints what happened. Message boxes and modal windows are answered with the word the
    /// "answer" command set (a button's name or text, e.g. yes, no, PointFreeDrag; none closes them),
    /// so the host never waits on a window.
    /// </summary>
    internal static class Program
    {
        private const string Usage = "commands: open|append|save <file>, clear, command <id>, addin <id> [args], idle, move <x> <y>, click <x> <y>, render, print, answer <word>, quit";
        private static readonly Stopwatch s_clock = Stopwatch.StartNew();
        private static string s_answer = string.Empty;

        [STAThread]
        private static int Main(string[] args)
        {
            string pluginPath = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "navisworks.factory.plugin.dll"));
            NWMessageBox.Handler = AnswerMessage;
            // Navisworks leaves a modal window open until the user closes it. This Windows Forms
            // timer ticks only while a message loop runs, and ShowDialog starts one for each modal
            // window. So AnswerDialogs presses a button or closes the window within about 200 ms,
            // while the main loop is blocked on standard input.
            Timer dialogs = new Timer { Interval = 200 };
            dialogs.Tick += AnswerDialogs;
            dialogs.Start();

            Console.WriteLine("loading " + pluginPath);
            IList<PluginRecord> records = Application.Plugins.AddPlugins(Assembly.LoadFrom(pluginPath));
            foreach (PluginRecord record in records.OrderBy(r => PluginRecords.DerivesFrom(r.PluginType, typeof(EventWatcherPlugin)) ? 0 : 1))
            {
                Console.WriteLine("loading " + record.Id + " (" + record.PluginType.BaseType.Name + ")");
                Run(record.LoadPlugin);
            }
            Run(() => Application.OpenMainDocument());
            Console.WriteLine(Usage);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Cast<Match>().Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToArray();
                if (words.Length == 0 || words[0].StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }
                Console.WriteLine("> " + line.Trim());
                if (words[0] == "quit")
                {
                    break;
                }
                Run(() => Execute(words[0], words.Skip(1).ToArray()));
                ViewRedrawRequests redraw = Application.MainDocument?.ActiveView.TakeRedrawRequests() ?? 0;
                if (redraw != 0)
                {
                    Console.WriteLine("view: redraw requested (" + redraw + ")");
                }
            }
            Run(Application.Exit);
            Console.WriteLine("bye");
            return 0;
        }

        private static void Execute(string command, string[] args)
        {
            Document document = Application.ActiveDocument;
            View view = document.ActiveView;
            switch (command)
            {
                case "open":
                    document.OpenFile(args[0]);
                    Console.WriteLine("opened " + document.FileName + ": " + document.Models.Count + " model(s)");
                    break;
                case "append":
                    document.AppendFile(args[0]);
                    Console.WriteLine("appended " + args[0] + ": " + document.Models.Count + " model(s)");
                    break;
                case "save":
                    document.SaveFile(args[0]);
                    Console.WriteLine("saved " + document.FileName);
                    break;
                case "clear":
                    document.Clear();
                    Console.WriteLine("cleared");
                    break;
                case "command":
                    RunCommand(args[0], args.Skip(1).ToArray());
                    break;
                case "addin":
                    PluginRecord record = Application.Plugins.FindPlugin(args[0]);
                    if (record == null)
                    {
                        Console.WriteLine("no plug-in " + args[0]);
                        break;
                    }
                    record.LoadPlugin();
                    Console.WriteLine(args[0] + " returned " + ((AddInPlugin)record.LoadedPlugin).Execute(args.Skip(1).ToArray()));
                    break;
                case "idle":
                    Application.RaiseIdle();
                    Console.WriteLine("idle");
                    break;
                case "move":
                    int x = int.Parse(args[0]), y = int.Parse(args[1]);
                    foreach (InputPlugin input in Loaded<InputPlugin>())
                    {
                        input.MouseMove(view, KeyModifiers.None, x, y, s_clock.Elapsed.TotalSeconds);
                        TooltipResult tooltip = input.GetTooltip(view, x, y);
                        Console.WriteLine("moved to " + x + "," + y + (string.IsNullOrEmpty(tooltip?.DisplayName) ? string.Empty : ", tooltip " + tooltip.DisplayName));
                    }
                    break;
                case "click":
                    Click(view, int.Parse(args[0]), int.Parse(args[1]));
                    break;
                case "render":
                    Graphics graphics = new Graphics();
                    foreach (RenderPlugin render in Loaded<RenderPlugin>())
                    {
                        render.OverlayRender(view, graphics);
                    }
                    Console.WriteLine("overlay: " + graphics.Calls.Count(c => c.StartsWith("Triangle", StringComparison.Ordinal)) + " triangle(s)");
                    foreach (string text in graphics.Calls.Where(c => c.StartsWith("Text2D", StringComparison.Ordinal)))
                    {
                        Console.WriteLine("  " + text);
                    }
                    break;
                case "print":
                    Print(document);
                    break;
                case "answer":
                    s_answer = args.Length > 0 ? args[0] : string.Empty;
                    Console.WriteLine("dialogs will be answered with '" + s_answer + "'");
                    break;
                default:
                    Console.WriteLine(Usage);
                    break;
            }
        }

        /// <summary>
        /// Runs the command when its handler says it is enabled, as Navisworks does.
        /// </summary>
        private static void RunCommand(string id, string[] args)
        {
            CommandHandlerPlugin handler = Loaded<CommandHandlerPlugin>()
                .FirstOrDefault(p => p.GetType().GetCustomAttributes<CommandAttribute>().Any(c => c.Id == id));
            if (handler == null)
            {
                Console.WriteLine("no plug-in handles " + id);
                return;
            }
            CommandState state = handler.CanExecuteCommand(id);
            if (!state.IsEnabled)
            {
                Console.WriteLine(id + " is disabled (ribbon tab shown: " + handler.GetType().GetCustomAttributes<RibbonTabAttribute>().All(t => handler.CanExecuteRibbonTab(t.Id)) + ")");
                return;
            }
            Console.WriteLine(id + " returned " + handler.ExecuteCommand(id, args));
            state = handler.CanExecuteCommand(id);
            Console.WriteLine(id + " enabled " + state.IsEnabled + ", checked " + state.IsChecked);
        }

        /// <summary>
        /// The input plug-ins see the button go down until one takes it; else the view's tool does.
        /// </summary>
        private static void Click(View view, int x, int y)
        {
            double time = s_clock.Elapsed.TotalSeconds;
            if (Loaded<InputPlugin>().Any(p => p.MouseDown(view, KeyModifiers.None, 1, x, y, time)))
            {
                Console.WriteLine("click taken by a plug-in");
            }
            else
            {
                view.Click(x, y);
                LcFcGripSnapManager gripSnap = LcFcGripSnapManager.GetInstance();
                LcFcGroundCommandManager ground = LcFcGroundCommandManager.GetInstance();
                Console.WriteLine(gripSnap.IsInGripSnap() ? "grip snap: " + gripSnap.GripSnapType
                    : ground.IsInGroundCommand() ? "ground tool: " + ground.GroundCommandType + (ground.IsInverted ? ", inverted" : string.Empty)
                    : "selected: " + string.Join(", ", Application.ActiveDocument.CurrentSelection.SelectedItems.Select(i => i.DisplayName)));
            }
            foreach (InputPlugin input in Loaded<InputPlugin>())
            {
                input.MouseUp(view, KeyModifiers.None, 1, x, y, time);
            }
        }

        private static IEnumerable<T> Loaded<T>() where T : Plugin
        {
            return Application.Plugins.Select(r => r.LoadedPlugin).OfType<T>().ToList();
        }

        private static void Print(Document document)
        {
            Console.WriteLine("document " + (document.FileName.Length > 0 ? document.FileName : "(new)") + ", " + document.Units + ", " + document.Models.Count + " model(s)");
            foreach (Model model in document.Models)
            {
                Console.WriteLine("model " + model.FileName + " (" + model.Units + ")");
                Print(model.RootItem, "  ");
            }
        }

        private static void Print(ModelItem item, string indent)
        {
            Console.WriteLine(indent + item.DisplayName + (item.IsHidden ? " [hidden]" : string.Empty)
                + (item.Parent == null ? " at " + item.Transform.Translation.ToPoint3D() : string.Empty));
            foreach (PropertyCategory category in item.PropertyCategories)
            {
                Console.WriteLine(indent + "  " + category.DisplayName + ": " + string.Join("; ", category.Properties.Select(p => p.DisplayName + " = " + Shorten(p.Value.ToDisplayString())))
                    + (category.HasBinaryData ? " (binary data)" : string.Empty));
            }
            foreach (ModelItem child in item.Children)
            {
                Print(child, indent + "  ");
            }
        }

        private static string Shorten(string text)
        {
            return text.Length > 60 ? text.Substring(0, 57) + "..." : text;
        }

        private static NWDialogResult AnswerMessage(string message, string caption, DialogButtons buttons)
        {
            // A Navisworks message box waits for the user to press a button, but this returns at
            // once. It gives Ok when the only button is Ok, and Yes when the answer word is "yes"
            // in any letter case. Any other answer gives No, including an empty one or a button
            // name such as PointFreeDrag.
            NWDialogResult result = buttons == DialogButtons.Ok ? NWDialogResult.Ok
                : string.Equals(s_answer, "yes", StringComparison.OrdinalIgnoreCase) ? NWDialogResult.Yes : NWDialogResult.No;
            Console.WriteLine("message '" + caption + "': " + message + " -> " + result);
            return result;
        }

        /// <summary>
        /// Presses, in every modal window open, the button named or labelled with the answer; closes
        /// the window when it has none.
        /// </summary>
        private static void AnswerDialogs(object sender, EventArgs e)
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                Button button = Controls(form).OfType<Button>().FirstOrDefault(b => s_answer.Length > 0
                    && (string.Equals(b.Name, s_answer, StringComparison.OrdinalIgnoreCase) || string.Equals(b.Text.Replace("&", string.Empty), s_answer, StringComparison.OrdinalIgnoreCase)));
                Console.WriteLine("window '" + form.Text + "' (" + form.GetType().Name + "): " + (button == null ? "closed" : "pressed " + button.Name + " " + button.Text));
                if (button == null)
                {
                    form.Close();
                }
                else
                {
                    button.PerformClick();
                }
            }
        }

        private static IEnumerable<Control> Controls(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                AggregateException all = e as AggregateException;
                foreach (Exception error in all != null ? all.InnerExceptions : (IEnumerable<Exception>)new[] { e.InnerException != null && e is TargetInvocationException ? e.InnerException : e })
                {
                    Console.WriteLine("error: " + error.GetType().Name + ": " + error.Message);
                }
            }
        }
    }
}
