namespace RENRILIA.Infrastructure.Contracts.Resources
{
    /// <summary>Finds the program's strings by key.</summary>
    public interface IResourceLocator
    {
        string GetResourceString(string key);
    }
}
