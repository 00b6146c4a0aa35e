namespace Ralteza.Localization
{
	/// <summary>
	/// The game's languages. The files name them in three spellings (ENGLISH in GAME_SETTINGS,
	/// CN_Chinese in RRTextController, English in RRGameSettingsController): each spelling is
	/// another name for the same value, so any of them matches the others and the value saved by
	/// GAME_SETTINGS. The value 0, the default when nothing is saved, is English.
	///
	/// ToString gives the two-letter code (EN, FR, ZH, DE, ES, IT, JA, KO, PT, RU): the settings
	/// screen finds its language buttons by that name, and Language reads Localization/CODE. A
	/// value with several names gives the name that .NET's name lookup lands on, which with more
	/// than 32 names is a binary search over the names in the order written here: within each
	/// group the code stands at the place that search reaches first. Reorder, add or remove a name
	/// only with that in mind (Dutch is RRGameSettingsController's name for German, Espano for
	/// Spanish, Portugues for Portuguese).
	/// </summary>
	public enum LanguageCode
	{
		ENGLISH = 0, EN = 0, English = 0,
		FRENCH = 1, FR = 1, FR_French = 1, French = 1,
		CHINESE = 2, CN_Chinese = 2, ZH = 2, Chinese = 2,
		GERMAN = 3, DE_German = 3, Dutch = 3, DE = 3,
		SPANISH = 4, ES = 4, ES_Spanish = 4, Espano = 4,
		IT = 5, ITALIAN = 5, IT_Italian = 5, Italian = 5,
		JAPANESE = 6, JA = 6, Japanese = 6,
		KOREAN = 7, KR_Korean = 7, Korean = 7, KO = 7,
		PT_Portuguese = 8, PT = 8, Portugues = 8,
		RUSSIAN = 9, RU = 9, RU_Russian = 9, Russian = 9,
		TURKISH = 10,
		TH_Thai = 11,
		FA_Persian = 12,
	}
}
