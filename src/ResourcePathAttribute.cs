/*
 * Attaches a resource path and a local-resource flag to a member; GetResourcePath returns only the
 * path of the first such attribute, or null when the member has none.
 */
using System;
using System.Linq;

public class ResourcePathAttribute : Attribute {
    public ResourcePathAttribute(string path, bool isLocalResource) 
    {
        Path = path;
        IsLocalResource = isLocalResource;
    }
    public string Path { get; set; }
    public bool IsLocalResource { get; set; }

    public static String GetResourcePath(System.Reflection.MemberInfo info) {
        if(!info.IsDefined(typeof(ResourcePathAttribute), true)) {
            return null;
        }

        ResourcePathAttribute attrib = (ResourcePathAttribute)info.GetCustomAttributes(typeof(ResourcePathAttribute), true).First();
        return attrib.Path;
    }

}
