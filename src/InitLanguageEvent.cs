/// <summary>
/// Raised by Internation.ChangeLanguage so every open panel rewrites its texts.
/// </summary>
public delegate void InitLanguageEvent();
