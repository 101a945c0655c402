/*
 * Turns a bundle URL into a bare name by removing the configured BaseURL and every ".unity3d",
 * then logs both forms.
 */
namespace DLResources.Loading.Remote
{
    public class BundleNameProvider : ABundleNameProvider
    {
        public override string GetName(string _bundleName)
        {
            var name = _bundleName.Replace(Use<IConfig>().BaseURL, string.Empty).Replace(".unity3d", string.Empty);
            DebugLogs.D.Log("Resources", "from: " + _bundleName + " to: " + name);
            return name;
        }
    }
}
