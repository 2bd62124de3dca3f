using www.Entity.DTO;

namespace Core.Common
{
    public class Utility
    {
        
    }
}
