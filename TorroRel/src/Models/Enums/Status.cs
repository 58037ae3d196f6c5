namespace TorroRel.Models.Enums
{
    /// <summary>
    /// Статус выполнения запроса
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// Запрос выполнен успешно
        /// </summary>
        Success = 0,
        /// <summary>
        /// Ошибка запроса
        /// </summary>
        Fail = 1,
        /// <summary>
        /// Ошибка авторизации
        /// </summary>
        Unauthorized = 2,
        /// <summary>
        /// Пользователь не завершил авторизацию
        /// </summary>
        Cancelled = 3
    }
}
