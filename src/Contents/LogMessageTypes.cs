namespace LANNOFEN.Contents
{
    /// <summary>
    /// Типы сообщений журнала: индексы в LANNOFENConstants.lgTypeLogMessage
    /// </summary>
    public enum TypeMessage_Log
    {
        Information = 1,
        Error = 2,
        NewSession = 7,
        OutSession = 8
    }
}
