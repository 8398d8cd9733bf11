// Stand-in for the dialogue-script compiler library, not the library itself: a plain line-by-line
// reader of the script format, and line tagging, with only the members the compiler service calls.
using System.Text.RegularExpressions;

namespace Yarn.Compiler;

/// <summary>A script handed to the compiler: as text (CompilationJob.Raw) or parsed (FileParseResult).</summary>
public interface ISourceInput
{
}

/// <summary>One parsed file: its name and its nodes, ready to compile again without parsing.</summary>
public class FileParseResult : ISourceInput
{
    internal FileParseResult(string name, List<ParsedNode> nodes)
    {
        Name = name;
        Nodes = nodes;
    }

    public string Name { get; }
    internal List<ParsedNode> Nodes { get; }
}

/// <summary>A node as written: its headers, where its parts stand (0-based lines, -1 where
/// missing), and its body lines with their numbers.</summary>
internal class ParsedNode
{
    public string? Title;
    public string? Subtitle;
    public List<string> Tags = new();
    public int WhenCount;
    public int HeaderStartLine = -1, TitleLine = -1, BodyStartLine = -1, BodyEndLine = -1;
    public List<(int Number, string Raw)> Body = new();
}

public class LineTagException(string message, int lineNumber) : Exception(message)
{
    public int LineNumber => lineNumber;
}

public interface ILineTagGenerator
{
    /// <summary>What TagLines does about a line it can't tag.</summary>
    enum TagAbortBehaviour
    {
        WriteExceptionsAsComments,
    }

    /// <summary>A tag ID, without "line:", for a line of a node. TagLines makes it unique.</summary>
    string GenerateTag(string nodeTitle, string lineText);
}

public class RandomLineTagGenerator : ILineTagGenerator
{
    public string GenerateTag(string nodeTitle, string lineText) => Random.Shared.NextInt64(0x100000000).ToString("x8");
}

/// <summary>The node title and the line's first three words, lowercased, letters and digits only.</summary>
public class DescriptiveLineTagGenerator : ILineTagGenerator
{
    public string GenerateTag(string nodeTitle, string lineText) =>
        string.Join('_', Words(nodeTitle).Concat(Words(lineText).Take(3)));

    static IEnumerable<string> Words(string text) =>
        Regex.Split(text.ToLowerInvariant(), @"[^\p{L}\p{N}]+").Where(word => word.Length > 0);
}

public static class Utility
{
    /// <summary>
    /// Reads "key: value" header lines up to "---", then body lines up to "===", for each node.
    /// Blank and comment lines between nodes are skipped.
    /// </summary>
    public static FileParseResult ParseSourceText(string source, string fileName)
    {
        var nodes = new List<ParsedNode>();
        ParsedNode? node = null;
        var inBody = false;
        var lines = source.Split('\n');
        for (int number = 0; number < lines.Length; number++)
        {
            var text = lines[number].Trim();
            if (node == null)
            {
                if (text.Length == 0 || text.StartsWith("//")) continue;
                node = new ParsedNode { HeaderStartLine = number };
                nodes.Add(node);
            }

            if (inBody)
            {
                if (text == "===")
                {
                    node.BodyEndLine = number;
                    node = null;
                    inBody = false;
                }
                else
                {
                    node.Body.Add((number, lines[number]));
                }
                continue;
            }

            if (text == "---")
            {
                inBody = true;
                node.BodyStartLine = number + 1;
                continue;
            }

            var colon = text.IndexOf(':');
            if (colon <= 0) continue;
            var value = text[(colon + 1)..].Trim();
            switch (text[..colon].Trim())
            {
                case "title":
                    node.Title = value.Length > 0 ? value : null;
                    node.TitleLine = number;
                    break;
                case "tags":
                    node.Tags.AddRange(value.Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
                    break;
                case "when":
                    node.WhenCount++;
                    break;
                case "subtitle":
                    node.Subtitle = value;
                    break;
            }
        }
        return new FileParseResult(fileName, nodes);
    }

    /// <summary>
    /// Adds " #line:ID" to the end of every dialogue line and option that has no line tag, the ID
    /// from the generator, made unique against existingTags ("line:ID" keys) and the tags made
    /// here. A line with a "&lt;&lt;" or "{" left open is not tagged: it gives an exception and,
    /// written as a comment, a "// " line above it.
    /// </summary>
    public static (string newContent, List<string> newTags, List<LineTagException> exceptions) TagLines(
        string contents, ISet<string> existingTags, ILineTagGenerator generator,
        ILineTagGenerator.TagAbortBehaviour onFailure)
    {
        var lines = contents.Split('\n').ToList();
        var newTags = new List<string>();
        var exceptions = new List<LineTagException>();
        foreach (var node in ParseSourceText(contents, "").Nodes)
        {
            foreach (var (number, raw) in node.Body)
            {
                var text = raw.Trim();
                if (text.Length == 0 || text.StartsWith("//") || text.StartsWith("<<")) continue;
                // A line tag is read as the compiler reads it: among the hashtags at the line's end.
                var (lineText, hashtags, _) = SplitLine(text.StartsWith("->") ? text[2..] : text);
                if (hashtags.Any(hashtag => hashtag.StartsWith("line:"))) continue;
                if (IsOpen(text))
                {
                    exceptions.Add(new LineTagException($"line {number + 1} can't be tagged: a << or {{ on it is left open", number));
                    continue;
                }

                var id = generator.GenerateTag(node.Title ?? "", lineText);
                var tag = "line:" + id;
                for (int n = 2; existingTags.Contains(tag) || newTags.Contains(tag); n++)
                    tag = $"line:{id}_{n}";
                newTags.Add(tag);
                lines[number] = raw.EndsWith('\r') ? $"{raw[..^1]} #{tag}\r" : $"{raw} #{tag}";
            }
        }

        if (onFailure == ILineTagGenerator.TagAbortBehaviour.WriteExceptionsAsComments)
        {
            // From the bottom up, so that each comment goes in above a line that has not moved.
            foreach (var exception in Enumerable.Reverse(exceptions))
            {
                var line = lines[exception.LineNumber];
                lines.Insert(exception.LineNumber, line[..(line.Length - line.TrimStart().Length)] + "// " + exception.Message);
            }
        }
        return (string.Join('\n', lines), newTags, exceptions);
    }

    /// <summary>True when a "&lt;&lt;" or "{" on the line is not closed on it.</summary>
    internal static bool IsOpen(string text) =>
        text.LastIndexOf("<<") > text.LastIndexOf(">>") || text.LastIndexOf('{') > text.LastIndexOf('}');

    /// <summary>
    /// Splits a dialogue line, or an option without its "->", into its text, the hashtags at its
    /// end (without '#') and a trailing &lt;&lt;if condition&gt;&gt;.
    /// </summary>
    internal static (string Text, List<string> Hashtags, string? Condition) SplitLine(string line)
    {
        var text = line.Trim();
        var hashtags = Regex.Match(text, @"(?:(?<=^|\s)#\S+\s*)*$");
        var tags = hashtags.Value.Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Select(tag => tag[1..]).ToList();
        text = text[..hashtags.Index].TrimEnd();
        var condition = Regex.Match(text, @"<<if\s+(.*)>>$");
        if (!condition.Success)
            return (text, tags, null);
        return (text[..condition.Index].TrimEnd(), tags, condition.Groups[1].Value);
    }
}
