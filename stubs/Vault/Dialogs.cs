// Stands in for the Vault add-in's dialogs (login, prompts, select file) as plain WinForms forms.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Addin.Framework.Configuration;
using Autodesk.DataManagement.Addin.Vault.SelectVaultFileService;
using Autodesk.DataManagement.Addin.Workflow;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Addin.Vault.UI
{
    internal static class Dialogs
    {
        static Form NewForm(string caption, int height)
            => new Form
            {
                Text = caption, Width = 480, Height = height, FormBorderStyle = FormBorderStyle.FixedDialog,
                MinimizeBox = false, MaximizeBox = false, StartPosition = FormStartPosition.CenterScreen
            };

        static Button AddButton(Form form, string text, DialogResult result, int left, int top)
        {
            var button = new Button { Text = text, DialogResult = result, Left = left, Top = top, Width = 80 };
            form.Controls.Add(button);
            return button;
        }

        internal static string AskUserName()
        {
            using (var form = NewForm("Log In", 140))
            {
                var name = new TextBox { Left = 100, Top = 12, Width = 350 };
                form.Controls.Add(new Label { Text = "User name", Left = 10, Top = 15, Width = 85 });
                form.Controls.Add(name);
                form.AcceptButton = AddButton(form, "OK", DialogResult.OK, 285, 50);
                form.CancelButton = AddButton(form, "Cancel", DialogResult.Cancel, 370, 50);
                return form.ShowDialog() == DialogResult.OK ? name.Text : null;
            }
        }

        internal static PromptAnswer Ask(PromptDefinition prompt, out bool remember)
        {
            using (var form = NewForm(prompt.Caption, 190))
            {
                var rememberBox = new CheckBox { Text = "Remember my answer", Left = 10, Top = 95, Width = 250 };
                form.Controls.Add(new Label { Text = prompt.Message, Left = 10, Top = 10, Width = 450, Height = 80 });
                form.Controls.Add(rememberBox);
                var yes = AddButton(form, "Yes", DialogResult.Yes, 285, 120);
                var no = AddButton(form, "No", DialogResult.No, 370, 120);
                form.AcceptButton = prompt.DefaultAnswer == PromptAnswer.Yes ? yes : no;
                var answer = form.ShowDialog() == DialogResult.Yes ? PromptAnswer.Yes : PromptAnswer.No;
                remember = rememberBox.Checked;
                return answer;
            }
        }

        /// <summary>Lists the offered versions with the settings' extra buttons, help and action buttons.</summary>
        internal static SelectedFile SelectFile(SelectFileSettings settings, IList<FileIteration> offered)
        {
            using (var form = NewForm(settings.DialogCaption ?? "Select File", 400))
            {
                var list = new ListBox { Left = 10, Top = 10, Width = 450, Height = 290 };
                list.Items.AddRange(offered.Cast<object>().ToArray());
                form.Controls.Add(list);
                IEnumerable<IEntity> Selection() => list.SelectedItem == null ? new IEntity[0] : new[] { (IEntity)list.SelectedItem };

                int left = 10;
                foreach (var option in settings.ButtonBarOptions ?? new List<SelectFileSettings.ButtonOption>())
                {
                    var button = AddButton(form, option.Text, DialogResult.None, left, 310);
                    button.Enabled = option.EnabledState;
                    button.Click += (s, e) => option.OnClicked?.Invoke(option, Selection());
                    list.SelectedIndexChanged += (s, e) =>
                    {
                        option.IsEnabled?.Invoke(option, Selection());
                        button.Enabled = option.EnabledState;
                    };
                    left += 85;
                }
                var help = ApplicationConfiguration.CustomHelpProvider;
                if (help != null && help.CanShowHelp("SelectFile", settings))
                    AddButton(form, "Help", DialogResult.None, left, 310).Click += (s, e) => help.ShowHelp("SelectFile", settings);

                var action = SelectFileAction.Open;
                left = 10;
                foreach (var offeredAction in settings.ActionButtonOptions ?? new List<SelectFileAction> { SelectFileAction.Open })
                {
                    AddButton(form, offeredAction == SelectFileAction.CheckOut ? "Check Out" : "Open", DialogResult.OK, left, 340).Click += (s, e) => action = offeredAction;
                    left += 85;
                }
                form.CancelButton = AddButton(form, "Cancel", DialogResult.Cancel, 370, 340);
                return form.ShowDialog() == DialogResult.OK && list.SelectedItem != null
                    ? new SelectedFile { File = (FileIteration)list.SelectedItem, Action = action } : null;
            }
        }
    }
}
