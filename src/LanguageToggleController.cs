/*
 * Keeps one menu language in the PlayerPrefs key "currentLanguage" and applies it to both a
 * Localize component and the I2 LocalizationManager. Start takes the stored code, or on first run
 * derives one from the device language, and then applies it. OnClick moves the stored code one
 * step around a fixed six-language cycle and applies the new one. Both methods read and write the
 * same key, so the value OnClick sees is whatever Start or the previous click saved.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;
using I2.Loc;

	public class LanguageToggleController : MonoBehaviour {

		/// <summary>
		/// Its term is switched to "Main Menu/&lt;code&gt;", so it must be assigned before Start
		/// runs.
		/// </summary>
		public Localize localise;

		public void Start() {

			// The empty default means a missing key ends up in the English branch below.
			string language = PlayerPrefs.GetString("currentLanguage", string.Empty);
			

			// On first run only, a device language outside these six leaves the key unset and
			// language empty, so the English branch below saves "en".
			if (!PlayerPrefs.HasKey("currentLanguage")) {
                if (Application.systemLanguage == SystemLanguage.English)
                {
                    PlayerPrefs.SetString("currentLanguage", "en");
                    language = "en";
                }
                else if (Application.systemLanguage == SystemLanguage.French)
                {
                    PlayerPrefs.SetString("currentLanguage", "fr");
                    language = "fr";
                }
                else if (Application.systemLanguage == SystemLanguage.Italian)
                {
                    PlayerPrefs.SetString("currentLanguage", "it");
                    language = "it";
                }
                else if (Application.systemLanguage == SystemLanguage.German)
                {
                    PlayerPrefs.SetString("currentLanguage", "ge");
                    language = "ge";
                }
                else if (Application.systemLanguage == SystemLanguage.Spanish)
                {
                    PlayerPrefs.SetString("currentLanguage", "sp");
                    language = "sp";
                }
                else if (Application.systemLanguage == SystemLanguage.Russian)
                {
                    PlayerPrefs.SetString("currentLanguage", "ru");
                    language = "ru";
                }
            }

            // Each branch writes its code back, so after Start the key always holds one of the six
            // codes. A stored code outside them matches no branch and leaves the term and current
            // language unchanged.
            if (language == "en" || language == string.Empty) {
				localise.SetTerm("Main Menu/en", null);
				PlayerPrefs.SetString("currentLanguage", "en");
				LocalizationManager.CurrentLanguage = "English";
			} else if(language == "fr") {
				localise.SetTerm("Main Menu/fr", null);
				PlayerPrefs.SetString("currentLanguage", "fr");
				LocalizationManager.CurrentLanguage = "French";

            } else if (language == "it")
            {
                localise.SetTerm("Main Menu/it", null);
                PlayerPrefs.SetString("currentLanguage", "it");
                LocalizationManager.CurrentLanguage = "Italian";

            }
            else if (language == "ge")
            {
                localise.SetTerm("Main Menu/ge", null);
                PlayerPrefs.SetString("currentLanguage", "ge");
                LocalizationManager.CurrentLanguage = "German";
            }
            else if (language == "ru")
            {
                localise.SetTerm("Main Menu/ru", null);
                PlayerPrefs.SetString("currentLanguage", "ru");
                LocalizationManager.CurrentLanguage = "Russian";
            }
            else if (language == "sp")
            {
                localise.SetTerm("Main Menu/sp", null);
                PlayerPrefs.SetString("currentLanguage", "sp");
                LocalizationManager.CurrentLanguage = "Spanish";
            }
        }

		/// <summary>
		/// The cycle is en→fr→it→sp→ge→ru→en; for example, three clicks starting from "fr" give
		/// "it", then "sp", then "ge".
		/// </summary>
		void OnClick() {
			// With no default given, a missing key reads as empty and is treated as "en", so the
			// first click selects French.
			string language = PlayerPrefs.GetString("currentLanguage");

			if(language == "en" || language == string.Empty) {
				localise.SetTerm("Main Menu/fr", null);
				PlayerPrefs.SetString("currentLanguage", "fr");
				LocalizationManager.CurrentLanguage = "French";
			} else if(language == "fr") {
                localise.SetTerm("Main Menu/it", null);
                PlayerPrefs.SetString("currentLanguage", "it");
                LocalizationManager.CurrentLanguage = "Italian";
            }else if (language == "it")
            {
                localise.SetTerm("Main Menu/sp", null);
                PlayerPrefs.SetString("currentLanguage", "sp");
                LocalizationManager.CurrentLanguage = "Spanish";
            }
            else if (language == "sp")
            {
                localise.SetTerm("Main Menu/ge", null);
                PlayerPrefs.SetString("currentLanguage", "ge");
                LocalizationManager.CurrentLanguage = "German";
            }
            else if (language == "ge")
            {
                localise.SetTerm("Main Menu/ru", null);
                PlayerPrefs.SetString("currentLanguage", "ru");
                LocalizationManager.CurrentLanguage = "Russian";
            }
            else if (language == "ru")
            {
                // Returning to English closes the cycle, so repeated clicks loop through all six
                // languages.
                localise.SetTerm("Main Menu/en", null);
                PlayerPrefs.SetString("currentLanguage", "en");
                LocalizationManager.CurrentLanguage = "English";
            }
        }
    }
