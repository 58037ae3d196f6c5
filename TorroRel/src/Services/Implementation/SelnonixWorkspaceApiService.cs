/*
 * Builds the URLs and bodies for the workspace and dataset endpoints and sends them with the
 * caller's bearer token from PrepareRequestData. Most methods return the typed http client's task
 * directly, so parsing and error mapping happen there. ExecuteDaxAsStringAsync instead takes the
 * raw status and text and builds its own result. Both query methods post the same JSON body to the
 * same model/query endpoint and differ only in whether the reply is parsed.
 */
using Newtonsoft.Json;
using log4net;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TorroRel.Models;
using TorroRel.Models.Base;
using TorroRel.Models.Enums;
using TorroRel.Services.Http;
using TorroRel.Services.Interfaces;
using System.Net.Http;
using System.Text;
using System.Net;

namespace TorroRel.Services.Implementation {
    public class SelnonixWorkspaceApiService : ISelnonixWorkspaceApiService {
        private readonly ISelnonixHttpClient _httpClient;
        private readonly ILog logger = LogManager.GetLogger("WorkspaceApiService");

        public SelnonixWorkspaceApiService(ISelnonixHttpClient httpClient) {
            _httpClient = httpClient;
        }

        /// <summary>
        /// Fetches the model of one dataset within one workspace, parsed into DataSetInfo with its
        /// tables, relationships and roles.
        /// </summary>
        public Task<BaseApiDto<DataSetInfo>> GetDatasetByIdAsync(string workspaceId, string datasetId, PrepareRequestData prep) {
            var url = $"{prep.Domain}/formula-engine/api/v1/workspaces/{workspaceId}/datasets/{datasetId}/model";

            var httpRequest = new HttpRequestMessage(HttpMethod.Get, url);
            logger.Info("Requesting dataset " + datasetId);
            return _httpClient.SendAsync<DataSetInfo>(httpRequest, prep.Token);
            
        }

        public Task<BaseApiDto<List<Dataset>>> GetDatasetsAsync(PrepareRequestData prep) {
            var url = $"{prep.Domain}/formula-engine/api/v1/shared-datasets";

            var httpRequest = new HttpRequestMessage(HttpMethod.Get, url);
            logger.Info("Requesting dataset list");
            return _httpClient.SendAsync<List<Dataset>>(httpRequest, prep.Token);
        }

        /// <summary>
        /// A POST with no body; the reply is parsed into a list of WorkspaceInfo.
        /// </summary>
        public Task<BaseApiDto<List<WorkspaceInfo>>> GetWorkspacesAsync(PrepareRequestData prep) 
        {
            var url = $"{prep.Domain}/workspace-service/api/v1/evaluate-workspaces-with-role";

            var httpRequest = new HttpRequestMessage(HttpMethod.Post, url);
            logger.Info("Requesting Workspace list");
             
            return _httpClient.SendAsync<List<WorkspaceInfo>>(httpRequest, prep.Token);
        }
        public async Task<BaseApiDto<string>> ExecuteDaxAsStringAsync(string workspaceId, string datasetId, string dax, PrepareRequestData prep) {
            var url = $"{prep.Domain}/formula-engine/api/v1/workspaces/{workspaceId}/datasets/{datasetId}/model/query";

            var httpRequest = new HttpRequestMessage(HttpMethod.Post, url);

            // Serializes to {"query":"<dax>","resultsFormat":"JsonCompact"}. Newtonsoft escapes
            // the DAX text, so quotes or line breaks in it keep the JSON valid.
            var body = new {
                query = dax,
                resultsFormat = "JsonCompact"
            };

            string jsonString = JsonConvert.SerializeObject(body);
            httpRequest.Content = new StringContent(jsonString, Encoding.UTF8, "application/json");

            logger.Info("Requesting Dax\n" + dax);
            // Exceptions never reach here. The untyped send reports them as InternalServerError
            // with "[Exception]:" text, which the final branch marks as Fail.
            var response = await _httpClient.SendAsync(httpRequest, prep.Token);

            var newResponse = new BaseApiDto<string>();
            
            if (response.StatusCode == HttpStatusCode.OK) {
                newResponse.Status = Status.Success;
                logger.Info($"Dax query success, returned string of length {response.Content.Length}");
            } 
            else if (response.StatusCode == HttpStatusCode.Unauthorized) {
                newResponse.Status = Status.Unauthorized;
                logger.Info($"Dax query failed - Unauthorized");
                logger.Info(response.Content);
            } 
            else {
                newResponse.Status = Status.Fail;
                logger.Info($"Dax query failed");
                logger.Info(response.Content);
            }

            // Value receives the body in every branch, so on Unauthorized or Fail it holds the
            // server's error text instead of query results.
            newResponse.Value = response.Content;
            return newResponse;
        }

        public Task<BaseApiDto<DimensionQueryResponse>> ExecuteDaxAsync(string workspaceId, string datasetId, string dax,
            PrepareRequestData prep) {

            var url = $"{prep.Domain}/formula-engine/api/v1/workspaces/{workspaceId}/datasets/{datasetId}/model/query";

            var httpRequest = new HttpRequestMessage(HttpMethod.Post, url);

            var body = new {
                query = dax,
                resultsFormat = "JsonCompact"
            };

            string jsonString = JsonConvert.SerializeObject(body);
            httpRequest.Content = new StringContent(jsonString, Encoding.UTF8, "application/json");

            logger.Info("Requesting Dax\n" + dax);
            // A 500 reply for this type gets the special unsupported-configuration message from
            // the http client. A successful reply is parsed into the positional Cols, Rows and
            // Body ranges.
            return _httpClient.SendAsync<DimensionQueryResponse>(httpRequest, prep.Token);
        }
    }
}
