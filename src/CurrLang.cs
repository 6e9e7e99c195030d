/*
 * Lists languages; the three aliases equal eEng, which is the default.
 */
using UnityEngine;

public enum CurrLang
{
	eEng,
	eJapan,
	eTaiwan,
	eThailand,
    eKorean,
	eEnglish = eEng,
	eUnitesStates = eEng,
	eUSORUK = eEng,
}
