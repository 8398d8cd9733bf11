/*
 * Defines the JSON shapes of a JSON-RPC exchange and of the payloads it carries. A JsonRpcRequest
 * names a method and holds its params as raw JSON, which can then be read into a CompileRequest or
 * a TagLinesRequest. A JsonRpcResponse echoes an id and carries either a result object or an
 * error. The result types (CompilationResultDto, PreviewCompilationResultDto, TagLinesResultDto)
 * nest smaller records for diagnostics, ranges, nodes and enums. Every property sets its wire name
 * with JsonPropertyName, so renaming a C# property leaves the JSON unchanged, while changing an
 * attribute string changes the protocol.
 */
#nullable enable

using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace ZalroRa.CompilerService
{
    /// <summary>
    /// The error body holds only a message string, with no numeric code; it starts as "" rather
    /// than null.
    /// </summary>
    class JsonRpcError
    {
        [JsonPropertyName("message")]
        public string Message { get; set; } = "";
    }

    class JsonRpcRequest
    {
        /// <summary>
        /// The id is an int, the same type as JsonRpcResponse.Id, so a reply can echo it directly.
        /// </summary>
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("method")]
        public string Method { get; set; } = "";

        /// <summary>
        /// As a JsonElement, params stays unparsed JSON. It can be read into a request type once
        /// Method is known. It is null when the request has no params.
        /// </summary>
        [JsonPropertyName("params")]
        public JsonElement? Params { get; set; }
    }

    /// <summary>
    /// Carries either Result or Error; the one that is null is left out of the JSON.
    /// </summary>
    class JsonRpcResponse
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        /// <summary>
        /// Because the declared type is object, System.Text.Json writes the value by its runtime
        /// type. A CompilationResultDto assigned here is written with all of its fields, not as an
        /// empty object.
        /// </summary>
        [JsonPropertyName("result")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public object? Result { get; set; }

        /// <summary>
        /// If both Result and Error are null, the written JSON holds only the id.
        /// </summary>
        [JsonPropertyName("error")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public JsonRpcError? Error { get; set; }
    }


    /// <summary>
    /// Files and Declarations stay null when their keys are missing, so a reader must check for
    /// null before iterating.
    /// </summary>
    class CompileRequest
    {
        [JsonPropertyName("files")]
        public List<FileDto>? Files { get; set; }

        [JsonPropertyName("declarations")]
        public List<DeclarationDto>? Declarations { get; set; }

        [JsonPropertyName("allowPreviewFeatures")]
        public bool AllowPreviewFeatures { get; set; }

        /// <summary>
        /// Null means the request named no language version; any int sent is passed through
        /// unchecked.
        /// </summary>
        [JsonPropertyName("languageVersion")]
        public int? LanguageVersion { get; set; } = null;
    }

    /// <summary>
    /// Uri is a plain string, the same kind of value that DiagnosticInfo, NodeMetadataDto,
    /// TaggedFileDto and TagExceptionDto carry.
    /// </summary>
    class FileDto
    {
        [JsonPropertyName("uri")]
        public string Uri { get; set; } = "";

        [JsonPropertyName("content")]
        public string Content { get; set; } = "";
    }

    /// <summary>
    /// In a request it describes a function or command of the project (Name, Description,
    /// IsCommand, Parameters, ReturnType); in a compile result, a variable (Name, Type,
    /// Description, SourceUri, Range). Parameters stays null when the request gives none.
    /// </summary>
    class DeclarationDto
    {
        [JsonPropertyName("name")]
        public string Name { get; set; } = "";

        [JsonPropertyName("type")]
        public string Type { get; set; } = "";

        [JsonPropertyName("description")]
        public string? Description { get; set; }

        /// <summary>
        /// This is false unless the request sets it, so a declaration sent without the key reads as
        /// a function rather than a command.
        /// </summary>
        [JsonPropertyName("isCommand")]
        public bool IsCommand { get; set; }

        [JsonPropertyName("parameters")]
        public List<ParameterDto>? Parameters { get; set; }

        [JsonPropertyName("returnType")]
        public string? ReturnType { get; set; }

        /// <summary>
        /// SourceUri and Range have no WhenWritingNull rule, so a request-side declaration written
        /// back out carries them as null.
        /// </summary>
        [JsonPropertyName("sourceUri")]
        public string? SourceUri { get; set; }

        [JsonPropertyName("range")]
        public RangeInfo? Range { get; set; }
    }

    /// <summary>
    /// Type and Subtype may be null. Both flags default to false when the JSON leaves them out.
    /// </summary>
    class ParameterDto
    {
        [JsonPropertyName("name")]
        public string Name { get; set; } = "";

        [JsonPropertyName("type")]
        public string? Type { get; set; }

        [JsonPropertyName("subtype")]
        public string? Subtype { get; set; }

        [JsonPropertyName("isParamsArray")]
        public bool IsParamsArray { get; set; }

        [JsonPropertyName("isOptional")]
        public bool IsOptional { get; set; }
    }

    /// <summary>
    /// FilesToTag is a list of plain strings, while Files carries uri-and-content pairs.
    /// </summary>
    class TagLinesRequest
    {
        [JsonPropertyName("files")]
        public List<FileDto>? Files { get; set; }

        [JsonPropertyName("filesToTag")]
        public List<string>? FilesToTag { get; set; }

        /// <summary>
        /// If the JSON omits "generator", the initializer keeps "descriptive".
        /// </summary>
        [JsonPropertyName("generator")]
        public string Generator { get; set; } = "descriptive";
    }

    /// <summary>
    /// Both lists start empty, so a result with nothing to report serializes as [] rather than
    /// null.
    /// </summary>
    class TagLinesResultDto
    {
        [JsonPropertyName("files")]
        public List<TaggedFileDto> Files { get; set; } = new();

        [JsonPropertyName("exceptions")]
        public List<TagExceptionDto> Exceptions { get; set; } = new();
    }

    class TaggedFileDto
    {
        [JsonPropertyName("uri")]
        public string Uri { get; set; } = "";

        /// <summary>
        /// The count is an int that stays 0 unless it is set.
        /// </summary>
        [JsonPropertyName("newTagCount")]
        public int NewTagCount { get; set; }

        [JsonPropertyName("insertions")]
        public List<TagInsertionDto> Insertions { get; set; } = new();

        /// <summary>
        /// This has no WhenWritingNull rule, so it is written as "fullReplacement": null when
        /// unset, next to the Insertions list.
        /// </summary>
        [JsonPropertyName("fullReplacement")]
        public string? FullReplacement { get; set; }
    }

    /// <summary>
    /// Line and Character are plain ints with no range check here; the Text is carried as given.
    /// </summary>
    class TagInsertionDto
    {
        [JsonPropertyName("line")]
        public int Line { get; set; }

        [JsonPropertyName("character")]
        public int Character { get; set; }

        [JsonPropertyName("text")]
        public string Text { get; set; } = "";
    }

    class TagExceptionDto
    {
        [JsonPropertyName("uri")]
        public string Uri { get; set; } = "";

        [JsonPropertyName("message")]
        public string Message { get; set; } = "";

        /// <summary>
        /// Line is 0 unless it is set, so 0 cannot be told apart from an unset line.
        /// </summary>
        [JsonPropertyName("line")]
        public int Line { get; set; }
    }

    /// <summary>
    /// Every collection is created empty, so a serializer writes [] or {} for it and never null.
    /// </summary>
    class CompilationResultDto
    {
        [JsonPropertyName("diagnostics")]
        public List<DiagnosticInfo> Diagnostics { get; set; } = new();

        [JsonPropertyName("declarations")]
        public List<DeclarationDto> Declarations { get; set; } = new();

        [JsonPropertyName("nodes")]
        public List<NodeMetadataDto> Nodes { get; set; } = new();

        [JsonPropertyName("stringTable")]
        public Dictionary<string, string> StringTable { get; set; } = new();

        [JsonPropertyName("metadataTable")]
        public Dictionary<string, MetadataEntryDto> MetadataTable { get; set; } = new();

        [JsonPropertyName("enumTypes")]
        public List<EnumTypeDto> EnumTypes { get; set; } = new();
    }

    /// <summary>
    /// Severity follows the editor's numbering: 1 error, 2 warning, 3 information.
    /// </summary>
    class DiagnosticInfo
    {
        [JsonPropertyName("uri")]
        public string Uri { get; set; } = "";

        [JsonPropertyName("range")]
        public RangeInfo Range { get; set; } = new RangeInfo();

        [JsonPropertyName("severity")]
        public int Severity { get; set; }

        [JsonPropertyName("message")]
        public string Message { get; set; } = "";

        /// <summary>
        /// Source is "" by default; Code may be null, and it is then written as "code": null.
        /// </summary>
        [JsonPropertyName("source")]
        public string Source { get; set; } = "";

        [JsonPropertyName("code")]
        public string? Code { get; set; }
    }

    /// <summary>
    /// Location is created with an empty uri and a 0:0 to 0:0 range, so it is never null.
    /// </summary>
    class RelatedInformationInfo
    {
        [JsonPropertyName("location")]
        public LocationInfo Location { get; set; } = new LocationInfo();

        [JsonPropertyName("message")]
        public string Message { get; set; } = "";
    }

    class LocationInfo
    {
        [JsonPropertyName("uri")]
        public string Uri { get; set; } = "";

        [JsonPropertyName("range")]
        public RangeInfo Range { get; set; } = new RangeInfo();
    }

    public class RangeInfo
    {
        [JsonPropertyName("start")]
        public PositionInfo Start { get; set; } = new PositionInfo();

        [JsonPropertyName("end")]
        public PositionInfo End { get; set; } = new PositionInfo();
    }

    /// <summary>
    /// Public because RangeInfo, which holds it, is public. Line and Character count from 0.
    /// </summary>
    public class PositionInfo
    {
        [JsonPropertyName("line")]
        public int Line { get; set; }

        [JsonPropertyName("character")]
        public int Character { get; set; }
    }

    class MetadataEntryDto
    {
        [JsonPropertyName("nodeName")]
        public string NodeName { get; set; } = "";
    }

    /// <summary>
    /// Only SourceTitle, UniqueTitle, NodeGroup and Subtitle can be null. Every list starts empty,
    /// and the string fields Title, Uri and PreviewText start as "".
    /// </summary>
    class NodeMetadataDto
    {
        [JsonPropertyName("title")]
        public string Title { get; set; } = "";

        [JsonPropertyName("sourceTitle")]
        public string? SourceTitle { get; set; }

        [JsonPropertyName("uniqueTitle")]
        public string? UniqueTitle { get; set; }

        [JsonPropertyName("nodeGroup")]
        public string? NodeGroup { get; set; }

        [JsonPropertyName("subtitle")]
        public string? Subtitle { get; set; }

        [JsonPropertyName("uri")]
        public string Uri { get; set; } = "";

        /// <summary>
        /// OptionCount is a separate int; nothing here ties it to the length of the Options list.
        /// </summary>
        [JsonPropertyName("optionCount")]
        public int OptionCount { get; set; } = 0;

        [JsonPropertyName("jumps")]
        public List<JumpInfo> Jumps { get; set; } = new();

        [JsonPropertyName("functionCalls")]
        public List<string> FunctionCalls { get; set; } = new();

        [JsonPropertyName("commandCalls")]
        public List<string> CommandCalls { get; set; } = new();

        [JsonPropertyName("variableReferences")]
        public List<string> VariableReferences { get; set; } = new();

        /// <summary>
        /// The value -1 stays in the JSON when nothing assigns it, which keeps it apart from any
        /// computed value of 0 or more.
        /// </summary>
        [JsonPropertyName("nodeGroupComplexity")]
        public int NodeGroupComplexity { get; set; } = -1;

        [JsonPropertyName("characterNames")]
        public List<string> CharacterNames { get; set; } = new();

        [JsonPropertyName("tags")]
        public List<string> Tags { get; set; } = new();

        [JsonPropertyName("previewText")]
        public string PreviewText { get; set; } = "";

        [JsonPropertyName("options")]
        public List<OptionInfoDto> Options { get; set; } = new();

        /// <summary>
        /// Each of these four line fields defaults to -1. A reader can test for values below 0 to
        /// find lines that were never found.
        /// </summary>
        [JsonPropertyName("headerStartLine")]
        public int HeaderStartLine { get; set; } = -1;

        [JsonPropertyName("titleLine")]
        public int TitleLine { get; set; } = -1;

        [JsonPropertyName("bodyStartLine")]
        public int BodyStartLine { get; set; } = -1;

        [JsonPropertyName("bodyEndLine")]
        public int BodyEndLine { get; set; } = -1;

        [JsonPropertyName("headers")]
        public List<NodeHeaderDto> Headers { get; set; } = new();
    }

    /// <summary>
    /// Type is "jump" or "detour".
    /// </summary>
    class JumpInfo
    {
        [JsonPropertyName("destinationTitle")]
        public string DestinationTitle { get; set; } = "";

        [JsonPropertyName("type")]
        public string Type { get; set; } = "";
    }

    class OptionInfoDto
    {
        [JsonPropertyName("text")]
        public string Text { get; set; } = "";

        [JsonPropertyName("lineNumber")]
        public int LineNumber { get; set; }

        /// <summary>
        /// GroupId is a bare int shared by options.
        /// </summary>
        [JsonPropertyName("groupId")]
        public int GroupId { get; set; }
    }

    class NodeHeaderDto
    {
        [JsonPropertyName("key")]
        public string Key { get; set; } = "";

        [JsonPropertyName("value")]
        public string Value { get; set; } = "";
    }

    /// <summary>
    /// Data is the compiled program as base64 protobuf, empty when Errors is not.
    /// </summary>
    class PreviewCompilationResultDto
    {
        [JsonPropertyName("data")]
        public string Data { get; set; } = "";

        /// <summary>
        /// These two tables have the same types as in CompilationResultDto.
        /// </summary>
        [JsonPropertyName("stringTable")]
        public Dictionary<string, string> StringTable { get; set; } = new();

        [JsonPropertyName("metadataTable")]
        public Dictionary<string, MetadataEntryDto> MetadataTable { get; set; } = new();

        /// <summary>
        /// Errors here are plain strings, unlike the structured DiagnosticInfo list of
        /// CompilationResultDto.
        /// </summary>
        [JsonPropertyName("errors")]
        public List<string> Errors { get; set; } = new();

        [JsonPropertyName("variableDeclarations")]
        public List<VariableDeclarationDto> VariableDeclarations { get; set; } = new();

        [JsonPropertyName("enumTypes")]
        public List<EnumTypeDto> EnumTypes { get; set; } = new();
    }

    /// <summary>
    /// A smart variable has no default value, so DefaultValue is null for it.
    /// </summary>
    class VariableDeclarationDto
    {
        [JsonPropertyName("name")]
        public string Name { get; set; } = "";

        [JsonPropertyName("type")]
        public string Type { get; set; } = "";

        [JsonPropertyName("description")]
        public string? Description { get; set; }

        /// <summary>
        /// As an object, DefaultValue is written by its runtime type, so a number, a bool or a
        /// string each keeps its JSON kind. When read back, System.Text.Json gives a JsonElement.
        /// </summary>
        [JsonPropertyName("defaultValue")]
        public object? DefaultValue { get; set; }

        [JsonPropertyName("isSmartVariable")]
        public bool IsSmartVariable { get; set; }
    }

    class EnumTypeDto
    {
        [JsonPropertyName("name")]
        public string Name { get; set; } = "";

        /// <summary>
        /// RawType is a string name for the type of the case values.
        /// </summary>
        [JsonPropertyName("rawType")]
        public string RawType { get; set; } = "";

        [JsonPropertyName("cases")]
        public List<EnumCaseDto> Cases { get; set; } = new();
    }

    class EnumCaseDto
    {
        [JsonPropertyName("name")]
        public string Name { get; set; } = "";

        /// <summary>
        /// Value is typed object, like DefaultValue, so cases of different raw types fit the same
        /// DTO.
        /// </summary>
        [JsonPropertyName("value")]
        public object? Value { get; set; }

        [JsonPropertyName("description")]
        public string? Description { get; set; }
    }

}
