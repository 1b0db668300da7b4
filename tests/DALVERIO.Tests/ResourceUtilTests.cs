/*
 * Checks that ResourceUtil.GetResourceBySubstring finds an embedded resource set by part of its
 * name, and that it returns null when nothing matches, both in this assembly and in another.
 */
using System.Reflection;
using System.Resources;
using NORLANIA.Common;
using Xunit;

namespace DALVERIO.Tests
{
    public class ResourceUtilTests
    {
        [Fact]
        public void GetResourceBySubstringReadsTheMatchingResourcesOrGivesNull()
        {
            Assembly assembly = typeof(ResourceUtilTests).Assembly;

            ResourceManager manager = ResourceUtil.GetResourceBySubstring(assembly, "Strings");

            Assert.Equal("Hello from the resources", manager.GetString("Greeting"));
            Assert.Null(ResourceUtil.GetResourceBySubstring(assembly, "NoSuchResource"));
            Assert.Null(ResourceUtil.GetResourceBySubstring(Assembly.Load("System.Drawing.Common"), "ShieldIcon"));
        }
    }
}
