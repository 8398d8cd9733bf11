/*
 * Drives the compiler service as a child process, speaking one JSON object per line. Run starts
 * the built service with dotnet and writes each request to stdin. It then closes stdin and parses
 * every stdout line as a response, returning stderr as a log. Result wraps Run for single-request
 * tests and fails on any error response. StartScript and LeftScript make up a two-file project
 * that the compile, preview and tagging tests share, and the counts and line numbers they expect
 * are read off those two strings.
 */
using System.Diagnostics;
using System.Text.Json;
using Google.Protobuf;

/// <summary>
/// Starts the built compiler service as a process, as an editor does, writes request lines to its
/// stdin and reads one response line per request from its stdout.
/// </summary>
public class CompilerServiceTests
{
    const string StartScript = "title: Start\ntags: intro\n---\n/// Coins in hand\n<<declare $gold = 5>>\nAlice: Hello. #line:a1\nBob: Hi {$gold}.\n-> Go left\n    <<jump Left>>\n-> Shop\n    <<detour Shop>>\n<<wave 3>>\n===\n";
    /// <summary>
    /// Declares the enum Weather and two nodes both titled Shop, each with a when header. Compile
    /// lists them as Shop, Shop with a nodeGroup, and the preview program names them Shop.0 and
    /// Shop.1. Strings in the project: four in Start, one in Left and one in each Shop, seven in
    /// all.
    /// </summary>
    const string LeftScript = "title: Left\n---\n<<enum Weather>>\n<<case Rain>>\n<<case Sun>>\n<<endenum>>\nCarol: Left it is.\n===\ntitle: Shop\nwhen: once\n---\nBuy?\n===\ntitle: Shop\nwhen: $gold > 1\n---\nBack again?\n===\n";

    static object File(string name, string content) => new { uri = $"file:///project/{name}", content };

    // left.zr starts with a UTF-8 BOM, as files saved by some editors do.
    static readonly object[] Project = { File("start.zr", StartScript), File("left.zr", "\uFEFF" + LeftScript) };

    static (List<JsonElement> Responses, string Log) Run(params object[] requests)
    {
        var service = Path.Combine(AppContext.BaseDirectory, "ZalroRaCompilerService.dll");
        var start = new ProcessStartInfo("dotnet", $"\"{service}\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        using var process = Process.Start(start)!;
        // Stderr is drained on its own task before any request is written, so a full stderr pipe
        // cannot stall the service while this thread waits on stdout.
        var log = process.StandardError.ReadToEndAsync();
        // A string request goes out verbatim, which lets a test send a line that is not JSON. Any
        // other request is serialized to JSON first.
        foreach (var request in requests)
            process.StandardInput.WriteLine(request as string ?? JsonSerializer.Serialize(request));
        // Closing stdin ends the service's input, so stdout reaches end of stream. Without it, the
        // read loop below would wait forever.
        process.StandardInput.Close();
        var responses = new List<JsonElement>();
        // Clone copies each root element out of its JsonDocument so that it stands on its own.
        while (process.StandardOutput.ReadLine() is { } line)
            responses.Add(JsonDocument.Parse(line).RootElement.Clone());
        process.WaitForExit();
        return (responses, log.Result);
    }

    /// <summary>
    /// Single requires exactly one response line. A response carrying error fails the test with
    /// that error's text.
    /// </summary>
    static JsonElement Result(params object[] requests)
    {
        var response = Run(requests).Responses.Single();
        Assert.False(response.TryGetProperty("error", out var error), error.ToString());
        return response.GetProperty("result");
    }

    /// <summary>
    /// Collects the diagnostic codes in the order the service reports them.
    /// </summary>
    static List<string> Codes(JsonElement result) =>
        result.GetProperty("diagnostics").EnumerateArray().Select(d => d.GetProperty("code").GetString()!).ToList();

    [Fact]
    public void CompileDescribesNodesAcrossFiles()
    {
        var result = Result(new { id = 1, method = "compile", @params = new { files = Project } });

        Assert.DoesNotContain(result.GetProperty("diagnostics").EnumerateArray(), d => d.GetProperty("severity").GetInt32() == 1);
        var nodes = result.GetProperty("nodes").EnumerateArray().ToList();
        // Nodes come in file order, and both Shop nodes are listed.
        Assert.Equal(new[] { "Start", "Left", "Shop", "Shop" }, nodes.Select(n => n.GetProperty("title").GetString()));
        var start = nodes[0];
        Assert.Equal("file:///project/start.zr", start.GetProperty("uri").GetString());
        Assert.Equal(new[] { "Left:jump", "Shop:detour" }, start.GetProperty("jumps").EnumerateArray()
            .Select(j => j.GetProperty("destinationTitle").GetString() + ":" + j.GetProperty("type").GetString()));
        Assert.Equal(2, start.GetProperty("optionCount").GetInt32());
        Assert.Equal("wave", start.GetProperty("commandCalls")[0].GetString());
        Assert.Equal("Alice: Hello.", start.GetProperty("previewText").GetString());
        Assert.Equal(3, start.GetProperty("bodyStartLine").GetInt32());
        Assert.Equal("intro", start.GetProperty("headers")[1].GetProperty("value").GetString());
        Assert.Equal("Shop", nodes[3].GetProperty("nodeGroup").GetString());
        // The string table holds the line text without its #line tag, keyed by that tag.
        Assert.Equal("Alice: Hello.", result.GetProperty("stringTable").GetProperty("line:a1").GetString());
        Assert.Equal("Start", result.GetProperty("metadataTable").GetProperty("line:a1").GetProperty("nodeName").GetString());
        Assert.Equal(7, result.GetProperty("stringTable").EnumerateObject().Count());
        var gold = result.GetProperty("declarations")[0];
        Assert.Equal(("$gold", "number", "Coins in hand"), (gold.GetProperty("name").GetString(), gold.GetProperty("type").GetString(), gold.GetProperty("description").GetString()));
        Assert.Equal(new[] { "Rain", "Sun" }, result.GetProperty("enumTypes")[0].GetProperty("cases").EnumerateArray().Select(c => c.GetProperty("name").GetString()));
    }

    [Fact]
    public void CompileReportsMissingNodesAndUndeclaredFunctions()
    {
        // The script jumps to a node that does not exist and calls a function that nothing
        // declares.
        var broken = new[] { File("broken.zr", "title: A\n---\n<<jump Nowhere>>\n<<if mystery(2)>>\n<<endif>>\n===\n") };
        // Declares mystery as taking a number and returning bool. The second request, sent to the
        // same process, passes this, so only unknown-node remains.
        var declared = new[] { new { name = "mystery", parameters = new[] { new { name = "x", type = "number" } }, returnType = "bool" } };

        var (responses, _) = Run(
            new { id = 1, method = "compile", @params = new { files = broken } },
            new { id = 2, method = "compile", @params = new { files = broken, declarations = declared } });

        Assert.Equal(new[] { "unknown-node", "unknown-function" }, Codes(responses[0].GetProperty("result")));
        Assert.Equal(new[] { "unknown-node" }, Codes(responses[1].GetProperty("result")));
    }

    [Fact]
    public void CompileForPreviewReturnsTheProgramAndReusesParses()
    {
        var request = new { id = 1, method = "compileForPreview", @params = new { files = Project } };
        // The same request runs twice in one process. responses[1] is the second run, and the log
        // line checked below reports its two files as cache hits.
        var (responses, log) = Run(request, request);
        var result = responses[1].GetProperty("result");

        var titles = new List<string>();
        // Decodes the layout Program.WriteTo writes. Each top-level entry is a node message whose
        // first field is its title; the steps that follow are not read.
        var input = new CodedInputStream(Convert.FromBase64String(result.GetProperty("data").GetString()!));
        while (input.ReadTag() != 0)
        {
            var node = new CodedInputStream(input.ReadBytes().ToByteArray());
            node.ReadTag();
            titles.Add(node.ReadString());
        }
        Assert.Equal(new[] { "Start", "Left", "Shop.0", "Shop.1" }, titles);
        Assert.Empty(result.GetProperty("errors").EnumerateArray());
        Assert.Equal("Start", result.GetProperty("metadataTable").GetProperty("line:a1").GetProperty("nodeName").GetString());
        Assert.Equal(5, result.GetProperty("variableDeclarations")[0].GetProperty("defaultValue").GetDouble());
        Assert.Equal("Weather", result.GetProperty("enumTypes")[0].GetProperty("name").GetString());
        Assert.Contains("preview parse tree cache: 2 hits, 0 misses", log);
    }

    [Fact]
    public void CompileForPreviewSendsOnlyErrorsForBrokenScripts()
    {
        var result = Result(new { id = 1, method = "compileForPreview", @params = new { files = new[] { File("broken.zr", "title: A\n---\n<<jump Nowhere>>\n===\n") } } });

        // A failing compile sends empty data and puts the error text, which names the missing
        // node, into errors.
        Assert.Equal("", result.GetProperty("data").GetString());
        Assert.Contains("Nowhere", result.GetProperty("errors")[0].GetString());
    }

    [Fact]
    public void TagLinesTagsOnlyUntaggedLines()
    {
        // filesToTag limits the output to start.zr, so exactly one file comes back. A null
        // fullReplacement means the insertions alone cover it.
        var result = Result(new { id = 1, method = "tagLines", @params = new { files = Project, filesToTag = new[] { "file:///project/start.zr" } } });

        var file = result.GetProperty("files").EnumerateArray().Single();
        Assert.Equal(JsonValueKind.Null, file.GetProperty("fullReplacement").ValueKind);
        var insertions = file.GetProperty("insertions").EnumerateArray().ToList();
        Assert.Equal(new[] { 6, 7, 9 }, insertions.Select(i => i.GetProperty("line").GetInt32()));
        Assert.Equal(" #line:start_bob_hi_gold", insertions[0].GetProperty("text").GetString());
        // Each tag is inserted at the end of its line, so character equals the length of the
        // line's text.
        Assert.Equal("Bob: Hi {$gold}.".Length, insertions[0].GetProperty("character").GetInt32());
        Assert.Empty(result.GetProperty("exceptions").EnumerateArray());
    }

    [Fact]
    public void TagLinesReplacesTheFileWhenALineCannotBeTagged()
    {
        // The unclosed brace in "Hi {$name" keeps that line from being tagged, which forces a
        // whole-file replacement.
        var result = Result(new { id = 1, method = "tagLines", @params = new { files = new[] { File("open.zr", "title: A\n---\nHi {$name\nBye\n===\n") }, generator = "random" } });

        var replacement = result.GetProperty("files")[0].GetProperty("fullReplacement").GetString()!;
        // The replacement keeps the text but adds a // line above the bad line and tags Bye with
        // eight hex digits from the random generator.
        Assert.Matches(@"^title: A\n---\n// .+\nHi \{\$name\nBye #line:[0-9a-f]{8}\n===\n$", replacement);
        // 2 is the zero-based line of "Hi {$name" in the original text.
        Assert.Equal(2, result.GetProperty("exceptions")[0].GetProperty("line").GetInt32());
    }

    [Fact]
    public void GetVersionInfoNamesThreeVersions()
    {
        var result = Result(new { id = 1, method = "getVersionInfo" });

        foreach (var name in new[] { "runtimeVersion", "compilerVersion", "compilerServiceVersion" })
            Assert.False(string.IsNullOrEmpty(result.GetProperty(name).GetString()));
    }

    [Fact]
    public void BadRequestsGetErrorsAndTheLoopGoesOn()
    {
        // Sends, in order: a line that is not JSON, an unknown method, compile without params, and
        // a valid request.
        var (responses, _) = Run("not json", new { id = 7, method = "nope", @params = new { } }, new { id = 8, method = "compile" }, new { id = 9, method = "getVersionInfo" });

        // A line that cannot be parsed is answered with id 0.
        Assert.Equal(new[] { 0, 7, 8 }, responses.Take(3).Select(r => r.GetProperty("id").GetInt32()));
        Assert.Equal("invalid request", responses[0].GetProperty("error").GetProperty("message").GetString());
        Assert.Equal("unknown method: nope", responses[1].GetProperty("error").GetProperty("message").GetString());
        Assert.Equal("params required for compile", responses[2].GetProperty("error").GetProperty("message").GetString());
        // The last request still gets its result, so earlier errors do not stop the loop.
        Assert.Equal(9, responses[3].GetProperty("id").GetInt32());
        Assert.True(responses[3].TryGetProperty("result", out _));
    }
}
