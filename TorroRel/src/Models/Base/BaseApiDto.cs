using TorroRel.Models.Enums;

namespace TorroRel.Models.Base
{
    /// <summary>
    /// Базовый класс для всех Api-запросов
    /// </summary>
    /// <typeparam name="T">Тип данных, возвращаемых API</typeparam>
    public class BaseApiDto<T>
    {
        /// <summary>
        /// The parameterless constructor leaves Status at Success (0). Callers building a failure
        /// must set it explicitly.
        /// </summary>
        public Status Status { get; set; }
        /// <summary>
        /// Read Value only after checking Status, since a failed call may leave it at its default.
        /// </summary>
        public T Value { get; set; }
        /// <summary>
        /// Сообщение об ошибке (при наличии)
        /// </summary>
        public string Error { get; set; }

        public BaseApiDto()
        {
        }

        public BaseApiDto(Status status) => Status = status;
    }
}
