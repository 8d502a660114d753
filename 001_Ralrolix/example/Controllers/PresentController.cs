using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Ralrolix.AppBase.Controllers;
using Ralrolix.AppBase.Dtos.ResDtos;
using Ralrolix.AppBase.Dtos.SqlSugar;

namespace Ralrolix.Example.Controllers
{
    /// <summary>
    /// The present table and its files.
    /// </summary>
    [ApiController]
    [Route("api/present")]
    public class PresentController : BaseController
    {
        /// <summary>
        /// A page of presents; filters is the grid's filter JSON.
        /// </summary>
        [HttpGet("page")]
        public Task<PageListDto<Present>> Page(int page = 1, int size = 20, string filters = null) =>
            new PresentDao().QueryAsync(page, size, JsonConvert.DeserializeObject<SearchFilter>(filters ?? "{}"), "id");

        /// <summary>
        /// The report's page.
        /// </summary>
        [HttpGet("report")]
        public Task<PageListDto<Present>> Report(int page = 1, int size = 20) =>
            new PresentReportDao().QueryAsync(page, size, null, "id");

        /// <summary>
        /// A file of the example's folder as a download, at speed KB a second.
        /// </summary>
        [HttpGet("file")]
        public IActionResult Download(string name, int speed = 80)
        {
            string path = Path.Combine(Directory.GetCurrentDirectory(), Path.GetFileName(name ?? ""));
            return System.IO.File.Exists(path) ? FileContent(path, speed) : NotFound();
        }
    }
}
