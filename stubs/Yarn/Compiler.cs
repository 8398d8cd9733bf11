// Stand-in for the dialogue-script compiler library, not the library itself: the compiler's
// results are worked out from the scripts line by line, with no grammar and no expression
// evaluator, and only the members the compiler service calls exist.
using System.Globalization;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Yarn.Compiler;

public class CompilationJob
{
    public enum Type
    {
        FullCompilation,
        StringsOnly,
    }

    /// <summary>A script as text, parsed when the job is compiled.</summary>
    public class Raw : ISourceInput
    {
        public string Name { get; set; } = "";
        public string Source { get; set; } = "";
    }

    public IEnumerable<ISourceInput> Inputs { get; set; } = [];
    public IEnumerable<Declaration> Declarations { get; set; } = [];
    public Type CompilationType { get; set; }
    public int LanguageVersion { get; set; }
}

public class StringInfo
{
    public string text = "";
    public string nodeName = "";
    public bool isImplicitTag;
}

public record Position(int Line, int Character);

public record Range(Position Start, Position End)
{
    internal static readonly Range Unknown = new(new Position(-1, -1), new Position(-1, -1));

    public bool IsValid => Start.Line >= 0 && Start.Character >= 0 && End.Line >= 0 && End.Character >= 0;
}

public class Diagnostic
{
    public enum DiagnosticSeverity
    {
        Error,
        Warning,
        Info,
    }

    public string FileName { get; init; } = "";
    public Range Range { get; init; } = Range.Unknown;
    public DiagnosticSeverity Severity { get; init; }
    public string Message { get; init; } = "";
    public string Code { get; init; } = "";
}

/// <summary>A variable a script declares, or a function a job hands in.</summary>
public class Declaration
{
    public string Name { get; internal set; } = "";
    public IType Type { get; internal set; } = Types.Any;
    public string? Description { get; internal set; }
    public string SourceFileName { get; internal set; } = "";
    public Range Range { get; internal set; } = Range.Unknown;
    public bool IsVariable { get; internal set; }
    public object? DefaultValue { get; internal set; }

    /// <summary>A smart variable: its value is an expression, worked out where it is used.</summary>
    public bool IsInlineExpansion { get; internal set; }
}

public class DeclarationBuilder
{
    public Declaration Declaration { get; } = new();

    public DeclarationBuilder WithName(string name)
    {
        Declaration.Name = name;
        return this;
    }

    public DeclarationBuilder WithType(IType type)
    {
        Declaration.Type = type;
        return this;
    }

    public DeclarationBuilder WithSourceFileName(string sourceFileName)
    {
        Declaration.SourceFileName = sourceFileName;
        return this;
    }

    public DeclarationBuilder WithDescription(string description)
    {
        Declaration.Description = description;
        return this;
    }
}

/// <summary>
/// Reads a definitions payload {"functions": [{"yarnName", "return": {"type"}, "parameters":
/// [{"type"}]}]} into one function declaration per entry whose return type is string, number or
/// bool.
/// </summary>
public class Definitions
{
    public List<Declaration> functions = new();

    public Definitions(string json, int languageVersion)
    {
        using var document = JsonDocument.Parse(json);
        foreach (var function in document.RootElement.GetProperty("functions").EnumerateArray())
        {
            var returnType = Types.Named(function.GetProperty("return").GetProperty("type").GetString());
            if (returnType == null || returnType == Types.Any) continue;
            var parameters = function.GetProperty("parameters").EnumerateArray()
                .Select(parameter => Types.Named(parameter.GetProperty("type").GetString()) ?? Types.Any);
            functions.Add(new DeclarationBuilder()
                .WithName(function.GetProperty("yarnName").GetString() ?? "")
                .WithType(new FunctionType(returnType, parameters.ToList()))
                .Declaration);
        }
    }
}

public static class StandardLibrary
{
    /// <summary>The language's built-in functions by name, each with its signature.</summary>
    public static Dictionary<string, IType> AllFunctions()
    {
        var (text, number, flag, any) = (Types.String, Types.Number, Types.Boolean, Types.Any);
        IType Function(IType returns, params IType[] parameters) => new FunctionType(returns, parameters);
        return new Dictionary<string, IType>
        {
            ["visited"] = Function(flag, text),
            ["visited_count"] = Function(number, text),
            ["random"] = Function(number),
            ["random_range"] = Function(number, number, number),
            ["dice"] = Function(number, number),
            ["round"] = Function(number, number),
            ["round_places"] = Function(number, number, number),
            ["floor"] = Function(number, number),
            ["ceil"] = Function(number, number),
            ["inc"] = Function(number, number),
            ["dec"] = Function(number, number),
            ["decimal"] = Function(number, number),
            ["int"] = Function(number, number),
            ["string"] = Function(text, any),
            ["number"] = Function(number, any),
            ["bool"] = Function(flag, any),
            ["format_invariant"] = Function(text, number),
        };
    }
}

public enum JumpType
{
    Jump,
    Detour,
}

public class NodeJump
{
    public string DestinationTitle { get; init; } = "";
    public JumpType Type { get; init; }
}

public class OptionMetadata
{
    public string Text { get; init; } = "";
    public int LineNumber { get; init; }
    public int GroupId { get; init; }
}

/// <summary>What a node holds and where its parts stand (0-based lines, -1 where missing).</summary>
public class NodeMetadata
{
    public string Title { get; init; } = "";
    public string? SourceTitle { get; init; }
    public string? UniqueTitle { get; init; }
    public string? NodeGroup { get; init; }
    public int NodeGroupComplexity { get; init; } = -1;
    public string? Subtitle { get; init; }
    public string Uri { get; init; } = "";
    public List<NodeJump> Jumps { get; } = new();
    public List<string> FunctionCalls { get; } = new();
    public List<string> CommandCalls { get; } = new();
    public List<string> VariableReferences { get; } = new();
    public List<string> CharacterNames { get; } = new();
    public List<string> Tags { get; init; } = new();
    public string PreviewText { get; internal set; } = "";
    public List<OptionMetadata> Options { get; } = new();
    public int OptionCount => Options.Count;
    public int HeaderStartLine { get; init; } = -1;
    public int TitleLine { get; init; } = -1;
    public int BodyStartLine { get; init; } = -1;
    public int BodyEndLine { get; init; } = -1;
}

public class CompilationResult
{
    public Dictionary<string, StringInfo> StringTable { get; init; } = new();
    public List<Diagnostic> Diagnostics { get; } = new();
    public List<Declaration> Declarations { get; } = new();
    public List<NodeMetadata> NodeMetadata { get; } = new();
    public List<IType> UserDefinedTypes { get; } = new();

    /// <summary>Null when the scripts have an error.</summary>
    public Program? Program { get; internal set; }
}

public static class Compiler
{
    static readonly Regex VariablePattern = new(@"\$\w+");
    static readonly Regex CallPattern = new(@"\b([A-Za-z_]\w*)\s*\(");
    static readonly Regex InlinePattern = new(@"\{([^}]*)\}");
    static readonly Regex StringPattern = new("\"[^\"]*\"");
    static readonly Regex BooleanPattern = new(@"[=!<>]|&&|\|\||\b(and|or|not|xor|is|eq|neq|lt|lte|gt|gte)\b");

    public static CompilationResult Compile(CompilationJob job)
    {
        var nodes = job.Inputs
            .Select(input => input as FileParseResult ?? ParseRaw((CompilationJob.Raw)input))
            .SelectMany(file => file.Nodes.Select(node => (File: file, Node: node)))
            .ToList();
        var result = new CompilationResult();

        void Report(FileParseResult file, int line, Diagnostic.DiagnosticSeverity severity, string code, string message) =>
            result.Diagnostics.Add(new Diagnostic
            {
                FileName = file.Name,
                Range = new Range(new Position(line, 0), new Position(line + 1, 0)),
                Severity = severity,
                Code = code,
                Message = message,
            });
        void Error(FileParseResult file, int line, string code, string message) =>
            Report(file, line, Diagnostic.DiagnosticSeverity.Error, code, message);

        // Enums, then variable declarations: any node may use what any other declares.
        EnumType? openEnum = null;
        foreach (var line in Statements(nodes, "enum|case|endenum"))
        {
            if (line.Word == "enum")
                result.UserDefinedTypes.Add(openEnum = new EnumType(line.Arguments));
            else if (line.Word == "endenum")
                openEnum = null;
            else if (openEnum != null && Regex.Match(line.Arguments, @"^(\w+)\s*(?:=\s*(.+))?$") is { Success: true } enumCase)
                openEnum.EnumCases[enumCase.Groups[1].Value] = new EnumCase(
                    enumCase.Groups[2].Success ? ParseLiteral(enumCase.Groups[2].Value) ?? enumCase.Groups[2].Value : (double)openEnum.EnumCases.Count,
                    line.Description);
        }

        foreach (var line in Statements(nodes, "declare"))
        {
            var parts = Regex.Match(line.Arguments, @"^(\$\w+)\s*(?:=|to)\s*(.+)$");
            if (!parts.Success) continue;
            var expression = parts.Groups[2].Value;
            var declaration = new Declaration
            {
                Name = parts.Groups[1].Value,
                IsVariable = true,
                Description = line.Description,
                SourceFileName = line.File.Name,
                Range = new Range(new Position(line.Number, line.Raw.IndexOf("<<")), new Position(line.Number, line.Raw.IndexOf(">>") + 2)),
                DefaultValue = ParseLiteral(expression),
            };
            var enumCase = Regex.Match(expression, @"^(\w+)\.(\w+)$");
            var enumType = result.UserDefinedTypes.OfType<EnumType>()
                .FirstOrDefault(type => enumCase.Success && type.Name == enumCase.Groups[1].Value && type.EnumCases.ContainsKey(enumCase.Groups[2].Value));
            if (declaration.DefaultValue != null)
            {
                declaration.Type = declaration.DefaultValue switch { string => Types.String, bool => Types.Boolean, _ => Types.Number };
            }
            else if (enumType != null)
            {
                declaration.Type = enumType;
                declaration.DefaultValue = enumType.EnumCases[enumCase.Groups[2].Value].Value;
            }
            else
            {
                declaration.IsInlineExpansion = true;
                // The type of a smart variable is guessed from whether the expression, with its
                // string literals removed, holds a comparison or logical operator, where the
                // library type-checks the expression; so "$a + 1" is a number and "$name == "x"" a
                // boolean, but a bare "$flag" or a call to a bool-returning function comes out as
                // a number here.
                declaration.Type = BooleanPattern.IsMatch(StringPattern.Replace(expression, "")) ? Types.Boolean : Types.Number;
            }
            result.Declarations.Add(declaration);
        }

        var variables = result.Declarations.Select(declaration => declaration.Name).ToHashSet();
        var functions = StandardLibrary.AllFunctions().Keys.Concat(job.Declarations.Select(declaration => declaration.Name)).ToHashSet();
        result.Declarations.AddRange(job.Declarations);

        // Records what an expression calls and reads, once for each node.
        void ScanExpression(FileParseResult file, NodeMetadata metadata, int number, string expression)
        {
            expression = StringPattern.Replace(expression, "");
            foreach (Match variable in VariablePattern.Matches(expression))
            {
                if (AddNew(metadata.VariableReferences, variable.Value) && !variables.Contains(variable.Value))
                    Report(file, number, Diagnostic.DiagnosticSeverity.Warning, "undeclared-variable", $"Variable {variable.Value} is used but not declared.");
            }
            foreach (Match call in CallPattern.Matches(expression))
            {
                var name = call.Groups[1].Value;
                if (name is "and" or "or" or "not" or "xor") continue;
                if (AddNew(metadata.FunctionCalls, name) && !functions.Contains(name))
                    Error(file, number, "unknown-function", $"Function {name} is not declared.");
            }
        }

        foreach (var (file, node) in nodes)
        {
            if (node.Title == null)
                Error(file, node.HeaderStartLine, "missing-title", "A node has no title.");
            if (node.BodyEndLine < 0)
                Error(file, node.HeaderStartLine, "unclosed-node", $"Node {node.Title} has no closing ===.");
        }

        // Nodes sharing a title that all have a when: header form a node group; any other shared
        // title is an error on each node after the first.
        var titled = nodes.Where(entry => entry.Node.Title != null).ToList();
        var byTitle = titled.GroupBy(entry => entry.Node.Title!).ToDictionary(group => group.Key, group => group.ToList());
        var groups = byTitle.Where(title => title.Value.All(entry => entry.Node.WhenCount > 0)).Select(title => title.Key).ToHashSet();
        foreach (var (file, node) in byTitle.Values.Where(entries => !groups.Contains(entries[0].Node.Title!)).SelectMany(entries => entries.Skip(1)))
            Error(file, node.TitleLine, "duplicate-title", $"More than one node is titled {node.Title}.");

        var program = new Program();
        var lineTags = new HashSet<string>();
        foreach (var (file, node) in titled)
        {
            var title = node.Title!;
            var inGroup = groups.Contains(title);
            var uniqueTitle = inGroup ? $"{title}.{byTitle[title].FindIndex(entry => entry.Node == node)}" : title;
            var metadata = new NodeMetadata
            {
                Title = title,
                SourceTitle = title,
                UniqueTitle = uniqueTitle,
                NodeGroup = inGroup ? title : null,
                NodeGroupComplexity = inGroup ? node.WhenCount : -1,
                Subtitle = node.Subtitle,
                Uri = file.Name,
                Tags = node.Tags,
                HeaderStartLine = node.HeaderStartLine,
                TitleLine = node.TitleLine,
                BodyStartLine = node.BodyStartLine,
                BodyEndLine = node.BodyEndLine,
            };
            result.NodeMetadata.Add(metadata);
            var steps = program.Nodes[uniqueTitle] = new();

            var optionGroups = new Stack<(int Indent, int Id)>();
            var optionGroupCount = 0;
            var lineIndex = 0;
            foreach (var (number, raw) in node.Body)
            {
                var text = raw.Trim();
                if (text.Length == 0 || text.StartsWith("//")) continue;

                var indent = raw.Length - raw.TrimStart().Length;
                var isOption = text.StartsWith("->");
                // An option group stays open across deeper lines, and closes at a shallower line
                // or at a line of its own depth that is not an option.
                while (optionGroups.Count > 0 && (optionGroups.Peek().Indent > indent || optionGroups.Peek().Indent == indent && !isOption))
                    optionGroups.Pop();

                if (Utility.IsOpen(text))
                {
                    Error(file, number, "unclosed-markup", "A << or { is left open on this line.");
                    continue;
                }

                if (text.StartsWith("<<"))
                {
                    var inner = text[2..text.IndexOf(">>")].Trim();
                    var word = inner.Split(' ', 2)[0];
                    var rest = inner[word.Length..].Trim();
                    switch (word)
                    {
                        case "jump":
                        case "detour":
                            var type = word == "jump" ? JumpType.Jump : JumpType.Detour;
                            metadata.Jumps.Add(new NodeJump { DestinationTitle = rest, Type = type });
                            if (!byTitle.ContainsKey(rest))
                                Error(file, number, "unknown-node", $"No node is titled {rest}.");
                            // The destination is taken as a literal title, so a jump whose target
                            // is an expression in braces, which the library accepts, is reported
                            // here as an unknown node and stored as that text.
                            steps.Add((type == JumpType.Jump ? Opcode.Jump : Opcode.Detour, rest));
                            break;
                        case "declare":
                            ScanExpression(file, metadata, number, VariablePattern.Replace(rest, "", 1));
                            break;
                        case "enum":
                        case "case":
                        case "endenum":
                            break;
                        case "set":
                        case "if":
                        case "elseif":
                        case "else":
                        case "endif":
                        case "once":
                        case "endonce":
                        case "local":
                        case "return":
                            // These statements are only scanned for the variables they read and
                            // the functions they call, and add no step to the node, whereas the
                            // library compiles them into instructions.
                            ScanExpression(file, metadata, number, rest);
                            break;
                        default:
                            AddNew(metadata.CommandCalls, word);
                            foreach (Match inline in InlinePattern.Matches(rest))
                                ScanExpression(file, metadata, number, inline.Groups[1].Value);
                            steps.Add((Opcode.Command, inner));
                            break;
                    }
                    continue;
                }

                var (content, hashtags, condition) = Utility.SplitLine(isOption ? text[2..] : text);
                var lineTag = hashtags.FirstOrDefault(tag => tag.StartsWith("line:"));
                if (lineTag != null && !lineTags.Add(lineTag))
                    Error(file, number, "duplicate-line-tag", $"The tag #{lineTag} is on more than one line.");
                var key = lineTag ?? $"line:{Path.GetFileName(file.Name)}-{uniqueTitle}-{lineIndex}";
                lineIndex++;
                result.StringTable.TryAdd(key, new StringInfo { text = content, nodeName = title, isImplicitTag = lineTag == null });
                foreach (Match inline in InlinePattern.Matches(content))
                    ScanExpression(file, metadata, number, inline.Groups[1].Value);
                if (condition != null)
                    ScanExpression(file, metadata, number, condition);

                if (isOption)
                {
                    if (optionGroups.Count == 0 || optionGroups.Peek().Indent != indent)
                        optionGroups.Push((indent, optionGroupCount++));
                    metadata.Options.Add(new OptionMetadata { Text = content, LineNumber = number, GroupId = optionGroups.Peek().Id });
                    steps.Add((Opcode.Option, key));
                }
                else
                {
                    var speaker = Regex.Match(content, @"^([\w ]+?)\s*:");
                    if (speaker.Success)
                        AddNew(metadata.CharacterNames, speaker.Groups[1].Value);
                    if (metadata.PreviewText == "")
                        metadata.PreviewText = content;
                    steps.Add((Opcode.Line, key));
                }
            }
        }

        if (job.CompilationType == CompilationJob.Type.StringsOnly)
            return new CompilationResult { StringTable = result.StringTable };
        if (!result.Diagnostics.Any(diagnostic => diagnostic.Severity == Diagnostic.DiagnosticSeverity.Error))
            result.Program = program;
        return result;
    }

    static FileParseResult ParseRaw(CompilationJob.Raw raw) => Utility.ParseSourceText(raw.Source, raw.Name);

    static bool AddNew(List<string> list, string item)
    {
        if (list.Contains(item)) return false;
        list.Add(item);
        return true;
    }

    /// <summary>A number, "string", true or false as its value; null for anything else.</summary>
    static object? ParseLiteral(string text)
    {
        text = text.Trim();
        if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)) return number;
        if (text.Length >= 2 && text[0] == '"' && text[^1] == '"') return text[1..^1];
        if (text is "true" or "false") return text == "true";
        return null;
    }

    /// <summary>
    /// The &lt;&lt;word rest&gt;&gt; statements with one of the given words, in every node, with
    /// the text of a "///" comment on the line before as their description.
    /// </summary>
    static IEnumerable<(FileParseResult File, int Number, string Raw, string Word, string Arguments, string? Description)> Statements(
        List<(FileParseResult File, ParsedNode Node)> nodes, string words)
    {
        foreach (var (file, node) in nodes)
        {
            var previous = "";
            foreach (var (number, raw) in node.Body)
            {
                var text = raw.Trim();
                var statement = Regex.Match(text, $@"^<<\s*({words})\b\s*(.*?)\s*>>");
                if (statement.Success)
                    yield return (file, number, raw, statement.Groups[1].Value, statement.Groups[2].Value, previous.StartsWith("///") ? previous[3..].Trim() : null);
                if (text.Length > 0)
                    previous = text;
            }
        }
    }
}
