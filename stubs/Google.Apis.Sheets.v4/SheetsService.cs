// Stand-in for Google.Apis.Sheets.v4, which the NuGet registry here does not serve: a client of the
// Sheets v4 values endpoints (get a range, append rows, update a range) on the served Google.Apis
// package, with only the members the add-in calls. Requests go to the real service.
using System.Collections.Generic;
using Google.Apis.Discovery;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Sheets.v4.Data;
using Google.Apis.Util;
using Newtonsoft.Json;

namespace Google.Apis.Sheets.v4
{
    public class SheetsService : BaseClientService
    {
        public SheetsService(Initializer initializer) : base(initializer)
        {
            Spreadsheets = new SpreadsheetsResource(this);
        }

        public override string Name => "sheets";

        public override string BaseUri => BaseUriOverride ?? "https://sheets.googleapis.com/";

        public override string BasePath => "";

        public override IList<string> Features => new string[0];

        public virtual SpreadsheetsResource Spreadsheets { get; }

        public class Scope
        {
            public const string Spreadsheets = "https://www.googleapis.com/auth/spreadsheets";
        }
    }

    public class SpreadsheetsResource
    {
        public SpreadsheetsResource(IClientService service)
        {
            Values = new ValuesResource(service);
        }

        public virtual ValuesResource Values { get; }

        public class ValuesResource
        {
            private readonly IClientService _service;

            public ValuesResource(IClientService service)
            {
                _service = service;
            }

            public virtual GetRequest Get(string spreadsheetId, string range)
            {
                return new GetRequest(_service, spreadsheetId, range);
            }

            public virtual AppendRequest Append(ValueRange body, string spreadsheetId, string range)
            {
                return new AppendRequest(_service, body, spreadsheetId, range);
            }

            public virtual UpdateRequest Update(ValueRange body, string spreadsheetId, string range)
            {
                return new UpdateRequest(_service, body, spreadsheetId, range);
            }

            // A request on "spreadsheets/{spreadsheetId}/values/{range}", with the rows to write as body.
            public abstract class RangeRequest<TResponse> : ClientServiceRequest<TResponse>
            {
                private readonly ValueRange _body;

                protected RangeRequest(IClientService service, ValueRange body, string spreadsheetId, string range) : base(service)
                {
                    _body = body;
                    SpreadsheetId = spreadsheetId;
                    Range = range;
                    InitParameters();
                }

                [RequestParameter("spreadsheetId", RequestParameterType.Path)]
                public virtual string SpreadsheetId { get; }

                [RequestParameter("range", RequestParameterType.Path)]
                public virtual string Range { get; }

                public override string RestPath => "v4/spreadsheets/{spreadsheetId}/values/{range}";

                protected override object GetBody()
                {
                    return _body;
                }

                protected override void InitParameters()
                {
                    base.InitParameters();
                    AddParameter("spreadsheetId", "path", true);
                    AddParameter("range", "path", true);
                    // A request that writes rows says how the sheet reads the values.
                    if (_body != null) AddParameter("valueInputOption", "query", false);
                }

                private void AddParameter(string name, string type, bool isRequired)
                {
                    RequestParameters.Add(name, new Parameter {Name = name, ParameterType = type, IsRequired = isRequired});
                }
            }

            /// <summary>
            /// This stub has no majorDimension, valueRenderOption or dateTimeRenderOption, unlike
            /// the real GetRequest, so every read uses the service's defaults.
            /// </summary>
            public class GetRequest : RangeRequest<ValueRange>
            {
                public GetRequest(IClientService service, string spreadsheetId, string range)
                    : base(service, null, spreadsheetId, range)
                {
                }

                public override string MethodName => "get";

                public override string HttpMethod => "GET";
            }

            public class AppendRequest : RangeRequest<AppendValuesResponse>
            {
                public AppendRequest(IClientService service, ValueRange body, string spreadsheetId, string range)
                    : base(service, body, spreadsheetId, range)
                {
                }

                public override string MethodName => "append";

                public override string HttpMethod => "POST";

                public override string RestPath => base.RestPath + ":append";

                // The add-in binds to these members on the request class itself, as in the real library.
                [RequestParameter("valueInputOption", RequestParameterType.Query)]
                public virtual ValueInputOptionEnum? ValueInputOption { get; set; }

                /// <summary>
                /// Only USER_ENTERED exists here; the real enum also has RAW and an unspecified
                /// value.
                /// </summary>
                public enum ValueInputOptionEnum
                {
                    [StringValue("USER_ENTERED")]
                    USERENTERED = 2
                }
            }

            public class UpdateRequest : RangeRequest<UpdateValuesResponse>
            {
                public UpdateRequest(IClientService service, ValueRange body, string spreadsheetId, string range)
                    : base(service, body, spreadsheetId, range)
                {
                }

                public override string MethodName => "update";

                public override string HttpMethod => "PUT";

                [RequestParameter("valueInputOption", RequestParameterType.Query)]
                public virtual ValueInputOptionEnum? ValueInputOption { get; set; }

                public enum ValueInputOptionEnum
                {
                    [StringValue("USER_ENTERED")]
                    USERENTERED = 2
                }
            }
        }
    }
}

namespace Google.Apis.Sheets.v4.Data
{
    /// <summary>
    /// Only Values is mapped here; the real class also has Range and MajorDimension, so a read
    /// drops them and a write never sends them.
    /// </summary>
    public class ValueRange
    {
        [JsonProperty("values")]
        public virtual IList<IList<object>> Values { get; set; }
    }

    /// <summary>
    /// Empty in this stub, so nothing of the append reply can be read, unlike the real class.
    /// </summary>
    public class AppendValuesResponse
    {
    }

    /// <summary>
    /// Empty in this stub, unlike the real class, which reports the updated range, rows, columns
    /// and cells.
    /// </summary>
    public class UpdateValuesResponse
    {
    }
}
