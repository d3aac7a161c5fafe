/*
 * Assembly-level attribute that takes a namespace name and may be applied repeatedly.
 */
namespace vc.cppcli.attributes.g
{
    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : System.Attribute
    {
        public CppInlineNamespaceAttribute(string name) { }
    }
}
