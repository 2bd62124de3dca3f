
/*
 * Declares a public class with no members in the Core.Common namespace.
 */
namespace Core.Common
{
    public class Utility
    {
        
    }
}
