/*
 * An MVC controller that declares no actions or members of its own.
 */
using System.Web;
using System.Web.Helpers;
using System.Web.Mvc;
using System.Web.Security;

namespace Dalrazo.B2B.HtmlHelpers
{
    public class EmptyController : Controller {

    }
}
