/// <summary>
/// The managed side of an add-in application, held by the framework through a GCHandle.
/// </summary>
public interface IAddInApplicationCli
{
}
