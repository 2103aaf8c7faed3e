/// <summary>
/// Two-value flag, serializable so Unity can store it in fields; allowed is the zero default.
/// </summary>
[System.Serializable]
public enum AllowedOrNotAllowed{
    allowed,
    notAllowed,
}
