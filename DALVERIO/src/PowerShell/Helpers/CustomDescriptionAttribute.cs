using System;

namespace Bentley.ProjectWise.PowerShell.Helpers
{
    /// <summary>
    /// Describes an enum member as "index;resource id;display text[;value type][;remark]".
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class CustomDescriptionAttribute : Attribute
    {
        private string _Description;

        public string Description
        {
            get { return _Description; }
        }

        /// <summary>
        /// The text is stored as given. Nothing here parses or checks the "index;resource
        /// id;display text" layout.
        /// </summary>
        public CustomDescriptionAttribute(string description)
        {
            _Description = description;
        }
    }
}
