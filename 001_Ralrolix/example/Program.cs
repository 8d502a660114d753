using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace Ralrolix.Example
{
    /// <summary>
    /// A small web host over the library: controllers on BaseController, daos on AllCore.SqlContext.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            builder.Services.AddControllers();
            WebApplication app = builder.Build();
            app.MapControllers();
            app.Run();
        }
    }
}
