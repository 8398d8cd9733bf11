// Stand-in for the dialogue-script compiler library, not the library itself: the types of
// namespace Yarn that the compiler service uses, with only the members it calls.
using Google.Protobuf;

namespace Yarn;

public interface IType
{
    string Name { get; }
}

/// <summary>
/// The built-in types. Declarations hold these very instances, so they compare with ==.
/// </summary>
public static class Types
{
    public static readonly IType String = new BuiltinType("String");
    public static readonly IType Number = new BuiltinType("Number");
    public static readonly IType Boolean = new BuiltinType("Bool");
    internal static readonly IType Any = new BuiltinType("Any");

    /// <summary>The type a definitions payload names in lowercase; null for any other name.</summary>
    internal static IType? Named(string? name) => name switch
    {
        "string" => String,
        "number" => Number,
        "bool" => Boolean,
        "any" => Any,
        _ => null,
    };

    sealed class BuiltinType(string name) : IType
    {
        public string Name => name;
        public override string ToString() => name;
    }
}

/// <summary>A function's type, named like "(Number, String) -> Bool".</summary>
internal sealed class FunctionType(IType returnType, IEnumerable<IType> parameters) : IType
{
    public string Name => $"({string.Join(", ", parameters.Select(p => p.Name))}) -> {returnType.Name}";
    public override string ToString() => Name;
}

/// <summary>
/// An enum a script declares with &lt;&lt;enum&gt;&gt; and &lt;&lt;case&gt;&gt;. Its raw type is String
/// when its values are strings, else Number.
/// </summary>
public class EnumType(string name) : IType
{
    public string Name => name;
    public Dictionary<string, EnumCase> EnumCases { get; } = new();
    public IType RawType => EnumCases.Values.Any(c => c.Value is string) ? Types.String : Types.Number;
}

public class EnumCase(object value, string? description)
{
    public object Value => value;
    public string? Description => description;
}

/// <summary>The dialogue runtime. The service only reads its assembly's version.</summary>
public class Dialogue
{
}

internal enum Opcode
{
    Line,
    Option,
    Command,
    Jump,
    Detour,
}

/// <summary>A compiled program: each node by title with its steps in order.</summary>
public class Program
{
    internal Dictionary<string, List<(Opcode Opcode, string Operand)>> Nodes { get; } = new();

    /// <summary>
    /// Writes the program in protobuf wire format: field 1 repeats each node as a message of its
    /// title (1) and its steps (2); a step is a message of its opcode (1) and its operand (2): a
    /// line's or option's string key, a command's text or a jump's destination.
    /// </summary>
    public void WriteTo(CodedOutputStream output)
    {
        foreach (var (title, steps) in Nodes)
        {
            output.WriteTag(1, WireFormat.WireType.LengthDelimited);
            output.WriteBytes(Message(node =>
            {
                node.WriteTag(1, WireFormat.WireType.LengthDelimited);
                node.WriteString(title);
                foreach (var (opcode, operand) in steps)
                {
                    node.WriteTag(2, WireFormat.WireType.LengthDelimited);
                    node.WriteBytes(Message(step =>
                    {
                        step.WriteTag(1, WireFormat.WireType.Varint);
                        step.WriteEnum((int)opcode);
                        step.WriteTag(2, WireFormat.WireType.LengthDelimited);
                        step.WriteString(operand);
                    }));
                }
            }));
        }
    }

    static ByteString Message(Action<CodedOutputStream> write)
    {
        var stream = new MemoryStream();
        var output = new CodedOutputStream(stream);
        write(output);
        output.Flush();
        return ByteString.CopyFrom(stream.ToArray());
    }
}
