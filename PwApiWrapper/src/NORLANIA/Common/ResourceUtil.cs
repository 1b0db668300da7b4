/*
 * Finds the first manifest resource in an assembly whose name contains both the given substring
 * and ".resources", and wraps it in a ResourceManager, or returns null when none matches.
 */
using System;
using System.Resources;
using System.Reflection;

namespace NORLANIA.Common
{
    public class ResourceUtil
    {
        public static ResourceManager GetResourceBySubstring(Assembly assy, String str)
        {
            string[] resources = assy.GetManifestResourceNames();

            foreach (string resource in resources)
            {
                // An empty str matches every name, so the first ".resources" entry wins.
                if (-1 != resource.IndexOf(str) && -1 != resource.IndexOf(".resources"))
                {
                    // The base name is cut before ".resources", e.g. "X.Strings.resources" gives
                    // "X.Strings".
                    string resourcename = resource.Substring(0, resource.IndexOf(".resources"));
                    return new ResourceManager(resourcename, assy);
                }
            }

            return null;
        }
    }
}
