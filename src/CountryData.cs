/*
 * Maps two-letter country codes to a country name and a continent code through one fixed, private
 * list that each CountryData builds when it is constructed. Both public lookups go through the
 * same private search, which scans the list in order and compares codes exactly, so the two
 * answers for one code come from the same entry. A code with no entry yields an empty string from
 * either lookup, not null or an exception, so callers can test the result against string.Empty.
 * Nothing in the class adds, removes or edits entries after construction.
 */
using System.Collections.Generic;

// Table of ISO 3166-1 alpha-2 country codes with their English short names
// and continent codes (AF, AN, AS, EU, NA, OC, SA).
public class CountryData
{
	/// <summary>
	/// This is an instance field, so each new CountryData builds its own copy of the table. The
	/// search does not rely on the alphabetical order of the entries; only the first match counts.
	/// Codes are written in uppercase, and the third argument is a continent code such as EU or AF,
	/// not a full name. NA appears both as Namibia's own country code and as the continent code
	/// used for North American entries; these sit in different fields and are never compared with
	/// each other.
	/// </summary>
	private List<CountryInfo> countries = new List<CountryInfo>()
	{
		new CountryInfo("AD","Andorra","EU"), new CountryInfo("AE","United Arab Emirates","AS"),
		new CountryInfo("AF","Afghanistan","AS"), new CountryInfo("AG","Antigua and Barbuda","NA"),
		new CountryInfo("AI","Anguilla","NA"), new CountryInfo("AL","Albania","EU"), new CountryInfo("AM","Armenia","AS"),
		new CountryInfo("AO","Angola","AF"), new CountryInfo("AQ","Antarctica","AN"), new CountryInfo("AR","Argentina","SA"),
		new CountryInfo("AS","American Samoa","OC"), new CountryInfo("AT","Austria","EU"),
		new CountryInfo("AU","Australia","OC"), new CountryInfo("AW","Aruba","NA"),
		new CountryInfo("AX","Aland Islands","EU"), new CountryInfo("AZ","Azerbaijan","AS"),
		new CountryInfo("BA","Bosnia and Herzegovina","EU"), new CountryInfo("BB","Barbados","NA"),
		new CountryInfo("BD","Bangladesh","AS"), new CountryInfo("BE","Belgium","EU"),
		new CountryInfo("BF","Burkina Faso","AF"), new CountryInfo("BG","Bulgaria","EU"),
		new CountryInfo("BH","Bahrain","AS"), new CountryInfo("BI","Burundi","AF"), new CountryInfo("BJ","Benin","AF"),
		new CountryInfo("BL","Saint Barthelemy","NA"), new CountryInfo("BM","Bermuda","NA"),
		new CountryInfo("BN","Brunei","AS"), new CountryInfo("BO","Bolivia","SA"),
		new CountryInfo("BQ","Caribbean Netherlands","NA"), new CountryInfo("BR","Brazil","SA"),
		new CountryInfo("BS","Bahamas","NA"), new CountryInfo("BT","Bhutan","AS"), new CountryInfo("BV","Bouvet Island","AN"),
		new CountryInfo("BW","Botswana","AF"), new CountryInfo("BY","Belarus","EU"), new CountryInfo("BZ","Belize","NA"),
		new CountryInfo("CA","Canada","NA"), new CountryInfo("CC","Cocos Islands","AS"),
		new CountryInfo("CD","DR Congo","AF"), new CountryInfo("CF","Central African Republic","AF"),
		new CountryInfo("CG","Congo","AF"), new CountryInfo("CH","Switzerland","EU"),
		new CountryInfo("CI","Cote d'Ivoire","AF"), new CountryInfo("CK","Cook Islands","OC"),
		new CountryInfo("CL","Chile","SA"), new CountryInfo("CM","Cameroon","AF"), new CountryInfo("CN","China","AS"),
		new CountryInfo("CO","Colombia","SA"), new CountryInfo("CR","Costa Rica","NA"), new CountryInfo("CU","Cuba","NA"),
		new CountryInfo("CV","Cabo Verde","AF"), new CountryInfo("CW","Curacao","NA"),
		new CountryInfo("CX","Christmas Island","AS"), new CountryInfo("CY","Cyprus","EU"),
		new CountryInfo("CZ","Czechia","EU"), new CountryInfo("DE","Germany","EU"), new CountryInfo("DJ","Djibouti","AF"),
		new CountryInfo("DK","Denmark","EU"), new CountryInfo("DM","Dominica","NA"),
		new CountryInfo("DO","Dominican Republic","NA"), new CountryInfo("DZ","Algeria","AF"),
		new CountryInfo("EC","Ecuador","SA"), new CountryInfo("EE","Estonia","EU"), new CountryInfo("EG","Egypt","AF"),
		new CountryInfo("EH","Western Sahara","AF"), new CountryInfo("ER","Eritrea","AF"), new CountryInfo("ES","Spain","EU"),
		new CountryInfo("ET","Ethiopia","AF"), new CountryInfo("FI","Finland","EU"), new CountryInfo("FJ","Fiji","OC"),
		new CountryInfo("FK","Falkland Islands","SA"), new CountryInfo("FM","Micronesia","OC"),
		new CountryInfo("FO","Faroe Islands","EU"), new CountryInfo("FR","France","EU"), new CountryInfo("GA","Gabon","AF"),
		new CountryInfo("GB","United Kingdom","EU"), new CountryInfo("GD","Grenada","NA"),
		new CountryInfo("GE","Georgia","AS"), new CountryInfo("GF","French Guiana","SA"),
		new CountryInfo("GG","Guernsey","EU"), new CountryInfo("GH","Ghana","AF"), new CountryInfo("GI","Gibraltar","EU"),
		new CountryInfo("GL","Greenland","NA"), new CountryInfo("GM","Gambia","AF"), new CountryInfo("GN","Guinea","AF"),
		new CountryInfo("GP","Guadeloupe","NA"), new CountryInfo("GQ","Equatorial Guinea","AF"),
		new CountryInfo("GR","Greece","EU"), new CountryInfo("GS","South Georgia","AN"),
		new CountryInfo("GT","Guatemala","NA"), new CountryInfo("GU","Guam","OC"), new CountryInfo("GW","Guinea-Bissau","AF"),
		new CountryInfo("GY","Guyana","SA"), new CountryInfo("HK","Hong Kong","AS"),
		new CountryInfo("HM","Heard and McDonald Islands","AN"), new CountryInfo("HN","Honduras","NA"),
		new CountryInfo("HR","Croatia","EU"), new CountryInfo("HT","Haiti","NA"), new CountryInfo("HU","Hungary","EU"),
		new CountryInfo("ID","Indonesia","AS"), new CountryInfo("IE","Ireland","EU"), new CountryInfo("IL","Israel","AS"),
		new CountryInfo("IM","Isle of Man","EU"), new CountryInfo("IN","India","AS"),
		new CountryInfo("IO","British Indian Ocean Territory","AS"), new CountryInfo("IQ","Iraq","AS"),
		new CountryInfo("IR","Iran","AS"), new CountryInfo("IS","Iceland","EU"), new CountryInfo("IT","Italy","EU"),
		new CountryInfo("JE","Jersey","EU"), new CountryInfo("JM","Jamaica","NA"), new CountryInfo("JO","Jordan","AS"),
		new CountryInfo("JP","Japan","AS"), new CountryInfo("KE","Kenya","AF"), new CountryInfo("KG","Kyrgyzstan","AS"),
		new CountryInfo("KH","Cambodia","AS"), new CountryInfo("KI","Kiribati","OC"), new CountryInfo("KM","Comoros","AF"),
		new CountryInfo("KN","Saint Kitts and Nevis","NA"), new CountryInfo("KP","North Korea","AS"),
		new CountryInfo("KR","South Korea","AS"), new CountryInfo("KW","Kuwait","AS"),
		new CountryInfo("KY","Cayman Islands","NA"), new CountryInfo("KZ","Kazakhstan","AS"),
		new CountryInfo("LA","Laos","AS"), new CountryInfo("LB","Lebanon","AS"), new CountryInfo("LC","Saint Lucia","NA"),
		new CountryInfo("LI","Liechtenstein","EU"), new CountryInfo("LK","Sri Lanka","AS"),
		new CountryInfo("LR","Liberia","AF"), new CountryInfo("LS","Lesotho","AF"), new CountryInfo("LT","Lithuania","EU"),
		new CountryInfo("LU","Luxembourg","EU"), new CountryInfo("LV","Latvia","EU"), new CountryInfo("LY","Libya","AF"),
		new CountryInfo("MA","Morocco","AF"), new CountryInfo("MC","Monaco","EU"), new CountryInfo("MD","Moldova","EU"),
		new CountryInfo("ME","Montenegro","EU"), new CountryInfo("MF","Saint Martin","NA"),
		new CountryInfo("MG","Madagascar","AF"), new CountryInfo("MH","Marshall Islands","OC"),
		new CountryInfo("MK","North Macedonia","EU"), new CountryInfo("ML","Mali","AF"), new CountryInfo("MM","Myanmar","AS"),
		new CountryInfo("MN","Mongolia","AS"), new CountryInfo("MO","Macao","AS"),
		new CountryInfo("MP","Northern Mariana Islands","OC"), new CountryInfo("MQ","Martinique","NA"),
		new CountryInfo("MR","Mauritania","AF"), new CountryInfo("MS","Montserrat","NA"), new CountryInfo("MT","Malta","EU"),
		new CountryInfo("MU","Mauritius","AF"), new CountryInfo("MV","Maldives","AS"), new CountryInfo("MW","Malawi","AF"),
		new CountryInfo("MX","Mexico","NA"), new CountryInfo("MY","Malaysia","AS"), new CountryInfo("MZ","Mozambique","AF"),
		new CountryInfo("NA","Namibia","AF"), new CountryInfo("NC","New Caledonia","OC"), new CountryInfo("NE","Niger","AF"),
		new CountryInfo("NF","Norfolk Island","OC"), new CountryInfo("NG","Nigeria","AF"),
		new CountryInfo("NI","Nicaragua","NA"), new CountryInfo("NL","Netherlands","EU"), new CountryInfo("NO","Norway","EU"),
		new CountryInfo("NP","Nepal","AS"), new CountryInfo("NR","Nauru","OC"), new CountryInfo("NU","Niue","OC"),
		new CountryInfo("NZ","New Zealand","OC"), new CountryInfo("OM","Oman","AS"), new CountryInfo("PA","Panama","NA"),
		new CountryInfo("PE","Peru","SA"), new CountryInfo("PF","French Polynesia","OC"),
		new CountryInfo("PG","Papua New Guinea","OC"), new CountryInfo("PH","Philippines","AS"),
		new CountryInfo("PK","Pakistan","AS"), new CountryInfo("PL","Poland","EU"),
		new CountryInfo("PM","Saint Pierre and Miquelon","NA"), new CountryInfo("PN","Pitcairn","OC"),
		new CountryInfo("PR","Puerto Rico","NA"), new CountryInfo("PS","Palestine","AS"),
		new CountryInfo("PT","Portugal","EU"), new CountryInfo("PW","Palau","OC"), new CountryInfo("PY","Paraguay","SA"),
		new CountryInfo("QA","Qatar","AS"), new CountryInfo("RE","Reunion","AF"), new CountryInfo("RO","Romania","EU"),
		new CountryInfo("RS","Serbia","EU"), new CountryInfo("RU","Russia","EU"), new CountryInfo("RW","Rwanda","AF"),
		new CountryInfo("SA","Saudi Arabia","AS"), new CountryInfo("SB","Solomon Islands","OC"),
		new CountryInfo("SC","Seychelles","AF"), new CountryInfo("SD","Sudan","AF"), new CountryInfo("SE","Sweden","EU"),
		new CountryInfo("SG","Singapore","AS"), new CountryInfo("SH","Saint Helena","AF"),
		new CountryInfo("SI","Slovenia","EU"), new CountryInfo("SJ","Svalbard and Jan Mayen","EU"),
		new CountryInfo("SK","Slovakia","EU"), new CountryInfo("SL","Sierra Leone","AF"),
		new CountryInfo("SM","San Marino","EU"), new CountryInfo("SN","Senegal","AF"), new CountryInfo("SO","Somalia","AF"),
		new CountryInfo("SR","Suriname","SA"), new CountryInfo("SS","South Sudan","AF"),
		new CountryInfo("ST","Sao Tome and Principe","AF"), new CountryInfo("SV","El Salvador","NA"),
		new CountryInfo("SX","Sint Maarten","NA"), new CountryInfo("SY","Syria","AS"), new CountryInfo("SZ","Eswatini","AF"),
		new CountryInfo("TC","Turks and Caicos Islands","NA"), new CountryInfo("TD","Chad","AF"),
		new CountryInfo("TF","French Southern Territories","AN"), new CountryInfo("TG","Togo","AF"),
		new CountryInfo("TH","Thailand","AS"), new CountryInfo("TJ","Tajikistan","AS"), new CountryInfo("TK","Tokelau","OC"),
		new CountryInfo("TL","Timor-Leste","OC"), new CountryInfo("TM","Turkmenistan","AS"),
		new CountryInfo("TN","Tunisia","AF"), new CountryInfo("TO","Tonga","OC"), new CountryInfo("TR","Turkey","AS"),
		new CountryInfo("TT","Trinidad and Tobago","NA"), new CountryInfo("TV","Tuvalu","OC"),
		new CountryInfo("TW","Taiwan","AS"), new CountryInfo("TZ","Tanzania","AF"), new CountryInfo("UA","Ukraine","EU"),
		new CountryInfo("UG","Uganda","AF"), new CountryInfo("UM","US Minor Outlying Islands","OC"),
		new CountryInfo("US","United States","NA"), new CountryInfo("UY","Uruguay","SA"),
		new CountryInfo("UZ","Uzbekistan","AS"), new CountryInfo("VA","Vatican City","EU"),
		new CountryInfo("VC","Saint Vincent and the Grenadines","NA"), new CountryInfo("VE","Venezuela","SA"),
		new CountryInfo("VG","British Virgin Islands","NA"), new CountryInfo("VI","US Virgin Islands","NA"),
		new CountryInfo("VN","Vietnam","AS"), new CountryInfo("VU","Vanuatu","OC"),
		new CountryInfo("WF","Wallis and Futuna","OC"), new CountryInfo("WS","Samoa","OC"),
		new CountryInfo("YE","Yemen","AS"), new CountryInfo("YT","Mayotte","AF"), new CountryInfo("ZA","South Africa","AF"),
		new CountryInfo("ZM","Zambia","AF"), new CountryInfo("ZW","Zimbabwe","AF")
	};

	/// <summary>
	/// Returns the continent value of the matching entry; for example, "FR" finds the entry built
	/// from ("FR","France","EU"). The two meanings of NA are easy to mix up here:
	/// GetContinentName("NA") looks up Namibia and gives AF, while a North American country such as
	/// "CA" gives NA.
	/// </summary>
	public string GetContinentName(string countryCode)
	{
		// The code is matched with ordinal, case-sensitive equality, so "fr" or "FR " with a
		// trailing space finds nothing. A null code also finds nothing, because every entry has a
		// non-null code.
		CountryInfo info = Find(countryCode);
		// A missing entry becomes string.Empty. Every entry has a non-empty continent code, so an
		// empty result means the code was not found.
		return info == null ? string.Empty : info.continentName;
	}

	/// <summary>
	/// Uses the same search as GetContinentName but returns the short English name instead. For
	/// example, "CI" gives Cote d'Ivoire, written without accents, so a comparison against an
	/// accented spelling will not match.
	/// </summary>
	public string GetCountryName(string countryCode)
	{
		// Nothing is cached between calls, so each call repeats the full search.
		CountryInfo info = Find(countryCode);
		// An unknown code returns string.Empty rather than the code itself, so any text built from
		// this shows a blank instead of the raw code.
		return info == null ? string.Empty : info.countryName;
	}

	/// <summary>
	/// Shared by both public lookups. It returns the first entry whose code equals the argument, or
	/// null when none does, and the callers turn that null into an empty string.
	/// </summary>
	CountryInfo Find(string countryCode)
	{
		// List.Find walks the list from the start and stops at the first match, so a lookup costs
		// up to one comparison per entry, and a code near the end such as ZW takes the longest. If
		// a duplicate code were added, the earlier entry would hide the later one.
		return countries.Find(c => c.countryCode == countryCode);
	}
}
