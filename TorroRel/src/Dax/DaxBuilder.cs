using System;
using System.Text;

namespace TorroRel.Dax
{
    /// <summary>
    /// Построитель Dax-запросов к моделям Selnonix
    /// </summary>
    public class DaxBuilder
    {
        /// <summary>
        /// Билдер строки запроса
        /// </summary>
        private readonly StringBuilder _builder;

        /// <summary>
        /// Добавлена ли секция DEFINE в текущий построитель
        /// </summary>
        private bool _defineIsCreated;

        /// <summary>
        /// Конструктор построителя
        /// </summary>
        public DaxBuilder() => _builder = new StringBuilder();

        /// <summary>
        /// Добавляет к Dax-строке секцию EVALUATE
        /// </summary>
        /// <returns></returns>
        public DaxBuilder Evaluate()
        {
            // The trailing space keeps the next appended fragment from running into the keyword.
            _builder.Append("EVALUATE ");
            return this;
        }

        /// <summary>
        /// Добавляет к Dax-строке секцию EVALUATE определенной таблицы
        /// </summary>
        /// <param name="variable"></param>
        /// <returns></returns>
        public DaxBuilder Evaluate(string variable)
        {
            _builder.Append("EVALUATE " + variable + " ");
            return this;
        }

        /// <summary>
        /// Добавляет к Dax-строке объявление переменной VAR (и секцию DEFINE при первом вызове)
        /// </summary>
        /// <param name="name"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public DaxBuilder Var(string name, Func<DaxBuilder, DaxBuilder> action)
        {
            // DEFINE must appear only once, however many variables are declared. Later Var calls
            // add just the VAR clause.
            if (!_defineIsCreated)
            {
                _builder.Append("DEFINE ");
                _defineIsCreated = true;
            }

            // Text is appended in call order. All Var calls must come before Evaluate so that
            // DEFINE leads the query.
            _builder.Append("VAR " + name + " = ");
            // The callback writes the variable's expression into this same builder. Its return
            // value is ignored.
            action.Invoke(this);
            return this;
        }

        /// <summary>
        /// Добавляет к Dax-строке указанный текст
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public DaxBuilder Write(string text)
        {
            _builder.Append(text);
            return this;
        }

        /// <summary>
        /// Завершает формирование запроса возвращая результат
        /// </summary>
        /// <returns></returns>
        public string Build() => _builder.ToString();
    }
}
