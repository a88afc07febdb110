// Stand-in for the DralaTix game server (not the real one): the command line and the HTTP front.
// Usage: GameServer <port> [news.json]. Listens on 127.0.0.1 only; the client reaches it through http_proxy, so
// requests come in absolute form (POST http://game-server.example:8080/login/login) with any Host.
// Each request is a POST of the form field "jsondata"; the answer is the ToClient packet as JSON.
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || args.Length > 2 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("Usage: GameServer <port> [news.json]");
                return 2;
            }

            Endpoints endpoints = new Endpoints(args.Length > 1 ? args[1] : null);

            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseKestrel(options => options.Listen(IPAddress.Loopback, port));
            WebApplication app = builder.Build();
            app.Run(context => Answer(endpoints, context));
            app.Start();

            // Port 0 asks for a free port: print the one given.
            Console.WriteLine("GameServer listening on " + app.Urls.First().TrimEnd('/') + "/");
            app.WaitForShutdown();
            return 0;
        }

        private static async Task Answer(Endpoints endpoints, HttpContext context)
        {
            string resource = context.Request.Path.Value.Trim('/');
            if (!endpoints.Knows(resource))
            {
                context.Response.StatusCode = 404;
                return;
            }

            string json = null;
            if (context.Request.HasFormContentType)
                json = (await context.Request.ReadFormAsync())["jsondata"].FirstOrDefault();

            object answer = endpoints.Answer(resource, json);
            context.Response.ContentType = "application/json; charset=utf-8";
            await context.Response.WriteAsync(JsonConvert.SerializeObject(answer));
        }
    }
}
