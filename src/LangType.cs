/// <summary>
/// Declares two enums: the seven LangType languages and CASE_TYPE, numbered one to six.
/// </summary>
public enum LangType
{
    English,
    German,
    French,
    Spanish,
    Portuguese,
    Italian,
    Russian
}

public enum CASE_TYPE
{
    UPPER_FIRST = 1,
    LOWER = 2,
    UPPER = 3,
    UNFORMATTED = 4,
    DVOJBODKA = 5,
    TMPRO = 6
}
