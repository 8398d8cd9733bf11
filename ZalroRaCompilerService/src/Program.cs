using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Reflection;
using Yarn.Compiler;
using Yarn;

namespace ZalroRa.CompilerService;

/// <summary>
/// Entry point for the .NET sidecar. Reads JSON-RPC requests from stdin
/// (line-delimited), writes responses to stdout.
/// </summary>
class Program
{
  /// <summary>
  /// Cache of parsed syntax trees keyed by normalized file URI.
  /// Only reparse files whose content hash has changed.
  /// </summary>
  private static readonly Dictionary<string, CachedParseTree> parseTreeCache = new();

  private class CachedParseTree
  {
    public FileParseResult ParseResult { get; set; } = null!;
    public string ContentHash { get; set; } = "";
  }

  /// <summary>Strip a forward slash before a Windows drive letter (e.g. /D:/repos → D:/repos).</summary>
  private static string StripLeadingSlashBeforeDrive(string path)
  {
    if (path.Length >= 3 && path[0] == '/' && char.IsLetter(path[1]) && path[2] == ':')
      return path.Substring(1);
    return path;
  }

  /// <summary>Normalize a file URI to a consistent local path for parse tree caching.</summary>
  private static string NormalizeFileUri(string uri)
  {
    string normalized;
    if (uri.StartsWith("file://"))
    {
      // Use Uri.LocalPath for proper parsing of file:// URIs
      try
      {
        var uriObj = new Uri(uri);
        normalized = uriObj.LocalPath;
      }
      catch
      {
        normalized = Uri.UnescapeDataString(uri.Replace("file:///", "").Replace("file://", ""));
      }
    }
    else
    {
      normalized = uri;
    }

    // Strip leading slash before drive letter (e.g. /D:/repos -> D:/repos)
    normalized = StripLeadingSlashBeforeDrive(normalized);

    // Normalize separators and lowercase drive letter for consistent cache lookups
    normalized = normalized.Replace('\\', '/');
    // Only the drive letter is lowercased. The rest of the path keeps its case, so paths that
    // differ in other letters stay distinct keys.
    if (normalized.Length >= 2 && char.IsLetter(normalized[0]) && normalized[1] == ':')
      normalized = char.ToLower(normalized[0]) + normalized.Substring(1);

    return normalized;
  }

  static async Task Main(string[] args)
  {
    // Force UTF-8 without BOM for IPC
    var utf8NoBom = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);
    Console.InputEncoding = utf8NoBom;
    Console.OutputEncoding = utf8NoBom;
    Console.Error.WriteLine("zalrora compiler service starting...");

    // Main message loop — read JSON-RPC requests from stdin
    try
    {
      while (true)
      {
        var line = Console.ReadLine();
        // A null line means stdin has closed, which is how the host signals shutdown. Any other
        // line gets exactly one response line.
        if (line == null) break;

        if (string.IsNullOrWhiteSpace(line)) continue;

        JsonRpcRequest? request = null;
        try
        {
          request = JsonSerializer.Deserialize<JsonRpcRequest>(line);
        }
        catch (JsonException exception)
        {
          await Console.Error.WriteLineAsync($"failed to parse request: {exception.Message}");
        }

        JsonRpcResponse response;
        // A request that is not valid JSON, or deserializes to null, still gets a response with
        // the best-effort id, so the client can settle the pending call.
        if (request == null)
        {
          response = new JsonRpcResponse
          {
            Id = ExtractRequestId(line),
            Error = new JsonRpcError { Message = "invalid request" }
          };
        }
        else
        {
          response = await HandleRequest(request);
        }

        try
        {
          // Responses must fit on a single line. Default JsonSerializer output has no indentation,
          // so the line-delimited framing holds.
          Console.WriteLine(JsonSerializer.Serialize(response));
        }
        catch (Exception serErr)
        {
          // Log serialization errors (e.g., circular references)
          Console.Error.WriteLine($"error writing response: {serErr}");
          // Write a simplified error response
          Console.WriteLine(JsonSerializer.Serialize(new JsonRpcResponse
          {
            Id = response.Id,
            Error = new JsonRpcError { Message = serErr.Message }
          }));
        }
      }
    }
    catch (Exception exception)
    {
      // Any exception escaping the loop ends the service, since Main returns after logging it.
      Console.Error.WriteLine($"fatal error: {exception}");
    }
  }

  private static int ExtractRequestId(string line)
  {
    try
    {
      using var doc = JsonDocument.Parse(line);
      if (doc.RootElement.ValueKind == JsonValueKind.Object
          && doc.RootElement.TryGetProperty("id", out var idProp)
          && idProp.ValueKind == JsonValueKind.Number
          && idProp.TryGetInt32(out var id))
      {
        return id;
      }
    }
    catch (JsonException)
    {
      // Extremely malformed payload; fall back to sentinel id=0.
    }

    // Id 0 is returned when the line has no readable integer id.
    return 0;
  }

  private static async Task<JsonRpcResponse> HandleRequest(JsonRpcRequest request)
  {
    try
    {
      object? result = request.Method switch
      {
        "compile" => await CompileFiles(request.Params),
        "compileForPreview" => await CompileForPreview(request.Params),
        "tagLines" => TagLinesForProject(request.Params),
        "getVersionInfo" => GetVersionInfo(),
        _ => throw new Exception($"unknown method: {request.Method}")
      };

      return new JsonRpcResponse { Id = request.Id, Result = result };
    }
    catch (Exception exception)
    {
      // Method errors become error responses carrying the request id. One failing request does not
      // stop the loop.
      await Console.Error.WriteLineAsync($"error in {request.Method}: {exception}");
      return new JsonRpcResponse
      {
        Id = request.Id,
        Error = new JsonRpcError { Message = exception.Message }
      };
    }
  }

  private static object GetVersionInfo()
  {
    var runtimeVersion = DescribeAssemblyVersion(typeof(Dialogue).Assembly);
    var compilerVersion = DescribeAssemblyVersion(typeof(Yarn.Compiler.Compiler).Assembly);
    var serviceVersion = DescribeAssemblyVersion(typeof(Program).Assembly);
    return new
    {
      runtimeVersion,
      compilerVersion,
      compilerServiceVersion = serviceVersion
    };
  }

  private static TagLinesResultDto TagLinesForProject(JsonElement? paramsElement)
  {
    if (paramsElement == null)
      throw new Exception("params required for tagLines");

    var req = JsonSerializer.Deserialize<TagLinesRequest>(paramsElement.Value.GetRawText());
    if (req == null || req.Files == null)
      throw new Exception("invalid tagLines request");

    // Strip UTF-8 BOM from client file contents.
    foreach (var f in req.Files)
      f.Content = StripBom(f.Content);

    // ToDictionary throws if two files normalize to the same key, such as URIs differing only in
    // drive-letter case or in slash direction. That exception fails the whole tagLines request.
    var fileContentsByUri = req.Files.ToDictionary(
        f => NormalizeFileUri(f.Uri), f => f.Content);

    var result = new TagLinesResultDto();

    // Track the set of tags already in use: tags the project already has, plus
    // each run's new tags. So re-running tag lines tags only the not-yet-tagged
    // lines, instead of giving every line a fresh tag on every pass.
    var alreadyTagged = new HashSet<string>();

    // Pre-seed the already-tagged set from the project's existing string table.
    // Compile the project to strings only, and treat every non-implicit string
    // as an already-tagged line.
    try
    {
      // This pass needs the string table only, so StringsOnly is used. Any diagnostics are ignored
      // here. The language version is fixed at 5 and does not come from the request.
      var existingResult = Compiler.Compile(new CompilationJob
      {
        Inputs = req.Files
            .Select(f => new CompilationJob.Raw
            {
              Name = LocalPathForUri(f.Uri),
              Source = f.Content,
            })
            .ToList(),
        CompilationType = CompilationJob.Type.StringsOnly,
        LanguageVersion = 5,
      });

      if (existingResult.StringTable != null)
      {
        foreach (var kvp in existingResult.StringTable)
        {
          // Implicit tags are ones the compiler made up for untagged lines. Treating them as taken
          // would not stop those lines from being tagged, so only explicit tags are seeded.
          if (!kvp.Value.isImplicitTag)
            alreadyTagged.Add(kvp.Key);
        }
      }
    }
    catch (Exception e)
    {
      // An error here is defensive: TagLines will simply tag some already-tagged
      // lines again on this pass rather than failing the whole tag operation.
      Console.Error.WriteLine("tagLines: strings-only pass failed: " + e.Message);
    }

    // Any generator value other than "random", including null, selects the descriptive generator.
    ILineTagGenerator generator = req.Generator == "random"
        ? new RandomLineTagGenerator()
        : new DescriptiveLineTagGenerator();

    var filesToTag = req.FilesToTag ?? req.Files.Select(f => f.Uri).ToList();

    foreach (var fileUri in filesToTag)
    {
      var key = NormalizeFileUri(fileUri);
      // A URI listed in FilesToTag with no matching entry in Files is skipped silently, with no
      // result and no exception.
      if (!fileContentsByUri.TryGetValue(key, out var fileContent)) continue;

      try
      {
        // The set passed in holds tags from earlier files in this same loop. Generated tags
        // therefore stay unique across every file tagged in one request, not just within each
        // file.
        var (newContent, newTags, exceptions) = Utility.TagLines(
            fileContent, alreadyTagged, generator,
            ILineTagGenerator.TagAbortBehaviour.WriteExceptionsAsComments);

        if (newTags != null)
        {
          foreach (var tag in newTags)
            alreadyTagged.Add(tag);
        }

        foreach (var exInfo in exceptions)
        {
          result.Exceptions.Add(new TagExceptionDto
          {
            Uri = fileUri,
            Message = exInfo.Message ?? "Could not tag a line.",
            Line = exInfo.LineNumber,
          });
        }

        // Every requested file that was found gets a result entry, even when it has no changes, so
        // the client can tell "nothing to tag" from "not processed".
        if (newContent == null || newContent == fileContent)
        {
          // No changes to this file (either no untagged lines or tags not wanted).
          result.Files.Add(new TaggedFileDto { Uri = fileUri });
          continue;
        }

        // Try to compute a minimal-diff insertion list. If it can't be
        // computed, fall back to full replacement.
        var taggedFile = new TaggedFileDto { Uri = fileUri };
        var insertions = ComputeInsertions(fileContent, newContent);
        if (insertions is null)
        {
          taggedFile.FullReplacement = newContent;
        }
        else
        {
          taggedFile.Insertions = insertions;
          // NewTagCount counts changed lines, not tags. It is set only on the insertion path and
          // stays unset for full replacements.
          taggedFile.NewTagCount = insertions.Count;
        }

        result.Files.Add(taggedFile);
      }
      catch (Exception e)
      {
        // Line -1 marks a failure of the whole file rather than of one line. Later files are still
        // tagged.
        result.Exceptions.Add(new TagExceptionDto
        {
          Uri = fileUri,
          Message = e.Message,
          Line = -1,
        });
      }
    }

    return result;
  }

  /// <summary>Strip a leading UTF-8 BOM (U+FEFF) if present. Idempotent.</summary>
  private static string StripBom(string content)
  {
    return content.Length > 0 && content[0] == '\uFEFF' ? content.Substring(1) : content;
  }

  /// <summary>
  /// Resolve a file's URI to a local path for compilation (Uri.LocalPath,
  /// with a drive-letter normalising fallback).
  /// </summary>
  private static string LocalPathForUri(string uri)
  {
    try
    {
      // Uri.LocalPath yields "/D:/..." for some Windows URIs, so the slash is stripped. Input that
      // is not a valid URI goes through the same normalization as cache keys, which lowercases the
      // drive letter.
      return StripLeadingSlashBeforeDrive(new Uri(uri).LocalPath);
    }
    catch
    {
      return NormalizeFileUri(uri);
    }
  }

  /// <summary>
  /// Compute a minimal-diff insertion list that transforms <paramref name="original"/> into
  /// <paramref name="modified"/>: for each changed line, the text between the longest common
  /// prefix and the longest common suffix is reported as an insertion at the prefix end.
  ///
  /// Returns null if the line count changed.
  /// </summary>
  private static List<TagInsertionDto>? ComputeInsertions(string original, string modified)
  {
    // The split is on '\n' only, so a trailing '\r' stays part of each line. It matches on both
    // sides whenever the line ending is unchanged, so it falls into the common suffix rather than
    // the inserted text.
    var origLines = original.Split('\n');
    var modLines = modified.Split('\n');

    // Positions are reported per line index, so they are meaningful only while lines correspond
    // one to one. A change in line count makes the caller send the whole new text instead.
    if (origLines.Length != modLines.Length)
      return null;

    var insertions = new List<TagInsertionDto>();

    for (int i = 0; i < origLines.Length; i++)
    {
      var orig = origLines[i];
      var mod = modLines[i];

      // Unchanged lines produce no insertion. An empty list therefore means the texts differ in
      // none of their lines.
      if (orig == mod) continue;

      // Find longest common prefix.
      int prefix = 0;
      while (prefix < orig.Length && prefix < mod.Length && orig[prefix] == mod[prefix])
        prefix++;

      // Find longest common suffix (not overlapping the prefix).
      int suffix = 0;
      // The suffix scan is capped at each line's length minus the prefix, so the prefix and suffix
      // never overlap and the Substring below never goes negative. For example, "Hi" → "Hi
      // #line:a1" gives prefix 2 and suffix 0, which yields the insertion " #line:a1" at character
      // 2.
      while (suffix < orig.Length - prefix && suffix < mod.Length - prefix
             && orig[orig.Length - 1 - suffix] == mod[mod.Length - 1 - suffix])
        suffix++;

      // This is the single contiguous span between the common prefix and suffix. A line whose
      // edits are in two places still comes out as one insertion covering both.
      var inserted = mod.Substring(prefix, mod.Length - suffix - prefix);
      insertions.Add(new TagInsertionDto
      {
        Line = i,
        Character = prefix,
        Text = inserted,
      });
    }

    return insertions;
  }

  /// <summary>
  /// Extract a meaningful version string from an assembly, preferring the
  /// InformationalVersion metadata over the raw .NET version. Falls back to the
  /// .NET version, or "dev build" for all-zero versions that aren't useful to
  /// surface to the user.
  /// </summary>
  private static string DescribeAssemblyVersion(System.Reflection.Assembly assembly)
  {
    // Version metadata is stripped in two stages. For example, "2.1.0.Branch.main.Sha.abc" first
    // loses ".Branch..." and then anything after '+'.
    var info = assembly.GetCustomAttribute<System.Reflection.AssemblyInformationalVersionAttribute>()?.InformationalVersion;
    if (!string.IsNullOrWhiteSpace(info))
    {
      // Strip any `.Branch.x.Sha.y` metadata, then strip the standard `+sha`
      // build metadata so e.g. 3.2.0-preview03.0+cfad21c0 becomes
      // 3.2.0-preview03.0.
      var stripped = Regex.Replace(info, @"\.(Branch|Sha)\..*$", "");
      var beforeBuild = stripped.Split('+')[0];
      // Placeholder versions fall through to the .NET version below.
      if (beforeBuild != "0.0.0" && beforeBuild != "1.0.0")
      {
        return beforeBuild;
      }
    }

    // No useful InformationalVersion. Fall through to the .NET version, but
    // hide the all-zero version, which doesn't tell the user anything useful.
    var dotnetVersion = assembly.GetName().Version?.ToString();
    if (dotnetVersion != "0.0.0.0")
    {
      return dotnetVersion;
    }

    return "dev build";
  }

  private static string ComputeContentHash(string content)
  {
    // MD5 serves only as a change detector for cache keys. The value is compared and never
    // exposed.
    using var md5 = System.Security.Cryptography.MD5.Create();
    var bytes = System.Text.Encoding.UTF8.GetBytes(content);
    var hash = md5.ComputeHash(bytes);
    return Convert.ToBase64String(hash);
  }

  /// <summary>
  /// Extract raw header lines from source file (header lines between header start and body start).
  /// These preserve the original text from the file for IDE display.
  /// </summary>
  private static List<NodeHeaderDto> ExtractHeaders(string[] lines, int headerStartLine, int bodyStartLine)
  {
    var headers = new List<NodeHeaderDto>();
    
    // Headers are in lines from headerStartLine to bodyStartLine - 2
    for (int i = headerStartLine; i < bodyStartLine - 1 && i < lines.Length; i++)
    {
      var line = lines[i].Trim();
      if (string.IsNullOrWhiteSpace(line))
        continue;
      
      // Parse "key: value" format
      int colonIndex = line.IndexOf(':');
      // A colon at index 0 or no colon at all means the line is not a header and is dropped. Only
      // the first colon splits the line, so values may themselves contain colons.
      if (colonIndex > 0)
      {
        headers.Add(new NodeHeaderDto
        {
          Key = line.Substring(0, colonIndex).Trim(),
          Value = line.Substring(colonIndex + 1).Trim()
        });
      }
    }
    
    return headers;
  }

  private static async Task<CompilationResultDto> CompileFiles(JsonElement? paramsElement)
  {
    if (paramsElement == null)
      throw new Exception("params required for compile");

    var request = JsonSerializer.Deserialize<CompileRequest>(paramsElement.Value.GetRawText());
    if (request == null || request.Files == null)
      throw new Exception("invalid compile request");

    Console.Error.WriteLine($"compiling {request.Files.Count} files...");

    // Strip UTF-8 BOM from client file contents.
    foreach (var f in request.Files)
      f.Content = StripBom(f.Content);

    // Build compilation job with source files. Cached parse trees are reused
    // when the content is unchanged; otherwise the raw source is passed in.
    var inputs = new List<ISourceInput>();
    var cacheHits = 0;
    var cacheMisses = 0;
    
    foreach (var fileDto in request.Files)
    {
      var contentHash = ComputeContentHash(fileDto.Content);
      var normalizedUri = NormalizeFileUri(fileDto.Uri);
      
      // Check if we have a cached parse tree with matching content hash
      if (parseTreeCache.TryGetValue(normalizedUri, out var cached) && 
          cached.ContentHash == contentHash)
      {
        inputs.Add(cached.ParseResult);
        cacheHits++;
      }
      else
      {
        inputs.Add(new CompilationJob.Raw
        {
          Name = LocalPathForUri(fileDto.Uri),
          Source = fileDto.Content
        });
        cacheMisses++;
      }
    }
    
    Console.Error.WriteLine($"parse tree cache: {cacheHits} hits, {cacheMisses} misses");

    var declarations = BuildDeclarations(request.Declarations, LanguageVersionFor(request));

    var job = new CompilationJob
    {
      Inputs = inputs,
      Declarations = declarations,
      CompilationType = CompilationJob.Type.FullCompilation,
      LanguageVersion = LanguageVersionFor(request),
    };

    Console.Error.WriteLine($"LanguageVersion = {job.LanguageVersion}");

    // Run compilation
    var result = Compiler.Compile(job);

    // Convert diagnostics
    var diagnostics = new List<DiagnosticInfo>();
    foreach (var diagnostic in result.Diagnostics)
    {
      var stripped = StripLeadingSlashBeforeDrive(diagnostic.FileName);
      string uri;
      if (stripped.StartsWith("file://"))
      {
        uri = stripped;
      }
      else
      {
        try { uri = new Uri(Path.GetFullPath(stripped)).AbsoluteUri; }
        catch { uri = "file:///" + stripped.Replace('\\', '/'); }
      }

      diagnostics.Add(new DiagnosticInfo
      {
        Uri = uri,
        Range = new RangeInfo
        {
          Start = new PositionInfo { Line = diagnostic.Range.Start.Line, Character = diagnostic.Range.Start.Character },
          End = new PositionInfo { Line = diagnostic.Range.End.Line, Character = diagnostic.Range.End.Character }
        },
        Severity = diagnostic.Severity switch
        {
          Diagnostic.DiagnosticSeverity.Error => 1, // Error
          Diagnostic.DiagnosticSeverity.Warning => 2, // Warning
          Diagnostic.DiagnosticSeverity.Info => 3,  // Information
          _ => 2  // Default to Warning
        },
        Message = diagnostic.Message,
        Source = "ZalroRa",
        Code = diagnostic.Code
      });
    }

    // Convert variable declarations
    var variables = result.Declarations
        .Where(d => d.IsVariable)
        .Select(d =>
        {
          string? sourceUri = null;
          // "(External)" is the source file name given to function declarations built from request
          // metadata. Those declarations get no source URI.
          if (d.SourceFileName != "(External)")
          {
            var stripped = StripLeadingSlashBeforeDrive(d.SourceFileName);
            if (stripped.StartsWith("file://"))
            {
              sourceUri = stripped;
            }
            else
            {
              try { sourceUri = new Uri(Path.GetFullPath(stripped)).AbsoluteUri; }
              catch { sourceUri = "file:///" + stripped.Replace('\\', '/'); }
            }
          }

          // Source range of the declaration, when the compiler knows it.
          RangeInfo? sourceRange = null;
          // The range is left null rather than sent as an invalid position when the compiler has
          // no location.
          if (d.Range.IsValid)
          {
            sourceRange = new RangeInfo
            {
              Start = new PositionInfo { Line = d.Range.Start.Line, Character = d.Range.Start.Character },
              End = new PositionInfo { Line = d.Range.End.Line, Character = d.Range.End.Character },
            };
          }

          return new DeclarationDto
          {
            Name = d.Name,
            Type = FormatType(d.Type),
            Description = d.Description,
            SourceUri = sourceUri,
            Range = sourceRange,
          };
        })
        .ToList();

    // Convert node metadata
    // Build a mapping of normalized file URIs to file lines for header extraction
    var fileLinesMap = request.Files.ToDictionary(
        f => NormalizeFileUri(f.Uri),
        f => f.Content.Split('\n')
    );
    
    var nodes = result.NodeMetadata.Select(node =>
    {
      // Use the full normalized URI that matches the diagnostics format (file:///absolute/path)
      var normalizedUri = NormalizeFileUri(node.Uri);
      string uri;
      if (node.Uri.StartsWith("file://"))
      {
        uri = node.Uri;
      }
      else
      {
        var stripped = StripLeadingSlashBeforeDrive(node.Uri);
        try { uri = new Uri(Path.GetFullPath(stripped)).AbsoluteUri; }
        catch { uri = "file:///" + stripped.Replace('\\', '/'); }
      }

      // Extract headers by reading from source file
      var headers = new List<NodeHeaderDto>();
      // Headers are read only when the node's file was in the request and the header start comes
      // before the body start. Otherwise the list stays empty, never null.
      if (fileLinesMap.TryGetValue(normalizedUri, out var fileLines) 
          && node.HeaderStartLine >= 0 && node.BodyStartLine > node.HeaderStartLine)
      {
        headers = ExtractHeaders(fileLines, node.HeaderStartLine, node.BodyStartLine);
      }
      
      return new NodeMetadataDto
      {
        Title = node.Title,
        SourceTitle = node.SourceTitle,
        UniqueTitle = node.UniqueTitle,
        NodeGroup = node.NodeGroup,
        Subtitle = node.Subtitle,
        Uri = uri,
        Jumps = node.Jumps.Select(j => new JumpInfo
        {
          DestinationTitle = j.DestinationTitle,
          Type = j.Type == JumpType.Jump ? "jump" : "detour"
        }).ToList(),
        FunctionCalls = node.FunctionCalls,
        CommandCalls = node.CommandCalls,
        VariableReferences = node.VariableReferences,
        NodeGroupComplexity = node.NodeGroupComplexity,
        CharacterNames = node.CharacterNames,
        Tags = node.Tags,
        PreviewText = node.PreviewText,
        OptionCount = node.OptionCount,
        Options = node.Options.Select(o => new OptionInfoDto
        {
          Text = o.Text,
          LineNumber = o.LineNumber,
          GroupId = o.GroupId,
        }).ToList(),
        HeaderStartLine = node.HeaderStartLine,
        TitleLine = node.TitleLine,
        BodyStartLine = node.BodyStartLine,
        BodyEndLine = node.BodyEndLine,
        Headers = headers  // Always included (empty list if no headers)
      };
    }).ToList();

    // strings table: key -> text
    // metadata: key -> metadata entry with node name
    var strings = new Dictionary<string, string>();
    var metadata = new Dictionary<string, MetadataEntryDto>();

    if (result.StringTable != null)
    {
      foreach (var kvp in result.StringTable)
      {
        strings[kvp.Key] = kvp.Value.text;
        metadata[kvp.Key] = new MetadataEntryDto
        {
          NodeName = kvp.Value.nodeName,
        };
      }
    }

    // Extract user-defined enum types with their cases.
    var enumTypes = new List<EnumTypeDto>();
    foreach (var userType in result.UserDefinedTypes)
    {
      if (userType is not Yarn.EnumType enumType) continue;

      var casesDto = new List<EnumCaseDto>();
      foreach (var c in enumType.EnumCases)
      {
        casesDto.Add(new EnumCaseDto
        {
          Name = c.Key,
          Value = c.Value.Value,
          Description = string.IsNullOrEmpty(c.Value.Description) ? null : c.Value.Description,
        });
      }

      enumTypes.Add(new EnumTypeDto
      {
        Name = enumType.Name,
        RawType = DescribeVariableType(enumType.RawType),
        Cases = casesDto,
      });
    }

    Console.Error.WriteLine($"compilation complete: {diagnostics.Count} diagnostics, {nodes.Count} nodes, {strings.Count} strings, {enumTypes.Count} enum types");

    return new CompilationResultDto
    {
      Diagnostics = diagnostics,
      Declarations = variables,
      Nodes = nodes,
      StringTable = strings,
      MetadataTable = metadata,
      EnumTypes = enumTypes,
    };
  }

  private static async Task<PreviewCompilationResultDto> CompileForPreview(JsonElement? paramsElement)
  {
    if (paramsElement == null)
      throw new Exception("params required for compileForPreview");

    var request = JsonSerializer.Deserialize<CompileRequest>(paramsElement.Value.GetRawText());
    if (request == null || request.Files == null)
      throw new Exception("invalid compile request");

    Console.Error.WriteLine($"compiling {request.Files.Count} files for preview...");

    // Strip UTF-8 BOM from client file contents.
    foreach (var f in request.Files)
      f.Content = StripBom(f.Content);

    // Build compilation job with source files (with parse tree caching)
    var inputs = new List<ISourceInput>();
    var cacheHits = 0;
    var cacheMisses = 0;
    
    foreach (var fileDto in request.Files)
    {
      var contentHash = ComputeContentHash(fileDto.Content);
      var normalizedUri = NormalizeFileUri(fileDto.Uri);
      
      // Check if we have a cached parse tree with matching content hash
      if (parseTreeCache.TryGetValue(normalizedUri, out var cached) && 
          cached.ContentHash == contentHash)
      {
        inputs.Add(cached.ParseResult);
        cacheHits++;
      }
      else
      {
        // Parse this file and cache it
        var filePath = LocalPathForUri(fileDto.Uri);
        // The tree is parsed under the local path, so diagnostics and declarations from a cached
        // tree carry that same path as their file name.
        var parseResult = Utility.ParseSourceText(fileDto.Content, filePath);
        
        parseTreeCache[normalizedUri] = new CachedParseTree
        {
          ParseResult = parseResult,
          ContentHash = contentHash
        };
        
        inputs.Add(parseResult);
        cacheMisses++;
      }
    }
    
    Console.Error.WriteLine($"preview parse tree cache: {cacheHits} hits, {cacheMisses} misses");

    var declarations = BuildDeclarations(request.Declarations, LanguageVersionFor(request));

    var job = new CompilationJob
    {
      Inputs = inputs,
      Declarations = declarations,
      CompilationType = CompilationJob.Type.FullCompilation,
      LanguageVersion = LanguageVersionFor(request),
    };

    Console.Error.WriteLine($"LanguageVersion = {job.LanguageVersion}");

    // Run compilation
    var result = Compiler.Compile(job);

    // Check for errors
    var errors = new List<string>();
    foreach (var diagnostic in result.Diagnostics)
    {
      if (diagnostic.Severity == Diagnostic.DiagnosticSeverity.Error)
      {
        errors.Add($"{diagnostic.FileName}:{diagnostic.Range.Start.Line}:{diagnostic.Range.Start.Character} - {diagnostic.Message}");
      }
    }

    // Only return program if no errors
    if (errors.Count > 0 || result.Program == null)
    {
      return new PreviewCompilationResultDto
      {
        Data = "",
        StringTable = new Dictionary<string, string>(),
        MetadataTable = new Dictionary<string, MetadataEntryDto>(),
        Errors = errors
      };
    }

    // Serialize program to protobuf bytes then base64
    using var programStream = new System.IO.MemoryStream();
    // Flush is required before ToArray. Without it, bytes still buffered in the CodedOutputStream
    // would be missing from the program.
    using var codedOutput = new Google.Protobuf.CodedOutputStream(programStream);
    result.Program.WriteTo(codedOutput);
    codedOutput.Flush();
    var programBytes = programStream.ToArray();
    var base64 = Convert.ToBase64String(programBytes);

    // Strings table
    var strings = new Dictionary<string, string>();
    foreach (var kvp in result.StringTable)
    {
      strings[kvp.Key] = kvp.Value.text;
    }

    // Metadata table (keyed by line id, with node name)
    var metadata = new Dictionary<string, MetadataEntryDto>();
    foreach (var kvp in result.StringTable)
    {
      metadata[kvp.Key] = new MetadataEntryDto
      {
        NodeName = kvp.Value.nodeName,
      };
    }

    Console.Error.WriteLine($"preview compilation complete: {programBytes.Length} bytes, {strings.Count} strings");

    // Variable declarations, without the Yarn.Internal synthetics
    // (Yarn.Internal.Visiting.<node> and friends).
    // Smart variables (declarations with an expression value) are flagged and
    // carry no default value.
    var variableDeclarations = result.Declarations
        .Where(d => d.IsVariable)
        .Where(d => !d.Name.StartsWith("$Yarn.Internal", StringComparison.Ordinal))
        .Select(d => new VariableDeclarationDto
        {
          Name = d.Name,
          Type = DescribeVariableType(d.Type),
          Description = string.IsNullOrEmpty(d.Description) ? null : d.Description,
          DefaultValue = d.IsInlineExpansion ? null : d.DefaultValue,
          IsSmartVariable = d.IsInlineExpansion,
        })
        .ToList();

    // Enum type metadata, so the preview can resolve user-defined enum cases
    // such as `<<set $x to WeatherType.Rain>>`.
    var enumTypes = new List<EnumTypeDto>();
    foreach (var userType in result.UserDefinedTypes)
    {
      if (userType is not Yarn.EnumType enumType) continue;

      var casesDto = new List<EnumCaseDto>();
      foreach (var c in enumType.EnumCases)
      {
        casesDto.Add(new EnumCaseDto
        {
          Name = c.Key,
          Value = c.Value.Value,
          Description = string.IsNullOrEmpty(c.Value.Description) ? null : c.Value.Description,
        });
      }

      enumTypes.Add(new EnumTypeDto
      {
        Name = enumType.Name,
        RawType = DescribeVariableType(enumType.RawType),
        Cases = casesDto,
      });
    }

    return new PreviewCompilationResultDto
    {
      Data = base64,
      StringTable = strings,
      MetadataTable = metadata,
      Errors = errors,
      VariableDeclarations = variableDeclarations,
      EnumTypes = enumTypes,
    };
  }

  /// <summary>
  /// Map a Yarn IType (string/number/bool/enum) to a lowercase type tag. Enums
  /// return their own name; anything else is returned as the type's `Name`.
  /// </summary>
  private static string DescribeVariableType(Yarn.IType type)
  {
    // Enum types report their own name. Built-in names are lowercased, so "Number" becomes
    // "number".
    if (type is Yarn.EnumType enumType) return enumType.Name;
    return type.Name switch
    {
      "String" => "string",
      "Number" => "number",
      "Bool" => "bool",
      _ => type.Name,
    };
  }

  /// <summary>
  /// Resolve the Yarn language version the compiler should target. Requests that
  /// omit LanguageVersion (unset, or 0 or less) fall back to version 5; any
  /// positive value is used as-is.
  /// </summary>
  private static int LanguageVersionFor(CompileRequest request)
  {
    var languageVersion = request.LanguageVersion;
    // Null, 0 and negative versions all become 5. For example, a request with LanguageVersion -1
    // compiles as version 5.
    return languageVersion is > 0 ? languageVersion.Value : 5;
  }

  /// <summary>
  /// Build function Declarations from the function-metadata IPC payload.
  /// Commands are skipped, as are entries without parameter info and functions
  /// the standard library already provides.
  ///
  /// Each declaration is produced by synthesizing a JSON definitions payload and
  /// passing it through the compiler's public Definitions constructor.
  /// </summary>
  private static List<Declaration> BuildDeclarations(List<DeclarationDto>? dtos, int languageVersion)
  {
    var decls = new List<Declaration>();
    if (dtos == null) return decls;

    // Library functions are already known to the compiler via the bundled standard
    // library, so we only build declarations for project-defined functions.
    var libraryFunctions = StandardLibrary.AllFunctions();

    foreach (var dto in dtos)
    {
      if (dto.IsCommand) continue;  // commands aren't statically known
      if (dto.Parameters == null) continue;  // need param info to type the function
      // A function whose name matches a standard library function is skipped even when the request
      // gives a different signature. The library definition wins.
      if (libraryFunctions.ContainsKey(dto.Name)) continue;  // stdlib already provides it

      var decl = DeclarationFromDefinition(dto, languageVersion);
      if (decl != null) 
      {
        decls.Add(decl);
        Console.Error.WriteLine($"  function declaration: {dto.Name} -> {decl.Type}");
      }
    }

    Console.Error.WriteLine($"built {decls.Count} function declarations at language version {languageVersion}");
    return decls;
  }

  /// <summary>
  /// Build one function Declaration via a JSON definitions payload fed to the compiler's
  /// public Definitions constructor. Each parameter carries its name, type and params-array
  /// flag, plus a subtype when given and an empty defaultValue when optional. Returns null
  /// if no declaration can be built.
  /// </summary>
  private static Declaration? DeclarationFromDefinition(DeclarationDto decl, int languageVersion)
  {
    var parameters = decl.Parameters
        .Select(p =>
        {
          var parameter = new Dictionary<string, object?>
          {
            ["name"] = p.Name,
            ["type"] = (p.Type ?? "any").ToLowerInvariant(),
            ["isParamsArray"] = p.IsParamsArray,
          };
          if (!string.IsNullOrEmpty(p.Subtype)) parameter["subtype"] = p.Subtype;
          // An empty defaultValue only marks the parameter as optional. The value itself is not a
          // real default.
          if (p.IsOptional) parameter["defaultValue"] = "";
          return parameter;
        })
        .ToList();

    var definition = new Dictionary<string, object?>
    {
      ["functions"] = new[]
      {
        new Dictionary<string, object?>
        {
          ["yarnName"] = decl.Name,
          ["return"] = new Dictionary<string, object?> { ["type"] = (decl.ReturnType ?? "any").ToLowerInvariant() },
          ["parameters"] = parameters,
        },
      },
      ["commands"] = Array.Empty<object>(),
    };

    var json = JsonSerializer.Serialize(definition);

    try
    {
      // Only the first function is read, since the payload always holds exactly one. A null result
      // means the Definitions parser produced no function for this entry.
      var functionDecl = new Definitions(json, languageVersion).functions.FirstOrDefault();
      if (functionDecl == null)
      {
        Console.Error.WriteLine($"  function {decl.Name} isn't declared: its return type {decl.ReturnType ?? "any"} can't be declared");
        return null;
      }

      var builder = new DeclarationBuilder()
          .WithName(functionDecl.Name)
          .WithType(functionDecl.Type)
          .WithSourceFileName("(External)");
      if (!string.IsNullOrEmpty(decl.Description))
      {
        builder = builder.WithDescription(decl.Description);
      }
      return builder.Declaration;
    }
    catch (Exception e)
    {
      Console.Error.WriteLine($"  function {decl.Name} isn't declared: {e.Message}");
      return null;
    }
  }

  /// <summary>
  /// This differs from DescribeVariableType in that any type other than string, number, bool or
  /// enum is reported as "any", not by its own name.
  /// </summary>
  private static string FormatType(Yarn.IType type)
  {
    if (type == Types.String) return "string";
    if (type == Types.Number) return "number";
    if (type == Types.Boolean) return "bool";
    if (type is Yarn.EnumType enumType) return enumType.Name;

    return "any";
  }
}
