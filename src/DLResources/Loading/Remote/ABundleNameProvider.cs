namespace DLResources.Loading.Remote
{
    /// <summary>
    /// Base of the services that map a bundle's load name (a URL) to its plain name.
    /// </summary>
    public abstract class ABundleNameProvider : ServiceBase, IBundleNameProvider
    {
        public abstract string GetName(string bundleName);
    }
}
