using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using TorroRel.Models.Base;

namespace TorroRel.Services.Http
{
    /// <summary>
    /// HTTP-клиент для обращений к сервисам Selnonix
    /// </summary>
    public interface ISelnonixHttpClient
    {
        /// <summary>
        /// Обращение к Api в формате Post
        /// </summary>
        /// <typeparam name="T">Ожидаемый тип данных</typeparam>
        /// <param name="jsonPayload">Тело запроса в виде Json-строки</param>
        /// <param name="url">URL маршрута Api</param>
        /// <param name="token">Jwt-токен</param>
        /// <returns></returns>
        Task<BaseApiDto<T>> SendPostAsJsonAsync<T>(string jsonPayload, string url, string token);

        /// <summary>
        /// Обращение к Api в формате указанного HttpRequestMessage
        /// </summary>
        /// <typeparam name="T">Ожидаемый тип данных</typeparam>
        /// <param name="httpRequest">Запрос в формате HttpRequestMessage</param>
        /// <param name="token">Jwt-токен</param>
        /// <returns></returns>
        Task<BaseApiDto<T>> SendAsync<T>(HttpRequestMessage httpRequest, string token);

        /// <summary>
        /// Обращение к Api в формате указанного HttpRequestMessage
        /// </summary>
        /// <typeparam name="T">Ожидаемый тип данных</typeparam>
        /// <param name="httpRequest">Запрос в формате HttpRequestMessage</param>
        /// <returns></returns>
        Task<BaseApiDto<T>> SendAsync<T>(HttpRequestMessage httpRequest);

        /// <summary>
        /// Обращение к Api в формате указанного HttpRequestMessage
        /// </summary>
        /// <param name="httpRequest">Запрос в формате HttpRequestMessage</param>
        /// <param name="token">Jwt-токен</param>
        /// <returns></returns>
        Task<(HttpStatusCode StatusCode, string Content)> SendAsync(HttpRequestMessage httpRequest, string token);
    }
}
