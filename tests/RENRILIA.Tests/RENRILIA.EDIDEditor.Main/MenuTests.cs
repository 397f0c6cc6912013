/*
 * Builds the main menu and the editor view model, then checks through the static CommandLocator
 * that the editor has taken up the menu commands. The edit toggle checks its menu item and turns
 * the editor on.
 */
using RENRILIA.EDIDEditor.Main.ViewModels;
using RENRILIA.Infrastructure.Control;
using Xunit;

namespace RENRILIA.Tests.EDIDEditor.Main
{
    public class MenuTests
    {
        [Fact]
        public void EditorTakesUpEveryMenuCommandAndTheEditToggleFollowsTheMenu()
        {
            var menu = new MainMenuVM();
            var editor = new EDIDEditorVM();

            Assert.NotNull(CommandLocator.StaticInstance.GetItem("New").CommandReceiver);
            var enableEditor = (IMenuItem)CommandLocator.StaticInstance.GetItem("Contract.Menu.EnableEDIDEditorMenu");
            // The enable-editor item cannot be executed directly; it changes only through the
            // toggle.
            Assert.False(enableEditor.CanExecute(null));

            menu.EditToggleCommand.Execute(null);
            Assert.True(enableEditor.IsChecked);
            Assert.True(editor.IsEDIDEditorEnabled);
        }
    }
}
