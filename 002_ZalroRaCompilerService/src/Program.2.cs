#nullable enable

using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace ZalroRa.CompilerService
{
    class JsonRpcError
    {
        [JsonPropertyName("message")]
        public string Message { get; set; } = "";
    }


    /// <summary>
    /// Files and Declarations are nullable because the JSON may omit them; handlers must treat null
    /// as distinct from an empty list.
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
        /// Null leaves the language version unspecified, which differs from any number sent; keep
        /// it nullable so an absent field is not read as zero.
        /// </summary>
        [JsonPropertyName("languageVersion")]
        public int? LanguageVersion { get; set; } = null;
    }

    class TagLinesRequest
    {
        [JsonPropertyName("files")]
        public List<FileDto>? Files { get; set; }

        [JsonPropertyName("filesToTag")]
        public List<string>? FilesToTag { get; set; }

        /// <summary>
        /// The default applies when the request omits "generator"; an explicit JSON null would
        /// still overwrite it with null.
        /// </summary>
        [JsonPropertyName("generator")]
        public string Generator { get; set; } = "descriptive";
    }

    /// <summary>
    /// Lists start empty so a result with nothing tagged still serialises as [] rather than null.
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

        [JsonPropertyName("newTagCount")]
        public int NewTagCount { get; set; }

        [JsonPropertyName("insertions")]
        public List<TagInsertionDto> Insertions { get; set; } = new();

        /// <summary>
        /// Null means the file is described only by Insertions; when set, it holds the whole new
        /// file text.
        /// </summary>
        [JsonPropertyName("fullReplacement")]
        public string? FullReplacement { get; set; }
    }

    class CompilationResultDto
    {
        [JsonPropertyName("diagnostics")]
        public List<DiagnosticInfo> Diagnostics { get; set; } = new();

        [JsonPropertyName("declarations")]
        public List<DeclarationDto> Declarations { get; set; } = new();

        [JsonPropertyName("nodes")]
        public List<NodeMetadataDto> Nodes { get; set; } = new();

        /// <summary>
        /// Keys must be unique; writing a duplicate with Add throws, while the indexer silently
        /// overwrites it.
        /// </summary>
        [JsonPropertyName("stringTable")]
        public Dictionary<string, string> StringTable { get; set; } = new();

        [JsonPropertyName("metadataTable")]
        public Dictionary<string, MetadataEntryDto> MetadataTable { get; set; } = new();

        [JsonPropertyName("enumTypes")]
        public List<EnumTypeDto> EnumTypes { get; set; } = new();
    }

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

    /// <summary>
    /// Public, unlike the other shapes, so it can be used from outside this assembly.
    /// </summary>
    public class RangeInfo
    {
        [JsonPropertyName("start")]
        public PositionInfo Start { get; set; } = new PositionInfo();

        [JsonPropertyName("end")]
        public PositionInfo End { get; set; } = new PositionInfo();
    }

    class MetadataEntryDto
    {
        [JsonPropertyName("nodeName")]
        public string NodeName { get; set; } = "";
    }

    class NodeMetadataDto
    {
        [JsonPropertyName("title")]
        public string Title { get; set; } = "";

        /// <summary>
        /// SourceTitle, UniqueTitle, NodeGroup and Subtitle are nullable so JSON can tell a missing
        /// value from an empty string, unlike Title and Uri, which default to "".
        /// </summary>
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
        /// -1 means no complexity value was set; a real value is expected to be zero or more, so
        /// consumers should check for -1 before using it.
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
        /// Each of the four line fields stays at -1 until set, so a value of -1 means that part of
        /// the node was not located rather than line zero.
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

}
