// загрузчик объемов данных

namespace DataSetLoading
{
    /// <summary>
    /// Результат загрузки исследования
    /// </summary>
    public enum LoadingErrorEnum
    {
        /// <summary>
        /// Загрузка прошла успешно
        /// </summary>
        OK,
        /// <summary>
        /// Файл не найден
        /// </summary>
        FileNotFound,
        /// <summary>
        /// Результат загрузки не определен
        /// </summary>
        NoReport,
        /// <summary>
        /// Результат загрузки неизвестен
        /// </summary>
        Unknown
    }
}
