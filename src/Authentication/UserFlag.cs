namespace LANNOFEN.Authentication
{
    /// <summary>
    /// Биты User.UserFlag, по которым пользователь подписывает строку отчета (User.SetFlagFields)
    /// </summary>
    public enum UserFlag : long
    {
        Economic = 4,
        Filial = 8,
        Region = 16
    }
}
