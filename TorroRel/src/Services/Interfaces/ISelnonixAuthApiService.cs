using System.Threading;
using System.Threading.Tasks;
using TorroRel.Models;
using TorroRel.Models.Base;

namespace TorroRel.Services.Interfaces
{
    /// <summary>
    /// Сервис авторизации пользователей в Selnonix
    /// </summary>
    public interface ISelnonixAuthApiService
    {
        /// <summary>
        /// Получение токена по имени пользователя и паролю
        /// </summary>
        /// <param name="userName">Имя пользователя</param>
        /// <param name="password">Пароль пользователя</param>
        /// <param name="domain">Адрес системы</param>
        /// <returns></returns>
        Task<BaseApiDto<TokenResponse>> GetToken(string userName, string password, string domain);
        /// <summary>
        /// Exchanges a refresh token for a new token set without asking for the password again.
        /// </summary>
        Task<BaseApiDto<TokenResponse>> GetFreshToken(string refreshToken, string domain);
        Task<BaseApiDto<VersionResponse>> GetVersion(PrepareRequestData prep);
        /// <summary>
        /// The cancellation token lets the caller stop waiting for a browser sign-in that the user
        /// may never finish.
        /// </summary>
        Task<BaseApiDto<TokenResponse>> get_sso_token(string domain, CancellationToken cancel_token);
    }
}
