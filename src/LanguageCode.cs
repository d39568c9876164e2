/// <summary>
/// Language codes as OptionsGUI names them; a language is offered when Resources holds
/// Language/&lt;code&gt;.txt.
/// </summary>
public enum LanguageCode
{
	EN,
	NL,
	AR,
	JA,
	RU,
	UK,
	ZH
}
