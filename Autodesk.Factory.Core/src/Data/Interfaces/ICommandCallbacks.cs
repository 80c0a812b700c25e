namespace Autodesk.Factory.Core.Data.Interfaces
{
    /// <summary>
    /// Receives the result of an interactive host command, such as a measurement.
    /// </summary>
    public interface ICommandCallbacks
    {
    }

    /// <summary>
    /// A change of the host document that is committed or undone as one step.
    /// </summary>
    public interface ITransactionWrapper
    {
    }
}
