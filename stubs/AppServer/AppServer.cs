// Small working replacement of the app's REST server (http://app-server.example:8080/service/),
// reached through a proxy setting. Users with their coordinator, case studies, persons, interviews
// and exercises are kept in memory while it runs, in the JSON shapes the app sends and parses; the
// recommended apps come from apps.json beside it. Any page not on the service answers a short HTML
// page, which is what the app's connectivity check reads.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public class AppServer
{
    const string authorization = "Basic VVNFUk5BTUU6UEFTU1dPUkQ=";

    public readonly JsonArray Users = new JsonArray();
    readonly JsonObject catalogue = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "apps.json"))).AsObject();
    readonly WebApplication app;
    long nextId = 1;

    public static void Main(string[] args)
    {
        AppServer server = new AppServer(args.Length > 0 ? int.Parse(args[0]) : 8080);
        Console.WriteLine("App server stand-in listening on " + server.Url);
        server.app.WaitForShutdown();
    }

    /// <summary>Listens on 127.0.0.1 at that port (0 picks a free one).</summary>
    public AppServer(int port)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls("http://127.0.0.1:" + port);
        app = builder.Build();
        app.Use(async (context, next) =>
        {
            if (!context.Request.Path.StartsWithSegments("/service"))
            {
                await context.Response.WriteAsync("<html><body>App server stand-in</body></html>");
            }
            else if (context.Request.Headers.Authorization != authorization)
            {
                context.Response.StatusCode = 401;
            }
            else
            {
                await next(context);
            }
        });
        Put("existAppUser", UserRequest);
        Put("existCase", CaseRequest);
        Put("existInterview", body => Store(body, "Interviews", "Interviewed"));
        Put("existExercise", body => Store(body, "Exercises", null));
        Put("deleteData", Delete);
        Put("uploadTechnologyApps", body => Case((int)body["caseStudyId"]) != null ? catalogue[body["category"].ToString()]?.DeepClone() ?? new JsonArray() : null);
        app.StartAsync().Wait();
    }

    public string Url => app.Urls.First();

    /// <summary>A handler's answer: a JSON node, "" for an empty body, or null for an error status.</summary>
    void Put(string name, Func<JsonObject, object> handler)
    {
        app.MapPut("/service/" + name, async (HttpContext context) =>
        {
            JsonObject body = (await JsonNode.ParseAsync(context.Request.Body)).AsObject();
            object answer;
            lock (Users)
            {
                answer = handler(body);
            }
            if (answer == null) { context.Response.StatusCode = 404; }
            else { await context.Response.WriteAsync(answer is JsonNode node ? node.ToJsonString() : (string)answer); }
        });
    }

    JsonObject User(string email)
    {
        return Users.Select(u => u.AsObject()).FirstOrDefault(u => (string)u["Email"] == email);
    }

    JsonObject Case(long id)
    {
        return Users.SelectMany(u => u["CaseStudies"].AsArray()).Select(c => c.AsObject()).FirstOrDefault(c => (long)c["Id"] == id);
    }

    /// <summary>Sign-up (flag "NO") creates a new email's user; a restore answers the matching user.</summary>
    object UserRequest(JsonObject body)
    {
        string email = (string)body["email"];
        JsonObject user = User(email);
        if ((string)body["flag"] != "NO")
        {
            return user != null && (string)user["Password"] == (string)body["password"] ? (object)user.DeepClone() : string.Empty;
        }
        if (user != null) { return string.Empty; }
        user = new JsonObject
        {
            ["Id"] = nextId++, ["Email"] = email, ["Password"] = (string)body["password"],
            ["Coordinator"] = new JsonObject { ["Id"] = nextId++, ["Name"] = "", ["Lastname"] = "", ["Email"] = email, ["Gender"] = false, ["Born"] = "", ["Picture"] = "" },
            ["CaseStudies"] = new JsonArray()
        };
        Users.Add(user);
        return user.DeepClone();
    }

    /// <summary>Id -1 creates the case study and its person under the user named; else it is updated.</summary>
    object CaseRequest(JsonObject body)
    {
        JsonObject user = User((string)body["User"]);
        if (user == null) { return null; }
        body.Remove("User");
        body["Interviews"] = new JsonArray();
        body["Exercises"] = new JsonArray();
        return Save(body, user["CaseStudies"].AsArray(), "Person");
    }

    /// <summary>An interview or an exercise under the case study with that server id.</summary>
    object Store(JsonObject body, string list, string person)
    {
        JsonObject cs = Case((long)body["CaseStudyId"]);
        if (cs == null) { return null; }
        body.Remove("CaseStudyId");
        return Save(body, cs[list].AsArray(), person);
    }

    object Save(JsonObject body, JsonArray list, string person)
    {
        if (person != null && (long)body[person]["Id"] == -1) { body[person]["Id"] = nextId++; }
        if ((long)body["Id"] == -1)
        {
            body["Id"] = nextId++;
            list.Add(body);
            return body.DeepClone();
        }
        JsonObject stored = list.Select(n => n.AsObject()).FirstOrDefault(n => (long)n["Id"] == (long)body["Id"]);
        if (stored == null) { return null; }
        foreach (string key in body.Where(p => p.Value is not JsonArray).Select(p => p.Key).ToList())
        {
            stored[key] = body[key].DeepClone();
        }
        return stored.DeepClone();
    }

    /// <summary>Type 0 deletes a case study with its interviews and exercises, type 1 an interview.</summary>
    object Delete(JsonObject body)
    {
        long id = (long)body["id"];
        foreach (JsonArray list in Users.SelectMany(u => (int)body["type"] == 0
            ? new[] { u["CaseStudies"].AsArray() }
            : u["CaseStudies"].AsArray().Select(c => c["Interviews"].AsArray())).ToList())
        {
            JsonNode found = list.FirstOrDefault(n => (long)n["Id"] == id);
            if (found != null) { list.Remove(found); }
        }
        return string.Empty;
    }
}
