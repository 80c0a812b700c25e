/*
 * Abstract contract every command handler overrides: run the command and report UI state.
 */
namespace navisworks.factory.plugin.CommandHandlers
{
    public abstract class BaseCommandHandler
    {
        public abstract bool OnCommand();
        public abstract bool OnUpdateCommandUI();
    }
}
