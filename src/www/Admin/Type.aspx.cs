using System.Web.UI;

namespace www.Admin
{
    public partial class Type : Page
    {
    }
}
