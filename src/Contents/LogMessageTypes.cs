namespace LANNOFEN.Contents
{
    /// <summary>
    /// Типы сообщений журнала: индексы в LANNOFENConstants.lgTypeLogMessage
    /// </summary>
    public enum TypeMessage_Log
    {
        Information = 1,
        Error = 2
    }

    /// <summary>
    /// Точки обработки сессии: индексы в LANNOFENConstants.lgTypeLogMessage
    /// </summary>
    public static class HandlerInfo
    {
        public static class TacticalPoint
        {
            public const int Session = 7;
            public const int EndSession = 8;
        }
    }
}
