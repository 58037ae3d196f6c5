using System.Collections.Generic;
using System.Threading.Tasks;
using TorroRel.Models;
using TorroRel.Models.Base;

namespace TorroRel.Services.Interfaces
{
    /// <summary>
    /// Сервис взаимодействия с рабочими пространствами
    /// </summary>
    public interface ISelnonixWorkspaceApiService
    {
        /// <summary>
        /// Получение списка рабочих пространств для указанного пользователя
        /// </summary>
        /// <param name="prep"></param>
        /// <returns></returns>
        Task<BaseApiDto<List<WorkspaceInfo>>> GetWorkspacesAsync(PrepareRequestData prep);
        /// <summary>
        /// Получение списка моделей данных
        /// </summary>
        /// <returns></returns>
        Task<BaseApiDto<List<Dataset>>> GetDatasetsAsync(PrepareRequestData prep);
        /// <summary>
        /// Получение модели данных
        /// </summary>
        /// <returns></returns>
        Task<BaseApiDto<DataSetInfo>> GetDatasetByIdAsync(string workspaceId, string datasetId, PrepareRequestData prep);
        /// <summary>
        /// Выполнение DaxQuery запроса к заданной модели данных 
        /// ВНИМАНИЕ! Проверяйте входящую Dax строку на наличие токена {{overrides}}, без его определения в Dax-строке, невозможна передача запросов на языке Dax 
        /// </summary>
        /// <param name="workspaceId">Идентификатор рабочего пространства</param>
        /// <param name="datasetId">Идентификатор модели данных</param>
        /// <param name="dax">Строка запроса в формате Dax</param>
        /// <returns></returns>
        Task<BaseApiDto<string>> ExecuteDaxAsStringAsync(string workspaceId, string datasetId, string dax, PrepareRequestData prep);
        /// <summary>
        /// Выполнение DaxQuery запроса к заданной модели данных 
        /// ВНИМАНИЕ! Проверяйте входящую Dax строку на наличие токена {{overrides}}, без его определения в Dax-строке, невозможна передача запросов на языке Dax 
        /// </summary>
        /// <param name="workspaceId">Идентификатор рабочего пространства</param>
        /// <param name="datasetId">Идентификатор модели данных</param>
        /// <param name="dax">Строка запроса в формате Dax</param>
        /// <returns></returns>
        Task<BaseApiDto<DimensionQueryResponse>> ExecuteDaxAsync(string workspaceId, string datasetId, string dax, PrepareRequestData prep);
    }
}
