using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Microsoft.AspNetCore.Http;
using System.Web;
using Newtonsoft.Json.Linq;

namespace Ralrolix.AppBase.Controllers
{
    /// <summary>
    /// Base for API controllers; ControllerBase gives no view rendering.
    /// </summary>
    public class BaseController : ControllerBase
    {
        public FileResult FileContent(string filePath, int speed = 80)
        {
            return null;
        }
    }
}
